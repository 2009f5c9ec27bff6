using Torravan.Desktop.Modules.Core.SDK.Configurations.Cluster;

namespace Torravan.Desktop.Modules.Core.DisasterRecovery
{
    using System.Collections.Generic;
    using System.Text;

    using Torravan.Desktop.Modules.Core.SDK.Configurations;
    using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
    using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
    using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Logging;
    using Torravan.Platform.Configuration.Protocols.Types;

    using Microsoft.Practices.Unity;

	/// <summary>
	/// The class CfgDisasterRecoveryCluster implements the Multi LCA Disaster Recovery option.
	/// </summary>
	internal class CfgDisasterRecoveryCluster : ICfgDisasterRecoveryCluster
    {
        /// <summary>
        /// The container.
        /// </summary>
        private IUnityContainer container;

        /// <summary>
        /// log.
        /// </summary>
        private ILogger log;

	    /// <summary>
	    /// ConnectionDefinitionPreferredSite is connection information description for Preferred Site. 
	    /// </summary>
	    private IConnectionDefinition ConnectionDefinitionPreferredSite;

	    /// <summary>
	    /// ConnectionDefinitionPeerSite is connection information description for Peer Site. 
	    /// </summary>
	    private IConnectionDefinition ConnectionDefinitionPeerSite;

        /// <summary>
        /// PreferredApplication CfgDisasterRecoveryCluster Options LCA application site .. Can be null.
        /// </summary>
        private CfgApplication PreferredApplication;

        /// <summary>
        /// PeerApplication CfgDisasterRecoveryCluster Options WDE application site .. Can be null.
        /// </summary>
        private CfgApplication PeerApplication;

		/// <summary>
		/// Initializes a new instance of the <see cref="CfgDisasterRecoveryCluster"/> class.
		/// </summary>
		/// <param name="container">The container.</param>
		/// <param name="log">The log.</param>
		public CfgDisasterRecoveryCluster(IUnityContainer container, ILogger log)
        {
            this.container = container;
            this.log = log.CreateChildLogger("[DisasterRecovery]");

			// Preferred site is default
			IsPeferred = true;
        }

		/// <summary>
		/// Gets or sets Peer Site name.
		/// </summary>
		/// <value>The peer site.</value>
		public string PeerSite { get; set; }

		/// <summary>
		/// Gets or sets Preferred site Name.
		/// </summary>
		/// <value>The preferred site.</value>
		public string PreferredSite { get; set; }
        
		/// <summary>
		/// Gets or sets Current Site.
		/// </summary>
		/// <value>The current site.</value>
		public string CurrentSite { get; set; }

	    /// <summary>
	    /// preferred Site how to reach.
	    /// </summary>
	    public string PreferredURL { get;  set; }

		/// <summary>
		/// Preferred site reach backup.
		/// </summary>
		/// <value>The preferred URLbackup.</value>
		public string PreferredURLbackup { get; set; }

		/// <summary>
		/// Gets of set alternate site.
		/// </summary>
		/// <value>The reserved URL.</value>
		public string ReservedURL { get; set; }

		/// <summary>
		/// Alternate site reach backup.
		/// </summary>
		/// <value>The reserved URLbackup.</value>
		public string ReservedURLbackup { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is enabled.
		/// </summary>
		/// <value><c>true</c> if this instance is enabled; otherwise, <c>false</c>.</value>
		public bool IsEnabled { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is preferred site is current.
		/// </summary>
		/// <value><c>true</c> if this instance is preeferred; otherwise, <c>false</c>.</value>
		public bool IsPeferred { get; set; }

        /// <summary>
        /// Gets or sets the port info used for configuration.
        /// </summary>
        /// <value>
        /// The port information used.
        /// </value>
        private PortInformation PortInformationUsed { get; set; }

        /// <summary>
        /// Intitializes configuration from existing CfgUser.
        /// </summary>
        /// <param name="configurationKey">
        /// The configurationKey is ID of currently logged user.
        /// </param>
        public void InitFromLocalUser(string configurationKey)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("[DisasterRecovery] InitFromLocalUser from {0}", configurationKey);
            }
            // Only the login-time settings are loaded here. Site names and connection definitions
            // come later from UpateConfiguration.
            IsEnabled = CoreOptions.Default.LoginDisasterRecoveryEnabled;
			PreferredURL = CoreOptions.Default.GetLocalUserPreferredURL_primary(configurationKey);
			PreferredURLbackup = CoreOptions.Default.GetLocalUserPreferredURL_backup(configurationKey);
			ReservedURL = CoreOptions.Default.GetLocalUserReservedURL_primary(configurationKey);
			ReservedURLbackup = CoreOptions.Default.GetLocalUserReservedURL_backup(configurationKey);
        }

