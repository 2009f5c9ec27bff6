using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Windows;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.UnityExtensions;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Unity.Configuration;
using Torravan.Desktop.Infrastructure.Config;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.Localization;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop
{
    /// <summary>
    /// Creates the container the infrastructure expects, fills it from the "unity" section of the
    /// application configuration and loads the modules its "modules" section lists, each after
    /// the modules it depends on.
    /// </summary>
    public class Bootstrapper : UnityBootstrapper
    {
        private readonly ILogger logger;

        public Bootstrapper(ILogger log)
        {
            logger = log;
        }

        protected override IUnityContainer CreateContainer()
        {
            IUnityContainer container = new UnityContainerEx();
            container.RegisterInstance<IObjectContainer>(new ObjectContainer(container));
            ContainerAccessPoint.Container = container;
            return container;
        }

        protected override void ConfigureContainer()
        {
            // The logger comes first: the module manager logs through it while reading the modules.
            Container.RegisterInstance<ILogger>(logger);
            // The language dictionaries beside the program, before any view reads a text.
            XmlLanguageDictionary.AutoLoadDictionary(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Languages"), CultureInfo.CurrentUICulture, false, logger);
            base.ConfigureContainer();

            var section = (UnityConfigurationSection)ConfigurationManager.GetSection("unity");
            if (section == null || section.Containers.Default == null)
                throw new ConfigurationErrorsException("The application configuration has no unity container.");
            section.Containers.Default.Configure(Container);

            Container.RegisterType<IModuleLoader, Torravan.Desktop.Infrastructure.ModuleLoader>(new ContainerControlledLifetimeManager());
            Container.RegisterType<IViewOrderManager, ViewOrderManager>(new ContainerControlledLifetimeManager());
        }

        protected override IModuleEnumerator GetModuleEnumerator()
        {
            var moduleManager = new ModuleManager();
            Container.RegisterInstance<IModuleManager>(moduleManager);
            return moduleManager;
        }

        protected override DependencyObject CreateShell()
        {
            // The Windows module creates its windows itself, starting with the login.
            return null;
        }
    }
}
