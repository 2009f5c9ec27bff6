/*
 * Drives the voice service through a MiddleLayer, which supplies the client channel, voice
 * service, agent and service provider. Most tests get a fresh call from MakeCall. Each reply comes
 * back as an envelope: the header context holds the event message and the body holds the call. The
 * tests check the event name, id and state. The expected events and connection ids are the ones
 * TServerStandIn.Answer produces, so a refused request shows up as EventError with its code in the
 * header.
 */
using System;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Framework.Strategy;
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
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own MiddleLayer and
        /// Dispose tears it down.
        /// </summary>
        private readonly MiddleLayer middle = new MiddleLayer();
        private readonly IClientChannel channel;
        private readonly IVoiceService voice;
        private readonly IAgent agent;

        public VoiceServiceExtensionsTests()
        {
            channel = middle.Channel;
            voice = middle.Voice;
            agent = middle.Agent;
        }

        public void Dispose()
        {
            middle.Dispose();
        }

        private IInteraction Call()
        {
            // The body is the dialled call, and its id is TServerStandIn.Call because every dial
            // is answered with that connection id.
            return voice.MakeCall(agent, channel, "1002", MakeCallType.Regular, null, null, null, null, null).Body;
        }

        [Fact]
        public void AnswersHoldsAndRetrievesCall()
        {
            var call = Call();

            var answered = voice.AnswerCall(call, null);
            Assert.Equal("EventEstablished", answered.Header.CurrentContext.msg.Name);
            // The answered envelope must carry the same call, matched by id.
            Assert.Equal(call.Id, answered.Body.Id);

            var held = voice.HoldCall(call, null, null);
            Assert.Equal("EventHeld", held.Header.CurrentContext.msg.Name);
            Assert.Equal(InteractionStateType.Held, held.Body.State);

            var retrieved = voice.RetrieveCall(call, null, null);
            Assert.Equal("EventRetrieved", retrieved.Header.CurrentContext.msg.Name);
            // NotEqual rather than a fixed state, so any state other than Held passes after
            // retrieve.
            Assert.NotEqual(InteractionStateType.Held, retrieved.Body.State);
        }

        [Fact]
        public void RequestOnReleasedCallReturnsWithItsRefusal()
        {
            var call = Call();
            voice.ReleaseCall(call, null, null);

            // The service no longer holds the call: the refusal (the stand-in serves no mute) goes out with no interaction.
            var refused = voice.SetMuteOn(call, null, null);
            Assert.NotNull(refused);
            Assert.Equal("EventError", refused.Header.CurrentContext.msg.Name);
            Assert.Null(refused.Body);
            // Its header tells the refusal, as the desktop's callers read it.
            Assert.Equal(56, refused.Header.State);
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
            // The request carried the held call as ConnID and the consultation as TransferConnID.
            // The server copies both into the EventReleased reply, so they are checked there.
            Assert.Equal(call.Id, completed.Header.CurrentContext.msg["ConnID"].ToString());
            Assert.Equal(consult.Body.Id, completed.Header.CurrentContext.msg["TransferConnID"].ToString());
        }

        [Fact]
        public void KeepsStrategySetOnCall()
        {
            var call = Call();
            var strategy = new InteractionFilterStrategy("InteractionFilter");
            voice.SetStrategy(call, strategy);
            // Reads the call back by id from the service, so the check covers the stored
            // interaction and not the local reference.
            Assert.Contains(strategy, voice.ListStrategies(voice.GetInteractions(call.Id)[0]));
        }

        [Fact]
        public void StartsIMSession()
        {
            // The channel of a voice media with the IM capacity holds the IM protocol (the chat media's events).
            channel.EnterpriseProtocols.Add("im", IMProtocolRequest.CreateCommands("imControl"));
            // The IM dial is answered like a voice dial, with the Call connection id, but the
            // service returns an IM-typed body.
            var session = middle.Provider.Resolve<IIMService>("IMService").MakeIM(agent, channel, "1002", MakeCallType.Regular, null, null, null, null);
            Assert.Equal("EventDialing", session.Header.CurrentContext.msg.Name);
            Assert.IsAssignableFrom<IIMInteraction>(session.Body);
            Assert.Equal(TServerStandIn.Call.ToString(), session.Body.Id);
        }

        [Fact]
        public void DeliversCallEventsToEveryHandlerWhenOneFails()
        {
            var received = new System.Collections.Concurrent.BlockingCollection<string>();
            // Registered before the recording handler. The test passes only if delivery goes on
            // past this handler's exception.
            voice.RegisterEvents(channel, e => { throw new InvalidOperationException("view failed"); });
            voice.RegisterEvents(channel, e => received.Add(e.Header.CurrentContext.msg.Name));

            Call();
            string name;
            // Any event name counts. The wait fails only if no event reaches the second handler
            // within MiddleLayer.Timeout.
            Assert.True(received.TryTake(out name, MiddleLayer.Timeout));
        }

        [Fact]
        public void TransfersCallInOneStep()
        {
            var transferred = voice.SingleStepTransfer(Call(), "1003", null, null, null, null);
            Assert.Equal("EventReleased", transferred.Header.CurrentContext.msg.Name);
            // A single-step transfer is answered with EventReleased, which leaves the agent's call
            // Ended.
            Assert.Equal(InteractionStateType.Ended, transferred.Body.State);
        }
    }
}
