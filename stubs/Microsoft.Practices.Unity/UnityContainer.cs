// Stub of the old Microsoft.Practices.Unity.UnityContainer. Each instance wraps a container of
// the served Unity 5.11.10, which does the registration, resolving, injection, lifetimes and
// child containers; this class keeps the old call forms, the old attributes, the old
// extensions (events, strategies, policies) and registers itself as IUnityContainer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.Unity.ObjectBuilder;
using Microsoft.Practices.Unity.Utility;
using U = global::Unity;

namespace Microsoft.Practices.Unity
{
  public class UnityContainer : IUnityContainer
  {
    readonly U.IUnityContainer inner;
    readonly UnityContainer parent;
    readonly Bridge bridge = new Bridge();
    readonly List<UnityContainerExtension> extensions = new List<UnityContainerExtension>();
    readonly List<StrategyAdapter> strategies = new List<StrategyAdapter>();
    internal readonly PolicyList Policies;
    internal event EventHandler<RegisterEventArgs> Registering;
    internal event EventHandler<RegisterInstanceEventArgs> RegisteringInstance;

    public UnityContainer() : this(null, new U.UnityContainer())
    {
    }

    UnityContainer(UnityContainer parent, U.IUnityContainer inner)
    {
      this.parent = parent;
      this.inner = inner;
      Policies = new PolicyList(parent == null ? null : parent.Policies);
      U.ExtensionExtensions.AddExtension(inner, bridge);
      U.UnityContainerExtensions.RegisterInstance(inner, typeof(IUnityContainer), (object)this, new U.Lifetime.ExternallyControlledLifetimeManager());
    }

    public IUnityContainer Parent { get { return parent; } }

    public virtual IUnityContainer RegisterType(Type from, Type to, string name, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers)
    {
      if (Registering != null) Registering(this, new RegisterEventArgs(from, to, name, lifetimeManager));
      var members = (injectionMembers ?? new InjectionMember[0]).Where(m => m != null).Select(m => m.ToUnity()).ToArray();
      // As the old container did, the lifetime belongs to the class built, so resolving the
      // class itself gives the instance its interface gives.
      if (from != null && to != null && from != to && !to.IsAbstract && lifetimeManager != null)
      {
        inner.RegisterType(to, to, name, LifetimeAdapter.For(lifetimeManager), members);
        inner.RegisterType(from, to, name, null);
        return this;
      }
      inner.RegisterType(from ?? to, to ?? from, name, LifetimeAdapter.For(lifetimeManager), members);
      return this;
    }

    public virtual IUnityContainer RegisterInstance(Type t, string name, object instance, LifetimeManager lifetime)
    {
      if (RegisteringInstance != null) RegisteringInstance(this, new RegisterInstanceEventArgs(t, instance, name, lifetime));
      inner.RegisterInstance(t, name, instance, LifetimeAdapter.For(lifetime));
      return this;
    }

    public virtual object Resolve(Type t, string name)
    {
      try
      {
        return inner.Resolve(t, name);
      }
      catch (U.ResolutionFailedException e)
      {
        throw new ResolutionFailedException(t, name, e);
      }
    }

    public virtual IEnumerable<object> ResolveAll(Type t)
    {
      try
      {
        return U.UnityContainerExtensions.ResolveAll(inner, t).ToList();
      }
      catch (U.ResolutionFailedException e)
      {
        throw new ResolutionFailedException(t, null, e);
      }
    }

    public virtual object BuildUp(Type t, object existing, string name)
    {
      try
      {
        return inner.BuildUp(t, existing, name);
      }
      catch (U.ResolutionFailedException e)
      {
        throw new ResolutionFailedException(t, name, e);
      }
    }

    public virtual IUnityContainer AddExtension(UnityContainerExtension extension)
    {
      Guard.ArgumentNotNull(extension, "extension");
      extensions.Add(extension);
      extension.InitializeExtension(new ExtensionContext(this));
      return this;
    }

    public virtual object Configure(Type configurationInterface)
    {
      return extensions.FirstOrDefault(e => configurationInterface.IsInstanceOfType(e));
    }

    /// <summary>Removes the old-style extensions and turns off the strategies they added; the
    /// default behaviour stays with the wrapped container.</summary>
    public virtual IUnityContainer RemoveAllExtensions()
    {
      foreach (var e in extensions) e.Remove();
      extensions.Clear();
      foreach (var s in strategies) s.Enabled = false;
      strategies.Clear();
      Policies.Clear();
      return this;
    }

