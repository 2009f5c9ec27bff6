/*
 * Registers the callback module with the host in three steps: container types, then views placed
 * into named regions, then command chains and keyboard shortcuts. Initialize runs these steps in
 * that order. The constructor builds the shared CallbackOptions.Default from the config manager.
 * RegisterCommands reads shortcut gestures from CallbackOptions.Default, so it depends on the
 * constructor having run first. Registrations that pass ContainerControlledLifetimeManager give
 * one shared instance per container, while the others give a new instance on every resolve. Any
 * exception raised during initialization is logged as fatal and then rethrown to the caller.
 */
using System;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Callback.Model.Agents;
using Torravan.Desktop.Modules.Callback.Model.DisplayFormat;
using Torravan.Desktop.Modules.Callback.Model.Interactions;
using Torravan.Desktop.Modules.Callback.Windows.History;
using Torravan.Desktop.Modules.Callback.Windows.Interactions.MediaView;
using Torravan.Desktop.Modules.Callback.Windows.Interactions.MediaView.CallbackInformation;
using Torravan.Desktop.Modules.Callback.Windows.Interactions.MediaView.CallbackReschedule;
using Torravan.Desktop.Modules.Callback.Windows.Interactions.MediaView.CallbackToolbar;
using Torravan.Desktop.Modules.Callback.Windows.Toaster;
using Torravan.Desktop.Modules.Windows.Views.Toaster;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Contacts.ContactDetail;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Windows.Toaster;
using Torravan.Desktop.Infrastructure.Inputs;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView;

namespace Torravan.Desktop.Modules.Callback
{
	/// <summary>
	/// Built by the host with its container, logger and config manager; the container is kept for
	/// both registering and resolving in every Register method.
	/// </summary>
	internal class CallbackModule : IModule
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public CallbackModule(IUnityContainer container, ILogger log, IConfigManager configManager)
		{
			this.container = container;
			// A child logger named after the module, so that every Debug and FatalError entry from
			// this class is tagged with that name.
			this.log = log.CreateChildLogger("CallbackModule");
			this.log.Debug("CallbackModule()");
            // Replaces the static CallbackOptions.Default with one built on this config manager;
            // RegisterCommands later reads the shortcut gestures from Default, so this has to
            // happen before Initialize.
            CallbackOptions.CreateInstance(configManager);
		}

		/// <summary>
		/// Initializes module
		/// </summary>
		public void Initialize()
		{
			// The three steps run in order: the view interfaces that RegisterViewsWithRegions adds
			// to regions are the ones mapped to concrete types in RegisterViewsAndServices.
			log.Debug("Initialize()");
			try
			{
				RegisterViewsAndServices();
				RegisterViewsWithRegions();
				RegisterCommands();
			}
			catch (Exception ex)
			{
				// ex.ToString() puts the exception type, message, inner exceptions and stack trace
				// into the single fatal log entry.
				log.FatalError("Error during the module initialization: " + ex.ToString());
				// A bare throw rethrows the same exception with its original stack trace, so the
				// host still sees initialization fail after it has been logged.
				throw;
			}
		}

