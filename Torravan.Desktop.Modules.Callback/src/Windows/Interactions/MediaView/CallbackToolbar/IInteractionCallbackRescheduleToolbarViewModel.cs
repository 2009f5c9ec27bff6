/*
 * Describes the view model behind a toolbar for rescheduling a callback interaction, and extends
 * IButtonStyle. It links the parent callback, the interaction, a case view and a reschedule
 * control. It keeps settable transfer values for the phone choice and lists phone numbers in an
 * observable collection that a bound view can track. Load with Unload, and
 * InitializeParametersBeforeOpen with SaveParametersBeforeClose, are declared as pairs.
 */
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Callback.Windows.Interactions.MediaView.CallbackReschedule;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Torravan.Platform.Commons.Collections;
using System.Collections.ObjectModel;

namespace Torravan.Desktop.Modules.Callback.Windows.Interactions.MediaView.CallbackToolbar
{
    public interface IInteractionCallbackRescheduleToolbarViewModel: IButtonStyle
    {
        Torravan.Desktop.Modules.Callback.Model.Interactions.IInteractionCallback ParentCallbackInteraction { get; set; }
        IInteraction Interaction { get; set; }
        ICaseView CaseView { get; set; }
        RescheduleControl RescheduleControl { get; set; }

        bool TransferInfo { get; set; }
        bool TransferInfoAddPhoneAsNewNumber { get; set; }
        string TransferInfoSavedSelectedPhoneValue { get; set; }
        string TransferInfoSavedNewPhoneNumber { get; set; }

        /// <summary>
        /// Only the list can be set from outside; the selected, current-selected and current-new
        /// numbers are get-only, so the implementing class supplies them.
        /// </summary>
        ObservableCollection<string> PhoneNumbers { get; set; }
        string SelectedPhoneNumber { get; }
        string CurrentSelectedPhoneNumber { get; }
        string CurrentNewPhoneNumber { get; }

        void Load();
        void Unload();

        void LoadPhoneNumbers();
        void InitializeParametersBeforeOpen();
        void SaveParametersBeforeClose();

        /// <summary>
        /// Returns true when the reschedule failed (the reschedule command then stops); the out
        /// value carries the phone number that was used.
        /// </summary>
        bool RescheduleCallback(out string rescheduledPhoneNumber);

        KeyValueCollection GetRescheduleParametersToAddInAttachedDataBeforeTransfer();
    }
}
