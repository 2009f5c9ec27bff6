/*
 * Wires the outbound campaign feature into the desktop host. It maps view, view model and service
 * interfaces in the Unity container, places views into named UI regions, and adds outbound
 * commands to existing and new command chains. The constructor creates the outbound options and
 * attaches a handler to the agent's LoggedIn event. Initialize then runs type registration, region
 * placement and command setup in that order, initializes the combined preview channel and
 * subscribes to LogoutPreEvent. On each login the campaign manager is reset and initialized and
 * the outbound service is initialized; on logout the preview channel and that service are
 * released, the logout subscription is removed and the LoggedIn handler is detached.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Alerts;
using Torravan.Desktop.Modules.Core.Model.Broadcast;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Outbound.Model;
using Torravan.Desktop.Modules.Outbound.Model.Interactions;
using Torravan.Desktop.Modules.Outbound.Windows.Campaign;
using Torravan.Desktop.Modules.Outbound.Windows.Campaign.Negociated;
using Torravan.Desktop.Modules.Outbound.Windows.OutboundDisposition;
using Torravan.Desktop.Modules.Outbound.Windows.OutboundRecord;
using Torravan.Desktop.Modules.Outbound.Windows.OutboundReschedule.Toolbar;
using Torravan.Desktop.Modules.Outbound.Windows.Toaster;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Outbound.Model.Campaign;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Collections;
using Torravan.Desktop.Infrastructure.Inputs;
using Torravan.Desktop.Modules.Outbound.Model.Agents;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;
using Torravan.Desktop.Modules.Outbound.Windows.Campaign.Toaster.Broadcast;
using Torravan.Desktop.Modules.Outbound.Model.Campaign.Broadcast;
using Torravan.Desktop.Modules.Windows.Views.Toaster;
using Torravan.Desktop.Modules.Windows.Views.Toaster.Broadcast;
using Torravan.Desktop.Modules.OpenMedia.Windows.Toaster;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;

namespace Torravan.Desktop.Modules.Outbound
{
    /// <summary>
    /// Module entry point for the outbound feature. The host constructs it with its dependencies
    /// injected and then calls Initialize. The module itself keeps only references and the logout
    /// subscription token. Everything it sets up lives in the shared container, the view manager
    /// and the command manager, and the login and logout handlers reach the same
    /// container-controlled singletons through the container.
    /// </summary>
    public class OutboundModule : IModule
    {
        /// <summary>
        /// Used both to register types during Initialize and to resolve singletons later in the
        /// login and logout handlers. Those handlers therefore depend on the registrations made in
        /// RegisterViewsAndServices having already run.
        /// </summary>
        private readonly IUnityContainer container;
        /// <summary>
        /// Injected view manager. Region placement resolves IViewManager from the container instead
        /// of reading this field.
        /// </summary>
        private readonly IViewManager viewManager;
        /// <summary>
        /// Holds the named command chains that RegisterCommands extends. Chains are looked up by
        /// name through its CommandsByName collection, and helper methods add to a chain or insert
        /// relative to a named command in it.
        /// </summary>
        private readonly ICommandManager commandManager;
        /// <summary>
        /// Child logger named OutboundModule, created from the injected logger in the constructor.
        /// The injected logger itself is not kept.
        /// </summary>
        private readonly ILogger log;
        /// <summary>
        /// Used only for LogoutPreEvent: once to subscribe in Initialize and once to unsubscribe in
        /// the logout handler.
        /// </summary>
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// May be null. Both attaching and detaching the LoggedIn handler check for null, so
        /// without an agent the module still initializes but gets no login-time setup.
        /// </summary>
        private readonly IAgent agent;
        /// <summary>
        /// Token returned by the LogoutPreEvent subscription in Initialize. The logout handler
        /// passes it to Unsubscribe so the handler stops receiving later publications of that
        /// event.
        /// </summary>
        private SubscriptionToken subscriptionTokenLogoutEvent;

        /// <summary>
        /// The constructor does work that must come before Initialize: it creates the outbound
        /// options from the config manager and attaches the login handler. The config manager is
        /// not stored; it is only passed on to OutboundOptions.
        /// </summary>
        public OutboundModule(IUnityContainer container, ILogger log,
            IViewManager viewManager,
            ICommandManager commandManager,
            IAgent agent,
            IEventAggregator eventAggregator,
            IConfigManager configManager)
        {
            this.container = container;
            this.viewManager = viewManager;
            this.commandManager = commandManager;
            this.eventAggregator = eventAggregator;
            this.agent = agent;
            this.log = log.CreateChildLogger("OutboundModule");

            this.log.Debug("OutboundModule()");

            // Initialize and the methods it calls read OutboundOptions.Default for the
            // combined-channel flag, the task permissions and the keyboard shortcuts. The options
            // are therefore created here, before any instance method can run.
            OutboundOptions.CreateInstance(configManager);

            // When there is no agent, no LoggedIn handler is attached. The campaign manager and
            // the outbound service are then never initialized by this module.
            if (agent != null)
            {
                agent.LoggedIn += agent_LoggedIn;
            }
        }

        /// <summary>
        /// Runs the setup steps in a fixed order. RegisterViewsAndServices must come first, because
        /// region placement names view interfaces it maps and the combined preview channel resolved
        /// afterwards is registered there. The logout subscription is made last.
        /// </summary>
        public void Initialize()
        {
            log.Debug("Initialize()"); 
            try
            {
                RegisterViewsAndServices();
                RegisterViewsWithRegions();
                RegisterCommands();
                // IOutboundPreviewCombinedChannel is registered as a container singleton. This
                // Initialize therefore acts on the same instance the logout handler later
                // releases. It is called whatever the value of
                // OutboundPushPreviewUseCombinedChannel.
                container.Resolve<IOutboundPreviewCombinedChannel>().Initialize();
                // ThreadOption.PublisherThread makes the handler run synchronously on the thread
                // that publishes LogoutPreEvent. Passing true for keepSubscriberReferenceAlive
                // makes the aggregator hold a strong reference, so garbage collection cannot drop
                // the subscription; LogoutEventHandler removes it explicitly with the stored
                // token.
                subscriptionTokenLogoutEvent = eventAggregator.GetEvent<LogoutPreEvent>().Subscribe(LogoutEventHandler, ThreadOption.PublisherThread, true);
            }
            catch (Exception error)
            {
                // Any failure is logged as fatal with the full exception text and then rethrown
                // with a bare throw, which keeps the original stack trace so the host sees that
                // the module failed. Registrations made before the failing step stay in place;
                // nothing is rolled back.
                log.FatalError("Error during the module initialization: " + error.ToString());
                throw;
            }
        }

        /// <summary>
        /// Maps interfaces to implementations in the container. Registrations with
        /// ContainerControlledLifetimeManager give one shared instance per container. Those without
        /// a lifetime manager give a new instance on every resolve, which is what most views and
        /// view models here use.
        /// </summary>
        protected void RegisterViewsAndServices()
        {
            // MyCampaigns Global Menu view
            log.Debug("RegisterViewsAndServices()");

            // Transient view: every campaigns list view the region system creates is a new object.
            container.RegisterType<IMyCampaignsView, MyCampaignsView>();
            // The view model is a singleton while IMyCampaignsView is transient, so every
            // campaigns view created shares one view model and its state. The menu views below are
            // singletons too.
            container.RegisterType<IMyCampaignsViewModel, MyCampaignsViewModel>(new ContainerControlledLifetimeManager());
            container.RegisterType<IMyCampaignsMenuView, MyCampaignsMenuView>(new ContainerControlledLifetimeManager());
            container.RegisterType<IGadgetMyCampaignsMenuView, GadgetMyCampaignsMenuView>(new ContainerControlledLifetimeManager());

            // CampaignManager is a singleton, so the Reset and Initialize calls in the login
            // handler act on the same object that any other resolve of ICampaignManager returns.
            container.RegisterType<ICampaignManager, CampaignManager>(new ContainerControlledLifetimeManager());
            // Resolving here builds the CampaignManager immediately, during registration, so its
            // own dependencies must already be resolvable at this point. The same instance is then
            // registered under the name CampaignManager for two more interfaces. The explicit
            // casts throw InvalidCastException if CampaignManager does not implement them. Named
            // registrations let several implementations of one interface coexist in the container.
            container.RegisterInstance<IRefineChannelExtension>("CampaignManager", (IRefineChannelExtension)container.Resolve<ICampaignManager>());
            // Same instance as the line above, now exposed as IUsedMediaInformation under the same
            // name. It is a different interface, so the two named registrations do not collide.
            container.RegisterInstance<IUsedMediaInformation>("CampaignManager", (IUsedMediaInformation)container.Resolve<ICampaignManager>());

            // Transient: each resolve of IBroadcastMessageCampaign builds a new message object.
            container.RegisterType<IBroadcastMessageCampaign, BroadcastMessageCampaign>();

            // The broadcast-manager and toaster-controller extensions are registered under names,
            // so they are added alongside other implementations of the same extension interfaces
            // instead of replacing them. Each named registration is a singleton.
            container.RegisterType<IBroadcastManagerMessageExtension, BroadcastManagerMessageCampaignExtension>("BroadcastManagerMessageCampaignExtension", new ContainerControlledLifetimeManager());
            container.RegisterType<IToasterControllerBroadcastExtension, ToasterControllerBroadcastMessageCampaignExtension>("ToasterControllerBroadcastMessageCampaignExtension", new ContainerControlledLifetimeManager());
            // Toaster content view and view model for campaign broadcast messages; both are
            // transient.
            container.RegisterType<IToasterBroadcastMessageCampaignContentView, ToasterBroadcastMessageCampaignContentView>();
            container.RegisterType<IToasterBroadcastMessageCampaignContentViewModel,
                                   ToasterBroadcastMessageCampaignContentViewModel>();

            // The NegociatedLogoutView types are transient. Each resolve for one of the two
            // tooltip placements of this view therefore gets its own instance.
            container.RegisterType<INegociatedLogoutView, NegociatedLogoutView>();
            container.RegisterType<INegociatedLogoutViewModel, NegociatedLogoutViewModel>();

            // InboundWithOutbound service
            container.RegisterType<IIWOutboundService, IWOutboundService>(new ContainerControlledLifetimeManager()); 

            // OutboundFields Manager
            container.RegisterType<IOutboundFields, OutboundFields>(new ContainerControlledLifetimeManager());

            //OutboundRecord
            container.RegisterType<IOutboundRecordView, OutboundRecordView>();
            // Record view and view model are transient. The record view is placed in the
            // interaction bundle info region in RegisterViewsWithRegions.
            container.RegisterType<IOutboundRecordViewModel, OutboundRecordViewModel>();

            // OutboundRecordDefinition
            container.RegisterType<Model.DisplayFormat.IFormattedInteractionPushPreview, Model.DisplayFormat.FormattedInteractionPushPreview>();
            // Push and pull preview display formats are separate transient types, so two resolves
            // never share a formatter.
            container.RegisterType<Model.DisplayFormat.IFormattedInteractionPullPreview, Model.DisplayFormat.FormattedInteractionPullPreview>();
            // dispatch

            container.RegisterType<IInteractionPullPreview, InteractionPullPreview>();
            // Interaction types for pull and push preview records. They are transient, so every
            // resolve gives a fresh interaction object.
            container.RegisterType<IInteractionPushPreview, InteractionPushPreview>();

            // Pull preview hooks into the interaction manager through
            // IInteractionManagerInteractionExtension. Push preview, registered two lines further
            // down, uses the open-media variant of that extension interface, so the two preview
            // modes plug into different extension points.
            container.RegisterType<IInteractionManagerInteractionExtension, Windows.OutboundRecord.InteractionManagerInteractionPullPreviewExtension>("InteractionManagerInteractionPullPreviewExtension", new ContainerControlledLifetimeManager());
            // Both control extensions share the IInteractionControlExtension interface. Their
            // distinct names, InteractionPullPreview and InteractionPushPreview, keep the push
            // registration from overwriting the pull one.
            container.RegisterType<Torravan.Desktop.Modules.Windows.Interactions.IInteractionControlExtension, Windows.OutboundRecord.InteractionPullPreviewControlExtension>("InteractionPullPreview", new ContainerControlledLifetimeManager());

            container.RegisterType<IInteractionManagerInteractionOpenMediaExtension, Windows.Interactions.PushPreview.InteractionManagerInteractionPushPreviewExtension>("InteractionManagerInteractionPushPreviewExtension", new ContainerControlledLifetimeManager());
            container.RegisterType<Torravan.Desktop.Modules.Windows.Interactions.IInteractionControlExtension, Windows.Interactions.PushPreview.InteractionPushPreviewControlExtension>("InteractionPushPreview", new ContainerControlledLifetimeManager());
            
            // The push preview toaster extension is a named singleton, like the other extension
            // registrations in this method.
            container.RegisterType<IToasterControllerInteractionExtension, Windows.Toaster.ToasterControllerInteractionPushPreviewExtension>("ToasterControllerInteractionPushPreviewExtension", new ContainerControlledLifetimeManager());
            // The name InteractionPushPreview is reused here, but for a different interface, so it
            // does not clash with the control extension registered under the same name.
            container.RegisterType<IWorkItemToasterExtension, Windows.Toaster.WorkItemToasterExtensionPushPreview>("InteractionPushPreview", new ContainerControlledLifetimeManager());

            //OutboundRecord
            container.RegisterType<Windows.Interactions.Toolbar.IInteractionPreviewToolbarView, Windows.Interactions.Toolbar.InteractionPreviewToolbarView>();
            // Toolbar view and view model for preview interactions. The view is inserted at
            // position 0 of BundleToolbarContainerRegion, with its own region manager.
            container.RegisterType<Windows.Interactions.Toolbar.IInteractionPreviewToolbarViewModel, Windows.Interactions.Toolbar.InteractionPreviewToolbarViewModel>();

            // When the combined channel option is off, a separate OutboundPreview open-media
            // definition is also registered as a named singleton. Whatever the option,
            // IOutboundPreviewCombinedChannel is registered just below and initialized in
            // Initialize.
            if (!OutboundOptions.Default.OutboundPushPreviewUseCombinedChannel)
            {
                container.RegisterType<Torravan.Desktop.Modules.OpenMedia.Model.Agents.IPredefinedMediaOpenMedia, OutboundPreviewChannelDefinition>("OutboundPreview", new ContainerControlledLifetimeManager());
            }

            // Must be registered before Initialize resolves it, which is why
            // RegisterViewsAndServices runs first.
            container.RegisterType<IOutboundPreviewCombinedChannel, OutboundPreviewCombinedChannel>(new ContainerControlledLifetimeManager());

            // disposition 
            container.RegisterType<IOutboundDispositionView, OutboundDispositionView>();
            // The disposition view types are always registered. The view is placed into a region
            // only when one of two outbound task permissions is granted.
            container.RegisterType<IOutboundDispositionViewModel, OutboundDispositionViewModel>();

            // DonePullPreviewButton
            container.RegisterType<Windows.Interactions.Toolbar.MarkDonePullPreview.IDonePullPreviewToolbarView, Windows.Interactions.Toolbar.MarkDonePullPreview.DonePullPreviewToolbarView>();
            // View and view model behind the pull preview mark-done button. Its routed commands
            // get keyboard bindings at the end of RegisterCommands.
            container.RegisterType<Windows.Interactions.Toolbar.MarkDonePullPreview.IDonePullPreviewToolbarViewModel, Windows.Interactions.Toolbar.MarkDonePullPreview.DonePullPreviewToolbarViewModel>();

            // Reschedule
            container.RegisterType<IRescheduleToolbarView, RescheduleToolbarView>();
            // Reschedule button view and view model, placed in BundleCustomButtonRegion after the
            // mark-done button.
            container.RegisterType<IRescheduleToolbarViewModel, RescheduleToolbarViewModel>();

            container.RegisterType<IToasterPullPreviewContentView, ToasterPullPreviewContentView>();
            // Toaster content for pull preview records; the view goes into ToasterContentRegion at
            // the end of RegisterViewsWithRegions.
            container.RegisterType<IToasterPullPreviewContentViewModel, ToasterPullPreviewContentViewModel>();

            // Add outbound number  
            container.RegisterType<Windows.Interactions.Toolbar.AddOutboundRecord.IAddOutboundRecordNumberContainerView, Windows.Interactions.Toolbar.AddOutboundRecord.AddOutboundRecordNumberContainerView>();
            // The add-number feature is a container view plus an inner view, each with its own
            // view model. The container goes into RootContainerAddOutboundRecordNumberViewRegion
            // and the inner view into AddOutboundRecordNumberViewRegion.
            container.RegisterType<Windows.Interactions.Toolbar.AddOutboundRecord.IAddOutboundRecordNumberContainerViewModel, Windows.Interactions.Toolbar.AddOutboundRecord.AddOutboundRecordNumberContainerViewModel>();
            container.RegisterType<Windows.Interactions.Toolbar.AddOutboundRecord.IAddOutboundRecordNumberView, Windows.Interactions.Toolbar.AddOutboundRecord.AddOutboundRecordNumberView>();
            container.RegisterType<Windows.Interactions.Toolbar.AddOutboundRecord.IAddOutboundRecordNumberViewModel, Windows.Interactions.Toolbar.AddOutboundRecord.AddOutboundRecordNumberViewModel>();

        }

        /// <summary>
        /// Tells the view manager which view type belongs in which named region. Each ViewActivator
        /// names a view interface the container must be able to resolve, plus a ViewName and flags.
        /// Insert with an index places the entry at that position in the region's list and shifts
        /// later entries; Add appends to the end.
        /// </summary>
        private void RegisterViewsWithRegions()
        {
            // Marks in the debug log where view placement starts, before any view is added to a
            // region.
            log.Debug("RegisterViewsWithRegions()");

            // The view manager is resolved from the container here rather than taken from the
            // injected field.
            var viewRegionManager = container.Resolve<IViewManager>();

            // Campaign workbin is inserted in position 1 within the ToolbarWorkplaceRegion 
            viewRegionManager.ViewsByRegionName["ToolbarWorkplaceRegion"].Insert(1,
                                                                                 new ViewActivator
                                                                                     {
                                                                                         ViewType = typeof (
                                                                                             IMyCampaignsView),
                                                                                         ViewName = "myCampaignsListView",
                                                                                         ActivateView = true
                                                                                     });


            // The campaigns error region gets the shared last-alert error view. The same view
            // interface is placed in AddOutboundRecordNumberErrorRegion further down, under a
            // different view name.
            viewRegionManager.AddViewsToRegion("CampaignsErrorRegion", new List<ViewActivator> 
                                                                            { new ViewActivator 
                                                                                { ViewType = typeof (Torravan.Desktop.Modules.Windows.Views.Error.Last.ILastAlertErrorView ), 
                                                                                    ViewName = "campaignsErrorView", 
                                                                                    ActivateView = true 
                                                                             }
                                                                            });
 
            // My Campaigns is inserted in position 1 within the WorkspaceMenuRegion 
            viewRegionManager.ViewsByRegionName["WorkspaceMenuRegion"].Insert(1,
                                                                              new ViewActivator
                                                                                  {
                                                                                      ViewType = typeof (
                                                                                          IMyCampaignsMenuView),
                                                                                      ViewName = "MyCampaignsMenu",
                                                                                      ActivateView = true
                                                                                  });
            // The gadget menu reuses the ViewName MyCampaignsMenu but with a separate view
            // interface, registered as a singleton. It is appended with ActivateView false, unlike
            // the workspace menu entry inserted at index 1 just above.
            viewRegionManager.ViewsByRegionName["GadgetMyWorkspaceMenuItemsRegion"].Add(new ViewActivator
                                                                                            {
                                                                                                ViewType = typeof (IGadgetMyCampaignsMenuView),
                                                                                                ViewName = "MyCampaignsMenu",
                                                                                                ActivateView = false
                                                                                            });

            // Places the campaign broadcast message content view in the toaster message region. It
            // is marked DynamicOnly, like the other toaster and toolbar entries in this method.
            viewRegionManager.AddViewsToRegion("ToasterMessageContentRegion",
                                                new List<ViewActivator>
                                                    {
                                                        new ViewActivator
                                                        {
                                                            ViewType =
                                                                typeof (IToasterBroadcastMessageCampaignContentView),
                                                            ViewName = "ToasterBroadcastMessageCampaignContentView",
                                                            ActivateView = true,
                                                            DynamicOnly = true
                                                        }
                                                    });
            
            // The same NegociatedLogoutView type goes into the agent status tooltip region and
            // into its gadget counterpart, under two different view names so the two entries can
            // be told apart.
            viewRegionManager.ViewsByRegionName["CustomAgentStatusTooltipRegion"].Add(
              new ViewActivator()
              {
                  ViewType = typeof(INegociatedLogoutView),
                  ActivateView = true,
                  ViewName = "NegociatedLogoutView"
              });

            // Gadget tooltip copy of the entry above; only the region and the ViewName differ.
            viewRegionManager.ViewsByRegionName["CustomGadgetAgentStatusTooltipRegion"].Add(
              new ViewActivator()
              {
                  ViewType = typeof(INegociatedLogoutView),
                  ActivateView = true,
                  ViewName = "GadgetNegociatedLogoutView"
              });


            // Info views
            viewRegionManager.AddViewsToRegion("CustomInfoOnInteractionsBundleRegion",
                                               new List<ViewActivator>
                                                   {
                                                       new ViewActivator
                                                           {
                                                               // The outbound record view is added to the
                                                               // interaction bundle info region with ActivateView
                                                               // set to true.
                                                               ViewType = typeof (IOutboundRecordView),
                                                               ActivateView = true, ViewName = "OutboundRecordView"
                                                           }
                                                   });

            // Custom Toolbar - insert icon in position 0
            viewRegionManager.ViewsByRegionName["BundleToolbarContainerRegion"].Insert(0,
                                                                                       new ViewActivator
                                                                                           {
                                                                                               ViewType = typeof (Windows.Interactions.Toolbar.IInteractionPreviewToolbarView),
                                                                                               ActivateView = true,
                                                                                               ViewName = "InteractionPreviewToolbarView",
                                                                                               DynamicOnly = true,
                                                                                               CreateNewRegionManager = true
                                                                                           });
 

            // BundleCustomButtonRegion region - "Mark Done on Pull Preview items and MARK DONE & GET NEXT -  RESCHEDULE & GET NEXT RECORD"  
            viewRegionManager.AddViewsToRegion("BundleCustomButtonRegion",
                                               new List<ViewActivator>
                                                   {
                                                      
                                                       // Pull preview mark done button
                                                       new ViewActivator
                                                           {
                                                               // Both outbound buttons go into the bundle's custom
                                                               // button region in this order: the pull preview
                                                               // mark-done button first, then reschedule.
                                                               ViewType = typeof (Windows.Interactions.Toolbar.MarkDonePullPreview.IDonePullPreviewToolbarView),
                                                               ViewName = "DonePullPreviewToolbarView",
                                                               ActivateView = true
                                                           },
                                                       // Reschedule outbound record
                                                       new ViewActivator
                                                           {
                                                               ViewType = typeof (IRescheduleToolbarView),
                                                               ViewName = "RescheduleToolbarView",
                                                               ActivateView = true
                                                           }
                                                   });

            // UserControl must be in UpdateOutboundFieldsRegion
            viewRegionManager.AddViewsToRegion("UpdateOutboundFieldsRegion",
                                               new List<ViewActivator>
                                                   {
                                                       new ViewActivator
                                                           {
                                                               // The outbound fields editor reuses the generic data
                                                               // view. CreateNewRegionManager is set to true, so a
                                                               // new region manager is requested for this view.
                                                               ViewType = typeof (Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView.IGenericDataView),
                                                               ActivateView = true, ViewName ="UpdateOutboundFieldsView" ,CreateNewRegionManager = true
                                                           }
                                                   });


            // The add-number container is DynamicOnly and also requests its own region manager.
            viewRegionManager.AddViewsToRegion("RootContainerAddOutboundRecordNumberViewRegion",
                                               new List<ViewActivator>
                                                   {
                                                       new ViewActivator
                                                           {
                                                               ViewType = typeof (Windows.Interactions.Toolbar.AddOutboundRecord.IAddOutboundRecordNumberContainerView),
                                                               ActivateView = true, 
                                                               ViewName = "AddOutboundRecordNumberContainerView" ,
                                                               CreateNewRegionManager = true, 
                                                               DynamicOnly = true
                                                           }
                                                   });


            // Inner add-number view, placed in its own region with ActivateView true.
            viewRegionManager.AddViewsToRegion("AddOutboundRecordNumberViewRegion",
                                      new List<ViewActivator>
                                          {
                                                 // add outbound number
                                              new ViewActivator 
                                                { ViewType = typeof (Windows.Interactions.Toolbar.AddOutboundRecord.IAddOutboundRecordNumberView),
                                                  ViewName = "AddOutboundRecordNumberView", 
                                                  ActivateView = true 
                                                }
                                          });

            // Error view for the add-number dialog; same view interface as the campaigns error
            // region, different view name.
            viewRegionManager.AddViewsToRegion("AddOutboundRecordNumberErrorRegion", new List<ViewActivator> 
                                                                            { new ViewActivator 
                                                                                { ViewType = typeof (Torravan.Desktop.Modules.Windows.Views.Error.Last.ILastAlertErrorView ), 
                                                                                    ViewName = "AddOutboundRecordNumberErrorView", 
                                                                                    ActivateView = true
                                                                             }
                                                                            });

            // Task is indexed by permission key and yields a bool. The disposition view is
            // inserted only if at least one of the two permissions, do-not-call or call result, is
            // granted. If neither is granted, the view types stay registered but no region shows
            // them.
            if (OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canMarkDoNotCall"] ||
                OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canSetCallResult"]
                )
            {
                log.Debug("[.Dispo.Outbound.]...OutboundModule::RegisterViewsWithRegions... .Insert Views OutboundDispositionView to Region InteractionDetailsDispositionsRegion");
                // Inserted at index 0, so it comes ahead of any disposition views already in that
                // region. ActivateView and CreateNewRegionManager are both false here, unlike most
                // entries in this method.
                viewRegionManager.ViewsByRegionName["InteractionDetailsDispositionsRegion"].Insert(0,
                                                                                                   new ViewActivator
                                                                                                       {
                                                                                                           ActivateView =
                                                                                                               false,
                                                                                                           ViewName =
                                                                                                               "OutboundDispositionView",
                                                                                                           ViewType =
                                                                                                               typeof (
                                                                                                               IOutboundDispositionView),
                                                                                                           CreateNewRegionManager =
                                                                                                               false
                                                                                                       });


            }
            // Pull preview toaster content, DynamicOnly, added to the general toaster content
            // region.
            viewRegionManager.AddViewsToRegion("ToasterContentRegion", new List<ViewActivator>
                                                                     {
                                                                         new ViewActivator
                                                                         {
                                                                             ViewType = typeof (IToasterPullPreviewContentView),
                                                                             ViewName = "ToasterPullPreviewContentView",
                                                                             ActivateView = true,
                                                                             DynamicOnly = true
                                                                         }
                                                                     });
            
        }

        /// <summary>
        /// Adds outbound commands to named chains. AddCommandToChainOfCommand is called without any
        /// check. Chains owned elsewhere are first checked with CommandsByName.ContainsKey, so a
        /// missing chain is skipped instead of failing; they are then extended by index, by Add, or
        /// relative to a named command. Keyboard shortcuts are bound at the end.
        /// </summary>
        private void RegisterCommands()
        {
            log.Debug("RegisterCommands()");
            // Fetches a preview record from a campaign. The same command type is appended to
            // BundleClose further down.
            commandManager.AddCommandToChainOfCommand("CampaignGetPreviewRecord",
                                                      new List<CommandActivator>
                                                          {
                                                              new CommandActivator
                                                                  {
                                                                      CommandType = typeof(
                                                                          GetPreviewRecordCampaignCommand),
                                                                       Name = "GetOutboundPreviewRecord"}
                                                          });
	        // Inserting at index 0 puts NegociatedLogoutCommand ahead of every command already in
	        // the voice log-off chain at this moment. A command inserted at index 0 later would go
	        // in front of it.
	        if (commandManager.CommandsByName.ContainsKey("MediaVoiceLogOff"))
            {
                commandManager.CommandsByName["MediaVoiceLogOff"].Insert(0,
                                                               new CommandActivator
                                                                   {
                                                                       CommandType =
                                                                           typeof(NegociatedLogoutCommand),
                                                                        Name = "NegociatedLogout"
                                                                   });
            }

            if (commandManager.CommandsByName.ContainsKey("ApplicationClose"))
            {
                // PossibleToCloseApplicationCommand is placed right after the ChannelsLogOff
                // command of the application-close chain. Its activator reuses the name
                // NegociatedLogout, which was given above to a different command type.
                commandManager.InsertCommandToChainOfCommandAfter("ApplicationClose",
                                                                  "ChannelsLogOff",
                                                                  new List<CommandActivator>
                                                          {
                                                              new CommandActivator
                                                                  {
                                                                      CommandType =
                                                                          typeof(PossibleToCloseApplicationCommand),
                                                                       Name = "NegociatedLogout"
                                                                   }
                                                          });
            }

            // Starting a preview record is a chain with a single command.
            commandManager.AddCommandToChainOfCommand("StartPreviewRecordOutbound",
                                                      new List<CommandActivator>
                                                          {
                                                              new CommandActivator
                                                                  {
                                                                      CommandType = typeof(
                                                                          StartPreviewRecordOutboundCommand),
                                                                      Name = "StartPreviewRecord"
                                                                  }
                                                          });

            //Close Preview record
            commandManager.AddCommandToChainOfCommand("ClosePullPreviewRecord",
                                                      new List<CommandActivator>
                                                          {
                                                              new CommandActivator
                                                                  {
                                                                      // Closing a pull preview record goes through the
                                                                      // outbound steps in list order: reschedule, cancel,
                                                                      // reject, update and mark processed.
                                                                      // ClosePullPreviewRecordCommand comes last. Each of
                                                                      // these step types also appears in other chains in
                                                                      // this method.
                                                                      CommandType =
                                                                          typeof(RescheduleOutboundRecordCommand),
                                                                      Name = "RescheduleOutboundRecord"
                                                                  },
                                                              new CommandActivator
                                                                  {
                                                                      CommandType =
                                                                          typeof(CancelOutboundChainCommand),
                                                                      Name = "CancelOutboundChain"
                                                                  },
                                                              new CommandActivator
                                                                  {
                                                                      CommandType =
                                                                          typeof(RejectOutboundChainCommand),
                                                                      Name = "RejectOutboundRecord"
                                                                  },
                                                              new CommandActivator
                                                                  {
                                                                      CommandType =
                                                                          typeof(UpdateOutboundRecordCommand),
                                                                      Name = "UpdateOutboundRecord"
                                                                  },                                                             
                                                             new CommandActivator
                                                                  {
                                                                      CommandType =
                                                                          typeof(MarkProcessedOutboundChainCommand),
                                                                      Name = "MarkProcessedOutboundChain"
                                                                  },
                                                              new CommandActivator
                                                                  {
                                                                      CommandType = typeof(
                                                                          ClosePullPreviewRecordCommand),
                                                                      Name = "ClosePullPreviewRecord"
                                                                  }
                                                          });

            // Closing the Pull preview view.
            commandManager.AddCommandToChainOfCommand("PossibleToClosePullPreview",
                                                      new List<CommandActivator>
                                                          {
                                                              new CommandActivator
                                                                  {
                                                                      // The close checks for pull preview and push preview
                                                                      // each get their own single-command chain.
                                                                      CommandType =
                                                                          typeof(PossibleToClosePullPreviewCommand),
                                                                      Name = "PossibleToClosePullPreview"
                                                                  }
                                                          });

            // Closing the Push preview view.
            commandManager.AddCommandToChainOfCommand("PossibleToClosePushPreview",
                                                      new List<CommandActivator>
                                                          {
                                                              new CommandActivator
                                                                  {
                                                                      // Push preview counterpart of the close check above.
                                                                      CommandType =
                                                                          typeof(PossibleToClosePushPreviewCommand),
                                                                      Name = "PossibleToClosePushPreview"
                                                                  }
                                                          });

            // Push preview Accept item.
            commandManager.AddCommandToChainOfCommand("InteractionPushPreviewAccept",
                                                      new List<CommandActivator>
                                                          {
                                                              new CommandActivator
                                                                  {
                                                                      // Push preview accept uses the generic open-media
                                                                      // accept command rather than an outbound-specific
                                                                      // one.
                                                                      CommandType =
                                                                          typeof(InteractionOpenMediaAcceptCommand),
                                                                      Name = "AcceptPushPreview"
                                                                  }
                                                          });

            // Push preview Decline item.
            commandManager.AddCommandToChainOfCommand("InteractionPushPreviewDecline",
                                                      new List<CommandActivator>
                                                          {
                                                              new CommandActivator
                                                                  {
                                                                      // Declining places the open-media decline command
                                                                      // first and the close command second, so the item is
                                                                      // declined before it is closed.
                                                                      CommandType =
                                                                          typeof(InteractionOpenMediaDeclineCommand),
                                                                      Name = "DeclinePushPreview"
                                                                  },
                                                              new CommandActivator
                                                                  {
                                                                      CommandType =
                                                                          typeof(InteractionOpenMediaCloseCommand),
                                                                      Name = "Close"
                                                                  }
                                                          }); 

            // Preview item completed.
            commandManager.AddCommandToChainOfCommand("InteractionPushPreviewWorkflow",
                                                      new List<CommandActivator>
                                                          {
                                                              new CommandActivator
                                                                  {
                                                                      // Completing a push preview item repeats the pull
                                                                      // preview close sequence. It adds
                                                                      // CheckMandatoryOutboundCallResultCommand between
                                                                      // update and mark processed, and it ends with the
                                                                      // open-media workflow command instead of a close
                                                                      // command.
                                                                      CommandType =
                                                                          typeof(
                                                                          RescheduleOutboundRecordCommand),
                                                                      Name = "RescheduleOutboundRecord"
                                                                  },
                                                              new CommandActivator
                                                                  {
                                                                      CommandType =
                                                                          typeof(CancelOutboundChainCommand),
                                                                      Name = "CancelOutboundChain"
                                                                  },
                                                              new CommandActivator
                                                                  {
                                                                      CommandType =
                                                                          typeof(RejectOutboundChainCommand),
                                                                      Name = "RejectOutboundRecord"
                                                                  }, 
                                                              new CommandActivator
                                                                  {
                                                                      CommandType =
                                                                          typeof(UpdateOutboundRecordCommand),
                                                                      Name = "UpdateOutboundRecord"
                                                                  },
                                                              new CommandActivator
                                                                  {
                                                                      CommandType =
                                                              typeof(CheckMandatoryOutboundCallResultCommand),
                                                                      Name = "CheckMandatoryOutboundCallResult"
                                                                  },
                                                              new CommandActivator
                                                                  {
                                                                      CommandType =
                                                                          typeof(MarkProcessedOutboundChainCommand),
                                                                      Name = "MarkProcessedOutboundChain"
                                                                  },
                                                              new CommandActivator
                                                                  {
                                                                      CommandType =
                                                                          typeof(InteractionOpenMediaWorkflowCommand),
                                                                      Name = "Workflow"
                                                                  }
                                                          });

            commandManager.AddCommandToChainOfCommand("OpenAddNewNumberToCall",
                                                      new List<CommandActivator>
                                                          {
                                                              //open in preview mode to call 
                                                              new CommandActivator
                                                                  {
                                                                      // Opens the add-number dialog for a preview record.
                                                                      CommandType =
                                                                          typeof(
                                                                          OpenAddNewNumberDialogToCallOutboundPreviewRecordCommand),
                                                                      Name = "OpenAddNewNumberDialogToCall"
                                                                  }
                                                          });

            commandManager.AddCommandToChainOfCommand("CallOutboundRecordNewNumber",
                                                     new List<CommandActivator>
                                                          {
                                                              //open in preview mode to call 
                                                              new CommandActivator
                                                                  {
                                                                      // Adds a number to the record and calls it, as one
                                                                      // command.
                                                                      CommandType =
                                                                          typeof(
                                                                          AddAndCallNewNumberOutboudRecordCommand),
                                                                      Name = "AddAndCallNewNumberOutboudRecord"
                                                                  }
                                                          });


            commandManager.AddCommandToChainOfCommand("UpdateOutboundRecord",
                                                      new List<CommandActivator>
                                                          {
                                                              new CommandActivator
                                                                  {
                                                                      // UpdateOutboundRecord and
                                                                      // MarkProcessedOutboundChain also exist as
                                                                      // standalone single-command chains, so the steps
                                                                      // used inside the close chains can also be run on
                                                                      // their own.
                                                                      CommandType =
                                                                          typeof(UpdateOutboundRecordCommand),
                                                                      Name = "UpdateOutboundRecord"
                                                                  }
                                                          });
            commandManager.AddCommandToChainOfCommand("MarkProcessedOutboundChain",
                                                      new List<CommandActivator>
                                                          {
                                                              new CommandActivator
                                                                  {
                                                                      // Standalone mark-processed chain; same command type
                                                                      // as the last outbound step in the close and
                                                                      // workflow chains.
                                                                      CommandType =
                                                                          typeof(MarkProcessedOutboundChainCommand),
                                                                      Name = "MarkProcessedOutboundChain"
                                                                  }
                                                          });

            // RejectOutboundChain    
            commandManager.AddCommandToChainOfCommand("RejectOutboundChain",
                                                      new List<CommandActivator>
                                                          {
                                                              new CommandActivator
                                                                  {
                                                                      // Rejecting places UpdateOutboundRecordCommand
                                                                      // before RejectOutboundChainCommand, matching the
                                                                      // order in which update and reject appear relative
                                                                      // to each other nowhere else: in the close chains,
                                                                      // reject comes before update.
                                                                      CommandType =
                                                                          typeof(UpdateOutboundRecordCommand),
                                                                      Name = "UpdateOutboundRecord"
                                                                  },
                                                              new CommandActivator
                                                                  {
                                                                      CommandType =typeof(RejectOutboundChainCommand),
                                                                      Name = "RejectOutboundChain"
                                                                  }
                                                          });

            // Remove Outbound Chain    
            commandManager.AddCommandToChainOfCommand("CancelOutboundChain",
                                                      new List<CommandActivator>
                                                          {
                                                              new CommandActivator
                                                                  {
                                                                      // Cancelling uses the same update-first order as the
                                                                      // reject chain above.
                                                                      CommandType =typeof(UpdateOutboundRecordCommand),
                                                                      Name = "UpdateOutboundRecord"
                                                                  },

                                                                   new CommandActivator
                                                                  {
                                                                       CommandType =typeof(CancelOutboundChainCommand),
                                                                      Name = "CancelOutboundChain"
                                                                  }
                                                          });

            // Refresh our list if the preview window is closed   
            commandManager.AddCommandToChainOfCommand("BundleClose",
                                                      new List<CommandActivator>
                                                          {
                                                              new CommandActivator
                                                                  {
                                                                      // BundleClose gets the campaign record fetch
                                                                      // appended. It is the same command type as in the
                                                                      // CampaignGetPreviewRecord chain at the top of this
                                                                      // method.
                                                                      CommandType = typeof(
                                                                          GetPreviewRecordCampaignCommand),
                                                                      Name = "GetOutboundPreviewRecord"
                                                                  }
                                                          });

            // Call actions. 
            // Close call action
            if (commandManager.CommandsByName.ContainsKey("InteractionVoiceClose"))
            {
                // i starts at 0 and is post-incremented, so the five inserts land at indices 0, 1,
                // 2, 3 and 4: do-not-call, call result, reschedule, update, mark processed. They
                // keep this written order at the head of the chain, and the chain's existing
                // commands shift to index 5 and beyond.
                int i = 0;
                commandManager.CommandsByName["InteractionVoiceClose"].
                    Insert(i++, new CommandActivator
                    {
                        CommandType = typeof(DoNotCallOutboundChainCommand),
                        Name = "DoNotCallOutboundChain"
                    });


                // Goes in at index 1, right after the do-not-call command; i becomes 2.
                commandManager.CommandsByName["InteractionVoiceClose"].
                    Insert(i++, new CommandActivator
                    {
                        CommandType = typeof(SetCallResultOutboundRecordCommand),
                        Name = "SetCallResultOutboundRecord"
                    });

                // Index 2; i becomes 3.
                commandManager.CommandsByName["InteractionVoiceClose"].
                    Insert(i++, new CommandActivator
                    {
                        CommandType = typeof(RescheduleOutboundRecordCommand),
                        Name = "RescheduleOutboundRecord"
                    });
                // Index 3; i becomes 4.
                commandManager.CommandsByName["InteractionVoiceClose"].
                  Insert(i++, new CommandActivator
                  {
                      CommandType = typeof(UpdateOutboundRecordCommand),
                      Name = "UpdateOutboundRecord"
                  });


                // Index 4, the last outbound step ahead of the chain's original commands; i
                // becomes 5 and is not used again.
                commandManager.CommandsByName["InteractionVoiceClose"].
                    Insert(i++, new CommandActivator
                    {
                        CommandType = typeof(MarkProcessedOutboundChainCommand),
                        Name = "MarkProcessedOutboundChain"
                    });
            }

            // Here the same five commands, in the same order as for InteractionVoiceClose, are
            // placed before this chain's existing Close command instead of at its head.
            if (commandManager.CommandsByName.ContainsKey("InteractionVoiceIfPossibleCloseInteraction"))
            {
                commandManager.InsertCommandToChainOfCommandBefore("InteractionVoiceIfPossibleCloseInteraction",
                "Close", new List<CommandActivator> {
                                                             new CommandActivator
                                                             {
                                                                 CommandType =
                                                                     typeof(DoNotCallOutboundChainCommand),
                                                                 Name = "DoNotCallOutboundChain"
                                                             }, 

                                                              new CommandActivator
                                                                 {
                                                                     CommandType =
                                                                         typeof(SetCallResultOutboundRecordCommand),
                                                                     Name = "SetCallResultOutboundRecord"
                                                                 },

                                                              new CommandActivator
                                                                 {
                                                                     CommandType =
                                                                         typeof(RescheduleOutboundRecordCommand),
                                                                     Name = "RescheduleOutboundRecord"
                                                                 },

                                                                  new CommandActivator
                                                                 {
                                                                     CommandType =
                                                                         typeof(UpdateOutboundRecordCommand),
                                                                     Name = "UpdateOutboundRecord"
                                                                 },

                                                             new CommandActivator
                                                                 {
                                                                     CommandType =
                                                                         typeof(MarkProcessedOutboundChainCommand),
                                                                     Name = "MarkProcessedOutboundChain"
                                                                 }
                                });
            }

            // Close By BeforeClose call action
            if (commandManager.CommandsByName.ContainsKey("InteractionVoiceBeforeClose"))
            {
                // j works like i above: the inserts at indices 0 to 4 put the same five outbound
                // commands, in the same order, at the head of the before-close chain.
                int j = 0;
                commandManager.CommandsByName["InteractionVoiceBeforeClose"].
                    Insert(j++, new CommandActivator
                                            {
                                                CommandType = typeof(DoNotCallOutboundChainCommand),
                                                Name = "DoNotCallOutboundChain"
                                            });


                // Index 1; j becomes 2.
                commandManager.CommandsByName["InteractionVoiceBeforeClose"].
                    Insert(j++, new CommandActivator
                    {
                        CommandType = typeof(SetCallResultOutboundRecordCommand),
                        Name = "SetCallResultOutboundRecord"
                    });

                // Index 2; j becomes 3.
                commandManager.CommandsByName["InteractionVoiceBeforeClose"].
                    Insert(j++, new CommandActivator
                    {
                        CommandType = typeof(RescheduleOutboundRecordCommand),
                        Name = "RescheduleOutboundRecord"
                    });
                // Index 3; j becomes 4.
                commandManager.CommandsByName["InteractionVoiceBeforeClose"].
                    Insert(j++, new CommandActivator
                    {
                        CommandType = typeof(UpdateOutboundRecordCommand),
                        Name = "UpdateOutboundRecord"
                    });

                // Index 4; existing commands now start at index 5.
                commandManager.CommandsByName["InteractionVoiceBeforeClose"].
                   Insert(j++, new CommandActivator
                   {
                       CommandType = typeof(MarkProcessedOutboundChainCommand),
                       Name = "MarkProcessedOutboundChain"
                   });

            }

            // Decline a callback work item from toaster message.
            if (commandManager.CommandsByName.ContainsKey("ToasterInteractionDecline"))
            {
                // Add appends, so RemoveOutboundChainCommand comes after whatever the toaster
                // decline chain already holds, unlike the head inserts used for the voice chains.
                commandManager.CommandsByName["ToasterInteractionDecline"].
                        Add(new CommandActivator
                        {
                            CommandType = typeof(RemoveOutboundChainCommand),
                            Name = "RemoveOutboundChain"
                        });

            }

            // Loading campaign fields and loading chain record fields are separate single-command
            // chains.
            commandManager.AddCommandToChainOfCommand("CampaignFieldsLoad",
                                                      new List<CommandActivator>
                                                          {
                                                              new CommandActivator
                                                                  {
                                                                      CommandType = typeof(
                                                                          LoadCampaignFieldsOutboundCommand),
                                                                      Name = "LoadCampaignFields"
                                                                  }
                                                          });
            // Chain record fields load, kept apart from campaign fields load.
            commandManager.AddCommandToChainOfCommand("ChainRecordFieldsLoad",
                                                      new List<CommandActivator>
                                                          {
                                                              new CommandActivator
                                                                  {
                                                                      CommandType = typeof(
                                                                          LoadChainRecordFieldsOutboundCommand),
                                                                      Name = "LoadChainRecordFields"
                                                                  }
                                                          });

            #region keyboard
            // shortcut
            IKeyboardManager keyboardManager = container.Resolve<IKeyboardManager>();
            // Each binding links a routed command to a shortcut taken from OutboundOptions, marks
            // it as a user binding and gives it a key string.
            keyboardManager.RegisterInputBinding(Torravan.Desktop.Modules.Outbound.Windows.Campaign.MyCampaignsView.GetRecordRoutedCommand, OutboundOptions.Default.ShortcutGetRecordRouted, KeyBindingSource.User, "keyboard.shortcut.campaign.get-record");

            // The five preview toolbar shortcuts cover call, reject, cancel, mark done, and mark
            // done then get next.
            keyboardManager.RegisterInputBinding(Torravan.Desktop.Modules.Outbound.Windows.Interactions.Toolbar.InteractionPreviewToolbarView.CallRecordRoutedCommand, OutboundOptions.Default.ShortcutInteractionPreviewCallRecord, KeyBindingSource.User, "keyboard.shortcut.interaction.preview.call-record");
            keyboardManager.RegisterInputBinding(Torravan.Desktop.Modules.Outbound.Windows.Interactions.Toolbar.InteractionPreviewToolbarView.RejectRecordRoutedCommand, OutboundOptions.Default.ShortcutInteractionPreviewRejectRecord, KeyBindingSource.User, "keyboard.shortcut.interaction.preview.reject-record");
            keyboardManager.RegisterInputBinding(Torravan.Desktop.Modules.Outbound.Windows.Interactions.Toolbar.InteractionPreviewToolbarView.CancelRecordRoutedCommand, OutboundOptions.Default.ShortcutInteractionPreviewCancelRecord, KeyBindingSource.User, "keyboard.shortcut.interaction.preview.cancel-record");
            keyboardManager.RegisterInputBinding(Torravan.Desktop.Modules.Outbound.Windows.Interactions.Toolbar.InteractionPreviewToolbarView.MarkDoneRoutedCommand, OutboundOptions.Default.ShortcutInteractionPreviewMarkDone, KeyBindingSource.User, "keyboard.shortcut.interaction.preview.mark-done");
            keyboardManager.RegisterInputBinding(Torravan.Desktop.Modules.Outbound.Windows.Interactions.Toolbar.InteractionPreviewToolbarView.MarkDoneAndGetNextRoutedCommand, OutboundOptions.Default.ShortcutInteractionPreviewMarkDoneAndGetNext, KeyBindingSource.User, "keyboard.shortcut.interaction.preview.mark-done-get-next");

            // The pull preview done toolbar's routed commands reuse the shortcut options and the
            // key strings of the preview toolbar's mark-done pair above, so each of those
            // shortcuts is registered for two routed commands.
            keyboardManager.RegisterInputBinding(Torravan.Desktop.Modules.Outbound.Windows.Interactions.Toolbar.MarkDonePullPreview.DonePullPreviewToolbarView.MarkDoneRoutedCommand, OutboundOptions.Default.ShortcutInteractionPreviewMarkDone, KeyBindingSource.User, "keyboard.shortcut.interaction.preview.mark-done");
            keyboardManager.RegisterInputBinding(Torravan.Desktop.Modules.Outbound.Windows.Interactions.Toolbar.MarkDonePullPreview.DonePullPreviewToolbarView.MarkDoneAndGetNextRoutedCommand, OutboundOptions.Default.ShortcutInteractionPreviewMarkDoneAndGetNext, KeyBindingSource.User, "keyboard.shortcut.interaction.preview.mark-done-get-next");
            #endregion keyboard

        }

        /// <summary>
        /// Runs each time the agent raises LoggedIn, until the logout handler detaches it. Reset is
        /// called before Initialize on the singleton campaign manager, so each login resets it
        /// before initializing it again.
        /// </summary>
        private void agent_LoggedIn(object sender, EventArgs e)
        {
            log.Debug("agent_LoggedIn");

            ICampaignManager cm = container.Resolve<ICampaignManager>();
            cm.Reset();
            cm.Initialize();

            // The concrete IWOutboundService type gives the singleton registered for the
            // IIWOutboundService interface. The call at logout uses the same concrete type.
            IIWOutboundService iws = container.Resolve<IWOutboundService>();
            iws.Initialize(); 
        }

        /// <summary>
        /// Handles LogoutPreEvent on the publishing thread. The combined channel is released
        /// outside the try, so an exception there reaches the publisher and the unsubscribe and
        /// release below do not run.
        /// </summary>
        private void LogoutEventHandler(Object o)
        {
            log.Debug("LogoutEventHandler Begin");

            container.Resolve<IOutboundPreviewCombinedChannel>().Release();

            // Unsubscribing inside the handler means it runs at most once for the subscription
            // made in Initialize; a later LogoutPreEvent no longer reaches it.
            eventAggregator.GetEvent<LogoutPreEvent>().Unsubscribe(subscriptionTokenLogoutEvent);

            try
            {
                // The release and the LoggedIn detach share one try. Any exception from resolving
                // or releasing is discarded, and in that case the LoggedIn handler stays attached.
                IIWOutboundService iws = container.Resolve<IWOutboundService>();
                iws.Release();

                if (agent != null)
                {
                    // Detaching stops the login handler from running on any later LoggedIn event.
                    agent.LoggedIn -= agent_LoggedIn;
                }
            }
            catch
            {
            }
            // Only this closing debug line is guarded by IsDebugEnabled; the opening line is
            // logged without that check.
            if (log.IsDebugEnabled)
                log.Debug("LogoutEventHandler End");
        }
    }
}
