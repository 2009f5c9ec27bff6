/*
 * Moves Interaction Server and Contact Server connections to a new site when the
 * "disaster-recovery.eservices-site" option changes. Initialize reads the current site and, only
 * if it is set, subscribes to configuration-server switchover and dictionary-change events. A
 * switchover asks the config manager to refresh that key. An update of the key to a different
 * non-empty site that has at least one connection definition schedules a one-shot timer after a
 * random delay. The timer stops both server types on the old site, moves Contact Server and then
 * Interaction Server, and records the new site. Release undoes the subscriptions.
 */
using System;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Core.SDK.Protocol;
using Microsoft.Practices.Unity;
using System.Threading;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.SDK.Configurations.Cluster;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Desktop.Modules.Core.DisasterRecovery
{
    /// <summary>
    ///  This class controls the switchover of the  InteractionServer and/or UniversalContactServer 
    /// </summary>
    internal class EServicesManager : IEServicesManager
    {
        /// <summary>
        /// Source of the random delay used to stagger site moves.
        /// </summary>
        protected Random randomGenerator;

        /// <summary>
        /// Upper bound of the delay in milliseconds, taken from an option in seconds; for example 5
        /// becomes 5000.
        /// </summary>
        protected int randomRange;

        /// <summary>
        /// configuration service.
        /// </summary>
        private readonly IConfigurationService configurationService;

        /// <summary>
        /// Raises DictionaryChanged and refreshes option sources on request.
        /// </summary>
        private readonly IConfigManager configurationManager;

        /// <summary>
        /// channel manager.
        /// </summary>
        private readonly IChannelManager channelManager;

        /// <summary>
        /// Unity container.
        /// </summary>
        private readonly IUnityContainer container;

        /// <summary>
        /// log.
        /// </summary>
        protected ILogger log;

        public EServicesManager(IUnityContainer container, IConfigurationService configurationService, IConfigManager configurationManager, IChannelManager channelManager, ILogger log)
        {
            //init logger
            this.container = container;
            this.configurationService = configurationService;
            this.configurationManager = configurationManager;
            this.channelManager = channelManager;

            this.log = log.CreateChildLogger("EServicesManager");

            this.randomGenerator = new Random();
            this.randomRange = CoreOptions.Default.DisasterRecoveryEserviceRandomDelayRange * 1000;
        }

        /// <summary>
        /// True only when Initialize found a site and subscribed; Release checks it before
        /// unsubscribing.
        /// </summary>
        public bool IsEnabled { get; set; }

        private int RandomDelayRange
        {
            get
            {
                // Each read draws a new value from 0 up to randomRange minus 1; a range of 0 gives
                // 0.
                return this.randomGenerator.Next(this.randomRange);
            }
        }

        /// <summary>
        /// Site whose connections are in use; it changes only when a scheduled move has run.
        /// </summary>
        private string CurrentSite { get;  set; }

        public void Initialize()
        {           
            // An empty option leaves the manager disabled, with no handlers attached.
            CurrentSite = CoreOptions.Default.DisasterRecoveryEserviceSite;
            if (!string.IsNullOrEmpty(CurrentSite))
            {
                log.InfoFormat(@"[DisasterRecoveryEservices] Current Site {0}", CurrentSite);
                IsEnabled = true;

                configurationService.DRSwitchover += configurationService_DRSwitchover;
                configurationManager.DictionaryChanged += configurationManager_DictionaryChanged;
            }
        }

        void configurationService_DRSwitchover(object sender, EventArgs e)
        {
            // Only asks for the option's source to be refreshed; any site change is handled by the
            // dictionary handler.
            log.InfoFormat(@"[DisasterRecoveryEservices] Configuration Server DR Switchover, Asking Refresh for {0}", @"disaster-recovery.eservices-site");
            configurationManager.RefreshSourceOfKey(@"disaster-recovery.eservices-site");
        }

        public void Release()
        {
            // Detaches only what Initialize attached, so calling Release on a disabled manager
            // does nothing.
            if (IsEnabled)
            {
                configurationService.DRSwitchover -= configurationService_DRSwitchover;
                configurationManager.DictionaryChanged -= configurationManager_DictionaryChanged;
            }
        }

        void configurationManager_DictionaryChanged(object sender, DynamicCollectionEventArgs e)
        {
            // Only updates of this key are acted on; other keys and other change kinds are
            // ignored.
            if (e.Key == "disaster-recovery.eservices-site" && e.Type == DynamicCollectionEventArgs.Kind.Updated)
            {
                // A value that is not a string becomes null and is ignored like an empty one.
                string newSite = e.Value as string;

                if (string.IsNullOrEmpty(newSite) == false)
                {
                    // An update naming the current site only logs a warning.
                    if (newSite != CurrentSite)
                    {
                        // Captures the site being left now, because CurrentSite is read again only
                        // when the timer fires.
                        string targetSite = CurrentSite;

                        IConnectionDefinition cfgIxn = configurationService.GetConnection(newSite, CfgAppType.CFGInteractionServer);
                        if (cfgIxn == null && log.IsWarnEnabled)
                        {
                            log.WarnFormat("[DisasterRecoveryEservices] No connection definition is defined for Site:'{0}' for Inx", newSite);
                        }

                        IConnectionDefinition cfgUCS = configurationService.GetConnection(newSite, CfgAppType.CFGContactServer);
                        if (cfgUCS == null && log.IsWarnEnabled)
                        {
                            log.WarnFormat("[DisasterRecoveryEservices] No connection definition is defined for Site:'{0}' for UCS", newSite);
                        }

                        // The move goes ahead if either server type has a definition for the new
                        // site; with neither, the request is dropped.
                        if (cfgUCS == null && cfgIxn == null)
                        {
                            if (log.IsWarnEnabled)
                            {
                                log.ErrorFormat("[DisasterRecoveryEservices] Request to move to Site:{0} is ignored.", newSite);
                            }
                            return;
                        }

                        //executes with a random time frame 0.. n seconds for timer ...
                        Timer timer = new Timer(
                        (state) =>
                            {
                                try
                                {
                                    // The one-argument Timer constructor passes the timer itself
                                    // as state, so the timer is disposed once it has fired.
                                    var stateAsTimer = state as Timer;
                                    if (stateAsTimer != null)
                                    {
                                        stateAsTimer.Dispose();
                                    }
                                }
                                catch
                                {}

                                log.InfoFormat(@"[DisasterRecoveryEservices] Move to Current Site '{0}' to '{1}'", CurrentSite, newSite);

                                // First terminate current connections  ...
                                if (log.IsDebugEnabled)
                                {
                                    log.DebugFormat(@"[DisasterRecoveryEservices] Stop Site '{0}' for '{1}'", targetSite, CfgAppType.CFGInteractionServer);
                                }
                                // Both server types are stopped on the old site before any move,
                                // so neither stays connected to it during the switch.
                                this.channelManager.StopSite(targetSite, CfgAppType.CFGInteractionServer);

                                if (log.IsDebugEnabled)
                                {
                                    log.DebugFormat(@"[DisasterRecoveryEservices] Stop Site '{0}' for '{1}'", targetSite, CfgAppType.CFGContactServer);
                                }
                                this.channelManager.StopSite(targetSite, CfgAppType.CFGContactServer);

                                log.InfoFormat(@"[DisasterRecoveryEservices] Move to Current Site '{0}' to '{1}' for type {2}", targetSite, newSite, CfgAppType.CFGContactServer);

                                // Contact Server is moved before Interaction Server. A failed move
                                // is only logged and does not stop the other move or the site
                                // update.
                                bool SuccessMove = this.channelManager.MoveToSite(targetSite, newSite, CfgAppType.CFGContactServer);

                                if (SuccessMove == false)
                                {
                                    log.WarnFormat(@"[DisasterRecoveryEservices] Move failed to Current Site '{0}' to '{1}' for type {2}", targetSite, newSite, CfgAppType.CFGContactServer);
                                }
                                

                                log.InfoFormat(@"[DisasterRecoveryEservices] Move to Current Site '{0}' to '{1}' for type {2}", targetSite, newSite, CfgAppType.CFGInteractionServer);
                                SuccessMove = this.channelManager.MoveToSite(targetSite, newSite, CfgAppType.CFGInteractionServer);

                                if (SuccessMove == false)
                                {
                                    log.WarnFormat(@"[DisasterRecoveryEservices] Move failed to Current Site '{0}' to '{1}' for type {2}", targetSite, newSite, CfgAppType.CFGInteractionServer);
                                }



                                log.InfoFormat(@"[DisasterRecoveryEservices] new Site:'{0}'", newSite);
                                // Set even when a move failed, so a later update naming this site
                                // is treated as already current.
                                CurrentSite = newSite;
                            });

                        int delay = this.RandomDelayRange;
                        log.InfoFormat(@"[DisasterRecoveryEservices] Move to Current Site '{0}' to '{1}' in {2} ms ", CurrentSite, newSite, delay);
                        // A period of -1 makes the timer fire once, after a delay such as 3200 ms
                        // when the range is 5000.
                        timer.Change(delay, -1);
                    }
                    else
                    {
                        // Nothing is scheduled for an update that names the current site.
                        log.WarnFormat(@"[DisasterRecoveryEservices]  Site '{0}' is already Current Site", newSite);
                    }
                }
            }
        }
    }
}
