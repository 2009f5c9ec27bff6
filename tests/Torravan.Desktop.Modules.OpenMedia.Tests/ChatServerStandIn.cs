using System;
using System.Net;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Connection.Xml;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.WebMedia.Protocols;
using Torravan.Platform.WebMedia.Protocols.BasicChat;
using Torravan.Platform.WebMedia.Protocols.BasicChat.Events;

namespace Torravan.Desktop.Modules.OpenMedia.Tests
{
  /// <summary>
  /// A chat server on 127.0.0.1 (the project's server channel over the XML transport, as the chat
  /// service tests play it): answers each request in turn, and sends a session's transcript.
  /// </summary>
  sealed class ChatServerStandIn : ServerChannel
  {
    static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
    XmlMessageTransportImpl transport;

    public ChatServerStandIn() : base(new Endpoint("127.0.0.1", 0), new BasicChatProtocolFactory()) { Open(); }

    public Endpoint Endpoint { get { return new Endpoint("127.0.0.1", ((IPEndPoint)LocalEndPoint).Port); } }

    protected override DuplexChannel CreateClientChannel(NewConnectionArgs args)
    {
      args.Connection.MessageTransport = transport = new XmlMessageTransportImpl((IProtocolDialect)
        Activator.CreateInstance(typeof(WebmediaChannel).Assembly.GetType("Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatDialect"), true));
      return base.CreateClientChannel(args);
    }

    /// <summary>Takes the next request and answers it with the reply carrying its reference.</summary>
    public IMessage Answer(IMessage reply)
    {
      var request = ReceiveRequest(Wait);
      if (request.RequestMessage.Contains("ReferenceId")) reply["ReferenceId"] = request.RequestMessage["ReferenceId"];
      request.Respond(reply);
      return request.RequestMessage;
    }

    /// <summary>Sends, unasked, the session's transcript holding what the user said.</summary>
    public void Transcript(string sessionId, string userId, string text)
    {
      object st = transport.OnNewMessage(null, EventSessionInfo.MessageId);
      transport.OnAttribute(st, "sessionStatus", "ALIVE");
      transport.OnComplexAttribute(st, "chatTranscript", null);
      transport.OnAttribute(st, "sessionId", sessionId);
      transport.OnComplexAttribute(st, "message", null);
      transport.OnAttribute(st, "userId", userId);
      transport.OnAttribute(st, "timeShift", "3");
      transport.OnComplexAttribute(st, "msgText", null);
      transport.OnAttribute(st, "text", text);
      transport.OnComplexEnd(st, "msgText");
      transport.OnComplexEnd(st, "message");
      transport.OnComplexEnd(st, "chatTranscript");
      transport.OnMessageEnd(st);
    }
  }
}
