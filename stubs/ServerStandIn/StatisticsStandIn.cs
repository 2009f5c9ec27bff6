// Stand-in for the statistics server: the statistics CfgSections defines (an agent's total login and talk times), the
// agents' current target state and the places' and agents' status, from what the telephony stand-in knows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Custom;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Reporting.Protocols;
using Torravan.Platform.Reporting.Protocols.StatServer;
using Torravan.Platform.Reporting.Protocols.StatServer.Events;
using Torravan.Platform.Reporting.Protocols.StatServer.Requests;
using T = Torravan.Platform.Voice.Protocols.TServer.Events;

namespace ServerStandIn
{
    /// <summary>
    /// Statistics server (base port + 2): registers the client, and an opened (or read) statistic that
    /// CfgSections defines (StatServer/name: Category TotalTime, Subject AgentStatus or DNAction) on a person
    /// (by employee id) gets EventStatisticOpened and then its value in an EventInfo (its number and text):
    /// the seconds its agent was logged in, or talked on its DN (calls established to held or released), as the
    /// telephony stand-in told it since the start; a periodical one gets it again at each period of its open
    /// until closed. Another statistic or object gets an EventError. The current
    /// target state of a person (by the employee id the configuration stand-in gives it) is the state
    /// the telephony stand-in knows of its agent login (logged out, ready, not ready, after call work)
    /// on its DN and its DN's calls: a snapshot answers its open or read, and it is sent again to the statistic's
    /// subscribers at each change. A place status
    /// (RequestGetStatisticEx) is the current state of a place of App.config (CfgPlaces) or of a
    /// person (by employee id) as the telephony stand-in knows it: a place's DNs in the state of the
    /// agent logged in on them (else logged out) and of their calls, and that agent; an agent's state, the place whose DN
    /// it is logged in on and its login code. Another object gets an EventError.
    /// </summary>
    sealed class StatisticsStandIn : StandIn
    {
        private const string TargetState = "CurrentTargetState";

        /// <summary>The open current target state statistics: client, tag and employee id.</summary>
        private readonly List<Tuple<DuplexChannel, int, string>> targets = new List<Tuple<DuplexChannel, int, string>>();

        /// <summary>The open periodical statistics: client, tag and the timer that sends them.</summary>
        private readonly List<Tuple<DuplexChannel, int, Timer>> periodicals = new List<Tuple<DuplexChannel, int, Timer>>();

        /// <summary>A DN's action on an established call, by its CallType.</summary>
        private static readonly DnActions[] Talking = { DnActions.CallUnknown, DnActions.CallInternal, DnActions.CallInbound, DnActions.CallOutbound, DnActions.CallConsult };

        /// <summary>Per DN and call ("DN/ConnID"), the DN's action on it as the telephony stand-in told it.</summary>
        private static readonly Dictionary<string, DnActions> legs = new Dictionary<string, DnActions>();

        /// <summary>Per agent login code and subject ("5001/AgentStatus": logged in, "5001/DNAction": talking), the seconds of its spans ended.</summary>
        private static readonly Dictionary<string, double> ended = new Dictionary<string, double>();

        /// <summary>The spans going on (a login by its code, a talk by "DN/ConnID"): what they count for and since when.</summary>
        private static readonly Dictionary<string, KeyValuePair<string, DateTime>> going = new Dictionary<string, KeyValuePair<string, DateTime>>();

