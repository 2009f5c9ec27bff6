using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Enterprise.Services;

namespace Torravan.Desktop.Modules.Outbound.Windows.Interactions.Toolbar.AddOutboundRecord
{
    /// <summary>
    /// Add outbound record number view interface
    /// </summary>
    internal interface IAddOutboundRecordNumberView : IView
    {
        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        IAddOutboundRecordNumberViewModel Model { get; set; }

        /// <summary>
        /// Hides the error message.
        /// </summary>
        void HideErrorMessage();

        /// <summary>
        /// Gets the data to add outbound record number.
        /// </summary>
        /// <returns></returns>
        Dictionary<string, object> GetDataToAddOutboundRecordNumber();
    }

    /// <summary>
    /// Add outbound record number view model interface
    /// </summary>
    public interface IAddOutboundRecordNumberViewModel
    {
        /// <summary>
        /// Gets or sets the context obj.
        /// </summary>
        /// <value>The context obj.</value>
        object Context { get; set; }

        /// <summary>
        /// Gets or sets the new phone number.
        /// </summary>
        /// <value>The new phone number.</value>
        string NewPhoneNumber { get; set; }

        /// <summary>
        /// Gets or sets the string phone type.<br />
        /// Storage phonetype string values
        /// </summary>
        /// <value>The string phone type.</value>
        SortedList<string, PhoneType> StringPhoneTypesSortedList { get; set; }

        /// <summary>
        /// Gets or sets the value of the selected phone type.
        /// </summary>
        /// <value>The value of the selected phone type.</value>
        PhoneType SelectedPhoneTypeValue { get; set; }

        /// <summary>
        /// Remove all event listeners and subscribers. Only for safety purpose.
        /// </summary>
        void Destroy();
    }
}
