/*
 * Works out which configured agent, if any, stands behind a voice call party. The first
 * EvaluteParty overload picks the switch to search, and prefers the party's own location when it
 * differs from the media's switch. The second overload takes the first non-empty party translation
 * and, if it matches the configured expression, looks the agent up either by agent login
 * (UserData) or by DN. Login lookups go to Config Server and, once the login exists, are cached by
 * switch and login. DN lookups go to Stat Server, or on a SIP cluster straight to the SIP server;
 * found agents are cached per interaction until the interaction manager reports it closed. When
 * CoreOptions.Default.EvaluateRealPartyForAgent is off, each EvaluteParty overload answers
 * Forbidden once its input checks pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Torravan.Desktop.Modules.Core.SDK.StatServers;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Voice.DisasterRecovery;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core;
using Torravan.Enterprise.Model.Channel;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Queries;

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
  internal class EvaluateVoiceParty2 : IEvaluateVoiceParty2
  {
    private readonly IAgent agent;
    private readonly IStatServerService statServerService;
    private readonly IConfigurationService configurationService;
    private readonly IInteractionManager interactionManager;
    private ILogger log;
    /// <summary>
    /// Order in which party translations are tried. Only the first one that yields a non-empty
    /// string is ever evaluated, so moving an entry changes which identity wins.
    /// </summary>
    private static PartyTranslationType[] partyTranslate = new PartyTranslationType[] { PartyTranslationType.UserData, PartyTranslationType.ExtensionValue, PartyTranslationType.UserProperties };

    /// <summary>
    /// Cache of login lookups, keyed by the switch DBID text followed by the login code. Entries
    /// hold both Agent and NoBody results. Nothing in this class removes them, so they last as long
    /// as the instance.
    /// </summary>
    Dictionary<string,ResultPerson> agentBySwitchAgentLogin;
    /// <summary>
    /// Cache of DN lookups, keyed by interaction id, '_', ESDK id and DN. Only Agent results are
    /// stored, and entries are purged when their interaction closes. Every access takes the
    /// dictionary's SyncRoot lock.
    /// </summary>
    Dictionary<string,ResultPerson> dnAgentByInteraction;

    public EvaluateVoiceParty2(IAgent agent, IStatServerService statServerService, IConfigurationService configurationService, IInteractionManager interactionManager, ILogger  log)
    {
      this.agent = agent;
      this.statServerService = statServerService;
      this.configurationService = configurationService;
      this.interactionManager = interactionManager;
      this.log = log.CreateChildLogger("EvaluateVoiceParty2");
      agentBySwitchAgentLogin = new Dictionary<string, ResultPerson>();
      dnAgentByInteraction = new Dictionary<string, ResultPerson>();
      this.switchNameToDbid = new Dictionary<string, int>();
      // This subscription is what empties dnAgentByInteraction for each closed interaction;
      // without it the DN cache would only grow.
      interactionManager.InteractionClosed += interactionManager_InteractionClosed;
    }


    /// <summary>
    /// Entry point when a voice media is available. A null or unidentified party, or a missing
    /// media, gives NoEvaluation. If the party's Context.Location names another switch, that switch
    /// and its DBID replace the media's. For example, with the media on "SW_A", location "SW_B", a
    /// cache miss and GetSwitchDbid returning 205, the pair "SW_B"/205 is cached and used. A
    /// location that cannot be resolved (DBID 0) gives NoEvaluation rather than falling back to the
    /// media's switch.
    /// </summary>
    public ResultPerson EvaluteParty(IParty party, string interactionId, string EsdkInteractionId, IMediaVoice mediaVoice)
    {
      var result = new ResultPerson { Type = ResultPersonType.NoBody };

      if (party == null || party.IsIdentified == false)
      {
        result.Type = ResultPersonType.NoEvaluation;
        return result;
      }

      if (mediaVoice == null)
      {
        result.Type = ResultPersonType.NoEvaluation;
        return result;
      }



      if (CoreOptions.Default.EvaluateRealPartyForAgent)
      {

        string switchName = mediaVoice.SwitchName;
        int switchDbid = mediaVoice.SwitchDbid;

        string partySwitchName = "";
        if ( party.Context != null )
        {
          partySwitchName = party.Context.Location;
        }
        // An empty location, or one equal to the media's switch, keeps the media's switch name and
        // DBID.
        if ( !string.IsNullOrEmpty(partySwitchName) && partySwitchName != switchName )
        {
          if (switchNameToDbid.ContainsKey(partySwitchName))
          {
            switchName = partySwitchName;
            switchDbid = switchNameToDbid[partySwitchName];
          }
          else
          {
            var new_switchDbid = GetSwitchDbid(partySwitchName);
            if (new_switchDbid != 0)
            {
              // Only successful resolutions are cached, so an unknown switch name is queried again
              // on every call.
              switchNameToDbid[partySwitchName] = new_switchDbid;
              switchName = partySwitchName;
              switchDbid = new_switchDbid;
            }
            else
            {
              result.Type = ResultPersonType.NoEvaluation;
              return result;
            }
          }
        }
        
        return EvaluteParty(party, interactionId, EsdkInteractionId, switchName, switchDbid);
      }

      result.Type = ResultPersonType.Forbidden;
      return result;
    }

    /// <summary>
    /// Evaluate Party.
    /// </summary>
    /// <param name="party">Connected party</param>
    /// <param name="switchName">Switch name. Can be IMedia.SwitchName or Party.Location</param>
    /// <param name="switchDbid">Switch dbid.</param>
    public ResultPerson EvaluteParty(IParty party, string interactionId, string EsdkInteractionId, string switchName, int switchDbid)
    {
      // The first translation that returns a non-empty string decides the outcome. If it matches
      // EvaluateRealPartyForAgentExpression, UserData goes to a login lookup on switchDbid, and
      // ExtensionValue or UserProperties go to a DN lookup on switchName. If it does not match,
      // the answer is Forbidden and later translations are not tried. When every translation is
      // empty, or the option is off, the result is also Forbidden.
      var result = new ResultPerson { Type = ResultPersonType.NoBody };

      if (party == null || party.IsIdentified == false)
      {
        result.Type = ResultPersonType.NoEvaluation;
        return result;
      }

      if (CoreOptions.Default.EvaluateRealPartyForAgent)
      {
        var partyName = "";
        foreach (var translate in partyTranslate)
        {
          try
          {
            partyName = party.Translate(translate);
            if (!string.IsNullOrEmpty(partyName))
            {
              var match = System.Text.RegularExpressions.Regex.Match(partyName, CoreOptions.Default.EvaluateRealPartyForAgentExpression);
              if (match.Success)
              {
                switch (translate)
                {
                  case PartyTranslationType.UserData:
                    return GetAgentAssociatedWithAgentLoginId(partyName, switchDbid);
                  case PartyTranslationType.ExtensionValue:
                  case PartyTranslationType.UserProperties:
                    // The cache id joins interactionId, '_' and EsdkInteractionId; interactionId
                    // is also passed alone so the DN lookup can find the interaction's media. For
                    // example, "0001", "E7" and DN "5001" give the key "0001_E75001".
                    return GetAgentAssociatedWithDnNumber(interactionId + '_' + EsdkInteractionId, partyName, switchName, interactionId);
                }
              }

              result.Type = ResultPersonType.Forbidden;
              return result;
            }
          }
          catch (Exception e)
          {
            // An exception from Translate or from a lookup ends the loop with NoBody, unlike the
            // Forbidden answer given for a non-matching name.
            log.Error("EvaluteParty PartyTranslationType:'"+ translate.ToString() +"' Party:'"+ party.Name +"'InteractionId:'"+ interactionId + "\"+"+ EsdkInteractionId + " Exception", e);

            result.Type = ResultPersonType.NoBody;
            return result;

          }
        }
      }

      result.Type = ResultPersonType.Forbidden;
      return result;
    }
    /// <summary>
    /// Variant for a plain name with no IParty. A name matching the expression always goes to the
    /// DN lookup, never the login lookup; anything else, or the option being off, gives Forbidden.
    /// </summary>
    public ResultPerson EvaluteParty(string name, string interactionId, string EsdkInteractionId, string switchName)
    {
      if (CoreOptions.Default.EvaluateRealPartyForAgent)
      {
        var match = System.Text.RegularExpressions.Regex.Match(name, CoreOptions.Default.EvaluateRealPartyForAgentExpression);
        if (match.Success)
        {
          return GetAgentAssociatedWithDnNumber(interactionId + '_' + EsdkInteractionId, name, switchName, interactionId);
        }
      }

      return new ResultPerson { Type = ResultPersonType.Forbidden };
    }

    /// <summary>
    /// Maps switch names to DBIDs for party locations that differ from the media's switch. It is
    /// filled only by the first EvaluteParty overload.
    /// </summary>
    Dictionary<string, int> switchNameToDbid;

    /// <summary>
    /// Looks the switch up by name in Config Server and returns its DBID. A result of 0 means not
    /// found or a failed query, and callers treat 0 as unresolved.
    /// </summary>
    private int GetSwitchDbid(string switchName)
    {
      try
      {
        var cfgSwitchQuery = new CfgSwitchQuery();
        cfgSwitchQuery.Name = switchName;

        var switchDbid = configurationService.RetrieveObject<CfgSwitch>(cfgSwitchQuery);
        if (switchDbid != null)
        {
          return switchDbid.DBID;
        }
      }
      catch (ProtocolException pException)
      {
        log.WarnFormat("GetSwitchDbid: Connection Config Server Exception: {0}", pException.Message);
      }
      catch (Exception e)
      {
        log.Error("GetSwitchDbid swtichName'"+ switchName +"' ,Exception", e);
      }
      return 0;
    }

    /// <summary>
    /// Resolves an agent login code on a switch to the person using it, through two Config Server
    /// queries: first the CfgAgentLogin by code and switch, then the CfgPerson holding that login.
    /// For example, switch 101 and login "5001" use the key "1015001". A login that exists but has
    /// no person is cached as NoBody. A missing login or a failed query returns an uncached NoBody,
    /// so the lookup is retried next time.
    /// </summary>
    private ResultPerson GetAgentAssociatedWithAgentLoginId(string agentLoginId, int switchDbid)
    {
      try
      {
        var key = switchDbid.ToString() + "" + agentLoginId ;
        if (agentBySwitchAgentLogin.ContainsKey(key))
        {
          return agentBySwitchAgentLogin[key];
        }


        CfgAgentLogin cfgAgentLogin = null;
        try
        {
          var cfgAgentLoginQuery = new CfgAgentLoginQuery();
          cfgAgentLoginQuery.LoginCode = agentLoginId;
          cfgAgentLoginQuery.SwitchDbid = switchDbid;

          cfgAgentLogin = configurationService.RetrieveObject<CfgAgentLogin>(cfgAgentLoginQuery);
        }
        catch (ProtocolException pException)
        {
          // A failed login query leaves cfgAgentLogin null, which falls through to the uncached
          // NoBody at the end.
          log.WarnFormat("GetAgentAssociatedWithAgentLoginId:(CfgAgentLogin) Connection Config Server Exception: {0}", pException.Message);
        }

        if (cfgAgentLogin != null)
        {
          try
          {
            var personQuery = new CfgPersonQuery();
            personQuery.LoginDbid = cfgAgentLogin.DBID;
            personQuery.SwitchDbid = switchDbid;

            var person = configurationService.RetrieveObject<CfgPerson>(personQuery);

            var result = new ResultPerson();
            result.Type =  ResultPersonType.NoBody;

            if (person != null)
            {
              result.Type = ResultPersonType.Agent;
              result.CfgPerson = person;
            }

            agentBySwitchAgentLogin[key] = result;

            return result;
          }
          catch (ProtocolException pException)
          {
            log.WarnFormat("GetAgentAssociatedWithAgentLoginId:(CfgPerson) Connection Config Server Exception: {0}", pException.Message);
          }
        }
      }
      catch (Exception e)
      {
        log.Error("GetAgentAssociatedWithAgentLoginId swtichDbid:'"+ switchDbid +"' agentLoginId:'"+ agentLoginId +"' ,Exception", e);
      }

      return new ResultPerson { Type = ResultPersonType.NoBody };
    }


    /// <summary>
    /// Resolves a DN to the agent logged on it. id plus dnNumber forms the cache key, and
    /// interactionId is used only to find the interaction's voice media. Media on a SIP cluster is
    /// queried through its SIP server channel; otherwise Stat Server is asked, using the switch
    /// name and the agent's tenant credentials. Only found agents are cached, so a NoBody answer is
    /// recomputed on the next call. Any exception returns null instead of a ResultPerson.
    /// </summary>
    private ResultPerson GetAgentAssociatedWithDnNumber(string id, string dnNumber, string switchName, string interactionId)
    {
      var interaction = interactionManager.GetInteractionById(interactionId);

      var result = new ResultPerson();

      result.Type = ResultPersonType.NoBody;
      CfgPerson person;

      IMediaVoice media = null;
      var key = id + dnNumber ;

      try
      {
        // The close handler takes the same SyncRoot lock, so these cache reads and writes cannot
        // interleave with its purge. The lock is not held during the lookup itself.
        lock (((ICollection)dnAgentByInteraction).SyncRoot)
        {
          if (dnAgentByInteraction.ContainsKey(key))
          {
            return dnAgentByInteraction[key];
          }
        }

        if (interaction != null && interaction.Media is IMediaVoice)
        {
          media = (interaction.Media as IMediaVoice);
        }

        // With no interaction, or with non-voice media, media stays null and the Stat Server path
        // is used.
        if (media != null && media.IsSIPCluster)
        {
          person = GetAgentAssociatedWithDnNumberForSipCluster(dnNumber, media);
        }
        else
        {
          person = statServerService.GetAgentFromDN(dnNumber, switchName, agent.Tenant.Name, agent.Tenant.Password);
        }

        if (person != null)
        {
          result.CfgPerson = person;
          result.Type = ResultPersonType.Agent;
          lock (((ICollection)dnAgentByInteraction).SyncRoot)
          {
            dnAgentByInteraction[key] = result;
          }
        }

        if (log.IsDebugEnabled)
        {
          var userName = "Nobody";
          if (result.CfgPerson != null)
          {
            userName = String.Format("{0}/{1}[UserName/Dbid]", result.CfgPerson.UserName, result.CfgPerson.DBID);
          }
          log.DebugFormat("[Party] GetAgentAssociatedWithDnNumber returns '{0}' [{1}/{2}/{3}] Type:{4}", userName, id, dnNumber, switchName, result.Type);
        }

        return result;
      }
      catch (Exception e)
      {
        log.Error("GetAgentAssociatedWithDnNumber interactionId:'"+ id +" swtichName:'"+ switchName +"' dn:'"+ dnNumber + "' key:'"+key+"' Person:" + result + "', Exception", e);
      }
      return null;
    }

    /// <summary>
    /// Search Person based on Addr provided by server associated to the media - adapted for SIP server cluster
    /// </summary>
    public CfgPerson GetAgentAssociatedWithDnNumberForSipCluster(string DN, IMediaVoice mediaVoice)
    {
      // Without a media there is no channel to ask, so the result is null. Otherwise the presence
      // value is discarded and only the person is returned.
      if (mediaVoice == null)
      {
        return null;
      }

      LoginPresence presence;

      return GetAgentAssociatedWithDnNumberForSipCluster(DN, mediaVoice.Channel, out presence);
    }

    /// <summary>
    /// Search Person based on Addr provided by server  - adapted for SIP server cluster
    /// </summary>
    public CfgPerson GetAgentAssociatedWithDnNumberForSipCluster(string DN, IClientChannel channel, out LoginPresence presence)
    {
      // Asks the SIP server which agent is on the DN, through a synchronous RequestQueryAddress
      // for AgentStatus info. presence stays Undefined when the channel is not open, the server
      // replies EventError, or another event type comes back. It becomes NotPresent when the reply
      // has no AgentID, and Present once an AgentID is found, even if the later person lookup
      // returns nothing or fails.
      presence = LoginPresence.Undefined;
      CfgPersonQuery query = null;
      if (channel == null || channel.State != ChannelState.Opened)
      {
        return null;
      }

      var msg = RequestQueryAddress.Create();
      msg.ThisDN = DN;
      msg.AddressType = AddressType.DN;
      msg.AddressInfoType = AddressInfoType.AgentStatus;

      log.DebugFormat("[Cluster]RequestQueryAddress issued:\n{0}", msg.ToString());

      var result = channel.Protocol.Request(msg);

      if (result is EventError)
      {
        log.DebugFormat("[Cluster]RequestQueryAddress Failed:\n", result.ToString());
        return null;
      }

      // EventAddressInfo and EventRegistered are handled the same way: the AgentID is matched
      // against a person's EmployeeId within the configuration service's working tenant.
      if (result is EventAddressInfo)
      {
        var addressInfo = result as EventAddressInfo;

        log.DebugFormat("[Cluster]EventAddressInfo provided:\n", result.ToString());

        if (addressInfo.AgentID == null)
        {
          log.DebugFormat("[Cluster]EventAddressInfo No agent found logged on DN:", DN);
          presence = LoginPresence.NotPresent;
          return null;
        }

        query = new CfgPersonQuery();
        query.EmployeeId = addressInfo.AgentID;
        query.TenantDbid = configurationService.WorkingTenant;
        presence = LoginPresence.Present;
      }
      else if (result is EventRegistered)
      {
        var reg = result as EventRegistered;

        log.DebugFormat("[Cluster]EventAddressInfo provided As EventRegistered:\n", result.ToString());

        if (reg.AgentID == null)
        {
          log.DebugFormat("[Cluster]EventAddressInfo No agent found logged on DN:", DN);
          presence = LoginPresence.NotPresent;
          return null;
        }

        query = new CfgPersonQuery();
        query.EmployeeId = reg.AgentID;
        query.TenantDbid = configurationService.WorkingTenant;
        presence = LoginPresence.Present;
      }


      // query is still null here when the reply was neither of the two handled event types, and
      // that case yields null.
      if (query != null)
      {
        try
        {
          return configurationService.RetrieveObject<CfgPerson>(query);
        }
        catch (ProtocolException pException)
        {
          log.WarnFormat("GetAgentAssociatedWithDnNumberForSipCluster: Connection Config Server Exception: {0}", pException.Message);
        }
        catch (Exception e)
        {
          log.Error("GetAgentAssociatedWithDnNumberForSipCluster Exception", e);
        }
      }
      return null;
    }

    void interactionManager_InteractionClosed(object sender, EventArgs<Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction> e)
    {
      // Removes every DN cache entry whose key starts with the closed interaction's id. The keys
      // are copied to an array first so the dictionary can be changed while iterating.
      var interactionId = e.Value.InteractionId;
      try
      {
        lock (((ICollection)dnAgentByInteraction).SyncRoot)
        {
          var keys = dnAgentByInteraction.Keys.ToArray();

          foreach (var key in keys)
          {
            if (key.StartsWith(interactionId))
            {
              if (dnAgentByInteraction.ContainsKey(key))
              {
                dnAgentByInteraction.Remove(key);
              }
            }
          }

        }
      }
      catch (Exception exception)
      {
        log.Error("interactionManager_InteractionClosed interactionId:'"+ interactionId +"', Exception", exception);
      }
    }
  }
}
