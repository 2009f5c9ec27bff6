// Stand-in for the telephony server (T-Server) of the one SIP switch the configuration stand-in
// serves: the switch's DNs, the agents logged in on them and the calls between them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Custom;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Agent;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Dn;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Party;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Queries;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Special;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Userdata;

namespace ServerStandIn
{
    /// <summary>
    /// Telephony server (base port + 0): connects the link and registers a client on a DN of the
    /// switch (the places' DNs of CfgPlaces and the other DNs of SwitchDNs; others get an EventError), listing the DN's calls,
    /// telling the DN's agent status in the event's extensions as a SIP T-Server tells them
    /// (0 logged out, 2 ready, 3 not ready, 4 after call work). An agent logs in on a DN with a login
    /// code of CfgPersons, and goes ready, not ready and out. A call between DNs goes to the clients
    /// registered on each party's DN (one dialled, single-step transferred or conferenced to a routing point of SwitchDNs goes where its attached data's target is,
    /// as a routing strategy routes it): dialling and ringing, answer, hold, retrieve, release,
    /// consultation (its PreviousConnID) and its transfer or conference, single-step transfer and conference (a party a transfer changes told as a switch tells it) and a
    /// delete from a conference, the call's user data (a SIP server's recording control sets its GSIP_RECORD) and its query;
    /// a number no client holds answers at once (the far end), and an IM session (chat media) is established at once. A user event goes to the clients
    /// registered on the DN it names, or on a call to its other parties. A supervisor's DN monitors a DN's next
    /// call (or all its calls) in the mode its request names: once a call is established on the monitored DN
    /// the supervisor's DN joins it as its observer (ringing, then established, as its phone answers a
    /// monitoring call at once), the call's parties see it added, and it leaves with the monitored DN (scope
    /// agent) or with the call's end (scope call); a monitoring of one call ends with it, and joins at once the call its DN is on. Every event on the requester's DN carries its reference.
    /// </summary>
    sealed class VoiceStandIn : StandIn
    {
        private static readonly string[] Copied = { "ThisDN", "OtherDN", "ConnID", "AgentID" };
        private static int calls = 0x1000;

        /// <summary>An agent logged in on a DN: its login code, its status (as AgentStatus tells it) and work mode.</summary>
        internal sealed class Agent
        {
            public string Id;
            public int Status;
            public AgentWorkMode Mode;
        }

        /// <summary>A call: its parties' DNs, its type and media (a chat session's, as its request's extensions name it), its user data and the call it consults.</summary>
        private sealed class Call
        {
            public string Id;
            public List<string> Parties = new List<string>();
            public CallType Type;
            public MediaType Media;
            public KeyValueCollection UserData = new KeyValueCollection();
            public string Previous;
            /// <summary>The supervisors' DNs observing the call, each with the monitoring that brought it.</summary>
            public Dictionary<string, Monitor> Observers = new Dictionary<string, Monitor>();
            /// <summary>The DNs a single-step transfer or conference brought in, ringing: their answer is told to them alone.</summary>
            public HashSet<string> Joining = new HashSet<string>();
            /// <summary>Whether the call was established (a monitoring of one call joins it in progress).</summary>
            public bool Established;
        }

        /// <summary>A supervisor's DN monitoring a DN: the request's type (one call or all), mode and scope.</summary>
        private sealed class Monitor
        {
            public string Supervisor, Target;
            public MonitorNextCallType Type;
            public KeyValueCollection Extensions;
            public bool Agent { get { return "agent".Equals(Extensions["MonitorScope"] as string ?? "agent"); } }
        }

        /// <summary>Raised with an agent's login code when it logs in, changes state or logs out.</summary>
        internal static event Action<string> AgentChanged = delegate { };

        /// <summary>Raised with each event a DN is told (read by the statistics stand-in for the DNs' calls).</summary>
        internal static event Action<string, IMessage> Told = delegate { };

        /// <summary>Per DN, the agent logged in on it (read by the statistics stand-in).</summary>
        internal static readonly Dictionary<string, Agent> Agents = new Dictionary<string, Agent>();

        /// <summary>The DN the agent of a login is logged in on, or null.</summary>
        internal static string DnOfAgent(string login)
        {
            lock (Agents) return Agents.Where(a => a.Value.Id == login).Select(a => a.Key).FirstOrDefault();
        }

