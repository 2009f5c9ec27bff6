/*
 * When the agent's place is a place group, this code decides whether a media may log on again on
 * that place, and otherwise moves the agent to another free place in the group. IsEnabledToRelogon
 * is the entry point. It allows relogon when the manager is not enabled or the place is not a
 * place group. It calls Failover when the media is released, when StatServer reports another
 * employee on the place, or when the agent is not the media's owner. Failover saves per-media
 * states keyed by joined capacity names, logs off, gets candidate places from
 * GetFreePlacesFromPlaceGroup, and tries them one by one until Login succeeds. IsProgressFailover
 * is the shared flag: it makes Failover return at once and IsEnabledToRelogon answer false while a
 * failover runs.
 */
namespace Torravan.Desktop.Modules.Core.Model.Agents
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;

    using Microsoft.Practices.Composite.Events;
    using Microsoft.Practices.Unity;

    using Torravan.Desktop.Modules.Core.IWException;
    using Torravan.Desktop.Infrastructure;
    using Torravan.Desktop.Infrastructure.Events;
    using Torravan.Desktop.Modules.Core.Model;
    using Torravan.Desktop.Modules.Core.SDK.Configurations;
    using Torravan.Desktop.Modules.Core.SDK.StatServers;
    using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
    using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
    using Torravan.Platform.Commons.Logging;
    using Torravan.Platform.Reporting.Protocols.StatServer;

    /// <summary>
    /// The Place Group Manager handles the change of place when an agent is logged on
    /// on a place that belongs to a place group and becomes out of service or a media is
    /// unregistered.
    /// </summary>
    internal class PlaceGroupManager : IPlaceGroupManager
    {
        #region Fields

        /// <summary>
        /// Services are resolved from this container when they are needed (StatServer,
        /// configuration, event aggregator), not at construction.
        /// </summary>
        private readonly IUnityContainer container;
        private readonly ILogger log;

        private readonly IAgent agent;

        private IList<IMedia> Clean;

        #endregion

        #region Constractor

        public PlaceGroupManager(IUnityContainer container, ILogger log, IAgent agent)
        {
            this.container = container;
            // Every message of this class goes through a child logger named "PlaceGroupManager".
            this.log = log.CreateChildLogger("PlaceGroupManager");
            this.log.Debug("PlaceGroupManager()");
            this.agent = agent;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Only Enable sets this, and nothing shown clears it. While it is false,
        /// IsEnabledToRelogon returns true without checking anything.
        /// </summary>
        private bool IsEnabled{ get; set;}

        #endregion

        #region Methods

        /// <summary>
        /// This switch is one-way: once called, place-group checks run on every later
        /// IsEnabledToRelogon call.
        /// </summary>
        public void Enable()
        {
            this.IsEnabled = true;
        }

        #region IPlaceGroupManager Members

        /// <summary>
        /// The checks run in this order: not enabled or not a place group gives true; a failover in
        /// progress gives false; a released media triggers Failover and gives false; then the other
        /// media of the place are examined; finally a media the agent does not own triggers
        /// Failover and gives false. Any exception rethrown by Failover leaves this method
        /// uncaught.
        /// </summary>
        public bool IsEnabledToRelogon(IMedia media)
        {
            if (!this.IsEnabled)
            {
                return true;
            }

            // Place Group logic.
            if (this.agent.Place.TypePlace == TypePlace.PlaceGroup)
            {
                // Locking the manager serializes checks made for different media of the same
                // agent, so only the first check that finds a problem starts Failover. Failover
                // runs inside this lock, so the whole move, including Login, happens while it is
                // held.
                lock (this)
                {
                    // Check if relogon process is started at first.
                    if (this.IsProgressFailover)
                    {
                        // Another media's check has already started moving the agent, and that
                        // move logs all media on again, so this media must not relog by itself.
                        return false;
                    }

                    // PlaceGroup must be logoff if one media is out of service.
                    // This situation is not nominal => need to get a new Place.
                    if (media.IsReleased)
                    {
                        if (this.log.IsWarnEnabled)
                        {
                            this.log.WarnFormat(
                                "Is Released {0}",
                                media.LogSet);
                        }
                        // Failover is skipped if a failover is already in progress. Either way the
                        // media is refused, because the agent is being moved to a new place.
                        this.Failover(media);

                        if (this.log.IsDebugEnabled)
                        {
                            this.log.DebugFormat(
                                "IsEnabledToRelogon:False {0}",
                                media.LogSet);
                        }
                        return false;
                    }

                    // Check list of media on current place
                    foreach (IMedia mediaItem in this.agent.Place.ListOfMedia)
                    {
                        if (mediaItem == media)
                        {
                            continue;
                        }

                        // A media whose channel is not opened is skipped and cannot decide the
                        // result.
                        if (mediaItem.Channel.State == Platform.Commons.Protocols.ChannelState.Opened)
                        {
                            // The same place is already used.
                            if ((mediaItem.MediaState.State == Status.OutOfService)
                                || (mediaItem.MediaState.State == Status.Unknown)
                               || (mediaItem.MediaState.State == Status.Logout))
                            {
                                // enable restore Logout state.
                                if ((mediaItem.MediaState.State == Status.Logout)
                                    && !mediaItem.IsMediaCapacity("voice")
                                    && !mediaItem.IsMediaCapacity("im")
                                    && !CoreOptions.Default.EservicesDisconnectOnLogoff)
                                {
                                    if (this.log.IsDebugEnabled)
                                    {
                                        this.log.DebugFormat(
                                            "IsEnabledToRelogon:True {0}",
                                            media.LogSet);
                                    }
                                    // A sibling that is in Logout, has neither "voice" nor "im"
                                    // capacity, and belongs to a setup where the eServices
                                    // disconnect-on-logoff option is off, counts as a restorable
                                    // Logout. Relogon is then allowed without asking StatServer.
                                    return true;
                                }

                                // This local holds the StatServer service, not the Unity container
                                // field, which is still reached through this.container.
                                var container = this.container.Resolve<IStatServerService>();
                                if (container != null)
                                {
                                    // Without a StatServer channel, occupancy cannot be checked,
                                    // so relogon is refused and no failover is started.
                                    if (container.StatServerChannel == null)
                                    {
                                        this.log.Warn(@"Warning: StatServer is not available in current Environment");

                                        if (this.log.IsDebugEnabled)
                                        {
                                            this.log.DebugFormat(
                                                "IsEnabledToRelogon:False {0}",
                                                media.LogSet);
                                        }
                                        return false;
                                    }

                                    if (container.IsStarted)
                                    {
                                        // The query uses the technical place name and the tenant
                                        // credentials, and returns the employee ID of whoever
                                        // StatServer sees on that place.
                                        string sAgentEmployeeID = container.GetAgentFromPlace(this.agent.Place.TechnicalPlaceName, this.agent.Tenant.Name, this.agent.Tenant.Password);
                                        // An empty answer or this agent's own employee ID means
                                        // nobody else holds the place, so the next sibling is
                                        // examined. For example, if StatServer returns the agent's
                                        // own ID, the loop continues.
                                        if (String.IsNullOrEmpty(sAgentEmployeeID) ||
                                            sAgentEmployeeID == agent.ConfPerson.EmployeeID)
                                        {
                                            continue; // Another outOfServices exist
                                        }
                                        else
                                        {
                                            if (this.log.IsWarnEnabled)
                                            {
                                                this.log.WarnFormat(
                                                    "Place {0} is already used by '{1}' [EmployeeID]", agent.Place.TechnicalPlaceName, sAgentEmployeeID);
                                            }

                                            // A different employee is on the place, so the agent
                                            // is moved to another place in the group.
                                            this.Failover(media);
                                            if (this.log.IsDebugEnabled)
                                            {
                                                this.log.DebugFormat(
                                                    "IsEnabledToRelogon:False {0}",
                                                    media.LogSet);
                                            }
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        // A StatServer that is not started only produces a
                                        // warning. Control then reaches the shared refusal below
                                        // without starting Failover.
                                        this.log.Warn(@"Warning: StatServer is not started in current Environment");
                                    }
                                }
                                else
                                {
                                    // If the StatServer service does not resolve, this sibling is
                                    // ignored and the loop goes on.
                                    continue;
                                }

                                if (this.log.IsDebugEnabled)
                                {
                                    this.log.DebugFormat(
                                        "IsEnabledToRelogon:False {0}",
                                        media.LogSet);
                                }
                                return false;
                            }
                            else
                            {
                                // Any state other than OutOfService, Unknown or Logout means the
                                // place is still logged in through that sibling, so this media may
                                // relog on the same place.
                                if (this.log.IsDebugEnabled)
                                {
                                    this.log.DebugFormat(
                                        "One media {0} is always logon",
                                        mediaItem.LogSet);
                                }
                                if (this.log.IsDebugEnabled)
                                {
                                    this.log.DebugFormat(
                                        "IsEnabledToRelogon:True {0}",
                                        media.LogSet);
                                }
                                return true;
                            }
                        }
                    }

                    // This check is reached only when no opened sibling decided the outcome.
                    if (!media.IsAgentOwner)
                    {
                        if (this.log.IsWarnEnabled)
                        {
                            this.log.WarnFormat(
                                "Agent is not the Owner {0}",
                                media.LogSet);
                        }
                        this.Failover(media);

                        if (this.log.IsDebugEnabled)
                        {
                            this.log.DebugFormat(
                                "IsEnabledToRelogon:False {0}",
                                media.LogSet);
                        }
                        return false;
                    }
                }
            }
            // This point is reached when the manager is disabled, the place is not a place group,
            // or every place-group check passed.
            if (this.log.IsDebugEnabled)
            {
                this.log.DebugFormat(
                    "IsEnabledToRelogon:True {0}",
                    media.LogSet);
            }
            return true;
        }

        #endregion

        /// <summary>
        /// Failover sets this at its start and clears it on its exit paths. IsEnabledToRelogon
        /// reads it to refuse relogon while a move is in progress.
        /// </summary>
        public bool IsProgressFailover { get; set; }

        /// <summary>
        /// This holds the log-on source of the media that triggered the failover. It is reapplied
        /// to the matching media on the new place, and cleared after a successful login or when no
        /// place is available.
        /// </summary>
        public string LogOnSource { get; set; }

        /// <summary>
        /// Return block Media Onlogon
        /// </summary>
        private string KeyLogOnSource { get; set; }

        /// <summary>
        /// The steps are: save states from the current media, log off, fetch candidate places, and
        /// for each candidate refresh the technical place, re-initialize the agent, restore the
        /// saved states, and log in. The first successful Login ends the method.
        /// </summary>
        private void Failover(IMedia media)
        {
            // A second call during a move is ignored, so there is never more than one move per
            // agent at a time.
            if (this.IsProgressFailover)
            {
                return;
            }

            // Both maps are keyed by the media's capacity names joined with no separator. For
            // example, capacities "voice" and "im" give the key "voiceim". Order matters, so "im"
            // then "voice" gives "imvoice", a different key.
            IDictionary<string, IMediaState> dictionaryLastMediaStateBeforeOutOfService = new Dictionary<string, IMediaState>();
            IDictionary<string, IMediaState> dictionaryLastMediaState = new Dictionary<string, IMediaState>();
            string currentSite = null;

            this.IsProgressFailover = true;
            this.LogOnSource = media.LogOnSource;
            // This stays empty unless an active media has a non-empty LogOnSource. An empty key
            // means no media on the new place gets the log-on source restored.
            this.KeyLogOnSource = "";

            if (this.log.IsDebugEnabled)
            {
                this.log.DebugFormat("[FailOver] {0}", media.LogSet);
            }

            // [DisasterRecovery]
            // Retrieve current site to keep
            if (media.LoginInformation != null
                && media.LoginInformation.ContainsKey("Site"))
            {
                currentSite = media.LoginInformation["Site"] as string;
                if (this.log.IsDebugEnabled)
                {
                    this.log.DebugFormat("[FailOver] [DisasterRecovery] Currtent Site:'{0}'", currentSite);
                }
            }

            // Retrieve last MediaState
            foreach (IMedia mediaItem in this.agent.Place.ListOfMedia)
            {
                IList<string> listMediaCapacities = mediaItem.MediaCapacities;
                if (listMediaCapacities != null)
                {
                    // [DisasterRecovery] => It is possible to have multimedia in case of nomadic
                    // Remarks: LastMediaState is a dictionaryLastMediaStateBeforeOutOfService<mediaType,lastMediaState>
                    // name dictionaryLastMediaStateBeforeOutOfService = LastMediaState
                    string keyMediaCapacities = "";
                    foreach (string mediaCapacities in listMediaCapacities)
                    {
                        keyMediaCapacities += mediaCapacities;
                    }

                    // If two media produce the same key, the later one in ListOfMedia overwrites
                    // the earlier.
                    dictionaryLastMediaStateBeforeOutOfService[keyMediaCapacities] = mediaItem.LastMediaStateBeforeOutOfService;

                    // Extract current logOnSource corresponding to media to re-login
                    if (mediaItem.MediaState.IsActive)
                    {
                        if (!string.IsNullOrEmpty(mediaItem.LogOnSource))
                        {
                            this.KeyLogOnSource = keyMediaCapacities;
                        }

                        // [DisasterRecovery] Save MediaState
                        var disasterRecovery = mediaItem as IMediaDisasterRecovery;
                        if (disasterRecovery != null)
                        {
                            var lastMediaState = disasterRecovery.GetLastMediaState();
                            if (lastMediaState != null)
                            {
                                dictionaryLastMediaState[keyMediaCapacities] = lastMediaState;
                            }
                        }
                    }
                }
            }

            IList<string> tmplist = null;
            // The agent is logged off before free places are fetched. Any exception here clears
            // IsProgressFailover before it is rethrown, so a later call can start a new failover.
            try
            {
                // Release but open a new channel
                this.agent.LogOff();

                // The place name is passed as the group identifier, because for a place-group
                // place it names the group queried in StatServer.
                tmplist = this.GetFreePlacesFromPlaceGroup(this.agent.Place.PlaceName);

                // A null result (StatServer unavailable, not started, unresolved, or no group
                // data) and an empty list are handled the same way: release with false, publish a
                // public alert naming the place, and stop.
                if (tmplist == null
                    || (tmplist != null && tmplist.Count == 0))
                {
                    this.agent.EmergencyRelease(false);
                    this.log.Warn(@"[FailOver] No available place from StatServer");
                    this.IsProgressFailover = false;

                    this.LogOnSource = "";

                    // Alert
                    container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
                      new AlertWarning(AlertSection.Public)
                      {
                          Id = "Windows.ErrorLogOn.PlaceGroup",
                          Target = "Text",
                          Parameters = new object[] { this.agent.Place.PlaceName }
                      });

                    return;
                }
                // Release with true is used only when there is at least one candidate place to
                // try.
                this.agent.EmergencyRelease(true);
            }
            catch
            {
                this.IsProgressFailover = false;
                throw;
            }

            // mustBreak is set when the last candidate is taken, so the loop makes at most one
            // attempt per candidate. With three free places there are up to three attempts, and a
            // successful login returns early.
            bool mustBreak = false;

            var configurationService = this.container.Resolve<IConfigurationService>();//[DisasterRecovery] prevent locking
            do
            {
                string place = "";
                try
                {
                    // The first entry of the already shuffled list is taken and removed, so a
                    // failed place is never retried.
                    place = tmplist.FirstOrDefault();
                    tmplist.Remove(place);
                    if (tmplist.Count == 0)
                    {
                        mustBreak = true;
                    }

                    if (this.log.IsDebugEnabled)
                    {
                        this.log.DebugFormat(
                            "[FailOver] Free Place is '{0}'",
                            place);
                    }

                    // The candidate is looked up by name in the working tenant and applied as the
                    // technical place. If this fails, a warning is logged and login is still
                    // attempted with whatever technical place the agent already has.
                    CfgPlaceQuery q = new CfgPlaceQuery();
                    q.Name = place;
                    q.TenantDbid = configurationService.WorkingTenant;// [DisasterRecovery] prevent locking
                    CfgPlace f = configurationService.RetrieveObject<CfgPlace>(q);// [DisasterRecovery] prevent locking
                    this.agent.Place.RefreshTechnicalPlace(f);
                }
                catch (Exception ex)
                {
                    this.log.Warn(@"[FailOver] RefreshPlace '" + place + @"' Exception", ex);
                }

                try
                {
                    if (this.log.IsDebugEnabled)
                    {
                        this.log.DebugFormat(
                            "[FailOver] agent.Initialize");
                    }

                    // After Initialize, the loop below runs over the place's media, marks each one
                    // as an emergency logon, and restores the saved data by capacity key.
                    agent.Initialize();

                    IMediaDisasterRecovery disasterRecoveryMediaForLogin = null;

                    foreach (IMedia mediaItem in agent.Place.ListOfMedia)
                    {
                        mediaItem.IsEmergencyLogon = true;

                        IList<string> listMediaCapacities = mediaItem.MediaCapacities;
                        string keyMediaCapacities = "";
                        if (listMediaCapacities != null)
                        {
                            foreach (string mediaCapacities in listMediaCapacities)
                            {
                                keyMediaCapacities += mediaCapacities;
                            }
                            // A media on the new place gets its before-out-of-service state back
                            // only when its capacity key matches one saved from the old place.
                            if (dictionaryLastMediaStateBeforeOutOfService.ContainsKey(keyMediaCapacities))
                            {
                                // Restore LastMediaState
                                if (this.log.IsDebugEnabled)
                                {
                                    this.log.DebugFormat(
                                        "[FailOver] {0} Restore MediaState  {1}",
                                        mediaItem.LogSet,
                                        dictionaryLastMediaStateBeforeOutOfService[keyMediaCapacities]);
                                }
                                mediaItem.IsEnabledToRestoreLastMediaState = true;
                                mediaItem.LastMediaStateBeforeOutOfService = dictionaryLastMediaStateBeforeOutOfService[keyMediaCapacities];
                            }

                            // The saved log-on source goes back only to the media whose capacity
                            // key matched the active media that had it.
                            if (!string.IsNullOrEmpty(this.KeyLogOnSource)
                                && this.KeyLogOnSource == keyMediaCapacities)
                            {
                                // Restore LogOnSource
                                mediaItem.LogOnSource = this.LogOnSource;

                                if (this.log.IsDebugEnabled)
                                {
                                    this.log.DebugFormat(
                                        "[FailOver] {0} Restore LogOnSource",
                                        mediaItem.LogSet);
                                }
                            }
                        }

                        // [DisasterRecovery] If current site, set Current MediaState
                        if (!string.IsNullOrEmpty(currentSite)
                            && mediaItem.LoginInformation != null
                            && mediaItem.LoginInformation.ContainsKey("Site"))
                        {
                            // The media whose "Site" equals the site of the triggering media
                            // becomes active and current, and gets its disaster-recovery state
                            // back. Media at any other site become inactive and not current. If
                            // MediaCapacities was null, keyMediaCapacities is empty here.
                            string serviceMediaItemSite = mediaItem.LoginInformation["Site"] as string;
                            if (currentSite == serviceMediaItemSite)
                            {
                                mediaItem.MediaState.IsActive = true;

                                // [DisasterRecovery]
                                var disasterRecoveryMedia = mediaItem as IMediaDisasterRecovery;
                                if (disasterRecoveryMedia != null)
                                {
                                    if (this.log.IsDebugEnabled)
                                    {
                                        this.log.DebugFormat(
                                            "[FailOver] [DisasterRecovery] Set Current Media {0}",
                                            mediaItem.LogSet);
                                    }
                                    disasterRecoveryMedia.SetCurrent(true);

                                    if (dictionaryLastMediaState.ContainsKey(keyMediaCapacities))
                                    {
                                        // Restore LastMediaState
                                        if (this.log.IsDebugEnabled)
                                        {
                                            this.log.DebugFormat(
                                                "[FailOver] [DisasterRecovery] {0} Restore MediaState  {1}",
                                                mediaItem.LogSet,
                                                dictionaryLastMediaState[keyMediaCapacities]);
                                        }
                                        disasterRecoveryMedia.SetLastMediaState(dictionaryLastMediaState[keyMediaCapacities]);
                                    }
                                }
                            }
                            else
                            {
                                // [DisasterRecovery]
                                mediaItem.MediaState.IsActive = false;
                                var disasterRecoveryMedia = mediaItem as IMediaDisasterRecovery;
                                if (disasterRecoveryMedia != null)
                                {
                                    // When several media are at another site, the last one in the
                                    // list is the one refreshed after the loop.
                                    disasterRecoveryMediaForLogin = disasterRecoveryMedia;
                                    disasterRecoveryMedia.SetCurrent(false);
                                }
                            }
                        }
                    }

                    // [DisasterRecovery] Media select must be updated when login with secondary site
                    if (disasterRecoveryMediaForLogin != null)
                    {
                        // RefreshDR runs once, after all media flags are set, and only when some
                        // disaster-recovery media was at a different site.
                        disasterRecoveryMediaForLogin.RefreshDR();
                        if (this.log.IsDebugEnabled)
                        {
                            this.log.DebugFormat(
                                "[FailOver] RefreshDR");
                        }
                    }

                    if (this.log.IsDebugEnabled)
                    {
                        this.log.DebugFormat(
                                "[FailOver] Agent.Login");
                    }
                    // A successful Login clears the in-progress flag and the log-on source on the
                    // manager and on every media, then ends the failover.
                    this.agent.Login();
                    this.IsProgressFailover = false;
                    this.LogOnSource = "";
                    foreach (IMedia mediaItem in this.agent.Place.ListOfMedia)
                    {
                        mediaItem.LogOnSource = "";
                    }
                    if (this.log.IsDebugEnabled)
                    {
                        this.log.DebugFormat(
                                "[FailOver] End");
                    }

                    return;
                }
                catch (Exception exc)
                {
                    this.log.Error(@"[FailOver] Exception ", exc);
                    InteractionWorkspaceException msg = exc as InteractionWorkspaceException;
                    // Only a place-group login failure leads to an emergency logoff and a possible
                    // alert. Other exceptions go straight to the next candidate.
                    if (msg != null && msg.ErrorCode == InteractionWorkspaceExceptionErrorCode.MediaPlaceGroupLoginFailure)//PlaceGroupLoginFailure
                    {
                        // On transitionne explicitement sur l'etat "logoff"
                        // NOTE : LogOff() ne transitionne pas vers "Logout" en l'occurence car il déclare l'agent déjà "LogOut"
                        this.agent.LogEmergencyLogOff();

                        // An empty list here means the failed place was the last candidate. The
                        // agent is then released with false and alerted, and the failover ends.
                        if (tmplist.Count == 0)
                        {
                            this.agent.EmergencyRelease(false);
                            if (this.log.IsWarnEnabled)
                            {
                                this.log.WarnFormat(
                                    "[FailOver] No Place available for '{0}'",
                                    this.agent.Place.PlaceName);
                            }
                            this.IsProgressFailover = false;

                            // Alert
                            container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
                              new AlertWarning(AlertSection.Public)
                              {
                                  Id = "Windows.ErrorLogOn.PlaceGroup",
                                  Target = "Text",
                                  Parameters =
                                    new object[] {
                                this.agent.Place.PlaceName
                            }
                                });

                            return;
                        }

                        // More candidates remain, so the agent is released with true before the
                        // next attempt.
                        this.agent.EmergencyRelease(true);

                        // The loop condition is then checked, and mustBreak is false because
                        // candidates remain.
                        continue;
                    }

                    // After any other exception the loop continues. If this was the last
                    // candidate, mustBreak is true and the loop exits without an alert or a
                    // release with false.
                    continue;
                }
            }
            while (!mustBreak);

            // This point is reached only when every candidate failed with an exception other than
            // a place-group login failure.
            this.IsProgressFailover = false;
        }

        /// <summary>
        /// Gets the free places from place group.
        /// </summary>
        /// <param name="placeGroupId">The place group id.</param>
        /// <returns></returns>
        private IList<string> GetFreePlacesFromPlaceGroup(string placeGroupId)
        {
            // The result is null when the StatServer service does not resolve, has no channel, is
            // not started, or when the group or its Places is null. Otherwise it is a list,
            // possibly empty, of place IDs judged free.
            IList<string> lstFreePlaces = null;

            var container = this.container.Resolve<IStatServerService>();
            if (container != null)
            {
                if (container.StatServerChannel == null)
                {
                    this.log.Warn(@"Warning: StatServer is not available in current Environment - proceed to login witout checking Place status");
                    return lstFreePlaces;
                }

                if (!container.IsStarted)
                {
                    return lstFreePlaces;
                }

                string tenantName = this.agent.Tenant.Name;
                string tenantPassword = this.agent.Tenant.Password;

                PlaceGroup placeGrp = container.GetStatusFromPlaceGroup(placeGroupId, tenantName, tenantPassword);
                if (placeGrp != null)
                {
                    if (placeGrp.Places != null)
                    {
                        lstFreePlaces = new List<string>();

                        foreach (PlaceStatus ps in placeGrp.Places)
                        {
                            // A place is free unless one of its DNs disqualifies it.
                            var isFreeByCstaStatus = true;
                            foreach (DnStatus dnStatus in ps.DnStatuses)
                            {
                                // A DN whose last action is Unregistered or None is ignored.
                                // Otherwise the place is busy if any of that DN's actions is
                                // LoggedIn. For example, LoggedIn followed later by Unregistered
                                // is ignored, but LoggedIn followed by any other last action makes
                                // the place busy.
                                if (dnStatus.ActionCount > 0)
                                {
                                    if (dnStatus.Actions[dnStatus.ActionCount - 1].Action == DnActions.Unregistered ||
                                        dnStatus.Actions[dnStatus.ActionCount - 1].Action == DnActions.None)
                                    {
                                        continue;
                                    }

                                    for (int i = 0; i < dnStatus.ActionCount; i++)
                                    {
                                        if (dnStatus.Actions[i].Action == DnActions.LoggedIn)
                                        {
                                            isFreeByCstaStatus = false;
                          break;
                        }
                      }
                    }
                  else
                  {
                                    // A DN with no recorded actions also marks the place as not
                                    // free.
                                    isFreeByCstaStatus = false;
                  }
                }
                            if (isFreeByCstaStatus)
                            {
                                lstFreePlaces.Add(ps.PlaceId);
                      }
                    }

                        if (lstFreePlaces.Count > 0)
                    {
                        // Failover always tries the first entry, so the order left by Shuffle
                        // decides which free place is tried first.
                        lstFreePlaces.Shuffle();
                    }
                }
        }
      }

            return lstFreePlaces;
        }

        #endregion
    }
}
