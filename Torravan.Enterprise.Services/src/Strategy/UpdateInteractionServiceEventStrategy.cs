/*
 * Handles voice switch events that arrive in a request envelope. For each event it finds or builds
 * the interaction the event belongs to, then keeps the voice service's stored interactions, the
 * PST service and subscribers up to date. Evaluate first picks the TServer channel whose endpoint
 * matches the message and the device list for that channel. It then branches on the numeric
 * message id to choose a primary interaction, an optional target interaction and a payload context
 * with its state and reason. Two instance flags, possibleAllowed and m_EventAllowed, are reset on
 * each call and decide whether PST is updated and whether a state envelope is published. When
 * message id 68 marks a transfer, the older interaction is driven to Completed, given a synthetic
 * released event and may be published with a corrected payload history.
 */
namespace Torravan.Enterprise.Services.Strategy
{
  // Service Event strategy implementation
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.Linq;
  using Torravan.Platform.Commons.Collections;
  using Torravan.Platform.Commons.Logging;
  using Torravan.Platform.Commons.Protocols;
  using Torravan.Enterprise.Core;
  using Torravan.Enterprise.Core.Commons;
  using Torravan.Enterprise.Core.Envelope;
  using Torravan.Enterprise.Interaction;
  using Torravan.Enterprise.Model.Channel;
  using Torravan.Enterprise.Model.ComponentModel;
  using Torravan.Enterprise.Model.ServiceModel;
  using Torravan.Enterprise.Model.Device;
  using Torravan.Enterprise.Model.Envelope;
  using Torravan.Enterprise.Model.Interaction;
  using Torravan.Enterprise.Commons;
  using Torravan.Enterprise.Framework.Attributes;
  using Torravan.Enterprise.Model.Strategy;
  using Torravan.Enterprise.Services.Commons;
  using Torravan.Platform.Voice.Protocols;
  using Torravan.Platform.Voice.Protocols.TServer;
  using Torravan.Platform.Voice.Protocols.TServer.Events;

  /// <summary>
  /// Strategy object that keeps its settings in fields and does all its work in Evaluate. It is
  /// marked serializable, and the fields flagged NonSerialized (the logger and the PST service) are
  /// not serialized, so they come back null after deserialization.
  /// </summary>
  [Serializable]
  [EnterpriseStrategy("UpdateInteraction")]
  [EnterpriseCategory("G3")]
  [EnterpriseCategory("Switch")]
  public class UpdateInteractionServiceEventStrategy : IStrategy, IShallowCopy<IStrategy>, IDeepCopy<IStrategy>
  {
    /// <summary>
    /// Set only by the constructors and never changed, so Name stays fixed for log messages and for
    /// copies.
    /// </summary>
    private readonly string m_name;
    
    private string m_description;
    
    /// <summary>
    /// Exposed through ExitOnError and carried into copies; Evaluate itself never reads it.
    /// </summary>
    private bool m_ExitOnError;

    /// <summary>
    /// Property keys looked up on the incoming message through Helper. The role properties
    /// (ThisDNRole, ThirdPartyDNRole, OtherDNRole) are read with literal keys instead.
    /// </summary>
    private const string kConnId = "ConnID";
    private const string kTransferConnID = "TransferConnID";
    private const string kPreviousConnID = "PreviousConnID";
    private const string kThisDN = "ThisDN";
    private const string kThirdPartyDN = "ThirdPartyDN";
    private const string kCallState = "CallState";
    private const string kMediaType = "MediaType";
    private const string kOtherDN = "OtherDN";
    private const string kCallType = "CallType";
	
    /// <summary>
    /// Null after deserialization and in any DeepCopy, because the private constructor never
    /// assigns it. Every use in Evaluate is guarded by a null check.
    /// </summary>
    [NonSerialized]
    private ILogger m_log;

    /// <summary>
    /// Reported as TargetStrategy. Only the private copy constructor can set it to anything other
    /// than ServiceEvent.
    /// </summary>
    private StrategyType m_type = StrategyType.ServiceEvent;
    private bool m_Enabled = true;
    /// <summary>
    /// Overwritten by every Evaluate call that gets past the envelope check: cleared at the start,
    /// then set per message id. It gates every Publish call, and its last value is what
    /// EventAllowed reports and what DeepCopy passes on.
    /// </summary>
    private bool m_EventAllowed = true;
    private bool m_Spawn;
	/// <summary>
	/// Reset together with m_EventAllowed on each Evaluate. When true, the primary copy and a
	/// distinct target interaction get UpdatePST, and that target is also saved. DeepCopy does not
	/// pass it on, and each Evaluate resets it before use.
	/// </summary>
	private bool possibleAllowed=false;

    /// <summary>
    /// Defaults ExitOnError to true and, through the next overload, the PST service to null.
    /// </summary>
    public UpdateInteractionServiceEventStrategy(string name, string description)
      : this(name, description, true)
    {
    }
    
    /// <summary>
    /// Leaves the PST service null, so the UpdatePST calls in Evaluate then receive null.
    /// </summary>
    public UpdateInteractionServiceEventStrategy(string name, string description, bool ExitOnError)
      : this(name, description, ExitOnError, null)
    {
    }

    /// <summary>
    /// Passed to StrategyHelper.UpdatePST whenever possibleAllowed holds. Because it is not
    /// serialized, it is null after deserialization.
    /// </summary>
    [NonSerialized]
    private IPSTService m_pstService = null;
    
    /// <summary>
    /// All public constructors end here, and this is where the logger is taken from
    /// ELogger.esdkLog.
    /// </summary>
    public UpdateInteractionServiceEventStrategy(string name, string description, bool ExitOnError, IPSTService pstService)
    {
      m_name = name;
      m_description = description;
      m_ExitOnError = ExitOnError;
      m_log = ELogger.esdkLog;
      m_pstService = pstService;
    }

