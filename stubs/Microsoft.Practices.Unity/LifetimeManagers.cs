// Stub of the old Microsoft.Practices.Unity lifetime managers (value get/set/remove without a
// lifetime container). LifetimeAdapter hands each one on to the served Unity 5.11.10 container,
// whose synchronized manager does the locking, the build-once and the recovery after a failed build.
using System;
using Microsoft.Practices.ObjectBuilder2;
using U = global::Unity;

namespace Microsoft.Practices.Unity
{
  public abstract class LifetimeManager
  {
    public abstract object GetValue();
    public abstract void SetValue(object newValue);
    public abstract void RemoveValue();
  }

  /// <summary>One instance per container, disposed with the container.</summary>
  public class ContainerControlledLifetimeManager : LifetimeManager, IDisposable
  {
    object value;

    public override object GetValue() { return value; }
    public override void SetValue(object newValue) { value = newValue; }
    public override void RemoveValue() { Dispose(); }

    public void Dispose()
    {
      var disposable = value as IDisposable;
      value = null;
      if (disposable != null) disposable.Dispose();
    }
  }

  sealed class LifetimeAdapter : U.Lifetime.SynchronizedLifetimeManager,
    U.Lifetime.ITypeLifetimeManager, U.Lifetime.IInstanceLifetimeManager, U.Lifetime.IFactoryLifetimeManager
  {
    readonly LifetimeManager outer;
    bool building;

    LifetimeAdapter(LifetimeManager outer) { this.outer = outer; }

    internal static LifetimeAdapter For(LifetimeManager manager)
    {
      return manager == null ? null : new LifetimeAdapter(manager);
    }

    public override object TryGetValue(U.Lifetime.ILifetimeContainer container = null)
    {
      var value = outer.GetValue();
      // A manager that keeps its lock while empty gives it back here: the build follows GetValue.
      if (value == null && outer is IRequiresRecovery) ((IRequiresRecovery)outer).Recover();
      return value ?? NoValue;
    }

    protected override object SynchronizedGetValue(U.Lifetime.ILifetimeContainer container)
    {
      var value = outer.GetValue();
      building = value == null;
      return value ?? NoValue;
    }

    protected override void SynchronizedSetValue(object newValue, U.Lifetime.ILifetimeContainer container)
    {
      building = false;
      outer.SetValue(newValue);
      if (container != null && outer is IDisposable && !container.Contains(this)) container.Add(this);
    }

    public override void RemoveValue(U.Lifetime.ILifetimeContainer container = null) { outer.RemoveValue(); }

    protected override void TryExit()
    {
      // Reached without a SetValue only when the build failed.
      if (building && outer is IRequiresRecovery) ((IRequiresRecovery)outer).Recover();
      building = false;
      base.TryExit();
    }

    protected override void Dispose(bool disposing)
    {
      var disposable = outer as IDisposable;
      if (disposing && disposable != null) disposable.Dispose();
      base.Dispose(disposing);
    }

    protected override U.Lifetime.LifetimeManager OnCreateLifetimeManager()
    {
      return new LifetimeAdapter((LifetimeManager)Activator.CreateInstance(outer.GetType()));
    }
  }
}