        /// <summary>
        /// Initializes the disaster recovery configuration with default information.
        /// </summary>
        /// <param name="application">The application.</param>
        /// <param name="portInformation">The port information.</param>
        public void InitialConfigurationServer(CfgApplication application, PortInformation portInformation)
        {
            // Without an application, CurrentSite and the port information stay as they were.
            if (application == null)
            {
                if (log.IsWarnEnabled)
                {
                    log.DebugFormat("[DisasterRecovery] UpateConfiguration it is not possible to define the current Site");
                }

                return;
            }

            PortInformationUsed = portInformation;
            CurrentSite = GetSite(application);
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("[DisasterRecovery] UpateConfiguration {0}/{1}  CurrentSite:'{2}' {3}", application.Name, application.DBID, CurrentSite, PortInformationUsed );
            }
        }

        /// <summary>
        /// Validates the configuration.
        /// </summary>
        /// <returns></returns>
        private bool IsValidateConfiguration()
        {
            if (!IsEnabled)
            {
                log.Error("[DisasterRecovery]ERROR:Mandatory disaster recovery option 'interaction-workspace/disaster-recovery.enabled' is not defined or set to false");
                return false;
            }

            if (string.IsNullOrEmpty(PreferredSite))
            {
                log.Error("[DisasterRecovery]ERROR:Mandatory disaster recovery option 'interaction-workspace/disaster-recovery.preferred-site' is not defined in Interaction Workspace application");
                return false;
            }

            if (string.IsNullOrEmpty(PeerSite))
            {
                log.Error("[DisasterRecovery]ERROR:Mandatory disaster recovery option 'interaction-workspace/disaster-recovery.peer-site' is not defined in Interaction Workspace application");
                return false;
            }

            // This is only a warning. A site mismatch means disaster recovery mode, not an invalid
            // configuration.
            if (CurrentSite != PreferredSite && log.IsWarnEnabled)
            {
                log.WarnFormat("[DisasterRecovery]WARNING:Current  site='{0}' does not match Agent's  preferred site='{1}' looks like we are in Disaster Recovery Mode!", CurrentSite, PreferredSite);
            }

            if (string.IsNullOrEmpty(CurrentSite) && log.IsWarnEnabled)
            {
                log.WarnFormat("[DisasterRecovery]WARNING:Mandatory disaster recovery option 'interaction-workspace/disaster-recovery.site' is not defined in ConfigServerProxy");
            }

            // An empty current site does not fail validation.
            return true;
        }

