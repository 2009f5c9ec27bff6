/*
 * Holds the process-wide Unity container; ModuleManager resolves its logger from it, so it must be
 * set first.
 */
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Infrastructure.DependencyInjection {
    public class ContainerAccessPoint {
        public static IUnityContainer Container { get; set; }
    }
}
