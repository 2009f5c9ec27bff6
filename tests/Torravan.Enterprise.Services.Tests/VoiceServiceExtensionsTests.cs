using System;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Protocols;
using Torravan.Platform.ApplicationBlocks.Commons.Protocols;
using Xunit;

namespace Torravan.Enterprise.Services.Tests
{
    /// <summary>
    /// The call control the voice desktop drives through the voice service extensions: each request
    /// goes to the telephony stand-in on the call's channel and ends with the call's envelope.
    /// </summary>
    public class VoiceServiceExtensionsTests : IDisposable
    {
        private const int Timeout = 10000;
        private readonly TServerStandIn server = new TServerStandIn();
        private readonly EnterpriseServiceProvider provider = new EnterpriseServiceProvider(null);
        private readonly IChannelService channels;
        private readonly IClientChannel channel;
        private readonly IVoiceService voice;
        private readonly IAgent agent;

        public VoiceServiceExtensionsTests()
        {
            channels = provider.Resolve<IChannelService>("channelService");
            channels.CreateChannel("voice", new TServerConfiguration("voice") { Uri = server.Uri });
            channel = channels.GetChannel("voice");
            channels.Connect(channel, Timeout);
            voice = provider.Resolve<IVoiceService>("voiceService");
            voice.AddChannel(channel);
            var dn = provider.Resolve<IDeviceService>("deviceService").CreateDevice("1001", "Resources", DeviceType.Extension);
            channels.BindDevice(dn, channel);
            var identities = provider.Resolve<IIdentityService>("identityService");
            agent = (IAgent)identities.CreateIdentity("agent1");
            identities.SetDevice(agent, dn);
        }

        public void Dispose()
        {
            channels.Disconnect(channel);
            provider.Dispose();
            server.Dispose();
        }

        private IInteraction Call()
        {
            return voice.MakeCall(agent, channel, "1002", MakeCallType.Regular, null, null, null, null, null).Body;
        }

        [Fact]
        public void AnswersHoldsAndRetrievesCall()
        {
            var call = Call();

            var answered = voice.AnswerCall(call, null);
            Assert.Equal("EventEstablished", answered.Header.CurrentContext.msg.Name);
            Assert.Equal(call.Id, answered.Body.Id);

            var held = voice.HoldCall(call, null, null);
            Assert.Equal("EventHeld", held.Header.CurrentContext.msg.Name);
            Assert.Equal(InteractionStateType.Held, held.Body.State);

            var retrieved = voice.RetrieveCall(call, null, null);
            Assert.Equal("EventRetrieved", retrieved.Header.CurrentContext.msg.Name);
            Assert.NotEqual(InteractionStateType.Held, retrieved.Body.State);
        }

        [Fact]
        public void TransfersCallInTwoSteps()
        {
            var call = Call();
            var consult = voice.InitiateTransfer(call, "1003", null, null, null, null);
            Assert.Equal("EventDialing", consult.Header.CurrentContext.msg.Name);
            Assert.Equal(TServerStandIn.Consult.ToString(), consult.Body.Id);

            // Completed from the consultation, related to the held call: the request carries both.
            consult.Body.RelatedId = new[] { call.Id };
            var completed = voice.CompleteTransfer(consult.Body, null, null);
            Assert.Equal("EventReleased", completed.Header.CurrentContext.msg.Name);
            Assert.Equal(call.Id, completed.Header.CurrentContext.msg["ConnID"].ToString());
            Assert.Equal(consult.Body.Id, completed.Header.CurrentContext.msg["TransferConnID"].ToString());
        }

        [Fact]
        public void StartsIMSession()
        {
            var session = provider.Resolve<IIMService>("IMService").MakeIM(agent, channel, "1002", MakeCallType.Regular, null, null, null, null);
            Assert.Equal("EventDialing", session.Header.CurrentContext.msg.Name);
            Assert.Equal(TServerStandIn.Call.ToString(), session.Body.Id);
        }

        [Fact]
        public void TransfersCallInOneStep()
        {
            var transferred = voice.SingleStepTransfer(Call(), "1003", null, null, null, null);
            Assert.Equal("EventReleased", transferred.Header.CurrentContext.msg.Name);
            Assert.Equal(InteractionStateType.Ended, transferred.Body.State);
        }
    }
}
