/*
 * Replaces the standard container-controlled lifetime with ContainerControlledLifetimeManagerEx
 * whenever an instance is registered with it; any other lifetime, including null, passes through
 * unchanged.
 */
using System;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Infrastructure.DependencyInjection {
    public class UnityContainerEx : UnityContainer {
        public UnityContainerEx() {
        }

        public override IUnityContainer RegisterInstance(Type t, string name, object instance, LifetimeManager lifetime) {
            // The is test also matches subclasses of ContainerControlledLifetimeManager, so they
            // are replaced too.
            if (lifetime is ContainerControlledLifetimeManager) {
                return base.RegisterInstance(t, name, instance, new ContainerControlledLifetimeManagerEx());
            }

            return base.RegisterInstance(t, name, instance, lifetime);
        }
    }
}
