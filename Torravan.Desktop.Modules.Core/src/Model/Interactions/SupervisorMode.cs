/*
 * Monitoring modes held by IInteraction.MonitoringMode.
 */
namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
    public enum SupervisorMode
    {
        /// <summary>
        /// SilentMonitoring is the zero value, so a SupervisorMode never assigned reads as this,
        /// not NotMonitored.
        /// </summary>
        SilentMonitoring,

        Coaching,

        BargeIn,

        NotMonitored,
        Classic,
        Corporate,
        Intrusion,
        Monitored,
        Monitoring,
        MonitoringCoaching,
        Stat,
        Whisper,
        ConsultMonitored,
        MonitoredBargeIn,
        MonitoredSilent,
        MonitoredWhisper,       
    }
}
