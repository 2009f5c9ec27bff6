// A plain stand-in for the outbound (campaign) server, which cannot be had here: it answers the
// outbound desktop protocol that agents speak in the user data of user events, reached through
// the telephony stand-in (the agent's DN) or on a port of its own (base port + 5, for the
// example), from the campaigns of App.config (CallingLists: each campaign's mode, group and
// records) and the records it has handed out.
using System;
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
    /// Outbound server: a campaign status request is answered with each campaign's state (started
    /// in its mode, else loaded); a preview record request with the campaign's next record not
    /// handed out (the protocol's error 108 when none is left); a record processed, rejected (back to
    /// the campaign), rescheduled or cancelled with its acknowledgement (with the record's calling list), and a record it didn't
    /// hand out with the protocol's error; the preview dialing mode and logout with theirs (a logout after its logout time).
    /// </summary>
    sealed class OutboundStandIn : StandIn
    {
        private const int NoRecordsAvailable = 108, RecordNotHandedOut = 109;
        private static readonly OutboundDesktopFactory Desktop = new OutboundDesktopFactory();
        private static readonly KeyValuePair<string, string[][]>[] Campaigns = Data("CallingLists").ToArray();

        /// <summary>
        /// Per campaign and record handle (its place in the campaign's records), the client it is
        /// handed out to, null once done; a record handed to a client gone is free again.
        /// </summary>
        private static readonly Dictionary<string, DuplexChannel> Records = new Dictionary<string, DuplexChannel>();

        public OutboundStandIn(int basePort) : base(basePort + 5, new VoiceStandIn.Factory()) { }

        protected override IEnumerable<IMessage> Answer(IMessage request, DuplexChannel client)
        {
            return Campaign(request, client) ?? (request is RequestDistributeUserEvent ? new IMessage[0] : new IMessage[] { EventLinkConnected.Create() });
        }

        private static string Setting(string[][] pairs, string name)
        {
            return pairs.Where(p => p[0] == name).Select(p => p[1]).FirstOrDefault();
        }

        /// <summary>The answer of the outbound server to the user event, null when it carries no outbound desktop request (none when one it doesn't serve).</summary>
        internal static IEnumerable<IMessage> Campaign(IMessage request, DuplexChannel client)
        {
            var distribute = request as RequestDistributeUserEvent;
            KeyValueCollection data = distribute == null || distribute.UserEvent == null ? null : distribute.UserEvent.UserData;
            string type = data == null ? null : data.GetAsString("GSW_AGENT_REQ_TYPE");
            if (type == null) return null;
            object asked = Desktop.Unmarshal(data);
            var answers = new List<object>();
            int index = Array.FindIndex(Campaigns, c => c.Key == data.GetAsString("GSW_CAMPAIGN_NAME"));
            string[][] records = index < 0 ? new string[0][] : Campaigns[index].Value.Where(p => p[0] != "mode" && p[0] != "group").ToArray();
            string key = data.GetAsString("GSW_CAMPAIGN_NAME") + "/" + Convert.ToString(data["GSW_RECORD_HANDLE"]);
            DuplexChannel holder;
            lock (Records)
            {
                if (type == "CampaignStatusRequest")
                    for (int i = 0; i < Campaigns.Length; i++)
                    {
                        string mode = Setting(Campaigns[i].Value, "mode"), group = Setting(Campaigns[i].Value, "group");
                        if (mode != null)
                            answers.Add(new CampaignStarted { CampaignName = Campaigns[i].Key, ApplicationId = i + 1, CampaignGroupName = group, CampaignMode = (CampaignMode)Enum.Parse(typeof(CampaignMode), mode) });
                        else
                            answers.Add(new CampaignLoaded { CampaignName = Campaigns[i].Key, ApplicationId = i + 1, CampaignGroupName = group });
                    }
                else if (asked is PreviewRecordRequest)
                {
                    var preview = (PreviewRecordRequest)asked;
                    int next = Enumerable.Range(1, records.Length).FirstOrDefault(h => !Records.TryGetValue(preview.CampaignName + "/" + h, out holder)
                        || holder != null && holder.State != ChannelState.Opened);
                    if (next == 0)
                        answers.Add(new ErrorMessage { ErrorNumber = NoRecordsAvailable, Error = "No records available", OtherFields = new KeyValueCollection(data) });
                    else
                    {
                        Records[preview.CampaignName + "/" + next] = client;
                        answers.Add(new PreviewRecord
                        {
                            ApplicationId = preview.ApplicationId, CampaignName = preview.CampaignName, CallingList = records[next - 1][0],
                            RecordHandle = next, ChainId = next, Phone = records[next - 1][1], CallResult = CallResult.Ok, Attempts = 1
                        });
                    }
                }
                else if (asked is RecordProcessed || asked is RecordReject || asked is RecordReschedule || asked is RequestRecordCancel)
                {
                    if (!Records.TryGetValue(key, out holder) || holder == null)
                    {
                        var other = new KeyValueCollection(data);
                        answers.Add(new ErrorMessage { ErrorNumber = RecordNotHandedOut, Error = "Record does not exist or has already been processed", OtherFields = other });
                    }
                    else
                    {
                        // A rejected record goes back to the campaign; a rescheduled one stays the agent's until processed; the others are done.
                        if (asked is RecordReject) Records.Remove(key); else if (!(asked is RecordReschedule)) Records[key] = null;
                        // The record's calling list, which a reschedule request does not name.
                        string list = records[Convert.ToInt32(data["GSW_RECORD_HANDLE"]) - 1][0];
                        answers.Add(Acknowledge(asked, asked is RecordProcessed ? new RecordProcessedAcknowledge { CallingList = list } : asked is RecordReject ? new RecordRejectAcknowledge { CallingList = list }
                            : asked is RecordReschedule ? (object)new RecordRescheduleAcknowledge { CallingList = list } : new RecordCancelAcknowledge { CallingList = list }));
                    }
                }
                else if (asked is PreviewDialingModeStart) answers.Add(Acknowledge(asked, new PreviewDialingModeStartAcknowledge()));
                else if (asked is PreviewDialingModeOver) answers.Add(Acknowledge(asked, new PreviewDialingModeOverAcknowledge()));
                // A logout is answered with the time the agent must stay first (none: the stand-in dials no call for the agent), then acknowledged.
                else if (asked is LogOut) answers.AddRange(new[] { Acknowledge(asked, new LogOutTime { LogoutTime = 0 }), Acknowledge(asked, new LogOutAcknowledge()) });
            }
            return answers.Select(a =>
            {
                EventUserEvent reply = EventUserEvent.Create();
                reply.ThisDN = distribute.CommunicationDN;
                reply.UserData = Desktop.Marshal(a);
                return (IMessage)reply;
            }).ToArray();
        }

        /// <summary>The acknowledgement with the values the request has (campaign, application, calling list, record handle...).</summary>
        private static object Acknowledge(object request, object acknowledgement)
        {
            foreach (var property in acknowledgement.GetType().GetProperties().Where(p => p.CanWrite))
            {
                var from = request.GetType().GetProperty(property.Name);
                object value = from != null && from.PropertyType == property.PropertyType ? from.GetValue(request) : null;
                if (value != null) property.SetValue(acknowledgement, value);
            }
            return acknowledgement;
        }
    }
}