        /// <summary>Per DN, the clients registered on it.</summary>
        private readonly Dictionary<string, List<DuplexChannel>> clients = new Dictionary<string, List<DuplexChannel>>();

        /// <summary>The calls in progress, by connection id.</summary>
        private readonly Dictionary<string, Call> active = new Dictionary<string, Call>();

        /// <summary>The monitorings, by the monitored DN.</summary>
        private readonly Dictionary<string, Monitor> monitors = new Dictionary<string, Monitor>();

        public VoiceStandIn(int basePort) : base(basePort, new Factory()) { }

        /// <summary>The switch's DNs: the places' DNs (CfgPlaces) and the others (SwitchDNs), each "type=number".</summary>
        internal static IEnumerable<string[]> SwitchDNs()
        {
            return Data("CfgPlaces").SelectMany(p => p.Value).Concat(ConfigurationManager.AppSettings["SwitchDNs"].Split(',').Select(d => d.Split('=')));
        }

        private static IMessage Event(IMessage request, IMessage reply)
        {
            foreach (string name in Copied)
                if (request.Contains(name) && !reply.Contains(name))
                    reply[name] = request[name];
            return reply;
        }

        /// <summary>The request refused, with the text saying what was refused: on the request's DN and call, as its other events.</summary>
        private static IMessage Error(IMessage request, string text)
        {
            EventError error = EventError.Create();
            error.ErrorCode = 1;
            error.ErrorMessage = text;
            return Event(request, error);
        }

        /// <summary>The agent's status on the DN as a registration tells it (0: none logged in), and its extensions.</summary>
        private static IMessage Status(IMessage reply, string dn)
        {
            Agent agent;
            lock (Agents) Agents.TryGetValue(dn, out agent);
            if (agent != null)
                reply["AgentID"] = agent.Id;
            reply["Extensions"] = new KeyValueCollection { { "AgentStatus", agent == null ? 0 : agent.Status }, { "status", 0 } };
            return reply;
        }

        /// <summary>The DN's calls in a registration's extensions, as a switch lists them: each call's id (conn-N), type (ct-N)
        /// and the DN's party state (ps-N: alerting, dialing or connected).</summary>
        private IMessage Calls(IMessage reply, string dn)
        {
            var extensions = (KeyValueCollection)reply["Extensions"];
            int n = 0;
            foreach (Call c in active.Values.Where(c => c.Parties.Contains(dn)))
            {
                extensions.Add("conn-" + ++n, c.Id);
                extensions.Add("ct-" + n, (int)c.Type);
                extensions.Add("ps-" + n, (int)(c.Established && !c.Joining.Contains(dn) ? PartyState.Connected : c.Parties[0] == dn ? PartyState.Dialing | PartyState.Connected : PartyState.Alerting));
            }
            return reply;
        }

        /// <summary>A party's change by a transfer, as a switch tells it: the call's id before (PreviousConnID, the call's own
        /// when it kept its id), the DN's role in the call, the transferring DN's role and the call's state.</summary>
        private static IMessage Transferred(IMessage reply, Call call, string dn, string origin, string previous = null)
        {
            reply["PreviousConnID"] = new ConnectionId(previous ?? call.Id);
            reply["ThisDNRole"] = call.Observers.ContainsKey(dn) ? DNRole.RoleObserver : dn == origin ? DNRole.RoleOrigination : DNRole.RoleDestination;
            reply["ThirdPartyDNRole"] = DNRole.RoleTransferredBy;
            reply["CallState"] = (int)CallState.Transferred;
            return reply;
        }

        /// <summary>An event of the call on one party's DN: the other party, the call's type, its user data, the
        /// call it consults and the agent logged in on the DN.</summary>
        private static IMessage Party(IMessage reply, Call call, string dn, string other = null, string third = null)
        {
            reply["ThisDN"] = dn;
            reply["ConnID"] = new ConnectionId(call.Id);
            other = other ?? call.Parties.FirstOrDefault(p => p != dn);
            if (other != null)
                reply["OtherDN"] = other;
            if (third != null)
                reply["ThirdPartyDN"] = third;
            if (reply.Id == EventPartyAdded.MessageId)
            {
                reply["OtherDNRole"] = DNRole.RoleNewParty;
                reply["ThirdPartyDNRole"] = DNRole.RoleAddedBy;
            }
            reply["CallType"] = call.Type;
            reply["MediaType"] = call.Media;
            reply["UserData"] = new KeyValueCollection(call.UserData);
            if (call.Previous != null)
                reply["PreviousConnID"] = new ConnectionId(call.Previous);
            Agent agent;
            lock (Agents) Agents.TryGetValue(dn, out agent);
            if (agent != null)
                reply["AgentID"] = agent.Id;
            return reply;
        }

