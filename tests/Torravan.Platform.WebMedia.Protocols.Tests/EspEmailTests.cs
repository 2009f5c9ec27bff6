/*
 * Tests the web e-mail client, which speaks through an external-service listener. The client sends
 * a create request, and the listener receives it as a Request3rdServer whose Request collection
 * names the service, method, application and parameters. The test then answers it with a chosen
 * event. Exchange runs one such round trip on a fresh listener, and each test supplies only the
 * reply and the checks on the outgoing request.
 */
using System;
using System.Net;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.OpenMedia.Protocols;
using Torravan.Platform.OpenMedia.Protocols.ExternalService.Event;
using Torravan.Platform.OpenMedia.Protocols.ExternalService.Request;
using Torravan.Platform.WebMedia.Protocols.EspEmail;
using Torravan.Platform.WebMedia.Protocols.EspEmail.Events;
using Torravan.Platform.WebMedia.Protocols.EspEmail.Requests;
using Xunit;

namespace Torravan.Platform.WebMedia.Protocols.Tests
{
  public class EspEmailTests
  {
    /// <summary>
    /// Builds the reply body the listener sends back: a Method entry and a Parameters collection
    /// with one pair, or two when key2 is given.
    /// </summary>
    static KeyValueCollection Reply(string key, string value, string key2 = null, string value2 = null)
    {
      var parameters = new KeyValueCollection();
      parameters.Add(key, value);
      if (key2 != null) parameters.Add(key2, value2);
      var request = new KeyValueCollection();
      request.Add("Method", "CreateWebEmailIn");
      request.Add("Parameters", parameters);
      return request;
    }

    // Sends a web e-mail and answers it with the given external-service event; returns the client's event.
    static IMessage Exchange(Func<KeyValueCollection, IMessage> answer, Action<KeyValueCollection> checkRequest)
    {
      var server = new ExternalServiceProtocolListener(new Endpoint("127.0.0.1", 0));
      try
      {
        server.Open();
        // Port 0 lets the listener take any free port, so the client reads the bound port from
        // LocalEndPoint instead of using a fixed one.
        var client = new EspEmailProtocol(new Endpoint("127.0.0.1", ((IPEndPoint)server.LocalEndPoint).Port)) { ClientName = "web" };
        client.Open();
        var mail = RequestCreateWebEmailIn.Create();
        mail.Subject = "Order";
        mail.FromAddress = "ann@example.org";
        client.Send(mail);
        var rq = server.ReceiveRequest(XmlServer.Wait);
        var esp = Assert.IsAssignableFrom<Request3rdServer>(rq.RequestMessage);
        checkRequest(esp.Request);
        IMessage reply = answer(esp.Request);
        // The reply must carry the reference id of the request it answers; the assert below then
        // shows the client maps it back to the reference of the mail it sent.
        reply["ReferenceId"] = esp.ReferenceId;
        rq.Respond(reply);
        IMessage received = client.Receive(XmlServer.Wait);
        Assert.Equal(mail.ReferenceId, ((IReferenceable)received).RetrieveReference());
        client.Close();
        return received;
      }
      finally
      {
        server.Close();
      }
    }

    [Fact]
    public void CreateWebEmailInGetsItsEvent()
    {
      var created = Assert.IsAssignableFrom<EventCreateWebEmailIn>(Exchange(
        rq => Event3rdServerResponse.Create(Reply("NewInteractionId", "ix-1")),
        rq =>
        {
          Assert.Equal("Email", rq.GetAsString("Service"));
          Assert.Equal("CreateWebEmailIn", rq.GetAsString("Method"));
          Assert.Equal("web", rq.GetAsString("AppName"));
          Assert.Equal("Order", rq.GetAsKeyValueCollection("Parameters").GetAsString("Subject"));
          Assert.Equal("ann@example.org", rq.GetAsKeyValueCollection("Parameters").GetAsString("FromAddress"));
        }));
      Assert.Equal("ix-1", created.NewInteractionId);
    }

    [Fact]
    public void FaultBecomesEventError()
    {
      var error = Assert.IsAssignableFrom<EventError>(Exchange(
        rq => Event3rdServerFault.Create(Reply("FaultCode", "102", "FaultString", "no such method")), rq => { }));
      // The FaultCode text in the reply is expected to surface as a numeric code that casts to
      // this ErrorCodes member.
      Assert.Equal(ErrorCodes.InvalidMethodName, (ErrorCodes)error.FaultCode);
      Assert.Equal("no such method", error.FaultString);
    }
  }
}
