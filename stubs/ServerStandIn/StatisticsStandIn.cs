using System;
using System.Collections;
using System.Collections.Generic;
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
    /// EventStatisticOpened and then its value in an EventInfo.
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
            var open = request as RequestOpenStatistic;
            if (open != null)
            {
                EventStatisticOpened opened = EventStatisticOpened.Create();
                opened.Tag = open.Tag;
                yield return opened;
                EventInfo info = EventInfo.Create();
                info.Tag = open.Tag;
                info.IntValue = 300;
                info.StringValue = open.StatisticObject.ObjectId;
                yield return info;
            }
        }

        private sealed class Factory : StatServerProtocolFactory
        {
            protected override IMessage CreateRequest(int id)
            {
                return id == 1024 ? Generic(1024, "ClientName", typeof(string), "1", "ClientId", typeof(int), "35") : base.CreateRequest(id);
            }
        }
    }
}
