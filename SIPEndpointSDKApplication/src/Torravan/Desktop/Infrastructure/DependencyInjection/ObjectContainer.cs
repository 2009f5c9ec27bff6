/*
 * Wraps a Unity container behind IObjectContainer, forwarding each registration and resolution
 * call and returning itself so that calls can be chained. The constructor takes any object and
 * keeps it only if it is an IUnityContainer. Otherwise the field is null, and every later call
 * throws NullReferenceException. Singleton registrations pass a new
 * ContainerControlledLifetimeManager, which UnityContainerEx replaces with its disposing variant
 * when it is the wrapped container.
 */
using System.Collections.Generic;

using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Infrastructure.DependencyInjection
{
    public class ObjectContainer : IObjectContainer
    {
        private readonly IUnityContainer unityContainer;

        public ObjectContainer(object container)
        {
            unityContainer = container as IUnityContainer;
        }

        /// <summary>
        /// Registers under the static type TInterface, not the instance's runtime type, so the
        /// instance must be resolved by that type.
        /// </summary>
        public IObjectContainer RegisterInstance<TInterface>(TInterface instance)
        {
            unityContainer.RegisterInstance(instance);
            return this;
        }

        public IObjectContainer RegisterInstance<TInterface>(string name, TInterface instance)
        {
            unityContainer.RegisterInstance(name, instance);
            return this;
        }

        /// <summary>
        /// When singleton is true, one shared instance is held per container; when false, no
        /// lifetime is passed and the choice is left to Unity.
        /// </summary>
        public IObjectContainer RegisterInstance<TInterface>(TInterface instance, bool singleton)
        {
            if (singleton)
                unityContainer.RegisterInstance(instance, new ContainerControlledLifetimeManager());
            else
                unityContainer.RegisterInstance(instance);
            return this;
        }

        public IObjectContainer RegisterInstance<TInterface>(string name, TInterface instance, bool singleton)
        {
            if (singleton)
                unityContainer.RegisterInstance(name, instance, new ContainerControlledLifetimeManager());
            else
                unityContainer.RegisterInstance(name, instance);
            return this;
        }

        public IObjectContainer RegisterType<TFrom, TTo>() where TTo : TFrom
        {
            unityContainer.RegisterType<TFrom, TTo>();
            return this;
        }

        public IObjectContainer RegisterType<TFrom, TTo>(bool singleton) where TTo : TFrom
        {
            // The manager is created per call, so each registration gets its own single held
            // instance.
            unityContainer.RegisterType<TFrom, TTo>(singleton ? new ContainerControlledLifetimeManager() : null);
            return this;
        }

        public IObjectContainer RegisterType<TFrom, TTo>(string name) where TTo : TFrom
        {
            unityContainer.RegisterType<TFrom, TTo>(name);
            return this;
        }

        public IObjectContainer RegisterType<TFrom, TTo>(string name, bool singleton) where TTo : TFrom
        {
            unityContainer.RegisterType<TFrom, TTo>(name, singleton ? new ContainerControlledLifetimeManager() : null);
            return this;
        }

        public T Resolve<T>()
        {
            return unityContainer.Resolve<T>();
        }

        public T Resolve<T>(string name)
        {
            return unityContainer.Resolve<T>(name);
        }

        /// <summary>
        /// Unity's ResolveAll returns only named registrations, so types registered without a name
        /// are left out.
        /// </summary>
        public IEnumerable<T> ResolveAll<T>()
        {
            return unityContainer.ResolveAll<T>();
        }
    }
}
