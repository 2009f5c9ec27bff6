using System;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Identity;
using Torravan.Platform.ApplicationBlocks.Commons.Protocols;
using Xunit;

namespace Torravan.Enterprise.Services.Tests
{
    /// <summary>
    /// The services from the provider drive a voice channel to the telephony stand-in: the agent
    /// logs in on its DN and goes ready and not ready; a call is made and released. Each request
    /// ends with the envelope the server's answer gives.
    /// </summary>
    public class AgentServiceTests : IDisposable
    {
        private const int Timeout = 10000;
        private readonly TServerStandIn server = new TServerStandIn();
        private readonly EnterpriseServiceProvider provider = new EnterpriseServiceProvider(null);
        private readonly IChannelService channels;
        private readonly IClientChannel channel;

        public AgentServiceTests()
        {
            channels = provider.Resolve<IChannelService>("channelService");
            channels.CreateChannel("voice", new TServerConfiguration("voice") { Uri = server.Uri });
            channel = channels.GetChannel("voice");
            channels.Connect(channel, Timeout);
            provider.Resolve<IVoiceService>("voiceService").AddChannel(channel);
        }

        public void Dispose()
        {
            channels.Disconnect(channel);
            provider.Dispose();
            server.Dispose();
        }

        private IAgent AgentOnDn(IIdentityService identities)
        {
            var dn = provider.Resolve<IDeviceService>("deviceService").CreateDevice("1001", "Resources", DeviceType.Extension);
            channels.BindDevice(dn, channel);
            var agent = (IAgent)identities.CreateIdentity("agent1");
            identities.SetDevice(agent, dn);
            return agent;
        }

        [Fact]
        public void LogsAgentInOnDnAndSetsReadyAndNotReady()
        {
            var identities = provider.Resolve<IIdentityService>("identityService");
            var agent = AgentOnDn(identities);
            var agents = new AgentService(identities);

            var login = agents.Login(agent, channel, "7000", WorkMode.ManualIn, "secret", null, null, Timeout, null);
            Assert.Equal("EventAgentLogin", login.Header.CurrentContext.msg.Name);
            Assert.Equal(AgentStateType.LoggedOn, login.Body.State(channel));

            Assert.Equal(AgentStateType.Ready, agents.Ready(agent, channel, "7000", WorkMode.AutoIn, null, null, Timeout, null).Body.State(channel));
            Assert.Equal(AgentStateType.NotReady, agents.NotReady(agent, channel, "7000", WorkMode.AuxWork, null, null, Timeout, null).Body.State(channel));
        }

        [Fact]
        public void MakesAndReleasesCallAndInteractionFollowsCallEvents()
        {
            var agent = AgentOnDn(provider.Resolve<IIdentityService>("identityService"));
            var voice = provider.Resolve<IVoiceService>("voiceService");

            var dialing = voice.MakeCall(agent, channel, "1002", MakeCallType.Regular, null, null, null, null, null);
            Assert.Equal("EventDialing", dialing.Header.CurrentContext.msg.Name);
            Assert.Equal(TServerStandIn.Call.ToString(), dialing.Body.Id);
            Assert.Equal(InteractionStateType.PresentedOut, dialing.Body.State);

            var released = voice.ReleaseCall(dialing.Body, null, null);
            Assert.Equal("EventReleased", released.Header.CurrentContext.msg.Name);
            Assert.Equal(InteractionStateType.Ended, released.Body.State);
        }
    }
}
