/*
 * Drives reconnection of one data center's voice channel in a SIP cluster. Initialize binds to the
 * data center's channel, and Start begins a loop that walks the data center's URI list. Each step
 * closes the channel, and Channel_Closed reopens it at the next target, so the loop advances
 * through close events rather than by blocking. On every open a private service request 8201 is
 * sent; its reply carries the HA pair, and PrivateInfo either confirms the endpoint and raises
 * Available or moves to the reported primary. Reaching the end of the list raises NotAvailable,
 * unless SingleLoop is set, in which case DNS is rechecked on a timer. IsActive decides whether a
 * close continues the loop, and IsOpening owns attaching the protocol handlers.
 */
using System;
using System.Linq;
using System.Threading;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK.StatServers;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Special;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Model.Channel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;

namespace Torravan.Desktop.Modules.Voice.DisasterRecovery
{
  /// <summary>
  /// Initialize must run before Start, Release or any handler, since they all dereference dc and
  /// Channel.
  /// </summary>
  internal class SIPClusterCheckConnection : ISIPClusterCheckConnection
  {
    /// <summary>
    /// Backing delegates for the public events, raised with a null check so that having no
    /// subscribers is allowed.
    /// </summary>
    private EventHandler<SIPClusterEventArgs> OnAvailable;
    private EventHandler<SIPClusterEventArgs> OnNotAvailable;

    /// <summary>
    /// Created only in SingleLoop mode when DNS returns no IPs; it is replaced on each recheck and
    /// disposed in Release.
    /// </summary>
    private Timer timerDNSRecheck;

    /// <summary>
    /// Set by PrivateInfo when a reply arrives outside an active loop, and consumed once by the
    /// next Start.
    /// </summary>
    bool isDirectConnectionRequired = false;

    private readonly ILogger log;

    private IUnityContainer container;

    /// <summary>
    /// True while Opened, Closed and Error handlers are attached to the channel's protocol.
    /// </summary>
    private bool isOpening;

    /// <summary>
    /// When false, a channel close ends the loop instead of opening the next target; it is cleared
    /// on confirmation, at the end of the list and by Stop.
    /// </summary>
    private bool isActive;

    private IClientChannel Channel;
    private ISIPClusterDataCenter dc = null;

    private ISIPClusterNodeHA HAPair;

    /// <summary>
    /// Set when a reply with no positive reference id names a primary, so the next BeginLoop moves
    /// straight to that URI instead of advancing the list.
    /// </summary>
    private bool isForcedNodeChange = false;

    /// <summary>
    /// Reference of the last 8201 request; an EventError carrying the same reference releases the
    /// login wait.
    /// </summary>
    int privateInfoReferenceId;

    #region ISIPClusterCheckConnection Members

    public event EventHandler<SIPClusterEventArgs> Available
    {
      add { OnAvailable += value; }
      remove { OnAvailable -= value; }
    }

    public event EventHandler<SIPClusterEventArgs> NotAvailable
    {
      add { OnNotAvailable += value; }
      remove { OnNotAvailable -= value; }
    }

    public bool IsDirectConnectionRequired { get { return isDirectConnectionRequired; } set { isDirectConnectionRequired = value; } }
    public bool IsActive { get { return isActive; } set { isActive = value; } }
    public bool SingleLoop { get; set; }

    public bool IsOpening
    {
      get
      {
        return isOpening;
      }
      private set
      {
        // Handlers attach only when the flag turns on and detach when it turns off; setting
        // true while it is already on attaches nothing more.
        if (value)
        {
          log.Debug("[Cluster]Connectivity: Callbacks Setup");
          // The old-value check keeps a second true from attaching the same handlers twice.
          if (!isOpening && Channel != null && Channel.Protocol != null)
          {
            Channel.Protocol.Opened += new EventHandler(Channel_Opened);
            Channel.Protocol.Closed += new EventHandler(Channel_Closed);
            Channel.Protocol.Error += new EventHandler(Channel_Error);
          }
        }
        else
        {
          log.Debug("[Cluster]Connectivity: Callbacks Release ");
          if (Channel != null && Channel.Protocol != null)
          {
            // Removing fresh delegate instances works because delegates compare equal by target
            // and method.
            Channel.Protocol.Opened -= new EventHandler(Channel_Opened);
            Channel.Protocol.Closed -= new EventHandler(Channel_Closed);
            Channel.Protocol.Error -= new EventHandler(Channel_Error);
          }
        }
        // Assigned after the handler work so that the guard above still sees the previous value.
        isOpening = value;
      }
    }