    	/// <summary>
    	/// Update configuration.
    	/// </summary>
    	/// <param name="configService">configuration service.</param>
        public void UpateConfiguration(IConfigurationService configService)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("[DisasterRecovery] UpateConfiguration");
            }

            string PreferredSiteSource = "Preferred: Connections of WDE";
            string PeerSiteSource = "Peer: Connections of WDE";
            // The enabled flag is re-read here, replacing any value loaded by InitFromLocalUser.
            IsEnabled = CoreOptions.Default.DisasterRecoveryEnabled;
            PreferredSite = CoreOptions.Default.DisasterRecoveryPreferred;
            PeerSite = CoreOptions.Default.DisasterRecoveryPeer;

            if (!IsValidateConfiguration())
            {
                // Failed validation turns disaster recovery off for the whole module activator,
                // not only for this instance.
                IsEnabled = false;
                // Update the option to control enabled or disable the DR in ModuleActivator
                CoreOptions.Default.LoginDisasterRecoveryEnabled = IsEnabled;
                return;
            }

            if (!string.IsNullOrEmpty(PreferredSite))
            {
                ConnectionDefinitionPreferredSite = configService.GetConnection(PreferredSite, CfgAppType.CFGConfigServer);
            }

            if (!string.IsNullOrEmpty(PeerSite))
            {
                ConnectionDefinitionPeerSite = configService.GetConnection(PeerSite, CfgAppType.CFGConfigServer);
            }

            // Fallback path. When the desktop application has no connection to a site, the first
            // primary configuration server tagged with that site is used.
            if (ConnectionDefinitionPreferredSite == null || ConnectionDefinitionPeerSite == null)
            {
                // Get list of existing primary server
                ICollection<CfgApplication> ListOfAvailableServers = configService.RetrieveMultipleObjects<CfgApplication>(new CfgApplicationQuery() {AppType = CfgAppType.CFGConfigServer});
                foreach (var CfgApplication in ListOfAvailableServers)
                {
                    string ThisSite = GetSite(CfgApplication);
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("[DisasterRecovery]Read Config:Found ConfigServer {0}/{1} site '{2}' ", CfgApplication.Name, CfgApplication.DBID, ThisSite);
                    }

                    // Backup servers are skipped, so a site whose only tagged server is a backup
                    // ends with a null definition.
                    if (CfgApplication.IsPrimary == CfgFlag.CFGTrue)
                    {
                        // Only the first match is kept. An application field set by an earlier
                        // call is never replaced.
                        if (PreferredApplication == null && ThisSite == PreferredSite)
                        {
                            PreferredSiteSource = "Preferred: List of servers";
                            PreferredApplication = CfgApplication;
                        }

                        if (PeerApplication == null && ThisSite == PeerSite)
                        {
                            PeerApplication = CfgApplication;
                            PeerSiteSource = "Peer: List of servers";
                        }

                        if (PeerApplication != null && PreferredApplication != null)
                        {
                            break;
                        }
                    }
                }

                IConnectionHelper connectionHelper = container.Resolve<IConnectionHelper>();

                if (ConnectionDefinitionPreferredSite == null && PreferredApplication != null)
                {
                    ConnectionDefinitionPreferredSite = connectionHelper.GetConnectionWithoutConnectionToWDE(PreferredApplication, this.PortInformationUsed);                                    
                }

                if (ConnectionDefinitionPeerSite == null && PeerApplication != null)
                {
                    ConnectionDefinitionPeerSite = connectionHelper.GetConnectionWithoutConnectionToWDE(PeerApplication, this.PortInformationUsed);
                }
            }

            if (log.IsDebugEnabled)
            {
                StringBuilder _message = new StringBuilder();
                _message.AppendLine("[DisasterRecovery] UpateConfiguration Content:");
                _message.AppendLine(string.Format("Source {0}", PreferredSiteSource));
                _message.AppendLine(string.Format("Source {0}", PeerSiteSource));
                _message.AppendLine(string.Format("PreferredSite:'{0}'\n\t{1}", PreferredSite, ConnectionDefinitionPreferredSite));
                _message.AppendLine(string.Format("PeerSite:'{0}'\n\t{1}", PeerSite, ConnectionDefinitionPeerSite));
                log.Debug(_message);
            }

            // Settings are keyed by environment name when the preferred definition has one;
            // otherwise the configuration key is used.
            string _environmentType = configService.ConfigurationKey;
            if (ConnectionDefinitionPreferredSite != null &&  !string.IsNullOrEmpty(ConnectionDefinitionPreferredSite.EnvironmentName))
            {
                _environmentType = ConnectionDefinitionPreferredSite.EnvironmentName;
            }

            string DisasterRecoverySetting_PreferredLocation = string.Format("login.nodes.preferred-site.{0}", _environmentType);
            string DisasterRecoverySetting_PeerLocation = string.Format("login.nodes.peer-site.{0}", _environmentType);

            string DisasterRecoverySetting_PreferredCluster = string.Format("login.cluster.nodes.preferred-site.{0}", _environmentType);
            string DisasterRecoverySetting_PeerCluster = string.Format("login.cluster.nodes.peer-site.{0}", _environmentType);

            if (ConnectionDefinitionPreferredSite != null)
            {
                // Each site is stored under exactly one of the two key families, chosen by
                // connection mode, and the key from the other family is deleted.
                if (ConnectionDefinitionPreferredSite.ConnectionMode == ConnectionMode.PrimaryBackup)
                {
                    CoreOptions.Default.SetConfigBackupServer(
                        DisasterRecoverySetting_PreferredLocation,
                        ConnectionDefinitionPreferredSite.GetConfiguration());
                    CoreOptions.Default.RemoveConfigBackupServer(DisasterRecoverySetting_PreferredCluster); // For backward compatibility with early assumption delete option login.cluster.nodes.preferred-site
                }
                else
                {
                    CoreOptions.Default.SetConfigBackupServer(
                        DisasterRecoverySetting_PreferredCluster,
                        ConnectionDefinitionPreferredSite.GetConfiguration());
                    CoreOptions.Default.RemoveConfigBackupServer(DisasterRecoverySetting_PreferredLocation); // For backward compatibility with early assumption delete option login.nodes.preferred-site
                }
            }

            if (ConnectionDefinitionPeerSite != null)
            {
                if (ConnectionDefinitionPeerSite.ConnectionMode == ConnectionMode.PrimaryBackup)
                {
                    CoreOptions.Default.SetConfigBackupServer(
                        DisasterRecoverySetting_PeerLocation,
                        ConnectionDefinitionPeerSite.GetConfiguration());
                    CoreOptions.Default.RemoveConfigBackupServer(DisasterRecoverySetting_PeerCluster); // For backward compatibility with early assumption delete option login.cluster.nodes.peer-site
                }
                else
                {
                    CoreOptions.Default.SetConfigBackupServer(
                        DisasterRecoverySetting_PeerCluster,
                        ConnectionDefinitionPeerSite.GetConfiguration());
                    CoreOptions.Default.RemoveConfigBackupServer(DisasterRecoverySetting_PeerLocation); // For backward compatibility with early assumption delete option login.nodes.peer-site
                }
            }

            // Update the option to control enabled or disable the DR in ModuleActivator
            CoreOptions.Default.LoginDisasterRecoveryEnabled = IsEnabled;
        }

		/// <summary>
		/// Gets the definition of connection for peer site.
		/// </summary>
		/// <returns>The connection information object.</returns>
		public IConnectionDefinition GetConnectionDefinitionPeerSite() { return ConnectionDefinitionPeerSite; }

		/// <summary>
		/// Gets the definition of connection for preferred site.
		/// </summary>
		/// <returns>The connection information object.</returns>
		public IConnectionDefinition GetConnectionDefinitionPreferredSite() { return ConnectionDefinitionPreferredSite; }

		/// <summary>
		/// Gets the definition of connection for given site key.
		/// </summary>
		/// <param name="site">The site.</param>
		/// <returns>
		/// The connection information object.
		/// </returns>
		public IConnectionDefinition GetConnectionDefinition(string site) 
        {
            // When the preferred and peer names are equal, the preferred definition wins. An
            // unknown site gives null.
            if (site == PreferredSite) return ConnectionDefinitionPreferredSite;
            if (site == PeerSite) return ConnectionDefinitionPeerSite;

            return null;
        }

        /// <summary>
        /// Gets of the site information located in the application or the default site.
        /// </summary>
        /// <param name="application">Application used to retrieve the site.</param>
        /// <returns>
        /// Site name defined in the application
        /// </returns>
        private string GetSite(CfgApplication application)
        {
            //First read site information in the application annex
            string Site = "";
            // A missing interaction-workspace section or site option results in an empty site
            // name, never null.
            KeyValueCollection TakenDefinition = application.Options.GetAsKeyValueCollection("interaction-workspace");
            if (TakenDefinition != null)
            {
                Site = TakenDefinition.GetAsString("disaster-recovery.site");
            }

            if (Site == null)
            {
                return "";
            }

            return Site;
        }
    }
}