        /// <summary>
        /// Sends each event to the clients registered on its DN; the requester gets the events of
        /// its own DN (ThisDN) even unregistered, with the request's reference on the first.
        /// </summary>
        protected override IEnumerable<IMessage> Answer(IMessage request, DuplexChannel client)
        {
            // A user event carrying an outbound desktop request is the outbound server's to answer.
            IEnumerable<IMessage> campaign = OutboundStandIn.Campaign(request, client);
            if (campaign != null)
            {
                foreach (IMessage answer in campaign) yield return answer;
                yield break;
            }
            string dn = request.Contains("ThisDN") ? request["ThisDN"] as string : null;
            var events = new List<KeyValuePair<string, Func<IMessage>>>();
            IMessage reply;
            lock (active) reply = Handle(request, client, dn, events);
            foreach (var e in events)
                Told(e.Key, e.Value());
            if (reply != null)
                yield return reply;
            foreach (var e in events.OrderBy(e => e.Key == dn ? 0 : 1))
            {
                List<DuplexChannel> targets;
                lock (clients) targets = clients.TryGetValue(e.Key, out targets) ? targets.ToList() : new List<DuplexChannel>();
                if (e.Key == dn && !targets.Contains(client))
                    targets.Add(client);
                foreach (DuplexChannel target in targets)
                {
                    if (target == client)
                        yield return e.Value();
                    else if (target.State == ChannelState.Opened)
                        target.Send(e.Value());
                }
            }
        }