    public virtual IUnityContainer CreateChildContainer()
    {
      return new UnityContainer(this, inner.CreateChildContainer());
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      if (disposing) inner.Dispose();
    }

    internal void AddStrategy(BuilderStrategy strategy, UnityBuildStage stage)
    {
      var adapter = new StrategyAdapter(strategy, this);
      strategies.Add(adapter);
      bridge.Context.Strategies.Add(adapter, (U.Builder.UnityBuildStage)Enum.Parse(typeof(U.Builder.UnityBuildStage), stage.ToString()));
    }

    public IUnityContainer RegisterType<T>(params InjectionMember[] injectionMembers) { return RegisterType(typeof(T), null, null, null, injectionMembers); }
    public IUnityContainer RegisterType<T>(LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers) { return RegisterType(typeof(T), null, null, lifetimeManager, injectionMembers); }
    public IUnityContainer RegisterType<T>(string name, params InjectionMember[] injectionMembers) { return RegisterType(typeof(T), null, name, null, injectionMembers); }
    public IUnityContainer RegisterType<T>(string name, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers) { return RegisterType(typeof(T), null, name, lifetimeManager, injectionMembers); }
    public IUnityContainer RegisterType<TFrom, TTo>(params InjectionMember[] injectionMembers) { return RegisterType(typeof(TFrom), typeof(TTo), null, null, injectionMembers); }
    public IUnityContainer RegisterType<TFrom, TTo>(LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers) { return RegisterType(typeof(TFrom), typeof(TTo), null, lifetimeManager, injectionMembers); }
    public IUnityContainer RegisterType<TFrom, TTo>(string name, params InjectionMember[] injectionMembers) { return RegisterType(typeof(TFrom), typeof(TTo), name, null, injectionMembers); }
    public IUnityContainer RegisterType<TFrom, TTo>(string name, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers) { return RegisterType(typeof(TFrom), typeof(TTo), name, lifetimeManager, injectionMembers); }
    public IUnityContainer RegisterType(Type t, params InjectionMember[] injectionMembers) { return RegisterType(t, null, null, null, injectionMembers); }
    public IUnityContainer RegisterType(Type t, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers) { return RegisterType(t, null, null, lifetimeManager, injectionMembers); }
    public IUnityContainer RegisterType(Type t, string name, params InjectionMember[] injectionMembers) { return RegisterType(t, null, name, null, injectionMembers); }
    public IUnityContainer RegisterType(Type t, string name, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers) { return RegisterType(t, null, name, lifetimeManager, injectionMembers); }
    public IUnityContainer RegisterType(Type from, Type to, params InjectionMember[] injectionMembers) { return RegisterType(from, to, null, null, injectionMembers); }
    public IUnityContainer RegisterType(Type from, Type to, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers) { return RegisterType(from, to, null, lifetimeManager, injectionMembers); }
    public IUnityContainer RegisterType(Type from, Type to, string name, params InjectionMember[] injectionMembers) { return RegisterType(from, to, name, null, injectionMembers); }

    public IUnityContainer RegisterInstance<TInterface>(TInterface instance) { return RegisterInstance(typeof(TInterface), null, instance, new ContainerControlledLifetimeManager()); }
    public IUnityContainer RegisterInstance<TInterface>(TInterface instance, LifetimeManager lifetimeManager) { return RegisterInstance(typeof(TInterface), null, instance, lifetimeManager); }
    public IUnityContainer RegisterInstance<TInterface>(string name, TInterface instance) { return RegisterInstance(typeof(TInterface), name, instance, new ContainerControlledLifetimeManager()); }
    public IUnityContainer RegisterInstance<TInterface>(string name, TInterface instance, LifetimeManager lifetimeManager) { return RegisterInstance(typeof(TInterface), name, instance, lifetimeManager); }
    public IUnityContainer RegisterInstance(Type t, object instance) { return RegisterInstance(t, null, instance, new ContainerControlledLifetimeManager()); }
    public IUnityContainer RegisterInstance(Type t, object instance, LifetimeManager lifetimeManager) { return RegisterInstance(t, null, instance, lifetimeManager); }
    public IUnityContainer RegisterInstance(Type t, string name, object instance) { return RegisterInstance(t, name, instance, new ContainerControlledLifetimeManager()); }

