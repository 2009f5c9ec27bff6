/*
 * Resolves the channel and preview services from a fresh service provider and opens a voice
 * channel on the TServerStandIn's address. It then checks that accepting an interaction on that
 * channel throws a protocol exception.
 */
using System;
using System.Collections.Generic;
using Torravan.Enterprise.Model.Device;
using Torravan.Platform.ApplicationBlocks.Commons.Protocols;
using Xunit;

namespace Torravan.Enterprise.Services.Tests
{
    /// <summary>
    /// The preview service accepts a preview interaction over its channel's preview protocol.
    /// </summary>
    public class PreviewServiceTests : IDisposable
    {
        private readonly TServerStandIn server = new TServerStandIn();
        private readonly EnterpriseServiceProvider provider = new EnterpriseServiceProvider(null);

        /// <summary>
        /// xUnit builds a new instance for each test and calls Dispose after it, so every test gets
        /// its own server and provider.
        /// </summary>
        public void Dispose()
        {
            provider.Dispose();
            server.Dispose();
        }

        [Fact]
        public void AcceptFailsOnAChannelWithoutAPreviewProtocol()
        {
            var channels = provider.Resolve<IChannelService>("channelService");
            channels.CreateChannel("voice", new TServerConfiguration("voice") { Uri = server.Uri });
            // Casting null picks the constructor overload that takes a device list.
            var interaction = new Interaction.Interaction((IEnumerable<IDevice>)null) { ActiveChannel = channels.GetChannel("voice") };

            Assert.Throws<Exceptions.Protocol.ProtocolException>(
                () => provider.Resolve<IPreviewService>("PreviewService").Accept(interaction));
        }
    }
}
