using System;
using System.Collections;
using System.Collections.Generic;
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
    /// Statistics server (base port + 2): registers the client, and an opened statistic gets
    /// EventStatisticOpened and then the value App.config (Statistics) gives it for the object in
    /// an EventInfo; a statistic it gives none gets an EventError. A place status (RequestGetStatisticEx)
    /// is the current state of a place of App.config (CfgPlaces) or of an agent: logged out, no agent
    /// on the place, the agent on no place (this stand-in sees no log-on).
    /// </summary>
    sealed class StatisticsStandIn : StandIn
    {
        public StatisticsStandIn(int basePort) : base(basePort + 2, new Factory { ProtocolData = 3 }) { }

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
                registered["IntValue"] = 3;
                registered["StringValue"] = "stand-in";
                yield return registered;
            }
            if (request.Id == RequestOpenStatistic.MessageId) // the library reads no metric back: a generic message
            {
                int tag = (int)request["Tag"];
                string objectId = (string)request["ObjectId"], type = (string)request["StatisticType"];
                string[] value = Data("Statistics").Where(o => o.Key == objectId).SelectMany(o => o.Value).FirstOrDefault(v => v[0] == type);
                if (value == null)
                {
                    yield return EventError.Create(tag, 0, 0, 0, "no statistic " + type + " for " + objectId);
                    yield break;
                }
                EventStatisticOpened opened = EventStatisticOpened.Create();
                opened.Tag = tag;
                yield return opened;
                EventInfo info = EventInfo.Create();
                info.Tag = tag;
                info.IntValue = int.Parse(value[1]);
                info.StringValue = objectId;
                yield return info;
            }
            if (request.Id == RequestGetStatisticEx.MessageId)
            {
                string objectId = (string)request["ObjectId"];
                int type = (int)request["ObjectType"], tag = request["Tag"] as int? ?? 0;
                if (type != (int)StatisticObjectType.Agent && !Data("CfgPlaces").Any(p => p.Key == objectId))
                {
                    yield return EventError.Create(tag, 0, 0, 0, "no object " + objectId);
                    yield break;
                }
                // current state: the object type, its id, logged out, no time, no DN or no place, no agent/login
                var state = new List<byte> { 0, 10, 0, (byte)type, 0, (byte)objectId.Length };
                state.AddRange(System.Text.Encoding.Default.GetBytes(objectId));
                state.AddRange(new byte[] { 0, (byte)DnActions.LoggedOut, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 });
                IMessage info = Generic(EventInfo.MessageId, "Tag", typeof(int), "3", "StateValue", typeof(byte[]), "27");
                info["Tag"] = tag;
                info["StateValue"] = state.ToArray();
                yield return info;
            }
        }

        private sealed class Factory : StatServerProtocolFactory
        {
            protected override IMessage CreateRequest(int id)
            {
                if (id == RequestGetStatisticEx.MessageId)
                    return Generic(id, "Tag", typeof(int), "3", "ObjectId", typeof(string), "5", "ObjectType", typeof(int), "4");
                if (id == RequestOpenStatistic.MessageId)
                    return Generic(id, "Tag", typeof(int), "3", "ObjectId", typeof(string), "5", "StatisticType", typeof(string), "36");
                return id == 1024 ? Generic(1024, "ClientName", typeof(string), "1", "ClientId", typeof(int), "35") : base.CreateRequest(id);
            }
        }
    }
}
