using System.Collections.Generic;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using System;
using System.Collections.ObjectModel;

namespace Torravan.Desktop.Modules.TeamLead.Model.Core {

    /// <summary>
    /// Configuration class for teamlead
    /// </summary>
    public class TeamLeadConfig : ITeamLeadConfig {
        /// <summary>
        /// These are bit flags, so a caller may pass both at once (0x00000003) to set or clear
        /// automatic and manual monitoring together.
        /// </summary>
        public const uint AutoMonitor = 0x00000001;
        public const uint ManualMonitor = 0x00000002;

        protected readonly IUnityContainer container;
        protected ILogger log;

        protected bool isInitialized {
            get;
            set;
        }

        /// <summary>
        /// List of agents monitored
        /// </summary>
        protected ObservableCollection<ITeamLeadObject> ListObjectMonitored;

        /// <summary>
        /// TeamLead Constructor
        /// </summary>
        /// <param name="oContainer">The unity container</param>
        /// <param name="oLog">Logger instance</param>
        public TeamLeadConfig(
            IUnityContainer oContainer,
            ILogger oLog) {
            container = oContainer;
            log = oLog;
            // The injected logger is replaced by a child logger, so every entry from this class
            // carries the TeamLeadCore name.
            log = log.CreateChildLogger("TeamLeadCore");
        }

        /// <summary>
        /// TeamLead destructor
        /// </summary>
        ~TeamLeadConfig() {
            // The finalizer only empties the monitored list; it releases no other resource.
            RemoveAll();
        }

        private void RemoveAll() {
            if (ListObjectMonitored != null) {
                ListObjectMonitored.Clear();
            }
        }

        /// <summary>
        /// Method to manage the list of agents monitored
        /// </summary>
        public ObservableCollection<ITeamLeadObject> GetListObjectMonitored() {
            // The list is created lazily on first use, so every caller gets the same instance and
            // can keep it to watch for changes.
            if (ListObjectMonitored == null) {
                ListObjectMonitored = new ObservableCollection<ITeamLeadObject>();
            }

            return ListObjectMonitored;
        }

        /// <summary>
        /// Use to add or update an Agent ID monitored
        /// </summary>
        /// <param name="nameId">AgentID</param>
        /// <param name="addOption">Must be AutoMonitored = 0x00000001, ManualMonitor = 0x00000002</param>
        /// <param name="removeOption">use when AutoMonitored or ManualMonitor is set to False. Must be AutoMonitored = 0x00000001, ManualMonitor = 0x00000002</param>
        /// <param name="monitoredDN">the phoneNumber monitored : Can be the monitoringCode  or the redirect DN </param>
        /// <param name="isVoiceMonitored">True if the Agent is voice media monitored</param>
        /// <param name="isChatMonitored">True if the Agent is chat media monitored</param>
        public void AddToListObjectMonitored(
            string nameId,
            string type,
            uint addOption,
            uint removeOption,
            bool isVoiceMonitored,
            string monitoredDN,
            string locationMonitoredDN,
            bool isChatMonitored,
            SupervisionVisibility monitorStartMode) {

            // Entries are keyed by the pair of name and type, so both must be present; a call
            // missing either one does nothing.
            if (string.IsNullOrEmpty(nameId) || string.IsNullOrEmpty(type)) {
                return;
            }
            ObservableCollection<ITeamLeadObject> ListObject = GetListObjectMonitored();

            //scan the list to check if the agentID is aleady ountrollable
            foreach (ITeamLeadObject o in ListObject) {
                // Name and type are compared case-sensitively, so "Agent" and "AGENT" make two
                // separate entries.
                if (o.Name == nameId && o.Type == type) {
                    // if we activate
                    if (addOption != 0) {
                        o.IsMonitoredChat = isChatMonitored;
                        o.IsMonitoredVoice = isVoiceMonitored;
                        o.MonitoringStartMode = monitorStartMode;
                        o.MonitoredVoiceDN = monitoredDN;
                        o.LocationMonitoredDN = locationMonitoredDN;

                        //AutoMonitor option is set to true
                        if ((addOption & AutoMonitor) == AutoMonitor) {
                            o.IsAutoMonitor = true;
                        }
                        //ManualMonitoring option is set to true
                        if ((addOption & ManualMonitor) == ManualMonitor) {
                            o.IsManualMonitor = true;
                        }
                    }
                    //if we deactivate
                    if (removeOption != 0) {
                        //AutoMonitor option is set to false
                        if ((removeOption & AutoMonitor) == AutoMonitor) {
                            o.IsAutoMonitor = false;
                        }
                        //ManualMonitoring option is set to false
                        if ((removeOption & ManualMonitor) == ManualMonitor) {
                            o.IsManualMonitor = false;
                        }
                    }
                    // The method returns after the first match, so at most one entry per name and
                    // type is ever updated.
                    return;
                }
            }

            //if AgentID does not exist yet, create a new object
            ITeamLeadObject oNew = container.Resolve<ITeamLeadObject>();
            // A new entry always takes the media flags and DNs, even when only a remove option was
            // given.
            oNew.Name = nameId;
            oNew.Type = type;
            oNew.MonitoredVoiceDN = monitoredDN;
            oNew.LocationMonitoredDN = locationMonitoredDN;
            oNew.IsMonitoredChat = isChatMonitored;
            oNew.IsMonitoredVoice = isVoiceMonitored;
            oNew.MonitoringStartMode = monitorStartMode;
            
            if (addOption != 0) {
                //AutoMonitor option is set to true
                if ((addOption & AutoMonitor) == AutoMonitor) {
                    oNew.IsAutoMonitor = true;
                }
                //ManualMonitoring option is set to true
                if ((addOption & ManualMonitor) == ManualMonitor) {
                    oNew.IsManualMonitor = true;
                }
            }
            // A new object starts with both monitor flags false, so clearing them here only
            // cancels any add bits in the same call.
            if (removeOption != 0) {
                //AutoMonitor option is set to false
                if ((removeOption & AutoMonitor) == AutoMonitor) {
                    oNew.IsAutoMonitor = false;
                }
                //ManualMonitoring option is set to false
                if ((removeOption & ManualMonitor) == ManualMonitor) {
                    oNew.IsManualMonitor = false;
                }
            }
            ListObject.Add(oNew);
        }

        /// <summary>
        /// Remove an Agent of the Automatique monitor if exist
        /// </summary>
        /// <param name="nameId"></param>
        public void RemoveToListObjectMonitored(string nameId, string type) {

            if (string.IsNullOrEmpty(nameId) || string.IsNullOrEmpty(type)) {
                return;
            }
            ObservableCollection<ITeamLeadObject> ListObject = GetListObjectMonitored();

            //Scan the list to find the agentid
            foreach (ITeamLeadObject o in ListObject) {
                if (o.Name == nameId && o.Type == type) {
                    // The collection is changed inside its own foreach; returning at once stops
                    // the enumerator before it can throw for the change.
                    ListObject.Remove(o);
                    return;
                }
            }

        }

        /// <summary>
        /// Remove all agent monitored
        /// </summary>
        public void ClearListObjectMonitored() {
            RemoveAll();
        }
    } // class TeamLeadConfig
}
