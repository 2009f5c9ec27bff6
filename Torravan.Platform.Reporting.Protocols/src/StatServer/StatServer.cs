/*
 * Declares the integer code sets used by the Stat Server protocol types: statistic intervals,
 * object types, configuration profile sections, subjects, notification modes and aggregation
 * categories, plus action codes for DN, media and route point events, and one status interface.
 * Nothing here holds state or runs logic. Every enum member stands for an integer, so the numbers,
 * not the names, are what a cast or comparison sees. Several enums use implicit numbering, which
 * makes their declaration order part of their values. DnActions and MediaActions share one numeric
 * range, while RoutePointActions numbers its own names separately.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Reporting.Protocols.Internal;

namespace Torravan.Platform.Reporting.Protocols.StatServer
{
    #region enums

    // enum StatisticInterval defines the time interval for which
    //  a statistical values is calculated and provided by Stat Server.
    public enum StatisticInterval
    {
        /// <summary>
        /// Codes are explicit from 0 to 5, so reordering members changes no value, but renumbering
        /// one changes what that integer means wherever it is stored or cast.
        /// </summary>
        GrowingWindow = 0,
        SinceLogin = 1,
        SlidingWindow = 2,
        SlidingSelection = 3,
        Last1Day = 4,
        Permanent = 5
    } // of StatisticInterval




    // enum StatisticObjectType is an enumeration of object types
    // as they can be specified in filters
    public enum StatisticObjectType
    {
        /// <summary>
        /// No member has an explicit value, so codes follow declaration order from Agent = 0 to
        /// Workbin = 16; inserting or moving a member changes the code of every member after it.
        /// </summary>
        Agent,
        AgentPlace,
        GroupAgents,
        GroupPlaces,
        RoutePoint,
        Queue,
        GroupQueues,
        Switch,
        RegularDN,
        Campaign,
        CampaignGroup,
        CallingList,
        CampaignCallingList,
        Tenant,
        StagingArea,
        RoutingStrategy,
        Workbin
    }

    // enum StatisticProfile identifies the configuration options
    //  sections that contain settings related to
    // the custom statistics. This enumeration is used when requesting
    // the configuration options values from the configuration section
    public enum StatisticProfile
    {
        /// <summary>
        /// Implicit codes follow declaration order, StatTypes = 0 through TimeRanges = 3.
        /// </summary>
        StatTypes,
        TimeProfiles,
        Filters,
        TimeRanges
    }

    // enum StatisticSubject defines the category or subject
    // of a statistic (see corresponding configuration option)
    public enum StatisticSubject
    {
        /// <summary>
        /// Explicit codes run from 0 to 6 without gaps, so the next subject would take 7.
        /// </summary>
        DNAction = 0,
        DNStatus = 1,
        AgentStatus = 2,
        PlaceStatus = 3,
        GroupStatus = 4,
        CampaignAction = 5,
        AgentInPlace = 6
    }

    // enum DnActions defines what is supported in "use-data" option of statistics
    public enum DnActions
    {
        /// <summary>
        /// Numbering is implicit from 0 except where SM_Engaged forces 16: counting through
        /// CallOnHold ends at 13, so no member has 14 or 15, and SM_Outbound continues at 17. Every
        /// later member takes the next integer, so inserting, removing or reordering a name shifts
        /// the codes of all members below it.
        /// </summary>
        NotMonitored = 0,
        Monitored,
        LoggedIn,
        OnHook,
        WaitForNextCall,
        OffHook,
        CallDialing,
        CallRinging,
        NotReadyForNextCall,
        AfterCallWork,
        OfflineWorkType2,
        BreakType1,
        BreakType2,
        CallOnHold,
        SM_Engaged = 16,
        SM_Outbound,
        CallUnknown,
        CallConsult,
        CallInternal,
        CallOutbound,
        CallInbound,
        LoggedOut,
        CallDialed,
        CallAbandonedFromDialing,
        /// <summary>
        /// Worked value: from SM_Outbound = 17 the count gives CallAnswered = 26 and, further on,
        /// CallTransferMade = 31. These are the same numbers MediaActions assigns explicitly to
        /// InteractionAccepted and TransferMade.
        /// </summary>
        CallAnswered,
        CallAbandonedFromRinging,
        CallHeld,
        CallRetrievedFromHold,
        CallAbandonedFromHold,
        CallTransferMade,
        CallTransferTaken,
        CallTransferPartyChanged,
        CallConferenceMade,
        CallConferenceJoined,
        CallConferencePartyAdded,
        CallConferencePartyDeleted,
        UserEvent,
        CallDialingUnknown,
        CallDialingInternal,
        CallDialingInbound,
        CallDialingOutbound,
        CallDialingConsult,
        CallRingingUnknown,
        CallRingingInternal,
        CallRingingInbound,
        CallRingingOutbound,
        CallRingingConsult,
        AfterCallWorkUnknown,
        AfterCallWorkInternal,
        AfterCallWorkInbound,
        AfterCallWorkOutbound,
        AfterCallWorkConsult,
        CallOnHoldUnknown,
        CallOnHoldInternal,
        CallOnHoldInbound,
        CallOnHoldOutbound,
        CallOnHoldConsult,
        CallAbandonedFromDialingUnknown,
        CallAbandonedFromDialingInternal,
        CallAbandonedFromDialingInbound,
        CallAbandonedFromDialingOutbound,
        CallAbandonedFromDialingConsult,
        CallAnsweredUnknown,
        CallAnsweredInternal,
        CallAnsweredInbound,
        CallAnsweredOutbound,
        CallAnsweredConsult,
        CallAbandonedFromRingingUnknown,
        CallAbandonedFromRingingInternal,
        CallAbandonedFromRingingInbound,
        CallAbandonedFromRingingOutbound,
        CallAbandonedFromRingingConsult,
        CallAbandonedFromHoldUnknown,
        CallAbandonedFromHoldInternal,
        CallAbandonedFromHoldInbound,
        CallAbandonedFromHoldOutbound,
        CallAbandonedFromHoldConsult,
        CallWait,
        CallEntered,
        CallDistributed,
        CallAbandoned,
        CallWaitUnknown,
        CallWaitInternal,
        CallWaitInbound,
        CallWaitOutbound,
        CallWaitConsult,
        CallEnteredUnknown,
        CallEnteredInternal,
        CallEnteredInbound,
        CallEnteredOutbound,
        CallEnteredConsult,
        CallDistributedUnknown,
        CallDistributedInternal,
        CallDistributedInbound,
        CallDistributedOutbound,
        CallDistributedConsult,
        CallAbandonedUnknown,
        CallAbandonedInternal,
        CallAbandonedInbound,
        CallAbandonedOutbound,
        CallAbandonedConsult,
        DialingStarted,
        DialingStartedUnknown,
        DialingStartedInternal,
        DialingStartedInbound,
        DialingStartedOutbound,
        DialingStartedConsult,
        CallDialedUnknown,
        CallDialedInternal,
        CallDialedInbound,
        CallDialedOutbound,
        CallDialedConsult,
        CallDialTransferred,
        CallDialConferenced,
        /// <summary>
        /// RingingStarted lands on 116, equal to MediaActions.InteractionDeliveringStarted.
        /// </summary>
        RingingStarted,
        RingingStartedUnknown,
        RingingStartedInternal,
        RingingStartedInbound,
        RingingStartedOutbound,
        RingingStartedConsult,
        RingingPartyChanged,
        RetrievedFromHoldUnknown,
        RetrievedFromHoldInternal,
        RetrievedFromHoldInbound,
        RetrievedFromHoldOutbound,
        RetrievedFromHoldConsult,
        PartyChangedFromHold,
        TransferredFromHold,
        TransferredFromHoldUnknown,
        TransferredFromHoldInternal,
        TransferredFromHoldInbound,
        TransferredFromHoldOutbound,
        TransferredFromHoldConsult,
        CallPartyChanged,
        /// <summary>
        /// CallUnknownStarted through CallInboundStarted take 136 to 140. MediaActions reuses 136,
        /// 138, 139 and 140 for its handling-started codes, and CallConsultStarted at 137 has no
        /// counterpart there.
        /// </summary>
        CallUnknownStarted,
        CallConsultStarted,
        CallInternalStarted,
        CallOutboundStarted,
        CallInboundStarted,
        CallObservedUnknown,
        CallObservedConsult,
        CallObservedInternal,
        CallObservedOutbound,
        CallObservedInbound,
        CallForwarded,
        CallForwardedUnknown,
        CallForwardedInternal,
        CallForwardedInbound,
        CallForwardedOutbound,
        CallForwardedConsult,
        CallTransferMadeUnknown,
        CallTransferMadeInternal,
        CallTransferMadeInbound,
        CallTransferMadeOutbound,
        CallTransferMadeConsult,
        CallConsultOriginated,
        CallConsultReceived,
        CallInternalOriginated,
        CallInternalReceived,
        CallUnknownCompleted,
        CallConsultCompleted,
        CallInternalCompleted,
        CallOutboundCompleted,
        CallInboundCompleted,
        /// <summary>
        /// PlaceholderForRevoking lands on 166, and the twenty placeholders after it fill 167 to
        /// 186, the explicit codes MediaActions gives InteractionRevoked through InteractionPulled.
        /// Deleting any of them would renumber StuckCallCleanedWhileRinging, now 187, and
        /// everything after it.
        /// </summary>
        PlaceholderForRevoking,
        PlaceholderForInteractionStarted1,
        PlaceholderForInteractionStarted2,
        PlaceholderForInteractionStarted3,
        PlaceholderForInteractionStarted4,
        PlaceholderForInteractionStopped1,
        PlaceholderForInteractionStopped2,
        PlaceholderForInteractionStopped3,
        PlaceholderForInteractionStopped4,
        PlaceholderForMonitoringStarted,
        PlaceholderForMonitoringInitiated,
        PlaceholderForBeingMonitored,
        PlaceholderForMonitoring,
        PlaceholderForCoachingRequested,
        PlaceholderForCoachingStarted,
        PlaceholderForCoachingByRequestInitiated,
        PlaceholderForCoachingByIntrusionInitiated,
        PlaceholderForBeingCoached,
        PlaceholderForCoaching,
        PlaceholderForConferenceJoinedByIntrusion,
        PlaceholderForInteractionPulled,
        StuckCallCleanedWhileRinging,
        StuckCallCleanedWhileRingingUnknown,
        StuckCallCleanedWhileRingingInternal,
        StuckCallCleanedWhileRingingInbound,
        StuckCallCleanedWhileRingingOutbound,
        StuckCallCleanedWhileRingingConsult,
        CallConferenceOriginated,
        /// <summary>
        /// NotUsed1 holds 194, which keeps AgentLogin at 195 and AgentLogout at 196.
        /// </summary>
        NotUsed1,
        AgentLogin,
        AgentLogout,
        LoggedInQueue,
        OutOfService,
        Unregistered,
        /// <summary>
        /// None is the last member and receives 200; because its value is implicit, it moves
        /// whenever anything is inserted above it.
        /// </summary>
        None
    }

    // enum MediaActions defines what is supported in "use-data" option of statistics
    public enum MediaActions
    {
        /// <summary>
        /// Every code is explicit and matches a DnActions value, so declaration order does not
        /// matter here: Active = 2 equals DnActions.LoggedIn, Available = 4 WaitForNextCall,
        /// NotAvailable = 5 OffHook, InteractionDelivering = 7 CallRinging and Blocked = 8
        /// NotReadyForNextCall. Moving an implicit DnActions member would end these equalities
        /// without any compiler error.
        /// </summary>
        Active = 2,
        Available = 4,
        NotAvailable = 5,
        Blocked = 8,
        InteractionDelivering = 7,
        InteractionHandlingUnknown = 18,
        InteractionHandlingInternal = 20,
        InteractionHandlingOutbound = 21,
        InteractionHandlingInbound = 22,
        InteractionHandlingUnknownStarted = 136,
        InteractionHandlingInternalStarted = 138,
        InteractionHandlingOutboundStarted = 139,
        InteractionHandlingInboundStarted = 140,
        InteractionDeliveringStarted = 116,
        InteractionAccepted = 26,
        InteractionRejected = 27,
        InteractionRevoked = 166,
        TransferMade = 31,
        TransferMadeUnknown = 152,
        TransferMadeInternal = 153,
        TransferMadeInbound = 154,
        TransferMadeOutbound = 155,
        /// <summary>
        /// The started codes 167 to 170 run Unknown, Internal, Inbound, Outbound. The handling
        /// codes 18, 20, 21 and 22 run Unknown, Internal, Outbound, Inbound. So the direction order
        /// differs between groups, and each value must be read rather than inferred from its
        /// neighbours.
        /// </summary>
        InteractionStartedUnknown = 167,
        InteractionStartedInternal = 168,
        InteractionStartedInbound = 169,
        InteractionStartedOutbound = 170,
        InteractionStoppedUnknown = 171,
        InteractionStoppedInternal = 172,
        InteractionStoppedInbound = 173,
        InteractionStoppedOutbound = 174,
        TransferTaken = 32,
        ConferenceMade = 34,
        ConferenceJoined = 35,
        MonitoringStarted = 175,
        MonitoringInitiated = 176,
        BeingMonitored = 177,
        Monitoring = 178,
        CoachingRequested = 179,
        CoachingStarted = 180,
        CoachingByRequestInitiated = 181,
        CoachingByIntrusionInitiated = 182,
        BeingCoached = 183,
        Coaching = 184,
        ConferenceJoinedByIntrusion = 185,
        InteractionPulled = 186
    }

    // enum RoutePointActions defines what is supported in "use-data" option of statistics
    public enum RoutePointActions
    {
        /// <summary>
        /// Numbered implicitly from 0 and independently of DnActions, so a shared name does not
        /// mean a shared code. NotReadyForNextCall is 2 here but 8 in DnActions, CallWait is 9
        /// against 79, CallAnswered is 17 against 26, and AgentLogin is 54 against 195. Casting an
        /// integer from one set to the other therefore yields a different name.
        /// </summary>
        NotMonitored = 0,
        Monitored,
        NotReadyForNextCall,
        CallSilenceTreatment,
        CallRingBackTreatment,
        CallMusicTreatmentType1,
        CallMusicTreatmentType2,
        CallVoiceTreatmentType1,
        CallVoiceTreatmentType2,
        CallWait,
        CallEntered,
        CallDistributed,
        CallAbandoned,
        WaitForNextCall,
        CallTreatmentStarted,
        CallTreatmentNotStarted,
        CallTreatmentCompleted,
        CallAnswered,
        CallAbandonedFromRinging,
        UserEvent,
        CallWaitUnknown,
        CallWaitInternal,
        CallWaitInbound,
        CallWaitOutbound,
        CallWaitConsult,
        CallEnteredUnknown,
        CallEnteredInternal,
        CallEnteredInbound,
        CallEnteredOutbound,
        CallEnteredConsult,
        CallDistributedUnknown,
        CallDistributedInternal,
        CallDistributedInbound,
        CallDistributedOutbound,
        CallDistributedConsult,
        CallAbandonedUnknown,
        CallAbandonedInternal,
        CallAbandonedInbound,
        CallAbandonedOutbound,
        CallAbandonedConsult,
        CallAnsweredUnknown,
        CallAnsweredInternal,
        CallAnsweredInbound,
        CallAnsweredOutbound,
        CallAnsweredConsult,
        CallAbandonedFromRingingUnknown,
        CallAbandonedFromRingingInternal,
        CallAbandonedFromRingingInbound,
        CallAbandonedFromRingingOutbound,
        CallAbandonedFromRingingConsult,
        CallReleased,
        CallMissed,
        ACWCompleted,
        ACWMissed,
        AgentLogin,
        AgentActive,
        AgentReady,
        CallRingingPartyChanged,
        /// <summary>
        /// The forwarded variants run Unknown, Consult, Internal, Outbound, Inbound. The cleared
        /// variants below run Unknown, Internal, Inbound, Outbound, Consult, so the position of a
        /// direction is not the same from group to group.
        /// </summary>
        CallForwarded,
        CallForwardedUnknown,
        CallForwardedConsult,
        CallForwardedInternal,
        CallForwardedOutbound,
        CallForwardedInbound,
        CallCleared,
        CallClearedUnknown,
        CallClearedInternal,
        CallClearedInbound,
        CallClearedOutbound,
        CallClearedConsult,
        DNLogin,
        DNActive,
        DNReady,
        CallDistributedToQueue,
        CallDistributedToQueueUnknown,
        CallDistributedToQueueInternal,
        CallDistributedToQueueInbound,
        CallDistributedToQueueOutbound,
        CallDistributedToQueueConsult,
        StuckCallCleanedWhileRinging,
        StuckCallCleanedWhileRingingUnknown,
        StuckCallCleanedWhileRingingInternal,
        StuckCallCleanedWhileRingingInbound,
        StuckCallCleanedWhileRingingOutbound,
        StuckCallCleanedWhileRingingConsult,
        /// <summary>
        /// Counting on from StuckCallCleanedWhileRinging at 79, StuckCallCleaned is 85 and
        /// StuckCallCleanedConsult is 90, the highest code. A member appended after it would take
        /// 91 without disturbing existing values.
        /// </summary>
        StuckCallCleaned,
        StuckCallCleanedUnknown,
        StuckCallCleanedInternal,
        StuckCallCleanedInbound,
        StuckCallCleanedOutbound,
        StuckCallCleanedConsult
    }

    /// <summary>
    /// Codes are explicit, Immediate = 0 through Reset = 3, so they stay fixed if members are
    /// reordered.
    /// </summary>
    public enum NotificationMode
    {
        Immediate = 0,
        Periodical = 1,
        NoNotification = 2,
        Reset = 3
    }

    /// <summary>
    /// Aggregation category of a statistic; each member has an explicit, contiguous code from 0 to
    /// 61, and any new category needs the next free number so existing codes stay valid.
    /// </summary>
    public enum StatisticCategory
    {
        TotalTime = 0,
        TotalNumber = 1,
        AverageTime = 2,
        MaxTime = 3,
        MinTime = 4,
        ElapsedTimePercentage = 5,
        RelativeTimePercentage = 6,
        RelativeNumberPercentage = 7,
        TotalNumberInTimeRange = 8,
        TotalNumberInTimeRangePercentage = 9,
        CurrentState = 10,
        CurrentTime = 11,
        CurrentNumber = 12,
        CurrentMaxTime = 13,
        CurrentMinTime = 14,
        CurrentAverageTime = 15,
        CurrentRelativeTimePercentage = 16,
        CurrentRelativeNumberPercentage = 17,
        CurrentNumberInTimeRange = 18,
        CurrentNumberInTimeRangePercentage = 19,
        TotalNumberPerSecond = 20,
        EstimTimeToEndCurrentNumber = 21,
        ServiceFactor1 = 22,
        LoadBalance1 = 23,
        TotalNumberErrors = 24,
        TotalCustomValue = 25,
        AverageCustomValue = 26,
        MinCustomValue = 27,
        MaxCustomValue = 28,
        CurrentCustomValue = 29,
        CurrentAverageCustomValue = 30,
        CurrentMinCustomValue = 31,
        CurrentMaxCustomValue = 32,
        EstimWaitingTime = 33,
        LoadBalance = 34,
        RelativeNumber = 35,
        EstimTimeToComplete = 36,
        AverageOfCurrentNumber = 37,
        AverageOfCurrentTime = 38,
        TotalAdjustedTime = 39,
        TotalAdjustedNumber = 40,
        CurrentStateReasons = 41,
        JavaCategory = 42,
        AverageNumberPerRelativeHour = 43,
        CurrentTargetState = 44,
        TotalTimeInTimeRange = 45,
        MinNumber = 46,
        MaxNumber = 47,
        CurrentDistinctNumber = 48,
        CurrentContinuousTime = 49,
        Formula = 50,
        TotalDistinctTime = 51,
        AverageAdjustedTime = 52,
        AverageNumber = 53,
        CurrentMaxCallWaitingTime = 54,
        CurrentMaxNumber = 55,
        CurrentMinNumber = 56,
        CurrentNumberInStatus = 57,
        CurrentTimeInStatus = 58,
        CurrentTotalTime = 59,
        Reported = 60,
        TotalNumberErrorsPercentage = 61
    }

    #endregion

    #region Statistic Status classes

    /// <summary>
    /// Implementers must provide the members of IXmlSerializable and IPrintable as well as
    /// ObjectType; this interface adds nothing else.
    /// </summary>
    public interface IStatisticStatus : IXmlSerializable, IPrintable
    {
        /// <summary>
        /// Get-only in this contract, so each implementing class decides where the
        /// StatisticObjectType value comes from and whether it can change.
        /// </summary>
        StatisticObjectType ObjectType { get; }
    }

    #endregion
}
