using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Net;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Custom;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Dn;

namespace Torravan.Desktop.Modules.ActiveRecording.Tests
{
  /// <summary>
  /// A SIP server's telephony side on 127.0.0.1 (the project's server channel): it answers the
  /// registrations, a supervisor's monitoring requests (refusing to monitor DN "5999"), and keeps
  /// every request other than registrations, in order.
  /// </summary>
  public sealed class SipServerStandIn : IDisposable
  {
    readonly ServerChannel server = new ServerChannel(new Endpoint("127.0.0.1", 0), new StandInFactory());
    public readonly BlockingCollection<IMessage> Requests = new BlockingCollection<IMessage>();

    public SipServerStandIn()
    {
      server.Received += (sender, e) =>
      {
        var request = (IMessage)((MessageEventArgs)e).Message;
        IMessage answer = null;
        if (request.Id == 0) answer = EventLinkConnected.Create();
        else if (request.Id == RequestRegisterAddress.MessageId) answer = EventRegistered.Create();
        else
        {
          Requests.Add(request);
          if (request.Id == RequestMonitorNextCall.MessageId && (string)request["OtherDN"] == "5999")
          {
            EventError error = EventError.Create();
            error.ErrorCode = 1;
            error.ErrorMessage = "Not allowed";
            answer = error;
          }
          else if (request.Id == RequestMonitorNextCall.MessageId) answer = EventMonitoringNextCall.Create();
          else if (request.Id == RequestCancelMonitoring.MessageId) answer = EventMonitoringCancelled.Create();
        }
        if (answer == null) return;
        foreach (var name in new[] { "ReferenceID", "ThisDN", "OtherDN" })
          if (request.Contains(name)) answer[name] = request[name];
        ((DuplexChannel)sender).Send(answer);
      };
      server.Open();
    }

    public Uri Uri { get { return new Uri("tcp://127.0.0.1:" + ((IPEndPoint)server.LocalEndPoint).Port); } }

    public void Dispose()
    {
      server.Close();
      server.Dispose();
    }

    sealed class StandInFactory : TServerProtocolFactory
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
