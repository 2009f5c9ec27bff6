using System.Collections.ObjectModel;

namespace Torravan.Desktop.Modules.TeamLead.Model.Core
{
    /// <summary>
    /// It is a subset of configured object (at the initialzation  time) to be registered for auto-monitoring.
    /// </summary>
    public interface ITeamLeadConfig
    {
        /// <summary>
        /// Get list of object to be monitored 
        /// </summary>
        ObservableCollection<ITeamLeadObject> GetListObjectMonitored();

        /// <summary>
        /// Add object to be monitored 
        /// </summary>
        void AddToListObjectMonitored(string nameId, string type, uint addOption, uint removeOption
                                    , bool isMonitoredVoice, string monitoredDN, string locationMonitoredDN
                                    , bool isMonitoredChat, SupervisionVisibility monitorStartMode);

        /// <summary>
        /// Remove object to be monitored 
        /// </summary>
        void RemoveToListObjectMonitored(string nameId, string type);

        void ClearListObjectMonitored();
    }

    /// <summary>
    /// One entry of the list returned by GetListObjectMonitored.
    /// </summary>
    public interface ITeamLeadObject
    {
        /// <summary>
        /// Name of the object can be Place, Workbin, Employee Id
        /// </summary>
        string Name
        {
            get;set;
        }

        /// <summary>
        /// Type of the object  (Place, Workbin, Employee Id)
        /// </summary>
        string Type
        {
            get;set;
        }

        /// <summary>
        /// IsAutoMonitor and IsManualMonitor are independent flags, so an object can carry both or
        /// neither.
        /// </summary>
        bool IsAutoMonitor
        {
            get;
            set;
        }

        bool IsManualMonitor
        {
            get;
            set;
        }

        /// <summary>
        /// IsMonitoredVoice and IsMonitoredChat are set separately, so voice, chat, both or neither
        /// are possible.
        /// </summary>
        bool IsMonitoredVoice
        {
            get;
            set;
        }

        bool IsMonitoredChat
        {
            get;
            set;
        }

        string MonitoredVoiceDN
        {
            get;
            set;
        }

        string LocationMonitoredDN
        {
            get;
            set;
        }

        /// <summary>
        /// Uses the same SupervisionVisibility values (Mute, Coach, BargeIn) as the
        /// monitorStartMode argument of AddToListObjectMonitored.
        /// </summary>
        SupervisionVisibility MonitoringStartMode
        {
            get;
            set;
        }
    }
}
