/*
 * Drives the voice module's conference commands against the middle layer's voice service and
 * checks the telephony events they cause. Each test makes a call from the agent's channel and
 * builds the parameter dictionary a command chain receives. It then arms a one-shot event wait
 * with Expect before executing the command, and afterwards reads both the event and the keys the
 * command wrote back into the dictionary. The container is new for each test instance and starts
 * with a single internal dial-plan rule. Expect keeps at most one handler registered on the shared
 * channel, and Dispose removes whichever handler is left.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core.Tests;
using Torravan.Desktop.Modules.Voice.Model.DialPlan;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Services.Tests;
using Torravan.Enterprise.Extensions;
using Xunit;

namespace Torravan.Desktop.Modules.Voice.Tests
{
  /// <summary>The conference commands, as VoiceModule registers them in its conference chains, against the telephony stand-in.</summary>
  [Collection("Voice")]
  public class VoiceConferenceTests : IDisposable
  {
    readonly IClientChannel channel;
    readonly IVoiceService voice;
    readonly IAgent agent;
    /// <summary>
    /// The two-step test relies on the rule "5XXX =&gt; ${DIGITS:1}": dialling 5124 is expected to
    /// reach 124, so the rule keeps the digits after the first one.
    /// </summary>
    readonly IUnityContainer container = Fixtures.CreateContainer(new Dictionary<string, object> { { "dial-plan-rule-internal", "5XXX => ${DIGITS:1}" } });
    /// <summary>
    /// The one event handler this instance has on the shared voice service; each Expect replaces it
    /// and Dispose removes it, so a finished test's closure does not go on receiving events.
    /// </summary>
    Action<IEnvelope<IInteraction>> handler;

    /// <summary>
    /// xUnit supplies the MiddleLayer through the "Voice" collection, so the channel, voice service
    /// and agent are shared by every test in the collection; only the container is new per test
    /// instance.
    /// </summary>
    public VoiceConferenceTests(MiddleLayer middle)
    {
      channel = middle.Channel;
      voice = middle.Voice;
      agent = middle.Agent;
      // Commands resolved from this container reach the enterprise services through this provider.
      container.RegisterInstance<IEnterpriseServiceProvider>(middle.Provider);
    }

    public void Dispose()
    {
      // Only the handler of the last Expect can still be registered, because Expect unregisters
      // the previous one.
      if (handler != null) voice.UnRegisterEvents(channel, handler);
    }

    /// <summary>Waits for the first event of the given name whose attribute has the given value.</summary>
    Func<IEnvelope<IInteraction>> Expect(string name, string attribute, string value)
    {
      // Dropping the earlier handler means an earlier wait can no longer complete, so each Expect
      // result must be awaited before the next Expect is made.
      if (handler != null) voice.UnRegisterEvents(channel, handler);
      // seen is written once: the seen == null guard ignores later matching events, so the first
      // match wins.
      IEnvelope<IInteraction> seen = null;
      var arrived = new System.Threading.ManualResetEventSlim();
      // The attribute value is compared as a string through Convert.ToString, so numeric values
      // compare by their text and a null value compares as the empty string.
      handler = e => { if (seen == null && e.Header.CurrentContext.msg.Name == name && Convert.ToString(e.Header.CurrentContext.msg[attribute]) == value) { seen = e; arrived.Set(); } };
      voice.RegisterEvents(channel, handler);
      // Registration happens now and the wait happens later, so an event raised while the command
      // executes is not lost; the returned function fails the test if MiddleLayer.Timeout passes
      // first.
      return () => { Assert.True(arrived.Wait(MiddleLayer.Timeout)); return seen; };
    }

    IElementOfCommand Command(string name)
    {
      // Commands are looked up by simple name in the voice module's Interactions namespace and
      // resolved through Unity, so their dependencies come from this container; passing true makes
      // Type.GetType throw on a wrong name instead of returning null.
      return (IElementOfCommand)container.Resolve(Type.GetType("Torravan.Desktop.Modules.Voice.Model.Interactions." + name + ", Torravan.Desktop.Modules.Voice", true));
    }

    IInteraction Call()
    {
      // Dials 1002 from the agent's channel as a regular call, with every remaining option null,
      // and returns the interaction carried in the reply envelope.
      return voice.MakeCall(agent, channel, "1002", MakeCallType.Regular, null, null, null, null, null).Body;
    }

    [Fact]
    public void SingleStepConferenceCommandAddsTheDestinationToTheCall()
    {
      var call = Call();
      // The call is handed to the command through a CallHolder transparent proxy, and Destination
      // names the party to add.
      var parameters = new Dictionary<string, object> { { "CommandParameter", new CallHolder(call).GetTransparentProxy() }, { "Destination", "1004" } };
      // Armed before Execute so that the party-changed event for 1004 cannot be missed.
      var addedEvent = Expect("EventPartyChanged", "OtherDN", "1004");

      // "InteractionVoiceSingleStepConference" chain.
      Assert.False(Command("SingleStepConferenceCommand").Execute(parameters, null));
      // The event must belong to the original call: its ConnID has to equal the call's Id.
      Assert.Equal(call.Id, addedEvent().Header.CurrentContext.msg["ConnID"].ToString());
      // Execute writes RecentMediaStatus back into the same parameters dictionary, so it is read
      // from there after the event.
      Assert.Equal("conference", parameters["RecentMediaStatus"]);
    }

    [Fact]
    public void TwoStepConferenceConsultsTheDialPlannedDestinationThenJoinsTheHeldCall()
    {
      var type = Type.GetType("Torravan.Desktop.Modules.Voice.VoiceOptions, Torravan.Desktop.Modules.Voice", true);
      type.GetMethod("CreateInstance").Invoke(null, new object[] { container.Resolve<IConfigManager>() });
      // These registrations match those in VoiceMedia.Create: a single DialPlanManager per
      // container, and new rule and number objects on every resolve.
      container.RegisterType(typeof(IDialPlanManager), Type.GetType("Torravan.Desktop.Modules.Voice.Model.DialPlan.DialPlanManager, Torravan.Desktop.Modules.Voice", true), new ContainerControlledLifetimeManager());
      container.RegisterType(typeof(IDialPlanRule), Type.GetType("Torravan.Desktop.Modules.Voice.Model.DialPlan.DialPlanRule, Torravan.Desktop.Modules.Voice", true));
      container.RegisterType(typeof(IDialNumber), Type.GetType("Torravan.Desktop.Modules.Voice.Model.DialPlan.DialNumber, Torravan.Desktop.Modules.Voice", true));
      var call = Call();
      var init = new Dictionary<string, object> { { "CommandParameter", new CallHolder(call).GetTransparentProxy() }, { "Destination", "5124" } };
      // 5124 matches 5XXX and the rule keeps the digits after the 5, so the consultation dial is
      // expected at 124.
      var dialingEvent = Expect("EventDialing", "OtherDN", "124");

      // "InteractionVoiceInitConference" chain: the consultation goes to the dial-planned number.
      Assert.False(Command("InitConferenceCommand").Execute(init, null));
      // The dialing event's body is the consultation call, which becomes the subject of the
      // complete step.
      var consult = dialingEvent().Body;
      Assert.Equal("consult", init["RecentMediaStatus"]);
      // The init step also stores in UserData an IW_BundleUid that must not be empty.
      Assert.False(string.IsNullOrEmpty(((Torravan.Platform.Commons.Collections.KeyValueCollection)init["UserData"]).GetAsString("IW_BundleUid")));

      // "InteractionVoiceCompleteConference" chain, from the consultation: the held call is the one conferenced (EventPartyAdded).
      var complete = new Dictionary<string, object> { { "CommandParameter", new CallHolder(consult).GetTransparentProxy() } };
      // Waits for EventPartyAdded carrying the original call's ConnID, which shows that the held
      // call, not the consultation, is the one joined.
      var addedEvent = Expect("EventPartyAdded", "ConnID", call.Id);
      Assert.False(Command("CompleteConferenceCommand").Execute(complete, null));
      // After the join, the original call reports Connected.
      Assert.Equal(InteractionStateType.Connected, addedEvent().Body.State);
      Assert.Equal("conference", complete["RecentMediaStatus"]);
    }
  }
}