        public StatisticsStandIn(int basePort) : base(basePort + 2, new Factory { ProtocolData = 3 })
        {
            VoiceStandIn.AgentChanged += login =>
            {
                bool on = VoiceStandIn.DnOfAgent(login) != null;
                lock (legs)
                    if (on && !going.ContainsKey(login))
                        going[login] = new KeyValuePair<string, DateTime>(login + "/AgentStatus", DateTime.UtcNow);
                    else if (!on)
                        End(login);
                Update(person => person[4] == login);
            };
            VoiceStandIn.Told += (dn, e) =>
            {
                if (!e.Contains("ConnID") || e["ConnID"] == null)
                    return;
                string leg = dn + "/" + e["ConnID"];
                lock (legs)
                    switch (e.Id)
                    {
                        case T.EventRinging.MessageId: legs[leg] = DnActions.CallRinging; break;
                        case T.EventDialing.MessageId: legs[leg] = DnActions.CallDialing; break;
                        case T.EventHeld.MessageId: legs[leg] = DnActions.CallOnHold; End(leg); break;
                        case T.EventReleased.MessageId: legs.Remove(leg); End(leg); break;
                        case T.EventPartyChanged.MessageId: // the DN's consultation call became this one
                            if (!e.Contains("PreviousConnID") || e["PreviousConnID"] == null)
                                return;
                            legs.Remove(dn + "/" + e["PreviousConnID"]);
                            End(dn + "/" + e["PreviousConnID"]);
                            goto case T.EventEstablished.MessageId;
                        case T.EventEstablished.MessageId:
                        case T.EventRetrieved.MessageId:
                            legs[leg] = Talking[Convert.ToInt32(e["CallType"] ?? 0)];
                            VoiceStandIn.Agent agent;
                            lock (VoiceStandIn.Agents) VoiceStandIn.Agents.TryGetValue(dn, out agent);
                            if (agent != null && !going.ContainsKey(leg))
                                going[leg] = new KeyValuePair<string, DateTime>(agent.Id + "/DNAction", DateTime.UtcNow);
                            break;
                        default: return;
                    }
                Update(person => Dn(person, out _) == dn);
            };
        }

        /// <summary>The span ends: its seconds join its total.</summary>
        private static void End(string span)
        {
            KeyValuePair<string, DateTime> start;
            if (!going.TryGetValue(span, out start))
                return;
            going.Remove(span);
            double seconds;
            ended.TryGetValue(start.Key, out seconds);
            ended[start.Key] = seconds + (DateTime.UtcNow - start.Value).TotalSeconds;
        }

        /// <summary>
        /// The value of a statistic CfgSections defines (StatServer/type: Category TotalTime) for a person (by employee id):
        /// the seconds its agent spent in its Subject (AgentStatus: logged in; DNAction: talking on its DN); else null.
        /// </summary>
        private static int? Value(string type, string objectId)
        {
            string[] person = Person(objectId);
            string[][] definition = Data("CfgSections").Where(s => s.Key == "StatServer/" + type).Select(s => s.Value).FirstOrDefault();
            string subject = person == null || definition == null || !definition.Any(p => p[0] == "Category" && p[1] == "TotalTime") ? null
                : definition.Where(p => p[0] == "Subject" && (p[1] == "AgentStatus" || p[1] == "DNAction")).Select(p => p[1]).FirstOrDefault();
            if (subject == null)
                return null;
            string total = person[4] + "/" + subject;
            lock (legs)
            {
                double seconds;
                ended.TryGetValue(total, out seconds);
                return (int)(seconds + going.Values.Where(g => g.Key == total).Sum(g => (DateTime.UtcNow - g.Value).TotalSeconds));
            }
        }

        private static EventInfo Info(int tag, int value)
        {
            EventInfo info = EventInfo.Create();
            info.Tag = tag;
            info.IntValue = value;
            info.StringValue = value.ToString();
            return info;
        }

        /// <summary>Sends the current target state again to the subscribers of the persons concerned.</summary>
        private void Update(Func<string[], bool> concerned)
        {
            List<Tuple<DuplexChannel, int, string>> open;
            lock (targets) open = targets.Where(t => Person(t.Item3) != null && concerned(Person(t.Item3))).ToList();
            foreach (var target in open)
                if (target.Item1.State == ChannelState.Opened)
                    target.Item1.Send(State(EventCurrentTargetStateTargetUpdated.MessageId, target.Item3, target.Item2));
        }

        /// <summary>Ends the client's periodical statistic of the tag.</summary>
        private void Close(DuplexChannel client, int tag)
        {
            lock (periodicals)
            {
                foreach (var periodical in periodicals.Where(p => p.Item1 == client && p.Item2 == tag))
                    periodical.Item3.Dispose();
                periodicals.RemoveAll(p => p.Item1 == client && p.Item2 == tag);
            }
        }

