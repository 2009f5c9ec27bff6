/*
 * Drives the e-mail and callback client protocols against an in-process XmlServer loopback. Each
 * test builds the server from a protocol factory and a dialect name, then connects a client to its
 * ClientEndpoint. It sends one request and lets the server reply. Answer hands back the request
 * the server decoded and sends the given event, so a test checks both the request's trip over the
 * wire and the client's decoding of the reply. The finally block closes the server even when an
 * assertion fails.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.WebMedia.Protocols;
using Torravan.Platform.WebMedia.Protocols.Callback;
using Torravan.Platform.WebMedia.Protocols.Email;
using Torravan.Platform.WebMedia.Protocols.Email.Events;
using Torravan.Platform.WebMedia.Protocols.Email.Requests;
using Xunit;
using CallbackAck = Torravan.Platform.WebMedia.Protocols.Callback.Events.EventAck;
using CallbackInfo = Torravan.Platform.WebMedia.Protocols.Callback.Events.EventInfo;
using CallbackGetInfo = Torravan.Platform.WebMedia.Protocols.Callback.Requests.RequestGetInfo;
using CallbackRequest = Torravan.Platform.WebMedia.Protocols.Callback.Requests.RequestCallback;

namespace Torravan.Platform.WebMedia.Protocols.Tests
{
  public class EmailAndCallbackTests
  {
    [Fact]
    public void SubmitEmailGetsAck()
    {
      var server = new XmlServer(new EmailProtocolFactory(), "Email.EmailDialect");
      try
      {
        var client = new EmailProtocol(server.ClientEndpoint, XmlServer.Wait);
        client.Open();
        var mail = new EmailProperties { EmailAddress = "ann@example.org", Subject = "Order", EmailBody = "Where is it?" };
        client.Send(RequestSubmit.Create("email", mail));
        // The server answers with an ack carrying request id "req-1"; the cast fails the test if
        // the decoded message is of another type.
        var submit = Assert.IsAssignableFrom<RequestSubmit>(server.Answer(EventAck.Create("req-1")));
        Assert.Equal("email", submit.MediaType);
        Assert.Equal("Order", submit.UserData.Subject);
        Assert.Equal("ann@example.org", submit.UserData.EmailAddress);
        var ack = Assert.IsAssignableFrom<EventAck>(client.Receive(XmlServer.Wait));
        Assert.Equal("req-1", ack.RequestId);
        // The ack comes back with the reference id of the request it answers, which is how the
        // client pairs a reply with what it sent.
        Assert.Equal(submit.ReferenceId, ack.ReferenceId);
        client.Close();
      }
      finally
      {
        server.Close();
      }
    }

    [Fact]
    public void CallbackRequestGetsAck()
    {
      var server = new XmlServer(new CallbackProtocolFactory(), "Callback.CallbackDialect");
      try
      {
        var client = new CallbackProtocol(server.ClientEndpoint, XmlServer.Wait);
        client.Open();
        var data = new KeyValueCollection();
        data.Add("Order", "42");
        // The boolean passed here is read back as Done on the server side, and the user data
        // travels as a key-value collection.
        client.Send(CallbackRequest.Create("5551234", MediaType.VoiceOverIp, true, "10:00", "11:00", "new", data));
        var request = Assert.IsAssignableFrom<CallbackRequest>(server.Answer(CallbackAck.Create("cb-7")));
        Assert.Equal("5551234", request.Contact);
        Assert.Equal(MediaType.VoiceOverIp, request.MediaType);
        Assert.True(request.Done);
        Assert.Equal("42", request.UserData.GetAsString("Order"));
        var ack = Assert.IsAssignableFrom<CallbackAck>(client.Receive(XmlServer.Wait));
        Assert.Equal("cb-7", ack.RequestId);
        client.Close();
      }
      finally
      {
        server.Close();
      }
    }

    [Fact]
    public void CallbackInfoReadsNestedUserData()
    {
      var server = new XmlServer(new CallbackProtocolFactory(), "Callback.CallbackDialect");
      try
      {
        var client = new CallbackProtocol(server.ClientEndpoint, XmlServer.Wait);
        client.Open();
        client.Send(CallbackGetInfo.Create("cb-7", "5551234"));
        var queue = new KeyValueCollection();
        queue.Add("Name", "CB_Sales");
        var data = new KeyValueCollection();
        data.Add("Queue", queue);
        // The user data holds a collection under "Queue", so this checks that a nested collection
        // survives encoding and decoding, not only flat strings.
        server.Answer(CallbackInfo.Create("cb-7", "5551234", MediaType.VoiceOverIp, false, "10:00", "11:00", "new", data));
        var info = Assert.IsAssignableFrom<CallbackInfo>(client.Receive(XmlServer.Wait));
        Assert.Equal("CB_Sales", info.UserData.GetAsKeyValueCollection("Queue").GetAsString("Name"));
        client.Close();
      }
      finally
      {
        server.Close();
      }
    }
  }
}
