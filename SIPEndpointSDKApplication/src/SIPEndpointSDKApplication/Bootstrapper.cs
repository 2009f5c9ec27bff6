/*
 * Builds the Unity container for the application's bootstrapper: the container is created and
 * published through ContainerAccessPoint, filled from the default container in the "unity" config
 * section, then given the logger and the manager and server types in code. ConfigureContainer
 * depends on CreateContainer having run first, because its later registrations go through
 * ContainerAccessPoint.Container. A missing or empty config section stops startup with an
 * exception naming the expected config file.
 */
using System;
using System.Reflection;
using System.Configuration;
using System.Windows;
using Torravan.Desktop.Infrastructure.Config;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.FontSize;
using Torravan.Desktop.Infrastructure.ImageSize;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.UnityExtensions;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Unity.Configuration;
using SIPEndpointSDKApplication.Channels.HTTP;
using SIPEndpointSDKApplication.SIPSessions;
using SIPEndpointSDKApplication.Update;

namespace SIPEndpointSDKApplication
{
    /// <summary>
    /// Class Bootstrapper. Set parameters to the container and register types
    /// </summary>
    public class Bootstrapper : UnityBootstrapper
    {
        /// <summary>
        /// The logger is supplied by the caller and registered as the ILogger instance in
        /// ConfigureContainer, so it is what the Log property resolves.
        /// </summary>
        private ILogger logger;

        public Bootstrapper(ILogger log)
        {
            logger = log;
        }
        /// <summary>
        /// Create container for inversion of control
        /// </summary>
        /// <returns></returns>
        protected override IUnityContainer CreateContainer()
        {
            IUnityContainer container = new UnityContainerEx();
            // IObjectContainer wraps this same container, so code that resolves it reaches every
            // registration made here.
            container.RegisterInstance<IObjectContainer>(new ObjectContainer(container));
            ContainerAccessPoint.Container = container;
            return container;
        }

        /// <summary>
        /// Configure container
        /// </summary>
        protected override void ConfigureContainer()
        {
            base.ConfigureContainer();

            // Configure Container via App.config
            UnityConfigurationSection section = (UnityConfigurationSection)ConfigurationManager.GetSection("unity");
            // The config section's default container is applied only when the section exists and
            // holds at least one container.
            if (section != null && section.Containers.Count > 0 && section.Containers.Default != null)
            {
                section.Containers.Default.Configure(Container);
            }
            else
            {
                // This is the fallback text for the error message if the entry assembly path
                // cannot be read, for example when GetEntryAssembly returns null.
                string str = ".exe.config";
                try
                {
                    str = Assembly.GetEntryAssembly().CodeBase + ".config";
                }
                catch
                {
                }
                throw new Exception(string.Format("No config file found: '{0}'", str));
            }

            // ContainerControlledLifetimeManager makes each of these registrations one shared
            // instance for the container's lifetime.
            Container.RegisterType(typeof(IModuleLoader), typeof(Torravan.Desktop.Infrastructure.ModuleLoader), new ContainerControlledLifetimeManager(), new InjectionMember[0]);
            ContainerAccessPoint.Container.RegisterInstance<ILogger>(logger);
            ContainerAccessPoint.Container.RegisterType(typeof(IThemeManager), typeof(ThemeManager), new ContainerControlledLifetimeManager(), new InjectionMember[0]);
            ContainerAccessPoint.Container.RegisterType(typeof(IFontSizeManager), typeof(FontSizeManager), new ContainerControlledLifetimeManager(), new InjectionMember[0]);
            ContainerAccessPoint.Container.RegisterType(typeof(IImageSizeManager), typeof(ImageSizeManager), new ContainerControlledLifetimeManager(), new InjectionMember[0]);
            ContainerAccessPoint.Container.RegisterType(typeof(ISIPSessionManager), typeof(SIPSessionManager), new ContainerControlledLifetimeManager(), new InjectionMember[0]);
            // This type is registered without a lifetime manager, so each resolve creates a new
            // SIPSession.
            ContainerAccessPoint.Container.RegisterType(typeof(ISIPSession), typeof(SIPSession));
            ContainerAccessPoint.Container.RegisterType(typeof(IHTTPRestServer), typeof(HTTPRestServer), new ContainerControlledLifetimeManager(), new InjectionMember[0]);
            ContainerAccessPoint.Container.RegisterType(typeof(IUpdateManager), typeof(UpdateManager), new ContainerControlledLifetimeManager(), new InjectionMember[0]);
        }

        protected override IModuleEnumerator GetModuleEnumerator()
        {
            ModuleManager instance = new ModuleManager();
            // The same ModuleManager is registered as IModuleManager and returned as the module
            // enumerator, so both roles share one object.
            Container.RegisterInstance(typeof(IModuleManager), instance, new ContainerControlledLifetimeManager());
            return instance;
        }

        protected override DependencyObject CreateShell()
        {
            return null;
        }

        public ILogger Log
        {
            // The container is resolved on each access, returning the instance registered in
            // ConfigureContainer.
            get { return Container.Resolve<ILogger>(); }
        }
    }
}
