/*
 * Maps a Type and an int to a description string for one of thirteen statistics-protocol enums. It
 * compares the Type against each enum in turn, casts the int to the first one that matches and
 * switches on that enum's members. The class keeps no state, so calls share nothing and need no
 * set-up or ordering. Control runs down a chain of exact type checks, and the first match owns the
 * call. A value with no case label ends at that branch's own return after its switch. A Type that
 * matches no branch, including null, ends at the final return of the method.
 */
using System;
using System.Collections.Generic;

namespace Torravan.Platform.Reporting.Protocols.StatServer
{
    /// <summary>
    /// Has no fields and no instance members, so an instance carries nothing; every lookup goes
    /// through the static GetDescription below.
    /// </summary>
    public class StatServerEnumDescription
    {
        /// <summary>
        /// Chooses the enum by exact Type equality, reads value as a member of that enum and
        /// returns the literal bound to that member's case. The Type and the int must describe the
        /// same enum. Names such as CallWait, ModeNoDial or LeadProcessed appear in more than one
        /// enum, so the same int passed with another Type is matched against another list. A Type
        /// wrapped in Nullable, System.Enum itself, or any enum not listed here matches no branch
        /// and takes the final return.
        /// </summary>
        public static string GetDescription(Type enumType, int value)
        {
            // The known type sits on the left of Equals, so a null enumType makes Equals return
            // false instead of throwing. Each later check is then passed over in the same way
            // until the final return.
            if (typeof(CampaignStatus).Equals(enumType))
            {
                // C# does no range check when casting an int to an enum, so any int gets through
                // this cast, including one no member carries. Only the case labels decide which
                // return is taken.
                switch ((CampaignStatus)value)
                {
                    // Every case ends in return, so no label falls through to the next. C# rejects
                    // two labels with the same constant value, so the members listed in any one
                    // switch must carry distinct values for the method to compile.
                    case CampaignStatus.Deactivated: return "";
                    case CampaignStatus.Activated: return "";
                    case CampaignStatus.Running: return "";
                    case CampaignStatus.Stopped: return "";
                    case CampaignStatus.WaitingRecords: return "";
                    case CampaignStatus.WaitingPorts: return "";
                    case CampaignStatus.WaitingAgents: return "";
                    case CampaignStatus.SystemError: return "";
                    // Mode members live in the same enum as the status members. One CampaignStatus
                    // value can therefore name a status such as Running or a mode such as
                    // ModePredict, and both kinds resolve through this one switch.
                    case CampaignStatus.ModeNoDial: return "";
                    case CampaignStatus.ModePredict: return "";
                    case CampaignStatus.ModeProgress: return "";
                    case CampaignStatus.ModePreview: return "";
                    case CampaignStatus.ModeProgressAndSeize: return "";
                    case CampaignStatus.ModePredictAndSeize: return "";
                    // LeadProcessed through AgentError also exist by name in CampaignActions
                    // below. A value passed with typeof(CampaignStatus) is still matched only
                    // against the nineteen labels of this switch.
                    case CampaignStatus.LeadProcessed: return "";
                    case CampaignStatus.CallbackScheduled: return "";
                    case CampaignStatus.CallbackCompleted: return "";
                    case CampaignStatus.CallbackMissed: return "";
                    case CampaignStatus.AgentError: return "";
                }
                // Reached when value matches none of the nineteen labels above, for example an int
                // no CampaignStatus member carries. C# does not treat a switch over an enum as
                // exhaustive, so this return is also what lets the branch compile.
                return "";
            }
            // Tested only after the CampaignStatus check fails. Each check is exact equality and
            // one enum cannot derive from another, so the order of the checks changes no result.
            // It only sets how many comparisons a type late in the chain, such as ActionType,
            // costs.
            if (typeof(StatisticObjectType).Equals(enumType))
            {
                // Seventeen labels cover the members from Agent through Workbin. The int is
                // reinterpreted exactly as in the branch above, with no check that the enum
                // defines it.
                switch ((StatisticObjectType)value)
                {
                    case StatisticObjectType.Agent: return "";
                    case StatisticObjectType.AgentPlace: return "";
                    case StatisticObjectType.GroupAgents: return "";
                    case StatisticObjectType.GroupPlaces: return "";
                    case StatisticObjectType.RoutePoint: return "";
                    case StatisticObjectType.Queue: return "";
                    case StatisticObjectType.GroupQueues: return "";
                    case StatisticObjectType.Switch: return "";
                    case StatisticObjectType.RegularDN: return "";
                    // Campaign, CampaignGroup, CallingList and CampaignCallingList are four
                    // separate members with four separate cases. A member added to
                    // StatisticObjectType without a label here falls to the return after the
                    // switch.
                    case StatisticObjectType.Campaign: return "";
                    case StatisticObjectType.CampaignGroup: return "";
                    case StatisticObjectType.CallingList: return "";
                    case StatisticObjectType.CampaignCallingList: return "";
                    case StatisticObjectType.Tenant: return "";
                    case StatisticObjectType.StagingArea: return "";
                    case StatisticObjectType.RoutingStrategy: return "";
                    case StatisticObjectType.Workbin: return "";
                }
                // Reached for any StatisticObjectType value outside the seventeen labels, in the
                // same way as the CampaignStatus fallback.
                return "";
            }
            // Four members. Any other int passed with this Type gets the fallback below rather
            // than an exception, because the cast never fails.
            if (typeof(NotificationMode).Equals(enumType))
            {
                switch ((NotificationMode)value)
                {
                    case NotificationMode.Immediate: return "";
                    case NotificationMode.Periodical: return "";
                    case NotificationMode.NoNotification: return "";
                    case NotificationMode.Reset: return "";
                }
                // Reached for a NotificationMode value that is none of Immediate, Periodical,
                // NoNotification or Reset.
                return "";
            }
            // Fifty-two labels, the largest branch outside the action enums. It is reached after
            // three failed type comparisons.
            if (typeof(StatisticCategory).Equals(enumType))
            {
                switch ((StatisticCategory)value)
                {
                    // Many members come as a plain and a Current form, such as TotalTime and
                    // CurrentTime, or AverageTime and CurrentAverageTime. Each form is its own
                    // enum value with its own case, so adding one form does not cover the other.
                    case StatisticCategory.TotalTime: return "";
                    case StatisticCategory.TotalNumber: return "";
                    case StatisticCategory.AverageTime: return "";
                    case StatisticCategory.MaxTime: return "";
                    case StatisticCategory.MinTime: return "";
                    case StatisticCategory.ElapsedTimePercentage: return "";
                    case StatisticCategory.RelativeTimePercentage: return "";
                    case StatisticCategory.RelativeNumberPercentage: return "";
                    case StatisticCategory.TotalNumberInTimeRange: return "";
                    case StatisticCategory.TotalNumberInTimeRangePercentage: return "";
                    case StatisticCategory.CurrentState: return "";
                    case StatisticCategory.CurrentTime: return "";
                    case StatisticCategory.CurrentNumber: return "";
                    case StatisticCategory.CurrentMaxTime: return "";
                    case StatisticCategory.CurrentMinTime: return "";
                    case StatisticCategory.CurrentAverageTime: return "";
                    case StatisticCategory.CurrentRelativeTimePercentage: return "";
                    case StatisticCategory.CurrentRelativeNumberPercentage: return "";
                    case StatisticCategory.CurrentNumberInTimeRange: return "";
                    case StatisticCategory.CurrentNumberInTimeRangePercentage: return "";
                    case StatisticCategory.TotalNumberPerSecond: return "";
                    case StatisticCategory.EstimTimeToEndCurrentNumber: return "";
                    // ServiceFactor1 and LoadBalance1 are distinct members from LoadBalance
                    // further down. Each resolves through its own case, and the switch would not
                    // compile if any two of them shared a value.
                    case StatisticCategory.ServiceFactor1: return "";
                    case StatisticCategory.LoadBalance1: return "";
                    case StatisticCategory.TotalNumberErrors: return "";
                    case StatisticCategory.TotalCustomValue: return "";
                    case StatisticCategory.AverageCustomValue: return "";
                    case StatisticCategory.MinCustomValue: return "";
                    case StatisticCategory.MaxCustomValue: return "";
                    case StatisticCategory.CurrentCustomValue: return "";
                    case StatisticCategory.CurrentAverageCustomValue: return "";
                    case StatisticCategory.CurrentMinCustomValue: return "";
                    case StatisticCategory.CurrentMaxCustomValue: return "";
                    case StatisticCategory.EstimWaitingTime: return "";
                    case StatisticCategory.LoadBalance: return "";
                    case StatisticCategory.RelativeNumber: return "";
                    case StatisticCategory.EstimTimeToComplete: return "";
                    case StatisticCategory.AverageOfCurrentNumber: return "";
                    case StatisticCategory.AverageOfCurrentTime: return "";
                    case StatisticCategory.TotalAdjustedTime: return "";
                    case StatisticCategory.TotalAdjustedNumber: return "";
                    case StatisticCategory.CurrentStateReasons: return "";
                    // JavaCategory, and Formula further down, are matched by value like every
                    // other member. This method gives them no special handling beyond their own
                    // case.
                    case StatisticCategory.JavaCategory: return "";
                    case StatisticCategory.AverageNumberPerRelativeHour: return "";
                    case StatisticCategory.CurrentTargetState: return "";
                    case StatisticCategory.TotalTimeInTimeRange: return "";
                    case StatisticCategory.MinNumber: return "";
                    case StatisticCategory.MaxNumber: return "";
                    case StatisticCategory.CurrentDistinctNumber: return "";
                    case StatisticCategory.CurrentContinuousTime: return "";
                    case StatisticCategory.Formula: return "";
                    case StatisticCategory.TotalDistinctTime: return "";
                }
                // Reached for any StatisticCategory int without one of the fifty-two labels,
                // including an int a newly added category carries before a case is written for it.
                return "";
            }
            // Four members, StatTypes, TimeProfiles, Filters and TimeRanges, each matched by value
            // after the int is cast.
            if (typeof(StatisticProfile).Equals(enumType))
            {
                switch ((StatisticProfile)value)
                {
                    case StatisticProfile.StatTypes: return "";
                    case StatisticProfile.TimeProfiles: return "";
                    case StatisticProfile.Filters: return "";
                    case StatisticProfile.TimeRanges: return "";
                }
                // Reached when the cast StatisticProfile value matches none of the four labels.
                return "";
            }
            // Four members, from GrowingWindow to SlidingSelection, handled the same way as the
            // profile branch above.
            if (typeof(StatisticInterval).Equals(enumType))
            {
                switch ((StatisticInterval)value)
                {
                    case StatisticInterval.GrowingWindow: return "";
                    case StatisticInterval.SinceLogin: return "";
                    case StatisticInterval.SlidingWindow: return "";
                    case StatisticInterval.SlidingSelection: return "";
                }
                // Reached for any StatisticInterval value outside the four labels.
                return "";
            }
            // Six members. DNAction and CampaignAction share stems with the DnActions and
            // CampaignActions enums further down, but this method does not link them. A
            // StatisticSubject value yields only its own case.
            if (typeof(StatisticSubject).Equals(enumType))
            {
                switch ((StatisticSubject)value)
                {
                    case StatisticSubject.DNAction: return "";
                    case StatisticSubject.DNStatus: return "";
                    case StatisticSubject.AgentStatus: return "";
                    case StatisticSubject.PlaceStatus: return "";
                    case StatisticSubject.GroupStatus: return "";
                    case StatisticSubject.CampaignAction: return "";
                }
                // Reached for a StatisticSubject int that is none of the six listed members.
                return "";
            }
            // The largest branch, with 196 labels. It is reached after seven failed type
            // comparisons, CampaignStatus through StatisticSubject.
            if (typeof(DnActions).Equals(enumType))
            {
                switch ((DnActions)value)
                {
                    // NotMonitored through LoggedOut are bare names with one case each. The call
                    // event members that follow come in the grouped forms described below.
                    case DnActions.NotMonitored: return "";
                    case DnActions.Monitored: return "";
                    case DnActions.LoggedIn: return "";
                    case DnActions.OnHook: return "";
                    case DnActions.WaitForNextCall: return "";
                    case DnActions.OffHook: return "";
                    case DnActions.CallDialing: return "";
                    case DnActions.CallRinging: return "";
                    case DnActions.NotReadyForNextCall: return "";
                    case DnActions.AfterCallWork: return "";
                    case DnActions.OfflineWorkType2: return "";
                    case DnActions.BreakType1: return "";
                    case DnActions.BreakType2: return "";
                    case DnActions.CallOnHold: return "";
                    case DnActions.SM_Engaged: return "";
                    case DnActions.SM_Outbound: return "";
                    case DnActions.CallUnknown: return "";
                    case DnActions.CallConsult: return "";
                    case DnActions.CallInternal: return "";
                    case DnActions.CallOutbound: return "";
                    case DnActions.CallInbound: return "";
                    case DnActions.LoggedOut: return "";
                    case DnActions.CallDialed: return "";
                    case DnActions.CallAbandonedFromDialing: return "";
                    case DnActions.CallAnswered: return "";
                    case DnActions.CallAbandonedFromRinging: return "";
                    case DnActions.CallHeld: return "";
                    case DnActions.CallRetrievedFromHold: return "";
                    case DnActions.CallAbandonedFromHold: return "";
                    case DnActions.CallTransferMade: return "";
                    case DnActions.CallTransferTaken: return "";
                    case DnActions.CallTransferPartyChanged: return "";
                    case DnActions.CallConferenceMade: return "";
                    case DnActions.CallConferenceJoined: return "";
                    case DnActions.CallConferencePartyAdded: return "";
                    case DnActions.CallConferencePartyDeleted: return "";
                    case DnActions.UserEvent: return "";
                    // Several members are followed by five suffixed forms, Unknown, Internal,
                    // Inbound, Outbound and Consult. CallDialing is followed by CallDialingUnknown
                    // through CallDialingConsult, for instance. The bare member and each suffixed
                    // one are separate values, so a suffixed member never takes the bare member's
                    // label.
                    case DnActions.CallDialingUnknown: return "";
                    case DnActions.CallDialingInternal: return "";
                    case DnActions.CallDialingInbound: return "";
                    case DnActions.CallDialingOutbound: return "";
                    case DnActions.CallDialingConsult: return "";
                    case DnActions.CallRingingUnknown: return "";
                    case DnActions.CallRingingInternal: return "";
                    case DnActions.CallRingingInbound: return "";
                    case DnActions.CallRingingOutbound: return "";
                    case DnActions.CallRingingConsult: return "";
                    case DnActions.AfterCallWorkUnknown: return "";
                    case DnActions.AfterCallWorkInternal: return "";
                    case DnActions.AfterCallWorkInbound: return "";
                    case DnActions.AfterCallWorkOutbound: return "";
                    case DnActions.AfterCallWorkConsult: return "";
                    case DnActions.CallOnHoldUnknown: return "";
                    case DnActions.CallOnHoldInternal: return "";
                    case DnActions.CallOnHoldInbound: return "";
                    case DnActions.CallOnHoldOutbound: return "";
                    case DnActions.CallOnHoldConsult: return "";
                    case DnActions.CallAbandonedFromDialingUnknown: return "";
                    case DnActions.CallAbandonedFromDialingInternal: return "";
                    case DnActions.CallAbandonedFromDialingInbound: return "";
                    case DnActions.CallAbandonedFromDialingOutbound: return "";
                    case DnActions.CallAbandonedFromDialingConsult: return "";
                    case DnActions.CallAnsweredUnknown: return "";
                    case DnActions.CallAnsweredInternal: return "";
                    case DnActions.CallAnsweredInbound: return "";
                    case DnActions.CallAnsweredOutbound: return "";
                    case DnActions.CallAnsweredConsult: return "";
                    case DnActions.CallAbandonedFromRingingUnknown: return "";
                    case DnActions.CallAbandonedFromRingingInternal: return "";
                    case DnActions.CallAbandonedFromRingingInbound: return "";
                    case DnActions.CallAbandonedFromRingingOutbound: return "";
                    case DnActions.CallAbandonedFromRingingConsult: return "";
                    case DnActions.CallAbandonedFromHoldUnknown: return "";
                    case DnActions.CallAbandonedFromHoldInternal: return "";
                    case DnActions.CallAbandonedFromHoldInbound: return "";
                    case DnActions.CallAbandonedFromHoldOutbound: return "";
                    case DnActions.CallAbandonedFromHoldConsult: return "";
                    case DnActions.CallWait: return "";
                    case DnActions.CallEntered: return "";
                    case DnActions.CallDistributed: return "";
                    case DnActions.CallAbandoned: return "";
                    case DnActions.CallWaitUnknown: return "";
                    case DnActions.CallWaitInternal: return "";
                    case DnActions.CallWaitInbound: return "";
                    case DnActions.CallWaitOutbound: return "";
                    case DnActions.CallWaitConsult: return "";
                    case DnActions.CallEnteredUnknown: return "";
                    case DnActions.CallEnteredInternal: return "";
                    case DnActions.CallEnteredInbound: return "";
                    case DnActions.CallEnteredOutbound: return "";
                    case DnActions.CallEnteredConsult: return "";
                    case DnActions.CallDistributedUnknown: return "";
                    case DnActions.CallDistributedInternal: return "";
                    case DnActions.CallDistributedInbound: return "";
                    case DnActions.CallDistributedOutbound: return "";
                    case DnActions.CallDistributedConsult: return "";
                    case DnActions.CallAbandonedUnknown: return "";
                    case DnActions.CallAbandonedInternal: return "";
                    case DnActions.CallAbandonedInbound: return "";
                    case DnActions.CallAbandonedOutbound: return "";
                    case DnActions.CallAbandonedConsult: return "";
                    // DialingStarted and RingingStarted below each have a bare form and five
                    // suffixed forms, all with their own cases, as the Call groups above do.
                    case DnActions.DialingStarted: return "";
                    case DnActions.DialingStartedUnknown: return "";
                    case DnActions.DialingStartedInternal: return "";
                    case DnActions.DialingStartedInbound: return "";
                    case DnActions.DialingStartedOutbound: return "";
                    case DnActions.DialingStartedConsult: return "";
                    case DnActions.CallDialedUnknown: return "";
                    case DnActions.CallDialedInternal: return "";
                    case DnActions.CallDialedInbound: return "";
                    case DnActions.CallDialedOutbound: return "";
                    case DnActions.CallDialedConsult: return "";
                    case DnActions.CallDialTransferred: return "";
                    case DnActions.CallDialConferenced: return "";
                    case DnActions.RingingStarted: return "";
                    case DnActions.RingingStartedUnknown: return "";
                    case DnActions.RingingStartedInternal: return "";
                    case DnActions.RingingStartedInbound: return "";
                    case DnActions.RingingStartedOutbound: return "";
                    case DnActions.RingingStartedConsult: return "";
                    case DnActions.RingingPartyChanged: return "";
                    case DnActions.RetrievedFromHoldUnknown: return "";
                    case DnActions.RetrievedFromHoldInternal: return "";
                    case DnActions.RetrievedFromHoldInbound: return "";
                    case DnActions.RetrievedFromHoldOutbound: return "";
                    case DnActions.RetrievedFromHoldConsult: return "";
                    case DnActions.PartyChangedFromHold: return "";
                    case DnActions.TransferredFromHold: return "";
                    case DnActions.TransferredFromHoldUnknown: return "";
                    case DnActions.TransferredFromHoldInternal: return "";
                    case DnActions.TransferredFromHoldInbound: return "";
                    case DnActions.TransferredFromHoldOutbound: return "";
                    case DnActions.TransferredFromHoldConsult: return "";
                    // CallPartyChanged and the ...Started, ...Observed and ...Completed members
                    // are single values, each matched by its own label, not a range.
                    case DnActions.CallPartyChanged: return "";
                    case DnActions.CallUnknownStarted: return "";
                    case DnActions.CallConsultStarted: return "";
                    case DnActions.CallInternalStarted: return "";
                    case DnActions.CallOutboundStarted: return "";
                    case DnActions.CallInboundStarted: return "";
                    case DnActions.CallObservedUnknown: return "";
                    case DnActions.CallObservedConsult: return "";
                    case DnActions.CallObservedInternal: return "";
                    case DnActions.CallObservedOutbound: return "";
                    case DnActions.CallObservedInbound: return "";
                    case DnActions.CallForwarded: return "";
                    case DnActions.CallForwardedUnknown: return "";
                    case DnActions.CallForwardedInternal: return "";
                    case DnActions.CallForwardedInbound: return "";
                    case DnActions.CallForwardedOutbound: return "";
                    case DnActions.CallForwardedConsult: return "";
                    case DnActions.CallTransferMadeUnknown: return "";
                    case DnActions.CallTransferMadeInternal: return "";
                    case DnActions.CallTransferMadeInbound: return "";
                    case DnActions.CallTransferMadeOutbound: return "";
                    case DnActions.CallTransferMadeConsult: return "";
                    case DnActions.CallConsultOriginated: return "";
                    case DnActions.CallConsultReceived: return "";
                    case DnActions.CallInternalOriginated: return "";
                    case DnActions.CallInternalReceived: return "";
                    case DnActions.CallUnknownCompleted: return "";
                    case DnActions.CallConsultCompleted: return "";
                    case DnActions.CallInternalCompleted: return "";
                    case DnActions.CallOutboundCompleted: return "";
                    case DnActions.CallInboundCompleted: return "";
                    // The PlaceholderFor... members are matched like any other value. MediaActions
                    // further down has members with matching stems, such as MonitoringStarted, but
                    // those belong to a separate enum and a separate branch.
                    case DnActions.PlaceholderForRevoking: return "";
                    case DnActions.PlaceholderForInteractionStarted1: return "";
                    case DnActions.PlaceholderForInteractionStarted2: return "";
                    case DnActions.PlaceholderForInteractionStarted3: return "";
                    case DnActions.PlaceholderForInteractionStarted4: return "";
                    case DnActions.PlaceholderForInteractionStopped1: return "";
                    case DnActions.PlaceholderForInteractionStopped2: return "";
                    case DnActions.PlaceholderForInteractionStopped3: return "";
                    case DnActions.PlaceholderForInteractionStopped4: return "";
                    case DnActions.PlaceholderForMonitoringStarted: return "";
                    case DnActions.PlaceholderForMonitoringInitiated: return "";
                    case DnActions.PlaceholderForBeingMonitored: return "";
                    case DnActions.PlaceholderForMonitoring: return "";
                    case DnActions.PlaceholderForCoachingRequested: return "";
                    case DnActions.PlaceholderForCoachingStarted: return "";
                    case DnActions.PlaceholderForCoachingByRequestInitiated: return "";
                    case DnActions.PlaceholderForCoachingByIntrusionInitiated: return "";
                    case DnActions.PlaceholderForBeingCoached: return "";
                    case DnActions.PlaceholderForCoaching: return "";
                    case DnActions.PlaceholderForConferenceJoinedByIntrusion: return "";
                    case DnActions.PlaceholderForInteractionPulled: return "";
                    case DnActions.StuckCallCleanedWhileRinging: return "";
                    case DnActions.StuckCallCleanedWhileRingingUnknown: return "";
                    case DnActions.StuckCallCleanedWhileRingingInternal: return "";
                    case DnActions.StuckCallCleanedWhileRingingInbound: return "";
                    case DnActions.StuckCallCleanedWhileRingingOutbound: return "";
                    case DnActions.StuckCallCleanedWhileRingingConsult: return "";
                    case DnActions.CallConferenceOriginated: return "";
                    // NotUsed1 still has a label, so its value returns through its own case rather
                    // than through the fallback after the switch.
                    case DnActions.NotUsed1: return "";
                    case DnActions.AgentLogin: return "";
                    case DnActions.AgentLogout: return "";
                    case DnActions.LoggedInQueue: return "";
                }
                // Reached for any DnActions int with none of the 196 labels, as in the other
                // branches.
                return "";
            }
            // Ninety-one labels. Many names repeat those in DnActions, such as CallWait,
            // CallEntered and CallAnswered. A RoutePointActions int is cast and matched only here,
            // so the two enums may number these members differently without affecting each other.
            if (typeof(RoutePointActions).Equals(enumType))
            {
                switch ((RoutePointActions)value)
                {
                    case RoutePointActions.NotMonitored: return "";
                    case RoutePointActions.Monitored: return "";
                    case RoutePointActions.NotReadyForNextCall: return "";
                    // The treatment members, CallSilenceTreatment through CallVoiceTreatmentType2
                    // and CallTreatmentStarted through CallTreatmentCompleted, have no namesake in
                    // DnActions. They are reached only through this branch.
                    case RoutePointActions.CallSilenceTreatment: return "";
                    case RoutePointActions.CallRingBackTreatment: return "";
                    case RoutePointActions.CallMusicTreatmentType1: return "";
                    case RoutePointActions.CallMusicTreatmentType2: return "";
                    case RoutePointActions.CallVoiceTreatmentType1: return "";
                    case RoutePointActions.CallVoiceTreatmentType2: return "";
                    case RoutePointActions.CallWait: return "";
                    case RoutePointActions.CallEntered: return "";
                    case RoutePointActions.CallDistributed: return "";
                    case RoutePointActions.CallAbandoned: return "";
                    case RoutePointActions.WaitForNextCall: return "";
                    case RoutePointActions.CallTreatmentStarted: return "";
                    case RoutePointActions.CallTreatmentNotStarted: return "";
                    case RoutePointActions.CallTreatmentCompleted: return "";
                    case RoutePointActions.CallAnswered: return "";
                    case RoutePointActions.CallAbandonedFromRinging: return "";
                    case RoutePointActions.UserEvent: return "";
                    case RoutePointActions.CallWaitUnknown: return "";
                    case RoutePointActions.CallWaitInternal: return "";
                    case RoutePointActions.CallWaitInbound: return "";
                    case RoutePointActions.CallWaitOutbound: return "";
                    case RoutePointActions.CallWaitConsult: return "";
                    case RoutePointActions.CallEnteredUnknown: return "";
                    case RoutePointActions.CallEnteredInternal: return "";
                    case RoutePointActions.CallEnteredInbound: return "";
                    case RoutePointActions.CallEnteredOutbound: return "";
                    case RoutePointActions.CallEnteredConsult: return "";
                    case RoutePointActions.CallDistributedUnknown: return "";
                    case RoutePointActions.CallDistributedInternal: return "";
                    case RoutePointActions.CallDistributedInbound: return "";
                    case RoutePointActions.CallDistributedOutbound: return "";
                    case RoutePointActions.CallDistributedConsult: return "";
                    case RoutePointActions.CallAbandonedUnknown: return "";
                    case RoutePointActions.CallAbandonedInternal: return "";
                    case RoutePointActions.CallAbandonedInbound: return "";
                    case RoutePointActions.CallAbandonedOutbound: return "";
                    case RoutePointActions.CallAbandonedConsult: return "";
                    case RoutePointActions.CallAnsweredUnknown: return "";
                    case RoutePointActions.CallAnsweredInternal: return "";
                    case RoutePointActions.CallAnsweredInbound: return "";
                    case RoutePointActions.CallAnsweredOutbound: return "";
                    case RoutePointActions.CallAnsweredConsult: return "";
                    case RoutePointActions.CallAbandonedFromRingingUnknown: return "";
                    case RoutePointActions.CallAbandonedFromRingingInternal: return "";
                    case RoutePointActions.CallAbandonedFromRingingInbound: return "";
                    case RoutePointActions.CallAbandonedFromRingingOutbound: return "";
                    case RoutePointActions.CallAbandonedFromRingingConsult: return "";
                    // CallReleased through DNReady are single members with no suffixed forms. Each
                    // is matched by its own label.
                    case RoutePointActions.CallReleased: return "";
                    case RoutePointActions.CallMissed: return "";
                    case RoutePointActions.ACWCompleted: return "";
                    case RoutePointActions.ACWMissed: return "";
                    case RoutePointActions.AgentLogin: return "";
                    case RoutePointActions.AgentActive: return "";
                    case RoutePointActions.AgentReady: return "";
                    case RoutePointActions.CallRingingPartyChanged: return "";
                    case RoutePointActions.CallForwarded: return "";
                    case RoutePointActions.CallForwardedUnknown: return "";
                    case RoutePointActions.CallForwardedConsult: return "";
                    case RoutePointActions.CallForwardedInternal: return "";
                    case RoutePointActions.CallForwardedOutbound: return "";
                    case RoutePointActions.CallForwardedInbound: return "";
                    // CallCleared, CallDistributedToQueue, StuckCallCleanedWhileRinging and
                    // StuckCallCleaned each form a group of six, a bare member followed by the
                    // Unknown, Internal, Inbound, Outbound and Consult forms. All twenty-four are
                    // separate cases.
                    case RoutePointActions.CallCleared: return "";
                    case RoutePointActions.CallClearedUnknown: return "";
                    case RoutePointActions.CallClearedInternal: return "";
                    case RoutePointActions.CallClearedInbound: return "";
                    case RoutePointActions.CallClearedOutbound: return "";
                    case RoutePointActions.CallClearedConsult: return "";
                    case RoutePointActions.DNLogin: return "";
                    case RoutePointActions.DNActive: return "";
                    case RoutePointActions.DNReady: return "";
                    case RoutePointActions.CallDistributedToQueue: return "";
                    case RoutePointActions.CallDistributedToQueueUnknown: return "";
                    case RoutePointActions.CallDistributedToQueueInternal: return "";
                    case RoutePointActions.CallDistributedToQueueInbound: return "";
                    case RoutePointActions.CallDistributedToQueueOutbound: return "";
                    case RoutePointActions.CallDistributedToQueueConsult: return "";
                    case RoutePointActions.StuckCallCleanedWhileRinging: return "";
                    case RoutePointActions.StuckCallCleanedWhileRingingUnknown: return "";
                    case RoutePointActions.StuckCallCleanedWhileRingingInternal: return "";
                    case RoutePointActions.StuckCallCleanedWhileRingingInbound: return "";
                    case RoutePointActions.StuckCallCleanedWhileRingingOutbound: return "";
                    case RoutePointActions.StuckCallCleanedWhileRingingConsult: return "";
                    case RoutePointActions.StuckCallCleaned: return "";
                    case RoutePointActions.StuckCallCleanedUnknown: return "";
                    case RoutePointActions.StuckCallCleanedInternal: return "";
                    case RoutePointActions.StuckCallCleanedInbound: return "";
                    case RoutePointActions.StuckCallCleanedOutbound: return "";
                    case RoutePointActions.StuckCallCleanedConsult: return "";
                }
                // Reached for any RoutePointActions int outside the ninety-one labels.
                return "";
            }
            // One hundred and seven labels, reached after nine failed type comparisons.
            if (typeof(CampaignActions).Equals(enumType))
            {
                switch ((CampaignActions)value)
                {
                    // The status members here carry a Status prefix, while CampaignStatus uses
                    // bare names for the same stems. A caller must pass the Type of the enum the
                    // int was taken from, or the value is read against the wrong list.
                    case CampaignActions.StatusDeactivated: return "";
                    case CampaignActions.StatusActivated: return "";
                    case CampaignActions.StatusRunning: return "";
                    case CampaignActions.StatusStopped: return "";
                    case CampaignActions.StatusWaitingRecords: return "";
                    case CampaignActions.StatusWaitingPorts: return "";
                    case CampaignActions.StatusWaitingAgents: return "";
                    case CampaignActions.StatusSystemError: return "";
                    case CampaignActions.ModeNoDial: return "";
                    case CampaignActions.ModePredict: return "";
                    case CampaignActions.ModeProgress: return "";
                    case CampaignActions.ModePreview: return "";
                    case CampaignActions.ModeProgressAndSeize: return "";
                    case CampaignActions.ModePredictAndSeize: return "";
                    // ModePower, ModePowerAndSeize, ModePushPreview and the three GVP members
                    // exist only in this enum, not in CampaignStatus. Passing their ints with
                    // typeof(CampaignStatus) therefore does not reach these labels.
                    case CampaignActions.ModePower: return "";
                    case CampaignActions.ModePowerAndSeize: return "";
                    case CampaignActions.ModePushPreview: return "";
                    case CampaignActions.ModeProgressGVP: return "";
                    case CampaignActions.ModePredictGVP: return "";
                    case CampaignActions.ModePowerGVP: return "";
                    case CampaignActions.LeadProcessed: return "";
                    case CampaignActions.CallbackScheduled: return "";
                    case CampaignActions.CallbackCompleted: return "";
                    case CampaignActions.CallbackMissed: return "";
                    case CampaignActions.AgentError: return "";
                    // The Dial... and Lead... members form parallel lists with the same suffixes,
                    // apart from DialMade, which has no Lead counterpart. DialBusy and LeadBusy,
                    // or DialCancel and LeadCancel, are separate values, so a value from one list
                    // never picks up the other list's label.
                    case CampaignActions.DialMade: return "";
                    case CampaignActions.DialAnswer: return "";
                    case CampaignActions.DialOk: return "";
                    case CampaignActions.DialGeneralError: return "";
                    case CampaignActions.DialSystemError: return "";
                    case CampaignActions.DialBusy: return "";
                    case CampaignActions.DialNoAnswer: return "";
                    case CampaignActions.DialSITDetected: return "";
                    case CampaignActions.DialAnswMachine: return "";
                    case CampaignActions.DialAllTrunksBusy: return "";
                    case CampaignActions.DialSITInvalidNum: return "";
                    case CampaignActions.DialSITVacant: return "";
                    case CampaignActions.DialSITOperIntercept: return "";
                    case CampaignActions.DialSITUnknown: return "";
                    case CampaignActions.DialSITNoCircuit: return "";
                    case CampaignActions.DialSITReorder: return "";
                    case CampaignActions.DialFaxDetected: return "";
                    case CampaignActions.DialAbandoned: return "";
                    case CampaignActions.DialDropped: return "";
                    case CampaignActions.DialDroppedNoAnswer: return "";
                    case CampaignActions.DialUnknown: return "";
                    case CampaignActions.DialSilence: return "";
                    case CampaignActions.DialNuTone: return "";
                    case CampaignActions.DialNoDialTone: return "";
                    case CampaignActions.DialNoProgress: return "";
                    case CampaignActions.DialNoRingBack: return "";
                    case CampaignActions.DialNoEstablished: return "";
                    case CampaignActions.DialPagerDetected: return "";
                    case CampaignActions.DialWrongParty: return "";
                    case CampaignActions.DialError: return "";
                    case CampaignActions.DialCallDropError: return "";
                    case CampaignActions.DialSwitchError: return "";
                    case CampaignActions.DialNoFreePortError: return "";
                    case CampaignActions.DialTransferError: return "";
                    case CampaignActions.DialStale: return "";
                    case CampaignActions.DialAgentCallBackError: return "";
                    case CampaignActions.DialGroupCallBackError: return "";
                    case CampaignActions.DialDoNotCall: return "";
                    case CampaignActions.DialCancel: return "";
                    case CampaignActions.LeadAnswer: return "";
                    case CampaignActions.LeadOk: return "";
                    case CampaignActions.LeadGeneralError: return "";
                    case CampaignActions.LeadSystemError: return "";
                    case CampaignActions.LeadBusy: return "";
                    case CampaignActions.LeadNoAnswer: return "";
                    case CampaignActions.LeadSITDetected: return "";
                    case CampaignActions.LeadAnswMachine: return "";
                    case CampaignActions.LeadAllTrunksBusy: return "";
                    case CampaignActions.LeadSITInvalidNum: return "";
                    case CampaignActions.LeadSITVacant: return "";
                    case CampaignActions.LeadSITOperIntercept: return "";
                    case CampaignActions.LeadSITUnknown: return "";
                    case CampaignActions.LeadSITNoCircuit: return "";
                    case CampaignActions.LeadSITReorder: return "";
                    case CampaignActions.LeadFaxDetected: return "";
                    case CampaignActions.LeadAbandoned: return "";
                    case CampaignActions.LeadDropped: return "";
                    case CampaignActions.LeadDroppedNoAnswer: return "";
                    case CampaignActions.LeadUnknown: return "";
                    case CampaignActions.LeadSilence: return "";
                    case CampaignActions.LeadNuTone: return "";
                    case CampaignActions.LeadNoDialTone: return "";
                    case CampaignActions.LeadNoProgress: return "";
                    case CampaignActions.LeadNoRingBack: return "";
                    case CampaignActions.LeadNoEstablished: return "";
                    case CampaignActions.LeadPagerDetected: return "";
                    case CampaignActions.LeadWrongParty: return "";
                    case CampaignActions.LeadError: return "";
                    case CampaignActions.LeadCallDropError: return "";
                    case CampaignActions.LeadSwitchError: return "";
                    case CampaignActions.LeadNoFreePortError: return "";
                    case CampaignActions.LeadTransferError: return "";
                    case CampaignActions.LeadStale: return "";
                    case CampaignActions.LeadAgentCallBackError: return "";
                    case CampaignActions.LeadGroupCallBackError: return "";
                    case CampaignActions.LeadDoNotCall: return "";
                    case CampaignActions.LeadCancel: return "";
                    // The three PersonalCallback members are distinct from CallbackScheduled,
                    // CallbackCompleted and CallbackMissed above, each with its own case.
                    case CampaignActions.PersonalCallbackScheduled: return "";
                    case CampaignActions.PersonalCallbackCompleted: return "";
                    case CampaignActions.PersonalCallbackMissed: return "";
                    case CampaignActions.RecordsNotProcessed: return "";
                    case CampaignActions.RecordsScheduled: return "";
                }
                // Reached for any CampaignActions int without one of the 107 labels.
                return "";
            }
            // Forty-five labels, reached after ten failed type comparisons.
            if (typeof(MediaActions).Equals(enumType))
            {
                switch ((MediaActions)value)
                {
                    case MediaActions.Active: return "";
                    case MediaActions.Available: return "";
                    case MediaActions.NotAvailable: return "";
                    case MediaActions.Blocked: return "";
                    case MediaActions.InteractionDelivering: return "";
                    case MediaActions.InteractionHandlingUnknown: return "";
                    case MediaActions.InteractionHandlingInternal: return "";
                    case MediaActions.InteractionHandlingOutbound: return "";
                    case MediaActions.InteractionHandlingInbound: return "";
                    // The InteractionHandling members exist in a plain and a Started form for each
                    // of Unknown, Internal, Outbound and Inbound. The eight are matched
                    // separately.
                    case MediaActions.InteractionHandlingUnknownStarted: return "";
                    case MediaActions.InteractionHandlingInternalStarted: return "";
                    case MediaActions.InteractionHandlingOutboundStarted: return "";
                    case MediaActions.InteractionHandlingInboundStarted: return "";
                    case MediaActions.InteractionDeliveringStarted: return "";
                    case MediaActions.InteractionAccepted: return "";
                    case MediaActions.InteractionRejected: return "";
                    case MediaActions.InteractionRevoked: return "";
                    case MediaActions.TransferMade: return "";
                    case MediaActions.TransferMadeUnknown: return "";
                    case MediaActions.TransferMadeInternal: return "";
                    case MediaActions.TransferMadeInbound: return "";
                    case MediaActions.TransferMadeOutbound: return "";
                    case MediaActions.InteractionStartedUnknown: return "";
                    case MediaActions.InteractionStartedInternal: return "";
                    case MediaActions.InteractionStartedInbound: return "";
                    case MediaActions.InteractionStartedOutbound: return "";
                    case MediaActions.InteractionStoppedUnknown: return "";
                    case MediaActions.InteractionStoppedInternal: return "";
                    case MediaActions.InteractionStoppedInbound: return "";
                    case MediaActions.InteractionStoppedOutbound: return "";
                    case MediaActions.TransferTaken: return "";
                    case MediaActions.ConferenceMade: return "";
                    case MediaActions.ConferenceJoined: return "";
                    // MonitoringStarted through InteractionPulled share stems with the DnActions
                    // PlaceholderFor... members. They are still separate values of a separate
                    // enum, and only this switch resolves them.
                    case MediaActions.MonitoringStarted: return "";
                    case MediaActions.MonitoringInitiated: return "";
                    case MediaActions.BeingMonitored: return "";
                    case MediaActions.Monitoring: return "";
                    case MediaActions.CoachingRequested: return "";
                    case MediaActions.CoachingStarted: return "";
                    case MediaActions.CoachingByRequestInitiated: return "";
                    case MediaActions.CoachingByIntrusionInitiated: return "";
                    case MediaActions.BeingCoached: return "";
                    case MediaActions.Coaching: return "";
                    case MediaActions.ConferenceJoinedByIntrusion: return "";
                    case MediaActions.InteractionPulled: return "";
                }
                // Reached for any MediaActions int outside the forty-five labels.
                return "";
            }
            // Two members, Broadcast and Unicast. Any other int passed with this Type goes to the
            // return after the switch.
            if (typeof(DataStreamType).Equals(enumType))
            {
                switch ((DataStreamType)value)
                {
                    case DataStreamType.Broadcast: return "";
                    case DataStreamType.Unicast: return "";
                }
                // Reached when the value is neither Broadcast nor Unicast.
                return "";
            }
            // The last branch in the chain, reached only after twelve failed type comparisons,
            // with three members.
            if (typeof(ActionType).Equals(enumType))
            {
                switch ((ActionType)value)
                {
                    case ActionType.Durable: return "";
                    case ActionType.Instant: return "";
                    case ActionType.Retrospective: return "";
                }
                // Reached for an ActionType value that is none of Durable, Instant or
                // Retrospective.
                return "";
            }
            // Reached when enumType is null, is none of the thirteen enums tested above, or is one
            // of them wrapped in Nullable. The value argument is never read on this path, so every
            // int gives the same result here.
            return "";
        }
    }
}
