using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Net;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Custom;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Dn;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Special;

namespace Torravan.Desktop.Modules.Outbound.Tests
{
  /// <summary>
  /// A telephony server on 127.0.0.1 (the project's server channel) with the campaign server's
  /// answers: each outbound request (a user event whose GSW_AGENT_REQ_TYPE names it) is answered
  /// with the user event the campaign server sends for it, on the requesting DN.
  /// </summary>
  public sealed class OutboundServerStandIn : IDisposable
  {
    public const int ChainId = 11;
    public const int RecordHandle = 21;
    private readonly ServerChannel server;

    /// <summary>The user data of each outbound request received, in order.</summary>
    public readonly BlockingCollection<KeyValueCollection> Requests = new BlockingCollection<KeyValueCollection>();

    /// <summary>When set, a preview record request is refused: the calling list has no record left.</summary>
    public bool NoRecords;

    /// <summary>When set, a record added to a chain is refused with the server's text, for no record handle yet (0).</summary>
    public bool RefuseAdd;

    /// <summary>When set, the preview record comes without a call result (the record has none yet).</summary>
    public bool NoCallResult;

    /// <summary>The phone number of the record last added to the chain; the chain read back holds it.</summary>
    public string AddedPhone;

    public OutboundServerStandIn()
    {
      server = new ServerChannel(new Endpoint("127.0.0.1", 0), new StandInFactory());
      server.Received += (sender, e) =>
      {
        IMessage reply = Answer((IMessage)((MessageEventArgs)e).Message);
        if (reply != null) ((DuplexChannel)sender).Send(reply);
        // A chain read back comes as one event per record, then the end of the chain.
        var record = reply as EventUserEvent;
        if (record != null && (string)record.UserData["GSW_USER_EVENT"] == "ChainedRecord")
        {
          EventUserEvent end = EventUserEvent.Create();
          end["ThisDN"] = record["ThisDN"];
          end["UserData"] = new KeyValueCollection { { "GSW_USER_EVENT", "ChainedRecordsDataEnd" }, { "GSW_CAMPAIGN_NAME", "Campaign1" },
            { "GSW_APPLICATION_ID", 5 }, { "GSW_CALLING_LIST", "List1" }, { "GSW_CHAIN_ID", ChainId }, { "GSW_RECORD_HANDLE", RecordHandle } };
          ((DuplexChannel)sender).Send(end);
        }
      };
      server.Open();
    }

    public Uri Uri { get { return new Uri("tcp://127.0.0.1:" + ((IPEndPoint)server.LocalEndPoint).Port); } }

    public void Dispose()
    {
      server.Close();
      server.Dispose();
    }

    private IMessage Answer(IMessage request)
    {
      switch (request.Id)
      {
        case 0: return EventLinkConnected.Create();
        case RequestRegisterAddress.MessageId:
          IMessage registered = EventRegistered.Create();
          registered["ReferenceID"] = request["ReferenceID"];
          registered["ThisDN"] = request["ThisDN"];
          return registered;
        case RequestDistributeUserEvent.MessageId:
          var distribute = (RequestDistributeUserEvent)request;
          KeyValueCollection data = distribute.UserEvent.UserData;
          Requests.Add(data);
          KeyValueCollection answer = UserEventFor(data);
          if (answer == null) return null;
          EventUserEvent userEvent = EventUserEvent.Create();
          userEvent["ThisDN"] = distribute.CommunicationDN;
          userEvent["UserData"] = answer;
          return userEvent;
        default:
          return null;
      }
    }

    private KeyValueCollection UserEventFor(KeyValueCollection request)
    {
      var answer = new KeyValueCollection();
      answer.Add("GSW_CAMPAIGN_NAME", "Campaign1");
      answer.Add("GSW_APPLICATION_ID", 5);
      switch ((string)request["GSW_AGENT_REQ_TYPE"])
      {
        case "CampaignStatusRequest":
          answer.Add("GSW_USER_EVENT", "CampaignStarted");
          answer.Add("GSW_CAMPAIGN_MODE", "Preview");
          return answer;
        case "PreviewRecordRequest":
          if (NoRecords)
          {
            answer.Add("GSW_AGENT_REQ_TYPE", "PreviewRecordRequest");
            answer.Add("GSW_ERROR", "No Records Available");
            answer.Add("GSW_ERROR_NUMBER", 108);
            return answer;
          }
          answer.Add("GSW_USER_EVENT", "PreviewRecord");
          break;
        case "RecordProcessed":
          answer.Add("GSW_USER_EVENT", "RecordProcessedAcknowledge");
          break;
        case "RecordReject":
          answer.Add("GSW_USER_EVENT", "RecordRejectAcknowledge");
          break;
        case "AddRecord":
          if (RefuseAdd) return Refusal(answer, "AddRecord", 113, "Record already exists", 0);
          AddedPhone = (string)request["GSW_PHONE"];
          answer.Add("GSW_USER_EVENT", "AddRecordAcknowledge");
          answer.Add("GSW_CALLING_LIST", "List1");
          answer.Add("GSW_CHAIN_ID", ChainId);
          return answer;
        case "LogOut":
          // The campaign server refuses the negotiated logout (no logout time for this campaign).
          return Refusal(answer, "LogOut", 0x65, "Agent not in campaign", null);
        case "ChainedRecordRequest":
          answer.Add("GSW_USER_EVENT", "ChainedRecord");
          answer.Add("GSW_CALLING_LIST", "List1");
          answer.Add("GSW_CHAIN_ID", ChainId);
          answer.Add("GSW_RECORD_HANDLE", RecordHandle + 1);
          answer.Add("GSW_PHONE", AddedPhone);
          answer.Add("GSW_PHONE_TYPE", 2);
          answer.Add("GSW_CALL_RESULT", 28);
          return answer;
        default:
          return null;
      }
      answer.Add("GSW_CALLING_LIST", "List1");
      answer.Add("GSW_CHAIN_ID", ChainId);
      answer.Add("GSW_RECORD_HANDLE", RecordHandle);
      answer.Add("GSW_PHONE", "5551234");
      answer.Add("GSW_PHONE_TYPE", 1);
      if (!NoCallResult) answer.Add("GSW_CALL_RESULT", 28);
      answer.Add("GSW_TZ_NAME", "EST");
      return answer;
    }

    private static KeyValueCollection Refusal(KeyValueCollection answer, string request, int number, string text, object recordHandle)
    {
      answer.Add("GSW_AGENT_REQ_TYPE", request);
      answer.Add("GSW_ERROR", text);
      answer.Add("GSW_ERROR_NUMBER", number);
      if (recordHandle != null) answer.Add("GSW_RECORD_HANDLE", recordHandle);
      return answer;
    }

    private sealed class StandInFactory : TServerProtocolFactory
    {
      protected override IMessage CreateRequest(int id)
      {
        if (id != 0) return base.CreateRequest(id);
        var attributes = new Hashtable
        {
          { "ProtocolVersion", new AttributeInfo(typeof(string), "ProtocolVersion", "0") },
          { "SessionID", new AttributeInfo(typeof(int), "SessionID", "108") },
          { "ApplicationName", new AttributeInfo(typeof(string), "ApplicationName", "64") },
          { "Password", new AttributeInfo(typeof(string), "Password", "65") }
        };
        return ProtocolUnknownMessage.Create(0, attributes, null, ProtocolDescription);
      }
    }
  }
}
