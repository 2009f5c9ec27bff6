using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.UnityExtensions;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Composite.Wpf.Regions;
using Microsoft.Practices.Unity;
using Xunit;

namespace Microsoft.Practices.Composite.Tests
{
  public interface IGreeter { IEventAggregator Aggregator { get; } }

  public class Greeter : IGreeter
  {
    public Greeter(IEventAggregator aggregator) { Aggregator = aggregator; }
    public IEventAggregator Aggregator { get; private set; }
  }

  public class GreeterModule : IModule
  {
    public static readonly List<string> Order = new List<string>();
    readonly IUnityContainer container;

    public GreeterModule(IUnityContainer container) { this.container = container; }

    public void Initialize()
    {
      Order.Add("Greeter");
      container.RegisterType<IGreeter, Greeter>();
    }
  }

  public class BaseModule : IModule
  {
    public void Initialize() { GreeterModule.Order.Add("Base"); }
  }

  class TestBootstrapper : UnityBootstrapper
  {
    public IUnityContainer TheContainer { get { return Container; } }

    protected override IModuleEnumerator GetModuleEnumerator()
    {
      return new StaticModuleEnumerator().AddModule(typeof(GreeterModule), "BaseModule").AddModule(typeof(BaseModule));
    }

    // WPF controls are not there under Mono; the region adapters are not needed here.
    protected override RegionAdapterMappings ConfigureRegionAdapterMappings() { return null; }

    protected override DependencyObject CreateShell() { return null; }
  }

  public class TextEvent : CompositeWpfEvent<string> { }

  public class Single { }

  public class Legacy
  {
    [InjectionConstructor]
    public Legacy() { }
    public Legacy(Single unused) { FromWrongConstructor = true; }
    public bool FromWrongConstructor;
    [Dependency("named")] public Single Named { get; set; }
  }

  class RecordingContext : SynchronizationContext
  {
    public int Posts;
    public override void Post(SendOrPostCallback d, object state) { Posts++; d(state); }
  }

  public class CompositeStubTests
  {
    [Fact]
    public void BootstrapperLoadsModuleWhoseRegisteredTypeResolvesWithItsDependency()
    {
      GreeterModule.Order.Clear();
      var bootstrapper = new TestBootstrapper();
      bootstrapper.Run();

      var greeter = bootstrapper.TheContainer.Resolve<IGreeter>();
      Assert.NotNull(greeter.Aggregator);
      Assert.Same(bootstrapper.TheContainer.Resolve<IEventAggregator>(), greeter.Aggregator);
      // The module listed first depends on the other, which is initialized before it.
      Assert.Equal(new[] { "Base", "Greeter" }, GreeterModule.Order);
    }

    [Fact]
    public void PublishedEventReachesSubscriberUntilUnsubscribed()
    {
      var aggregator = new EventAggregator();
      var received = new List<string>();
      var token = aggregator.GetEvent<TextEvent>().Subscribe(received.Add, ThreadOption.PublisherThread, true);

      aggregator.GetEvent<TextEvent>().Publish("one");
      aggregator.GetEvent<TextEvent>().Unsubscribe(token);
      aggregator.GetEvent<TextEvent>().Publish("two");

      Assert.Equal(new[] { "one" }, received);
    }

    [Fact]
    public void UIThreadSubscriberIsPostedToTheUIContextAndFilterIsApplied()
    {
      var old = SynchronizationContext.Current;
      var ui = new RecordingContext();
      SynchronizationContext.SetSynchronizationContext(ui);
      EventAggregator aggregator;
      try { aggregator = new EventAggregator(); }
      finally { SynchronizationContext.SetSynchronizationContext(old); }
      var received = new List<string>();
      aggregator.GetEvent<TextEvent>().Subscribe(received.Add, ThreadOption.UIThread, true, s => s != "skip");

      aggregator.GetEvent<TextEvent>().Publish("skip");
      aggregator.GetEvent<TextEvent>().Publish("shown");

      // The filter runs on the publisher's thread; only the payload that passes is posted.
      Assert.Equal(new[] { "shown" }, received);
      Assert.Equal(1, ui.Posts);
    }

    [Fact]
    public void ContainerControlledRegistrationResolvesToOneInstance()
    {
      var container = new UnityContainer();
      container.RegisterType<Single>(new ContainerControlledLifetimeManager());

      Assert.Same(container.Resolve<Single>(), container.CreateChildContainer().Resolve<Single>());
    }

    [Fact]
    public void OldInjectionAttributesAreHonoured()
    {
      var container = new UnityContainer();
      var named = new Single();
      container.RegisterInstance("named", named);

      var legacy = container.Resolve<Legacy>();

      Assert.False(legacy.FromWrongConstructor);
      Assert.Same(named, legacy.Named);
    }
  }
}
