/*
 * Checks that the place page validates again when the agent changes which channel is selected.
 * LoginChannel extends Fake so that PropertyChanged subscriptions made through the proxy are kept,
 * and Change stores a property and raises PropertyChanged for it. The page model is created
 * without running its constructor and is given its container, log and agent by reflection. It is
 * then attached to the place through its Place setter. Raising the place's Loaded event validates
 * it once, and the test expects it to follow later selection changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Serialization;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Windows.Views.Login.Page2;
using Torravan.Platform.Commons.Logging;
using Xunit;

namespace Torravan.Desktop.Modules.Windows.Tests
{
  /// <summary>
  /// A channel of a place whose selection the agent changes on the place page.
  /// </summary>
  class LoginChannel : Fake<IMedia>
  {
    /// <summary>
    /// The handlers attached to PropertyChanged through the proxy.
    /// </summary>
    PropertyChangedEventHandler changed;

    public override IMessage Invoke(IMessage message)
    {
      var call = (IMethodCallMessage)message;
      // The add_ and remove_ accessor calls reach the proxy as method-call messages whose first
      // argument is the delegate.
      if (call.MethodName == "add_PropertyChanged") changed += (PropertyChangedEventHandler)call.Args[0];
      if (call.MethodName == "remove_PropertyChanged") changed -= (PropertyChangedEventHandler)call.Args[0];
      // base.Invoke still runs, so Fake records the handler too and produces the reply message.
      return base.Invoke(message);
    }

    public void Change(string property, object value)
    {
      Values[property] = value;
      // Raised with the transparent proxy as sender, so handlers see the same channel object they
      // subscribed to.
      if (changed != null) changed(Object, new PropertyChangedEventArgs(property));
    }
  }

  public class LoginTests
  {
    /// <summary>
    /// Returns an available channel, selected as given, whose login information carries the given
    /// SIP cluster phone number.
    /// </summary>
    static LoginChannel Channel(bool selected, string sipClusterPhoneNumber)
    {
      var channel = new LoginChannel();
      channel.Values["IsAvailbleMedia"] = true;
      channel.Values["IsSelected"] = selected;
      channel.Values["LoginInformation"] = new Dictionary<string, object> { { "SIPClusterPhoneNumber", sipClusterPhoneNumber } };
      return channel;
    }

    [Fact]
    public void PlacePageRechecksAChannelListedAfterTheSelectedOneWhenTheAgentSelectsIt()
    {
      var container = new UnityContainer();
      container.RegisterInstance<ILogger>(new NullLogger());
      container.RegisterType(typeof(IConfigManager), Type.GetType("Torravan.Desktop.Infrastructure.Configuration.ConfigManager, Torravan.Desktop.Infrastructure", true), new ContainerControlledLifetimeManager());
      CoreOptions.CreateInstance(container.Resolve<IConfigManager>());
      container.RegisterInstance<IEventAggregator>(new Microsoft.Practices.Composite.Wpf.Events.EventAggregator());
      var first = Channel(true, "5000");
      var second = Channel(false, "");
      var place = new Fake<IPlace>();
      place.Values["ListOfPossibleMedia"] = new ObservableCollection<IMedia> { first.Object, second.Object };
      // Made as in PlacePageRefusesASelectedChannelWhosePhoneNumberIsEmpty: the page's constructor
      // needs the update manager, which cannot exist under Mono.
      var type = Type.GetType("Torravan.Desktop.Modules.Windows.Views.Login.Page2.PagePlaceViewModel, Torravan.Desktop.Modules.Windows", true);
      // GetUninitializedObject skips the constructor, so the fields it would set are written by
      // name below; a renamed field makes GetField return null and the test fail at that line.
      var model = (IPagePlaceViewModel)FormatterServices.GetUninitializedObject(type);
      foreach (var field in new Dictionary<string, object> { { "container", container }, { "log", new NullLogger() }, { "agent", new Fake<IAgent>().Object } })
        type.GetField(field.Key, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(model, field.Value);
      // Place and Caller are set through the interface, as a real caller would set them.
      model.Place = place.Object;
      model.Caller = CallerChangePlace.ChangePlace;
      place.Raise("Loaded");
      // Only the first channel is selected and its number is 5000, so the place is valid.
      Assert.True(model.IsPlaceValid);

      // The agent clears the first channel and selects the second, whose phone number is empty.
      first.Change("IsSelected", false);
      // Order matters: after the first channel is cleared and the second is selected, the only
      // selected channel has an empty number, which must make the place invalid.
      second.Change("IsSelected", true);

      Assert.False(model.IsPlaceValid);
    }
  }
}