		/// <summary>
		/// Registers views and services
		/// </summary>
		protected void RegisterViewsAndServices()
		{
			// Named registrations, the ones given a string, let several implementations of one
			// extension interface live side by side in the container; unnamed ones are the default
			// mapping for their interface.
			log.Debug("RegisterViewsAndServices()");

			// Services
            container.RegisterType<IIWCallbackService, IWCallbackService>(new ContainerControlledLifetimeManager());

            // Web callback activation components
            container.RegisterType<IPredefinedMediaOpenMedia, CallbackChannelDefinition>("Callback", new ContainerControlledLifetimeManager());

			// Display format specialisation
            container.RegisterType<IFormattedInteractionCallback, FormattedInteractionCallback>();

            // Interaction specialisation
            container.RegisterType<IInteractionCallback, InteractionCallback>();

            // Interaction OpenMedia extensions
            container.RegisterType<IInteractionManagerInteractionOpenMediaExtension, InteractionManagerInteractionCallbackExtension>("InteractionManagerInteractionCallbackExtension", new ContainerControlledLifetimeManager());
            // This uses the same name "InteractionCallback" as the toaster extension below, but
            // Unity keys a registration by interface plus name, so the two do not replace each
            // other.
            container.RegisterType<IInteractionControlExtension, InteractionCallbackControlExtension>("InteractionCallback", new ContainerControlledLifetimeManager());

            // Specific UI toolbar view
            container.RegisterType<IInteractionCallbackToolbarView, InteractionCallbackToolbarView>();
            // The toolbar view and its view model are both transient: each resolve yields a new
            // object, and neither is shared between interactions.
            container.RegisterType<IInteractionCallbackToolbarViewModel, InteractionCallbackToolbarViewModel>();

            // Specific UI information views
            container.RegisterType<IInteractionCallbackInformationView, InteractionCallbackInformationView>();
            // The information view and its view model are transient too; this view is the one
            // added to CustomInfoOnInteractionsBundleRegion in RegisterViewsWithRegions.
            container.RegisterType<IInteractionCallbackInformationViewModel, InteractionCallbackInformationViewModel>();

            // The reschedule toolbar view and its view model are transient and are later placed in
            // BundleCustomButtonRegion.
            container.RegisterType<IInteractionCallbackRescheduleToolbarView, InteractionCallbackRescheduleToolbarView>();
            container.RegisterType<IInteractionCallbackRescheduleToolbarViewModel, InteractionCallbackRescheduleToolbarViewModel>();

            // Toaster extensions
            container.RegisterType<IToasterControllerInteractionExtension, ToasterControllerInteractionCallbackExtension>("ToasterControllerInteractionCallbackExtension", new ContainerControlledLifetimeManager());
            // One shared WorkItemToasterExtensionCallback per container, registered under a name
            // so it does not replace other IWorkItemToasterExtension registrations.
            container.RegisterType<IWorkItemToasterExtension, WorkItemToasterExtensionCallback>("InteractionCallback", new ContainerControlledLifetimeManager());

            // History extensions
            container.RegisterType<IContactDetailControlExtension, CallbackContactDetailControlExtension>("CallbackContactDetailControlExtension", new ContainerControlledLifetimeManager());

            // specific Contact Detail UI callback
            container.RegisterType<ICallbackContactDetailContentView, CallbackContactDetailContentView>();
            // Transient view model for the contact-detail history content; the matching view is
            // added to ContactDetailRegion.
            container.RegisterType<ICallbackContactDetailContentViewModel, CallbackContactDetailContentViewModel>();
		}

