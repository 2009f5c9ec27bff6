/*
 * Wires the statistics gadget into the application. Initialize first checks that a stat server
 * name is configured. If none is, it disables the canUse task and stops. Otherwise it registers
 * types, regions and menu entries, then subscribes to the login and logout pre-events. On login
 * the gadget shell is created, shown only when ShowGadgetStatistics is set, and config changes are
 * hooked. On logout the hook is removed and the gadget model is disposed. A change to either
 * displayed-statistics key rebuilds the gadget on the UI thread.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Statistics.Gadget.GadgetMenuItem;
using Torravan.Desktop.Infrastructure.Configuration;
using System;
using System.Reflection;

using Torravan.Desktop.Modules.Statistics.Gadget.Views;
using Torravan.Desktop.Modules.Statistics.Gadget.Views.SingleStat;
using System.Collections.Generic;
using Torravan.Desktop.Modules.Core.SDK.StatServers;
using Torravan.Desktop.Modules.Statistics.KPIs;
using System.Windows;
using Torravan.Desktop.Modules.Windows.Views.Toolbar;

namespace Torravan.Desktop.Modules.Statistics.Gadget
{
    public class GadgetStatisticsModule : IModule
    {       
        /// <summary>
        /// This task is disabled when no stat server name is configured.
        /// </summary>
        private const string CanUseGadgetStatisticsTaskName = "InteractionWorkspace.GadgetStatistics.canUse";

        private readonly IUnityContainer container;
        private readonly ILogger log;
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// The tokens are kept so each handler can unsubscribe itself on its first call, which
        /// makes each handler run once per subscription.
        /// </summary>
        private SubscriptionToken subscriptionTokenLogoutEvent;
        private SubscriptionToken subscriptionTokenLoginEvent;

        public GadgetStatisticsModule(IUnityContainer container, IEventAggregator eventAggregator, ILogger log)
        {
            this.container = container;
            this.eventAggregator = eventAggregator;
            this.log = log.CreateChildLogger( "GadgetStatisticsModule");
            if (log.IsDebugEnabled)
                this.log.Debug("GadgetStatisticsModule()");
        }

        public void Initialize()
        {
            if (log.IsDebugEnabled)
                log.Debug("Initialize()");

            // When the module is unavailable, nothing is registered or subscribed, so no other
            // part of the module ever runs.
            if (!IsAvailable())
            {
                log.InfoFormat("GadgetStatisticsModule, the task '{0}' is disabled", CanUseGadgetStatisticsTaskName);
                Extensions.DisableTask(CanUseGadgetStatisticsTaskName);
                return;
            }

            try
            {
                RegisterViewsAndServices();

                // PublisherThread runs the handler synchronously on the publishing thread. The
                // true argument keeps a strong reference, so the module stays alive as a
                // subscriber.
                subscriptionTokenLoginEvent =
                eventAggregator.GetEvent<LoginPreEvent>().Subscribe(LoginEventHandler,
                                  ThreadOption.PublisherThread, true);
                subscriptionTokenLogoutEvent =
                    eventAggregator.GetEvent<LogoutPreEvent>().Subscribe(LogoutEventHandler,
                                      ThreadOption.PublisherThread, true);
            }
            catch (Exception ex)
            {
                // The error is logged and then rethrown, so the failure still reaches whoever
                // initializes the module.
                log.FatalError("Error during the module initialization: " + ex.ToString());
                throw;
            }
        }


        private void RegisterViewsAndServices()
        {
            if (log.IsDebugEnabled)
                log.Debug("RegisterViewsAndServices()");

            // With no lifetime manager given, Unity builds a new instance on each Resolve.
            container.RegisterType<IGadgetStatisticsWindow, GadgetStatisticsWindow>();
            container.RegisterType<IGadgetStatisticsPresenter, GadgetStatisticsPresenter>();
            container.RegisterType<IGadgetSingleStatPresenter, GadgetSingleStatPresenter>();
            container.RegisterType<IGadgetSingleStatView, GadgetSingleStatView>();
            container.RegisterType<IShowStatisticsGadget, ShowStatisticsGadget>();
          

            IViewManager viewManager = container.Resolve<IViewManager>();

            // The region and view names here must match those passed to InstantiateShell in the
            // login handler and in the rebuild.
            viewManager.AddViewsToRegion("RootGadgetStatisticsRegion", new List<ViewActivator>() { 
                    new ViewActivator() { ViewType = typeof(IGadgetStatisticsWindow), ActivateView = true, ViewName = "GadgetStatisticsWindow", CreateNewRegionManager = true, DynamicOnly = true}});

            // The same single-stat view type serves both the tagged region and the scrolling
            // region.
            viewManager.AddViewsToRegion("GadgetTaggedStatisticRegion", new List<ViewActivator>() { 
                    new ViewActivator() { ViewType = typeof(IGadgetSingleStatView), ActivateView = true, ViewName = "GadgetSingleStatView", DynamicOnly = true}});
                                          
            viewManager.AddViewsToRegion("GadgetScrollingStatisticRegion", new List<ViewActivator>() { 
                 new ViewActivator() { ViewType = typeof(IGadgetSingleStatView), ActivateView = true, ViewName = "GadgetSingleStatView", DynamicOnly = true}});


            // register the menu 
            viewManager.ViewsByRegionName["MainFreeMenuItemsRegion"].Add(new ViewActivator() { ViewType = typeof(IShowStatisticsGadget), ViewName = "StatisticsMenu", ActivateView = true });
            // The one menu item type is added to the main, gadget and system tray menus, so each
            // menu gets its own instance when resolved.
            viewManager.ViewsByRegionName["GadgetFreeMenuItemsRegion"].Add(new ViewActivator() { ViewType = typeof(IShowStatisticsGadget), ViewName = "StatisticsMenu", ActivateView = true });
            viewManager.ViewsByRegionName["SystemTrayFreeMenuItemsRegion"].Add(new ViewActivator() { ViewType = typeof(IShowStatisticsGadget), ViewName = "StatisticsMenu", ActivateView = true });

        }

        private void LoginEventHandler(object o)
        {
            if (log.IsDebugEnabled)
                log.Debug("LoginEventHandler Begin");

            // Unsubscribing first means only the first login event creates the gadget.
            eventAggregator.GetEvent<LoginPreEvent>().Unsubscribe(subscriptionTokenLoginEvent);

            try
            {
                IViewManager viewManager = container.Resolve<IViewManager>();

                // "as Window" yields null when the view is not a Window, and the gadget is then
                // not shown.
                Window gadget = viewManager.InstantiateShell("RootGadgetStatisticsRegion", "GadgetStatisticsWindow", "GadgetStatisticsWindow", null).View as Window;
                // Its presenter's initialization tells whether it shows at login (gadget-statistics.show).
                if (gadget != null && container.Resolve<IApplicationCore>().ShowGadgetStatistics)
                    gadget.Show();

                IConfigManager configManager = container.Resolve<IConfigManager>();
                // Everything in this try is swallowed without logging, so a failure while creating
                // the shell also skips hooking config changes.
                configManager.MultipleElementDictionaryChanged += new EventHandler<MultipleElementDynamicCollectionEventArgs>(ConfigManager_MultipleElementDictionaryChanged);
            }
            catch (Exception)
            {
            }

            if (log.IsDebugEnabled)
                log.Debug("LoginEventHandler End");
        }
      
        private void LogoutEventHandler(object o)
        {
            if (log.IsDebugEnabled)
                log.Debug("LogoutEventHandler Begin");

            // The same single-run pattern as login applies to logout.
            eventAggregator.GetEvent<LogoutPreEvent>().Unsubscribe(subscriptionTokenLogoutEvent);
                        
            try
            {
                IConfigManager configManager = container.Resolve<IConfigManager>();
                // Removing with a fresh delegate works because delegates compare equal by target
                // and method.
                configManager.MultipleElementDictionaryChanged -= new EventHandler<MultipleElementDynamicCollectionEventArgs>(ConfigManager_MultipleElementDictionaryChanged);

                IViewManager viewManager = container.Resolve<IViewManager>();
                object[] oSOSViews = viewManager.GetAllShellViews("IGadgetStatisticsWindow");
                // The model is disposed only when exactly one gadget window exists. With zero or
                // several, nothing is disposed.
                if (oSOSViews.Length == 1)
                {
                    KeyValuePair<string, IView> keyValue = (KeyValuePair<string, IView>)oSOSViews[0];
                    IGadgetStatisticsWindow gadgetStatWindow = keyValue.Value as IGadgetStatisticsWindow;
                    if (gadgetStatWindow != null)
                    {
                        gadgetStatWindow.Model.Dispose();
                    }
                }
            }
            catch (Exception)
            {
            }

            if (log.IsDebugEnabled)
                log.Debug("LogoutEventHandler End");
        }
        
       
        private bool IsAvailable()
        {
            IStatServerService statServiceServer = container.Resolve<IStatServerService>();
            // The module is unavailable only when the service resolves and its name is null or
            // empty. A null service counts as available.
            if (statServiceServer != null && string.IsNullOrEmpty(statServiceServer.StatServerName))
                return false;
            return true;
        }

        private void ConfigManager_MultipleElementDictionaryChanged(object sender, MultipleElementDynamicCollectionEventArgs e)
        {
            bool isGadgetKpiChangeReceived = false;
            foreach (ConfigElement element in e.List)
            {
                // The scan stops at the first matching key, and other changed keys are ignored.
                if (element.Key.Equals("gadget-statistics.displayed-kpis") ||
                     element.Key.Equals("gadget-statistics.displayed-call-center-statistics"))
                {
                    isGadgetKpiChangeReceived = true;
                    break;
                }
            }
            if (isGadgetKpiChangeReceived)
            {
                IViewManager viewManager = container.Resolve<IViewManager>();
                object[] oSOSViews = viewManager.GetAllShellViews("IGadgetStatisticsWindow");
                // As at logout, the rebuild needs exactly one gadget window.
                if (oSOSViews.Length == 1)
                {
                    KeyValuePair<string, IView> kV = (KeyValuePair<string, IView>)oSOSViews[0];
                    IGadgetStatisticsWindow gadgetStatisticsWindow = kV.Value as IGadgetStatisticsWindow;
                    if (gadgetStatisticsWindow != null && Application.Current.Dispatcher != null)
                    {
                        {
                            // The rebuild runs in this order: remove the shell, dispose the old
                            // model, reload the gadget statistics config, then create a new shell.
                            // The new shell is not explicitly shown here.
                            Action rebuildGadget = new Action(() =>
                            {
                                try
                                {
                                    viewManager.RemoveShell("GadgetStatisticsWindow");
                                    gadgetStatisticsWindow.Model.Dispose();
                                    IStatisticsConfiguration statConfig = container.Resolve<IStatisticsConfiguration>();
                                    statConfig.UpdateGadgetStatistics();
                                    viewManager.InstantiateShell("RootGadgetStatisticsRegion", "GadgetStatisticsWindow", "GadgetStatisticsWindow", null);
                                }
                                catch (Exception ex)
                                {
                                    // Any failure is logged as a warning, which can leave the
                                    // gadget removed without a replacement.
                                    log.Warn("Exception while refreshing Gadget Statistics with updated configuration", ex);
                                }
                            }
                             );
                            // From another thread the rebuild is queued asynchronously with
                            // BeginInvoke. On the UI thread it runs inline.
                            if (!Application.Current.Dispatcher.CheckAccess())
                                Application.Current.Dispatcher.BeginInvoke(rebuildGadget);
                            else
                                rebuildGadget();
                        }
                    }
                }
            }
        }

    }
}
