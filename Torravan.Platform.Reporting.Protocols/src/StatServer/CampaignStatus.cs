/*
 * Numbers campaign status, dialing mode and a few campaign events from 0 to 18. Values 0–13 match
 * CampaignActions, but LeadProcessed through AgentError sit six lower here (14–18 against 20–24).
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons;

namespace Torravan.Platform.Reporting.Protocols.StatServer {
	/// <summary>
	/// CampaignStatus enum 
	/// </summary>
	public enum CampaignStatus
	{
        Deactivated = 0,
        Activated = 1,
        Running = 2,
        Stopped = 3,
        WaitingRecords = 4,
        WaitingPorts = 5,
        WaitingAgents = 6,
        SystemError = 7,
        ModeNoDial = 8,
        ModePredict = 9,
        ModeProgress = 10,
        ModePreview = 11,
        ModeProgressAndSeize = 12,
        ModePredictAndSeize = 13,
        LeadProcessed = 14,
        CallbackScheduled = 15,
        CallbackCompleted = 16,
        CallbackMissed = 17,
        AgentError = 18
	}
}
