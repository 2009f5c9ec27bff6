// Stand-in for the statistics server: the statistic values of App.config (Statistics) by object,
// the agents' current target state and the places' and agents' status as the telephony stand-in knows them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Custom;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Reporting.Protocols;
using Torravan.Platform.Reporting.Protocols.StatServer;
using Torravan.Platform.Reporting.Protocols.StatServer.Events;
using Torravan.Platform.Reporting.Protocols.StatServer.Requests;

namespace ServerStandIn
{
    /// <summary>
    /// Statistics server (base port + 2): registers the client, and an opened (or read) statistic gets
    /// EventStatisticOpened and then the value App.config (Statistics) gives it for the object in
    /// an EventInfo (its number and text); a statistic it gives none gets an EventError. The current
    /// target state of a person (by the employee id the configuration stand-in gives it) is the state
    /// the telephony stand-in knows of its agent login (logged out, ready, not ready, after call work)
    /// on its DN: a snapshot answers its open or read, and it is sent again to the statistic's
    /// subscribers at each change. A place status
    /// (RequestGetStatisticEx) is the current state of a place of App.config (CfgPlaces) or of a
    /// person (by employee id) as the telephony stand-in knows it: a place's DNs in the state of the
    /// agent logged in on them (else logged out) and that agent; an agent's state, the place whose DN
    /// it is logged in on and its login code. Another object gets an EventError.
    /// </summary>
    sealed class StatisticsStandIn : StandIn
    {
        private const string TargetState = "CurrentTargetState";

        /// <summary>The open current target state statistics: client, tag and employee id.</summary>
        private readonly List<Tuple<DuplexChannel, int, string>> targets = new List<Tuple<DuplexChannel, int, string>>();

        public StatisticsStandIn(int basePort) : base(basePort + 2, new Factory { ProtocolData = 3 })
        {
            VoiceStandIn.AgentChanged += login =>
            {
                List<Tuple<DuplexChannel, int, string>> open;
                lock (targets) open = targets.Where(t => Person(t.Item3) != null && Person(t.Item3)[4] == login).ToList();
                foreach (var target in open)
                    if (target.Item1.State == ChannelState.Opened)
                        target.Item1.Send(State(EventCurrentTargetStateTargetUpdated.MessageId, target.Item3, target.Item2));
            };
        }

        /// <summary>The person of CfgPersons with the employee id (E-101 on, as the configuration stand-in gives them), or null.</summary>
        private static string[] Person(string employeeId)
        {
            return ConfigurationManager.AppSettings["CfgPersons"].Split(';').Select(p => p.Split(',')).Where((p, i) => "E-" + (101 + i) == employeeId).FirstOrDefault();
        }

        private static void Word(List<byte> buffer, int value) { buffer.Add((byte)(value >> 8)); buffer.Add((byte)value); }

        private static void DWord(List<byte> buffer, int value) { Word(buffer, value >> 16); Word(buffer, value); }

        private static void Text(List<byte> buffer, string value)
        {
            byte[] bytes = System.Text.Encoding.Default.GetBytes(value ?? "");
            Word(buffer, bytes.Length);
            buffer.AddRange(bytes);
        }

        /// <summary>A voice capacity: the media, none in use, one at most, no extras.</summary>
        private static void Capacity(List<byte> buffer)
        {
            Text(buffer, "voice");
            DWord(buffer, 0);
            DWord(buffer, 1);
            DWord(buffer, 0);
            DWord(buffer, 0);
        }

