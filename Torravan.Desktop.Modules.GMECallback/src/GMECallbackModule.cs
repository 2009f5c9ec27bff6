/*
 * Wires the callback feature into the desktop shell at startup. The constructor stores the Unity
 * container, makes a child logger and builds the shared GMECallbackOptions.Default from the
 * configuration manager. Initialize then runs three steps in a fixed order. First it maps
 * interfaces to implementations in the container. Next it attaches view activators to named UI
 * regions through IViewManager. Last it splices callback commands into existing and new command
 * chains through ICommandManager; any failure in these steps is logged as fatal and rethrown.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Contacts.ContactDetail;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.GMECallback.CrossData.TeamCommunicator;
using Torravan.Desktop.Modules.GMECallback.Model.CallbackType;
using Torravan.Desktop.Modules.GMECallback.Model.DisplayFormat;
using Torravan.Desktop.Modules.GMECallback.Model.Interactions;
using Torravan.Desktop.Modules.GMECallback.Windows;
using Torravan.Desktop.Modules.GMECallback.Windows.ContactHistory;
using Torravan.Desktop.Modules.GMECallback.Windows.Interactions;
using Torravan.Desktop.Modules.GMECallback.Windows.Interactions.CallbackDisposition;
using Torravan.Desktop.Modules.GMECallback.Windows.Interactions.CallbackInformation;
using Torravan.Desktop.Modules.GMECallback.Windows.Interactions.CallbackReschedule;
using Torravan.Desktop.Modules.GMECallback.Windows.NewCallback;
using Torravan.Desktop.Modules.GMECallback.Windows.NewCallbackContainer;
using Torravan.Desktop.Modules.GMECallback.Windows.Toaster;
using Torravan.Desktop.Modules.Windows.CrossData.TeamCommunicator;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.GMECallback
{
    /// <summary>
    /// Implements IModule; it keeps no state beyond the container and the child logger, and the
    /// injected configuration manager is used only once, in the constructor.
    /// </summary>
    class GMECallbackModule : IModule
    {
        /// <summary>
        /// Every registration below goes into this container, and both managers used later
        /// (IViewManager and ICommandManager) are resolved from it.
        /// </summary>
        private readonly IUnityContainer container;
        private readonly ILogger log;

        /// <summary>
        /// The constructor only stores dependencies and builds the options; nothing is registered
        /// until Initialize is called.
        /// </summary>
        public GMECallbackModule(IUnityContainer container, ILogger log, IConfigManager configManager)
        {
            this.container = container;
            // Only the child logger is kept; the parent logger passed in is not stored.
            this.log = log.CreateChildLogger("GMECallbackModule");

            this.log.Debug("GMECallbackModule()");

            // Sets the static GMECallbackOptions.Default at construction, before Initialize runs,
            // so anything created during initialization can already read it; constructing another
            // module instance would replace Default with one bound to that instance's
            // configuration manager.
            GMECallbackOptions.CreateInstance(configManager);
        }

        /// <summary>
        /// Must run once, after construction; calling it again would repeat the same registrations
        /// and insert the same commands and views a second time.
        /// </summary>
        public void Initialize()
        {
            log.Debug("[.GMECallback.] Initialize()");

            // The steps run in this order so the interface mappings exist before the region
            // activators and command chains name those types; an exception in one step skips the
            // steps after it.
            try
            {
                RegisterViewsAndServices();
                RegisterViewsWithRegions();
                RegisterCommands();
            }
            catch (System.Exception e)
            {
                // The whole exception text, stack trace included, goes to the log, and the bare
                // throw rethrows the same exception with its original stack, so the caller still
                // sees the failure.
                log.FatalError("Error during the module initialization: " + e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Registrations without a lifetime manager are transient in Unity, so each Resolve builds
        /// a new object; those given ContainerControlledLifetimeManager yield one shared instance
        /// per container. Unlike the other two steps this method is protected.
        /// </summary>
        protected void RegisterViewsAndServices()
        {
            log.Debug("[.GMECallback.] RegisterViewsAndServices()");

            // Services registration
            container.RegisterType<IIWGMECallbackService, IWGMECallbackService>(new ContainerControlledLifetimeManager());

            // Models registration
            container.RegisterType<IFormattedInteractionGMECallbackPreview, FormattedInteractionGMECallbackPreview>();
            container.RegisterType<IInteractionGMECallbackPreview, InteractionGMECallbackPreview>();
            // A named registration lets several implementations of one extension interface coexist
            // in the container, and Unity's ResolveAll returns every named mapping, so this
            // preview extension can be found alongside other implementations; the lifetime manager
            // keeps one shared extension object.
            container.RegisterType<IInteractionManagerInteractionExtension, InteractionManagerInteractionGMECallbackPreviewExtension>("InteractionManagerInteractionGMECallbackPreviewExtension",
                                                                                                                                       new ContainerControlledLifetimeManager());
            // First of two IInteractionControlExtension mappings in this method; the names differ,
            // so both stay registered instead of the later one replacing this one.
            container.RegisterType<IInteractionControlExtension, InteractionGMECallbackPreviewControlExtension>("InteractionGMECallbackPreview",
                                                                                                                 new ContainerControlledLifetimeManager());
            // The type manager is a container singleton, so every consumer shares one instance and
            // whatever it holds; the response and type models registered after it are transient,
            // one new object per resolve.
            container.RegisterType<IGMECallbackTypeManager, GMECallbackTypeManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IGMECallbackTypeResponse, GMECallbackTypeResponse>();
            container.RegisterType<IGMECallbackType, GMECallbackType>();

            // interaction View registration
            container.RegisterType<IToasterGMECallbackPreviewContentView, ToasterGMECallbackPreviewContentView>();
            // Each view interface is paired with a view-model interface, and all of these pairs
            // are transient, so each resolve gets fresh objects.
            container.RegisterType<IToasterGMECallbackPreviewContentViewModel, ToasterGMECallbackPreviewContentViewModel>();
            container.RegisterType<IInteractionGMECallbackInformationView, InteractionGMECallbackInformationView>();
            container.RegisterType<IInteractionGMECallbackInformationViewModel, InteractionGMECallbackInformationViewModel>();
            container.RegisterType<IInteractionGMECallbackRescheduleToolbarView, InteractionGMECallbackRescheduleToolbarView>();
            container.RegisterType<IInteractionGMECallbackRescheduleToolbarViewModel, InteractionGMECallbackRescheduleToolbarViewModel>();
            // Same interface as the preview control extension but registered under a different
            // name; reusing an existing name would replace that mapping instead of adding a new
            // one.
            container.RegisterType<IInteractionControlExtension, GMECallbackControlExtension>("GMECallbackControlControl",
                                                                                              new ContainerControlledLifetimeManager());
            // Extends the team communicator's contact objects through an interface from the shared
            // Windows module, named and shared like the other extensions here.
            container.RegisterType<ITeamCommunicatorContactObjectExtension, TeamComContactObjectExtensionGMECallback>("TeamComContactObjectExtensionGMECallback", new ContainerControlledLifetimeManager());
            container.RegisterType<INewCallbackContainerView, NewCallbackContainerView>();
            container.RegisterType<INewCallbackContainerViewModel, NewCallbackContainerViewModel>();
            // INewCallbackView is transient and is attached later to two regions under two view
            // names, so each region can get its own instance.
            container.RegisterType<INewCallbackView, NewCallbackView>();
            container.RegisterType<INewCallbackViewModel, NewCallbackViewModel>();
            container.RegisterType<IGMECallbackDispositionView, GMECallbackDispositionView>();
            container.RegisterType<IGMECallbackDispositionViewModel, GMECallbackDispositionViewModel>();
            // The contact-detail extension is again named and a container singleton, while its
            // content view and view model below are transient.
            container.RegisterType<IContactDetailControlExtension, GMECallbackContactDetailControlExtension>("GMECallbackContactDetailControlExtension", new ContainerControlledLifetimeManager());
            container.RegisterType<IGMECallbackContactDetailContentView, GMECallbackContactDetailContentView>();
            container.RegisterType<IGMECallbackContactDetailContentViewModel, GMECallbackContactDetailContentViewModel>();
        }

        /// <summary>
        /// Attaches activators to regions by name through IViewManager. Each ViewActivator names
        /// the view interface to resolve from the container and the name the view takes in that
        /// region. It also sets flags such as ActivateView, DynamicOnly and CreateNewRegionManager,
        /// whose handling belongs to the view manager. AddViewsToRegion is used for every region
        /// but one, whose existing list is edited in place.
        /// </summary>
        private void RegisterViewsWithRegions()
        {
            log.Debug("[.GMECallback.] RegisterViewsWithRegions()");

            // Register ToasterGMECallbackPreviewContentView in Toaster Region
            IViewManager viewManager = container.Resolve<IViewManager>();
            // The toaster content view is marked DynamicOnly, as are the new-callback container
            // and the contact-detail content views; the other activators leave that flag unset.
            viewManager.AddViewsToRegion("ToasterContentRegion",
                                         new List<ViewActivator>
                                             {
                                                 new ViewActivator
                                                     {
                                                         ViewType = typeof (IToasterGMECallbackPreviewContentView),
                                                         ViewName = "ToasterGMECallbackPreviewContentView",
                                                         ActivateView = true,
                                                         DynamicOnly = true
                                                     }
                                             });
            // The reschedule toolbar view goes into the bundle's custom button region and is
            // activated there.
            viewManager.AddViewsToRegion("BundleCustomButtonRegion", new List<ViewActivator>
                                                                         {
                                                                             new ViewActivator
                                                                                 {
                                                                                     ViewType = typeof(IInteractionGMECallbackRescheduleToolbarView),
                                                                                     ViewName = "InteractionGMECallbackRescheduleToolbarView",
                                                                                     ActivateView = true
                                                                                 }
                                                                         });
            viewManager.AddViewsToRegion("RescheduleCallbackViewRegion", new List<ViewActivator>
                                                                                                {
                                                                                                    new ViewActivator
                                                                                                        {
                                                                                                            // The same INewCallbackView type also fills
                                                                                                            // NewCallbackViewRegion further down; only the view
                                                                                                            // name differs, so code that looks the view up by
                                                                                                            // name must use RescheduleCallbackView in this
                                                                                                            // region.
                                                                                                            ViewType = typeof(INewCallbackView),
                                                                                                            ViewName = "RescheduleCallbackView",
                                                                                                            ActivateView = true
                                                                                                        }
                                                                                                });
            viewManager.AddViewsToRegion("RootContainerNewCallbackViewRegion",
                                         new List<ViewActivator>
                                             {
                                                 new ViewActivator
                                                     {
                                                         // The new-callback container asks for its own region
                                                         // manager; the other activators that set
                                                         // CreateNewRegionManager are the two
                                                         // IGenericDataView entries and the contact-detail
                                                         // content view.
                                                         ViewType = typeof (INewCallbackContainerView),
                                                         ActivateView = true,
                                                         ViewName = "NewCallbackContainerView",
                                                         CreateNewRegionManager = true,
                                                         DynamicOnly = true
                                                     }
                                             });
            viewManager.AddViewsToRegion("NewCallbackViewRegion", new List<ViewActivator>
                                                                                         {
                                                                                             new ViewActivator
                                                                                                 {
                                                                                                     ViewType = typeof(INewCallbackView),
                                                                                                     ViewName = "NewCallbackView",
                                                                                                     ActivateView = true
                                                                                                 }
                                                                                         });
            viewManager.AddViewsToRegion("NewCallbackErrorRegion", new List<ViewActivator>
                                                                                          {
                                                                                              new ViewActivator
                                                                                                  {
                                                                                                      // Reuses the last-alert error view interface from
                                                                                                      // the shared Windows module for the new-callback
                                                                                                      // error region, under a view name of its own.
                                                                                                      ViewType = typeof(ILastAlertErrorView),
                                                                                                      ViewName = "NewCallbackErrorView",
                                                                                                      ActivateView = true
                                                                                                  }
                                                                                          });
            viewManager.AddViewsToRegion("CustomInfoOnInteractionsBundleRegion",
                                         new List<ViewActivator>
                                             {
                                                 new ViewActivator
                                                     {
                                                         ViewType = typeof (IInteractionGMECallbackInformationView),
                                                         ActivateView = true,
                                                         ViewName = "InteractionGMECallbackInformationView"
                                                     }
                                             });
            viewManager.AddViewsToRegion("GMECallbackInformationRegion",
                                          new List<ViewActivator>
                                              {
                                                  new ViewActivator
                                                 {
                                                     // IGenericDataView is registered here and again for
                                                     // the contact-detail information region under
                                                     // another name; the activator carries only the type
                                                     // and name, not what data the view shows.
                                                     ViewType = typeof(IGenericDataView),
                                                     ActivateView = true,
                                                     ViewName = "GMECallbackInformationView",
                                                     CreateNewRegionManager = true
                                                 }
                                             });
            log.Debug("[.GMECallback.Dispo.CallResult.] ... Insert Views GMECallbackDispositionView to Region InteractionDetailsDispositionsRegion");
            // This region's existing activator list is edited directly: Insert at index 0 puts the
            // disposition view ahead of the entries already there. ViewsByRegionName is indexed
            // without a ContainsKey check, so the region must already be in that map when this
            // runs. Both ActivateView and CreateNewRegionManager are false.
            viewManager.ViewsByRegionName["InteractionDetailsDispositionsRegion"].Insert(0, new ViewActivator
                                                                                                                                   {
                                                                                                                                       ActivateView = false,
                                                                                                                                       ViewName = "GMECallbackDispositionView",
                                                                                                                                       ViewType = typeof(IGMECallbackDispositionView),
                                                                                                                                       CreateNewRegionManager = false,
                                                                                                                                   });
            // The contact-detail content view sets DynamicOnly, ActivateView and
            // CreateNewRegionManager together, the only activator here to combine all three.
            viewManager.AddViewsToRegion("ContactDetailRegion", new List<ViewActivator>
                                                                                                  {
                                                                                                      new ViewActivator()
                                                                                                          {
                                                                                                              ViewType = typeof(IGMECallbackContactDetailContentView),
                                                                                                              ViewName = "GMECallbackContactDetailContentView",
                                                                                                              DynamicOnly = true,
                                                                                                              ActivateView = true,
                                                                                                              CreateNewRegionManager = true
                                                                                                          },
                                                                                                  });
            // A separate region name from GMECallbackInformationRegion, so the same generic view
            // type can appear both in an interaction and in contact detail under different view
            // names.
            viewManager.AddViewsToRegion("ContactDetailGMECallbackInformationRegion",
                                         new List<ViewActivator>
                                             {
                                                 new ViewActivator
                                                     {
                                                         ViewType = typeof(IGenericDataView),
                                                         ActivateView = true,
                                                         ViewName = "ContactDetailGMECallbackInformationView",
                                                         CreateNewRegionManager = true
                                                     }
                                             });
        }

        /// <summary>
        /// Adds callback commands to the chains kept by ICommandManager. Chains owned by other
        /// modules are touched only if CommandsByName already contains them; when one is missing,
        /// its callback steps are left out. The three chains at the end go to
        /// AddCommandToChainOfCommand with no such check. Each CommandActivator gives a command
        /// type and the name it has in the chain.
        /// </summary>
        private void RegisterCommands()
        {
            log.Debug("[.GMECallback.] RegisterCommands()");

            ICommandManager commandManager = container.Resolve<ICommandManager>();
            if (commandManager.CommandsByName.ContainsKey("MediaVoiceLogOn"))
            {
                // Placed relative to the existing LogOn entry of MediaVoiceLogOn through the
                // manager's after-insert helper, instead of by index.
                commandManager.InsertCommandToChainOfCommandAfter("MediaVoiceLogOn", "LogOn",
                                                                  new List<CommandActivator>
                                                                      {
                                                                          new CommandActivator()
                                                                              {
                                                                                  CommandType = typeof(GMECallbackAfterVoiceLogOnCommand),
                                                                                  Name = "GMECallbackAfterVoiceLogOn"
                                                                              }
                                                                      });
            }
            if (commandManager.CommandsByName.ContainsKey("MediaVoiceLogOff"))
            {
                // Insert at index 0 puts the callback log-off step first in MediaVoiceLogOff,
                // ahead of every command already in that chain.
                commandManager.CommandsByName["MediaVoiceLogOff"].Insert(0, new CommandActivator()
                    {
                        CommandType = typeof(GMECallbackAfterVoiceLogOffCommand),
                        Name = "GMECallbackAfterVoiceLogOff"
                    });
            }

            if (commandManager.CommandsByName.ContainsKey("InteractionVoiceClose"))
            {
                // The post-increment puts RescheduleGMECallback at index 0 and
                // SetGMECallbackDisposition at index 1, so both land ahead of every existing entry
                // in this order; for example, an existing chain [A, B] becomes
                // [RescheduleGMECallback, SetGMECallbackDisposition, A, B].
                int insertIndex = 0;
                commandManager.CommandsByName["InteractionVoiceClose"].Insert(insertIndex++, new CommandActivator()
                                                                                        {
                                                                                            CommandType = typeof(RescheduleGMECallbackInteractionCommand),
                                                                                            Name =
                                                                                                "RescheduleGMECallback"
                                                                                        });
                commandManager.CommandsByName["InteractionVoiceClose"].Insert(insertIndex++, new CommandActivator()
                                                                                        {
                                                                                            CommandType =
                                                                                                typeof(
                                                                                                    SetGMECallbackDispositionCommand),
                                                                                            Name =
                                                                                                "SetGMECallbackDisposition"
                                                                                        });
            }
            if (commandManager.CommandsByName.ContainsKey("InteractionVoiceIfPossibleCloseInteraction"))
            {
                // The same two commands, in the same order, are anchored on this chain's Close
                // entry through the manager's before-insert helper rather than a fixed index.
                commandManager.InsertCommandToChainOfCommandBefore("InteractionVoiceIfPossibleCloseInteraction", "Close",
                                                                  new List<CommandActivator>
                                                                      {
                                                                          new CommandActivator
                                                                              {
                                                                                  CommandType = typeof(RescheduleGMECallbackInteractionCommand),
                                                                                  Name = "RescheduleGMECallback"
                                                                              },
                                                                          new CommandActivator
                                                                              {
                                                                                  CommandType = typeof(SetGMECallbackDispositionCommand),
                                                                                  Name = "SetGMECallbackDisposition"
                                                                              }
                                                                      });
            }
            if (commandManager.CommandsByName.ContainsKey("InteractionVoiceBeforeClose"))
            {
                // Same index pattern as InteractionVoiceClose: the two callback steps become the
                // first two entries here. The reschedule and disposition pair is therefore added
                // to three different close-related chains.
                int insertIndex = 0;
                commandManager.CommandsByName["InteractionVoiceBeforeClose"].Insert(insertIndex++, new CommandActivator()
                {
                    CommandType = typeof(RescheduleGMECallbackInteractionCommand),
                    Name = "RescheduleGMECallback"
                });
                commandManager.CommandsByName["InteractionVoiceBeforeClose"].Insert(insertIndex++, new CommandActivator()
                {
                    CommandType = typeof(SetGMECallbackDispositionCommand),
                    Name = "SetGMECallbackDisposition"
                });
            }
            // AddNewCallback and InteractionAddNewCallback each get one command that opens the
            // reschedule dialog, one plain and one interaction-bound, while ScheduleNewGMECallback
            // gets the scheduling command; each new chain holds a single activator.
            commandManager.AddCommandToChainOfCommand("AddNewCallback", new List<CommandActivator>
                                                                            {
                                                                                new CommandActivator
                                                                                    {
                                                                                        CommandType = typeof(OpenRescheduleDialogToAddNewCallbackCommand),
                                                                                        Name = "OpenRescheduleDialogToAddNewCallback"
                                                                                    }
                                                                            });
            commandManager.AddCommandToChainOfCommand("ScheduleNewGMECallback", new List<CommandActivator>
                                                                            {
                                                                                new CommandActivator
                                                                                    {
                                                                                        CommandType = typeof(ScheduleGMECallbackCommand),
                                                                                        Name = "ScheduleGMECallback"
                                                                                    }
                                                                            });
            commandManager.AddCommandToChainOfCommand("InteractionAddNewCallback", new List<CommandActivator>
                                                                                       {
                                                                                           new CommandActivator
                                                                                               {
                                                                                                   CommandType = typeof(InteractionOpenRescheduleDialogToAddNewCallbackCommand),
                                                                                                   Name = "InteractionOpenRescheduleDialogToAddNewCallback"
                                                                                               }
                                                                                       });
        }
    }
}
