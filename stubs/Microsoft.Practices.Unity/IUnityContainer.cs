// Stub of the old Microsoft.Practices.Unity container interface: the registration, resolve,
// build-up, extension and child-container calls the project makes. UnityContainer implements
// it over the served Unity 5.11.10 container.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.Unity
{
  public interface IUnityContainer : IDisposable
  {
    IUnityContainer RegisterType<T>(params InjectionMember[] injectionMembers);
    IUnityContainer RegisterType<T>(LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers);
    IUnityContainer RegisterType<T>(string name, params InjectionMember[] injectionMembers);
    IUnityContainer RegisterType<T>(string name, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers);
    IUnityContainer RegisterType<TFrom, TTo>(params InjectionMember[] injectionMembers);
    IUnityContainer RegisterType<TFrom, TTo>(LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers);
    IUnityContainer RegisterType<TFrom, TTo>(string name, params InjectionMember[] injectionMembers);
    IUnityContainer RegisterType<TFrom, TTo>(string name, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers);
    IUnityContainer RegisterType(Type t, params InjectionMember[] injectionMembers);
    IUnityContainer RegisterType(Type t, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers);
    IUnityContainer RegisterType(Type t, string name, params InjectionMember[] injectionMembers);
    IUnityContainer RegisterType(Type t, string name, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers);
    IUnityContainer RegisterType(Type from, Type to, params InjectionMember[] injectionMembers);
    IUnityContainer RegisterType(Type from, Type to, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers);
    IUnityContainer RegisterType(Type from, Type to, string name, params InjectionMember[] injectionMembers);
    IUnityContainer RegisterType(Type from, Type to, string name, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers);

    IUnityContainer RegisterInstance<TInterface>(TInterface instance);
    IUnityContainer RegisterInstance<TInterface>(TInterface instance, LifetimeManager lifetimeManager);
    IUnityContainer RegisterInstance<TInterface>(string name, TInterface instance);
    IUnityContainer RegisterInstance<TInterface>(string name, TInterface instance, LifetimeManager lifetimeManager);
    IUnityContainer RegisterInstance(Type t, object instance);
    IUnityContainer RegisterInstance(Type t, object instance, LifetimeManager lifetimeManager);
    IUnityContainer RegisterInstance(Type t, string name, object instance);
    IUnityContainer RegisterInstance(Type t, string name, object instance, LifetimeManager lifetime);

    T Resolve<T>();
    T Resolve<T>(string name);
    T Resolve<T>(string name, params ResolverOverride[] resolverOverrides);
    object Resolve(Type t);
    object Resolve(Type t, string name);
    IEnumerable<T> ResolveAll<T>();
    IEnumerable<object> ResolveAll(Type t);

    /// <summary>
    /// The library's container interface also declares Teardown beside these build-up calls. This
    /// stub declares none, so code that calls Teardown does not compile against it.
    /// </summary>
    T BuildUp<T>(T existing);
    T BuildUp<T>(T existing, string name);
    object BuildUp(Type t, object existing);
    object BuildUp(Type t, object existing, string name);

    IUnityContainer AddExtension(UnityContainerExtension extension);
    IUnityContainer AddNewExtension<TExtension>() where TExtension : UnityContainerExtension, new();
    TConfigurator Configure<TConfigurator>() where TConfigurator : class;
    object Configure(Type configurationInterface);
    IUnityContainer RemoveAllExtensions();

    IUnityContainer CreateChildContainer();
    IUnityContainer Parent { get; }
  }
}
