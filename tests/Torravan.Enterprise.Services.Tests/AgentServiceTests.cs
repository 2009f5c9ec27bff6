using System;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Identity;
using Torravan.Enterprise.SwitchAbstraction;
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
        private const int Timeout = MiddleLayer.Timeout;
        private readonly MiddleLayer middle = new MiddleLayer();
        private readonly IClientChannel channel;

        public AgentServiceTests()
        {
            channel = middle.Channel;
        }

        public void Dispose()
        {
            middle.Dispose();
        }

        [Fact]
        public void LogsAgentInOnDnAndSetsReadyAndNotReady()
        {
            var agent = middle.Agent;
            var agents = new AgentService(middle.Identities);

            var login = agents.Login(agent, channel, "7000", WorkMode.ManualIn, "secret", null, null, Timeout, null);
            Assert.Equal("EventAgentLogin", login.Header.CurrentContext.msg.Name);
            Assert.Equal(AgentStateType.LoggedOn, login.Body.State(channel));

            Assert.Equal(AgentStateType.Ready, agents.Ready(agent, channel, "7000", WorkMode.AutoIn, null, null, Timeout, null).Body.State(channel));
            Assert.Equal(AgentStateType.NotReady, agents.NotReady(agent, channel, "7000", WorkMode.AuxWork, null, null, Timeout, null).Body.State(channel));
        }

        [Fact]
        public void GroupsAgentDnUnderFreeName()
        {
            var devices = middle.Provider.Resolve<IDeviceService>("deviceService");
            var dn = middle.Agent.Devices["1001"];

            // The DN already holds the name 1001, so the device grouping it takes another one.
            var grouped = devices.CreateDevice("1001", "Resources", new SwitchConfig(new[] { DeviceType.ACD_Position }), new[] { dn });
            Assert.StartsWith("1001_", Assert.Single(grouped).Name);
        }

        [Fact]
        public void MakesAndReleasesCallAndInteractionFollowsCallEvents()
        {
            var agent = middle.Agent;
            var voice = middle.Voice;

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
