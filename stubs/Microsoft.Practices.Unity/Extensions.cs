// Stub of the old Microsoft.Practices.Unity extension API: UnityContainerExtension, its
// ExtensionContext (container, strategies, policies, registration events), the event arguments
// and the default extensions, whose work the served Unity 5.11.10 does by itself.
using System;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.Unity.ObjectBuilder;

namespace Microsoft.Practices.Unity
{
  public abstract class UnityContainerExtension
  {
    public IUnityContainer Container { get; private set; }
    protected ExtensionContext Context { get; private set; }

    public void InitializeExtension(ExtensionContext context)
    {
      Context = context;
      Container = context.Container;
      Initialize();
    }

    protected abstract void Initialize();

    public virtual void Remove()
    {
    }
  }

  public class ExtensionContext
  {
    readonly UnityContainer container;

    internal ExtensionContext(UnityContainer container)
    {
      this.container = container;
      Strategies = new StagedStrategyChain<UnityBuildStage>(container.AddStrategy);
    }

    public IUnityContainer Container { get { return container; } }
    public StagedStrategyChain<UnityBuildStage> Strategies { get; private set; }
    public IPolicyList Policies { get { return container.Policies; } }

    public event EventHandler<RegisterEventArgs> Registering
    {
      add { container.Registering += value; }
      remove { container.Registering -= value; }
    }

    public event EventHandler<RegisterInstanceEventArgs> RegisteringInstance
    {
      add { container.RegisteringInstance += value; }
      remove { container.RegisteringInstance -= value; }
    }
  }

  public class RegisterEventArgs : EventArgs
  {
    public RegisterEventArgs(Type typeFrom, Type typeTo, string name, LifetimeManager lifetimeManager)
    {
      TypeFrom = typeFrom;
      TypeTo = typeTo;
      Name = name;
      LifetimeManager = lifetimeManager;
    }

    public Type TypeFrom { get; private set; }
    public Type TypeTo { get; private set; }
    public string Name { get; private set; }
    public LifetimeManager LifetimeManager { get; private set; }
  }

  public class RegisterInstanceEventArgs : EventArgs
  {
    public RegisterInstanceEventArgs(Type registeredType, object instance, string name, LifetimeManager lifetimeManager)
    {
      RegisteredType = registeredType;
      Instance = instance;
      Name = name;
      LifetimeManager = lifetimeManager;
    }

    public Type RegisteredType { get; private set; }
    public object Instance { get; private set; }
    public string Name { get; private set; }
    public LifetimeManager LifetimeManager { get; private set; }
  }

  /// <summary>The old default behaviour (registration, lifetimes); the wrapped container has it built in.</summary>
  public class UnityDefaultBehaviorExtension : UnityContainerExtension
  {
    protected override void Initialize() { }
  }

  /// <summary>The old default build strategies; the wrapped container has them built in.</summary>
  public class UnityDefaultStrategiesExtension : UnityContainerExtension
  {
    protected override void Initialize() { }
  }

  /// <summary>The old injection-member configuration; InjectionMember values given to
  /// RegisterType are handed on directly.</summary>
  public class InjectedMembers : UnityContainerExtension
  {
    protected override void Initialize() { }
  }
}
