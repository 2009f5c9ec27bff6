using System;
using System.Collections.Generic;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Tests;
using Torravan.Desktop.Modules.Outbound.Tests;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Platform.Commons.Protocols;
using Xunit;

namespace Torravan.Desktop.Modules.GMECallback.Tests
{
  public class GMECallbackServiceTests
  {
    // The voice log-on and log-off commands (GMECallbackModule's "MediaVoiceLogOn" and
    // "MediaVoiceLogOff" chains) start and stop the one callback service the module registers: after
    // a log-off and a log-on, the T-Server events are followed once, not once per log-on.
    [Fact]
    public void CallbackServiceIsOneAcrossAVoiceLogOffAndLogOn()
    {
      IUnityContainer container = Fixtures.CreateContainer(new Dictionary<string, object> { { "InteractionWorkspace.Callback.canUse", "true" } });
      container.RegisterInstance<IEventAggregator>(new Microsoft.Practices.Composite.Wpf.Events.EventAggregator());
      container.RegisterInstance(Holder.Of<IAgent>(new Dictionary<string, object>()));
      container.RegisterInstance(Holder.Of<IViewManager>(new Dictionary<string, object>()));
      container.RegisterInstance(Holder.Of<IInteractionManager>(new Dictionary<string, object>()));
      // As GMECallbackModule registers it.
      container.RegisterType<IIWGMECallbackService, IWGMECallbackService>(new ContainerControlledLifetimeManager());
      var followed = new List<object>();
      var events = Holder.Of<IServiceSubscriber<IMessage>>(new Dictionary<string, object> {
        { "Register()", (Action<object[]>)(a => followed.Add(a[0])) }, { "Unregister()", (Action<object[]>)(a => followed.Remove(a[0])) } });
      var media = Holder.Of<IMediaVoice>(new Dictionary<string, object> { { "Channel", Holder.Of<IClientChannel>(new Dictionary<string, object> { { "RawSubscriber", events } }) } });
      var parameters = new Dictionary<string, object> { { "Media", media } };

      Command("GMECallbackAfterVoiceLogOnCommand", container).Execute(parameters, null);
      Command("GMECallbackAfterVoiceLogOffCommand", container).Execute(parameters, null);
      Command("GMECallbackAfterVoiceLogOnCommand", container).Execute(parameters, null);

      Assert.Single(followed);
    }

    // Internal to the module: reached by name.
    static IElementOfCommand Command(string name, IUnityContainer container)
    {
      return (IElementOfCommand)container.Resolve(Type.GetType("Torravan.Desktop.Modules.GMECallback." + name + ", Torravan.Desktop.Modules.GMECallback", true));
    }
  }
}
