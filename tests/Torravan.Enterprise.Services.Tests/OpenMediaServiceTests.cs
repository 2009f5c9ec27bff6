/*
 * Runs a local interaction server on a loopback port chosen by the OS. The server acknowledges
 * every request, copying its ReferenceId, and hands the test the duplex channel that sent the
 * client registration. The test connects a media channel through the channel service and binds it
 * to a place with the open media service. It then pushes an EventInvite down the captured channel
 * and checks the envelope the service raises. Last, it accepts the interaction and expects the
 * server's ack to leave it Connected.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.OpenMedia.Protocols;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events;
using Xunit;

namespace Torravan.Enterprise.Services.Tests
{
    /// <summary>
    /// An interaction server on 127.0.0.1 (the project's server channel) offers an interaction to
    /// the place; the open media service makes it from the invite and accepts it.
    /// </summary>
    public class OpenMediaServiceTests : IDisposable
    {
        /// <summary>
        /// Port 0 lets the OS pick a free port. The test reads the port back from LocalEndPoint
        /// when it builds the client protocol.
        /// </summary>
        private readonly ServerChannel server = new ServerChannel(new Endpoint("127.0.0.1", 0), new InteractionServerProtocolFactory());
        private readonly EnterpriseServiceProvider provider = new EnterpriseServiceProvider(null);
        /// <summary>
        /// The server's receive thread fills this collection and the test drains it with a timeout,
        /// so the hand-off between threads has to block.
        /// </summary>
        private readonly BlockingCollection<DuplexChannel> clients = new BlockingCollection<DuplexChannel>();

        public OpenMediaServiceTests()
        {
            server.Received += (sender, e) =>
            {
                var request = (IMessage)((MessageEventArgs)e).Message;
                EventAck ack = EventAck.Create();
                ack.ProxyClientId = 7;
                // Copying ReferenceId ties the ack to the request it answers. That is how the
                // accept at the end of the test gets EventAck back as its reply.
                ack["ReferenceId"] = request["ReferenceId"];
                ((DuplexChannel)sender).Send(ack);
                // The ack goes out before the channel is published, so when the test takes the
                // channel the client already has its registration reply.
                if (request.Name == "RequestRegisterClient") clients.Add((DuplexChannel)sender);
            };
            server.Open();
        }

        public void Dispose()
        {
            provider.Dispose();
            server.Close();
            server.Dispose();
        }

        [Fact]
        public void MakesInteractionFromInviteAndAcceptsIt()
        {
            var channels = provider.Resolve<IChannelService>("channelService");
            channels.CreateChannel("media", new InteractionServerProtocol(new Endpoint("127.0.0.1", ((IPEndPoint)server.LocalEndPoint).Port))
            {
                ClientName = "agent", ClientType = InteractionClient.AgentApplication
            });
            var channel = channels.GetChannel("media");
            channels.Connect(channel, 10000);
            var place = provider.Resolve<IDeviceService>("deviceService").CreateDevice("Place1", "Resources", DeviceType.Media);
            var media = (OpenMediaService)provider.Resolve<IOpenMediaService>("openmediaService");
            media.AddChannel(channel, place);
            var created = new BlockingCollection<IEnvelope<IOpenMediaInteraction>>();
            media.EventSubscription.Register(e => created.Add(e));

            DuplexChannel client;
            // Waits up to 10 s for the client's registration. Until then the server has no channel
            // to push the invite on.
            Assert.True(clients.TryTake(out client, 10000));
            EventInvite invite = EventInvite.Create();
            invite.TicketId = 11;
            invite.Interaction = InteractionProperties.Create();
            invite.Interaction.InteractionId = "itx-1";
            client.Send(invite);

            IEnvelope<IOpenMediaInteraction> offered;
            Assert.True(created.TryTake(out offered, 10000));
            Assert.Equal(ContextStateType.Created, offered.Header.CurrentContext.ContextState);
            // Masking with ContextReasonFlag.New keeps only those bits of Reason, so other flags
            // set alongside cannot fail the check.
            Assert.Equal(ReasonTypes.Created, offered.Header.CurrentContext.Reason & ContextReasonFlag.New);
            Assert.Equal("itx-1", offered.Body.Id);
            Assert.Equal(InteractionStateType.PresentedIn, offered.Body.State);
            // Same, not Equal: the envelope body must be the very object the service keeps for the
            // place.
            Assert.Same(offered.Body, media.GetInteractions(place)[0]);

            var accepted = media.AcceptInteraction(offered.Body, null, 10000);
            Assert.Equal("EventAck", accepted.Header.CurrentContext.msg.Name);
            Assert.Equal(InteractionStateType.Connected, accepted.Body.State);
        }
    }
}