    #endregion

    public SIPClusterCheckConnection(IUnityContainer container, ILogger log)
    {
      this.log = log.CreateChildLogger("ClusterPreferredChannelReconnect");
      this.container = container;
      HAPair = container.Resolve<ISIPClusterNodeHA>();
    }

    public void Initialize(ISIPClusterDataCenter dc)
    {
      this.dc = dc;
      Channel = dc.Channel;

      log.DebugFormat("[Cluster]Event ++ handler for Event PrivateInfo for {0}", dc.GeoLocation);
      // Attached here rather than in IsOpening, so that private-info replies are handled outside
      // the reconnect loop too; it is detached in Release.
      Channel.Protocol.Received += new EventHandler(PrivateInfo);

      IsActive = false;
      SingleLoop = false;
    }

    public void Release()
    {
      if (timerDNSRecheck != null)
      {
        timerDNSRecheck.Dispose();
        timerDNSRecheck = null;
      }

      if (Channel != null && Channel.Protocol != null)
      {
        Channel.Protocol.Received -= new EventHandler(PrivateInfo);
      }

      IsOpening = false;
      IsActive = false;
    }

    public void Start()
    {
      // Set before the direct attempt so that the close it causes is followed up by
      // Channel_Closed.
      IsActive = true;
      if (IsDirectConnectionRequired)
      {
        // Cleared before use, so one request leads to at most one direct attempt; BeginLoop still
        // runs afterwards.
        IsDirectConnectionRequired = false;
        TryToConnectDirect();
      }
      BeginLoop();
    }

    public void Stop()
    {
      // Only the flag changes; the channel stays as it is, and the next close detaches the
      // handlers.
      IsActive = false;
    }

    void Channel_Opened(object sender, EventArgs e)
    {
      IProtocol proto = sender as IProtocol;

      if (proto != null && proto == Channel.Protocol)
      {
        log.InfoFormat("[Cluster]Protocol {0} Opened", proto.Endpoint);
      }
      // Sent on every open, whichever protocol raised it; the reply is handled by PrivateInfo.
      SubscribeForNodeMovingNotifications();        // For Synchro of AOR (current server) evaluation
    }