    /// <summary>
    /// Used by DeepCopy to rebuild an instance with every setting, including the current
    /// EventAllowed value and strategy type. Unlike the public path, it leaves m_log null.
    /// </summary>
    private UpdateInteractionServiceEventStrategy(string name, string description, bool exitOnError, bool eventAllowed, StrategyType type, bool enabled, bool spawn, IPSTService pstService)
    {
      m_name = name;
      m_description = description;
      m_ExitOnError = exitOnError;
      m_EventAllowed = eventAllowed;
      m_type = type;
      m_Enabled = enabled;
      m_Spawn = spawn;
      m_pstService = pstService;

    }
    
    public string Name
    {
      get
      {
        return m_name;
      }
    }
    
    public string Description
    {
      get
      {
        return m_description;
      }
      set
      {
        m_description = value;
      }
    }
    
    public bool ExitOnError
    {
      get
      {
        return m_ExitOnError;
      }
    }

    /// <summary>
    /// Settable at run time, but Evaluate does not check it.
    /// </summary>
    public bool Enabled
    {
      get
      {
        return m_Enabled;
      }
      set
      {
        m_Enabled = value;
      }
    }

    /// <summary>
    /// Reflects the outcome of the most recent Evaluate rather than a fixed setting; see
    /// m_EventAllowed.
    /// </summary>
    public bool EventAllowed
    {
      get
      {
        return m_EventAllowed;
      }
    }
    
    public StrategyType TargetStrategy
    {
      get
      {
        return m_type;
      }
    }

    public bool Spawn
    {
      get
      {
        return m_Spawn;
      }
      set
      {
        m_Spawn = value;
      }
    }

    /// <summary>
    /// Always reports an undefined state; this strategy keeps no state machine of its own.
    /// </summary>
    public StrategyStateType State
    {
      get { return StrategyStateType.STRATEGY_STATE_UNDEFINED; }
    }

    /// <summary>
    /// Always None for this strategy.
    /// </summary>
    public ReasonTypes Reasons
    {
      get { return ReasonTypes.None; }
    }