        /// <summary>Answers a request: a reply for the requester alone, or the events for the DNs they concern.</summary>
        private IMessage Handle(IMessage request, DuplexChannel client, string dn, List<KeyValuePair<string, Func<IMessage>>> events)
        {
            Action<string, Func<IMessage>> to = (d, e) => events.Add(new KeyValuePair<string, Func<IMessage>>(d, e));
            Call call = null;
            if (request.Contains("ConnID") && request["ConnID"] != null)
                active.TryGetValue(request["ConnID"].ToString(), out call);
            Agent agent;
            lock (Agents) Agents.TryGetValue(dn ?? "", out agent);
            switch (request.Id)
            {
                case 0: // registration of the client
                    return EventLinkConnected.Create();
                case RequestRegisterAddress.MessageId:
                    if (!SwitchDNs().Any(d => d[1] == dn))
                        return Error(request, "Unknown DN " + dn);
                    lock (clients)
                    {
                        if (!clients.ContainsKey(dn))
                            clients[dn] = new List<DuplexChannel>();
                        if (!clients[dn].Contains(client))
                            clients[dn].Add(client);
                    }
                    return Calls(Status(Event(request, EventRegistered.Create()), dn), dn);
                case RequestUnregisterAddress.MessageId:
                    lock (clients)
                        if (clients.ContainsKey(dn))
                            clients[dn].Remove(client);
                    return Event(request, EventUnregistered.Create());
                case RequestQueryAddress.MessageId:
                    return Status(Event(request, EventAddressInfo.Create()), dn);
                case RequestAgentLogin.MessageId:
                    string id = request["AgentID"] as string;
                    if (!ConfigurationManager.AppSettings["CfgPersons"].Split(';').Any(p => p.Split(',')[4] == id))
                        return Error(request, "Unknown agent login " + id);
                    lock (Agents)
                    {
                        if (Agents.Any(a => a.Value.Id == id && a.Key != dn))
                            return Error(request, "Agent " + id + " is logged in on another DN");
                        var mode = (AgentWorkMode)Convert.ToInt32(request["AgentWorkMode"] ?? 0);
                        Agents[dn] = new Agent { Id = id, Mode = mode, Status = mode == AgentWorkMode.AutoIn ? 2 : 3 };
                    }
                    AgentChanged(id);
                    to(dn, () => Event(request, EventAgentLogin.Create()));
                    return null;
                case RequestAgentReady.MessageId:
                case RequestAgentNotReady.MessageId:
                case RequestAgentLogout.MessageId:
                    if (agent == null)
                        return Error(request, "No agent logged in on " + dn);
                    bool ready = request.Id == RequestAgentReady.MessageId;
                    lock (Agents)
                    {
                        agent.Mode = (AgentWorkMode)Convert.ToInt32(request.Contains("AgentWorkMode") ? request["AgentWorkMode"] ?? 0 : 0);
                        agent.Status = ready ? 2 : agent.Mode == AgentWorkMode.AfterCallWork ? 4 : 3;
                        if (request.Id == RequestAgentLogout.MessageId)
                            Agents.Remove(dn);
                    }
                    AgentChanged(agent.Id);
                    to(dn, () =>
                    {
                        IMessage e = request.Id == RequestAgentLogout.MessageId ? EventAgentLogout.Create()
                            : ready ? (IMessage)EventAgentReady.Create() : EventAgentNotReady.Create();
                        e["ThisDN"] = dn;
                        e["AgentID"] = agent.Id;
                        foreach (string name in new[] { "AgentWorkMode", "Reasons", "Extensions" })
                            if (request.Contains(name) && request[name] != null && request.Id != RequestAgentLogout.MessageId)
                                e[name] = request[name];
                        return e;
                    });
                    return null;
                case RequestMakeCall.MessageId:
                    string other = (string)request["OtherDN"], dialled = other;
                    if (Route(request, ref other) is IMessage refused)
                        return refused;
                    call = new Call { Id = new ConnectionId(Interlocked.Increment(ref calls)).ToString(), Type = SwitchDNs().Any(d => d[1] == other) ? CallType.Internal : CallType.Outbound,
                        Media = (MediaType)Convert.ToInt32(request["Extensions"] is KeyValueCollection x ? x["MediaType"] ?? 0 : 0) };
                    call.Parties.Add(dn);
                    call.Parties.Add(other);
                    Merge(call, request["UserData"] as KeyValueCollection);
                    active[call.Id] = call;
                    Dial(call, dn, other, to, dialled);
                    return null;
                case RequestInitiateTransfer.MessageId:
                case RequestInitiateConference.MessageId:
                    // A consultation: the call is held, and a consultation call dialled from the same DN.
                    if (call == null)
                        return Error(request, "No call " + request["ConnID"]);
                    Call held = call;
                    to(dn, () => Party(EventHeld.Create(), held, dn));
                    other = (string)request["OtherDN"];
                    call = new Call { Id = new ConnectionId(Interlocked.Increment(ref calls)).ToString(), Type = CallType.Consult, Previous = held.Id };
                    call.Parties.Add(dn);
                    call.Parties.Add(other);
                    Merge(call, held.UserData);
                    Merge(call, request["UserData"] as KeyValueCollection);
                    active[call.Id] = call;
                    Dial(call, dn, other, to);
                    return null;
                case RequestCompleteTransfer.MessageId:
                case RequestCompleteConference.MessageId:
                    return Complete(request, dn, to);
            }
            if (request.Id == RequestDistributeUserEvent.MessageId)
                return UserEvent((RequestDistributeUserEvent)request, to);
            if (request.Id == RequestMonitorNextCall.MessageId || request.Id == RequestCancelMonitoring.MessageId)
                return Monitoring(request, dn, to);
            if (call == null)
                // A call this server does not hold (released already): ended for the requester alone.
                return request.Id == RequestReleaseCall.MessageId ? Event(request, EventReleased.Create())
                    : Error(request, request.Name + " refused: " + dn + " holds no call " + (request.Contains("ConnID") ? request["ConnID"] : null));
            Call c = call;
            switch (request.Id)
            {
                case RequestAnswerCall.MessageId:
                    foreach (string party in c.Joining.Remove(dn) ? new List<string> { dn } : c.Parties)
                        to(party, () => Party(EventEstablished.Create(), c, party));
                    Observe(c, to);
                    return null;
                case RequestHoldCall.MessageId:
                    to(dn, () => Party(EventHeld.Create(), c, dn));
                    return null;
                case RequestRetrieveCall.MessageId:
                    to(dn, () => Party(EventRetrieved.Create(), c, dn));
                    return null;
                case RequestReleaseCall.MessageId:
                    // The releasing party leaves; a call left with one party ends for it, with more they see it deleted.
                    // Its observers leave with the DN they monitor (scope agent) or with the call's end.
                    to(dn, () => Party(EventReleased.Create(), c, dn));
                    if (c.Observers.ContainsKey(dn))
                    {
                        Leave(c, dn, to, true);
                        return null;
                    }
                    c.Parties.Remove(dn);
                    foreach (Monitor m in c.Observers.Values.Where(m => c.Parties.Count < 2 || m.Agent && m.Target == dn).ToList())
                    {
                        to(m.Supervisor, () => Party(EventReleased.Create(), c, m.Supervisor, m.Target));
                        Leave(c, m.Supervisor, to, c.Parties.Count > 1);
                    }
                    if (c.Parties.Count > 1)
                        foreach (string party in c.Parties.Concat(c.Observers.Keys))
                            to(party, () => Party(EventPartyDeleted.Create(), c, party, null, dn));
                    else
                    {
                        active.Remove(c.Id);
                        foreach (string party in c.Parties)
                            to(party, () => Party(EventReleased.Create(), c, party, dn));
                    }
                    return null;
                case RequestPrivateService.MessageId:
                case RequestAttachUserData.MessageId:
                case RequestUpdateUserData.MessageId:
                case RequestDeletePair.MessageId:
                case RequestDeleteUserData.MessageId:
                    // A SIP server's recording control (start 3013, pause 3015, resume 3016, stop 3014) sets the call's GSIP_RECORD, acknowledged.
                    int record = request.Id == RequestPrivateService.MessageId ? Array.IndexOf(new[] { 3013, 3015, 3016, 3014 }, Convert.ToInt32(request["PrivateMsgID"])) : -1;
                    if (request.Id == RequestPrivateService.MessageId && record < 0)
                        break;
                    if (request.Id == RequestDeleteUserData.MessageId)
                        c.UserData.Clear();
                    else if (request.Id == RequestDeletePair.MessageId)
                        c.UserData.Remove((string)request["Key"]);
                    else if (record >= 0)
                        c.UserData.Set("GSIP_RECORD", new[] { "on", "paused", "resumed", "off" }[record]);
                    else
                        Merge(c, request["UserData"] as KeyValueCollection);
                    to(dn, () => Party(EventAttachedDataChanged.Create(), c, dn));
                    foreach (string party in c.Parties.Where(p => p != dn))
                        to(party, () => Party(EventAttachedDataChanged.Create(), c, party, null, dn));
                    return record < 0 ? null : Event(request, EventACK.Create());
                case RequestSingleStepTransfer.MessageId:
                case RequestSingleStepConference.MessageId:
                case RequestDeleteFromConference.MessageId:
                    return OneStep(request, c, dn, to);
                case RequestQueryCall.MessageId:
                    // The call as the DN sees it (the desktop asks for each call its DN's registration lists).
                    IMessage info = Party(Event(request, EventPartyInfo.Create()), c, dn);
                    info["CallInfoType"] = request["CallInfoType"];
                    return info;
            }
            return Error(request, request.Name + " is not supported on call " + c.Id);
        }

