using System.Collections.ObjectModel;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Outbound.Model.Interactions;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Desktop.Modules.Outbound.Windows.Interactions.Toolbar
{
    /// <summary>
    ///  Interaction editing toolbar view interface
    /// </summary>
    public interface IInteractionPreviewToolbarView : IView
    {
        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        IInteractionPreviewToolbarViewModel Model { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is inside interaction window.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is inside interaction window; otherwise, <c>false</c>.
        /// </value>
        bool IsInsideInteractionWindow { get; set; }
    }

    /// <summary>
    ///  Interaction preview toolbar view model interface
    /// </summary>
    public interface IInteractionPreviewToolbarViewModel : IButtonStyle
    {
        /// <summary>
        /// Gets or sets the interaction.
        /// </summary>
        /// <value>The interaction.</value>
        IInteractionPreview Interaction { get; set; }

        /// <summary>
        /// Gets the outbound record.
        /// </summary>
        /// <value>The outbound record.</value>
        IRecord OutboundRecord { get; }

        /// <summary>
        /// Gets or sets the selected phone number.
        /// </summary>
        /// <value>The selected phone number.</value>
        string SelectedPhoneNumber { get; set; }

        /// <summary>
        /// Gets the phone numbers.
        /// </summary>
        /// <value>The phone numbers.</value>
        ObservableCollection<string> OutboundRecordPhones { get; }

        /// <summary>
        /// Gets the available phones or new number.
        /// </summary>
        /// <value>The available phones or new number.</value>
        ObservableCollection<object> AvailablePhonesOrNewNumber { get; }

        /// <summary>
        /// Gets the make call command.
        /// </summary>
        /// <value>The make call command.</value>
        IChainOfCommand MakeCallCommand { get; }

        /// <summary>
        /// Gets the get preview record command.
        /// </summary>
        /// <value>The get preview record command.</value>
        IChainOfCommand GetPreviewRecordCommand { get; }

        /// <summary>
        /// Gets the new outbound record number command.
        /// </summary>
        /// <value>The new outbound record number command.</value>
        IChainOfCommand NewOutboundRecordNumberCommand { get; }

        #region Methods

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Releases this instance.
        /// </summary>
        void Release();

        /// <summary>
        /// Closes the outbound preview record.
        /// </summary>
        /// <param name="getNextRecord">if set to <c>true</c> will get next preview record.</param>
        void CloseOutboundPreview(bool getNextRecord);

        /// <summary>
        /// Rejects outbound preview record.
        /// </summary>
        void RejectOutboundPreview();

        /// <summary>
        /// Cancels this instance.
        /// </summary>
        void CancelOutboundPreview();

        /// <summary>
        /// Calls the outbound preview record.
        /// </summary>
        void CallOutboundPreviewRecord();
        #endregion
    }
}
