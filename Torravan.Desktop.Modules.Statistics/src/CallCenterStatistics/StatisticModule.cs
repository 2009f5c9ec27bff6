/*
 * Registers the call center statistics and KPI views in the Unity container and places their
 * activators in the toolbar and menu regions, but only when the stat server service has a name. It
 * also keeps the toolbar statistics view in step with the session. Initialize first checks
 * IsAvailable, then registers types, subscribes to the logout event and adds the activators, whose
 * callbacks and ViewType values resolve the registered types later. When the configuration keys
 * for displayed statistics, queues or routing points change, it asks that view's presenter to
 * rebuild, on the WPF dispatcher thread. At logout the module drops both subscriptions and empties
 * the presenter's statistics.
 */
using System;
using System.Collections.ObjectModel;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.SDK.StatServers;
using Torravan.Desktop.Modules.Statistics.CallCenterStatistics.Views;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;
using System.Collections.Generic;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Statistics;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Statistics.CallCenterStatistics
{
	public class StatisticModule : IModule
	{
		private readonly IUnityContainer container;
		private readonly IEventAggregator eventAggregator;
		/// <summary>
		/// Kept so that LogoutEventHandler can remove its own subscription.
		/// </summary>
		private SubscriptionToken subscriptionTokenLogoutEvent;
		private readonly IViewManager viewManager;

		private readonly ILogger log;

		public StatisticModule(IUnityContainer container, ILogger log, IEventAggregator eventAggregator, IViewManager viewManager)
		{
			this.log = log.CreateChildLogger("StatisticModule");
			if (log.IsDebugEnabled) this.log.Debug("StatisticModule()");

			this.container = container;
			this.eventAggregator = eventAggregator;
			this.viewManager = viewManager;
		}

		#region Implementation of IModule

		public void Initialize()
		{
			if (log.IsDebugEnabled)
			{
				log.Debug("Initialize");
			}
			// If the check fails, the method returns before any registration, subscription or
			// region change, so none of the statistics views appear.
			if (!IsAvailable())
			{
				log.InfoFormat("StatisticModule, the task '{0}' is disabled", "InteractionWorkspace.ObjectStatistics.canUse");
				Torravan.Desktop.Infrastructure.Extensions.DisableTask("InteractionWorkspace.ObjectStatistics.canUse");
				return;
			}

			// Must run before the activators below, because their callbacks and ViewType values
			// resolve the types registered there.
			RegisterViewsAndServices();

            // PublisherThread runs the handler on the thread that publishes the event. The true
            // argument keeps a strong reference to this handler until it is unsubscribed at
            // logout.
            subscriptionTokenLogoutEvent = eventAggregator.GetEvent<LogoutPreEvent>().Subscribe(LogoutEventHandler, ThreadOption.PublisherThread, true);

			// This local resolved from the container hides the injected field. LogoutEventHandler
			// and the configuration handler use the field instead.
			IViewManager viewManager = container.Resolve<IViewManager>();
			// Inserting at Count appends, so the call center view and then the KPI view follow any
			// toolbar entries already present.
			ObservableCollection<ViewActivator> toolbarViews = viewManager.ViewsByRegionName["ToolbarWorkplaceRegion"];
			toolbarViews.Insert(toolbarViews.Count, new ViewActivator
			{
				Callback = () =>
				{
					// The presenter is registered with the default transient lifetime, so each
					// callback builds a new presenter, and its constructor binds itself to the
					// view it returns.
					return container.Resolve<IMyCallCenterStatisticsPresenter>().View;
				},
				ViewName = "MyCallCenterStatisticsView",
				ActivateView = true,
			}
			);
			toolbarViews.Insert(toolbarViews.Count, new ViewActivator
			{
				Callback = () =>
				{
					return container.Resolve<KPIs.Views.IMyStatisticsPresenter>().View;
				},
				ViewName = "MyStatisticsView",
				ActivateView = true,
			}
			);

			// Menu views are given by type rather than callback. They are registered as container
			// singletons, so each region gets one shared instance.
			viewManager.ViewsByRegionName["WorkspaceMenuRegion"].Add(
			   new ViewActivator
			   {
				   ViewType = typeof(ICallCenterStatisticsMenuView),
				   ViewName = "CallCenterStatisticsMenu",
				   ActivateView = false
			   }
			   );

			viewManager.ViewsByRegionName["GadgetMyWorkspaceMenuItemsRegion"].Add(
			   new ViewActivator
			   {
				   ViewType = typeof(IGadgetMyWorkspaceCallCenterStatisticMenuView),
				   ViewName = "MyCallCenterStatisticsMenu",
				   ActivateView = false
			   }
			   );
			// Detached again in LogoutEventHandler.
			container.Resolve<IConfigManager>().MultipleElementDictionaryChanged += new EventHandler<Infrastructure.Configuration.MultipleElementDynamicCollectionEventArgs>(ConfigManager_MultipleElementDictionaryChanged);
		}

		/// <summary>
		/// Views and presenters get a new instance per resolve. Only the two menu views use
		/// ContainerControlledLifetimeManager and stay single per container.
		/// </summary>
		protected void RegisterViewsAndServices()
		{
			container.RegisterType<IMyCallCenterStatisticsView, StatisticView>();
			container.RegisterType<IMyCallCenterStatisticsPresenter, StatisticPresentationModel>();
			container.RegisterType<KPIs.Views.IMyStatisticsView, KPIs.Views.KPIView>();
			container.RegisterType<KPIs.Views.IMyStatisticsPresenter, KPIs.Views.KPIPresentationModel>();

			container.RegisterType<ICallCenterStatisticsMenuView, StatisticMenuView>(new ContainerControlledLifetimeManager());
			container.RegisterType<IGadgetMyWorkspaceCallCenterStatisticMenuView, GadgetMyWorkspaceCallCenterStatisticMenuView>(new ContainerControlledLifetimeManager());
		}

        /// <summary>
        /// Runs once per logout. It unsubscribes itself, detaches the configuration handler and
        /// clears the statistics of the presenter of the MyCallCenterStatisticsView shown.
        /// </summary>
        private void LogoutEventHandler(object o)
        {
            if (log.IsDebugEnabled)
                log.Debug("LogoutEventHandler Begin");
            this.eventAggregator.GetEvent<LogoutPreEvent>().Unsubscribe(subscriptionTokenLogoutEvent);
            // Removing a newly created delegate works because delegates compare equal when target
            // and method match.
            container.Resolve<IConfigManager>().MultipleElementDictionaryChanged -= new EventHandler<Infrastructure.Configuration.MultipleElementDynamicCollectionEventArgs>(ConfigManager_MultipleElementDictionaryChanged);
            // The cast gives null when the region has no such view or it has another type, and in
            // that case there is nothing to clear.
            var statisticsView = viewManager.GetViewInRegion(null, "ToolbarWorkplaceRegion", "MyCallCenterStatisticsView") as IMyCallCenterStatisticsView;
            if (statisticsView != null)
            {
                statisticsView.Model.ClearObjectStatistics();
            }
            if (log.IsDebugEnabled)
                log.Debug("LogoutEventHandler End");
        }

		// Service, that is working with StatServer, can be disabled by configuration
		private bool IsAvailable()
		{
			// A null service counts as available. Only a resolved service whose StatServerName is
			// null or empty disables the module.
			IStatServerService service = container.Resolve<IStatServerService>();
			if (service != null && string.IsNullOrEmpty(service.StatServerName))
				return false;
			return true;
		}

        /// <summary>
        /// Scans every changed key. A change in displayed-statistics alone refreshes with false,
        /// which takes the presenter's UpdateCallCenterStatistics path. A change in queues or
        /// routing-points passes true, which reloads the statistics and recreates the gadget
        /// window.
        /// </summary>
        private void ConfigManager_MultipleElementDictionaryChanged(object sender, MultipleElementDynamicCollectionEventArgs e)
        {
            Boolean needGadgetChanges = false;
            Boolean isStatisticIdsChanged = false;
            foreach (var el in e.List)
            {
                if (el.Key.Equals("statistics.displayed-statistics"))
                {
                    needGadgetChanges = true;
                }
                else if (
                    el.Key.Equals("statistics.queues") ||
                    el.Key.Equals("statistics.routing-points")
                )
                {
                    isStatisticIdsChanged = true;
                }
            }
            if (needGadgetChanges || isStatisticIdsChanged)
            {
                Action refresh = delegate
                    {
                        // Errors are logged as warnings so that a failed refresh does not
                        // propagate back to the configuration manager or the dispatcher.
                        try
                        {
                            var view = viewManager.GetViewInRegion(null, "ToolbarWorkplaceRegion", "MyCallCenterStatisticsView") as IMyCallCenterStatisticsView;
                            if (view != null)
                            {
                                view.Model.UpdateObjectStatistics(isStatisticIdsChanged);
                            }
                        }
                        catch (Exception ex)
                        {
                            log.Warn("Exception while refreshing Call Center Statistics with updated configuration", ex);
                        }
                    };
                // Off the UI thread, BeginInvoke queues the refresh and returns at once. On the UI
                // thread, it runs immediately.
                if (System.Windows.Application.Current.Dispatcher != null && !System.Windows.Application.Current.Dispatcher.CheckAccess())
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(refresh);
                else
                    refresh();
            }
        }
        #endregion
    }

}
