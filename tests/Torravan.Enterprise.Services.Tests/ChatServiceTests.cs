/*
 * Tests the chat service over a real loopback socket. ChatServer listens with the basic chat
 * protocol, and the client channel connects to it through the channel service. Connect, Join,
 * SendMessage and ReleaseParty block until their answer arrives, so each runs under Task.Run while
 * the test thread plays the server with Answer and then waits on the task for at most Wait.
 * Transcript events are written directly into the XML transport of the newest accepted connection,
 * so they reach only the channel that connected last. Registered handlers push events into
 * blocking collections, which the test drains with timeouts.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Chat;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Connection.Xml;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.WebMedia.Protocols;
using Torravan.Platform.WebMedia.Protocols.BasicChat;
using Torravan.Platform.WebMedia.Protocols.BasicChat.Events;
using Xunit;
using Visibility = Torravan.Enterprise.Model.ComponentModel.Visibility;

namespace Torravan.Enterprise.Services.Tests
{
    /// <summary>
    /// A chat server on 127.0.0.1 (the project's server channel over the XML transport): the
    /// agent joins a session and says something; the server's transcript reaches the session.
    /// </summary>
    public class ChatServiceTests : IDisposable
    {
        /// <summary>
        /// Bounds both the server's wait for a request and the test's wait on each task; the 10000
        /// ms arguments passed to the services are the same span.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
        private readonly ChatServer server = new ChatServer();
        private readonly EnterpriseServiceProvider provider = new EnterpriseServiceProvider(null);

        private sealed class ChatServer : ServerChannel
        {
            /// <summary>
            /// CreateClientChannel overwrites this for every accepted connection, so it always
            /// refers to the newest client. SendTranscript needs at least one client to have
            /// connected.
            /// </summary>
            public XmlMessageTransportImpl Transport;

            /// <summary>
            /// Port 0 lets the operating system choose a free port, which the tests read back from
            /// LocalEndPoint. Open runs here, so the server is listening before any test connects.
            /// </summary>
            public ChatServer() : base(new Endpoint("127.0.0.1", 0), new BasicChatProtocolFactory()) { Open(); }

            protected override DuplexChannel CreateClientChannel(NewConnectionArgs args)
            {
                // Activator.CreateInstance with nonPublic true can call a non-public constructor.
                // The resulting transport is kept so that messages can be pushed through it later.
                args.Connection.MessageTransport = Transport = new XmlMessageTransportImpl((IProtocolDialect)
                    Activator.CreateInstance(typeof(WebmediaChannel).Assembly.GetType("Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatDialect"), true));
                return base.CreateClientChannel(args);
            }

            /// <summary>Takes the next request and answers it with the reply carrying its reference.</summary>
            public IMessage Answer(IMessage reply)
            {
                // Blocks for up to Wait until the client sends its next request.
                var request = ReceiveRequest(Wait);
                // The copied ReferenceId lets the client match this reply to the call that is
                // waiting for it. A request without one gets the reply unchanged.
                if (request.RequestMessage.Contains("ReferenceId")) reply["ReferenceId"] = request.RequestMessage["ReferenceId"];
                request.Respond(reply);
                // The request is returned so the caller can assert what the client asked for.
                return request.RequestMessage;
            }

            /// <summary>
            /// Answers the next request with the session's transcript holding the user's message
            /// (written through the transport, as the library encodes no transcript entries).
            /// </summary>
            public IMessage AnswerWithTranscript(string userId, string text)
            {
                // The indexer is read without a Contains check, so this expects a request that
                // carries a ReferenceId.
                var request = ReceiveRequest(Wait).RequestMessage;
                SendTranscript(request["ReferenceId"].ToString(), userId, text);
                return request;
            }

            /// <summary>
            /// Sends session "s-1"'s transcript holding the user's message to the client connected last: the
            /// answer to the request of that reference, or (without one) what the server tells of itself.
            /// </summary>
            public void SendTranscript(string referenceId, string userId, string text)
            {
                // Feeds the transport the callbacks of one EventSessionInfo message: each
                // OnComplexAttribute opens a nested element that the matching OnComplexEnd closes,
                // innermost first (msgText, message, chatTranscript), and OnMessageEnd completes
                // the message.
                object st = Transport.OnNewMessage(null, EventSessionInfo.MessageId);
                // Without a reference the message answers no request and arrives as an unprompted
                // event.
                if (referenceId != null) Transport.OnAttribute(st, "refId", referenceId);
                Transport.OnAttribute(st, "sessionStatus", "ALIVE");
                Transport.OnComplexAttribute(st, "chatTranscript", null);
                Transport.OnAttribute(st, "sessionId", "s-1");
                Transport.OnComplexAttribute(st, "message", null);
                Transport.OnAttribute(st, "userId", userId);
                Transport.OnAttribute(st, "timeShift", "3");
                Transport.OnComplexAttribute(st, "msgText", null);
                Transport.OnAttribute(st, "text", text);
                Transport.OnComplexEnd(st, "msgText");
                Transport.OnComplexEnd(st, "message");
                Transport.OnComplexEnd(st, "chatTranscript");
                Transport.OnMessageEnd(st);
            }
        }

        public void Dispose()
        {
            provider.Dispose();
            // Close stops the listener before Dispose releases it.
            server.Close();
            server.Dispose();
        }

        [Fact]
        public void JoinsASessionAndSendsAMessage()
        {
            var channels = provider.Resolve<IChannelService>("channelService");
            var port = ((IPEndPoint)server.LocalEndPoint).Port;
            channels.CreateChannel("chat", new BasicChatProtocol(new Endpoint("127.0.0.1", port), Wait) { UserNickname = "Ann" });
            var channel = channels.GetChannel("chat");
            // Connect waits for the registration answer that the next line supplies, so it has to
            // run on another thread.
            var connect = Task.Run(() => channels.Connect(channel, 10000));
            // The user id in this answer is what later appears as the session's UserId and as the
            // sender of the transcript entry.
            server.Answer(EventRegistered.Create("2024-01-01T00:00:00Z", "u-1"));
            Assert.True(connect.Wait(Wait));

            var chat = provider.Resolve<IChatService>("chatService");
            var join = Task.Run(() => chat.Join("s-1", channel, Visibility.All, "", "", 10000));
            // The cast proves that the request the server took was a join, and its SessionId must
            // be the one passed to Join. The Alive session info completes that join.
            Assert.Equal("s-1", ((Platform.WebMedia.Protocols.BasicChat.Requests.RequestJoin)server.Answer(EventSessionInfo.Create(SessionStatus.Alive, "2024-01-01T00:00:01Z", null))).SessionId);
            Assert.True(join.Wait(Wait));
            var session = join.Result.Body;
            Assert.Equal("u-1", session.UserId);

            var send = Task.Run(() => chat.SendMessage(session, Visibility.All, "hello"));
            // The transcript is sent with the send request's ReferenceId, so it both completes
            // SendMessage and adds the one entry checked below.
            Assert.Equal("RequestMessage", server.AnswerWithTranscript("u-1", "hello").Name);
            Assert.True(send.Wait(Wait));
            Assert.Equal(0, send.Result.Header.State);
            Assert.True(session.IsOnline);
            // Single throws unless the transcript holds exactly one entry.
            var said = Assert.IsAssignableFrom<IChatMessage>(session.Transcript.Single());
            Assert.Equal("hello", said.MessageText);
            Assert.Equal("u-1", said.UserId);
        }

        [Fact]
        public void AgentsChatGetsItsJoinWithTheRequestAndIsHeldOnceTheAgentLeaves()
        {
            var channels = provider.Resolve<IChannelService>("channelService");
            channels.CreateChannel("chat", new BasicChatProtocol(new Endpoint("127.0.0.1", ((IPEndPoint)server.LocalEndPoint).Port), Wait) { UserNickname = "Ann" });
            var channel = channels.GetChannel("chat");
            var connect = Task.Run(() => channels.Connect(channel, 10000));
            server.Answer(EventRegistered.Create("2024-01-01T00:00:00Z", "u-1"));
            Assert.True(connect.Wait(Wait));
            var chat = provider.Resolve<IChatService>("chatService");
            // The desktop's chat registers for its channel's events and reads its join by the request's name.
            var seen = new System.Collections.Concurrent.BlockingCollection<Torravan.Enterprise.Model.Envelope.IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction>>();
            // Registered before Join so that the join's own event is captured.
            chat.RegisterEvents(channel, seen.Add);
            var join = Task.Run(() => chat.Join("s-2", channel, Visibility.All, "", "", 10000));
            server.Answer(EventSessionInfo.Create(SessionStatus.Alive, "2024-01-01T00:00:01Z", null));
            Assert.True(join.Wait(Wait));
            Torravan.Enterprise.Model.Envelope.IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction> joined;
            Assert.True(seen.TryTake(out joined, 10000));
            // The cast to the concrete Envelope exposes its request field, showing that the event
            // was produced by the RequestJoin.
            Assert.Equal("RequestJoin", ((Torravan.Enterprise.Core.Envelope.Envelope<Torravan.Enterprise.Model.Interaction.IInteraction>)joined).request.Msg.Name);
            // The agent ends the chat: it is held (to be marked done), no longer connected.
            var end = Task.Run(() => chat.ReleaseParty("s-2", channel, "u-1"));
            // A session status of Over answers the release.
            server.Answer(EventSessionInfo.Create(SessionStatus.Over, "2024-01-01T00:00:02Z", null));
            Assert.True(end.Wait(Wait));
            // The session object returned by Join is the one checked, so the release changed it in
            // place.
            Assert.Equal(Torravan.Enterprise.Model.Interaction.InteractionStateType.Held, join.Result.Body.State);
        }

        [Fact]
        public void SecondChatsEventsStillReachTheHandlerOnceTheFirstChatIsUnregistered()
        {
            // Two chats on two channels; the desktop registers the same handler for each chat's channel.
            var channels = provider.Resolve<IChannelService>("channelService");
            var chat = provider.Resolve<IChatService>("chatService");
            // Sets up one chat: create, connect and join. Each call opens a new connection, so
            // afterwards server.Transport points at this channel.
            IClientChannel Chat(string name, string sessionId)
            {
                channels.CreateChannel(name, new BasicChatProtocol(new Endpoint("127.0.0.1", ((IPEndPoint)server.LocalEndPoint).Port), Wait) { UserNickname = "Ann" });
                var channel = channels.GetChannel(name);
                var connect = Task.Run(() => channels.Connect(channel, 10000));
                server.Answer(EventRegistered.Create("2024-01-01T00:00:00Z", "u-1"));
                Assert.True(connect.Wait(Wait));
                var join = Task.Run(() => chat.Join(sessionId, channel, Visibility.All, "", "", 10000));
                server.Answer(EventSessionInfo.Create(SessionStatus.Alive, "2024-01-01T00:00:01Z", null));
                Assert.True(join.Wait(Wait));
                return channel;
            }
            var first = Chat("chat-a", "s-2");
            // Connected last, so its connection is the one SendTranscript writes to, and it joined
            // session "s-1".
            var second = Chat("chat-b", "s-1");
            var seen = new System.Collections.Concurrent.BlockingCollection<Torravan.Enterprise.Model.Envelope.IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction>>();
            chat.RegisterEvents(first, seen.Add);
            // Both registrations use seen.Add. These are distinct delegate instances, but
            // delegates with the same target and method compare equal, so only the channel
            // argument tells them apart.
            chat.RegisterEvents(second, seen.Add);
            // The first chat is done with (its registration undone); Bob then writes in the second (session "s-1", on the channel connected last).
            chat.UnRegisterEvents(first, seen.Add);
            // A null reference makes this an unprompted transcript from another user on the newest
            // connection.
            server.SendTranscript(null, "bob", "Hi");
            Torravan.Enterprise.Model.Envelope.IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction> said;
            Assert.True(seen.TryTake(out said, 10000));
            // The event that arrives belongs to the second chat's session.
            Assert.Equal("s-1", said.Body.Id);
            Assert.Equal("bob", Assert.IsAssignableFrom<IChatMessage>(((Torravan.Enterprise.Model.Interaction.IChatInteraction)said.Body).Transcript.Single()).UserId);
        }
    }
}
