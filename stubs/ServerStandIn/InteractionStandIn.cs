// A plain stand-in for the interaction server (base port + 3), which cannot be had here: it
// registers clients (and unregisters them) under a proxy client id that each of its events to them carries, keeps each
// logged-in agent's media and their ready states, and holds the interactions submitted to it. One
// submitted as inbound to a queue that App.config (Queues) marks inbound is offered (EventInvite)
// to an agent Ready on its media; the agent's requests on an interaction (accept, reject, stop
// processing, place in queue or workbin, change properties, transfer, pull) are answered from
// what it holds, and App.config (Workbins) names the workbin types; the invite names the queues
// the submit named (InQueues, OutQueues), and a client that asked for a workbin's notifications is
// told each interaction placed in or taken out of it. An agent logs in as a person of
// CfgPersons (by employee id, E-101 on) at a place of CfgPlaces; it sets do-not-disturb on and
// off and changes the reason of a media's state. A client reporting on a place is told the state
// of the agent logged in there (its DND and media) at the start and on each change, and each
// interaction that agent takes on or leaves. A snapshot holds the interactions its condition
// picks (clauses Name = 'value', <> or like, joined by and / or; Name an interaction property,
// with or without its "Interaction", or a user data key). An agent added to an interaction
// (conference: invited; intrude) is one of its parties. A request naming an interaction, queue,
// agent, place or snapshot it doesn't hold, or one it doesn't serve, gets EventError.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.OpenMedia.Protocols;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events;

namespace ServerStandIn
{
    /// <summary>
    /// Interaction server (base port + 3): registrations, agents and their media, and the
    /// interactions it holds (see the file's header).
    /// </summary>
    sealed class InteractionStandIn : StandIn
    {
        /// <summary>An agent logged in through a client: its place, tenant and media (ready or not).</summary>
        private sealed class Agent
        {
            public DuplexChannel Client;
            public string Id, Place;
            public int Tenant;
            public bool Dnd;
            public readonly Dictionary<string, bool> Media = new Dictionary<string, bool>();
        }

        /// <summary>An interaction held: its properties, and the agent it is offered to or handled by.</summary>
        private sealed class Held
        {
            public InteractionProperties Properties;
            public KeyValueCollection InQueues, OutQueues;
            public Agent Agent;
            public int Ticket;
            public readonly List<Agent> Rejected = new List<Agent>();
            // The agents added to it (conference, intrude).
            public readonly List<Agent> Parties = new List<Agent>();
        }

        private readonly object sync = new object();
        private readonly Dictionary<DuplexChannel, int> proxies = new Dictionary<DuplexChannel, int>();
        private readonly Dictionary<DuplexChannel, Agent> agents = new Dictionary<DuplexChannel, Agent>();
        private readonly Dictionary<string, Held> held = new Dictionary<string, Held>();
        private readonly Dictionary<string, string[][]> queues = Data("Queues").ToDictionary(q => q.Key, q => q.Value);
        // The workbins each client asked to be notified of.
        private readonly List<KeyValuePair<DuplexChannel, WorkbinInfo>> watching = new List<KeyValuePair<DuplexChannel, WorkbinInfo>>();
        // The places each client reports on, and the interactions each snapshot holds.
        private readonly List<KeyValuePair<DuplexChannel, string>> reporting = new List<KeyValuePair<DuplexChannel, string>>();
        private readonly Dictionary<int, string[]> snapshots = new Dictionary<int, string[]>();
        private int lastProxy, lastTicket, lastInteraction, lastSnapshot;

        public InteractionStandIn(int basePort) : base(basePort + 3, new InteractionServerProtocolFactory()) { }

        private bool Inbound(string queue)
        {
            string[][] pairs;
            return queue != null && queues.TryGetValue(queue, out pairs) && pairs.Any(p => p[0] == "direction" && p[1] == "inbound");
        }

        /// <summary>The event for the client: it carries the client's proxy id.</summary>
        private IMessage For(DuplexChannel client, IMessage message)
        {
            int proxy;
            lock (sync) proxies.TryGetValue(client, out proxy);
            message["ProxyClientId"] = proxy;
            return message;
        }

