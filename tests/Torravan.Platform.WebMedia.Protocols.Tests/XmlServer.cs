using System;
using System.Net;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Connection.Xml;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.WebMedia.Protocols;

namespace Torravan.Platform.WebMedia.Protocols.Tests
{
  /// <summary>
  /// The project's own ServerChannel on 127.0.0.1, speaking the XML transport with the library's
  /// dialect of the protocol under test.
  /// </summary>
  class XmlServer : ServerChannel
  {
    public static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
    readonly string dialect;

    /// <summary>Transport of the last accepted client, for events the library only decodes.</summary>
    public XmlMessageTransportImpl Transport;

    public XmlServer(IMessageFactory factory, string dialect)
      : base(new Endpoint("127.0.0.1", 0), factory)
    {
      this.dialect = "Torravan.Platform.WebMedia.Protocols." + dialect;
      Open();
    }

    public Endpoint ClientEndpoint
    {
      get { return new Endpoint("127.0.0.1", ((IPEndPoint)LocalEndPoint).Port); }
    }

    protected override DuplexChannel CreateClientChannel(NewConnectionArgs args)
    {
      args.Connection.MessageTransport = Transport = new XmlMessageTransportImpl((IProtocolDialect)
        Activator.CreateInstance(typeof(WebmediaChannel).Assembly.GetType(dialect), true));
      return base.CreateClientChannel(args);
    }

    public IMessage Next()
    {
      return ReceiveRequest(Wait).RequestMessage;
    }

    /// <summary>Takes the next request and answers it with the reply carrying its reference.</summary>
    public IMessage Answer(IMessage reply)
    {
      IRequestContext request = ReceiveRequest(Wait);
      if (request.RequestMessage.Contains("ReferenceId"))
        reply["ReferenceId"] = request.RequestMessage["ReferenceId"];
      request.Respond(reply);
      return request.RequestMessage;
    }
  }
}
