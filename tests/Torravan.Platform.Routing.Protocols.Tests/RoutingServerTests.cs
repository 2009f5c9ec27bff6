/*
 * Drives the routing client against a bare ServerChannel whose factory decodes frames the way a
 * server would. The client's asynchronous open is answered with EventOpenOK (id 6), which gives
 * client number 12. RequestExecuteStrategy reaches the server as an envelope: its R_MSG carries an
 * R_REF reference and a RunStrategy body. Three raw EventInfo frames go back, and the client reads
 * them, in that order, as EventExecutionInProgress, EventExecutionAck and a plain EventInfo.
 * Further cases cover a registration refused by an error event and a cancel that MessagesBinder
 * rejects locally.
 */
using System;
using System.Net;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Routing.Protocols;
using Torravan.Platform.Routing.Protocols.RoutingServer;
using Torravan.Platform.Routing.Protocols.RoutingServer.Events;
using Torravan.Platform.Routing.Protocols.RoutingServer.Requests;
using Xunit;

namespace Torravan.Platform.Routing.Protocols.Tests
{
  public class RoutingServerTests
  {
    static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    // The server side decodes with the library's own full factory (registration, RequestExecute, EventOpenOK).
    static readonly IMessageFactory Factory = (IMessageFactory)Activator.CreateInstance(
      typeof(RoutingServerProtocolFactory).Assembly.GetType(
        "Torravan.Platform.Routing.Protocols.RoutingServer.RoutingServerInternalProtocolFactory"), true);

    // A server reads requests first: ids 1 and 2 are both a request and an event.
    class ServerFactory : IMessageFactory
    {
      public ProtocolDescription ProtocolDescription { get { return Factory.ProtocolDescription; } }
      public object ProtocolData { get { return Factory.ProtocolData; } set { Factory.ProtocolData = value; } }
      public IMessage CreateMessage(int id) { return Factory.CreateMessage(id, "Request"); }
      public IMessage CreateMessage(int id, string name) { return Factory.CreateMessage(id, name); }
    }

    /// <summary>
    /// Builds a message from Factory and sets attributes from name/value pairs: Make(6, "ClientId",
    /// 12) sets ClientId to 12. An odd number of attrs throws IndexOutOfRangeException at attrs[i +
    /// 1], and a name that is not a string fails the cast.
    /// </summary>
    static IMessage Make(int id, params object[] attrs)
    {
      IMessage msg = Factory.CreateMessage(id);
      for (int i = 0; i < attrs.Length; i += 2)
        msg[(string)attrs[i]] = attrs[i + 1];
      return msg;
    }

    /// <summary>
    /// Builds the shape {R_MSG: {R_TYPE, R_BODY}} that the client reads from an EventInfo's Result.
    /// A null body leaves R_BODY out, as in the Trying reply.
    /// </summary>
    static KeyValueCollection RMsg(string type, KeyValueCollection body)
    {
      var rmsg = new KeyValueCollection();
      rmsg.Add("R_TYPE", type);
      if (body != null) rmsg.Add("R_BODY", body);
      var result = new KeyValueCollection();
      result.Add("R_MSG", rmsg);
      return result;
    }

