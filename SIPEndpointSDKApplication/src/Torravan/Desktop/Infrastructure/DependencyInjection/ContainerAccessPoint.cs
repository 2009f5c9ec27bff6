/*
 * Holds one process-wide Unity container in a settable static property, which ModuleManager reads.
 */
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Infrastructure.DependencyInjection
{
    public class ContainerAccessPoint
    {
        public static IUnityContainer Container { get; set; }
    }
}
