using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Enterprise.Model.Interaction;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;

namespace Torravan.Desktop.Modules.Outbound.Model.Interactions
{
    /// <summary>
    /// Outbound preview interaction. It holds the record, an auto-dial countdown where a duration
    /// of 0 means no timer and the time left is in seconds, flags for which record actions are
    /// possible, and flags for which have happened.
    /// </summary>
    public interface IInteractionPreview
        : IInteraction
    {
        #region properties

        /// <summary>
        /// Return the parent bundle in We context.
        /// </summary>
        IInteractionsBundle Bundle { get; set; }

        /// <summary>
        /// Return the record
        /// </summary>
        IRecord OutboundRecord { get; set; }

        /// <summary>
        /// Gets/Sets the timer duration. If 0, no timer.
        /// </summary>
        int AutoDialTimerDuration { get; set; }

        /// <summary>
        /// Gets/Sets the time left in seconds.
        /// </summary>
        int AutoDialTimeLeft { get; set; }

        /// <summary>
        /// Is the "PossibleToCallRecord" is enabled or not.
        /// </summary>
        bool IsItPossibleToCallRecord { get; set; }

        /// <summary>
        /// Is the "PossibleToDecline" is enabled or not.
        /// </summary>
        bool IsItPossibleToDeclineRecord { get; set; }

        /// <summary>
        /// Is the "PossibleToReject" is enabled or not.
        /// </summary>
        bool IsItPossibleToRejectRecord { get; set; }

        /// <summary>
        /// Is the "PossibleToCanCelRecord" is enabled or not.
        /// </summary>
        bool IsItPossibleToCancelRecord { get; set; }

        /// <summary>
        /// Gets/Sets the PossibleToDialAlternativeChainedRecord
        /// </summary>
        bool IsItPossibleToDialAlternativeChainedRecord { get; set; }

        /// <summary>
        /// Gets/Sets the PossibleToDialOnNewNumber
        /// </summary>
        bool IsItPossibleToDialNewNumber { get; set; }

        /// <summary>
        /// Flag to say that the record was Rejeted.
        /// </summary>
        bool IsRecordRejected { get; set; }

        /// <summary>
        /// Flag to say that the record was Cancelled.
        /// </summary>
        bool IsRecordCancelled { get; set; }

        /// <summary>
        /// Flag to say that the record was Rescheduled.
        /// </summary>
        bool IsRecordRescheduled { get; set; }

        /// <summary>
        /// Flag to say "reschedule" is in progress.
        /// </summary>
        bool IsRecordRescheduleInProgress { get; set; }

        /// <summary>
        /// Flag to say "Add New Number" is in progress.
        /// </summary>
        bool IsAddNewPhoneNumberInProgress { get; set; }

        #endregion properties

        /// <summary>
        /// Determines whether a call is in progress or not.
        /// </summary>
        /// <returns>true if a call is in progress; false otherwise</returns>
        bool IsCallInProgress();
        /// <summary>
        /// Recomputes the IsItPossible flags after a decline.
        /// </summary>
        void UpdatePossiblesAfterDecline();
        /// <summary>
        /// Recomputes the IsItPossible flags after the reschedule state changes.
        /// </summary>
        void UpdatePossiblesAfterRescheduledChanged();
    }
}
