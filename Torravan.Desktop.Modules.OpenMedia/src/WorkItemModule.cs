/*
 * Wires work item support into the desktop when the module starts. Initialize registers the work
 * item types, views, view models and extensions in the Unity container. It then resolves the
 * routing-based work item singleton, places views into named regions, and finally registers the
 * command chains and keyboard shortcuts. The order matters because later steps use what
 * RegisterViewsAndServices maps: the singleton resolve needs its mapping, and the view activators
 * name interfaces registered there. Any failure is logged as fatal and rethrown.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.Inputs;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.WorkItem;
using Torravan.Desktop.Modules.OpenMedia.Model.RoutingBase;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.WorkItem.InteractionWorkItemMouseOverDetailView;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.WorkItem.InteractionWorkItemToolbarView;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.WorkItem.InteractionWorkItemView;
using Torravan.Desktop.Modules.OpenMedia.Windows.Toaster;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Toaster;
using Microsoft.Practices.Unity;

using Torravan.Desktop.Modules.OpenMedia.DisplayFormat;
using Torravan.Desktop.Modules.OpenMedia.Model.Commands.WorkItem;

namespace Torravan.Desktop.Modules.OpenMedia
{
    /// <summary>
    /// Module entry point holding the container every registration step writes to.
    /// </summary>
    class WorkItemModule : IModule
    {
        /// <summary>
        /// Shared by the three registration steps and by the singleton resolve in Initialize.
        /// </summary>
        private IUnityContainer container;
        private Torravan.Platform.Commons.Logging.ILogger log;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="container"></param>
		/// <param name="log"></param>
        /// <param name="configManager"></param>
        public WorkItemModule(IUnityContainer container, Torravan.Platform.Commons.Logging.ILogger log, IConfigManager configManager)
        {
            this.container = container;
            this.log = log.CreateChildLogger("WorkItemModule");
            // The constructor only logs, and all registration waits for Initialize.
            this.log.Debug("WorkItemModule()");           
        }

        public void Initialize()
        {
            log.Debug("Initialize()");
            try
            {
                // Must run first, because the resolve that follows needs the
                // IRoutingBasedInteractionWorkItem mapping made here.
                RegisterViewsAndServices();

                // instantiate the routing based work item object
                container.Resolve<IRoutingBasedInteractionWorkItem>();
                
                // Views go into regions only after their view interfaces are mapped, so the
                // activators can later resolve them.
                RegisterViewsWithRegions();
                RegisterCommands();
            }
            catch (Exception error)
            {
                // The full exception text is logged before rethrowing, so the cause stays in the
                // log even if the host reports the failure differently.
                log.FatalError("Error during the module initialization: " + error.ToString());
                // A bare throw keeps the original stack trace and stops the module from looking
                // started.
                throw;
            }
        }

        protected void RegisterViewsAndServices()
        {
            log.Debug("RegisterViewsAndServices()");

            // A named registration lets several mappings of the same interface coexist, and
            // Unity's ResolveAll returns only named ones. ContainerControlledLifetimeManager keeps
            // one instance per container under this name.
            container.RegisterType<IInteractionManagerInteractionOpenMediaExtension, InteractionManagerInteractionOpenMediaExtensionWorkitem>("InteractionWorkitem", new ContainerControlledLifetimeManager());

            container.RegisterType<IInteractionControlExtension, InteractionWorkItemControlExtension>("InteractionWorkItem", new ContainerControlledLifetimeManager());

            // The empty injection list leaves Unity's default transient lifetime, so each resolve
            // builds a new work item. The same holds for the formatted work item, toolbar and view
            // pairs below.
            container.RegisterType<IInteractionWorkItem, InteractionWorkItem>(new InjectionMember[] { });
            container.RegisterType<IFormattedInteractionWorkItem, FormattedInteractionWorkItem>(new InjectionMember[] { });



            container.RegisterType<IInteractionWorkItemToolbarView, InteractionWorkItemToolbarView>(new InjectionMember[] { });
            container.RegisterType<IInteractionWorkItemToolbarViewModel, InteractionWorkItemToolbarViewModel>(new InjectionMember[] { });

            container.RegisterType<IWorkItemView, WorkItemView>(new InjectionMember[] { });
            container.RegisterType<IWorkItemViewModel, WorkItemViewModel>(new InjectionMember[] { });

            // This is a singleton, so the resolve in Initialize creates the one instance that
            // every later resolve shares.
            container.RegisterType<IRoutingBasedInteractionWorkItem, RoutingBasedInteractionWorkItem>(new ContainerControlledLifetimeManager());

            // This is a named singleton, like the other extensions here, so it sits beside the
            // other media's toaster controller extensions.
            container.RegisterType<IToasterControllerInteractionExtension, ToasterControllerInteractionWorkItemExtension>("ToasterControllerInteractionWorkItemExtension", new ContainerControlledLifetimeManager());

            container.RegisterType<IWorkItemToasterExtension, WorkItemToasterExtensionWorkItem>("InteractionWorkItem", new ContainerControlledLifetimeManager());

            // No lifetime manager is given, so this is transient, like the other view and view
            // model pairs.
            container.RegisterType<IWorkItemMouseOverDetailViewModel, WorkItemMouseOverDetailViewModel>();
            container.RegisterType<IWorkItemMouseOverDetailView, WorkItemMouseOverDetailView>();

        }

        private void RegisterViewsWithRegions()
        {
            log.Debug("RegisterViewsWithRegions()");
            // register toolbar and work item view
            var viewManager = container.Resolve<IViewManager>();

            // Insert at index 0 puts the work item toolbar ahead of any views already listed for
            // this region, instead of appending it.
            viewManager.ViewsByRegionName["BundleToolbarContainerRegion"].Insert(0, new ViewActivator() { ViewType = typeof(IInteractionWorkItemToolbarView), ActivateView = true, ViewName = "InteractionWorkItemToolbarView", DynamicOnly = true, CreateNewRegionManager = true });
            viewManager.AddViewsToRegion("InteractionsBundleRegion", new List<ViewActivator>() { new ViewActivator() { ViewType = typeof(IWorkItemView), ActivateView = true, ViewName = "WorkItemView", DynamicOnly = true, CreateNewRegionManager = true } });
            // The list is empty, so no view is added to this region here.
            viewManager.AddViewsToRegion("CustomWorkItemToolBarRegion", new List<ViewActivator>() {  });

            // register preview interaction WorkItem
            viewManager.AddViewsToRegion("InteractionToolTipCaseDetailRegion", new List<ViewActivator>() { new ViewActivator() { ViewType = typeof(IWorkItemMouseOverDetailView), ActivateView = true, ViewName = "InteractionWorkItemMouseOverDetailView", DynamicOnly = true, CreateNewRegionManager = true } });
        }

        /// <summary>
        /// Each chain name maps to an ordered list of named command types, which the command
        /// manager looks up by that name.
        /// </summary>
        private void RegisterCommands()
        {
            log.Debug("RegisterCommands()");

            var commandManager = container.Resolve<ICommandManager>();

            // Commands for Buttons and Menu Items
            commandManager.AddCommandToChainOfCommand("InteractionWorkItemAccept", new List<CommandActivator>() { new CommandActivator() { CommandType = typeof(InteractionOpenMediaAcceptCommand), Name = "Accept" } });
            // Declining is followed by Close in the same chain, so a declined work item is also
            // closed.
            commandManager.AddCommandToChainOfCommand("InteractionWorkItemDecline", new List<CommandActivator>() { new CommandActivator() { CommandType = typeof(InteractionOpenMediaDeclineCommand), Name = "Decline" }, new CommandActivator() { CommandType = typeof(InteractionOpenMediaCloseCommand), Name = "Close" } });
            // The destination check, data validation and attached data step come before the move
            // itself. The contact update comes last.
            commandManager.AddCommandToChainOfCommand("InteractionWorkItemMoveToWorkbin", new List<CommandActivator>() { new CommandActivator() { CommandType = typeof(IsWorkbinDestinationDefinedOpenMediaCommand), Name = "IsWorkbinDestinationDefined" }, new CommandActivator() { CommandType = typeof(ValidateEditableDataInteractionCommand), Name = "ValidateEditableDataInteraction" }, new CommandActivator() { CommandType = typeof(SetAttachedDadaInformationOpenMediaCommand), Name = "SetAttachedDadaInformation" }, new CommandActivator() { CommandType = typeof(InteractionOpenMediaMoveToWorkbinCommand), Name = "MoveToWorkbin" }, new CommandActivator() { CommandType = typeof(InteractionOpenMediaUpdateContactInformationCommand), Name = "UpdateContactInformation" } });
            // This chain only sets the workbin definition and checks that a destination exists; it
            // moves nothing.
            commandManager.AddCommandToChainOfCommand("InteractionWorkItemPossibleToMoveToWorkbin", new List<CommandActivator>() { new CommandActivator() { CommandType = typeof(SetWorkItemWorkbinDefinitionCommand), Name = "SetWorkbinDefinition" }, new CommandActivator() { CommandType = typeof(IsWorkbinDestinationDefinedOpenMediaCommand), Name = "IsWorkbinDestinationDefined" } });
            commandManager.AddCommandToChainOfCommand("InteractionWorkItemSearchAndMoveToWorkbin", new List<CommandActivator>() { new CommandActivator() { CommandType = typeof(InteractionWorkItemSearchAndMoveToWorkbinCommand), Name = "SearchAndMoveToWorkbin" } });

            // It fetches the interaction, checks for a missing disposition, asks for confirmation
            // and then marks done.
            commandManager.AddCommandToChainOfCommand("InteractionWorkitemMarkDoneById", new List<CommandActivator>() { new CommandActivator() { CommandType = typeof(GetEsdkInteractionCommand), Name = "GetEsdkInteraction" }, new CommandActivator() { CommandType = typeof(IsDispositionMissingCommand), Name = "IsDispositionMissing" }, new CommandActivator() { CommandType = typeof(ConfirmWorkitemCommand), Name = "ConfirmWorkitem" }, new CommandActivator() { CommandType = typeof(MarkDoneIdWorkitemCommand), Name = "MarkDoneIdWorkitem" } });

            commandManager.AddCommandToChainOfCommand("InteractionWorkitemWorkflowFromInteractionESDK", new List<CommandActivator>() { new CommandActivator() { CommandType = typeof(InteractionOpenMediaEskdWorkflowCommand), Name = "ESDKWorkflow" }});

            // The chain validates and then queues, as the move chain does before moving. It closes
            // the work item after requeueing it and updates the contact last.
            commandManager.AddCommandToChainOfCommand("InteractionWorkitemPutBackToOriginalSource", new List<CommandActivator>() { new CommandActivator() { CommandType = typeof(ValidateEditableDataInteractionCommand), Name = "ValidateEditableDataInteraction" }, new CommandActivator() { CommandType = typeof(InteractionOpenMediaPlaceInQueueCommand), Name = "PutBackWorkitem" }, new CommandActivator() { CommandType = typeof(InteractionOpenMediaCloseCommand), Name = "Close" }, new CommandActivator() { CommandType = typeof(InteractionOpenMediaUpdateContactInformationCommand), Name = "UpdateContactInformation" } });
 
            // Commands for shortcuts
            var keyboardManager = container.Resolve<IKeyboardManager>();
            // Binds a toolbar routed command to the key gesture read from OpenMediaOptions, under
            // the given string key. Only transfer, move to workbin and put back get shortcuts
            // here.
            keyboardManager.RegisterInputBinding(InteractionWorkItemToolbarView.TransferRoutedCommand, OpenMediaOptions.Default.ShortcutInteractionWorkItemTransfer, KeyBindingSource.Shortcuts, "keyboard.shortcut.interaction.workitem.transfer");
            keyboardManager.RegisterInputBinding(InteractionWorkItemToolbarView.MoveToWorkbinRoutedCommand, OpenMediaOptions.Default.ShortcutInteractionWorkItemMoveToWorkbin, KeyBindingSource.Shortcuts, "keyboard.shortcut.interaction.workitem.move-to-workbin");
            // The put-back shortcut drives the same routed command as the toolbar button.
            keyboardManager.RegisterInputBinding(InteractionWorkItemToolbarView.PutBackRoutedCommand, OpenMediaOptions.Default.ShortcutInteractionWorkItemPutBackToOriginQueue, KeyBindingSource.Shortcuts, "keyboard.shortcut.interaction.workitem.put-back-to-origin-queue");

        }
    }
}
