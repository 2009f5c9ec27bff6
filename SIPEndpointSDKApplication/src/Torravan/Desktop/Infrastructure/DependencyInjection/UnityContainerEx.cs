/*
 * A Unity container that swaps any ContainerControlledLifetimeManager given to instance
 * registration for ContainerControlledLifetimeManagerEx, which disposes the held instance when its
 * value is removed. Other lifetimes pass through unchanged.
 */
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Infrastructure.DependencyInjection
{
    public class UnityContainerEx : UnityContainer
    {
        public override IUnityContainer RegisterInstance(System.Type t, string name, object instance, LifetimeManager lifetime)
        {
            if (lifetime is ContainerControlledLifetimeManager)
            {
                return base.RegisterInstance(t, name, instance, new ContainerControlledLifetimeManagerEx());
            }
            return base.RegisterInstance(t, name, instance, lifetime);
        }
    }
}