        /// <summary>The request's user data added to the call's (a key given again takes the new value).</summary>
        private static void Merge(Call call, KeyValueCollection data)
        {
            if (data != null)
                foreach (string key in data.AllKeys)
                    call.UserData.Set(key, data[key]);
        }

        /// <summary>A call dialled from a DN: it rings on the other DN's clients, or a number no client holds answers at once;
        /// one routed from the routing point dialled tells the caller that number and the ringing DN it as third party.</summary>
        private void Dial(Call call, string dn, string other, Action<string, Func<IMessage>> to, string dialled = null)
        {
            dialled = dialled == other ? null : dialled;
            to(dn, () => Party(EventDialing.Create(), call, dn, dialled));
            bool held;
            lock (clients) held = clients.ContainsKey(other) && clients[other].Count > 0;
            if (held)
                to(other, () => Party(EventRinging.Create(), call, other, null, dialled));
            else
            {
                to(dn, () => Party(EventEstablished.Create(), call, dn));
                Observe(call, to);
            }
            // An IM session (chat media) is established at once for both, as a SIP server in auto-established mode does: nobody answers it.
            if (held && call.Media == MediaType.MediaChat)
                foreach (string party in call.Parties)
                    to(party, () => Party(EventEstablished.Create(), call, party));
        }

