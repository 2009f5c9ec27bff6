/*
 * Works out which configured person (agent) is really behind a party on a voice call, but only
 * while CoreOptions.Default.EvaluateRealPartyForAgent is on. The IMediaVoice overload first
 * settles the switch, preferring the one named by the party's context location, then hands off to
 * the party overload. That overload tries the party's translations in a fixed order and checks
 * each against the configured expression. A matching value is resolved either through
 * Configuration Server agent-login lookups or through a DN lookup, which uses a T-Server address
 * query on SIP clusters and Stat Server otherwise. Switch DBIDs, login results and per-interaction
 * DN results are cached in dictionaries, and DN entries are pruned when the interaction manager
 * reports an interaction closed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK.StatServers;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using System.Text.RegularExpressions;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Voice.DisasterRecovery;
using Torravan.Enterprise.Model.Channel;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Queries;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using Torravan.Platform.Voice.Protocols.TServer;

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
    class EvaluateVoiceParty : IEvaluateVoiceParty
    {
        private readonly IAgent agent;
        private readonly IStatServerService statServerService;
        private readonly IConfigurationService configurationService;
        private readonly IInteractionManager interactionManager;

        private ILogger log;

        /// <summary>
        /// Order matters: the first translation whose value is non-empty and matches the expression
        /// decides the lookup, so an AgentLogin match takes precedence over Agent and DN.
        /// </summary>
        private static PartyTranslationType[] partyTranslate = new PartyTranslationType[]
        {
            PartyTranslationType.AgentLogin,
            PartyTranslationType.Agent,
            PartyTranslationType.DN,
        };

        #region Fields
        /// <summary>
        /// Keyed by switch DBID concatenated with the login code, e.g. DBID 101 and login "5001"
        /// give "1015001". Nothing in this class removes entries, so a cached result lasts as long
        /// as the instance.
        /// </summary>
        private Dictionary<string, CfgPerson> agentBySwitchAgentLogin;
        /// <summary>
        /// Keyed by interactionId + "_" + EsdkInteractionId + DN, e.g. "A1" and "E9" with DN "3001"
        /// give "A1_E93001". Access goes through the ICollection SyncRoot lock, only non-null
        /// persons are stored, and entries are removed by interaction-id prefix when the
        /// interaction closes.
        /// </summary>
        private Dictionary<string, CfgPerson> dnAgentByInteraction;
        /// <summary>
        /// Only non-zero DBIDs are stored, so a switch name that failed to resolve is queried again
        /// on every call.
        /// </summary>
        private Dictionary<string, int> switchNameToDbid;
        #endregion
        #region Constructor

        public EvaluateVoiceParty(IAgent agent, IStatServerService statServerService, IConfigurationService configurationService, IInteractionManager interactionManager, ILogger log)
        {
            this.agent = agent;
            this.statServerService = statServerService;
            this.configurationService = configurationService;
            this.interactionManager = interactionManager;
            // Constructor: creates the three caches and subscribes to InteractionClosed so DN
            // cache entries can be dropped; the subscription keeps this instance referenced by the
            // interaction manager.
            this.log = log.CreateChildLogger("EvaluateVoiceParty");
            this.agentBySwitchAgentLogin = new Dictionary<string, CfgPerson>();
            this.dnAgentByInteraction = new Dictionary<string, CfgPerson>();
            this.switchNameToDbid = new Dictionary<string, int>();
            this.interactionManager.InteractionClosed += new EventHandler<Infrastructure.EventArgs<Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction>>(interactionManager_InteractionClosed);
        }



        #endregion
        #region Methods
        /// <summary>
        /// Returns null for an unidentified party, a null media or a disabled option. The switch
        /// starts as the media's own; if the party's context names a different location, that
        /// switch replaces it, with its DBID taken from the cache or from Configuration Server. An
        /// unknown location ends the evaluation with null rather than falling back to the media's
        /// switch.
        /// </summary>
        public CfgPerson EvaluteParty(IParty party, string interactionId, string EsdkInteractionId, IMediaVoice mediaVoice)
        {
            if (party == null || !party.IsIdentified)
                return null;

            if (mediaVoice == null)
                return null;

            if (CoreOptions.Default.EvaluateRealPartyForAgent)
            {
                string switchName = mediaVoice.SwitchName;
                int switchDbid = mediaVoice.SwitchDbid;
                string tmSwitchName = "";
                // A null context or empty location leaves the media's switch in effect.
                if (party.Context != null)
                    tmSwitchName = party.Context.Location;
                if (!string.IsNullOrEmpty(tmSwitchName))
                {
                    if (tmSwitchName != switchName)
                    {
                        if (switchNameToDbid.ContainsKey(tmSwitchName))
                        {
                            switchName = tmSwitchName;
                            switchDbid = switchNameToDbid[tmSwitchName];
                        }
                        else
                        {
                            int newSwitchDbid = GetSwitchDbid(tmSwitchName);
                            // GetSwitchDbid reports both "not found" and lookup failures as 0, so
                            // 0 is treated as unresolvable.
                            if (newSwitchDbid != 0)
                            {
                                switchNameToDbid[tmSwitchName] = newSwitchDbid;
                                switchName = tmSwitchName;
                                switchDbid = newSwitchDbid;
                            }
                            else
                            {
                                return null;
                            }
                        }
                    }
                }
                return EvaluteParty(party, interactionId, EsdkInteractionId, switchName, switchDbid);
            }
            return null;
        }
        /// <summary>
        /// Walks partyTranslate in order; the first translated value that matches the expression
        /// determines the result, which is returned even when null, so later translation types are
        /// not tried after a match. An exception for one type is logged and the loop moves on to
        /// the next type.
        /// </summary>
        public CfgPerson EvaluteParty(IParty party, string interactionId,string EsdkInteractionId, string switchName, int switchDbid)
        {
            if (party == null || !party.IsIdentified)
                return null;

            CfgPerson tmPerson;
            if (CoreOptions.Default.EvaluateRealPartyForAgent)
            {
                string translatedValue = "";
                foreach (var partyType in partyTranslate)
                {
                    try
                    {
                        translatedValue = party.Translate(partyType);
                        if (!string.IsNullOrEmpty(translatedValue))
                        {
                            // Regex.Match throws if the configured expression is null or invalid;
                            // that lands in the catch below and the next translation type is
                            // tried.
                            var regEx = Regex.Match(translatedValue, CoreOptions.Default.EvaluateRealPartyForAgentExpression);
                            if (regEx.Success)
                            {
                                switch (partyType)
                                {
                                    case PartyTranslationType.AgentLogin:
                                        tmPerson = GetAgentAssociatedWithAgentLoginId(translatedValue, switchDbid);
                                        break;
                                    case PartyTranslationType.Agent:
                                    case PartyTranslationType.DN:
                                        // The composite first argument becomes the DN cache key
                                        // prefix, while the plain interactionId lets the callee
                                        // find the interaction's media.
                                        tmPerson = GetAgentAssociatedWithDnNumber(interactionId + "_" + EsdkInteractionId, translatedValue,switchName,interactionId);
                                        break;
                                    // Not reachable with the current partyTranslate contents;
                                    // continue simply moves to the next translation type.
                                    default:
                                        continue;
                                }
                                return tmPerson;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error("EvaluteParty PartyTranslationType:'" + partyType.ToString()
                            + "' Party:'"
                            + party.Name
                            + "'InteractionId:'"
                            + interactionId
                            + "\"+"
                            + EsdkInteractionId
                            +" Exception", ex);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Treats the given name directly as a DN with no party translation and no switch DBID, so
        /// only the DN lookup path can be taken.
        /// </summary>
        public CfgPerson EvaluteParty(string name, string interactionId, string EsdkInteractionId, string switchName)
        {
            if (CoreOptions.Default.EvaluateRealPartyForAgent)
            {
                var regEx = Regex.Match(name, CoreOptions.Default.EvaluateRealPartyForAgentExpression);
                if (regEx.Success)
                {
                    return GetAgentAssociatedWithDnNumber(interactionId+"_"+EsdkInteractionId,name,switchName,interactionId);
                }
            }
            return null;
        }

        /// <summary>
        /// Looks up the switch by name in Configuration Server. ProtocolException is logged as a
        /// warning and anything else as an error; both, like a missing switch, yield 0.
        /// </summary>
        private int GetSwitchDbid(string switchName)
        {
            try
            {
                var query = new CfgSwitchQuery();
                query.Name = switchName;
                var tmSwitch = configurationService.RetrieveObject<CfgSwitch>(query);
                if (tmSwitch != null)
                {
                    return tmSwitch.DBID;
                }
            }
            catch (ProtocolException pEx)
            {
                log.WarnFormat("GetSwitchDbid: Connection Config Server Exception: {0}", pEx.Message);
            }
            catch (Exception ex)
            {
                log.Error("GetSwitchDbid swtichName'"
                    + switchName
                    + "' ,Exception",
                    ex);
            }
            return 0;
        }

        /// <summary>
        /// Returns a cached result when present; otherwise runs a two-step lookup, first the agent
        /// login by code on the switch, then the person holding that login on the same switch. The
        /// result is cached only after the person query returns without throwing; a failed login
        /// query leaves loginInfo null and the method returns null.
        /// </summary>
        private CfgPerson GetAgentAssociatedWithAgentLoginId(string agentLoginId,int switchDbid)
        {
            try
            {
                // string.Concat stringifies the int DBID, giving the "1015001" style key described
                // on the field.
                string agentBySwitchAgentLoginKey = string.Concat(switchDbid, agentLoginId);
                if (agentBySwitchAgentLogin.ContainsKey(agentBySwitchAgentLoginKey))
                {
                    return agentBySwitchAgentLogin[agentBySwitchAgentLoginKey];
                }
                CfgAgentLogin loginInfo = null;

                try
                {
                    var query = new CfgAgentLoginQuery();
                    query.LoginCode = agentLoginId;
                    query.SwitchDbid = switchDbid;
                    loginInfo = configurationService.RetrieveObject<CfgAgentLogin>(query);
                }
                catch (ProtocolException pEx)
                {
                    log.WarnFormat("GetAgentAssociatedWithAgentLoginId:(CfgAgentLogin) Connection Config Server Exception: {0}", pEx.Message);
                }
                if (loginInfo != null)
                {
                    try
                    {
                        var queryPerson = new CfgPersonQuery();
                        queryPerson.LoginDbid = loginInfo.DBID;
                        queryPerson.SwitchDbid = switchDbid;
                        CfgPerson person = configurationService.RetrieveObject<CfgPerson>(queryPerson);
                        agentBySwitchAgentLogin[agentBySwitchAgentLoginKey] = person;
                        return person;
                    }
                    catch(ProtocolException pEx)
                    {
                        log.WarnFormat("GetAgentAssociatedWithAgentLoginId:(CfgPerson) Connection Config Server Exception: {0}", pEx.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("GetAgentAssociatedWithAgentLoginId swtichDbid:'"
                    + switchDbid
                    + "' agentLoginId:'"
                    + agentLoginId
                    +"' ,Exception",
                    ex);
            }
            return null;
        }

        private CfgPerson GetAgentAssociatedWithDnNumber(string id, string dnNumber, string switchName, string interactionId)
        {
            // The plain interaction id is used here, not the composite id, because it is the
            // interaction manager's key and is needed only to reach the call's media.
            var tmInteraction = interactionManager.GetInteractionById(interactionId);
            CfgPerson person = null;
            IMediaVoice mediaVoice = null;
            string key = id + dnNumber;
            try
            {
                // The cache is checked under the lock, but the lock is released for the lookup
                // itself, so concurrent callers with the same key may each query before one stores
                // the result.
                lock (((ICollection)dnAgentByInteraction).SyncRoot)
                {
                    if (dnAgentByInteraction.ContainsKey(key))
                        return dnAgentByInteraction[key];
                }

                if (tmInteraction != null && tmInteraction.Media is IMediaVoice)
                {
                    mediaVoice = tmInteraction.Media as IMediaVoice;
                }

                // SIP cluster calls ask T-Server over the interaction's own channel; every other
                // case, including an unknown interaction or non-voice media, goes to Stat Server
                // with the switch name and the agent's tenant credentials.
                if (mediaVoice != null && mediaVoice.IsSIPCluster)
                    person = GetAgentAssociatedWithDnNumberForSipCluster(dnNumber, mediaVoice);
                else
                    person = statServerService.GetAgentFromDN(dnNumber, switchName, agent.Tenant.Name, agent.Tenant.Password);

                if (person != null)
                {
                    // A null result is not cached, so the next evaluation for the same key queries
                    // again.
                    lock (((ICollection)dnAgentByInteraction).SyncRoot)
                    {
                        dnAgentByInteraction[key] = person;
                    }
                }

                if (log.IsDebugEnabled)
                {
                    string who = "Nobody";
                    if (person != null) who = string.Format("{0}/{1}[UserName/Dbid]", person.UserName, person.DBID);
                    log.DebugFormat("[Party] GetAgentAssociatedWithDnNumber returns '{0}' [{1}/{2}/{3}]", who, id, dnNumber, switchName);
                }

                return person;
            }
            catch (Exception ex)
            {
                log.Error("GetAgentAssociatedWithDnNumber interactionId:'"
                    + id
                    + " swtichName:'"
                    + switchName
                    + "' dn:'"
                    + dnNumber
                    +"' key:'"
                    + key
                    + "' Person:"
                    + person
                    + "', Exception",
                    ex);
            }
            return null;
        }

        /// <summary>
        /// Retrieve an Person from SIP Cluster DN using RequestQueryAddress 
        /// </summary>
        /// <param name="DN">a DN number</param>
        /// <returns>Person or null</returns>
        public CfgPerson GetAgentAssociatedWithDnNumberForSipCluster(string DN,IMediaVoice mediaVoice)
        {
            // Wrapper for callers that do not need presence: a null media yields null, otherwise
            // the media's channel is used and the presence value is discarded.
            if (mediaVoice == null)
                return null;
            LoginPresence presence;
            return GetAgentAssociatedWithDnNumberForSipCluster(DN, mediaVoice.Channel,out presence);
        }


        /// <summary>
        /// Sends a synchronous RequestQueryAddress for the DN, asking for agent status. EventError
        /// yields null; EventAddressInfo or EventRegistered carrying an AgentID leads to a person
        /// lookup by employee id in the working tenant, with presence Present. A missing AgentID
        /// gives NotPresent and null, and any other response type leaves presence Undefined and
        /// returns null.
        /// </summary>
        public CfgPerson GetAgentAssociatedWithDnNumberForSipCluster(string DN, IClientChannel channel,
            out LoginPresence presence)
        {
            presence = LoginPresence.Undefined;
            CfgPersonQuery query = null;
            // Without an open channel no request is sent, and presence stays Undefined so callers
            // can tell "not asked" from "nobody logged on".
            if (channel == null || channel.State != ChannelState.Opened)
                return null;
            var tmRequest = RequestQueryAddress.Create();
            tmRequest.ThisDN = DN;
            tmRequest.AddressType = AddressType.DN;
            tmRequest.AddressInfoType = AddressInfoType.AgentStatus;
            log.DebugFormat("[Cluster]RequestQueryAddress issued:\n{0}", tmRequest.ToString());
            var rst = channel.Protocol.Request(tmRequest);
            if (rst is EventError)
            {
                log.DebugFormat("[Cluster]RequestQueryAddress Failed:\n", rst.ToString());
                return null;
            }
            
            if (rst is EventAddressInfo)
            {
                EventAddressInfo evt = rst as EventAddressInfo;
                log.DebugFormat("[Cluster]EventAddressInfo provided:\n", rst.ToString());
                if (evt.AgentID == null)
                {
                    log.DebugFormat("[Cluster]EventAddressInfo No agent found logged on DN:", DN);
                    presence = LoginPresence.NotPresent;
                    return null;
                }

                query = new CfgPersonQuery();
                // The T-Server agent id is matched against the person's EmployeeId, scoped to the
                // working tenant.
                query.EmployeeId = evt.AgentID;
                query.TenantDbid = configurationService.WorkingTenant;
                presence = LoginPresence.Present;
            }
            else if (rst is EventRegistered)
            {
                EventRegistered evt = rst as EventRegistered;
                log.DebugFormat("[Cluster]EventAddressInfo provided As EventRegistered:\n", rst.ToString());
                if (evt.AgentID == null)
                {
                    log.DebugFormat("[Cluster]EventAddressInfo No agent found logged on DN:", DN);
                    presence = LoginPresence.NotPresent;
                    return null;
                }

                query = new CfgPersonQuery();
                query.EmployeeId = evt.AgentID;
                query.TenantDbid = configurationService.WorkingTenant;
                presence = LoginPresence.Present;
            }



            // query is null here only when the response was neither EventAddressInfo nor
            // EventRegistered.
            if (query != null)
            {
                try
                {
                    return configurationService.RetrieveObject<CfgPerson>(query);
                }
                catch (ProtocolException pEx)
                {
                    log.WarnFormat("GetAgentAssociatedWithDnNumberForSipCluster: Connection Config Server Exception: {0}", pEx.Message);
                }
                catch (Exception ex)
                {
                    log.Error("GetAgentAssociatedWithDnNumberForSipCluster Exception", ex);
                }
            }
            return null;
        }

        #endregion
        /// <summary>
        /// Drops every DN cache entry whose key starts with the closed interaction's id, which is
        /// the leading part of each key built in EvaluteParty. Keys are copied to an array first
        /// because removing from a Dictionary while enumerating its Keys throws. Only the DN cache
        /// is pruned; switch and login caches are not tied to interactions.
        /// </summary>
        void interactionManager_InteractionClosed(object sender, Infrastructure.EventArgs<Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction> e)
        {
            string interactionKey = e.Value.InteractionId;

            try
            {
                lock (((ICollection)dnAgentByInteraction).SyncRoot)
                {
                    var keys = dnAgentByInteraction.Keys.ToArray();
                    foreach (string key in keys)
                    {
                        if (key.StartsWith(interactionKey))
                        {
                            if (dnAgentByInteraction.ContainsKey(key))
                                dnAgentByInteraction.Remove(key);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("interactionManager_InteractionClosed interactionId:'"
                    + interactionKey
                    + "', Exception",
                    ex);
            }
        }
    }
}