    // Evalute rule and execute method sequence
    public bool Evaluate<D, T>(D data, T item)
    {
      // Evaluate returns false only for message ids 101 and 102. Every other path returns true,
      // including a missing envelope, missing DNs and an event with no matching interaction.
      // primaryInteraction is declared at the top so the publishing code after the switch can test
      // it.
      IInteraction primaryInteraction = null;

      // Step 1 - Identify the Input Parameter message
      var envelope = data as IEnvelope<IRequest>;

      // This strategy only supports service event envelope
      if (null == envelope)
      {
        if (null != m_log)
        {
          m_log.Error(string.Format(CultureInfo.InvariantCulture, "Voice strategy '{0}' Envelope is not defined !",
            Name));
        }
        // A non-envelope input is logged and reported as true, and the flag fields keep whatever
        // the previous call set.
        return true;
      }

      // The envelope is known to be present here.
      IMessage msg = envelope.Header.CurrentContext.msg;
	  
      // Both flags start false for this event, and each message-id case decides whether to raise
      // them. A path that sets neither, such as a non-voice item or a null message, publishes
      // nothing and skips PST.
      m_EventAllowed=false;
	  possibleAllowed=false;

      // An item that is not an IVoiceService, or not also an IEnterpriseServiceProvider, falls
      // through to return true; nothing changes except the flag reset above.
      IVoiceService voiceService = item as IVoiceService;

      // This strategy only supports the interaction service
      if (voiceService != null)
      {
        // Each read may yield null when the message lacks the property. The later concatenations
        // such as connId + thisDN treat null as an empty string: for example, a null connId with
        // thisDN 5001 gives 5001.
        var connId = Helper.GetPropertyAsString(kConnId, msg);
        var transferId = Helper.GetPropertyAsString(kTransferConnID, msg);
        var previousId = Helper.GetPropertyAsString(kPreviousConnID, msg);
        var thisDN = Helper.GetPropertyAsString(kThisDN, msg);
	    var thirdPartyDN = Helper.GetPropertyAsString(kThirdPartyDN, msg);
        
        // targetId keys the header built for the primary interaction. targetInteraction is a
        // second interaction that may be saved, PST-updated or, for transfers, completed after the
        // primary has been handled.
        string targetId = null;
        IInteraction targetInteraction = null;
        IInteraction[] interactions = null;
        // Set only within message id 68, when the connection id differs from the previous one. It
        // is the only trigger for completing the older interaction at the end.
        bool transferType = false;

        var serviceProvider = voiceService as IEnterpriseServiceProvider;

        if (serviceProvider != null)
        {
          {
            // These stay null unless a case assigns them. The code after the switch runs with
            // primaryContext, devices and clientChannel possibly null.
            IPayLoadContext primaryContext = null;
            IDevice[] devices = null;
            IInteraction copyPrimaryInteraction = null;
            IClientChannel clientChannel = null;

            if (msg != null)
            {
              if (m_log != null)
              {
                m_log.Debug(string.Format("Voice strategy '{0}' Processing msg [Name] {1} [EndPoint] {2}", Name,
                  msg.Name, msg.Endpoint != null ? msg.Endpoint.ToString() : "?"));
              }

              // Find Switch Name
              IClientChannel[] channels = null;

              // Both services are resolved by name from the provider. If either is missing,
              // channels, devices and clientChannel stay null and the DN check is skipped, but the
              // message-id switch still runs.
              var m_deviceService =
                serviceProvider.Resolve<IDeviceService>("deviceService");

              var channelService =
                serviceProvider.Resolve<IChannelService>("channelService");

              if (channelService != null && m_deviceService != null)
              {
                // List connected TServer channels
                channels =
                  channelService.ListChannels<TServerProtocol>().Where(c => (c.Name != null) && (c.Endpoint != null) &&
                                                                            (msg.Endpoint != null) &&
                                                                            c.Endpoint.Equals(msg.Endpoint.Uri)).
                    ToArray();

                // The tenant comes from the message's CustomerID property, with the literal
                // Resources as fallback.
                var tenant = (msg != null &&
                              msg["CustomerID"] != null)
                  ? (string)msg["CustomerID"]
                  : "Resources";

                //Necessary dn
                if (thisDN == null && thirdPartyDN == null)
                  return true;

                // With neither ThisDN nor ThirdPartyDN, the method has already returned true.
                // First picks the first channel on which the device service knows the DN,
                // preferring ThisDN over ThirdPartyDN. When no channel matches, First throws
                // InvalidOperationException and the handler below falls back.
                try
                {
                  clientChannel =
                    channels.Count() > 0
                      ? channels.First(
                        c => m_deviceService.GetDevice((thisDN != null) ? thisDN : thirdPartyDN, tenant, c.Name) != null)
                      : null;
                }
                catch (ArgumentNullException ex)
                {
                  //log
                  if (m_log != null)
                  {
                    m_log.Info(string.Format("Cannot retrieve channel from Event {0} [Exception] {1}",
                      msg.Name, ex.Message));
                  }

                  // Falls back to the first matched channel, or null when no channel matched the
                  // endpoint. channels is not null here because it was just built with ToArray.
                  clientChannel = channels == null || channels.Count() <= 0 ? null : channels[0];
                }
                catch (InvalidOperationException ex)
                {
                  //Device is not available on this channel, so this channel will be passed to createInteraction
                  //log
                  if (m_log != null)
                  {
                    m_log.Info(string.Format(
                      "Cannot identify channel from [Device] {0} [Tenant] {1} Event {2} [Exception] {3}",
                      (thisDN != null) ? thisDN : "?",
                      tenant, msg.Name, ex.Message));
                  }

                  // Same fallback as above: the device is not known on any matched channel, so the
                  // first endpoint match is used anyway and still drives ListDevices.
                  clientChannel = channels == null || channels.Count() <= 0 ? null : channels[0];
                }

                // A resolved channel narrows the device list to that channel's name. Without one,
                // every device the service lists is handed to CreateInteraction and the
                // Interaction constructors.
                if (null != clientChannel)
                {
                  devices = m_deviceService.ListDevices(clientChannel.Name);
                }
                else
                {
                  devices = m_deviceService.ListDevices();
                }
              }

              // Both are integer properties cast straight to enums. The call state and this DN's
              // own role steer the spawn decisions for message id 68 and the consult handling for
              // 65.
              var custState = (CallState)Helper.GetPropertyAsIntValue(kCallState, msg);
              var myRol = (DNRole)Helper.GetPropertyAsIntValue("ThisDNRole", msg);

              // Branches on the raw numeric message id. Each case sets primaryInteraction,
              // primaryContext, targetId and the two flags as it needs, while 101 and 102 leave
              // the method early.
              switch (msg.Id)
              {
                // Unlike the other cases, this one looks interactions up under PreviousConnID, so
                // it finds the interaction from before the new connection id. For example, connId
                // B with thisDN 5001 gives targetId B5001, while the lookup uses the previous id
                // A.
                case 68:
                  {
                    //Its a new spawn call ?
                    targetId = connId + thisDN;
                    if (previousId != null)
                      interactions = voiceService.GetInteractions(previousId);

                    // targetInteraction is the older interaction for this DN. When none exists,
                    // the event is treated as a plain update in the outer else branch.
                    targetInteraction = Utils.GetTargetInteraction(interactions, thisDN);

                    if (null != targetInteraction)
                    {
                      // The call state decides first: Conferenced means an inner spawn and
                      // Transferred means a spawn. Any other state defers to the third party's
                      // role, where TransferredBy means spawn and AddedBy or Observer means inner
                      // spawn. Every other combination leaves both false and reaches the warning
                      // branch.
                      bool _InSpawn = false;
                      bool _InnerSpawn = false;
                      switch (custState)
                      {
                        case CallState.Conferenced:
                          _InnerSpawn = true;
                          break;
                        case CallState.Transferred:
                          _InSpawn = true;
                          break;
                        default:
                          {
                            //Check for the other Party
                            var thirdPartyRole = (DNRole)Helper.GetPropertyAsIntValue("ThirdPartyDNRole", msg);

                            switch (thirdPartyRole)
                            {
                              case DNRole.RoleTransferredBy:
                                _InSpawn = true;
                                break;
                              case DNRole.RoleAddedBy:
                              case DNRole.RoleObserver:
                                _InnerSpawn = true;
                                break;
                            }
                          }
                          break;
                      }

                      if (_InnerSpawn)
                      {
                        // An inner spawn creates an interaction only when this DN is a conference
                        // member, destination or originator and the third party is observer,
                        // transferred-by or added-by. Otherwise primaryInteraction stays null and
                        // nothing is saved for it.
                        if (DNRole.RoleConferenceMember == myRol || DNRole.RoleDestination == myRol || DNRole.RoleOrigination == myRol ||
                            false /* no RoleRoutedBy role in this TServer library */)
                        {
                          var thirdPartyRole = (DNRole)Helper.GetPropertyAsIntValue("ThirdPartyDNRole", msg);

                          if (DNRole.RoleObserver == thirdPartyRole || DNRole.RoleTransferredBy == thirdPartyRole ||
                              DNRole.RoleAddedBy == thirdPartyRole)
                          {
                            //First Interaction                   
                            #region InnerSpawn

                            primaryInteraction = voiceService.CreateInteraction(targetInteraction, devices);
                            // The new interaction is derived from the older one with the current
                            // device list and is marked CHANGED with reason InnerSpawn.
                            primaryContext = new PayLoadContext(msg, ContextStateType.CONTEXT_STATE_CHANGED,
                              ReasonTypes.InnerSpawn);

                            // A changed connection id marks a transfer, so the older interaction
                            // is completed after the new one is handled. With no previous id, or
                            // the same one, it is left as it is.
                            if ((previousId != null) && (previousId != connId))
                            {
                              transferType = true;
                            }


                            #endregion
                          }
                        }
                      }
                      else if (_InSpawn)
                      {
                        #region Spawn

                        // For a spawn, this DN's role picks the path. Each matched role derives a
                        // new interaction from the older one, and among them only the destination
                        // role can set transferType.
                        if (DNRole.RoleDestination == myRol)
                        {
                          // A connection id that differs from the previous one means this
                          // destination is the second interaction of a transfer, so the old one
                          // will be completed. When the ids match, or connId is null, it is the
                          // first interaction and nothing is completed.
                          if ((connId != null) && !connId.Equals(previousId))
                          {
                            //Second Interaction 
                            primaryInteraction = voiceService.CreateInteraction(targetInteraction, devices);
                            primaryContext = new PayLoadContext(msg, ContextStateType.CONTEXT_STATE_CHANGED, ReasonTypes.Spawn);

                            transferType = true;
                          }
                          else
                          {
                            //First Interaction                   
                            primaryInteraction = voiceService.CreateInteraction(targetInteraction, devices);
                            primaryContext = new PayLoadContext(msg, ContextStateType.CONTEXT_STATE_CHANGED, ReasonTypes.Spawn);
                          }
                        }
                        else if (DNRole.RoleOrigination == myRol)
                        {
                          primaryInteraction = voiceService.CreateInteraction(targetInteraction, devices);
                          primaryContext = new PayLoadContext(msg, ContextStateType.CONTEXT_STATE_CHANGED,
                            ReasonTypes.Spawn);
                        }
                        else if (DNRole.RoleConferenceMember == myRol)
                        {
                          // A conference member on an agent-placed inbound interaction is always
                          // CHANGED. Otherwise the state is UPDATED unless the connection id has
                          // moved away from the previous one.
                          if (targetInteraction.Profile == ProfileType.IClientInboundAgentPlacing)
                          {
                            primaryInteraction = voiceService.CreateInteraction(targetInteraction, devices);
                            primaryContext = new PayLoadContext(msg, ContextStateType.CONTEXT_STATE_CHANGED,
                              ReasonTypes.Spawn);
                          }
                          else
                          {
                            //First Interaction candidate
                            var stateIC = ContextStateType.CONTEXT_STATE_UPDATED;
                            
                            // For example, previous id A with connId A keeps UPDATED, while connId
                            // B with previous id A gives CHANGED. No transfer is flagged here
                            // either way.
                            if (connId != null && !connId.Equals(previousId))
                              stateIC = ContextStateType.CONTEXT_STATE_CHANGED;

                            primaryInteraction = voiceService.CreateInteraction(targetInteraction, devices);
                            primaryContext = new PayLoadContext(msg, stateIC,
                              ReasonTypes.Spawn);

                          }


                        }
                        else if (false /* no RoleRoutedBy role in this TServer library */)
                        {
                          primaryInteraction = voiceService.CreateInteraction(targetInteraction, devices);
                          primaryContext = new PayLoadContext(msg, ContextStateType.CONTEXT_STATE_CHANGED,
                            ReasonTypes.Spawn);
                        }

                        #endregion
                      }
                      else
                      {
                        // Neither spawn kind matched, so the call state is logged as unexpected,
                        // yet an interaction is still derived as an inner spawn.
                        if (null != m_log)
                        {
                          m_log.Warn(string.Format(
                            CultureInfo.InvariantCulture,
                            "Voice strategy '{0}' Unexpected [Call State] {1} received on Message [Name] {2}",
                            Name,
                            custState.ToString(),
                            msg.Name));
                        }

                        primaryInteraction = voiceService.CreateInteraction(targetInteraction, devices);
                        primaryContext = new PayLoadContext(msg, ContextStateType.CONTEXT_STATE_CHANGED, ReasonTypes.InnerSpawn);

                        // Same transfer test as on the inner-spawn path.
                        if (previousId != null && previousId != connId)
                        {
                          transferType = true;
                        }

                        // This break leaves the whole message-id case before possibleAllowed and
                        // m_EventAllowed are raised. On this path the new interaction is saved but
                        // neither PST-updated nor published, while a flagged transfer still
                        // completes the older interaction.
                        break;
                      }
                    }
                    else
                    {
                      // No older interaction was found for this DN under the previous id. The same
                      // lookup is repeated, and its result is treated as an UPDATED event with
                      // reason Unknown.
                      primaryInteraction = Utils.GetTargetInteraction(interactions, thisDN);
                      primaryContext = new PayLoadContext(msg, ContextStateType.CONTEXT_STATE_UPDATED, ReasonTypes.Unknown);
                    }                    
					
					// PST updates follow only when an interaction was found or created, but
					// publishing is allowed either way. With a null primary, the state envelope
					// goes out through the else branch after the switch.
					possibleAllowed=primaryInteraction!=null;
                    m_EventAllowed = true;

                    break;
                  }
                case 69:
                  {
                    //Temporal Interaction
                    targetId = connId + thisDN;
                    // Here interactions are found under the current ConnID, not the previous one.
                    if (connId != null)
                      interactions = voiceService.GetInteractions(connId);
                    var ringingInteraction = Utils.GetTargetInteraction(interactions, thisDN);
                    if (null != ringingInteraction)
                    {
                      // Only inbound-style profiles are considered. Within them, an interaction is
                      // created only when the other party is a new party (or the role reads -1)
                      // and the third party is the one that added it; every other event leaves
                      // primaryInteraction null.
                      if (ringingInteraction.Profile == ProfileType.EnterpriseInbound ||
                          ringingInteraction.Profile == ProfileType.EnterpriseInboundExternal ||
                          ringingInteraction.Profile == ProfileType.EnterpriseInboundInternal ||
                          ringingInteraction.Profile == ProfileType.EnterpriseInboundConference ||
                          ringingInteraction.Profile == ProfileType.ICDInbound ||
                          ringingInteraction.Profile == ProfileType.IClientInboundAgentPlacing)
                      {
                        var otherRole = (DNRole)Helper.GetPropertyAsIntValue("OtherDNRole", msg);
                        var thirdPartyRole = (DNRole)Helper.GetPropertyAsIntValue("ThirdPartyDNRole", msg);

                        if (DNRole.RoleNewParty == otherRole || -1 == (int)otherRole)
                        {
                          if (DNRole.RoleAddedBy == thirdPartyRole)
                          {
                            var otherDN = Helper.GetPropertyAsString(kOtherDN, msg);

                            // When the third party and this DN are the same device the context is
                            // CHANGED, otherwise UPDATED; both carry reason Spawn.
                            if (thirdPartyDN != null && thirdPartyDN.Equals(thisDN))
                            {
                              primaryContext = new PayLoadContext(msg, ContextStateType.CONTEXT_STATE_CHANGED,
                                ReasonTypes.Spawn);
                            }
                            else
                            {
                              primaryContext = new PayLoadContext(msg, ContextStateType.CONTEXT_STATE_UPDATED,
                                ReasonTypes.Spawn);
                            }
                            primaryInteraction = voiceService.CreateInteraction(ringingInteraction, devices);
                          }
                        }
                        else if (false /* no RoleRoutedBy role */)
                        {
                          primaryContext = new PayLoadContext(msg, ContextStateType.CONTEXT_STATE_UPDATED,
                            ReasonTypes.Spawn);
                          primaryInteraction = voiceService.CreateInteraction(ringingInteraction, devices);
                        }
                      }
                    }
					// m_EventAllowed is raised even when no interaction was created, so an
					// unmatched event still reaches the later publish with a null context.
					possibleAllowed=primaryInteraction!=null;
                    m_EventAllowed = true;
                    break;
                  }
                case 70:
                  {
                    //Temporal Interaction
                    targetId = connId + thisDN;
                    if (connId != null)
                      interactions = voiceService.GetInteractions(connId);
                    // The found interaction is used directly rather than through
                    // CreateInteraction. Both flags follow whether one was found, so an unknown
                    // party produces no publish at all.
                    primaryInteraction = Utils.GetTargetInteraction(interactions, thisDN);
                    primaryContext = new PayLoadContext(msg, ContextStateType.CONTEXT_STATE_UPDATED, ReasonTypes.InnerSpawn);
                    possibleAllowed = primaryInteraction != null;
                    m_EventAllowed = primaryInteraction != null;
                    break;
                  }
                case 85:
                  {
                    // ThisDN is preferred. Only when it is absent is the third party DN used, both
                    // for targetId and for the lookup. A found interaction is re-created through
                    // CreateInteraction.
                    if (thisDN != null)
                    {
                      targetId = connId + thisDN;
                      if (connId != null)
                        interactions = voiceService.GetInteractions(connId);
                      var partyInteraction = Utils.GetTargetInteraction(interactions, thisDN);
                      if (partyInteraction != null)
                        primaryInteraction = voiceService.CreateInteraction(partyInteraction, devices);
                    }
                    else if (thirdPartyDN != null)
                    {
                      targetId = connId + thirdPartyDN;
                      if (connId != null)
                        interactions = voiceService.GetInteractions(connId);
                      // The lookup uses the third party DN on this branch.
                      var partyInteraction = Utils.GetTargetInteraction(interactions, thirdPartyDN);
                      if (partyInteraction != null)
                        primaryInteraction = voiceService.CreateInteraction(partyInteraction, devices);
                    }
                    // Party-change events are published when an interaction was found, but they
                    // never touch PST because possibleAllowed is forced false.
                    primaryContext = new PayLoadContext(msg, ContextStateType.CONTEXT_STATE_UPDATED, ReasonTypes.PartyChanged);
                    possibleAllowed = false;
                    m_EventAllowed = primaryInteraction != null;
                    break;
                  }
                // These ids do no lookup and leave m_EventAllowed false, so they produce no saves
                // or publishes before the method returns true.
                case 52:
                case 117:
                case 150:
                  {
                    possibleAllowed = false;
                    break;
                  }
                // The primary is the interaction for this DN under ConnID. targetInteraction comes
                // from the TransferConnID lookup when that id is present, otherwise from
                // StrategyHelper.SearchPrimaryInteraction starting at the primary.
                case 65:
                  {
                    //Temporal Interaction
                    targetId = connId + thisDN;
                    if (connId != null)
                      interactions = voiceService.GetInteractions(connId);
                    primaryInteraction = Utils.GetTargetInteraction(interactions, thisDN);
                    primaryContext = new PayLoadContext(msg, ContextStateType.CONTEXT_STATE_UPDATED, ReasonTypes.Unknown);

                    if (transferId != null)
                    {
                      targetInteraction =
                        Utils.GetTargetInteraction(voiceService.GetInteractions(transferId), thisDN);
                    }
                    else
                    {
                      targetInteraction = StrategyHelper.SearchPrimaryInteraction(voiceService, primaryInteraction);
                    }

                    if (primaryInteraction != null)
                    {

                      // Only a Transferred call state changes any interaction here. A Consult call
                      // type rebuilds the related interaction under the transfer connection; any
                      // other call type rebuilds the primary with another interaction's customer.
                      var callType = Helper.GetPropertyAsIntValue(kCallType, msg);
                      switch (callType)
                      {
                        case (int)CallType.Consult:
                          {
                            switch (custState)
                            {
                              case CallState.Transferred:
                                {
                                  // The raw property must be a ConnectionId object. Any other type
                                  // skips the rebuild and leaves targetInteraction as found above.
                                  if (msg[kTransferConnID] != null)
                                  {
                                    var transferConnId = msg[kTransferConnID] as ConnectionId;

                                    if (transferConnId != null)
                                    {
                                      interactions = voiceService.GetInteractions(transferConnId.ToString());

                                      // relatedInteraction is this DN's interaction on the
                                      // transfer connection. It becomes the base of the new
                                      // interaction, which then replaces targetInteraction.
                                      var relatedInteraction = Utils.GetTargetInteraction(interactions, thisDN);

                                      if (relatedInteraction != null)
                                      {
                                        // One PartyDescription is added per PartyTranslationType
                                        // value, holding the primary customer's translation for
                                        // it. With no customer, the list stays empty.
                                        var customerPartyDescriptions = new List<PartyDescription>();
                                        if (primaryInteraction.Customer != null)
                                        {
                                          foreach (var name in Enum.GetValues(typeof(PartyTranslationType)))
                                          {
                                            var ptt = (PartyTranslationType)name;
                                            var translatedName = primaryInteraction.Customer.Translate(ptt);
                                            customerPartyDescriptions.Add(new PartyDescription
                                            {
                                              Name = translatedName,
                                              Description = ptt
                                            });
                                          }
                                        }
                                        // The customer party's name prefers GCTI_SUB_OTHER_DN from
                                        // the Extensions collection, then the OtherDN property,
                                        // then a literal question mark.
                                        var kvs = msg["Extensions"] as KeyValueCollection;
                                        var otherDn = kvs != null && kvs["GCTI_SUB_OTHER_DN"] != null
                                                        ? (string)kvs["GCTI_SUB_OTHER_DN"]
                                                        : null;

                                        var otherDn2 = msg[kOtherDN] != null ? (string)msg[kOtherDN] : "?";

                                        // The new interaction copies relatedInteraction with the
                                        // current devices and a customer party flagged IVR and
                                        // Customer. When a customer exists, the party carries the
                                        // primary customer's monitoring flag, context and role.
                                        var newInteraction =
                                          new Enterprise.Interaction.Interaction(
                                            relatedInteraction, devices,
                                            new Enterprise.Interaction.Party(
                                              otherDn != null ? otherDn : otherDn2, null,
                                              PartyInfoType.IVR | PartyInfoType.Customer, true, null, false,
                                              primaryInteraction.Customer != null && primaryInteraction.Customer.IsMonitored,
                                              primaryInteraction.Customer != null ? primaryInteraction.Customer.Context : null,
                                              primaryInteraction.Customer != null ? primaryInteraction.Customer.Role : null,
                                              customerPartyDescriptions
                                            ));

                                        // It is saved at once. If its Id differs from the primary
                                        // copy's, it is PST-updated and saved again after the
                                        // primary has been handled.
                                        targetInteraction = newInteraction;
                                        // Changing state of interaction

                                        voiceService.SaveInteraction(newInteraction);
                                      }
                                    }
                                  }
                                  break;
                                }
                            }

                            break;
                          }
                        default:
                          {
                            switch (custState)
                            {
                              // Searches every stored interaction for one that lists ConnID among
                              // its related ids, compared case-insensitively, and whose owner's
                              // first device has the same name as the primary owner's first
                              // device.
                              case CallState.Transferred:
                                {
                                  //When an agent is monitoring another party, the primary channel needs to bes changed in the Interaction

                                  var inters = voiceService.GetInteractions();

                                  // If GetInteractions returns null, the primary is left
                                  // untouched.
                                  if (inters != null)
                                  {
                                    var updated = false;
                                    foreach (var interaction in inters)
                                    {
                                      if (interaction.RelatedId != null)
                                      {
                                        foreach (var relatedID in interaction.RelatedId)
                                        {
                                          if (relatedID != null)
                                          {
                                            if (relatedID.Equals(connId, StringComparison.OrdinalIgnoreCase))
                                            {
                                              if (interaction.Owner != null)
                                              {
                                                if (interaction.Owner.Device != null)
                                                {
                                                  if (interaction.Owner.Device.Length > 0)
                                                  {
                                                    if (interaction.Owner.Device[0].Name ==
                                                        primaryInteraction.Owner.Device[0].Name)
                                                    {
                                                      // Built from the matching interaction's customer,
                                                      // one entry per PartyTranslationType value, so the
                                                      // rebuilt primary carries that customer's
                                                      // translations.
                                                      var customerPartyDescriptions = new List<PartyDescription>();
                                                      if (interaction.Customer != null)
                                                      {
                                                        foreach (var name in Enum.GetValues(typeof(PartyTranslationType)))
                                                        {
                                                          var ptt = (PartyTranslationType)name;
                                                          var translatedName = interaction.Customer.Translate(ptt);
                                                          customerPartyDescriptions.Add(new PartyDescription
                                                          {
                                                            Name = translatedName,
                                                            Description = ptt
                                                          });
                                                        }
                                                      }

                                                      // The primary is replaced by a new interaction built
                                                      // on it, with the customer party taken from the
                                                      // matching interaction (name, monitoring flag,
                                                      // context, role). The name falls back to a question
                                                      // mark when that interaction has no customer.
                                                      primaryInteraction = new Enterprise.Interaction.Interaction(
                                                        primaryInteraction, devices,
                                                        new Enterprise.Interaction.Party(
                                                          interaction.Customer != null
                                                            ? interaction.Customer.Name
                                                            : "?", null,
                                                          PartyInfoType.IVR | PartyInfoType.Customer, true, null, false,
                                                          interaction.Customer != null && interaction.Customer.IsMonitored,
                                                          interaction.Customer != null ? interaction.Customer.Context : null,
                                                          interaction.Customer != null ? interaction.Customer.Role : null,
                                                          customerPartyDescriptions
                                                          )
                                                      );

                                                      updated = true;
                                                      // This break leaves only the related-id loop; the
                                                      // updated check below then stops the outer scan, so
                                                      // the first match wins.
                                                      break;
                                                    }
                                                  }
                                                }
                                              }
                                            }
                                          }
                                        }
                                      }

                                      if (updated)
                                      {
                                        break;
                                      }
                                    }
                                  }
                                  break;
                                }
                            }

                            break;
                          }
                      }

                      // With a primary found, both flags are raised; without one, only publishing
                      // is allowed.
                      possibleAllowed=true;
                      m_EventAllowed = true;
                    }
                    else
                    {
                      possibleAllowed=false;
                      m_EventAllowed = true;
                    }

                    break;
                  }
                // Same lookup as the default case, but with reason None and possibleAllowed forced
                // false, so the event can be published without touching PST.
                case 96://EventNetworkReachable:
                  {
                    //Temporal Interaction
                    targetId = connId + thisDN;
                    if (connId != null)
                      interactions = voiceService.GetInteractions(connId);
                    primaryInteraction = Utils.GetTargetInteraction(interactions, thisDN);
                    primaryContext = new PayLoadContext(msg, ContextStateType.CONTEXT_STATE_UPDATED, ReasonTypes.None);
					possibleAllowed=false;
                    m_EventAllowed = true;
                    break;
                  }
                // These two ids are logged and rejected with false before any lookup, save or
                // publish.
                case 101:
                case 102:
                  {
                    if(null!=m_log)
                      m_log.Warn("EventRemoteConnectionSuccess and EventRemoteConnectionFailed events are ignored");
                    return false;
                  }
                // Any other id does the same lookups as message id 65 without the call-type
                // handling: the primary comes from ConnID and this DN, the target from
                // TransferConnID or SearchPrimaryInteraction, and the context is UPDATED with
                // reason Unknown.
                default:
                  {
                    //Temporal Interaction
                    targetId = connId + thisDN;
                    if (connId != null)
                      interactions = voiceService.GetInteractions(connId);
                    primaryInteraction = Utils.GetTargetInteraction(interactions, thisDN);
                    primaryContext = new PayLoadContext(msg, ContextStateType.CONTEXT_STATE_UPDATED, ReasonTypes.Unknown);

                    if (transferId != null)
                    {
                      targetInteraction = Utils.GetTargetInteraction(voiceService.GetInteractions(transferId),
                        thisDN);
                    }
                    else
                    {
                      targetInteraction = StrategyHelper.SearchPrimaryInteraction(voiceService, primaryInteraction);
                    }

					possibleAllowed=primaryInteraction!=null;
                    m_EventAllowed = true;

                    break;
                  }
              }
            }

            // After the switch, a found primary is handled through a shallow copy, and the header
            // for it is keyed by targetId.
            if (primaryInteraction != null)
            {
              // Step 4 - Build New Payload Header
              IHeader header = StrategyHelper.getHeader(serviceProvider, targetId, primaryContext,
            voiceService.ServiceName, voiceService.FQName, envelope.Header.CorrelatorData);

              // Step 6 - Apply rules to build new intermediate envelope and publish (if required) it to other layer
              copyPrimaryInteraction = primaryInteraction.ShallowCopy();
              // RelatedId and Originator are assigned explicitly after ShallowCopy so the copy
              // carries the primary's values for them.
              copyPrimaryInteraction.RelatedId = primaryInteraction.RelatedId;
              copyPrimaryInteraction.Originator = primaryInteraction.Originator;
              
              if (clientChannel != null)
              {
                // Channels is keyed by the endpoint string. An existing entry is kept as it is, so
                // Add never receives a key that is already present.
                if (!copyPrimaryInteraction.Channels.ContainsKey(clientChannel.Endpoint.ToString()))
                {
                  copyPrimaryInteraction.Channels.Add(clientChannel.Endpoint.ToString(), clientChannel);
                }
              }

              // ActiveChannel is set even when clientChannel is null, which clears any earlier
              // active channel on the copy.
              copyPrimaryInteraction.ActiveChannel = clientChannel;
              
              var subscriber = copyPrimaryInteraction as ISubscribeable<IEnvelope<IRequest>>;
              if (null != subscriber)
              {
                // The copy handles the original request envelope before it is saved, so the state
                // it takes from the event is what gets persisted and published.
                subscriber.Handle(envelope);
              }

              // Changing state of CopyInteraction Persistence associated to Voice Service

              if (possibleAllowed)
              {
                // PST is updated before the save, and only when the case allowed it.
                StrategyHelper.UpdatePST(m_pstService, copyPrimaryInteraction);
              }

              voiceService.SaveInteraction(copyPrimaryInteraction);
              if (possibleAllowed)
              {
                if (targetInteraction != null)
                {
                  // The target is persisted only when it is a different interaction from the
                  // primary copy, compared by Id, so the same record is not written twice.
                  if (targetInteraction.Id != copyPrimaryInteraction.Id)
                  {
                    StrategyHelper.UpdatePST(m_pstService, targetInteraction);
                    voiceService.SaveInteraction(targetInteraction);
                  }
                }
              }

              if (m_EventAllowed)
              {
                if (voiceService.EventSubscription != null)
                {
                  // Changing state of interaction
                  var targetCopy = copyPrimaryInteraction.ShallowCopy();
                  // A further shallow copy with the same RelatedId and Originator is wrapped with
                  // the header and published. Publishing needs both the flag and an existing
                  // EventSubscription.
                  targetCopy.RelatedId = copyPrimaryInteraction.RelatedId;
                  targetCopy.Originator = copyPrimaryInteraction.Originator;
                  IEnvelope<IInteraction> stateEnvelope = new Envelope<IInteraction>(targetCopy, header);
                  voiceService.Publish(stateEnvelope);
                }
              }
            }
            else
            {
              // With no primary, copyPrimaryInteraction is still null. When publishing is allowed,
              // the envelope therefore carries no interaction, only a header built from
              // primaryContext.
              IHeader header = new Header(primaryContext, voiceService.ServiceName, voiceService.FQName, envelope.Header.CorrelatorData);
              
              if (m_EventAllowed)
              {
                if (voiceService.EventSubscription != null)
                {
                  // Publish the new state of the interaction
                  IEnvelope<IInteraction> stateEnvelope = new Envelope<IInteraction>(copyPrimaryInteraction, header);
                  voiceService.Publish(stateEnvelope);
                }
              }
            }              

            // Runs only for a transfer flagged in message id 68, where targetInteraction is the
            // older interaction found under PreviousConnID for this DN.
            if (targetInteraction != null)
            {
              if (transferType)
              {
                IHeader header = null;

                // The payload history is keyed like targetId but with the previous connection id:
                // for example, previous id A and DN 5001 give A5001.
                var key = previousId + thisDN;

                var payloadHistory = serviceProvider
                  .Resolve<IDictionary<string, IList<IPayLoadContext>>>("PayLoadHistory");

                // With history present, its last context is replaced, in both the stored list and
                // the local array, by an UPDATED context with reason Unknown for the same message,
                // and the header carries the whole array. Without history, a one-entry header is
                // built from the current message.
                if (payloadHistory != null && payloadHistory.ContainsKey(key))
                {
                  var history = payloadHistory[key];
                  if (history != null)
                  {
                    var array = new IPayLoadContext[history.Count];
                    history.CopyTo(array, 0);
                    var oldPayload = new PayLoadContext(array[array.GetLength(0) - 1].msg,
                      ContextStateType.CONTEXT_STATE_UPDATED, ReasonTypes.Unknown);

                    array[array.GetLength(0) - 1] = oldPayload;
                    history[history.Count - 1] = oldPayload;

                    header = new Header(array, voiceService.ServiceName, voiceService.FQName, envelope.Header.CorrelatorData);
                  }
                }
                else
                {
                  var oldPayload = new PayLoadContext(msg, ContextStateType.CONTEXT_STATE_UPDATED,
                    ReasonTypes.Unknown);
                  header = new Header(oldPayload, voiceService.ServiceName, voiceService.FQName, envelope.Header.CorrelatorData);
                }

                // The older interaction gets the same active channel as the new one before its
                // state changes.
                targetInteraction.ActiveChannel = clientChannel;

                var controller = targetInteraction.Controller as IController;
                // Without an IController, the older interaction is neither completed, saved nor
                // published; only a warning is logged.
                if (controller != null)
                {
                  // Change State of Interaction
                  var response = controller.HandleEvent(InteractionStateType.Completed.ToString());
                  // HandleEvent receives the Completed state name as a string. The log then
                  // reports the controller's resulting state and the response.
                  if (null != m_log)
                  {
                    m_log.Debug(
                      string.Format(
                        "Voice strategy '{0}' Changing state of Interaction [Id] {1} to {2} [Result] {3}",
                        Name, targetInteraction.Id, controller.State.ToString(), response.ToString()));
                  }

                  // Offer the event to the current state of the interaction
                  var requestable = targetInteraction as ISubscribeable<IEnvelope<IRequest>>;
                  if (null != requestable)
                  {
                    // A freshly created EventReleased is wrapped in an envelope with no body and
                    // an UPDATED context, and offered to the interaction after the Completed
                    // transition.
                    var eventTEventReleased = EventReleased.Create();

                    var evelopeT = new Envelope<IRequest>(
                      null,
                      new Header(
                        new PayLoadContext(
                             eventTEventReleased
                           , ContextStateType.CONTEXT_STATE_UPDATED
                           , ReasonTypes.None
                           )
                      )
                    );

                    requestable.Handle(evelopeT);
                  }
                  // Changing state of Persistence of targetInteraction
                  if (possibleAllowed)
                  {
                    // As for the primary, PST follows only when the case allowed it, but the save
                    // below happens regardless.
                    StrategyHelper.UpdatePST(m_pstService, targetInteraction);
                  }

                  voiceService.SaveInteraction(targetInteraction);

                  if (m_EventAllowed)
                  {
                    // Changing state of interaction
                    if (voiceService.EventSubscription != null)
                    {
                      // The published envelope carries a shallow copy of the completed
                      // interaction, with the header built from the payload history above.
                      IEnvelope<IInteraction> stateEnvelope = new Envelope<IInteraction>(targetInteraction.ShallowCopy(), header);
                      voiceService.Publish(stateEnvelope);
                    }
                  }
                }
                else
                {
                  if (null != m_log)
                  {
                    m_log.Warn(string.Format("Voice strategy '{0}' No controller found for Interaction [Id] {1}",
                      Name, targetInteraction.Id));
                  }
                }
              }
            }
          }
        }
      }

      // Reached by every path that did not return early.
      return true;
    }

    public IStrategy ShallowCopy()
    {
      // MemberwiseClone copies every field, including the logger, the PST service reference and
      // the current flag values.
      return (MemberwiseClone() as IStrategy);
    }
    
    public IStrategy DeepCopy()
    {
      // Rebuilds through the private constructor with the current settings and PST service. The
      // logger is left null, and possibleAllowed starts false.
      return new UpdateInteractionServiceEventStrategy(Name, Description, ExitOnError, EventAllowed, TargetStrategy, Enabled, Spawn, m_pstService);
    }
  }
}
