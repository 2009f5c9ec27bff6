using System.Collections.Generic;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Outbound.Protocols.OutboundDesktop;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Special;

namespace ServerStandIn
{
    /// <summary>
    /// Outbound server (base port + 5), reached as agents reach it: desktop messages in the user
    /// data of user events on the voice protocol. A preview record request gets a record.
    /// </summary>
    sealed class OutboundStandIn : StandIn
    {
        private readonly OutboundDesktopFactory desktop = new OutboundDesktopFactory();

        public OutboundStandIn(int basePort) : base(basePort + 5, new VoiceStandIn.Factory()) { }

        protected override IEnumerable<IMessage> Answer(IMessage request, DuplexChannel client)
        {
            var distribute = request as RequestDistributeUserEvent;
            if (distribute == null)
            {
                yield return EventLinkConnected.Create();
                yield break;
            }
            var preview = desktop.Unmarshal(distribute.UserEvent.UserData) as PreviewRecordRequest;
            EventUserEvent reply = EventUserEvent.Create();
            reply.UserData = preview == null ? new KeyValueCollection() : desktop.Marshal(new PreviewRecord
            {
                ApplicationId = preview.ApplicationId, CampaignName = preview.CampaignName, CallingList = "List1",
                RecordHandle = 17, Phone = "5551234", CallResult = CallResult.Ok, Attempts = 1
            });
            yield return reply;
        }
    }
}
