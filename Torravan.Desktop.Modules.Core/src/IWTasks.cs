/*
 * Gathers permission task names as public string constants, grouped into static classes by area.
 * Each value starts with InteractionWorkspace, then names an area and a permission, and a few
 * values nest one level deeper. These are const fields, so the compiler copies each string into
 * every assembly that references it. A changed value therefore takes effect in those callers only
 * after they are rebuilt.
 */
namespace Torravan.Desktop.Modules.Core
{
    using Torravan.Desktop.Infrastructure.ObjectFormat;
    using Torravan.Desktop.Infrastructure.ExceptionAnalyze;
    using Torravan.Desktop.Modules.Core.Model.Interactions;
    using Torravan.Desktop.Modules.Core.Configuration;
    using Torravan.Desktop.Modules.Core.DataCenter;
    using Torravan.Desktop.Modules.Core.DisasterRecovery;
    using Torravan.Desktop.Modules.Core.DisplayFormat;
    using Torravan.Desktop.Modules.Core.InactivityTimeout;

    /// <summary>
    /// These are interaction management tasks. InteractionQueuesCanSearch nests one level deeper,
    /// under InteractionManagement.InteractionQueues, and InteractionManagementCanEditCaseData has
    /// no Task suffix, unlike its neighbours.
    /// </summary>
    public static class IWInteractionManagementTasks
    {
        public const string InteractionManagementCanUseTask = "InteractionWorkspace.InteractionManagement.canUse";

        public const string InteractionManagementCanMoveToQueueTask = "InteractionWorkspace.InteractionManagement.canMoveToQueue";

        public const string InteractionManagementCanMoveToWorkbinTask = "InteractionWorkspace.InteractionManagement.canMoveToWorkbin";

        public const string InteractionManagementCanEditCaseData = "InteractionWorkspace.InteractionManagement.canEditCaseData";

        public const string InteractionQueuesCanSearch = "InteractionWorkspace.InteractionManagement.InteractionQueues.canSearch";
    }

    /// <summary>
    /// These are toolbar tasks. InteractionBarCanUseTask is declared here, but its value belongs to
    /// the InteractionBar area rather than MainToolbar.
    /// </summary>
    public static class IWMainToolbarTasks
    {
        public const string MainToolbarCanDockTask = "InteractionWorkspace.MainToolbar.canDock";

        public const string MainToolbarCanAutoHideTask = "InteractionWorkspace.MainToolbar.canAutoHide";

        public const string InteractionBarCanUseTask = "InteractionWorkspace.InteractionBar.canUse";
    }

    /// <summary>
    /// These are recording tasks. The first two values sit under ActiveRecording, while the last
    /// two sit under the Voice area even though they are declared in this class.
    /// </summary>
    public static class IWRecordingTasks
    {
        public const string ActiveRecordingCanUse = "InteractionWorkspace.ActiveRecording.canUse";

        public const string ActiveRecordingCanUseScreenRecording = "InteractionWorkspace.ActiveRecording.canUseScreenRecording";

        public const string ActiveRecordingVoiceCanMonitor = "InteractionWorkspace.Voice.canMonitorRecording";

        public const string VoiceCanMakeEmergencyRecording = "InteractionWorkspace.Voice.canMakeEmergencyRecording";
    }

    /// <summary>
    /// Holds the single SIP task. Its permission part, UseSIPEndpoint, begins with a capital
    /// letter, unlike most values here.
    /// </summary>
    public static class IWSIPTasks
    {
        public const string UseSIPEndpoint = "InteractionWorkspace.SIP.UseSIPEndpoint";
    }

    /// <summary>
    /// Holds the one security task, whose value ends in canChangePassword.
    /// </summary>
    public static class IWSecurityTasks
    {
        public const string SecurityCanChangePasswordTask = "InteractionWorkspace.Security.canChangePassword";
    }

    /// <summary>
    /// These are statistics tasks. Each sits in its own area (KPI, ObjectStatistics,
    /// GadgetStatistics), and each ends in canUse.
    /// </summary>
    public static class IWStatisticsTasks
    {
        public const string KpiTask = "InteractionWorkspace.KPI.canUse";

        public const string ObjectsStatTask = "InteractionWorkspace.ObjectStatistics.canUse";

        public const string GadgetStatisticsTask = "InteractionWorkspace.GadgetStatistics.canUse";
    }

    /// <summary>
    /// These are team lead tasks. Voice and chat come in matching pairs for auto-monitor,
    /// monitor-current, auto-coach, coach-current, coach, barge-in and stop-monitoring. IM appears
    /// only in TeamLeadCanCoachIM, and TeamLeadCanUseTask stands on its own.
    /// </summary>
    public static class IWTeamLeadTasks
    {
        public const string TeamLeadCanUseTask = "InteractionWorkspace.TeamLead.canUse";

        public const string TeamLeadCanAutoMonitorVoice = "InteractionWorkspace.TeamLead.canAutoMonitorVoice";

        public const string TeamLeadCanAutoMonitorChat = "InteractionWorkspace.TeamLead.canAutoMonitorChat";