        /// <summary>
        /// Registers views with regions
        /// </summary>
        private void RegisterViewsWithRegions()
        {
            // Each AddViewsToRegion call adds ViewActivator entries under a region name; the two
            // IGenericDataView entries are told apart only by their ViewName.
            log.Debug("RegisterViewsWithRegions()");

            // The view manager is resolved from the container when this runs, so it must already
            // be registered before Initialize is called.
            IViewManager viewManager = container.Resolve<IViewManager>();
            // bundle interaction information
            // Call information to be integrated in the header bundle interaction view
            viewManager.AddViewsToRegion("CustomInfoOnInteractionsBundleRegion",
                new System.Collections.Generic.List<ViewActivator>()
                {
                    new ViewActivator() { ViewType = typeof(IInteractionCallbackInformationView), ActivateView = true, ViewName = "InteractionCallbackInformationView" }
                }
            );

            // callback detailed information to be displayed in the Information Group view
            viewManager.AddViewsToRegion("CallbackInformationRegion",
                new System.Collections.Generic.List<ViewActivator>()
                {
                    new ViewActivator() { ViewType = typeof(IGenericDataView), ActivateView = true, ViewName = "CallbackInformationView", CreateNewRegionManager = true }
                }
            );

            // toolbar insertion at the beginning of dynamic toolbar
            viewManager.ViewsByRegionName["BundleToolbarContainerRegion"].Insert(0,
                new ViewActivator() { ViewType = typeof(IInteractionCallbackToolbarView), ActivateView = true, ViewName = "InteractionCallbackToolbarView", DynamicOnly = true, CreateNewRegionManager = true }
            );

            // The toolbar entry just above is different: it goes through ViewsByRegionName and is
            // inserted at index 0 of the existing BundleToolbarContainerRegion list, so it comes
            // before any views already there. This reschedule entry does not set DynamicOnly or
            // CreateNewRegionManager, so those keep ViewActivator's defaults.
            viewManager.AddViewsToRegion("BundleCustomButtonRegion",
                new System.Collections.Generic.List<ViewActivator>()
                {
					// Press the Rechedule button and/or display deleate reason
                    new ViewActivator() { ViewType = typeof(IInteractionCallbackRescheduleToolbarView), ViewName = "InteractionCallbackRescheduleToolbarView", ActivateView = true }
                }
            );

            // Contact extension
            viewManager.AddViewsToRegion("ContactDetailRegion",
                new System.Collections.Generic.List<ViewActivator>()
                {
                    // Callback history (exposing information)
                    new ViewActivator() { ViewType = typeof(ICallbackContactDetailContentView), ViewName = "CallbackContactDetailContentView", DynamicOnly = true, ActivateView = true, CreateNewRegionManager = true }
                }
            );


            // post-call activity specific callback information
            viewManager.AddViewsToRegion("ContactDetailCallbackInformationRegion",
                new System.Collections.Generic.List<ViewActivator>()
                {
					// post-call activity callback information
                    new ViewActivator() { ViewType = typeof(IGenericDataView), ActivateView = true, ViewName = "ContactDetailCallbackInformationView", CreateNewRegionManager = true }
                }
            );
        }