    public void PrivateInfo(object sender, EventArgs e)
    {
      MessageEventArgs msgEvent = e as MessageEventArgs;
      if (msgEvent != null && msgEvent.Message != null)
      {
        EventPrivateInfo eventInfo = msgEvent.Message as EventPrivateInfo;
        // Only private messages with id 8201 are handled here; any other message goes to the error
        // branch below.
        if (eventInfo != null && eventInfo.PrivateMsgID == 8201)
        {
          KeyValueCollection collection = eventInfo.Extensions;
          if (collection != null)
          {
            // Without extensions, the HA data from an earlier reply is kept.
            HAPair.Initialize(collection);
          }
          dc.ActualGeoLocation = dc.GeoLocation;

          if (Channel.State == ChannelState.Opened)
          {
            // The open endpoint is confirmed only when its host and port belong to the HA pair;
            // otherwise the code below moves the channel.
            if (HAPair.IsInsideHA(((IEndpointSupport)Channel.Protocol).Endpoint.Host,
                                 ((IEndpointSupport)Channel.Protocol).Endpoint.Port.ToString()))
            {
              log.DebugFormat("[Cluster]Channel confirmed {0}", ((IEndpointSupport)Channel.Protocol).Endpoint.Uri.ToString());
              IAgent agent = container.Resolve<IAgent>();
              IChannelService chanService = agent.EntrepriseService.Resolve<IChannelService>("channelService");
              // Confirmation ends the loop: handlers are detached and IsActive is cleared, so
              // later closes are not taken as reconnect steps.
              IsOpening = false;
              IsActive = false;

              // The flag is cleared before checking, so presence is evaluated at most once per
              // request.
              if (dc.Parent.EvaluatePresenceOnConnect)
              {
                dc.Parent.EvaluatePresenceOnConnect = false;
                log.DebugFormat("[Cluster]EvaluatePresence {0}", dc.ActualGeoLocation);
                var present = CheckAgentPresence();
                log.DebugFormat("[Cluster]EvaluatedPresence {0}", present.ToString());
                switch (present)
                {
                  case LoginPresence.Undefined:
                  case LoginPresence.NotPresent:
                  case LoginPresence.Present:
                    {
                      break;
                    }
                  case LoginPresence.SamePresent:
                    {
                      // Compared in lower case: "false" raises an alert and forces a reload,
                      // "prompt" asks for a reload and releases the wait, and any other value does
                      // nothing.
                      switch (Torravan.Desktop.Modules.Windows.WindowsOptions.Default.LoginEnableSameAgentPlace.ToLowerInvariant())
                      {
                        case "false":
                          {
                            log.ErrorFormat("You are already logged in on this place {0}", dc.DN);
                            object[] param = { dc.DN };
                            container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
                              new AlertError(AlertSection.Login)
                              {
                                Id = "Windows.ErrorLoginView.AgentAlreadyLoggedInDN",
                                Target = "Text",
                                Parameters = param
                              });
                            dc.mediaVoice.MustReload = true;
                            break;
                          }
                        case "prompt":
                          {
                            dc.mediaVoice.AskReload = true;
                            dc.mediaVoice.ClusterLoginAvailabilityEvent.Set();
                            break;
                          }
                        default:
                          {
                            break;
                          }
                      }
                      break;
                    }
                  case LoginPresence.OtherPresent:
                    {
                      //scenario if the same place is already logged in - multiple AOR entries
                      dc.mediaVoice.MustReload = true;
                      break;
                    }
                  case LoginPresence.OtherDNPresent:
                    {
                      //we are the same agent on the other DN, Presence Immediate detected, no AOR multiple entries scenario
                      dc.mediaVoice.MustReload = true;
                      break;
                    }
                  default:
                    {
                      break;
                    }
                }
              }
              // The login waiter is released on every confirmation, whatever the presence result.
              dc.mediaVoice.ClusterLoginAvailabilityEvent.Set();
              OnDatacenterChannelResored();
              return;
            }
          }
          string targetUri = null;
          // A reply outside an active loop is remembered, so the next Start tries a direct
          // connection first.
          if (!IsActive)
            IsDirectConnectionRequired = true;

          // The target is the Primary node's URI when the HA data contains one; otherwise it stays
          // null.
          if (HAPair.HANodes.Count > 0 && HAPair.HANodes.Keys.Contains("Primary"))
          {
            targetUri = HAPair.HANodes["Primary"].URI;
            log.DebugFormat("[Cluster]TController request to alternate channel {0} to {1}",
                                 ((IEndpointSupport)Channel.Protocol).Endpoint.Uri.ToString(),
                                 targetUri);
          }

          if (eventInfo.ReferenceID <= 0 && targetUri != null)
          {
            isForcedNodeChange = true;
          }

          if (dc.SetCurrentUri(targetUri))
          {
            AlternateChannel();
          }
          else
          {
            ClusterReconnect();
          }
        }
        else
        {
          EventError eventError = msgEvent.Message as EventError;
          // Only an error answering this instance's own 8201 request is handled; other errors are
          // ignored here.
          if (eventError != null && eventError.ReferenceID == privateInfoReferenceId)
          {
            log.ErrorFormat("[Cluster]Error received in reply to requestPrivateService \n{0}",
                            msgEvent.Message.ToString());
            dc.mediaVoice.ClusterLoginAvailabilityEvent.Set();
          }
        }
      }
    }

