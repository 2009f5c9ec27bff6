/*
 * Voice interaction contract layered on the core interaction. It exposes the parties, connection
 * id and devices, recording and monitoring state, and reject routing data. A large set of
 * IsItPossible flags says which call actions are currently allowed, and UpdateActionPossibles
 * refreshes them. Changes surface through INotifyPropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Enterprise.Model.Device;

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
    public interface IInteractionVoice : Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction, INotifyPropertyChanged
    {
        IList<Party> Parties { get; }

        String TConnectionId { get; }

        IDevice[] Device { get; }

        Boolean IsItPossibleToMakeCall { get; }

        Boolean IsItPossibleToAnswerCall { get; }
        Boolean IsItPossibleToReleaseCall { get; }
        Boolean IsItPossibleToHoldCall { get; }
        Boolean IsItPossibleToRetrieveCall { get; }
        Boolean IsItPossibleToSendDTMF { get; }
        Boolean IsItPossibleToMarkDone { get; }

        Boolean VoiceStatusPossibleToMarkDone { get; }

        Boolean IsItPossibleToConsultCall { get; }

        Boolean IsItPossibleToCompleteTransfer { get; }
        Boolean IsItPossibleToCompleteConference { get; }

        Boolean IsItPossibleToSingleStepTransfer { get; }
        Boolean IsItPossibleToMuteTransfer { get; }
        /// <summary>
        /// Unlike the read-only flags above, these four can be set from outside.
        /// </summary>
        Boolean IsItPossibleToOneStepTransfer { get; set; }

        Boolean IsItPossibleToSingleStepConference { get; set; }

        Boolean IsItPossibleToCompleteTransferActiveConsultation { get; set; }

        Boolean IsItPossibleToCompleteConferenceActiveConsultation { get; set; }

        /// <summary>
        /// initial transfer - just no sense to make transfer from main call where is no consultattion
        /// </summary>
        Boolean IsItPossibleToInitTransfer { get; }

        /// <summary>
        /// initial conference - used for make blind conference (1 step)
        /// add caller and complete conference - 2 steps
        /// </summary>
        Boolean IsItPossibleToInitConference { get; }

        Boolean IsItPossibleToAlternate { get; }
        Boolean IsItPossibleToReconnect { get; }
        Boolean IsItPossibleToResume { get; }
        Boolean IsItPossibleToRedirectCall { get; }
        Boolean IsItPossibleToRejectCall { get; }
        Boolean IsItPossibleToMuteOn { get; }
        Boolean IsItPossibleToMuteOff { get; }

        /// <summary>
        /// Recording state flags are settable, while the record and stop-record possibility flags
        /// below them are read-only.
        /// </summary>
        Boolean IsCallRecording { get; set; }
        Boolean IsCallRecordingSessionActive { get; set; }
        Boolean IsScreenRecording { get; set; }
        
        Boolean IsItPossibleToRecordCall { get; }
        Boolean IsItPossibleToStopRecordCall { get; }

        Boolean IsItPossibleToInitiateIM { get; }

        Boolean IsMonitored { get; }

        Boolean IsItPossibleToSwitchToBargeIn { get; }


        Boolean IsItPossibleToSwitchToCoaching { get; }

        Boolean IsItPossibleToSwitchToMute { get; }

        Boolean HasBeenCoached  { get; }

        String PhoneNumber { get; }//id from deviceQueue


        Boolean IsConsultCall { get; }


        /// <summary>
        /// Refreshes the action-possible flags; the Boolean asks for the computation to be forced.
        /// </summary>
        void UpdateActionPossibles(Boolean forceComputePossible);

        Boolean HasAnotherChildInteractionNonIdle();


        /// <summary>
        /// Reject data comes as three read-only strings: route, route location and method.
        /// </summary>
        String RejectRoute { get;}


        String RejectRouteLocation { get;}

        String RejectMethod { get; }

        void PullParkedParentCallbackId(String parentCallbackId);

        Boolean IsAutoAnswer { get; set; }
        Boolean IsItPossibleToCleanUpESDKContext { get; set; }
        bool IsInConference();
        Boolean IsPartySuspended { get; }
    }


    /// <summary>
    /// Internal, so only this assembly sees it; None is the default value.
    /// </summary>
    internal enum InteractionVoiceContextCommand
    {
        None,
        CleanUpInteraction,
        CloseInteraction
    }
}