        /// <summary>
        /// Where a routing strategy sends a call dialled to a routing point, from the desktop's attached data: an agent
        /// (IW_RoutingBasedTargetType Agent, IW_RoutingBasedTargetId its employee id) to the
        /// DN it is logged in on (none: null), another target to its id as a number.
        /// </summary>
        private static string Route(KeyValueCollection data)
        {
            string id = data == null ? null : data.GetAsString("IW_RoutingBasedTargetId");
            if (!"Agent".Equals(data?.GetAsString("IW_RoutingBasedTargetType")))
                return string.IsNullOrEmpty(id) ? null : id;
            return DnOfAgent(Person(id)?[4]);
        }

        /// <summary>A request's call to the number other: one dialled to a routing point goes where Route tells from the request's
        /// user data (other its DN), and is refused when its target names nobody (the refusal returned).</summary>
        private static IMessage Route(IMessage request, ref string other)
        {
            string dialled = other;
            if (SwitchDNs().Any(d => d[0] == "RoutingPoint" && d[1] == dialled) && (other = Route(request["UserData"] as KeyValueCollection)) == null)
                return Error(request, "No target to route the call dialled to routing point " + dialled);
            return null;
        }

        /// <summary>
        /// A monitoring asked by the requester's DN (the supervisor) of the DN the request names (OtherDN), in the
        /// request's type, mode and scope (its extensions MonitorMode and MonitorScope); or its cancel.
        /// </summary>
        private IMessage Monitoring(IMessage request, string dn, Action<string, Func<IMessage>> to)
        {
            string target = request["OtherDN"] as string;
            Monitor monitor;
            monitors.TryGetValue(target ?? "", out monitor);
            if (request.Id == RequestCancelMonitoring.MessageId)
            {
                if (monitor == null || monitor.Supervisor != dn)
                    return Error(request, "RequestCancelMonitoring refused: " + dn + " monitors no DN " + target);
                monitors.Remove(target);
                return Event(request, EventMonitoringCancelled.Create());
            }
            if (!SwitchDNs().Any(d => d[1] == target) || !SwitchDNs().Any(d => d[1] == dn) || target == dn)
                return Error(request, "RequestMonitorNextCall refused: no DN " + target + " to monitor from " + dn);
            if (monitor != null && monitor.Supervisor != dn)
                return Error(request, "RequestMonitorNextCall refused: " + target + " is monitored by " + monitor.Supervisor);
            var extensions = request["Extensions"] as KeyValueCollection ?? new KeyValueCollection();
            monitors[target] = new Monitor { Supervisor = dn, Target = target, Type = (MonitorNextCallType)Convert.ToInt32(request["MonitorNextCallType"] ?? 0), Extensions = extensions };
            IMessage reply = Event(request, EventMonitoringNextCall.Create());
            reply["MonitorNextCallType"] = monitors[target].Type;
            reply["Extensions"] = new KeyValueCollection(extensions);
            // A monitoring of one call of a DN already on a call joins that call in progress.
            Call current = monitors[target].Type == MonitorNextCallType.OneCall ? active.Values.FirstOrDefault(c => c.Established && c.Parties.Contains(target)) : null;
            if (current != null)
                Observe(current, to);
            return reply;
        }

