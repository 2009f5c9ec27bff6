/*
 * Plugs the interaction bar into the desktop shell. The constructor sets the shared
 * InteractionBarOptions.Default from the config manager and subscribes to the agent's LoggedIn
 * event. Initialize then registers view and view-model types with the Unity container, assigns
 * those interface types to named regions through the view manager, and subscribes to
 * LogoutPreEvent. On logout, the handler removes both the logout subscription and the LoggedIn
 * handler, so the module's hooks last one login session.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.InteractionBar.Helper;
using Torravan.Desktop.Modules.InteractionBar.Views;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.InteractionBar
{
	public class InteractionBarModule : IModule
	{
		private readonly IUnityContainer container;
		private readonly IViewManager viewManager;
		private readonly ICommandManager commandManager;
		private readonly ILogger log;
        private readonly IEventAggregator eventAggregator;
        private readonly IAgent agent;

        /// <summary>
        /// Holds the token so the logout handler can remove this exact subscription.
        /// </summary>
        private SubscriptionToken subscriptionTokenLogoutEvent;

        public InteractionBarModule(
			IUnityContainer container, 
			ILogger log, 
			IViewManager viewManager, 
			ICommandManager commandManager,
			IAgent agent,
			IEventAggregator eventAggregator,
			IConfigManager configManager
        )
		{
			this.container = container;
			this.viewManager = viewManager;
			this.commandManager = commandManager;
            this.eventAggregator = eventAggregator;
		    this.agent = agent;
            // Child logger named after the module; the parent passed in is not used after this.
            this.log = log.CreateChildLogger("InteractionBarModule");
	        this.log.Debug("InteractionBarModule()");

	        // Sets the static InteractionBarOptions.Default. InteractionBarGadgetContainerView
	        // reads Default in a field initializer, so Default must be set before that view is
	        // built, or the read throws NullReferenceException.
	        InteractionBarOptions.CreateInstance(configManager);

	        // The agent may be null, in which case no LoggedIn handler is attached here or removed
	        // at logout.
	        if (agent != null)
	        {
		        agent.LoggedIn += agent_LoggedIn;
	        }
		}

		public void Initialize()
		{
			this.log.Debug("Initialize()");
            try
            {
                RegisterViewsAndServices();
                RegisterViewsWithRegions();
                RegisterCommands();

                // The handler runs on the publishing thread. The final true keeps a strong
                // reference to this module, so the subscription stays until it is removed
                // explicitly, which LogoutEventHandler does.
                subscriptionTokenLogoutEvent = eventAggregator.GetEvent<LogoutPreEvent>().Subscribe(LogoutEventHandler, ThreadOption.PublisherThread, true);
			}
            catch (Exception ex)
            {
                this.log.FatalError("Error during the module initialization: " + ex);
                // The bare throw rethrows the same exception with its stack trace after the fatal
                // entry is written, so a failed initialization still stops the caller.
                throw;
            }
		}


		#region View Registration
		/// <summary>
		/// Unity's default lifetime is transient, so every type here except ITrackHelper gives a
		/// new instance on each resolve.
		/// </summary>
		protected void RegisterViewsAndServices()
		{
			this.log.Debug("RegisterViewsAndServices()");
			container.RegisterType<IInteractionMainToolbarContainerView, InteractionMainToolbarContainerView>();
			container.RegisterType<IInteractionMainToolbarContainerViewModel, InteractionMainToolbarContainerViewModel>();

			container.RegisterType<IInteractionBarGadgetContainerView, InteractionBarGadgetContainerView>();
			container.RegisterType<IInteractionBarGadgetContainerViewModel, InteractionBarGadgetContainerViewModel>();

			
			container.RegisterType<IInteractionBarView, InteractionBarView>();
			container.RegisterType<IInteractionBarCaseView, InteractionBarCaseView>();
            container.RegisterType<IInteractionkBarCaseViewModel, InteractionkBarCaseViewModel>();
            container.RegisterType<IInteractionBarMainBundleView, InteractionBarMainBundleView>();
			container.RegisterType<IInteractionBarConsultationBundleView, InteractionBarConsultationBundleView>();
			container.RegisterType<IInteractionBarInteractionView, InteractionBarInteractionView>();

			// ContainerControlledLifetimeManager makes one TrackHelper per container, so all
			// resolvers share one logger and prefix.
			container.RegisterType<ITrackHelper, TrackHelper>(new ContainerControlledLifetimeManager());
		}

		private void RegisterViewsWithRegions()
		{
			this.log.Debug("RegisterViewsWithRegions()");

			// The toolbar and gadget container views each go into their own host region and are
			// activated at once.
			this.viewManager.AddViewsToRegion("ToolbarInteractionBarRegion", new List<ViewActivator>
			{
				new ViewActivator
				{
					ViewType = typeof(IInteractionMainToolbarContainerView),
					ActivateView = true,
					ViewName = "InteractionMainToolbarContainerView"
				}
			});

			this.viewManager.AddViewsToRegion("GadgetInteractionBarRegion", new List<ViewActivator>
			{
				new ViewActivator
				{
					ViewType = typeof(IInteractionBarGadgetContainerView),
					ActivateView = true,
					ViewName = "InteractionBarGadgetContainerView"
				}
			});


			// The same IInteractionBarView is added both under the toolbar container and under the
			// gadget container. CreateNewRegionManager gives each copy its own region manager, so
			// regions nested inside the two copies are kept apart.
			this.viewManager.AddViewsToRegion("InteractionMainToolbarContainerRegion", new List<ViewActivator>
			{
				new ViewActivator 
				{ 
					ViewType = typeof(IInteractionBarView), 
					ViewName = "InteractionBar", 
					ActivateView = true,
					CreateNewRegionManager = true
				}
			});

			this.viewManager.AddViewsToRegion("InteractionBarGadgetContainerRegion", new List<ViewActivator>
			{
				new ViewActivator 
				{ 
					ViewType = typeof(IInteractionBarView), 
					ViewName = "InteractionBar", 
					ActivateView = true,
					CreateNewRegionManager = true
				}
			});

			// The case view is not activated on add, unlike the other entries that set
			// ActivateView.
			this.viewManager.AddViewsToRegion("InteractionBarCasesRegion", new List<ViewActivator>
			{
				new ViewActivator 
				{ 
					ViewType = typeof(IInteractionBarCaseView), 
					ViewName = "InteractionBarCase", 
					ActivateView = false,
					DynamicOnly = true,
					CreateNewRegionManager = true
				}
			});

			this.viewManager.AddViewsToRegion("InteractionBarMainBundleRegion", new List<ViewActivator>
			{
				new ViewActivator 
				{ 
					ViewType = typeof(IInteractionBarMainBundleView), 
					ViewName = "InteractionBarMainBundle", 
					ActivateView = true,
					DynamicOnly = true
				}
			});

			this.viewManager.AddViewsToRegion("InteractionBarConsultationBundlesRegion", new List<ViewActivator>
			{
				new ViewActivator 
				{ 
					ViewType = typeof(IInteractionBarConsultationBundleView), 
					ViewName = "InteractionBarConsultationBundle", 
					DynamicOnly = true,
					CreateNewRegionManager = true
				}
			});

			this.viewManager.AddViewsToRegion("InteractionBarInteractionsRegion", new List<ViewActivator>
			{
				new ViewActivator 
				{ 
					ViewType = typeof(IInteractionBarInteractionView), 
					ViewName = "InteractionBarInteraction", 
					DynamicOnly = true,
					CreateNewRegionManager = true
				}
			});

			this.viewManager.AddViewsToRegion("InteractionBarBundleToolbarRegion", new List<ViewActivator>
			{
				new ViewActivator 
				{ 
					ViewType = typeof(Desktop.Modules.Windows.Views.Interactions.BundleToolbarView.IBundleToolbarView), 
					ViewName = "BundleToolbarView", 
					ActivateView = true
				}
			});

			this.viewManager.AddViewsToRegion("InteractionToolTipCaseDetailRegion", new List<ViewActivator>
			{
			});

		}
		#endregion

		private void RegisterCommands()
		{
			this.log.Debug("RegisterCommands()");
		}

		private void agent_LoggedIn(object sender, EventArgs e)
		{
			this.log.Debug("agent_LoggedIn");
		}

		/// <summary>
		/// The handler unsubscribes itself first, so it handles one LogoutPreEvent; a later logout
		/// after re-initialization needs a new subscription from Initialize.
		/// </summary>
		private void LogoutEventHandler(object o)
		{
			this.log.Debug("LogoutEventHandler Begin");
            
            eventAggregator.GetEvent<LogoutPreEvent>().Unsubscribe(subscriptionTokenLogoutEvent);
         
            if (agent != null)
            {
                agent.LoggedIn -= agent_LoggedIn;
            }

            // The debug call is guarded here, unlike the other Debug calls in this module.
            if (this.log.IsDebugEnabled)
            {
                this.log.Debug("LogoutEventHandler End");
            }
		}
	}
}