    void Channel_Closed(object sender, EventArgs e)
    {
      IProtocol proto = sender as IProtocol;
      if (proto != null && proto == Channel.Protocol)
      {
        log.InfoFormat("[Cluster]Protocol {0} Closed ", proto.Endpoint);
      }

      if (Channel != null)
      {
        // Outside an active loop, a close just releases the handlers and stops.
        if (!IsActive)
        {
          IsOpening = false;
          return;
        }

        // When both HA nodes are known and the closed endpoint is the primary, the backup is
        // offered as current; HAPair.Reset is called whether or not it was accepted.
        if (HAPair != null && HAPair.HANodes.Count > 1)
        {
          if (HAPair.IsPrimary(((IEndpointSupport)Channel.Protocol).Endpoint.Host,
                              ((IEndpointSupport)Channel.Protocol).Endpoint.Port.ToString()))
          {
            if (dc.SetCurrentUri(HAPair.GetBackupURI()))
            {
              log.DebugFormat("[Cluster]Channel {0} {1} isClosed Backup found at {2}, attempting to connect...", Channel.Name,
                                ((IEndpointSupport)Channel.Protocol).Endpoint.Uri.ToString(),
                                HAPair.GetBackupURI());
            }
            HAPair.Reset();
          }
        }

        #region
        log.DebugFormat("[Cluster]Channel {0} {1} isClosed when Ch/Prot states {2}/{3}", Channel.Name,
                        ((IEndpointSupport)Channel.Protocol).Endpoint.Uri.ToString(), Channel.State.ToString(), ((IAsyncChannel)Channel.Protocol).State.ToString());
        // If the closed endpoint differs from the current URI, the channel reopens at the current
        // one; if it matches, the list advances. For example, closed at a:1 with current b:2 opens
        // b:2.
        var currentUri = new Uri(dc.GetCurrentUri());
        if (((IEndpointSupport)Channel.Protocol).Endpoint.Uri.Host != currentUri.Host || ((IEndpointSupport)Channel.Protocol).Endpoint.Uri.Port != currentUri.Port)
        {
          log.Debug("[Cluster]Connectivity::DoAlternate after Closed");
          DoAlternate();
        }
        else
        {
          log.Debug("[Cluster]Connectivity::ClusterReconnect after Closed");
          ClusterReconnect();
        }
        #endregion
      }
    }

    /// <summary>
    /// Returns true when it started an open to a different endpoint, and false when it fell back to
    /// ClusterReconnect.
    /// </summary>
    public bool TryToConnectDirect()
    {
      var currentUri = new Uri(dc.GetCurrentUri());
      log.DebugFormat("[Cluster]Channel {0} {1} is trying direct connection to {2}", Channel.Name,
                        ((IEndpointSupport)Channel.Protocol).Endpoint.Uri.ToString(),
                        currentUri.ToString());
      if (((IEndpointSupport)Channel.Protocol).Endpoint.Uri.Host != currentUri.Host || ((IEndpointSupport)Channel.Protocol).Endpoint.Uri.Port != currentUri.Port)
      {
        log.DebugFormat("[Cluster]Connectivity::DoAlternate to {0}", currentUri.ToString());
        DoAlternate();
        return true;
      }

      log.Debug("[Cluster]Connectivity::ClusterReconnect when attempt direct connection");
      ClusterReconnect();
      return false;
    }

    /// <summary>
    /// Only logs; recovery relies on the close event that follows.
    /// </summary>
    void Channel_Error(object sender, EventArgs e)
    {
      IProtocol proto = sender as IProtocol;
      if (proto != null && proto == Channel.Protocol)
      {
        log.InfoFormat("[Cluster]Protocol {0} Error ", proto.Endpoint);
      }
      log.InfoFormat("[Cluster]Connectivity::Protocol error On preferred channel");
    }

    /// <summary>
    /// Subscribers receive the channel and the data center; IsActive is cleared afterwards.
    /// </summary>
    private void OnDatacenterChannelResored()
    {
      if (log.IsDebugEnabled)
        log.DebugFormat("[Cluster]Connectivity::Event Channel {0} Available distributed ...", dc.GeoLocation);
      if (OnAvailable != null)
        OnAvailable(this, new SIPClusterEventArgs(Channel, dc));
      IsActive = false;
    }

    /// <summary>
    /// The data center's reconnect state is set and the handlers are attached first, so the close
    /// caused by the first step reaches Channel_Closed.
    /// </summary>
    private void BeginLoop()
    {
      if (dc != null)
      {
        dc.SetFQDNReconnect();
        log.Debug("[Cluster]Connectivity: Start Reconnect Attempts to " + dc.GeoLocation);
        IsOpening = true;
      }

      // A forced change keeps the URI that PrivateInfo set rather than advancing; the flag is
      // cleared after use.
      if (isForcedNodeChange)
      {
        AlternateChannel();
        isForcedNodeChange = false;
      }
      else
      {
        ClusterReconnect();
      }
    }

