// Stub of the old Microsoft.Practices.Unity injection API: injection members and the
// Dependency / InjectionConstructor attributes, each handed on to the served Unity 5.11.10.
using System;
using U = global::Unity;

namespace Microsoft.Practices.Unity
{
  public abstract class InjectionMember
  {
    internal abstract U.Injection.InjectionMember ToUnity();
  }

  /// <summary>Picks the constructor matching the given values; a Type value is resolved from the
  /// container, any other value is passed as it is.</summary>
  public class InjectionConstructor : InjectionMember
  {
    readonly object[] parameterValues;

    public InjectionConstructor(params object[] parameterValues)
    {
      this.parameterValues = parameterValues ?? new object[0];
    }

    internal override U.Injection.InjectionMember ToUnity()
    {
      return new U.Injection.InjectionConstructor(parameterValues);
    }
  }

  /// <summary>Marks a property or parameter to be resolved from the container, by name if given.</summary>
  [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
  public sealed class DependencyAttribute : Attribute
  {
    public DependencyAttribute() { }
    public DependencyAttribute(string name) { Name = name; }
    public string Name { get; private set; }
  }

  /// <summary>Marks the constructor the container uses.</summary>
  [AttributeUsage(AttributeTargets.Constructor)]
  public sealed class InjectionConstructorAttribute : Attribute
  {
  }

  public class ResolutionFailedException : Exception
  {
    public ResolutionFailedException(Type typeRequested, string nameRequested, Exception innerException)
      : base(string.Format("Resolution of the dependency failed, type = \"{0}\", name = \"{1}\". {2}", typeRequested, nameRequested ?? "(none)", innerException.Message), innerException)
    {
      TypeRequested = typeRequested == null ? null : typeRequested.FullName;
      NameRequested = nameRequested;
    }

    public string TypeRequested { get; private set; }
    public string NameRequested { get; private set; }
  }
}