        /// <summary>The error for a request naming what isn't held: Error_unknown_interaction (43) an interaction it doesn't hold, 1 an interaction not in the agent's hands, 2 a queue, 3 an agent, 4 a workbin, 5 a place; 6 a request not served; 7 a snapshot.</summary>
        private static IMessage Error(int code, string description)
        {
            EventError error = EventError.Create();
            error.ErrorCode = code;
            error.ErrorDescription = description;
            return error;
        }

        private static void Unset(InteractionProperties properties, string name)
        {
            ((IDataSupport)properties).Properties.Remove(name);
        }

        /// <summary>The interaction's properties as a collection (its text, number and collection values).</summary>
        private static KeyValueCollection Collection(InteractionProperties properties)
        {
            var all = new KeyValueCollection();
            foreach (DictionaryEntry p in ((IDataSupport)properties).Properties)
                if (p.Value is string || p.Value is int || p.Value is KeyValueCollection) all.Add((string)p.Key, p.Value);
                else if (p.Value is Enum) all.Add((string)p.Key, p.Value.ToString());
            return all;
        }

        private static void Merge(KeyValueCollection into, object changes, bool delete = false)
        {
            var pairs = changes as KeyValueCollection;
            if (pairs != null)
                foreach (string key in pairs.AllKeys)
                    if (delete) into.Remove(key); else into[key] = pairs[key];
        }

        /// <summary>
        /// Offers the interaction to an agent Ready on its media that has not rejected it (the one
        /// named when given): EventInvite to that agent's client. False when none is.
        /// </summary>
        private bool Offer(Held interaction, Agent to = null)
        {
            EventInvite invite;
            lock (sync)
            {
                string media = (string)interaction.Properties["InteractionMediatype"];
                bool ready;
                Agent agent = to ?? agents.Values.FirstOrDefault(a => a.Media.TryGetValue(media, out ready) && ready && !interaction.Rejected.Contains(a) && !Gone(a));
                if (agent == null) return false;
                interaction.Agent = agent;
                interaction.Ticket = ++lastTicket;
                interaction.Properties["InteractionState"] = InteractionState.Routing;
                interaction.Properties["InteractionAgentId"] = agent.Id;
                interaction.Properties["InteractionPlaceId"] = agent.Place;
                invite = EventInvite.Create();
                invite.TicketId = interaction.Ticket;
                invite.Interaction = interaction.Properties;
                invite.InQueues = interaction.InQueues ?? new KeyValueCollection();
                invite.OutQueues = interaction.OutQueues ?? new KeyValueCollection();
                invite.VisibilityMode = VisibilityMode.Conference;
            }
            interaction.Agent.Client.Send(For(interaction.Agent.Client, invite));
            return true;
        }

        /// <summary>Whether the agent's client is gone.</summary>
        private static bool Gone(Agent agent)
        {
            return agent.Client.State != ChannelState.Opened;
        }

        /// <summary>Offers the interactions waiting in inbound queues (or left by an agent gone) to whoever is Ready for them.</summary>
        private void OfferWaiting()
        {
            Held[] waiting;
            lock (sync) waiting = held.Values.Where(h => (h.Agent == null || Gone(h.Agent)) && Inbound((string)h.Properties["InteractionQueue"])).ToArray();
            foreach (Held interaction in waiting) Offer(interaction);
        }

        /// <summary>
        /// Tells each client watching the workbin the interaction was placed in or taken out of
        /// (its type, and the agent or place it belongs to) of the change.
        /// </summary>
        private void Notify(string type, string agentId, string placeId, InteractionProperties properties, InteractionOperation operation, WorkbinContentOperation change)
        {
            KeyValuePair<DuplexChannel, WorkbinInfo>[] told;
            lock (sync) told = watching.Where(w => w.Value.WorkbinTypeId == type && (w.Value.WorkbinAgentId == null || w.Value.WorkbinAgentId == agentId)
                && (w.Value.WorkbinPlaceId == null || w.Value.WorkbinPlaceId == placeId) && w.Key.State == ChannelState.Opened).ToArray();
            foreach (var w in told)
            {
                EventWorkbinContentChanged changed = EventWorkbinContentChanged.Create(w.Value);
                changed.Operation = operation;
                changed.WorkbinContentOperation = change;
                changed.Interaction = properties;
                w.Key.Send(For(w.Key, changed));
            }
        }

