/*
 * Tests that the callback module keeps one callback service across the voice commands. The module
 * is resolved in a container whose agent, view manager and interaction manager are Holder proxies
 * answering from dictionaries. The interaction manager records InteractionCreated subscriptions in
 * a list, and the media channel's raw subscriber records Register and Unregister calls. The test
 * runs the commands, invokes every recorded InteractionCreated handler with a callback call, then
 * checks the subscriber count and the session written back onto the call.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Tests;
using Torravan.Desktop.Modules.Outbound.Tests;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Xunit;

namespace Torravan.Desktop.Modules.GMECallback.Tests
{
  public class GMECallbackServiceTests
  {
    // The voice log-on and log-off commands (GMECallbackModule's "MediaVoiceLogOn" and
    // "MediaVoiceLogOff" chains) start and stop the one callback service the module registers: after
    // a log-off and a log-on, the T-Server events are followed once, not once per log-on, and a
    // callback's call is tracked again by its session, so its disposition finds it.
    [Fact]
    public void CallbackServiceIsOneAcrossAVoiceLogOffAndLogOnAndTracksCallbacksAgain()
    {
      IUnityContainer container = Fixtures.CreateContainer(new Dictionary<string, object> { { "InteractionWorkspace.Callback.canUse", "true" } });
      // A real event aggregator rather than a proxy, so published events reach their subscribers.
      container.RegisterInstance<IEventAggregator>(new Microsoft.Practices.Composite.Wpf.Events.EventAggregator());
      container.RegisterInstance(Holder.Of<IAgent>(new Dictionary<string, object>()));
      container.RegisterInstance(Holder.Of<IViewManager>(new Dictionary<string, object>()));
      var created = new List<Delegate>();
      container.RegisterInstance(Holder.Of<IInteractionManager>(new Dictionary<string, object> {
        { "add_InteractionCreated()", (Action<object[]>)(a => created.Add((Delegate)a[0])) }, { "remove_InteractionCreated()", (Action<object[]>)(a => created.Remove((Delegate)a[0])) } }));
      const string Module = "Torravan.Desktop.Modules.GMECallback.GMECallbackModule, Torravan.Desktop.Modules.GMECallback";
      // The module is resolved before its service is registered and before any command runs.
      container.Resolve(Type.GetType(Module, true));
      Fixtures.RegisterAsModule<IIWGMECallbackService>(container, Module);
      var followed = new List<object>();
      // Register adds and Unregister removes, so followed holds one entry for each live
      // subscription.
      var events = Holder.Of<IServiceSubscriber<IMessage>>(new Dictionary<string, object> {
        { "Register()", (Action<object[]>)(a => followed.Add(a[0])) }, { "Unregister()", (Action<object[]>)(a => followed.Remove(a[0])) } });
      // The channel exposes that subscriber as RawSubscriber; the commands reach it through the
      // Media entry in the parameters.
      var media = Holder.Of<IMediaVoice>(new Dictionary<string, object> { { "Channel", Holder.Of<IClientChannel>(new Dictionary<string, object> { { "RawSubscriber", events } }) } });
      var parameters = new Dictionary<string, object> { { "Media", media } };

      Command("GMECallbackAfterVoiceLogOnCommand", container).Execute(parameters, null);
      Command("GMECallbackAfterVoiceLogOffCommand", container).Execute(parameters, null);
      // After on, off and on, a subscription left over from the first log-on would make followed
      // hold two entries.
      Command("GMECallbackAfterVoiceLogOnCommand", container).Execute(parameters, null);
      var orsi = new KeyValueCollection { { "Session", "S-42" } };
      var call = new Dictionary<string, object> { { "Type", "InteractionVoice" },
        { "GetAllAttachedData", new KeyValueCollection { { "GMS_Cb_Type", "SCHEDULED" }, { "ORSI:node1:0001", orsi } } } };
      // ToArray takes a copy first, because a handler may subscribe or unsubscribe while it runs.
      foreach (Delegate handler in created.ToArray())
        handler.DynamicInvoke(null, new EventArgs<IInteraction>(Holder.Of<IInteraction>(call)));

      Assert.Single(followed);
      // The session from the attached data has been written back onto the call under
      // GMECallbackSessionId, showing the call is tracked again after the second log-on.
      Assert.Equal("S-42", call["GMECallbackSessionId"]);
    }

    // Internal to the module: reached by name.
    static IElementOfCommand Command(string name, IUnityContainer container)
    {
      // throwOnError is true, so a missing command type throws; the container builds the command
      // together with its dependencies.
      return (IElementOfCommand)container.Resolve(Type.GetType("Torravan.Desktop.Modules.GMECallback." + name + ", Torravan.Desktop.Modules.GMECallback", true));
    }
  }
}
