using System;
using System.Windows;

namespace Torravan.Desktop.Modules.TeamLead.Model.Core {
    /// <summary>
    /// TeamLead Object
    /// </summary>
    public class TeamLeadObject : ITeamLeadObject {
        /// <summary>
        /// ID of the Agent
        /// </summary>
        public string Name {
            get;
            set;
        }

        /// <summary>
        /// Type of the teamlead object : AGENT | PLACE 
        /// </summary>
        public string Type {
            get;
            set;
        }

        /// <summary>
        /// IsAutoMonitor
        /// </summary>
        public bool IsAutoMonitor {
            get;
            set;
        }

        /// <summary>
        /// IsManualMonitor
        /// </summary>
        public bool IsManualMonitor {
            get;
            set;
        }
        /// <summary>
        /// IsMonitoredVoice
        /// </summary>
        public bool IsMonitoredVoice {
            get;
            set;
        }
        /// <summary>
        /// IsMonitoredChat
        /// </summary>
        public bool IsMonitoredChat {
            get;
            set;
        }

        /// <summary>
        /// MonitoredVoiceDN
        /// </summary>
        public string MonitoredVoiceDN {
            get;
            set;
        }

        /// <summary>
        /// LocationMonitoredDN
        /// </summary>
        public string LocationMonitoredDN {
            get;
            set;
        }

        /// <summary>
        /// MonitoringStartMode
        /// </summary>
        public SupervisionVisibility MonitoringStartMode {
            get;
            set;
        }

        /// <summary>
        /// TeamLeadObject Destructor
        /// </summary>
        ~TeamLeadObject() {
        }
    }
}
