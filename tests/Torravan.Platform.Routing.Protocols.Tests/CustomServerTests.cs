/*
 * Checks a round trip over a loopback listener on a port the OS picks. The client's open sends a
 * RequestRegisterClient, which the server answers with EventOpenOk carrying client number 7. A
 * RequestExecuteProcedure is then answered with an EventInfo that copies the procedure's
 * ReferenceId, so the client's reply carries the same reference. The server is closed in finally,
 * so its port is released even when an assertion fails.
 */
using System;
using System.Net;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Routing.Protocols.CustomServer;
using Torravan.Platform.Routing.Protocols.CustomServer.Events;
using Torravan.Platform.Routing.Protocols.CustomServer.Requests;
using Xunit;

namespace Torravan.Platform.Routing.Protocols.Tests
{
  public class CustomServerTests
  {
    static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    [Fact]
    public void OpenAndInfoExchange()
    {
      // Port 0 asks the OS for a free port, which is read back from LocalEndPoint after the
      // listener is open.
      var server = new UrsCustomProtocolListener(new Endpoint("127.0.0.1", 0));
      try
      {
        server.Open();
        var client = new UrsCustomProtocol(new Endpoint("127.0.0.1", ((IPEndPoint)server.LocalEndPoint).Port));
        client.Open(Wait);
        IRequestContext reg = server.ReceiveRequest(Wait);
        Assert.Equal("RequestRegisterClient", reg.RequestMessage.Name);
        reg.Respond(EventOpenOk.Create(7, ErrorCode.NoError));
        Assert.Equal(7, Assert.IsAssignableFrom<EventOpenOk>(client.Receive(Wait)).ClientNumber);

        client.Send(RequestExecuteProcedure.Create("getQueue"));
        IRequestContext rq = server.ReceiveRequest(Wait);
        var procedure = Assert.IsAssignableFrom<RequestExecuteProcedure>(rq.RequestMessage);
        Assert.Equal("getQueue", procedure.Message);
        var info = EventInfo.Create(7, "queue=VQ1", ErrorCode.NoError);
        info.ReferenceId = procedure.ReferenceId;
        rq.Respond(info);
        var reply = Assert.IsAssignableFrom<EventInfo>(client.Receive(Wait));
        Assert.Equal(procedure.ReferenceId, reply.ReferenceId);
        Assert.Equal("queue=VQ1", reply.Message);
        Assert.Equal(7, reply.ClientNumber);
        client.Close();
      }
      finally
      {
        server.Close();
      }
    }
  }
}
