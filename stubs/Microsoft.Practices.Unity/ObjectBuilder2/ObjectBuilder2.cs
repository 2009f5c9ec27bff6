// Stub of the old Microsoft.Practices.ObjectBuilder2 pieces the project calls: builder
// strategies and their context, the policy list and the staged strategy chain. Strategies run
// inside the build of the served Unity 5.11.10 container (see UnityContainer.StrategyAdapter).
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.ObjectBuilder2
{
  public abstract class BuilderStrategy
  {
    public virtual void PreBuildUp(IBuilderContext context) { }
    public virtual void PostBuildUp(IBuilderContext context) { }
  }

  public interface IBuilderContext
  {
    object Existing { get; set; }
    IPolicyList Policies { get; }
  }

  public interface IPolicyList
  {
    TPolicyInterface Get<TPolicyInterface>(object buildKey);
    void SetDefault<TPolicyInterface>(TPolicyInterface policy);
  }

  /// <summary>A lifetime manager that holds a lock between an empty GetValue and the SetValue
  /// gives it back through Recover when the build fails.</summary>
  public interface IRequiresRecovery
  {
    void Recover();
  }

  public class StagedStrategyChain<TStageEnum>
  {
    readonly Action<BuilderStrategy, TStageEnum> add;

    internal StagedStrategyChain(Action<BuilderStrategy, TStageEnum> add) { this.add = add; }

    public void Add(BuilderStrategy strategy, TStageEnum stage) { add(strategy, stage); }

    public void AddNew<TStrategy>(TStageEnum stage) where TStrategy : BuilderStrategy, new()
    {
      add(new TStrategy(), stage);
    }
  }

  /// <summary>Default policies by interface; a child container's list falls back to its parent's.</summary>
  sealed class PolicyList : IPolicyList
  {
    readonly PolicyList parent;
    readonly Dictionary<Type, object> defaults = new Dictionary<Type, object>();

    internal PolicyList(PolicyList parent) { this.parent = parent; }

    public TPolicyInterface Get<TPolicyInterface>(object buildKey)
    {
      object policy;
      lock (defaults)
        if (defaults.TryGetValue(typeof(TPolicyInterface), out policy)) return (TPolicyInterface)policy;
      return parent == null ? default(TPolicyInterface) : parent.Get<TPolicyInterface>(buildKey);
    }

    public void SetDefault<TPolicyInterface>(TPolicyInterface policy)
    {
      lock (defaults) defaults[typeof(TPolicyInterface)] = policy;
    }

    internal void Clear() { lock (defaults) defaults.Clear(); }
  }

  sealed class BuilderContext : IBuilderContext
  {
    internal BuilderContext(IPolicyList policies, object existing)
    {
      Policies = policies;
      Existing = existing;
    }

    public object Existing { get; set; }
    public IPolicyList Policies { get; private set; }
  }
}

namespace Microsoft.Practices.Unity.ObjectBuilder
{
  /// <summary>Build stages; each is handed on to the stage of the same name in Unity 5.11.10.</summary>
  public enum UnityBuildStage
  {
    Setup,
    TypeMapping,
    Lifetime,
    PreCreation,
    Creation,
    Initialization,
    PostInitialization
  }
}