        /// <summary>The DN the telephony stand-in has the person's agent logged in on (and that agent), else its place's first DN.</summary>
        private static string Dn(string[] person, out VoiceStandIn.Agent agent)
        {
            string dn;
            lock (VoiceStandIn.Agents)
            {
                dn = VoiceStandIn.DnOfAgent(person[4]);
                agent = dn == null ? null : VoiceStandIn.Agents[dn];
            }
            return dn ?? Data("CfgPlaces").Where(p => p.Key == person[3]).SelectMany(p => p.Value).Select(d => d[1]).FirstOrDefault();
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
        /// state it and its calls have there, with the voice capacity of the agent and of the DN.
        /// </summary>
        private static IMessage State(int id, string employeeId, int tag)
        {
            string[] person = Person(employeeId);
            VoiceStandIn.Agent agent;
            string dn = Dn(person, out agent);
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
            DnStatus(state, dn);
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
                int? value = Value(type, objectId);
                if (value == null && (type != TargetState || Person(objectId) == null))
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
                if (open && Convert.ToInt32(request["Mode"] ?? 0) == (int)NotificationMode.Periodical)
                {
                    int period = Math.Max(1, Convert.ToInt32(request["Frequency"] ?? 0)) * 1000;
                    var timer = new Timer(_ =>
                    {
                        try
                        {
                            client.Send(Info(tag, Value(type, objectId) ?? 0));
                        }
                        catch (Exception)
                        {
                            Close(client, tag); // its client is gone
                        }
                    });
                    lock (periodicals) periodicals.Add(Tuple.Create(client, tag, timer));
                    timer.Change(period, period);
                }
                yield return Info(tag, value.Value);
            }
            if (request.Id == RequestCloseStatistic.MessageId)
            {
                int tag = (int)request["StatisticId"];
                lock (targets) targets.RemoveAll(t => t.Item1 == client && t.Item2 == tag);
                Close(client, tag);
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
                    string dn = VoiceStandIn.DnOfAgent(person[4]);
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

        /// <summary>
        /// The DN's actions: that of the agent the telephony stand-in has logged in on it (else logged out), then
        /// its calls' as the telephony stand-in told them.
        /// </summary>
        private static List<DnActions> Actions(string dn)
        {
            VoiceStandIn.Agent agent = null;
            lock (VoiceStandIn.Agents)
                if (dn != null)
                    VoiceStandIn.Agents.TryGetValue(dn, out agent);
            var actions = new List<DnActions> { agent == null ? DnActions.LoggedOut : agent.Status == 2 ? DnActions.WaitForNextCall
                : agent.Status == 4 ? DnActions.AfterCallWork : DnActions.NotReadyForNextCall };
            lock (legs)
                actions.AddRange(legs.Where(l => dn != null && l.Key.StartsWith(dn + "/")).Select(l => l.Value));
            return actions;
        }

        /// <summary>The DN's current action: its last (a call's, else its agent's).</summary>
        private static DnActions Action(string dn)
        {
            return Actions(dn).Last();
        }

        /// <summary>A DN's status: the DN on the switch, an extension, its current action, no time, and each of its actions (no data).</summary>
        private static void DnStatus(List<byte> state, string dn)
        {
            List<DnActions> actions = Actions(dn);
            Text(state, dn);
            Text(state, "Switch");
            Word(state, 1);
            Word(state, (int)actions.Last());
            DWord(state, 0);
            Word(state, actions.Count);
            foreach (DnActions action in actions)
            {
                Word(state, (int)action);
                DWord(state, 0);
                Word(state, 0);
            }
        }

        /// <summary>
        /// A place's status: its name, its state (that of a DN not logged out, else logged out), no time, each DN's
        /// status; on its own, the employee id and login code of the agent logged in on it.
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
                DnStatus(state, dn);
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
                    return Generic(id, "Tag", typeof(int), "3", "ObjectId", typeof(string), "5", "StatisticType", typeof(string), "36",
                        "Mode", typeof(int), "13", "Frequency", typeof(int), "15");
                return id == 1024 ? Generic(1024, "ClientName", typeof(string), "1", "ClientId", typeof(int), "35") : base.CreateRequest(id);
            }
        }
    }
}
