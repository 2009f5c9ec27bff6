using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Outbound.Protocols.OutboundDesktop;
using Torravan.Platform.Voice.Protocols;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Special;

namespace Torravan.Platform.Example
{
    /// <summary>
    /// Asks the outbound server for a preview record: the desktop message goes in the user data
    /// of a user event on the voice protocol, and the record comes back the same way.
    /// </summary>
    sealed class OutboundJob : Job
    {
        public OutboundJob() : base(5) { }

        public override void Run(Endpoint server)
        {
            var desktop = new OutboundDesktopFactory();
            var protocol = new TServerProtocol(server) { ClientName = "example" };
            protocol.Open(Wait);
            CommonProperties properties = CommonProperties.Create();
            properties.UserData = desktop.Marshal(new PreviewRecordRequest { ApplicationId = 3, CampaignName = "Spring" });
            var reply = Expect<EventUserEvent>(protocol.Request(RequestDistributeUserEvent.Create("1001", properties), Wait));
            var record = Expect<PreviewRecord>(desktop.Unmarshal(reply.UserData));
            Print("{0}: {1} of campaign {2}, list {3}, record {4}, phone {5}", reply.Name, record.GetType().Name,
                record.CampaignName, record.CallingList, record.RecordHandle, record.Phone);
            protocol.Close();
        }
    }
}
