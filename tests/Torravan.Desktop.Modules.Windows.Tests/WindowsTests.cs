/*
 * Tests several Windows-module pieces in isolation: the toaster accept and decline shortcuts, the
 * login place page's check of the selected channel, the editor's spell checking, case reselection
 * after an inactivity unlock, and minimum-size change notification. Small hand-written types stand
 * in for the toaster controller, its windows and answerable content, and Fake<T> turns any
 * interface into an object backed by a property dictionary whose events the test can raise. Module
 * types are loaded by assembly-qualified name, and some view models are created with
 * FormatterServices, skipping their constructors. Those objects then get the private fields their
 * constructors would set, through reflection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Serialization;
using System.Runtime.Remoting.Proxies;
using System.Windows.Input;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.InactivityTimeout;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Windows.Views.Common.CheckSpelling;
using Torravan.Desktop.Modules.Windows.Views.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.Container;
using Torravan.Desktop.Modules.Windows.Views.Login.Page2;
using Torravan.Desktop.Modules.Windows.Views.Toaster;
using Torravan.Platform.Commons.Logging;
using Xunit;

namespace Torravan.Desktop.Modules.Windows.Tests
{
  /// <summary>
  /// A toaster controller backed by a plain list the test fills directly, so the shortcut commands
  /// see whatever windows the test adds.
  /// </summary>
  class Toasters : IToasterController
  {
    public IList<IToasterWindow> ToasterPresenterList { get; } = new List<IToasterWindow>();
    public void RemoveToaster(IToasterWindow toasterWindow) { ToasterPresenterList.Remove(toasterWindow); }
  }

  /// <summary>
  /// A toaster window that only returns the content it was built with. Whether that content can be
  /// accepted or declined decides what the shortcuts do.
  /// </summary>
  class Toaster : IToasterWindow
  {
    readonly object content;
    public Toaster(object content) { this.content = content; }
    public IToasterViewModel Model { get; set; }
    public object Context { get; set; }
    public void Create() { }
    public void Destroy() { }
    public object GetContentView() { return content; }
  }

  /// <summary>
  /// Records each Accept and Decline in call order, so the test can check which toaster a shortcut
  /// reached and in what sequence.
  /// </summary>
  class Answer : IToasterAcceptAndDecline
  {
    public readonly List<string> Calls = new List<string>();
    public void Accept() { Calls.Add("Accept"); }
    public void Decline() { Calls.Add("Decline"); }
  }

  /// <summary>
  /// An object of interface T whose properties hold what the test sets (the type's default
  /// otherwise), whose other methods do nothing, and whose events the test raises.
  /// </summary>
  class Fake<T> : RealProxy
  {
    /// <summary>
    /// Property values keyed by the accessor name without its get_ or set_ prefix, e.g.
    /// "IsSelected" for get_IsSelected.
    /// </summary>
    public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
    /// <summary>
    /// Subscribed handlers keyed by event name, combined into one multicast delegate per event.
    /// </summary>
    readonly Dictionary<string, Delegate> events = new Dictionary<string, Delegate>();

    /// <summary>
    /// RealProxy accepts only an interface or a MarshalByRefObject type here, so T must be one of
    /// these.
    /// </summary>
    public Fake() : base(typeof(T)) { }

    public T Object { get { return (T)GetTransparentProxy(); } }

    /// <summary>
    /// Calls the handlers with the proxy as sender and EventArgs.Empty, so they must accept
    /// (object, EventArgs). An event with no subscriber is skipped silently.
    /// </summary>
    public void Raise(string name)
    {
      Delegate handler;
      if (events.TryGetValue(name, out handler)) handler.DynamicInvoke(Object, EventArgs.Empty);
    }

    /// <summary>
    /// Handles every call made on the proxy. add_X subscribes to X, set_X stores into Values, and
    /// get_X returns the stored value. Any other call returns null, or the default of its
    /// value-type return type.
    /// </summary>
    public override IMessage Invoke(IMessage message)
    {
      var call = (IMethodCallMessage)message;
      var method = (MethodInfo)call.MethodBase;
      // Strips the four-character prefix, e.g. "add_Loaded" becomes "Loaded". Method names of four
      // characters or fewer give "".
      string name = method.Name.Length > 4 ? method.Name.Substring(4) : "";
      object result = null;
      if (method.Name.StartsWith("add_")) events[name] = Delegate.Combine(events.ContainsKey(name) ? events[name] : null, (Delegate)call.Args[0]);
      else if (method.Name.StartsWith("set_")) Values[name] = call.Args[0];
      else if (!(method.Name.StartsWith("get_") && Values.TryGetValue(name, out result)) && method.ReturnType.IsValueType && method.ReturnType != typeof(void))
        result = Activator.CreateInstance(method.ReturnType);
      // The arguments are handed back unchanged, so ref and out parameters keep what the caller
      // passed.
      return new ReturnMessage(result, call.Args, call.ArgCount, call.LogicalCallContext, call);
    }
  }

  public class WindowsTests
  {
    /// <summary>
    /// Each command gets its own container with a CommandManager registered by type. The two
    /// commands share only the toaster controller passed in. Type.GetType with throwOnError true
    /// fails at once if the name is wrong.
    /// </summary>
    static ICommand Command(string name, IToasterController toasters)
    {
      var container = new UnityContainer();
      container.RegisterInstance<ILogger>(new NullLogger());
      container.RegisterType(typeof(ICommandManager), Type.GetType("Torravan.Desktop.Infrastructure.Commands.CommandManager, Torravan.Desktop.Infrastructure", true));
      container.RegisterInstance(toasters);
      return (ICommand)container.Resolve(Type.GetType("Torravan.Desktop.Modules.Windows.Views.Toaster." + name + ", Torravan.Desktop.Modules.Windows", true));
    }

    [Fact]
    public void ToasterShortcutsActOnTheLastToasterOnlyWhenItCanBeAnswered()
    {
      var toasters = new Toasters();
      var accept = Command("GlobalAcceptToasterShortcutCommand", toasters);
      var decline = Command("GlobalDeclineToasterShortcutCommand", toasters);
      var first = new Answer();
      var last = new Answer();

      // With no toaster, neither shortcut can act.
      Assert.False(accept.CanExecute(null));
      toasters.ToasterPresenterList.Add(new Toaster(first));
      // The last toaster's content is a string, which is not an IToasterAcceptAndDecline. The
      // earlier answerable toaster is not looked at, so the shortcut stays disabled and Execute
      // does nothing.
      toasters.ToasterPresenterList.Add(new Toaster("a view that cannot be answered"));
      Assert.False(accept.CanExecute(null));
      accept.Execute(null);
      Assert.Empty(first.Calls);

      // Once the last toaster can be answered, both shortcuts act on it in call order, and the
      // earlier toaster is still untouched.
      toasters.ToasterPresenterList.Add(new Toaster(last));
      Assert.True(accept.CanExecute(null));
      Assert.True(decline.CanExecute(null));
      accept.Execute(null);
      decline.Execute(null);
      Assert.Equal(new[] { "Accept", "Decline" }, last.Calls);
      Assert.Empty(first.Calls);
    }
  
    [Fact]
    public void PlacePageRefusesASelectedChannelWhosePhoneNumberIsEmpty()
    {
      var container = new UnityContainer();
      container.RegisterInstance<IEventAggregator>(new Microsoft.Practices.Composite.Wpf.Events.EventAggregator());
      var media = new Fake<IMedia>();
      media.Values["IsAvailbleMedia"] = true;
      media.Values["IsSelected"] = true;
      // The same dictionary instance stays in the media, so clearing the number below changes what
      // the next Loaded sees.
      var loginInformation = new Dictionary<string, object> { { "SIPClusterPhoneNumber", "5000" } };
      media.Values["LoginInformation"] = loginInformation;
      var place = new Fake<IPlace>();
      place.Values["ListOfPossibleMedia"] = new ObservableCollection<IMedia> { media.Object };
      // The page's constructor reads the versions from the update manager, whose interface names
      // System.Deployment types that Mono lacks: no such object can exist there. The page is made
      // without it, given what its constructor would keep, and listens to the place as it would.
      var type = Type.GetType("Torravan.Desktop.Modules.Windows.Views.Login.Page2.PagePlaceViewModel, Torravan.Desktop.Modules.Windows", true);
      // Creates the view model without running its constructor. The loop then sets the fields the
      // page reads by their private names: container, log, agent and place.
      var model = (IPagePlaceViewModel)FormatterServices.GetUninitializedObject(type);
      foreach (var field in new Dictionary<string, object> { { "container", container }, { "log", new NullLogger() }, { "agent", new Fake<IAgent>().Object }, { "place", place.Object } })
        type.GetField(field.Key, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(model, field.Value);
      // Subscribes the private handler through the fake's add_Loaded, so place.Raise("Loaded")
      // below reaches it.
      place.Object.Loaded += (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), model, "place_Loaded");
      model.Caller = CallerChangePlace.ChangePlace;

      // The available, selected media has the phone number 5000, so the place is valid.
      place.Raise("Loaded");
      Assert.True(model.IsPlaceValid);

      // The same media with an empty number must make the place invalid on the next load.
      loginInformation["SIPClusterPhoneNumber"] = "";
      place.Raise("Loaded");
      Assert.False(model.IsPlaceValid);
    }

    [Fact]
    public void EditorSpellCheckFlagsAMisspeltWordAndSuggestsTheDictionarysWord()
    {
      var container = new UnityContainer();
      container.RegisterInstance<ILogger>(new NullLogger());
      // A singleton lifetime, so the options created below and everything resolved later share one
      // ConfigManager.
      container.RegisterType(typeof(IConfigManager), Type.GetType("Torravan.Desktop.Infrastructure.Configuration.ConfigManager, Torravan.Desktop.Infrastructure", true), new ContainerControlledLifetimeManager());
      // What the Windows module does first at its initialization (it builds views and cannot run under Mono).
      WindowsOptions.CreateInstance(container.Resolve<IConfigManager>());
      // Resolved after the options exist, since WindowsOptions.CreateInstance runs first at module
      // start.
      var manager = container.Resolve<CheckSpellingManager>();

      // The editor loads the dictionaries of its folder and takes one.
      manager.LoadDictionaries(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Dictionaries"));
      // Assert.Single requires exactly one dictionary in the folder, and that dictionary must be
      // accepted as the current one.
      Assert.True(manager.SetDictionary(Assert.Single(manager.Dictionaries)));

      Assert.True(manager.SpellCheckerEngine.Spell("hello"));
      Assert.False(manager.SpellCheckerEngine.Spell("helo"));
      // Besides rejecting "helo", the engine must offer the dictionary's "hello" among its
      // suggestions.
      Assert.Contains("hello", manager.SpellCheckerEngine.Suggest("helo"));
    }

    [Fact]
    public void UnlockingAfterInactivitySelectsAgainTheCaseTheLockHid()
    {
      var container = new UnityContainer();
      container.RegisterInstance<ILogger>(new NullLogger());
      container.RegisterType(typeof(IConfigManager), Type.GetType("Torravan.Desktop.Infrastructure.Configuration.ConfigManager, Torravan.Desktop.Infrastructure", true), new ContainerControlledLifetimeManager());
      // The core options are created before the timer is resolved, following the order the modules
      // use.
      CoreOptions.CreateInstance(container.Resolve<IConfigManager>());
      container.RegisterInstance<IEventAggregator>(new Microsoft.Practices.Composite.Wpf.Events.EventAggregator());
      // An IConfigurationService whose members return defaults.
      container.RegisterInstance(new Fake<IConfigurationService>().Object);
      var timer = (IInactivityTimer)container.Resolve(Type.GetType("Torravan.Desktop.Modules.Core.InactivityTimeout.InactivityTimer, Torravan.Desktop.Modules.Core", true));
      // The case container's constructor also hooks the popup controller, whose interface names WPF
      // types that Mono lacks: no such object can exist there. The container is made without it, given
      // what its constructor would keep, and listens to the unlock as it would.
      var type = Type.GetType("Torravan.Desktop.Modules.Windows.Views.Interactions.Container.ManagerInteractionContainer, Torravan.Desktop.Modules.Windows", true);
      var manager = (IManagerInteractionContainer)FormatterServices.GetUninitializedObject(type);
      // Only these two fields are needed. The registration and the unlock handler read
      // displayModeByCase, keyed by case id.
      foreach (var field in new Dictionary<string, object> { { "log", new NullLogger() }, { "displayModeByCase", new System.Collections.Concurrent.ConcurrentDictionary<string, ICaseViewStatus>() } })
        type.GetField(field.Key, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(manager, field.Value);
      // The delegate's only holder is the subscription, so it is subscribed with a kept-alive
      // reference. Otherwise it could be collected before the unlock.
      container.Resolve<IEventAggregator>().GetEvent<ReauthenticationDetectedEvent>().Subscribe((Action<object>)Delegate.CreateDelegate(typeof(Action<object>), manager, "ReauthenticationHandler"), true);
      // The interaction bar registers its case's status and marks it selected.
      var status = (ICaseViewStatus)container.Resolve(Type.GetType("Torravan.Desktop.Modules.Windows.Views.Interactions.CaseViewStatus, Torravan.Desktop.Modules.Windows", true));
      manager.Register("case1", status);
      // Marks the registered case as the selected one; the test expects the unlock to select this
      // case again.
      status.IsSelected = true;
      var actions = new List<ManagementAction>();
      // Captures every action the manager publishes, so the test can check that exactly one was
      // sent.
      manager.PublishActionEvent += (sender, e) => actions.Add(e.Value);

      // The lock window's unlock.
      timer.Restart();

      // Restarting the timer must lead to a single SelectCaseView action for case1.
      var select = Assert.Single(actions);
      Assert.Equal(ManagementActionType.SelectCaseView, select.Action);
      Assert.Equal("case1", select.Parameters["CaseId"]);
    }

    [Fact]
    public void SettingAMinimumSizeNotifiesItsChangedWidthOnce()
    {
      var size = new Torravan.Desktop.Modules.Windows.Common.DimSize.MSize();
      var changes = new List<string>();
      size.PropertyChanged += (sender, e) => changes.Add(e.PropertyName);

      // Only the width changes to a nonzero value. The test expects a single Width notification
      // and none for the zero height.
      size.SetMinSize(800, 0);

      Assert.Equal(new[] { "Width" }, changes);
    }
  }
}