        private AgentDescription Description(Agent agent)
        {
            return AgentDescription.Create(agent.Tenant, agent.Place, agent.Id);
        }

        /// <summary>Tells each client reporting on the place the event made for it.</summary>
        private void Report(string place, Func<IMessage> made)
        {
            DuplexChannel[] told;
            lock (sync) told = reporting.Where(r => r.Value == place && r.Key.State == ChannelState.Opened).Select(r => r.Key).Distinct().ToArray();
            foreach (DuplexChannel client in told) client.Send(For(client, made()));
        }

        /// <summary>The agent's state: its DND and its media, each ready (1) or not (0).</summary>
        private IMessage Status(Agent agent)
        {
            var media = new KeyValueCollection();
            lock (sync) foreach (var m in agent.Media) media.Add(m.Key, m.Value ? 1 : 0);
            return EventCurrentAgentStatus.Create(0, agent.Dnd, media, new KeyValueCollection(), Description(agent), null, DateTime.Now);
        }

        /// <summary>The interaction's party the agent is (added: it takes it on; removed: it leaves it), for the clients reporting on its place.</summary>
        private IMessage Party(bool added, Held interaction, Agent agent)
        {
            PartyInfo party = PartyInfo.Create();
            party.AgentId = agent.Id;
            party.PlaceId = agent.Place;
            party.TenantId = agent.Tenant;
            if (!added) return EventPartyRemoved.Create(DateTime.Now, interaction.Properties, null, party, null);
            EventPartyAdded partyAdded = EventPartyAdded.Create();
            partyAdded.EventTime = DateTime.Now;
            partyAdded.Interaction = interaction.Properties;
            partyAdded.Party = party;
            return partyAdded;
        }

