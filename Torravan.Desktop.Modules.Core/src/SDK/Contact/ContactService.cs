/*
 * Tracks the session's link to the contact server and its indexing settings. The constructor asks
 * the configuration service for an available connection of application type CFGContactServer; when
 * one exists it records that application and its name and sets IsConnected, otherwise these stay
 * null and false. The index flags all start false and are set later by callers. SetVersion parses
 * the server version once it is known, and the three IndexPropertyValue properties notify bound
 * listeners through PropertyChanged when they change.
 */
using System;
using System.ComponentModel;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Desktop.Modules.Core.SDK.Contact
{
	internal class ContactService :  IContactService, System.ComponentModel.INotifyPropertyChanged
    {
        public ContactService(ILogger log, IConfigurationService configurationService, IAgent agent)
		{
            this.log = log.CreateChildLogger("ContactService");
            IsConnected = false;
            IsIndexEnabled = false; // By default, indexation server is disabled !
            IsIndexContactEnabled = false;
            IsIndexInteractionEnabled = false;
            IsIndexSrlEnabled = false;

            // A null result means no contact server connection is configured or available, so the
            // service stays disconnected and UCSName and UCSApp remain null.
            var ucs = configurationService.GetAvailableConnection(CfgAppType.CFGContactServer);
            if (ucs != null)
            {
                // The check skips building the concatenated message when debug logging is off.
                if (log.IsDebugEnabled)
                {
                    log.Debug(configurationService.MyApplication.Name + "is connected to UCS '" + ucs.ReferenceApplication.Name + "' from ConnectionDefinition '" + ucs);
                }

                UCSName = ucs.ReferenceApplication.Name;
                UCSApp = ucs.ReferenceApplication;
                IsConnected = true;
            }
        }

        /// <summary>
        /// Gets the name of the UCS.
        /// </summary>
        /// <value>The name of the UCS.</value>
        public string UCSName { get; private set; }
        public CfgApplication UCSApp { get; private set; }

		public bool IsConnected { get; private set; }
        public bool IsIndexEnabled { get; private set; }

        /// <summary>
        /// IsIndexEnabled has a private setter, so this is the only way for callers to change it;
        /// unlike the IndexPropertyValue properties it raises no PropertyChanged.
        /// </summary>
        public void SetIndexEnabled(bool enabled)
        {
            IsIndexEnabled = enabled;
        }

        public bool IsIndexContactEnabled { get; set; }

        public bool IsIndexInteractionEnabled { get; set; }

        public bool IsIndexSrlEnabled { get; set; }

        public Version GetVersion()
        {
            return ucsVersion;
        }

        /// <summary>
        /// The string must parse as Version: "8.5.1" gives 8.5.1, while "8", "abc" or null throw;
        /// the exception is logged and ucsVersion is reset to null, so GetVersion then returns null
        /// instead of a stale value.
        /// </summary>
        public void SetVersion(string version)
        {
            try
            {
                ucsVersion = new Version(version);
            }
            catch (Exception exception)
            {
                log.Error("SetVersion, version:'" + version + "', Exception", exception);

                ucsVersion = null;
            }

            if (log.IsInfoEnabled)
            {
                if (ucsVersion != null)
                {
                    log.InfoFormat("The Contact Server version is '{0}'", ucsVersion.ToString());
                }
                else
                {
                    log.Info("The Contact Server version is not defined'");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Without subscribers the event is null and nothing is raised.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The setter compares with != and raises PropertyChanged only on a real change, so
        /// assigning the current value again notifies nobody; the same holds for the two properties
        /// below.
        /// </summary>
        public IndexPropertyValue IndexContactProperty {
            get { return indexContactProperty; }
            set
            {
                if (value != indexContactProperty)
                {
                    indexContactProperty = value;
                    OnPropertyChanged("IndexContactProperty");
                }
            }
        }
        public IndexPropertyValue IndexInteractionProperty
        {
            get { return indexInteractionProperty; }
            set
            {
                if (value != indexInteractionProperty)
                {
                    indexInteractionProperty = value;
                    OnPropertyChanged("IndexInteractionProperty");
                }
            }
        }

        public IndexPropertyValue IndexSRLProperty
        {
            get { return indexSRLProperty; }
            set
            {
                if (value != indexSRLProperty)
                {
                    indexSRLProperty = value;
                    OnPropertyChanged("IndexSRLProperty");
                }
            }
        }
        //=== Private Members ===


        private ILogger log;
        /// <summary>
        /// Stays null until SetVersion parses a valid string, and returns to null after a failed
        /// parse.
        /// </summary>
        private Version ucsVersion;

        private IndexPropertyValue indexContactProperty;
        private IndexPropertyValue indexInteractionProperty;
        private IndexPropertyValue indexSRLProperty;

    }
}