    [Fact]
    public void ExecuteStrategyGetsInProgressAckAndInfo()
    {
      var server = new ServerChannel(new Endpoint("127.0.0.1", 0), new ServerFactory());
      try
      {
        server.Open();
        var client = new RoutingServerProtocol(new Endpoint("127.0.0.1", ((IPEndPoint)server.LocalEndPoint).Port));
        client.ClientName = "tester";
        // BeginOpen returns at once, so this same thread can receive and answer the registration
        // before EndOpen waits for the open to finish.
        var open = client.BeginOpen(Wait, null, null);
        IRequestContext reg = server.ReceiveRequest(Wait);
        Assert.Equal("tester", reg.RequestMessage["ClientName"]);
        reg.Respond(Make(6 /* EventOpenOK */, "ClientId", 12));
        client.EndOpen(open);
        Assert.Equal(12, client.ClientNumber);

        var ctx = OperationContext.Create();
        ctx.ANI = "5551000";
        client.Send(RequestExecuteStrategy.Create("Main", "Tenant1", ctx));
        IRequestContext rq = server.ReceiveRequest(Wait);
        var envelope = (KeyValueCollection)rq.RequestMessage["Envelope"];
        var rmsg = envelope.GetAsKeyValueCollection("R_MSG");
        var body = rmsg.GetAsKeyValueCollection("R_BODY");
        Assert.Equal("RunStrategy", body.GetAsKeyValueCollection("Method").GetAsString("Name"));
        Assert.Equal("Main", body.GetAsKeyValueCollection("Method").GetAsKeyValueCollection("Params").GetAsString("Strategy"));
        Assert.Equal("Tenant1", body.GetAsString("CustomerID"));
        Assert.Equal("5551000", body.GetAsKeyValueCollection("Context").GetAsString("ANI"));
        // R_REF is the reference the client wrote into the envelope; the replies below carry it as
        // ReferenceId, and the client's events are expected to show it.
        int refId = rmsg.GetAsInt("R_REF");

        // All three replies are sent before the client reads any of them. R_TYPE Trying is
        // expected as EventExecutionInProgress. OK with a Result and Context body is expected as
        // EventExecutionAck with Context.DNIS 7000. An EventInfo with neither ReferenceId nor
        // Result is expected to stay a plain EventInfo.
        rq.Respond(Make(EventInfo.MessageId, "ReferenceId", refId, "Result", RMsg("Trying", null)));
        var okBody = new KeyValueCollection();
        var result = new KeyValueCollection();
        result.Add("response", "routed");
        okBody.Add("Result", result);
        var okCtx = new KeyValueCollection();
        okCtx.Add("DNIS", "7000");
        okBody.Add("Context", okCtx);
        rq.Respond(Make(EventInfo.MessageId, "ReferenceId", refId, "Result", RMsg("OK", okBody)));
        rq.Respond(Make(EventInfo.MessageId, "Message", "strategy loaded", "RoutingPoint", "7000"));

        var progress = Assert.IsAssignableFrom<EventExecutionInProgress>(client.Receive(Wait));
        Assert.Equal(refId, progress.ReferenceId);
        var ack = Assert.IsAssignableFrom<EventExecutionAck>(client.Receive(Wait));
        Assert.Equal(refId, ack.ReferenceId);
        Assert.Equal("routed", ack.Result.GetAsString("response"));
        Assert.Equal("7000", ack.Context.DNIS);
        var info = Assert.IsAssignableFrom<EventInfo>(client.Receive(Wait));
        Assert.Equal("strategy loaded", info.Message);
        Assert.Equal("7000", info.RoutingPoint);
        client.Close();
      }
      finally
      {
        server.Close();
      }
    }

    [Fact]
    public void RegistrationRefusedByErrorEvent()
    {
      var server = new ServerChannel(new Endpoint("127.0.0.1", 0), new ServerFactory());
      try
      {
        server.Open();
        var client = new RoutingServerProtocol(new Endpoint("127.0.0.1", ((IPEndPoint)server.LocalEndPoint).Port));
        // The server's answer runs on another task because client.Open blocks this thread until
        // registration is answered; answer.Wait later confirms that this task finished within
        // Wait.
        var answer = System.Threading.Tasks.Task.Run(() =>
          server.ReceiveRequest(Wait).Respond(Make(EventError.MessageId, "ErrorCode", ErrorCode.MaxClients)));
        var e = Assert.ThrowsAny<ProtocolException>(() => client.Open(Wait));
        Assert.Contains("MaxClients", e.ToString());
        // A refused registration leaves ClientNumber null.
        Assert.Null(client.ClientNumber);
        Assert.True(answer.Wait(Wait));
      }
      finally
      {
        server.Close();
      }
    }

    [Fact]
    public void CancelWithoutExecutionIdIsRefusedBeforeSending()
    {
      // MessagesBinder is built directly, without any channel, so ToServer is checked on its own:
      // a RequestCancelExecution with no ExecutionId throws there.
      var binder = new Torravan.Platform.Routing.Protocol.RoutingServer.Internal.MessagesBinder(new IntReferenceBuilder());
      var e = Assert.Throws<ProtocolException>(() => binder.ToServer(RequestCancelExecution.Create()));
      Assert.Contains("ExecutionId", e.Message);
    }
  }
}
