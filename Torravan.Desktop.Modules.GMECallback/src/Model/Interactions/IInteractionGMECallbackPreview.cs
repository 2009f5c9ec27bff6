using System.ComponentModel;

using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Desktop.Modules.GMECallback.Model.Interactions
{
    /// <summary>
    /// The toaster content view enables Accept, Reject and Cancel from the three IsItPossible
    /// flags. An InvitationTimeout above zero starts its auto-close countdown.
    /// </summary>
    public interface IInteractionGMECallbackPreview : IInteraction, INotifyPropertyChanged
    {
        // Needed properties.
        int InvitationTimeout { get; set; } // Unit = seconds
        // True when agent is ready.
        bool IsItPossibleToCallCustomer { get; set; }
        // True only when callback is in invitation state.
        bool IsItPossibleToRejectInvitation { get; set; }
        // True only when callback is dialing.
        bool IsItPossibleToCancelInvitation { get; set; }



        bool CaseDataOriginInitializedForScheduledCall { get; set; }

        // GMS RESTful tasks.
        void Initialize(KeyValueCollection eventUserData);
        /// <summary>
        /// The toaster posts the accept, reject and cancel URLs with an empty body.
        /// </summary>
        string GetAcceptUrl();
        string GetRejectUrl();
        string GetCancelUrl();
        string GetRescheduleUrl();
        string GetDoneUrl();

        bool IsCallInProgress();

        void UpdatePossiblesAfterDecline();
        void UpdatePossiblesAfterRescheduledChanged();

        void InitFormattedInteractionGMECallbackPreviewMainParty(string phoneNumber);
    }
}