        /// <summary>
        /// A call established on a monitored DN: its supervisor's DN joins it as observer, ringing and at once
        /// established, with the monitored DN as the other party; the call's parties see it added as observer.
        /// </summary>
        private void Observe(Call call, Action<string, Func<IMessage>> to)
        {
            call.Established = true;
            foreach (string target in call.Parties.ToList())
            {
                Monitor m;
                if (!monitors.TryGetValue(target, out m) || call.Parties.Contains(m.Supervisor) || call.Observers.ContainsKey(m.Supervisor))
                    continue;
                call.Observers[m.Supervisor] = m;
                Func<IMessage, IMessage> observer = e =>
                {
                    Party(e, call, m.Supervisor, m.Target, call.Parties.FirstOrDefault(p => p != m.Target));
                    e["ThisDNRole"] = DNRole.RoleObserver;
                    e["OtherDNRole"] = call.Parties[0] == m.Target ? DNRole.RoleOrigination : DNRole.RoleDestination;
                    e["Extensions"] = new KeyValueCollection(m.Extensions);
                    return e;
                };
                to(m.Supervisor, () => observer(EventRinging.Create()));
                to(m.Supervisor, () => observer(EventEstablished.Create()));
                foreach (string party in call.Parties)
                    to(party, () =>
                    {
                        IMessage e = Party(EventPartyAdded.Create(), call, party, m.Supervisor, m.Supervisor);
                        e["ThirdPartyDNRole"] = DNRole.RoleObserver;
                        e["Extensions"] = new KeyValueCollection(m.Extensions);
                        return e;
                    });
            }
        }

        /// <summary>An observer leaves the call: the parties staying see it deleted; a monitoring of one call ends, told to its supervisor.</summary>
        private void Leave(Call call, string supervisor, Action<string, Func<IMessage>> to, bool staying)
        {
            Monitor m = call.Observers[supervisor];
            call.Observers.Remove(supervisor);
            foreach (string party in staying ? call.Parties : new List<string>())
                to(party, () => Party(EventPartyDeleted.Create(), call, party, null, supervisor));
            if (m.Type == MonitorNextCallType.OneCall && monitors.TryGetValue(m.Target, out Monitor current) && current == m)
            {
                monitors.Remove(m.Target);
                to(supervisor, () =>
                {
                    IMessage e = EventMonitoringCancelled.Create();
                    e["ThisDN"] = supervisor;
                    e["OtherDN"] = m.Target;
                    return e;
                });
            }
        }

        /// <summary>
        /// Completes a transfer or conference from the DN: of the two calls, the consultation (the one whose
        /// PreviousConnID is the other) ends for the DN. In a transfer the DN leaves the first call too and the
        /// consulted parties take its place; in a conference they join it.
        /// </summary>
        private IMessage Complete(IMessage request, string dn, Action<string, Func<IMessage>> to)
        {
            string second = request.Contains("TransferConnID") ? request["TransferConnID"] + "" : request["ConferenceConnID"] + "";
            Call one, two;
            if (!active.TryGetValue(request["ConnID"] + "", out one) || !active.TryGetValue(second, out two))
                return Error(request, "No such calls");
            Call first = two.Previous == one.Id ? one : two, consult = first == one ? two : one;
            string origin = first.Parties[0];
            active.Remove(consult.Id);
            to(dn, () => Party(EventReleased.Create(), consult, dn));
            List<string> joined = consult.Parties.Where(p => p != dn).ToList();
            Merge(first, consult.UserData);
            bool transfer = request.Id == RequestCompleteTransfer.MessageId;
            List<string> stay = first.Parties.Where(p => p != dn).ToList();
            if (transfer)
            {
                to(dn, () => Party(EventReleased.Create(), first, dn));
                first.Parties.Remove(dn);
            }
            else
                to(dn, () => Party(EventRetrieved.Create(), first, dn));
            first.Parties.AddRange(joined);
            foreach (string party in joined)
                to(party, () =>
                {
                    IMessage e = Party(EventPartyChanged.Create(), first, party, transfer ? stay.FirstOrDefault() : dn, dn);
                    e["PreviousConnID"] = new ConnectionId(consult.Id);
                    return transfer ? Transferred(e, first, party, consult.Parties[0], consult.Id) : e;
                });
            foreach (string party in stay)
                foreach (string added in joined)
                    to(party, () => transfer ? Transferred(Party(EventPartyChanged.Create(), first, party, added, dn), first, party, origin) : Party(EventPartyAdded.Create(), first, party, added, dn));
            if (!transfer)
                foreach (string added in joined)
                    to(dn, () => Party(EventPartyAdded.Create(), first, dn, added, dn));
            return null;
        }