    private void ClusterReconnect()
    {
      log.Debug("[Cluster]Connectivity::ClusterReconnect()");
      string uri;
      // False means the data center's URI list is exhausted.
      if (!dc.GetNextUri(out uri))
      {
        // In multi-datacenter mode the loop stops and the decision passes to NotAvailable
        // subscribers.
        if (!SingleLoop)
        {
          IsActive = false;
          IsOpening = false;
          log.DebugFormat("[Cluster]Connectivity:DNS Query end of list reached. In MultiDatacenter Mode We Sending EventNotAvailable {0}", dc.GeoLocation);
          if (OnNotAvailable != null)
            OnNotAvailable(this, new SIPClusterEventArgs(Channel, dc));
        }
        else
        {
          dc.SetFQDNReconnect();
          if (dc.IsValid && dc.HasIPs)
          {
            log.DebugFormat("[Cluster]Connectivity:DNS Query contained IPs. In singleDatacenter Mode We Start connection loop for the {0}", dc.GeoLocation);
            // The out value is unused; AlternateChannel and DoAlternate read the current URI from
            // the data center.
            dc.GetNextUri(out uri);
            AlternateChannel();
          }
          else
          {
            if (!dc.HasIPs)
            {
              log.DebugFormat("[Cluster]Connectivity:DNS Query Returned No IPs Waiting for resolution {0}",
                              dc.GeoLocation);
              if (timerDNSRecheck != null)
              {
                timerDNSRecheck.Dispose();
              }
              // This constructor passes the timer itself as stateObject, so the callback disables
              // it before ClusterReconnect, which may create a fresh timer.
              timerDNSRecheck = new Timer(new TimerCallback((stateObject) =>
              {
                if (log.IsDebugEnabled)
                  log.DebugFormat("[Cluster] TimerCallback DC[location:{0}]", dc.GeoLocation);
                var t = stateObject as Timer;
                if (t != null)
                  t.Change(Timeout.Infinite, Timeout.Infinite);
                if (dc != null)
                {
                  if (log.IsDebugEnabled)
                    log.DebugFormat("[Cluster] TimerCallback DC[location:{0}] Recheck DNS", dc.GeoLocation);
                  ClusterReconnect();
                }
              }));
              // Fires once, after ClusterDRTimeout seconds, because a period of 0 disables
              // repetition. For example, 30 gives 30000 ms.
              timerDNSRecheck.Change(Core.CoreOptions.Default.ClusterDRTimeout * 1000, 0);
            }
          }
        }
      }

      else
      {
        AlternateChannel();
      }
    }

    /// <summary>
    /// An open channel is never retargeted directly; it is closed, and Channel_Closed opens the
    /// next target. A Closing channel is left alone, since its pending close continues the loop.
    /// </summary>
    private void AlternateChannel()
    {
      if (Channel != null)
      {
        if (log.IsDebugEnabled)
          log.Debug("[Cluster]AlternateChannel " +
                    " channel " + Channel.Name + " in state " + Channel.State.ToString() +
                    " to " + dc.GetCurrentUri());

        if (Channel.State == ChannelState.Closed)
        {
          // Already closed: open at once if active; otherwise release the handlers.
          if (IsActive)
            DoAlternate();
          else
            IsOpening = false;
        }
        else if (Channel.State == ChannelState.Opening)
        {
          // A failure while closing an opening channel is logged and swallowed.
          try
          {
            Channel.Close();
          }
          catch (Exception ex)
          {
            log.Debug("[Cluster]Connectivity: Exception on closing channel " + Channel.Name + " in state \"opening\".\n" + ex.ToString());
          }
        }
        else if (Channel.State == ChannelState.Opened)
        {
          Channel.Close();
        }
        else if (Channel.State != ChannelState.Closing)
        {
          Channel.Close();
        }
      }
    }

    /// <summary>
    /// Reopens a closed channel at the current URI, keeping the endpoint's name and configuration
    /// and taking only the host and port from the URI. It does nothing if no URI is set or the
    /// channel is not Closed.
    /// </summary>
    private void DoAlternate()
    {
      var URi = dc.GetCurrentUri();
      if (URi == null)
      {
        log.Debug("[Cluster]Connectivity::Error Alternate Channel no uri provided");
        return;
      }
      log.DebugFormat("[Cluster] DoAlternate from {0} to {1}",
                             ((IEndpointSupport)Channel.Protocol).Endpoint.Uri.ToString(), URi);

      if (Channel.State == ChannelState.Closed)
      {
        Uri newUri = new Uri(URi);

        Endpoint newEp = new Endpoint(((IEndpointSupport)Channel.Protocol).Endpoint.Name, newUri.Host, newUri.Port,
                                      ((IEndpointSupport)Channel.Protocol).Endpoint.GetConfiguration());

        ((IEndpointSupport)Channel.Protocol).Endpoint = newEp;
        log.DebugFormat("[Cluster]Connectivity: Opening  Channel to {0}", ((IEndpointSupport)Channel.Protocol).Endpoint.Uri.ToString());

        Channel.OpenStraightWay();
      }
    }

