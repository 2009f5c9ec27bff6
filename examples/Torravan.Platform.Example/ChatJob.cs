using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.WebMedia.Protocols;
using Torravan.Platform.WebMedia.Protocols.BasicChat;
using Torravan.Platform.WebMedia.Protocols.BasicChat.Events;
using Torravan.Platform.WebMedia.Protocols.BasicChat.Requests;

namespace Torravan.Platform.Example
{
    /// <summary>Opens a chat session, says something and reads it back from the transcript.</summary>
    sealed class ChatJob : Job
    {
        public ChatJob() : base(6) { }

        public override void Run(Endpoint server)
        {
            var protocol = new BasicChatProtocol(server, Wait) { UserNickname = "Ann" };
            protocol.Open(Wait);
            Print("registered as {0}", protocol.UserId);
            // A join that names no session opens one; the server names it in the transcript.
            protocol.Send(RequestJoin.Create(null, Visibility.All, MessageText.Create("hello")));
            var joined = Expect<EventSessionInfo>(protocol.Receive(Wait));
            Print("{0}: session {1}", joined.Name, joined.SessionStatus);
            protocol.Send(RequestMessage.Create(joined.ChatTranscript.SessionId, Visibility.All, MessageText.Create("how are you")));
            var info = Expect<EventSessionInfo>(protocol.Receive(Wait));
            MessageInfo said = info.ChatTranscript.ChatEventList.GetAsMessageInfo(0);
            Print("{0}: session {1}, {2} said \"{3}\"", info.Name, info.ChatTranscript.SessionId, said.UserId, said.MessageText.Text);
            protocol.Close();
        }
    }
}
