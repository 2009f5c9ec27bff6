/*
 * Forwards each registration and resolve call unchanged to one wrapped Unity container. The bool
 * singleton overloads map true to a ContainerControlledLifetimeManager, so the container keeps one
 * shared instance for that registration.
 */
using System.Collections.Generic;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Infrastructure.DependencyInjection {
    /// <summary>
    /// Adapts an untyped container object to IObjectContainer. The registration methods return this
    /// so calls can be chained.
    /// </summary>
    public class ObjectContainer : IObjectContainer {
        /// <summary>
        /// Set once in the constructor and used by every method. Registrations made here are seen
        /// by any code holding the same Unity container.
        /// </summary>
        private readonly IUnityContainer unityContainer;

        public ObjectContainer(object container) {
            // Anything other than an IUnityContainer leaves the field null, and every call then
            // throws NullReferenceException.
            unityContainer = container as IUnityContainer;
        }

        // IObjectContainer

        public IObjectContainer RegisterInstance<TInterface>(TInterface instance) {
            // The registration is keyed by TInterface, not by the instance's runtime type.
            unityContainer.RegisterInstance(instance);
            return this;
        }

        /// <summary>
        /// Named registrations sit beside the unnamed one; only Resolve&lt;T&gt;(name) reaches
        /// them.
        /// </summary>
        public IObjectContainer RegisterInstance<TInterface>(string name, TInterface instance) {
            unityContainer.RegisterInstance(name, instance);
            return this;
        }

        public IObjectContainer RegisterInstance<TInterface>(TInterface instance, bool singleton) {
            // With singleton false, a null lifetime manager is passed, leaving the choice of
            // default lifetime to Unity.
            unityContainer.RegisterInstance(instance, singleton ? new ContainerControlledLifetimeManager() : null);
            return this;
        }

        public IObjectContainer RegisterInstance<TInterface>(string name, TInterface instance, bool singleton) {
            // Same lifetime mapping as the unnamed overload, keyed by both TInterface and name.
            unityContainer.RegisterInstance(name, instance, singleton ? new ContainerControlledLifetimeManager() : null);
            return this;
        }

        public IObjectContainer RegisterType<TFrom, TTo>() where TTo : TFrom {
            unityContainer.RegisterType<TFrom, TTo>();
            return this;
        }

        public IObjectContainer RegisterType<TFrom, TTo>(bool singleton) where TTo : TFrom {
            // With true, every later resolve of TFrom from this container gets one shared TTo.
            unityContainer.RegisterType<TFrom, TTo>(singleton ? new ContainerControlledLifetimeManager() : null);
            return this;
        }

        public IObjectContainer RegisterType<TFrom, TTo>(string name) where TTo : TFrom {
            unityContainer.RegisterType<TFrom, TTo>(name);
            return this;
        }

        public IObjectContainer RegisterType<TFrom, TTo>(string name, bool singleton) where TTo : TFrom {
            unityContainer.RegisterType<TFrom, TTo>(name, singleton ? new ContainerControlledLifetimeManager() : null);
            return this;
        }

        public T Resolve<T>() {
            return unityContainer.Resolve<T>();
        }

        public T Resolve<T>(string name) {
            return unityContainer.Resolve<T>(name);
        }

        public IEnumerable<T> ResolveAll<T>() {
            // In Unity, ResolveAll returns only the named registrations of T, leaving out the
            // unnamed one.
            return unityContainer.ResolveAll<T>();
        }
    }
}