	    #region Register Commands
        /// <summary>
        /// Registers the navigation commands.
        /// </summary>
        private void RegisterCommands()
        {
            // Each chain name is linked to a list of CommandActivator entries in list order.
            // Decline holds DeclineCallback followed by Close, and Workflow holds
            // RescheduleCallback followed by MarkProcessedCallback; the other chains hold a single
            // command.
            log.Debug("RegisterCommands()");
            // interaction command
            ICommandManager commandManager = container.Resolve<ICommandManager>();

            // Press the 'accept' action button.
            commandManager.AddCommandToChainOfCommand("InteractionCallbackAccept",
                new System.Collections.Generic.List<CommandActivator>()
                {
                    new CommandActivator() { CommandType = typeof(InteractionOpenMediaAcceptCommand), Name = "AcceptCallback" },
                }
            );
		            
            // Press the 'decline' action button.
            commandManager.AddCommandToChainOfCommand("InteractionCallbackDecline",
                new System.Collections.Generic.List<CommandActivator>()
                {
                    new CommandActivator() { CommandType = typeof(InteractionOpenMediaDeclineCommand), Name = "DeclineCallback" },
                    new CommandActivator() { CommandType = typeof(InteractionOpenMediaCloseCommand), Name = "Close" },
                }
            );	
            // Press the 'active' customer session action button. Note that you can employ the same command for the
            // 'auxiliary' and 'lost' customer session button.
            commandManager.AddCommandToChainOfCommand("InteractionCallbackActiveCustomerSession",
                new System.Collections.Generic.List<CommandActivator>()
                {
                    new CommandActivator() { CommandType = typeof(ActiveCustomerSessionInteractionCallbackCommand), Name = "ActiveCustomerSessionCallback" },
                }
            );
			
            // Press the 'inactive' customer session action button. 
            commandManager.AddCommandToChainOfCommand("InteractionCallbackCompleteCustomerSession",
                new System.Collections.Generic.List<CommandActivator>()
                {
                    new CommandActivator() { CommandType = typeof(CompleteCustomerSessionInteractionCallbackCommand), Name = "CompleteCustomerSessionCallback" },
                }
            );

            // Determines whether it is possible to close the interaction.
            commandManager.AddCommandToChainOfCommand("InteractionCallbackIsPossibleToClose",
                new System.Collections.Generic.List<CommandActivator>()
                {
                    new CommandActivator() { CommandType = typeof(PossibleToCloseCallbackCommand), Name = "IsPossibleToClose" },
                }
            );

            // perform Reschedule
            commandManager.AddCommandToChainOfCommand("InteractionCallbackWorkflow",
                new System.Collections.Generic.List<CommandActivator>()
                {
                    new CommandActivator() { CommandType = typeof(RescheduleInteractionCallbackCommand), Name = "RescheduleCallback" },
                    new CommandActivator() { CommandType = typeof(MarkProcessedInteractionCallbackCommand), Name = "MarkProcessedCallback" },
                }
            );

            // Park the parent interaction
            commandManager.AddCommandToChainOfCommand("InteractionCallbackParkParent",
                new System.Collections.Generic.List<CommandActivator>()
                {
                    new CommandActivator() { CommandType = typeof(ParkParentInteractionCallbackCommand), Name = "ParkCallback" }
                }
            );

            // The voice transfer chains are changed only if they are already registered when this
            // runs. If a chain name is missing, its ContainsKey check skips it silently.
            int indexCommand;
            // Press the 'transfer' action button (complete transfer).
            if (commandManager.CommandsByName.ContainsKey("InteractionVoiceCompleteTransfer"))
            {
                indexCommand = 0;
                // Inserting at index 0 puts ParkCallback ahead of every command already in the
                // complete-transfer chain, so the parent callback is parked before that chain's
                // transfer commands in list order.
                commandManager.CommandsByName["InteractionVoiceCompleteTransfer"].Insert(indexCommand++,
                    new CommandActivator { CommandType = typeof(ParkParentInteractionCallbackCommand), Name = "ParkCallback" });
            }
            // Press the 'transfer' action button (single step transfer).
            if (commandManager.CommandsByName.ContainsKey("InteractionVoiceSingleStepTransfer"))
            {
                indexCommand = 0;
                // The same ParkCallback insertion at the head, this time for the single-step
                // transfer chain.
                commandManager.CommandsByName["InteractionVoiceSingleStepTransfer"].Insert(indexCommand++,
                    new CommandActivator { CommandType = typeof(ParkParentInteractionCallbackCommand), Name = "ParkCallback" });
            }
            // Pull the parent interaction
            commandManager.AddCommandToChainOfCommand("InteractionCallbackPullParent",
                new System.Collections.Generic.List<CommandActivator>()
                {
                    new CommandActivator() { CommandType = typeof(PullParentInteractionCallbackCommand), Name = "PullCallback" }
                }
            );

            // Register keyboard shortcut
            IKeyboardManager keyboardManager = container.Resolve<IKeyboardManager>();
            // The gesture comes from the CallbackOptions.Default getter, which reads the config
            // when called, so the binding uses the value present at registration. The last
            // argument is the same key string as
            // CallbackOptions.ShortcutInteractionCallbackCallContactKey.
            keyboardManager.RegisterInputBinding(InteractionCallbackToolbarView.CallContactRoutedCommand, CallbackOptions.Default.ShortcutInteractionCallbackCallContact, KeyBindingSource.Keyboard, "keyboard.shortcut.interaction.webcallback.call-contact");
            // Same pattern for mark-done; the key string matches
            // CallbackOptions.ShortcutInteractionCallbackMarkDoneKey.
            keyboardManager.RegisterInputBinding(InteractionCallbackToolbarView.MarkDoneRoutedCommand, CallbackOptions.Default.ShortcutInteractionCallbackMarkDone, KeyBindingSource.Keyboard, "keyboard.shortcut.interaction.webcallback.mark-done");
        }
        #endregion

		/// <summary>
		/// Set once in the constructor; every registration and resolve in this class goes through
		/// this container.
		/// </summary>
		private readonly IUnityContainer container;
		/// <summary>
		/// This is the child logger, not the logger passed to the constructor.
		/// </summary>
		private readonly ILogger log;
    }
}