        public const string TeamLeadCanMonitorCurrentVoice = "InteractionWorkspace.TeamLead.canMonitorCurrentVoice";

        public const string TeamLeadCanMonitorCurrentChat = "InteractionWorkspace.TeamLead.canMonitorCurrentChat";

        public const string TeamLeadCanAutoCoachVoice = "InteractionWorkspace.TeamLead.canAutoCoachVoice";

        public const string TeamLeadCanAutoCoachChat = "InteractionWorkspace.TeamLead.canAutoCoachChat";

        public const string TeamLeadCanCoachCurrentVoice = "InteractionWorkspace.TeamLead.canCoachCurrentVoice";

        public const string TeamLeadCanCoachCurrentChat = "InteractionWorkspace.TeamLead.canCoachCurrentChat";

        public const string TeamLeadCanCoachVoice = "InteractionWorkspace.TeamLead.canCoachVoice";

        public const string TeamLeadCanBargeInVoice = "InteractionWorkspace.TeamLead.canBargeInVoice";

        public const string TeamLeadCanStopMonitoringVoice = "InteractionWorkspace.TeamLead.canStopMonitoringVoice";

        public const string TeamLeadCanCoachIM = "InteractionWorkspace.TeamLead.canCoachIM";

        public const string TeamLeadCanCoachChat = "InteractionWorkspace.TeamLead.canCoachChat";

        public const string TeamLeadCanBargeInChat = "InteractionWorkspace.TeamLead.canBargeInChat";

        public const string TeamLeadCanStopMonitoringChat = "InteractionWorkspace.TeamLead.canStopMonitoringChat";
    }

    /// <summary>
    /// These are workbin tasks. The value of WorkbinsMyTeamWorkbinsCanUseTask is
    /// canUseMyTeamWorkbins, so the constant name and the value put the words in a different order.
    /// </summary>
    public static class IWWorkbinsTasks
    {
        public const string WorkbinsCanUseTask = "InteractionWorkspace.Workbins.canUse";

        public const string WorkbinsMyTeamWorkbinsCanUseTask = "InteractionWorkspace.Workbins.canUseMyTeamWorkbins";

        public const string WorkbinCanSearch = "InteractionWorkspace.Workbins.canSearch";
    }

    /// <summary>
    /// Holds the single voice mail task, which sits under its own VoiceMail area rather than under
    /// Voice.
    /// </summary>
    public static class IWVoiceMailTasks
    {
        public const string VoiceMailCanUse = "InteractionWorkspace.VoiceMail.canUse";
    }

    /// <summary>
    /// These are voice call tasks, all under the Voice area. ShowSilentMonitoringTask nests one
    /// level deeper, under Voice.Monitoring.
    /// </summary>
    public static class IWVoiceTasks
    {
        public const string VoiceCanUseTask = "InteractionWorkspace.Voice.canUse";

        public const string VoiceCanReleaseCallTask = "InteractionWorkspace.Voice.canReleaseCall";

        public const string VoiceCanReconnectCallTask = "InteractionWorkspace.Voice.canReconnectCall";

        public const string VoiceCanOneStepTransferTask = "InteractionWorkspace.Voice.canOneStepTransfer";

        public const string VoiceCanTwoStepTransferTask = "InteractionWorkspace.Voice.canTwoStepTransfer";

        public const string VoiceCanOneStepConferenceTask = "InteractionWorkspace.Voice.canOneStepConference";

        public const string VoiceCanTwoStepConferenceTask = "InteractionWorkspace.Voice.canTwoStepConference";

        public const string VoiceCanHoldRetrieveCallTask = "InteractionWorkspace.Voice.canHoldRetrieveCall";

        public const string VoiceCanSendDTMFTask = "InteractionWorkspace.Voice.canSendDTMF";

        public const string VoiceCanSetInteractionDispositionTask = "InteractionWorkspace.Voice.canSetInteractionDisposition";

        public const string VoiceCanAnswerCallTask = "InteractionWorkspace.Voice.canAnswerCall";

        public const string VoiceCanRejectCallTask = "InteractionWorkspace.Voice.canRejectCall";

        public const string VoiceCanForwardTask = "InteractionWorkspace.Voice.canForward";

        public const string VoiceCanMakeCallTask = "InteractionWorkspace.Voice.canMakeCall";

        public const string ShowSilentMonitoringTask = "InteractionWorkspace.Voice.Monitoring.ShowSilentMonitoring";

        public const string VoiceCanDeleteFromConference = "InteractionWorkspace.Voice.canDeleteFromConference";

        public const string VoiceCanListenDisconnectReconnect = "InteractionWorkspace.Voice.canListenDisconnectReconnect";

        /// <summary>
        /// The value text, possibleToReportQualityOfMedia, is spelled differently from the constant
        /// name, so a search for one spelling does not find the other.
        /// </summary>
        public const string IsItPossibleToReportQalityOfMedia = "InteractionWorkspace.Voice.possibleToReportQualityOfMedia";
    }
}