        /// <summary>Whether the snapshot's condition picks the interaction (see the file's header).</summary>
        private static bool Picks(InteractionProperties properties, string condition)
        {
            if (string.IsNullOrWhiteSpace(condition)) return true;
            KeyValueCollection all = Collection(properties), data = properties["InteractionUserData"] as KeyValueCollection ?? new KeyValueCollection();
            const RegexOptions ignore = RegexOptions.IgnoreCase;
            return Regex.Split(condition.Replace("(", " ").Replace(")", " "), @"\s+or\s+", ignore).Any(any => Regex.Split(any, @"\s+and\s+", ignore).All(clause =>
            {
                Match m = Regex.Match(clause.Trim(), @"^(\w+)\s*(=|<>|!=|like)\s*'?([^']*)'?$", ignore);
                if (!m.Success) return false;
                string name = all.AllKeys.FirstOrDefault(k => string.Equals(k, m.Groups[1].Value, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(k, "Interaction" + m.Groups[1].Value, StringComparison.OrdinalIgnoreCase));
                object value = name != null ? all[name] : data[m.Groups[1].Value];
                string text = value != null ? value.ToString() : null, wanted = m.Groups[3].Value;
                switch (m.Groups[2].Value.ToLowerInvariant())
                {
                    case "=": return string.Equals(text, wanted, StringComparison.OrdinalIgnoreCase);
                    case "like": return text != null && Regex.IsMatch(text, "^" + Regex.Escape(wanted).Replace("%", ".*").Replace("_", ".") + "$", ignore);
                    default: return !string.Equals(text, wanted, StringComparison.OrdinalIgnoreCase);
                }
            }));
        }

        protected override IEnumerable<IMessage> Answer(IMessage request, DuplexChannel client)
        {
            Agent agent;
            lock (sync) agents.TryGetValue(client, out agent);
            string id = request.Contains("InteractionId") ? request["InteractionId"] as string : null;
            Held interaction = null;
            if (id != null) lock (sync) held.TryGetValue(id, out interaction);
            if (id != null && interaction == null && request.Name != "RequestSubmit")
            {
                yield return For(client, Error((int)Errors.Error_unknown_interaction, "Interaction " + id + " is not held"));
                yield break;
            }
            if (agent == null && (request.Name.EndsWith("Media") || request.Name.Contains("DoNotDisturb") || request.Name == "RequestChangeMediaStateReason"
                || request.Name == "RequestAgentLogout" || request.Name == "RequestIntrude"))
            {
                yield return For(client, Error(3, "No agent is logged in on this client"));
                yield break;
            }
            if (request.Contains("Workbin") && !(request["Workbin"] is WorkbinInfo))
            {
                yield return For(client, Error(4, request.Name + " names no workbin"));
                yield break;
            }
            // The agent handling the interaction named, before the request.
            Agent handling = interaction != null ? interaction.Agent : null;
            Held left = interaction;
            IMessage reply = null;
            bool offer = false;
            // What the answer is followed by (the notifications of a workbin's change).
            Action then = null;
            string media = request.Contains("MediaTypeName") ? request["MediaTypeName"] as string : null;
            switch (request.Name)
            {
                case "RequestRegisterClient":
                    EventAck registered = EventAck.Create();
                    lock (sync) proxies[client] = ++lastProxy;
                    registered.Extension = new KeyValueCollection { { "ServerVersion", GetType().Assembly.GetName().Version.ToString() } };
                    reply = registered;
                    break;
                case "RequestUnregisterClient":
                    reply = EventAck.Create();
                    then = () => { lock (sync) proxies.Remove(client); };
                    break;
                case "RequestAgentLogin":
                    // A person of the configuration (by employee id, as the configuration stand-in gives them) at one of its places.
                    if (Person(request["AgentId"] as string) == null)
                    {
                        reply = Error(3, "Agent " + request["AgentId"] + " is unknown");
                        break;
                    }
                    if (!Data("CfgPlaces").Any(p => p.Key == request["PlaceId"] as string))
                    {
                        reply = Error(5, "Place " + request["PlaceId"] + " is unknown");
                        break;
                    }
                    agent = new Agent { Client = client, Id = (string)request["AgentId"], Place = (string)request["PlaceId"], Tenant = request["TenantId"] as int? ?? 0 };
                    var mediaList = request["MediaList"] as KeyValueCollection ?? new KeyValueCollection();
                    foreach (string name in mediaList.AllKeys) agent.Media[name] = mediaList.GetAsInt(name) != 0;
                    lock (sync) agents[client] = agent;
                    EventAgentLogin loggedIn = EventAgentLogin.Create();
                    loggedIn.MediaList = mediaList;
                    loggedIn.AgentDescription = Description(agent);
                    loggedIn.Reason = (ReasonInfo)request["Reason"];
                    loggedIn.EventTime = DateTime.Now;
                    reply = loggedIn;
                    offer = true;
                    break;
                case "RequestAgentLogout":
                    lock (sync) agents.Remove(client);
                    reply = EventAgentLogout.Create(DateTime.Now, Description(agent), null);
                    Agent gone = agent;
                    then = () => Report(gone.Place, () => EventAgentLogout.Create(DateTime.Now, Description(gone), null));
                    break;
                case "RequestDoNotDisturbOn":
                case "RequestDoNotDisturbOff":
                    lock (sync) agent.Dnd = request.Name.EndsWith("On");
                    EventDoNotDisturbOn dndOn = agent.Dnd ? EventDoNotDisturbOn.Create(DateTime.Now, Description(agent), null) : null;
                    EventDoNotDisturbOff dndOff = agent.Dnd ? null : EventDoNotDisturbOff.Create(DateTime.Now, Description(agent), null);
                    if (dndOn != null) dndOn.Reason = (ReasonInfo)request["Reason"]; else dndOff.Reason = (ReasonInfo)request["Reason"];
                    reply = (IMessage)dndOn ?? dndOff;
                    break;
                case "RequestChangeMediaStateReason":
                    // The media keeps its state (ready or not); its event carries the new reason.
                    if (media == null || !agent.Media.ContainsKey(media))
                    {
                        reply = Error(3, "Agent " + agent.Id + " is not logged in on media " + media);
                        break;
                    }
                    reply = EventMediaStateReasonChanged.Create();
                    break;
                case "RequestStartPlaceAgentStateReporting":
                case "RequestStopPlaceAgentStateReporting":
                    string reported = request["PlaceId"] as string;
                    if (!Data("CfgPlaces").Any(p => p.Key == reported))
                    {
                        reply = Error(5, "Place " + reported + " is unknown");
                        break;
                    }
                    var reportedOn = new KeyValuePair<DuplexChannel, string>(client, reported);
                    lock (sync) if (request.Name.Contains("Start")) reporting.Add(reportedOn); else reporting.Remove(reportedOn);
                    reply = EventAck.Create();
                    if (request.Name.Contains("Stop")) break;
                    // The agent logged in there, and the interactions it handles.
                    then = () =>
                    {
                        Agent there;
                        Held[] handled;
                        lock (sync)
                        {
                            there = agents.Values.FirstOrDefault(a => a.Place == reported && !Gone(a));
                            handled = held.Values.Where(h => h.Agent == there && there != null && h.Properties["InteractionAssignedTo"] != null).ToArray();
                        }
                        if (there == null) return;
                        client.Send(For(client, Status(there)));
                        foreach (Held h in handled) client.Send(For(client, Party(true, h, there)));
                    };
                    break;
                case "RequestTakeSnapshot":
                    string[] picked;
                    lock (sync)
                    {
                        picked = held.Values.Where(h => Picks(h.Properties, request["Condition"] as string)).Select(h => (string)h.Properties["InteractionId"]).ToArray();
                        snapshots[++lastSnapshot] = picked;
                    }
                    reply = EventSnapshotTaken.Create(0, null, lastSnapshot, picked.Length, false);
                    break;
                case "RequestGetSnapshotInteractions":
                case "RequestReleaseSnapshot":
                    int snapshotId = request["SnapshotId"] as int? ?? 0;
                    lock (sync) snapshots.TryGetValue(snapshotId, out picked);
                    if (picked == null)
                    {
                        reply = Error(7, "Snapshot " + snapshotId + " is not held");
                        break;
                    }
                    if (request.Name == "RequestReleaseSnapshot")
                    {
                        lock (sync) snapshots.Remove(snapshotId);
                        reply = EventAck.Create();
                        break;
                    }
                    // Those still held, from the one asked for on (numbered from 0), as many as asked (0: all).
                    int from = Math.Max(0, request["StartFrom"] as int? ?? 0), count = request["NumberOfInteractions"] as int? ?? 0;
                    var inSnapshot = new KeyValueCollection();
                    lock (sync)
                        foreach (string one in picked.Skip(from).Take(count > 0 ? count : picked.Length))
                            if (held.TryGetValue(one, out interaction)) inSnapshot.Add(one, Collection(interaction.Properties));
                    EventSnapshotInteractions listed = EventSnapshotInteractions.Create();
                    listed.SnapshotId = snapshotId;
                    listed.Interactions = inSnapshot;
                    reply = listed;
                    break;
                case "RequestConference":
                case "RequestIntrude":
                    // Conference: the agent named is invited to it; intrude: the agent asking joins it.
                    Agent added = agent;
                    if (request.Name == "RequestConference")
                        lock (sync) added = agents.Values.FirstOrDefault(a => !Gone(a) && (a.Id == request["AgentId"] as string || a.Place == request["PlaceId"] as string));
                    if (added == null || interaction.Agent == null)
                    {
                        reply = added == null ? Error(3, "No agent " + (request["AgentId"] ?? request["PlaceId"]) + " is logged in") : Error(1, "Interaction " + id + " is handled by no agent");
                        break;
                    }
                    lock (sync) if (!interaction.Parties.Contains(added)) interaction.Parties.Add(added);
                    reply = EventAck.Create();
                    Held joined = interaction;
                    var visibility = request["VisibilityMode"] is VisibilityMode ? (VisibilityMode)request["VisibilityMode"] : VisibilityMode.Conference;
                    then = () =>
                    {
                        if (request.Name == "RequestConference")
                        {
                            EventInvite invited = EventInvite.Create();
                            invited.TicketId = joined.Ticket;
                            invited.Interaction = joined.Properties;
                            invited.VisibilityMode = visibility;
                            added.Client.Send(For(added.Client, invited));
                        }
                        // Those who handle it are told of the party added.
                        joined.Agent.Client.Send(For(joined.Agent.Client, Party(true, joined, added)));
                        Report(joined.Agent.Place, () => Party(true, joined, added));
                    };
                    break;
                case "RequestAddMedia":
                    lock (sync) agent.Media[media] = false;
                    reply = EventMediaAdded.Create();
                    break;
                case "RequestRemoveMedia":
                    lock (sync) agent.Media.Remove(media);
                    reply = EventMediaRemoved.Create();
                    break;
                case "RequestCancelNotReadyForMedia":
                    lock (sync) agent.Media[media] = offer = true;
                    reply = EventReadyForMedia.Create();
                    break;
                case "RequestNotReadyForMedia":
                    lock (sync) agent.Media[media] = false;
                    reply = EventNotReadyForMedia.Create();
                    break;
                case "RequestSubmit":
                    string queue = request["Queue"] as string;
                    if (queue != null && !queues.ContainsKey(queue))
                    {
                        reply = Error(2, "Queue " + queue + " is unknown");
                        break;
                    }
                    InteractionProperties properties = InteractionProperties.Create();
                    lock (sync) properties["InteractionId"] = id ?? (++lastInteraction).ToString("X4") + DateTime.Now.Ticks.ToString("X");
                    properties["InteractionMediatype"] = request["MediaType"];
                    properties["InteractionType"] = request["InteractionType"];
                    if (request["InteractionSubtype"] != null) properties["InteractionSubtype"] = request["InteractionSubtype"];
                    if (request["ParentInteractionId"] != null) properties["InteractionParentInteractionId"] = request["ParentInteractionId"];
                    if (request["IsOnline"] != null) properties["InteractionIsOnline"] = request["IsOnline"];
                    properties["InteractionTenantId"] = request["TenantId"] as int? ?? (agent != null ? agent.Tenant : 0);
                    if (queue != null) properties["InteractionQueue"] = queue;
                    properties["InteractionState"] = InteractionState.Queued;
                    properties["InteractionSubmittedAt"] = DateTime.Now;
                    if (agent != null) properties["InteractionSubmittedBy"] = agent.Id;
                    var userData = new KeyValueCollection();
                    Merge(userData, request["UserData"]);
                    // A chat is held in a session of the chat server, beside this one (base port + 6).
                    var here = (IPEndPoint)LocalEndPoint;
                    if ("chat".Equals(request["MediaType"]) && !userData.ContainsKey("ChatServerHost"))
                    {
                        userData["ChatServerHost"] = here.Address.ToString();
                        userData["ChatServerPort"] = (here.Port + 3).ToString();
                    }
                    properties["InteractionUserData"] = userData;
                    interaction = new Held { Properties = properties, InQueues = request["InQueues"] as KeyValueCollection, OutQueues = request["OutQueues"] as KeyValueCollection };
                    lock (sync) held[(string)properties["InteractionId"]] = interaction;
                    EventAck submitted = EventAck.Create();
                    submitted.Extension = new KeyValueCollection { { "InteractionId", (string)properties["InteractionId"] } };
                    reply = submitted;
                    // The desktop's own drafts (outbound) are held; an inbound one in an inbound queue is offered.
                    offer = "Inbound".Equals(request["InteractionType"]) && Inbound(queue);
                    break;
                case "RequestAccept":
                    if ((interaction.Agent != agent && !interaction.Parties.Contains(agent)) || interaction.Ticket != (int)request["TicketId"])
                    {
                        reply = Error(1, "Interaction " + id + " is not offered to this agent under ticket " + request["TicketId"]);
                        break;
                    }
                    reply = EventAck.Create();
                    if (interaction.Agent != agent) break;
                    interaction.Properties["InteractionState"] = InteractionState.Handling;
                    interaction.Properties["InteractionAssignedTo"] = agent.Id;
                    interaction.Properties["InteractionAssignedAt"] = DateTime.Now;
                    Held accepted = interaction;
                    then = () => Report(agent.Place, () => Party(true, accepted, agent));
                    break;
                case "RequestReject":
                    lock (sync)
                    {
                        interaction.Rejected.Add(interaction.Agent);
                        interaction.Agent = null;
                    }
                    interaction.Properties["InteractionState"] = InteractionState.Queued;
                    reply = EventAck.Create();
                    offer = true;
                    break;
                case "RequestStopProcessing":
                    lock (sync) held.Remove(id);
                    reply = EventAck.Create();
                    break;
                case "RequestLeaveInteraction":
                    lock (sync) interaction.Agent = null;
                    reply = EventAck.Create();
                    break;
                case "RequestPlaceInQueue":
                    queue = request["Queue"] as string;
                    // __BACK__: the queue it came from.
                    if (queue == "__BACK__") queue = (string)interaction.Properties["InteractionQueue"];
                    if (queue == null || !queues.ContainsKey(queue))
                    {
                        reply = Error(2, "Queue " + queue + " is unknown");
                        break;
                    }
                    lock (sync)
                    {
                        interaction.Agent = null;
                        interaction.Rejected.Clear();
                    }
                    interaction.Properties["InteractionQueue"] = queue;
                    interaction.Properties["InteractionState"] = InteractionState.Queued;
                    Unset(interaction.Properties, "InteractionWorkbinTypeId");
                    foreach (string handled in new[] { "InteractionAgentId", "InteractionPlaceId", "InteractionAssignedTo", "InteractionAssignedAt" })
                        Unset(interaction.Properties, handled);
                    reply = EventAck.Create();
                    offer = Inbound(queue);
                    break;
                case "RequestChangeProperties":
                    var data = (KeyValueCollection)interaction.Properties["InteractionUserData"];
                    Merge(data, request["AddedProperties"]);
                    Merge(data, request["ChangedProperties"]);
                    Merge(data, request["DeletedProperties"], true);
                    reply = EventAck.Create();
                    break;
                case "RequestTransfer":
                    Agent target;
                    lock (sync) target = agents.Values.FirstOrDefault(a => a.Id == request["AgentId"] as string || a.Place == request["PlaceId"] as string);
                    if (target == null)
                    {
                        reply = Error(3, "No agent " + (request["AgentId"] ?? request["PlaceId"]) + " is logged in");
                        break;
                    }
                    reply = EventAck.Create();
                    yield return For(client, reply);
                    Offer(interaction, target);
                    yield break;
                case "RequestPlaceInWorkbin":
                    var workbin = (WorkbinInfo)request["Workbin"];
                    lock (sync) interaction.Agent = null;
                    interaction.Properties["InteractionWorkbinTypeId"] = workbin.WorkbinTypeId;
                    Unset(interaction.Properties, "InteractionAgentId");
                    Unset(interaction.Properties, "InteractionPlaceId");
                    if (workbin.WorkbinAgentId != null) interaction.Properties["InteractionAgentId"] = workbin.WorkbinAgentId;
                    if (workbin.WorkbinPlaceId != null) interaction.Properties["InteractionPlaceId"] = workbin.WorkbinPlaceId;
                    Unset(interaction.Properties, "InteractionQueue");
                    interaction.Properties["InteractionState"] = InteractionState.Queued;
                    reply = EventAck.Create();
                    then = () => Notify(workbin.WorkbinTypeId, workbin.WorkbinAgentId, workbin.WorkbinPlaceId, interaction.Properties, InteractionOperation.PlaceInWorkbin, WorkbinContentOperation.PlacedIn);
                    break;
                case "RequestGetWorkbinContent":
                    workbin = (WorkbinInfo)request["Workbin"];
                    var content = new KeyValueCollection();
                    lock (sync)
                        foreach (Held h in held.Values.Where(h => (string)h.Properties["InteractionWorkbinTypeId"] == workbin.WorkbinTypeId
                            && (workbin.WorkbinAgentId == null || workbin.WorkbinAgentId == (string)h.Properties["InteractionAgentId"])
                            && (workbin.WorkbinPlaceId == null || workbin.WorkbinPlaceId == (string)h.Properties["InteractionPlaceId"])))
                            content.Add((string)h.Properties["InteractionId"], Collection(h.Properties));
                    EventWorkbinContent inBin = EventWorkbinContent.Create();
                    inBin.Interactions = content;
                    reply = inBin;
                    break;
                case "RequestPull":
                    var pulled = new KeyValueCollection();
                    var parameters = request["PullParameters"] as KeyValueCollection ?? new KeyValueCollection();
                    string wanted = parameters.GetAsString("InteractionId");
                    string[] bin = null;
                    lock (sync)
                        if (wanted != null && held.TryGetValue(wanted, out interaction) && interaction.Agent == null && agent != null)
                        {
                            // The workbin it is taken out of, if any.
                            if (interaction.Properties["InteractionWorkbinTypeId"] != null)
                                bin = new[] { (string)interaction.Properties["InteractionWorkbinTypeId"], (string)interaction.Properties["InteractionAgentId"], (string)interaction.Properties["InteractionPlaceId"] };
                            interaction.Agent = agent;
                            Unset(interaction.Properties, "InteractionWorkbinTypeId");
                            interaction.Properties["InteractionState"] = InteractionState.Handling;
                            interaction.Properties["InteractionAgentId"] = agent.Id;
                            interaction.Properties["InteractionPlaceId"] = agent.Place;
                            pulled.Add(wanted, Collection(interaction.Properties));
                        }
                    if (pulled.Count == 0)
                    {
                        reply = Error(1, "Interaction " + wanted + " is not held or is taken");
                        break;
                    }
                    EventPulledInteractions taken = EventPulledInteractions.Create();
                    taken.Interactions = pulled;
                    reply = taken;
                    if (bin != null) then = () => Notify(bin[0], bin[1], bin[2], interaction.Properties, InteractionOperation.Pull, WorkbinContentOperation.TakenOut);
                    break;
                case "RequestGetInteractionProperties":
                    EventInteractionProperties described = EventInteractionProperties.Create();
                    described.Interaction = interaction.Properties;
                    reply = described;
                    break;
                case "RequestWorkbinTypesInfo":
                    var types = new KeyValueCollection();
                    foreach (var type in Data("Workbins"))
                    {
                        var description = new KeyValueCollection();
                        foreach (string[] pair in type.Value) description.Add(pair[0], int.Parse(pair[1]));
                        types.Add(type.Key, description);
                    }
                    EventWorkbinTypesInfo info = EventWorkbinTypesInfo.Create();
                    info.WorkbinTypes = types;
                    reply = info;
                    break;
                case "RequestWorkbinNotifications":
                    lock (sync) watching.Add(new KeyValuePair<DuplexChannel, WorkbinInfo>(client, (WorkbinInfo)request["Workbin"]));
                    reply = EventAck.Create();
                    break;
                default:
                    reply = Error(6, request.Name + " is not served");
                    break;
            }
            // The clients reporting on a place are told of its agent's new state, and of the interaction it left.
            Action before = then;
            Agent changed = agent;
            if (reply.Name != "EventError" && agent != null && !(reply is EventAgentLogout) && reply.GetType().GetProperty("AgentDescription") != null)
                then = () => { if (before != null) before(); Report(changed.Place, () => Status(changed)); };
            else if (reply.Name != "EventError" && handling != null && request.Name != "RequestReject" && (interaction.Agent != handling || request.Name == "RequestStopProcessing"))
                then = () => { if (before != null) before(); Report(handling.Place, () => Party(false, left, handling)); };
            // A media's event names the media and the agent (set through the event's own properties).
            if (agent != null && media != null && reply.GetType().GetProperty("AgentDescription") != null)
            {
                reply["MediaTypeName"] = media;
                reply.GetType().GetProperty("AgentDescription").SetValue(reply, Description(agent));
                reply.GetType().GetProperty("EventTime").SetValue(reply, DateTime.Now);
                reply.GetType().GetProperty("Reason").SetValue(reply, request["Reason"]);
            }
            // Events without a reference of their own carry the request's in their attribute.
            if (!(reply is IReferenceable) && request.Contains("ReferenceId")) reply["ReferenceId"] = request["ReferenceId"];
            yield return For(client, reply);
            if (then != null) then();
            if (offer && interaction != null) Offer(interaction);
            else if (offer) OfferWaiting();
        }
    }
}
