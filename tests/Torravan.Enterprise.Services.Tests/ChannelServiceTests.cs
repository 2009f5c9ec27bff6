/*
 * Tests the channel service, resolved from a new provider, against a TServerStandIn. xUnit builds
 * a fresh class instance for each test, so each test gets its own server and provider, and Dispose
 * releases both. Each test creates a "voice" channel aimed at the server's Uri. It then connects
 * and disconnects the channel while a registered handler reports states, connects after a monitor
 * view was evaluated, or tries to create the same name twice. Handler callbacks may come on
 * another thread, so they go through a blocking collection that the test drains with a timeout.
 */
using System;
using System.Collections.Concurrent;
using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Platform.ApplicationBlocks.Commons.Protocols;
using Torravan.Platform.Commons.Protocols;
using Xunit;

namespace Torravan.Enterprise.Services.Tests
{
    /// <summary>
    /// The channel service opens and closes a channel to the telephony stand-in; the channel
    /// reports each state to the handlers registered on it.
    /// </summary>
    public class ChannelServiceTests : IDisposable
    {
        private readonly TServerStandIn server = new TServerStandIn();
        private readonly EnterpriseServiceProvider provider = new EnterpriseServiceProvider(null);

        public void Dispose()
        {
            // The provider is disposed before the server, the reverse of the order in which they
            // are created.
            provider.Dispose();
            server.Dispose();
        }

        [Fact]
        public void OpensAndClosesChannelAndReportsItsState()
        {
            var channels = provider.Resolve<IChannelService>("channelService");
            channels.CreateChannel("voice", new TServerConfiguration("voice") { Uri = server.Uri });
            var channel = channels.GetChannel("voice");
            var states = new BlockingCollection<ChannelState>();
            // The handler receives the channel and records its state at that moment;
            // BlockingCollection is thread-safe, and TryTake below waits up to 10000 ms for an
            // entry.
            channels.RegisterEvents(channel, c => states.Add(c.State));

            channels.Connect("voice", 10000);
            // Connect has already moved the channel to Opened when it returns, but the handler's
            // report can still be on its way, so it is awaited separately.
            Assert.Equal(ChannelState.Opened, channel.State);
            ChannelState reported;
            Assert.True(states.TryTake(out reported, 10000));
            Assert.Equal(ChannelState.Opened, reported);

            channels.Disconnect("voice");
            Assert.Equal(ChannelState.Closed, channel.State);
            // Only two states are expected in total: Opened from Connect, then Closed from
            // Disconnect.
            Assert.True(states.TryTake(out reported, 10000));
            Assert.Equal(ChannelState.Closed, reported);
        }

        /// <summary>A view following the supervision events of the "voice" channel.</summary>
        public class SupervisionView
        {
            [EnterpriseMonitorEvent(null, Channel = "voice")]
            public void OnSupervision(IEnvelope<ISupervisorInfo> e) { }
        }

        [Fact]
        public void OpensChannelNamedBySupervisionCallback()
        {
            // The view's method is marked with a monitor event for channel "voice" before that
            // channel exists; connecting the channel afterwards must still succeed.
            provider.Evaluate(new SupervisionView());
            var channels = provider.Resolve<IChannelService>("channelService");
            channels.CreateChannel("voice", new TServerConfiguration("voice") { Uri = server.Uri });

            channels.Connect("voice", 10000);
            Assert.Equal(ChannelState.Opened, channels.GetChannel("voice").State);
        }

        [Fact]
        public void RefusesSecondChannelOfSameName()
        {
            var channels = provider.Resolve<IChannelService>("channelService");
            channels.CreateChannel("voice", new TServerConfiguration("voice") { Uri = server.Uri });
            // The name is already taken by the first CreateChannel, so the second one throws
            // ChannelException whatever its configuration holds.
            Assert.Throws<Torravan.Enterprise.Exceptions.Channel.ChannelException>(
                () => channels.CreateChannel("voice", new TServerConfiguration("voice") { Uri = server.Uri }));
        }
    }
}
