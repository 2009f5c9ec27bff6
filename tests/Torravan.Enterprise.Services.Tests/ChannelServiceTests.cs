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
            // The provider is disposed before the server it connects to.
            provider.Dispose();
            server.Dispose();
        }

        [Fact]
        public void OpensAndClosesChannelAndReportsItsState()
        {
            var channels = provider.Resolve<IChannelService>("channelService");
            channels.CreateChannel("voice", new TServerConfiguration("voice") { Uri = server.Uri });
            var channel = channels.GetChannel("voice");
            // The handler may run on another thread, so a blocking collection lets the test wait,
            // with a timeout, for each reported state.
            var states = new BlockingCollection<ChannelState>();
            channels.RegisterEvents(channel, c => states.Add(c.State));

            channels.Connect("voice", 10000);
            Assert.Equal(ChannelState.Opened, channel.State);
            ChannelState reported;
            // Connect has already returned Opened; TryTake waits up to 10 s for the handler to
            // report the same state, and fails the test if it never comes.
            Assert.True(states.TryTake(out reported, 10000));
            Assert.Equal(ChannelState.Opened, reported);

            channels.Disconnect("voice");
            Assert.Equal(ChannelState.Closed, channel.State);
            Assert.True(states.TryTake(out reported, 10000));
            Assert.Equal(ChannelState.Closed, reported);
        }

        /// <summary>A view following the supervision events of the "voice" channel.</summary>
        public class SupervisionView
        {
            /// <summary>
            /// The attribute names the "voice" channel; the test checks that a channel named this
            /// way still opens.
            /// </summary>
            [EnterpriseMonitorEvent(null, Channel = "voice")]
            public void OnSupervision(IEnvelope<ISupervisorInfo> e) { }
        }

        [Fact]
        public void OpensChannelNamedBySupervisionCallback()
        {
            // The view is evaluated before the channel exists, so the channel named in its
            // attribute is created afterwards.
            provider.Evaluate(new SupervisionView());
            var channels = provider.Resolve<IChannelService>("channelService");
            channels.CreateChannel("voice", new TServerConfiguration("voice") { Uri = server.Uri });

            channels.Connect("voice", 10000);
            Assert.Equal(ChannelState.Opened, channels.GetChannel("voice").State);
        }

        /// <summary>A protocol plugin for telephony server channels only.</summary>
        [EnterpriseProtocol("VoiceOnly")]
        [EnterpriseCategory("voiceOnly")]
        [EnterpriseChannelProtocol(typeof(Torravan.Platform.Voice.Protocols.TServerProtocol))]
        public class VoiceOnlyPlugin : Protocols.ProtocolRequest
        {
            public VoiceOnlyPlugin() : base("VoiceOnly") { }
            /// <summary>
            /// Build is never called here; only the plugin's attributes matter for attaching it.
            /// </summary>
            protected override IMessage Build() { return null; }
        }

        /// <summary>A protocol plugin for chat server channels only.</summary>
        [EnterpriseProtocol("ChatOnly")]
        [EnterpriseCategory("chatOnly")]
        [EnterpriseChannelProtocol(typeof(Torravan.Platform.WebMedia.Protocols.BasicChatProtocol))]
        public class ChatOnlyPlugin : Protocols.ProtocolRequest
        {
            public ChatOnlyPlugin() : base("ChatOnly") { }
            protected override IMessage Build() { return null; }
        }

        [Fact]
        public void AttachesOnlyThePluginsOfTheChannelsProtocol()
        {
            var channels = provider.Resolve<IChannelService>("channelService");
            channels.CreateChannel("voice", new TServerConfiguration("voice") { Uri = server.Uri });
            // Protocols are keyed by the category attribute ("voiceOnly"), not by the protocol
            // name ("VoiceOnly").
            var protocols = channels.GetChannel("voice").EnterpriseProtocols;
            Assert.True(protocols.ContainsKey("voiceOnly"));
            Assert.False(protocols.ContainsKey("chatOnly"));
        }

        [Fact]
        public void RefusesSecondChannelOfSameName()
        {
            var channels = provider.Resolve<IChannelService>("channelService");
            channels.CreateChannel("voice", new TServerConfiguration("voice") { Uri = server.Uri });
            // The second CreateChannel with an existing name throws ChannelException.
            Assert.Throws<Torravan.Enterprise.Exceptions.Channel.ChannelException>(
                () => channels.CreateChannel("voice", new TServerConfiguration("voice") { Uri = server.Uri }));
        }
    }
}
