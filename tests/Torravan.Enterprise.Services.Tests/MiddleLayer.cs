/*
 * Builds the shared setup for voice tests from one provider: a "voice" channel connected to a
 * TServerStandIn, the voice service using that channel, extension 1001 bound to it and the
 * identity agent1 set on that device. Each constructor step uses what the step before produced, so
 * the order matters. Dispose disconnects the channel before disposing the provider and the server.
 */
using System;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Protocols;
using Torravan.Platform.ApplicationBlocks.Commons.Protocols;

namespace Torravan.Enterprise.Services.Tests
{
    /// <summary>
    /// The services from the provider with a voice channel connected to the telephony stand-in,
    /// the DN 1001 bound to it and an agent on that DN.
    /// </summary>
    public sealed class MiddleLayer : IDisposable
    {
        /// <summary>
        /// Milliseconds allowed for the Connect call.
        /// </summary>
        public const int Timeout = 10000;
        private readonly TServerStandIn server = new TServerStandIn();
        public readonly EnterpriseServiceProvider Provider = new EnterpriseServiceProvider(null);
        public readonly IChannelService Channels;
        public readonly IClientChannel Channel;
        public readonly IVoiceService Voice;
        public readonly IIdentityService Identities;
        public readonly IAgent Agent;

        public TServerStandIn Server { get { return server; } }

        public MiddleLayer()
        {
            Channels = Provider.Resolve<IChannelService>("channelService");
            Channels.CreateChannel("voice", new TServerConfiguration("voice") { Uri = server.Uri });
            Channel = Channels.GetChannel("voice");
            Channels.Connect(Channel, Timeout);
            Voice = Provider.Resolve<IVoiceService>("voiceService");
            Voice.AddChannel(Channel);
            var dn = Provider.Resolve<IDeviceService>("deviceService").CreateDevice("1001", "Resources", DeviceType.Extension);
            Channels.BindDevice(dn, Channel);
            Identities = Provider.Resolve<IIdentityService>("identityService");
            // The cast assumes the created identity is an IAgent.
            Agent = (IAgent)Identities.CreateIdentity("agent1");
            Identities.SetDevice(Agent, dn);
        }

        public void Dispose()
        {
            // The channel is disconnected while the provider and server still exist.
            Channels.Disconnect(Channel);
            Provider.Dispose();
            server.Dispose();
        }
    }
}