    public void SubscribeForNodeMovingNotifications()
    {
      RequestPrivateService requestPrivateService = RequestPrivateService.Create();
      requestPrivateService.PrivateMsgID = 8201;
      requestPrivateService.ThisDN = dc.DN;
      // The reference is stamped before ReferenceID is read, so PrivateInfo can match error
      // replies to this request.
      Channel.Protocol.ReferenceBuilder.UpdateReference(requestPrivateService);
      privateInfoReferenceId = requestPrivateService.ReferenceID;
      if (log.IsDebugEnabled)
        log.DebugFormat("[Cluster]RequestPrivateService:\n{0}", requestPrivateService);
      ((IOutputChannel)Channel.Protocol).Send(requestPrivateService);
    }

    /// <summary>
    /// Present with a different person raises an alert, releases the wait and returns OtherPresent;
    /// Present with the same or an unknown person returns SamePresent. NotPresent returns
    /// OtherDNPresent if the stat server reports a different cluster DN, and otherwise Undefined.
    /// Any other value releases the wait and is returned as is, and Undefined is also returned when
    /// there is no agent.
    /// </summary>
    LoginPresence CheckAgentPresence()
    {
      var voiceHelper = container.Resolve<IEvaluateVoiceParty>();
      var agent = container.Resolve<IAgent>();

      if (agent != null && agent.ConfPerson != null)
      {
        LoginPresence remoteLogin;
        CfgPerson cfgPerson = voiceHelper.GetAgentAssociatedWithDnNumberForSipCluster(dc.DN, Channel, out remoteLogin);
        if (remoteLogin == LoginPresence.Present)
        {
          if (cfgPerson != null && cfgPerson.DBID != agent.ConfPerson.DBID)
          {
            log.Error(string.Format("[Cluster]The SIP Phone Number is already used by another agent {0}", cfgPerson.EmployeeID));
            {
              object[] param = { cfgPerson.EmployeeID };
              container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
                new AlertError(AlertSection.Login)
                {
                  Id = "Windows.ErrorLoginView.PlaceAlreadyInUse",
                  Target = "Text",
                  Parameters = param
                });
            }
            dc.mediaVoice.ClusterLoginAvailabilityEvent.Set();
            return LoginPresence.OtherPresent;
          }
          if (cfgPerson != null)
          {
            log.Debug(string.Format("[Cluster]The SIP Phone Number is already used by another instance of The same agent {0}", cfgPerson.EmployeeID));
          }

          return LoginPresence.SamePresent;
        }
        else if (remoteLogin == LoginPresence.NotPresent)
        {
          string clusterDN = "";
          var service = container.Resolve<IStatServerService>();
          var curAgent = container.Resolve<IAgent>();
          var statServerService = service as StatServerService;
          // The lookup runs only when the service is the concrete StatServerService; otherwise
          // clusterDN stays empty and no alert is raised.
          if (statServerService != null)
            clusterDN = statServerService.GetClusterDNFromAgent(curAgent, dc.mediaVoice.SwitchName);
          if (!string.IsNullOrEmpty(clusterDN) && clusterDN != dc.DN)
          {
            log.ErrorFormat("You are already logged in on another DN {0}", dc.DN);
            {
              object[] param = { clusterDN };
              container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
                new AlertError(AlertSection.Login)
                {
                  Id = "Windows.ErrorLoginView.AgentAlreadyLoggedInDN",
                  Target = "Text",
                  Parameters = param
                });
            }
            dc.mediaVoice.ClusterLoginAvailabilityEvent.Set();
            return LoginPresence.OtherDNPresent;
          }
        }
        else
        {
          dc.mediaVoice.ClusterLoginAvailabilityEvent.Set();
          return remoteLogin;
        }
      }
      return LoginPresence.Undefined;
    }
  }
}