        /// <summary>
        /// A single-step transfer or conference brings the DN the request names (OtherDN; a routing point's routed as a call
        /// dialled to it is) into the call: it rings on its clients (a number no client holds answers at once); in a transfer the requester leaves and the parties staying
        /// see theirs changed, in a conference they see it added. A delete from a conference takes the DN out of the call
        /// (it is released) and the parties staying see it deleted.
        /// </summary>
        private IMessage OneStep(IMessage request, Call c, string dn, Action<string, Func<IMessage>> to)
        {
            string other = request["OtherDN"] as string;
            bool delete = request.Id == RequestDeleteFromConference.MessageId, transfer = request.Id == RequestSingleStepTransfer.MessageId;
            if (!delete && Route(request, ref other) is IMessage refused)
                return refused;
            if (string.IsNullOrEmpty(other) || c.Parties.Contains(other) != delete || delete && c.Parties.Count < 3)
                return Error(request, request.Name + " refused: " + other + (delete ? " is not one of three or more parties of call " : " is a party of call ") + c.Id);
            if (delete)
            {
                c.Parties.Remove(other);
                c.Joining.Remove(other);
                to(other, () => Party(EventReleased.Create(), c, other, dn));
                foreach (string party in c.Parties.Concat(c.Observers.Keys))
                    to(party, () => Party(EventPartyDeleted.Create(), c, party, null, other));
                return null;
            }
            Merge(c, request["UserData"] as KeyValueCollection);
            string origin = c.Parties[0];
            if (transfer)
            {
                to(dn, () => Party(EventReleased.Create(), c, dn, other));
                c.Parties.Remove(dn);
            }
            List<string> told = c.Parties.Concat(c.Observers.Keys).ToList();
            c.Parties.Add(other);
            foreach (string party in told)
                to(party, () => transfer ? Transferred(Party(EventPartyChanged.Create(), c, party, other, dn), c, party, origin) : Party(EventPartyAdded.Create(), c, party, other, dn));
            bool held;
            lock (clients) held = clients.ContainsKey(other) && clients[other].Count > 0;
            if (held && c.Joining.Add(other))
                to(other, () => Party(EventRinging.Create(), c, other, transfer ? told.FirstOrDefault() : dn, dn));
            return null;
        }

        /// <summary>
        /// A user event: EventUserEvent, with the event's properties, to the clients registered on the DN the
        /// request names (its CommunicationDN); one on a call (its ConnID) goes to the call's other parties instead,
        /// each as its own DN with the sender as the other, and the sender gets it as its answer; otherwise the requester gets EventACK.
        /// </summary>
        private IMessage UserEvent(RequestDistributeUserEvent request, Action<string, Func<IMessage>> to)
        {
            CommonProperties properties = request.UserEvent;
            string target = request.CommunicationDN;
            string from = properties != null && properties.ThisDN != null ? properties.ThisDN : target;
            Call call = null;
            if (properties != null && properties.ConnID != null)
                active.TryGetValue(properties.ConnID.ToString(), out call);
            Func<string, IMessage> make = party =>
            {
                EventUserEvent e = EventUserEvent.Create();
                e.ThisDN = call != null ? party : from;
                if (properties != null)
                {
                    e.OtherDN = call != null ? (party == from ? call.Parties.FirstOrDefault(p => p != from) : from) : properties.OtherDN;
                    e.ConnID = properties.ConnID;
                    e.AgentID = properties.AgentID;
                    e.UserData = properties.UserData;
                    e.UserEvent = properties.UserEvent;
                    e.Extensions = properties.Extensions;
                }
                return e;
            };
            foreach (string party in call != null ? call.Parties.Where(p => p != from).ToList() : new List<string> { target })
                to(party, () => make(party));
            // On a call the sender's own party gets the event too, as its answer.
            if (call != null)
                return make(from);
            IMessage ack = EventACK.Create();
            ack["ThisDN"] = target;
            return ack;
        }

        /// <summary>
        /// The protocol's factory, plus the registration (#0) that the client writes straight to
        /// its transport, read as a generic message (the library has no class for it).
        /// </summary>
        internal sealed class Factory : TServerProtocolFactory
        {
            protected override IMessage CreateRequest(int id)
            {
                if (id != 0)
                    return base.CreateRequest(id);
                var attributes = new Hashtable
                {
                    { "ProtocolVersion", new AttributeInfo(typeof(string), "ProtocolVersion", "0") },
                    { "ApplicationName", new AttributeInfo(typeof(string), "ApplicationName", "64") }
                };
                return ProtocolUnknownMessage.Create(0, attributes, null, ProtocolDescription);
            }
        }
    }
}
