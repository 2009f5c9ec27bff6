/*
 * Numbers campaign-related actions from 0 to 106 in consecutive groups: campaign status (0–7),
 * dialing mode (8–19), callback and agent events (20–24), Dial outcomes (25–63), Lead outcomes
 * (64–101), personal callbacks (102–104) and record counts (105–106).
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons;

namespace Torravan.Platform.Reporting.Protocols.StatServer {
	/// <summary>
	/// CampaignActions enum 
	/// </summary>
	public enum CampaignActions
	{
        /// <summary>
        /// Status values 0–7 and mode values 8–13 have the same numbers as in CampaignStatus. From
        /// LeadProcessed on the two enums differ (LeadProcessed is 20 here and 14 there), so
        /// converting between them by number only holds below 14.
        /// </summary>
        StatusDeactivated = 0,
        StatusActivated = 1,
        StatusRunning = 2,
        StatusStopped = 3,
        StatusWaitingRecords = 4,
        StatusWaitingPorts = 5,
        StatusWaitingAgents = 6,
        StatusSystemError = 7,
        /// <summary>
        /// Modes 14–19 have no counterpart in CampaignStatus, where those numbers belong to
        /// LeadProcessed through AgentError.
        /// </summary>
        ModeNoDial = 8,
        ModePredict = 9,
        ModeProgress = 10,
        ModePreview = 11,
        ModeProgressAndSeize = 12,
        ModePredictAndSeize = 13,
        ModePower = 14,
        ModePowerAndSeize = 15,
        ModePushPreview = 16,
        ModeProgressGVP = 17,
        ModePredictGVP = 18,
        ModePowerGVP = 19,
        LeadProcessed = 20,
        CallbackScheduled = 21,
        CallbackCompleted = 22,
        CallbackMissed = 23,
        AgentError = 24,
        /// <summary>
        /// DialMade is the only Dial value with no matching Lead value; the Lead group starts at
        /// the counterpart of DialAnswer.
        /// </summary>
        DialMade = 25,
        DialAnswer = 26,
        DialOk = 27,
        DialGeneralError = 28,
        DialSystemError = 29,
        DialBusy = 30,
        DialNoAnswer = 31,
        DialSITDetected = 32,
        DialAnswMachine = 33,
        DialAllTrunksBusy = 34,
        DialSITInvalidNum = 35,
        DialSITVacant = 36,
        DialSITOperIntercept = 37,
        DialSITUnknown = 38,
        DialSITNoCircuit = 39,
        DialSITReorder = 40,
        DialFaxDetected = 41,
        DialAbandoned = 42,
        DialDropped = 43,
        DialDroppedNoAnswer = 44,
        DialUnknown = 45,
        DialSilence = 46,
        DialNuTone = 47,
        DialNoDialTone = 48,
        DialNoProgress = 49,
        DialNoRingBack = 50,
        DialNoEstablished = 51,
        DialPagerDetected = 52,
        DialWrongParty = 53,
        DialError = 54,
        DialCallDropError = 55,
        DialSwitchError = 56,
        DialNoFreePortError = 57,
        DialTransferError = 58,
        DialStale = 59,
        DialAgentCallBackError = 60,
        DialGroupCallBackError = 61,
        DialDoNotCall = 62,
        DialCancel = 63,
        /// <summary>
        /// Each Lead value is its Dial counterpart plus 38: for example, DialBusy is 30 and
        /// LeadBusy is 68, and DialCancel is 63 and LeadCancel is 101.
        /// </summary>
        LeadAnswer = 64,
        LeadOk = 65,
        LeadGeneralError = 66,
        LeadSystemError = 67,
        LeadBusy = 68,
        LeadNoAnswer = 69,
        LeadSITDetected = 70,
        LeadAnswMachine = 71,
        LeadAllTrunksBusy = 72,
        LeadSITInvalidNum = 73,
        LeadSITVacant = 74,
        LeadSITOperIntercept = 75,
        LeadSITUnknown = 76,
        LeadSITNoCircuit = 77,
        LeadSITReorder = 78,
        LeadFaxDetected = 79,
        LeadAbandoned = 80,
        LeadDropped = 81,
        LeadDroppedNoAnswer = 82,
        LeadUnknown = 83,
        LeadSilence = 84,
        LeadNuTone = 85,
        LeadNoDialTone = 86,
        LeadNoProgress = 87,
        LeadNoRingBack = 88,
        LeadNoEstablished = 89,
        LeadPagerDetected = 90,
        LeadWrongParty = 91,
        LeadError = 92,
        LeadCallDropError = 93,
        LeadSwitchError = 94,
        LeadNoFreePortError = 95,
        LeadTransferError = 96,
        LeadStale = 97,
        LeadAgentCallBackError = 98,
        LeadGroupCallBackError = 99,
        LeadDoNotCall = 100,
        LeadCancel = 101,
        /// <summary>
        /// The three personal callback values follow the same order as the general callback values
        /// at 21–23, shifted by 81.
        /// </summary>
        PersonalCallbackScheduled = 102,
        PersonalCallbackCompleted = 103,
        PersonalCallbackMissed = 104,
        RecordsNotProcessed = 105,
        RecordsScheduled = 106
	}
}
