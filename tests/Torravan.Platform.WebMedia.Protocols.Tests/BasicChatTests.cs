/*
 * Drives a BasicChatProtocol client against an XmlServer over loopback. The tests cover
 * registration during open, joining a session, a message echoed back in a transcript, releasing
 * the party, a notify with an empty notice, and a registration refused by an error. Answer reads
 * the next request and replies with that request's ReferenceId. Next only reads, leaving the test
 * to send any reply.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.WebMedia.Protocols;
using Torravan.Platform.WebMedia.Protocols.BasicChat;
using Torravan.Platform.WebMedia.Protocols.BasicChat.Events;
using Torravan.Platform.WebMedia.Protocols.BasicChat.Requests;
using Xunit;

namespace Torravan.Platform.WebMedia.Protocols.Tests
{
  public class BasicChatTests
  {
    // The library encodes no transcript entries (its list codec only decodes), so the server
    // writes this event through its XML transport as a chat server would.
    static void SendTranscript(XmlServer server, IMessage request, string userId, string text)
    {
      // Each complex attribute opened below is closed in reverse order, so chatTranscript holds
      // sessionId and one message, and that message holds msgText.
      var t = server.Transport;
      object st = t.OnNewMessage(null, EventSessionInfo.MessageId);
      // Copying the request's reference lets the client tie this event to its RequestMessage.
      t.OnAttribute(st, "refId", request["ReferenceId"].ToString());
      t.OnAttribute(st, "sessionStatus", "ALIVE");
      t.OnComplexAttribute(st, "chatTranscript", null);
      t.OnAttribute(st, "sessionId", "s-1");
      t.OnComplexAttribute(st, "message", null);
      t.OnAttribute(st, "userId", userId);
      // Sent as text; the client reads it back as the number 3.
      t.OnAttribute(st, "timeShift", "3");
      t.OnComplexAttribute(st, "msgText", null);
      t.OnAttribute(st, "text", text);
      t.OnComplexEnd(st, "msgText");
      t.OnComplexEnd(st, "message");
      t.OnComplexEnd(st, "chatTranscript");
      t.OnMessageEnd(st);
    }

    [Fact]
    public void JoinSendTranscriptAndRelease()
    {
      var server = new XmlServer(new BasicChatProtocolFactory(), "BasicChat.BasicChatDialect");
      try
      {
        var client = new BasicChatProtocol(server.ClientEndpoint, XmlServer.Wait) { UserNickname = "Ann" };
        // Opening runs asynchronously so this thread can answer the registration request the
        // client sends while opening; EndOpen then waits for that answer.
        var open = client.BeginOpen(null, null);
        var register = Assert.IsAssignableFrom<RequestRegister>(server.Answer(EventRegistered.Create("2024-01-01T00:00:00Z", "u-1")));
        Assert.Equal("Ann", register.UserNickname);
        client.EndOpen(open);
        // The user id comes from the EventRegistered answer.
        Assert.Equal("u-1", client.UserId);

        client.Send(RequestJoin.Create("s-1", Visibility.All, MessageText.Create("hello")));
        var join = Assert.IsAssignableFrom<RequestJoin>(server.Answer(EventSessionInfo.Create(SessionStatus.Alive, "2024-01-01T00:00:01Z", null)));
        Assert.Equal("s-1", join.SessionId);
        Assert.Equal("hello", join.MessageText.Text);
        var joined = Assert.IsAssignableFrom<EventSessionInfo>(client.Receive(XmlServer.Wait));
        // Answer copied the join's reference into the reply, so the event the client receives must
        // carry it.
        Assert.Equal(join.ReferenceId, joined.ReferenceId);

        client.Send(RequestMessage.Create("s-1", Visibility.All, MessageText.Create("how are you")));
        // Next rather than Answer, because SendTranscript writes the reply through the transport.
        var said = Assert.IsAssignableFrom<RequestMessage>(server.Next());
        Assert.Equal("how are you", said.MessageText.Text);
        SendTranscript(server, said, "u-1", "how are you");
        var transcript = Assert.IsAssignableFrom<EventSessionInfo>(client.Receive(XmlServer.Wait));
        Assert.Equal(said.ReferenceId, transcript.ReferenceId);
        Assert.Equal(SessionStatus.Alive, transcript.SessionStatus);
        Assert.Equal("s-1", transcript.ChatTranscript.SessionId);
        // Entry 0 is the single message SendTranscript wrote.
        var entry = transcript.ChatTranscript.ChatEventList.GetAsMessageInfo(0);
        Assert.Equal("u-1", entry.UserId);
        Assert.Equal(3, entry.TimeShift);
        Assert.Equal("how are you", entry.MessageText.Text);

        client.Send(RequestReleaseParty.Create("s-1"));
        // The server ends the session with status Over, which the client receives as its final
        // event.
        var release = Assert.IsAssignableFrom<RequestReleaseParty>(server.Answer(EventSessionInfo.Create(SessionStatus.Over, "2024-01-01T00:00:02Z", null)));
        Assert.Equal("s-1", release.SessionId);
        Assert.Equal(SessionStatus.Over, Assert.IsAssignableFrom<EventSessionInfo>(client.Receive(XmlServer.Wait)).SessionStatus);
        client.Close();
      }
      finally
      {
        // Closing in finally frees the listener even when an assertion fails.
        server.Close();
      }
    }

    [Fact]
    public void NotifyWithNoneNoticeWithoutTextGoesOutWithoutTheNotice()
    {
      var server = new XmlServer(new BasicChatProtocolFactory(), "BasicChat.BasicChatDialect");
      try
      {
        var client = new BasicChatProtocol(server.ClientEndpoint, XmlServer.Wait) { UserNickname = "Ann" };
        var open = client.BeginOpen(null, null);
        server.Answer(EventRegistered.Create("2024-01-01T00:00:00Z", "u-1"));
        client.EndOpen(open);

        client.Send(RequestNotify.Create("s-1", Visibility.All, NoticeText.Create(NoticeType.None, null), null, null));
        var notify = Assert.IsAssignableFrom<RequestNotify>(server.Next());
        Assert.Equal("s-1", notify.SessionId);
        // The empty notice is left out of the outgoing request, so the request the server decodes
        // has none.
        Assert.Null(notify.NoticeText);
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
      var server = new XmlServer(new BasicChatProtocolFactory(), "BasicChat.BasicChatDialect");
      try
      {
        var client = new BasicChatProtocol(server.ClientEndpoint, XmlServer.Wait) { UserNickname = "Ann" };
        var open = client.BeginOpen(null, null);
        server.Answer(EventError.Create("2024-01-01T00:00:00Z", "7", Description.Create("nickname taken")));
        // ThrowsAny also accepts subclasses of ProtocolException, and the error's description is
        // expected somewhere in the exception text.
        var e = Assert.ThrowsAny<ProtocolException>(() => client.EndOpen(open));
        Assert.Contains("nickname taken", e.ToString());
        // A refused registration leaves no user id.
        Assert.Null(client.UserId);
      }
      finally
      {
        server.Close();
      }
    }
  }
}
