using System.Collections.Generic;
using System.Linq;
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
    /// data of user events on the voice protocol. A preview record request gets the next record of
    /// the campaign's calling lists in App.config (CallingLists), round again after the last (the
    /// stand-in keeps no record's result); a campaign with none gets PreviewRecordEmpty.
    /// </summary>
    sealed class OutboundStandIn : StandIn
    {
        private readonly OutboundDesktopFactory desktop = new OutboundDesktopFactory();

        /// <summary>Per campaign, the handle of the record last handed out (its place in the campaign's records).</summary>
        private readonly Dictionary<string, int> next = new Dictionary<string, int>();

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
            reply.UserData = new KeyValueCollection();
            string[][] records = preview == null ? null : Data("CallingLists").Where(c => c.Key == preview.CampaignName).SelectMany(c => c.Value).ToArray();
            if (records != null && records.Length == 0)
                reply.UserData = desktop.Marshal(new PreviewRecordEmpty { ApplicationId = preview.ApplicationId, CampaignName = preview.CampaignName });
            else if (records != null)
            {
                int handle;
                lock (next)
                {
                    next.TryGetValue(preview.CampaignName, out handle);
                    next[preview.CampaignName] = handle = handle % records.Length + 1;
                }
                reply.UserData = desktop.Marshal(new PreviewRecord
                {
                    ApplicationId = preview.ApplicationId, CampaignName = preview.CampaignName, CallingList = records[handle - 1][0],
                    RecordHandle = handle, Phone = records[handle - 1][1], CallResult = CallResult.Ok, Attempts = 1
                });
            }
            yield return reply;
        }
    }
}
