// Stub of the composite framework's UnityBootstrapper (Microsoft.Practices.Composite.UnityExtensions):
// Run creates the container, registers the framework services, maps the region adapters, creates
// the shell and initializes the startup modules the module enumerator gives.
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Logging;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Composite.Wpf.Regions;
using Microsoft.Practices.Unity;

namespace Microsoft.Practices.Composite.UnityExtensions
{
  public abstract class UnityBootstrapper
  {
    ILoggerFacade loggerFacade;

    protected IUnityContainer Container { get; private set; }

    protected ILoggerFacade LoggerFacade
    {
      get { return loggerFacade ?? (loggerFacade = CreateLoggerFacade()); }
    }

    public void Run()
    {
      LoggerFacade.Log("Creating the container", Category.Debug, Priority.Low);
      Container = CreateContainer();
      ConfigureContainer();
      ConfigureRegionAdapterMappings();
      LoggerFacade.Log("Creating the shell", Category.Debug, Priority.Low);
      var shell = CreateShell();
      if (shell != null) Wpf.Regions.RegionManager.SetRegionManager(shell, Container.Resolve<IRegionManager>());
      LoggerFacade.Log("Initializing the modules", Category.Debug, Priority.Low);
      InitializeModules();
    }

    protected virtual ILoggerFacade CreateLoggerFacade() { return new TraceLogger(); }

    protected virtual IUnityContainer CreateContainer() { return new UnityContainer(); }

    /// <summary>Registers the framework services as singletons; a subclass registering after
    /// this call replaces them.</summary>
    protected virtual void ConfigureContainer()
    {
      Container.RegisterInstance<ILoggerFacade>(LoggerFacade);
      Container.RegisterType<IEventAggregator, EventAggregator>(new ContainerControlledLifetimeManager());
      Container.RegisterType<RegionAdapterMappings>(new ContainerControlledLifetimeManager());
      Container.RegisterType<IRegionManager, Wpf.Regions.RegionManager>(new ContainerControlledLifetimeManager());
      Container.RegisterType<IModuleLoader, ModuleLoader>(new ContainerControlledLifetimeManager());
      var moduleEnumerator = GetModuleEnumerator();
      if (moduleEnumerator != null) Container.RegisterInstance<IModuleEnumerator>(moduleEnumerator);
    }

    protected virtual RegionAdapterMappings ConfigureRegionAdapterMappings()
    {
      var mappings = Container.Resolve<RegionAdapterMappings>();
      // This stub maps only ContentControl and ItemsControl, while the framework also maps
      // Selector to its own adapter. Here GetMapping walks up the base types, so a Selector such
      // as a ListBox or TabControl gets the ItemsControl adapter and an AllActiveRegion.
      mappings.RegisterMapping(typeof(ContentControl), new ContentControlRegionAdapter());
      mappings.RegisterMapping(typeof(ItemsControl), new ItemsControlRegionAdapter());
      return mappings;
    }

    protected virtual IModuleEnumerator GetModuleEnumerator() { return null; }

    protected abstract DependencyObject CreateShell();

    protected virtual void InitializeModules()
    {
      var moduleEnumerator = Container.Resolve<IModuleEnumerator>();
      Container.Resolve<IModuleLoader>().Initialize(moduleEnumerator.GetStartupLoadedModules());
    }
  }
}
