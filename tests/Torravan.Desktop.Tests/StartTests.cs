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

    /// <summary>
    /// Runs the start in a domain of its own whose configuration is the start's App.config (the
    /// test host's domain reads the host's configuration), and tells what it found.
    /// </summary>
    public class Start : MarshalByRefObject
    {
      public string[] Run()
      {
        var bootstrapper = new TestBootstrapper();
        bootstrapper.Run();
        var container = bootstrapper.TheContainer;
        var modules = container.Resolve<IModuleEnumerator>().GetStartupLoadedModules();
        return new[]
        {
          string.Join(",", modules.Select(m => m.ModuleName)),
          string.Join(",", modules[1].DependsOn),
          container.Resolve<IModuleLoader>().GetType().FullName,
          (container == ContainerAccessPoint.Container).ToString(),
          (container.Resolve<IObjectContainer>() != null).ToString(),
          (container.Resolve<ICommandManager>() == container.Resolve<ICommandManager>()).ToString(),
          (container.Resolve<IConfigManager>() == container.Resolve<IConfigManager>()).ToString(),
          // Nothing orders the views of a region yet: each keeps its default.
          container.Resolve<IViewOrderManager>().GetViewOrder("ToolbarWorkplaceRegion", "MyWorkplaceView", 7).ToString()
        };
      }
    }

    [Fact]
    public void BootstrapperListsTheModulesInDependencyOrderAndResolvesTheCoreServices()
    {
      var previous = Environment.CurrentDirectory;
      var directory = Path.GetDirectoryName(typeof(Bootstrapper).Assembly.Location);
      Environment.CurrentDirectory = directory;
      var domain = AppDomain.CreateDomain("start", null, new AppDomainSetup
      {
        ApplicationBase = directory,
        ConfigurationFile = typeof(StartTests).Assembly.Location + ".config"
      });
      try
      {
        var start = (Start)domain.CreateInstanceAndUnwrap(typeof(Start).Assembly.FullName, typeof(Start).FullName);
        Assert.Equal(new[]
        {
          "CoreModule,WindowsModule",
          "CoreModule",
          "Torravan.Desktop.Infrastructure.ModuleLoader",
          "True", "True", "True", "True",
          "7"
        }, start.Run());
      }
      finally
      {
        AppDomain.Unload(domain);
        Environment.CurrentDirectory = previous;
      }
    }
  }
}