        /// <summary>
        /// The person's current target state (a snapshot, or an update for the statistic's tag): its agent
        /// login on the DN the telephony stand-in has it logged in on (else its place's first DN) in the
        /// state it has there, with the voice capacity of the agent and of the DN.
        /// </summary>
        private static IMessage State(int id, string employeeId, int tag)
        {
            string[] person = Person(employeeId);
            VoiceStandIn.Agent agent = null;
            string dn;
            lock (VoiceStandIn.Agents)
            {
                dn = VoiceStandIn.Agents.Where(a => a.Value.Id == person[4]).Select(a => a.Key).FirstOrDefault();
                if (dn != null)
                    agent = VoiceStandIn.Agents[dn];
            }
            dn = dn ?? Data("CfgPlaces").Where(p => p.Key == person[3]).SelectMany(p => p.Value).Select(d => d[1]).FirstOrDefault();
            var state = new List<byte>();
            if (id == EventCurrentTargetStateTargetUpdated.MessageId)
            {
                Word(state, 1);
                DWord(state, tag);
                DWord(state, tag);
            }
            else
                Word(state, 1);
            DWord(state, 101 + ConfigurationManager.AppSettings["CfgPersons"].Split(';').TakeWhile(p => p.Split(',')[0] != person[0]).Count());
            DWord(state, ConfigurationStandIn.PlaceDbid(person[3]));
            Text(state, employeeId);
            Text(state, person[3]);
            Text(state, agent == null ? null : agent.Id);
            Word(state, 1);
            Capacity(state);
            Word(state, 1);
            Text(state, dn);
            Text(state, "Switch");
            Word(state, 1);
            int action = (int)(agent == null ? DnActions.LoggedOut : agent.Status == 2 ? DnActions.WaitForNextCall
                : agent.Status == 4 ? DnActions.AfterCallWork : DnActions.NotReadyForNextCall);
            Word(state, action);
            DWord(state, 0);
            Word(state, 1);
            Word(state, action);
            DWord(state, 0);
            Word(state, 0);
            // The DN's capacities (DEVCAP): one DN, not multimedia, its voice capacity.
            var devices = new List<byte>();
            Word(devices, 1);
            Word(devices, 0);
            DWord(devices, 1);
            Capacity(devices);
            DWord(devices, 0);
            byte[] extensions = Torravan.Platform.Commons.Collections.KeyValueCollectionSerializer.GetBytes(
                new Torravan.Platform.Commons.Collections.KeyValueCollection { { "DEVCAP", devices.ToArray() } }, System.Text.Encoding.Default);
            DWord(state, extensions.Length);
            state.AddRange(extensions);
            IMessage message = Generic(id, "Tag", typeof(int), "3", "CurrentTargetState", typeof(byte[]), "62");
            message["Tag"] = tag;
            message["CurrentTargetState"] = state.ToArray();
            return message;
        }

        /// <summary>A message of this protocol (the registration ones are internal to the library).</summary>
        private static IMessage Generic(int id, params object[] attributes)
        {
            var info = new Hashtable { { "ReferenceId", new AttributeInfo(typeof(int), "REQ_ID", "2") } };
            for (int i = 0; i < attributes.Length; i += 3)
                info[attributes[i]] = new AttributeInfo((Type)attributes[i + 1], (string)attributes[i], (string)attributes[i + 2]);
            return ProtocolUnknownMessage.Create(id, info, "ReferenceId", StatServerProtocol.Description);
        }

        protected override IEnumerable<IMessage> Answer(IMessage request, DuplexChannel client)
        {
            if (request.Id == 1024) // registration
            {
                IMessage registered = Generic(11, "IntValue", typeof(int), "25", "StringValue", typeof(string), "26");
                registered["IntValue"] = 2; // the protocol version whose place status names the agent logged in on it
                registered["StringValue"] = "stand-in";
                yield return registered;
            }
            if (request.Id == RequestOpenStatistic.MessageId || request.Id == RequestGetStatistic.MessageId) // the library reads no metric back: a generic message
            {
                int tag = (int)request["Tag"];
                bool open = request.Id == RequestOpenStatistic.MessageId;
                string objectId = (string)request["ObjectId"], type = (string)request["StatisticType"];
                string[] value = Data("Statistics").Where(o => o.Key == objectId).SelectMany(o => o.Value).FirstOrDefault(v => v[0] == type);
                if (type == TargetState && Person(objectId) != null)
                    value = new string[0];
                if (value == null)
                {
                    yield return EventError.Create(tag, 0, 0, 0, "no statistic " + type + " for " + objectId);
                    yield break;
                }
                if (open && type != TargetState) // a target state is opened with its snapshot
                {
                    EventStatisticOpened opened = EventStatisticOpened.Create();
                    opened.Tag = tag;
                    yield return opened;
                }
                if (type == TargetState)
                {
                    if (open)
                        lock (targets) targets.Add(Tuple.Create(client, tag, objectId));
                    yield return State(EventCurrentTargetStateSnapshot.MessageId, objectId, tag);
                    yield break;
                }
                EventInfo info = EventInfo.Create();
                info.Tag = tag;
                info.IntValue = int.Parse(value[1]);
                info.StringValue = value[1];
                yield return info;
            }
            if (request.Id == RequestCloseStatistic.MessageId)
            {
                int tag = (int)request["StatisticId"];
                lock (targets) targets.RemoveAll(t => t.Item1 == client && t.Item2 == tag);
                EventStatisticClosed closed = EventStatisticClosed.Create();
                closed.Tag = tag;
                yield return closed;
            }
            if (request.Id == RequestGetStatisticEx.MessageId)
            {
                string objectId = (string)request["ObjectId"];
                int type = (int)request["ObjectType"], tag = request["Tag"] as int? ?? 0;
                string[] person = type == (int)StatisticObjectType.Agent ? Person(objectId) : null;
                var place = Data("CfgPlaces").FirstOrDefault(p => type == (int)StatisticObjectType.AgentPlace && p.Key == objectId);
                if (person == null && place.Key == null)
                {
                    yield return EventError.Create(tag, 0, 0, 0, "no " + (type == (int)StatisticObjectType.Agent ? "agent " : "place ") + objectId);
                    yield break;
                }
                // current state: the object type, its id, then an agent's state, its place if it is logged in on one's DN and its
                // login code; a place's state, its DNs and the agent logged in on them
                var state = new List<byte>();
                Word(state, 10);
                Word(state, type);
                if (person != null)
                {
                    string dn;
                    lock (VoiceStandIn.Agents) dn = VoiceStandIn.Agents.Where(a => a.Value.Id == person[4]).Select(a => a.Key).FirstOrDefault();
                    place = Data("CfgPlaces").FirstOrDefault(p => p.Value.Any(d => d[1] == dn));
                    Text(state, objectId);
                    Word(state, (int)Action(dn));
                    DWord(state, 0);
                    Word(state, place.Key == null ? 0 : 1);
                    if (place.Key != null)
                        Place(state, place, false);
                    Text(state, person[4]);
                }
                else
                    Place(state, place, true);
                IMessage info = Generic(EventInfo.MessageId, "Tag", typeof(int), "3", "StateValue", typeof(byte[]), "27");
                info["Tag"] = tag;
                info["StateValue"] = state.ToArray();
                yield return info;
            }
        }