    public T Resolve<T>() { return (T)Resolve(typeof(T), null); }
    public T Resolve<T>(string name) { return (T)Resolve(typeof(T), name); }
    /// <summary>
    /// The overrides are dropped in this stub, which resolves by name alone. The library's
    /// container applies them to the build, so the values they give for matching constructor
    /// parameters, properties or dependencies replace what the container would resolve.
    /// </summary>
    public T Resolve<T>(string name, params ResolverOverride[] resolverOverrides) { return Resolve<T>(name); }
    public object Resolve(Type t) { return Resolve(t, null); }
    public IEnumerable<T> ResolveAll<T>() { return ResolveAll(typeof(T)).Cast<T>(); }
    public T BuildUp<T>(T existing) { return (T)BuildUp(typeof(T), existing, null); }
    public T BuildUp<T>(T existing, string name) { return (T)BuildUp(typeof(T), existing, name); }
    public object BuildUp(Type t, object existing) { return BuildUp(t, existing, null); }
    public IUnityContainer AddNewExtension<TExtension>() where TExtension : UnityContainerExtension, new() { return AddExtension(new TExtension()); }
    public TConfigurator Configure<TConfigurator>() where TConfigurator : class { return (TConfigurator)Configure(typeof(TConfigurator)); }

    /// <summary>Extension of the wrapped container: gives access to its context and teaches its
    /// build plan the old DependencyAttribute and InjectionConstructorAttribute.</summary>
    sealed class Bridge : U.Extension.UnityContainerExtension
    {
      static readonly ConditionalWeakTable<object, object> taught = new ConditionalWeakTable<object, object>();

      internal new U.Extension.ExtensionContext Context { get { return base.Context; } }

      protected override void Initialize()
      {
        foreach (var processor in (IEnumerable<U.Processors.MemberProcessor>)base.Context.BuildPlanStrategies)
        {
          object seen;
          if (taught.TryGetValue(processor, out seen)) continue;
          taught.Add(processor, processor);
          var ctors = processor as U.Processors.ConstructorProcessor;
          if (ctors != null)
          {
            var select = ctors.SelectMethod;
            ctors.SelectMethod = (type, members) =>
              (object)members.FirstOrDefault(c => c.IsDefined(typeof(InjectionConstructorAttribute), true)) ?? select(type, members);
            ctors.Add(typeof(DependencyAttribute), Name, Resolver);
          }
          var methods = processor as U.Processors.MethodProcessor;
          if (methods != null) methods.Add(typeof(DependencyAttribute), Name, Resolver);
          var properties = processor as U.Processors.PropertyProcessor;
          if (properties != null) properties.Add(typeof(DependencyAttribute), Name, Resolver);
        }
      }

      static string Name(Attribute attribute)
      {
        return ((DependencyAttribute)attribute).Name;
      }

      static U.Resolution.ResolveDelegate<U.Builder.BuilderContext> Resolver(Attribute attribute, object info, object value)
      {
        var name = ((DependencyAttribute)attribute).Name;
        var type = info is ParameterInfo ? ((ParameterInfo)info).ParameterType : ((PropertyInfo)info).PropertyType;
        return (ref U.Builder.BuilderContext context) => context.Resolve(type, name);
      }
    }

    /// <summary>Runs an old-style builder strategy inside the wrapped container's build.</summary>
    sealed class StrategyAdapter : U.Strategies.BuilderStrategy
    {
      readonly BuilderStrategy strategy;
      readonly UnityContainer owner;
      internal bool Enabled = true;

      internal StrategyAdapter(BuilderStrategy strategy, UnityContainer owner)
      {
        this.strategy = strategy;
        this.owner = owner;
      }

      public override void PreBuildUp(ref U.Builder.BuilderContext context)
      {
        if (!Enabled) return;
        // The old strategy gets a context built only from this container's own policies and the
        // object built so far. The build key and the rest of the library's builder context are not
        // passed in, so a strategy that reads them does not see what it would under the library.
        var old = new BuilderContext(owner.Policies, context.Existing);
        strategy.PreBuildUp(old);
        context.Existing = old.Existing;
      }

      public override void PostBuildUp(ref U.Builder.BuilderContext context)
      {
        if (!Enabled) return;
        var old = new BuilderContext(owner.Policies, context.Existing);
        strategy.PostBuildUp(old);
        context.Existing = old.Existing;
      }
    }
  }
}
