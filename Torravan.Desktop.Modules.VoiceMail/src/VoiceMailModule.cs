/*
 * Wires the voice mail module into the host. The constructor creates the shared
 * VoiceMailOptions.Default from the config manager and a child logger. Initialize registers types
 * in the Unity container, adds views to regions, then resolves the monitor. Registration must come
 * first, because region setup resolves the two named menu item managers. Any exception during
 * Initialize is logged as fatal and rethrown.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.Modules.VoiceMail.Model;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Torravan.Desktop.Infrastructure;

// Unity
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.VoiceMail.Views.Hamburger;
using Torravan.Desktop.Modules.VoiceMail.Views.Gadget;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Core.Model.Agents;

using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.VoiceMail
{
    public class VoiceMailModule : IModule
    {
        #region Attributes
        private readonly ILogger log;
        private readonly IAgent agent;
        private readonly IEventAggregator eventAggregator;
        private readonly IUnityContainer container;
        private readonly IConfigManager configManager;
        private readonly IViewManager viewManager;
        #endregion

        #region Constructors

        /// <summary>
        /// Creating the options here, before Initialize, ensures VoiceMailOptions.Default exists
        /// before any type this module registers is resolved.
        /// </summary>
        public VoiceMailModule(IUnityContainer container, IEventAggregator eventAggregator,
            ILogger log, IAgent agent, IViewManager viewManager,
            IConfigManager configManager)
        {
            this.viewManager = viewManager;
            this.container = container;
            this.eventAggregator = eventAggregator;
            this.configManager = configManager;
            VoiceMailOptions.CreateInstance(configManager);
            this.log = log.CreateChildLogger("VoiceMailModule");
            // The debug level is checked on the logger passed in, while the message goes to the
            // child logger.
            if (log.IsDebugEnabled)
                this.log.Debug("VoiceMailModule()");

            this.agent = agent;
        }

        #endregion

        #region IModule Members

        public void Initialize()
        {
            if (log.IsDebugEnabled)
                log.Debug("Initialize()");

            try
            {
                // Resolving IVoiceMailMonitor afterwards creates its single container-held
                // instance at start-up rather than on first use.
                RegisterViewsAndServices();
                RegisterViewsWithRegions();

                // This is to initialize the monitor.
                container.Resolve<IVoiceMailMonitor>();
            }
            catch (Exception e)
            {
                log.FatalError("Error during the module initialization: " + e.ToString());

                // A bare throw keeps the original stack trace and lets the host see that the
                // module failed.
                throw;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The monitor and both managers use ContainerControlledLifetimeManager, so every resolve
        /// returns one shared instance; the views and view model get a new instance per resolve.
        /// </summary>
        private void RegisterViewsAndServices()
        {
            // Register Monitor
            container.RegisterType<IVoiceMailMonitor, VoiceMailMonitor>(new ContainerControlledLifetimeManager());

            // Register MenuItemView;
            container.RegisterType<IVoiceMailMenuItemViewModel, VoiceMailMenuItemViewModel>();
            container.RegisterType<IVoiceMailMenuItemView, VoiceMailMenuItemView>();

            // Register Managers
            container.RegisterType<IVoiceMailMenuItemManager, VoiceMailMenuItemManager>("Hamburger", new ContainerControlledLifetimeManager());
            // The same manager type is registered under two names, giving two separate singletons,
            // one for Hamburger and one for Gadget.
            container.RegisterType<IVoiceMailMenuItemManager, VoiceMailMenuItemManager>("Gadget", new ContainerControlledLifetimeManager());

            // Register Gadget View;
                container.RegisterType<IGadgetVoiceMailMenuView, GadgetVoiceMailMenuView>();
        }

        /// <summary>
        /// The managers resolved by name here are the singletons registered earlier; the Gadget one
        /// is bound to the region that just received a default ViewActivator.
        /// </summary>
        private void RegisterViewsWithRegions()
        {
            log.Debug("RegisterViewsWithRegions()");

            // Add the Gadget View to the Free Menu Item
            viewManager.ViewsByRegionName["GadgetFreeMenuItemsRegion"].Add(
                new ViewActivator { ViewType = typeof(IGadgetVoiceMailMenuView), ViewName = "MyVoiceMailMenuItem", ActivateView = true });

            // Add the Gadgets to the Stacking Menu Items
            viewManager.AddViewsToRegion("GadgetVoiceMailMenuItemsRegion", new List<ViewActivator>
            {
                   new ViewActivator(),
            });

            container.Resolve<IVoiceMailMenuItemManager>("Hamburger").Initialize();
            container.Resolve<IVoiceMailMenuItemManager>("Gadget").InitializeWithRegion("GadgetVoiceMailMenuItemsRegion");
        }
        #endregion
    }
}