        /// <summary>The DN's current action: that of the agent the telephony stand-in has logged in on it, else logged out.</summary>
        private static DnActions Action(string dn)
        {
            VoiceStandIn.Agent agent = null;
            lock (VoiceStandIn.Agents)
                if (dn != null)
                    VoiceStandIn.Agents.TryGetValue(dn, out agent);
            return agent == null ? DnActions.LoggedOut : agent.Status == 2 ? DnActions.WaitForNextCall
                : agent.Status == 4 ? DnActions.AfterCallWork : DnActions.NotReadyForNextCall;
        }

        /// <summary>
        /// A place's status: its name, its state (that of a DN an agent is logged in on, else logged out), no time, each DN
        /// on the switch with its current action; on its own, the employee id and login code of the agent logged in on it.
        /// </summary>
        private static void Place(List<byte> state, KeyValuePair<string, string[][]> place, bool agent)
        {
            string[] dns = place.Value.Select(d => d[1]).ToArray();
            string login;
            lock (VoiceStandIn.Agents) login = dns.Where(VoiceStandIn.Agents.ContainsKey).Select(d => VoiceStandIn.Agents[d].Id).FirstOrDefault();
            Text(state, place.Key);
            Word(state, (int)dns.Select(Action).Where(a => a != DnActions.LoggedOut).DefaultIfEmpty(DnActions.LoggedOut).First());
            DWord(state, 0);
            Word(state, dns.Length);
            foreach (string dn in dns)
            {
                Text(state, dn);
                Text(state, "Switch");
                Word(state, 1);
                Word(state, (int)Action(dn));
                DWord(state, 0);
                Word(state, 1);
                Word(state, (int)Action(dn));
                DWord(state, 0);
                Word(state, 0); // no data
            }
            if (!agent)
                return;
            string[][] persons = ConfigurationManager.AppSettings["CfgPersons"].Split(';').Select(p => p.Split(',')).ToArray();
            int index = Array.FindIndex(persons, p => p[4] == login);
            Text(state, index < 0 ? "" : "E-" + (101 + index));
            Text(state, login ?? "");
        }

        private sealed class Factory : StatServerProtocolFactory
        {
            protected override IMessage CreateRequest(int id)
            {
                if (id == RequestGetStatisticEx.MessageId)
                    return Generic(id, "Tag", typeof(int), "3", "ObjectId", typeof(string), "5", "ObjectType", typeof(int), "4");
                if (id == RequestOpenStatistic.MessageId || id == RequestGetStatistic.MessageId)
                    return Generic(id, "Tag", typeof(int), "3", "ObjectId", typeof(string), "5", "StatisticType", typeof(string), "36");
                return id == 1024 ? Generic(1024, "ClientName", typeof(string), "1", "ClientId", typeof(int), "35") : base.CreateRequest(id);
            }
        }
    }
}
