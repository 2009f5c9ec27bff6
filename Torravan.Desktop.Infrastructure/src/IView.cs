using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Infrastructure
{
    /// <summary>
    /// A view the view manager creates: it receives its context, then Create; Destroy when it is
    /// removed.
    /// </summary>
    public interface IView
    {
        object Context { get; set; }
        void Create();
        void Destroy();
    }

    /// <summary>
    /// A desktop module, initialized by the module loader.
    /// </summary>
    public interface IModule : Microsoft.Practices.Composite.Modularity.IModule
    {
    }

    /// <summary>
    /// Initializes the modules after their dependencies, resolving each from the container.
    /// </summary>
    public class ModuleLoader : Microsoft.Practices.Composite.Modularity.ModuleLoader
    {
        public ModuleLoader(IUnityContainer container) : base(container)
        {
        }
    }
}
