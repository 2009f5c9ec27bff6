using System;
using System.IO;
using System.Linq;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.Wpf.Regions;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Platform.Commons.Logging;
using Xunit;

namespace Torravan.Desktop.Tests
{
  public class StartTests
  {
    class TestBootstrapper : Bootstrapper
    {
      public TestBootstrapper() : base(new NullLogger()) { }

      public IUnityContainer TheContainer { get { return Container; } }

      // WPF controls and windows are not there under Mono: no region adapters, and the modules,
      // which build views, are listed but not initialized.
      protected override RegionAdapterMappings ConfigureRegionAdapterMappings() { return null; }

      protected override void InitializeModules() { }
    }

    [Fact]
    public void BootstrapperListsTheModulesInDependencyOrderAndResolvesTheCoreServices()
    {
      var previous = Environment.CurrentDirectory;
      Environment.CurrentDirectory = Path.GetDirectoryName(typeof(Bootstrapper).Assembly.Location);
      try
      {
        var bootstrapper = new TestBootstrapper();
        bootstrapper.Run();
        var container = bootstrapper.TheContainer;

        var modules = container.Resolve<IModuleEnumerator>().GetStartupLoadedModules();
        Assert.Equal(new[] { "CoreModule", "WindowsModule" }, modules.Select(m => m.ModuleName));
        Assert.Equal(new[] { "CoreModule" }, modules[1].DependsOn);
        Assert.IsType<Torravan.Desktop.Infrastructure.ModuleLoader>(container.Resolve<IModuleLoader>());

        Assert.Same(container, ContainerAccessPoint.Container);
        Assert.NotNull(container.Resolve<IObjectContainer>());
        Assert.Same(container.Resolve<ICommandManager>(), container.Resolve<ICommandManager>());
        Assert.Same(container.Resolve<IConfigManager>(), container.Resolve<IConfigManager>());
        // Nothing orders the views of a region yet: each keeps its default.
        Assert.Equal(7, container.Resolve<IViewOrderManager>().GetViewOrder("ToolbarWorkplaceRegion", "MyWorkplaceView", 7));
      }
      finally
      {
        Environment.CurrentDirectory = previous;
      }
    }
  }
}
