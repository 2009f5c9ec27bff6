/*
 * Walks a chat session through login, refresh and logout against an XmlServer loopback. Opening
 * the client sends a login whose status reply sets UserId and SecureKey on the client, and later
 * requests created without them get both filled in.
 */
using Torravan.Platform.WebMedia.Protocols;
using Torravan.Platform.WebMedia.Protocols.FlexChat;
using Torravan.Platform.WebMedia.Protocols.FlexChat.Events;
using Torravan.Platform.WebMedia.Protocols.FlexChat.Requests;
using Xunit;

namespace Torravan.Platform.WebMedia.Protocols.Tests
{
  public class FlexChatTests
  {
    [Fact]
    public void LoginRefreshLogout()
    {
      var server = new XmlServer(new FlexChatProtocolFactory(), "FlexChat.FlexChatDialect");
      try
      {
        var client = new FlexChatProtocol(server.ClientEndpoint, XmlServer.Wait) { UserNickname = "Bob" };
        // Open is started asynchronously because it waits for the login reply; the server must
        // answer before EndOpen or the open could not finish.
        var open = client.BeginOpen(null, null);
        var login = Assert.IsAssignableFrom<RequestLogin>(server.Answer(
          EventStatus.Create("u-9", "key-9", "2024-01-01T00:00:00Z", 1, RequestResult.Success, null, null)));
        Assert.Equal("Bob", login.UserNickname);
        client.EndOpen(open);
        Assert.Equal("u-9", client.UserId);
        Assert.Equal("key-9", client.SecureKey);

        // User id and key are passed as null here; the asserts below show the client supplies the
        // ones it got at login.
        client.Send(RequestRefresh.Create(null, null, 0, MessageText.Create("hi")));
        var refresh = Assert.IsAssignableFrom<RequestRefresh>(server.Answer(EventStatus.Create(null, null,
          "2024-01-01T00:00:01Z", 1, RequestResult.Success, FlexTranscript.Create("2024-01-01T00:00:00Z", "s-9", 5, null), null)));
        Assert.Equal("u-9", refresh.UserId);
        Assert.Equal("key-9", refresh.SecureKey);
        Assert.Equal("hi", refresh.MessageText.Text);
        var status = Assert.IsAssignableFrom<EventStatus>(client.Receive(XmlServer.Wait));
        Assert.Equal(refresh.ReferenceId, status.ReferenceId);
        Assert.Equal("s-9", status.FlexTranscript.SessionId);
        Assert.Equal(5, status.FlexTranscript.LastPosition);

        client.Send(RequestLogout.Create(null, null, 5));
        var logout = Assert.IsAssignableFrom<RequestLogout>(server.Answer(EventStatus.Create(null, null,
          "2024-01-01T00:00:02Z", 1, RequestResult.Success, null, null)));
        Assert.Equal("u-9", logout.UserId);
        // The logout asks from position 5, the last transcript position the refresh reply
        // reported.
        Assert.Equal(5, logout.FromPosition);
        Assert.Equal(RequestResult.Success, Assert.IsAssignableFrom<EventStatus>(client.Receive(XmlServer.Wait)).RequestResult);
        client.Close();
      }
      finally
      {
        server.Close();
      }
    }
  }
}
