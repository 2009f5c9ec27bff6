using System.Collections.ObjectModel;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Outbound.Model.Interactions;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;

namespace Torravan.Desktop.Modules.Outbound.Windows.OutboundReschedule.Toolbar
{
    /// <summary>
    /// Interface for Reschedule control view
    /// </summary>
    public interface IRescheduleToolbarView : IView
    {
        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        IRescheduleToolbarViewModel Model { get; set; }
    }

    /// <summary>
    /// Interface for Reschedule control view model
    /// </summary>
    public interface IRescheduleToolbarViewModel : IButtonStyle
    {
        /// <summary>
        /// Gets or sets the interaction.
        /// </summary>
        /// <value>The interaction.</value>
        IInteraction Interaction { get; set; }

        /// <summary>
        /// Gets or sets the outbound chain.
        /// </summary>
        /// <value>The outbound chain.</value>
        IChainRecord OutboundChain { get; set; }

        /// <summary>
        /// Gets or sets the outbound record.
        /// </summary>
        /// <value>The outbound record.</value>
        IRecord OutboundRecord { get; set; }

        /// <summary>
        /// Gets or sets the reschedule control.
        /// </summary>
        /// <value>The raw reschedule control.</value>
        RescheduleControl RescheduleControl { get; set; }

        /// <summary>
        ///  Gets or sets the phone numbers.
        /// </summary>
        /// <value>The phone numbers.</value>
        ObservableCollection<string> PhoneNumbers { get; set; }

        /// <summary>
        /// Gets the selected phone number.
        /// </summary>
        /// <value>The selected phone number.</value>
        string SelectedPhoneNumber { get; }

        /// <summary>
        /// Gets the current selected phone number.
        /// </summary>
        /// <value>The current selected phone number.</value>
        string CurrentSelectedPhoneNumber { get;  }
        /// <summary>
        /// Gets the current new phone number.
        /// </summary>
        /// <value>The current new phone number.</value>
        string CurrentNewPhoneNumber { get; }
        /// <summary>
        /// Gets the current selected type.
        /// </summary>
        /// <value>The current selected type.</value>
        PhoneType CurrentSelectedType { get; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        void Load();

        /// <summary>
        /// Uninitializes this instance.
        /// </summary>
        void Unload();
        
        /// <summary>
        /// Initializes the parameters.
        /// </summary>
        void InitializeParameters();

        /// <summary>
        /// Saves the parameters.
        /// </summary>
        void SaveParameters();

        /// <summary>
        /// Saves the parameters.
        /// </summary>
        /// <param name="bundle">The bundle.</param>
        void SaveParameters(IInteractionsBundle bundle);

        /// <summary>
        /// Reschedules the record.
        /// </summary>
        /// <param name="rescheduledRecord">The rescheduled record.</param>
        /// <returns></returns>
        bool RescheduleRecord(out IRecord rescheduledRecord);

        /// <summary>
        /// Reschedules the record with result.
        /// </summary>
        /// <param name="rescheduledRecord">The rescheduled record.</param>
        /// <returns></returns>
        RescheduleResult RescheduleRecordWithResult(out IRecord rescheduledRecord);
    }

    /// <summary>
    /// Enum for rescheduling operation result.
    /// </summary>
    public enum RescheduleResult
    {
        /// <summary>
        /// Result success.
        /// </summary>
        RescheduleOK,

        /// <summary>
        /// Result error.
        /// </summary>
        RescheduleError,

        /// <summary>
        /// Result timeout.
        /// </summary>
        RescheduleTimeout
    }
}
