/*
 * Sets up the workbins, team workbins and interaction filter features when the application starts,
 * provided an interaction server connection is available. Without that connection it disables the
 * three related tasks and stops. Otherwise Initialize registers types in the Unity container,
 * places views in named regions, builds command chains and subscribes to login and logout events,
 * in that order. Which views and menu entries appear depends on task flags read from
 * WorkbinsOptions.Default, and on how many of the three features are enabled. That count, held in
 * a field, is used again at login to fill the system tray menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Microsoft.Practices.Composite;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Composite.Wpf.Regions;
using Microsoft.Practices.Unity;

using Torravan.Platform.Commons.Logging;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.WPFCommon.Controls;

using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;

using Torravan.Desktop.Modules.Contacts;
using Torravan.Desktop.Modules.Contacts.Common;
using Torravan.Desktop.Modules.Contacts.ContactHistory;
using Torravan.Desktop.Modules.Contacts.ContactDetail;

using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Views.Common.StaticCaseData;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;
using Torravan.Desktop.Modules.Windows.Views.Toolbar;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Core.SDK.Configurations;


using Torravan.Desktop.Modules.OpenMedia;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Desktop.Modules.OpenMedia.Model.InteractionManagement;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;
using Torravan.Desktop.Modules.OpenMedia.View;
using Torravan.Desktop.Modules.OpenMedia.View.DimSize;
using Torravan.Desktop.Modules.OpenMedia.View.Container.Hamburger;
using Torravan.Desktop.Modules.OpenMedia.View.Container.ContainerButtonView;
using Torravan.Desktop.Modules.OpenMedia.View.Container.ContainerView;
using Torravan.Desktop.Modules.OpenMedia.View.Gadget;
using Torravan.Desktop.Modules.OpenMedia.View.InteractionFiltersExplorer;
using Torravan.Desktop.Modules.OpenMedia.View.EditableCaseData;
using Torravan.Desktop.Modules.OpenMedia.View.WorkbinsExplorer;
using Torravan.Desktop.Modules.OpenMedia.View.WorkbinsView;

namespace Torravan.Desktop.Modules.OpenMedia
{
 public class WorkbinsModule : IModule
 {
 	#region Fields
 	#region ReadOnlyFields
 	private readonly IUnityContainer container;
 	private readonly Torravan.Platform.Commons.Logging.ILogger log;
 	private readonly IViewManager viewManager;
 	private readonly ICommandManager commandManager;
 	private readonly WorkbinsOptions config;
 	private readonly IConfigurationService configurationService;
 	private readonly IConfigManager configManager;
 	private readonly IEventAggregator eventAggregator;
 	#endregion ReadOnlyFields

 	private IAgent Agent;

 	/// <summary>
 	/// Kept so LogoutEventHandler can unsubscribe from exactly the subscriptions made in
 	/// Initialize.
 	/// </summary>
 	private SubscriptionToken subscriptionTokenLoginEvent;
 	private SubscriptionToken subscriptionTokenLogoutEvent;
 	/// <summary>
 	/// Set in RegisterViewsWithRegions from the InteractionManagement.canUse flag. Read there and
 	/// again by SystemTrayFreeMenu at login, so it must be set before any login event arrives.
 	/// </summary>
 	private bool interactionFilterConfigured = false;
 	/// <summary>
 	/// Number of enabled features among workbins, team workbins and interaction filters, from 0 to
 	/// 3. A value of 2 or more groups their menu entries under one Interaction Management menu.
 	/// </summary>
 	private int nbInteractionManagementAndWorkbinsTasksAvailable = 0;
 	#endregion Fields

 	#region Constructors
 	/// <summary>
 	/// Receives its dependencies from the container. It also resolves IAgent right away, so IAgent
 	/// must already be registered when this module is built.
 	/// </summary>
 	public WorkbinsModule(IUnityContainer container,
 	                      Torravan.Platform.Commons.Logging.ILogger log,
 	                      IViewManager viewManager,
 	                      IConfigManager configManager,
 	                      IConfigurationService configurationService,
 	                      ICommandManager commandManager,
 	                      IEventAggregator eventAggregator)
 	{
 		this.container = container;
 		this.Agent = this.container.Resolve<IAgent>();
 		this.log = log.CreateChildLogger("WorkbinsModule");
 		this.log.Debug("WorkbinsModule()");

 		this.viewManager = viewManager;
 		this.configManager = configManager;
 		this.configurationService = configurationService;
 		this.commandManager = commandManager;
 		this.eventAggregator = eventAggregator;

 		// Called here rather than in Initialize because the registration methods read task flags
 		// through WorkbinsOptions.Default, and they must find options already created.
 		WorkbinsOptions.CreateInstance(configManager, log, configurationService);
 		InteractionManagementOptions.CreateInstance(configManager);
 	}
 	#endregion Constructors

 	#region IModule Members
 	/// <summary>
 	/// Initializes this instance. This method is called by the bootstrapper once the dependancy injection has been completed
 	/// </summary>
 	/// <remarks>
 	/// <para>
 	/// Main initialization logic : <br />
 	/// - Register Services and views used by the module <br />
 	/// - Register views within various screen regions <br />
 	/// - Register Commands <br />
 	/// - Register callback on login and logout events<br />
 	/// .
 	/// </para>
 	/// </remarks>
 	public void Initialize()
 	{
 		log.Debug("WorkbinsModule Initialize()");
 		try
 		{
 			// With no usable interaction server this returns before any registration, view
 			// placement, command or event subscription. None of the module's views, menus or
 			// handlers exist then, apart from the three task names being disabled.
 			if (!this.IsAvailable())
 			{
 				log.InfoFormat("WorkbinsModule is not initialized, the tasks '{0}', '{1}' and '{2}' are disabled, cause: no Application Interaction Server connected", "InteractionWorkspace.Workbins.canUse", "InteractionWorkspace.Workbins.canUseMyTeamWorkbins", "InteractionWorkspace.InteractionManagement.canUse");
 				Extensions.DisableTask("InteractionWorkspace.Workbins.canUse");
 				Extensions.DisableTask("InteractionWorkspace.Workbins.canUseMyTeamWorkbins");
 				Extensions.DisableTask("InteractionWorkspace.InteractionManagement.canUse");
 				return;
 			}

 			IAgentMultimedia agentMultimedia = container.Resolve<IAgentMultimedia>();
 			// The handler initializes the shared workbins collection each time a place is logged
 			// on.
 			agentMultimedia.PlaceLoggedOn += agentMultimedia_PlaceLoggedOn;
 			// The order matters: RegisterViewsWithRegions resolves IWorkbinMenuItemManager and
 			// IInteractionFilterConfiguration, which RegisterViewsAndServices registers first.
 			RegisterViewsAndServices();
 			RegisterViewsWithRegions();
 			RegisterCommands();

 			RegionAdapterMappings mappings = container.Resolve<RegionAdapterMappings>();
 			// Makes regions hosted in a GadgetInteractionManagementMenuItem control use the
 			// sortable items adapter instead of the default mapping.
 			mappings.RegisterMapping(typeof(GadgetInteractionManagementMenuItem), container.Resolve<SortableItemsControlRegionAdapter>());//SortableItemsControlRegionAdapter
 			// Both subscriptions run on the publisher's thread and keep a strong reference to this
 			// module, so they stay alive until LogoutEventHandler removes them through the saved
 			// tokens.
 			subscriptionTokenLoginEvent = eventAggregator.GetEvent<LoginPostEvent>().Subscribe(LoginEventHandler, ThreadOption.PublisherThread, true);
 			subscriptionTokenLogoutEvent = eventAggregator.GetEvent<LogoutPreEvent>().Subscribe(LogoutEventHandler, ThreadOption.PublisherThread, true);
 		}
 		catch (Exception e)
 		{
 			// The full exception text is logged, then rethrown so the caller of Initialize still
 			// sees the failure.
 			log.FatalError("Error during the WorkbinsModule  initialization: " + e.ToString());
 			throw;
 		}
 	}
 	#endregion IModule Members

 	/// <summary>
 	/// Any exception from resolving or initializing the collection is logged and swallowed, so a
 	/// workbins failure does not propagate to whoever raised PlaceLoggedOn.
 	/// </summary>
 	private void agentMultimedia_PlaceLoggedOn(object sender, EventArgs<Torravan.Enterprise.Model.Device.IDevice> e)
 	{
 		try
 		{
 			// The name must match the named registration in RegisterViewsAndServices. Because that
 			// registration is a container-controlled singleton, every logon re-initializes the
 			// same instance.
 			IWorkbinsCollection workbinsCollection = container.Resolve<IWorkbinsCollection>("WorkbinsCollection");
 			workbinsCollection.Initialize();
 		}
 		catch (Exception ex)
 		{
 			log.Error("Workwins Initialization Exception:", ex);
 		}
 	}

 	#region Methods
 	/// <summary>
 	/// Registers the view and services.
 	/// </summary>
 	protected void RegisterViewsAndServices()
 	{
 		log.Debug("RegisterViewsAndServices()");

 		// Registered under the name "WorkbinsCollection" with a single shared instance. An unnamed
 		// Resolve would not find this registration.
 		container.RegisterType<IWorkbinsCollection, WorkbinsCollection>("WorkbinsCollection", new ContainerControlledLifetimeManager());
 		container.RegisterType<IWorkbinOperation, WorkbinOperation>();

 		//MainToolbarWorkbins
 		container.RegisterType<IGadgetWorkbinsMenuView, GadgetWorkbinsMenuView>();
 		container.RegisterType<IMainToolbarWorkbinsContainerButtonView, MainToolbarWorkbinsContainerButtonView>();
 		container.RegisterType<IMainToolbarWorkbinsContainerViewModel, MainToolbarWorkbinsContainerViewModel>();
 		container.RegisterType<IMainToolbarWorkbinsContainerView, MainToolbarWorkbinsContainerView>();

 		//MyWorkbin
 		container.RegisterType<IBaseName, BaseName>();
 		container.RegisterType<IGroup, Group>();
 		container.RegisterType<IChild, Child>();
 		container.RegisterType<IWorkbinsExplorerViewModel, WorkbinsExplorerViewModel>();
 		container.RegisterType<IWorkbinsExplorerView, WorkbinsExplorerView>();
 		container.RegisterType<IWorkbinsViewModel, WorkbinsViewModel>();
 		container.RegisterType<IWorkbinsView, WorkbinsView>();
 		container.RegisterType<IWorkbinsSizeManager, WorkbinsSizeManager>();

 		// Named singleton, so every resolve under "WorkbinsManagementControl" returns the same
 		// extension instance.
 		container.RegisterType<IInteractionControlExtension, WorkbinsManagementControlExtension>("WorkbinsManagementControl", new ContainerControlledLifetimeManager());

 		//gadget Interaction Management
 		container.RegisterType<IGadgetInteractionManagementMenuItem, GadgetInteractionManagementMenuItem>();

 		//myTeamWorkbins
 		container.RegisterType<IGadgetTeamLeadWorkbinsMenuView, GadgetTeamLeadWorkbinsMenuView>();
 		container.RegisterType<ITeamLeadWorkbinsExplorerViewModel, TeamLeadWorkbinsExplorerViewModel>();
 		container.RegisterType<ITeamLeadWorkbinsExplorerView, TeamLeadWorkbinsExplorerView>();

 		// interactionFiltersCollection
 		container.RegisterType<IInteractionFilterConfiguration, InteractionFilterConfiguration>(new ContainerControlledLifetimeManager());
 		//InteractionMenu
 		container.RegisterType<IGadgetInteractionFiltersMenuView, GadgetInteractionFiltersMenuView>();
 		container.RegisterType<IInteractionFiltersExplorerViewModel, InteractionFiltersExplorerViewModel>();
 		container.RegisterType<IInteractionFiltersExplorerView, InteractionFiltersExplorerView>();

 		// The media management extension is registered only when at least one of the three
 		// features is enabled. Otherwise nothing is registered under this name for
 		// IMediaManagementExtension.
 		if (WorkbinsOptions.Default.Task["InteractionWorkspace.Workbins.canUse"] ||
 		    WorkbinsOptions.Default.Task["InteractionWorkspace.Workbins.canUseMyTeamWorkbins"] ||
 		    WorkbinsOptions.Default.Task["InteractionWorkspace.InteractionManagement.canUse"])
 		{
 			container.RegisterType<IMediaManagementExtension, MediaOpenMediaManagementExtension>("WorkbinsManagementControl", new ContainerControlledLifetimeManager());
 		}
 		container.RegisterType<IEditableCaseDataWindowModel, EditableCaseDataWindowModel>();
 		container.RegisterType<IEditableCaseDataWindow, EditableCaseDataWindow>();

 		container.RegisterType<IWorkbinMenuItemView, WorkbinMenuItemView>();
 		container.RegisterType<IWorkbinMenuItemViewModel, WorkbinMenuItemViewModel>();
 		// Singleton, so the Initialize call made in RegisterViewsWithRegions acts on the same
 		// manager that later resolves receive.
 		container.RegisterType<IWorkbinMenuItemManager, WorkbinMenuItemManager>(new ContainerControlledLifetimeManager());
 	}

 	/// <summary>
 	/// Registers the views with regions.
 	/// </summary>
 	protected void RegisterViewsWithRegions()
 	{
 		log.Debug("RegisterViewsWithRegions()");
 		if (WorkbinsOptions.Default.Task["InteractionWorkspace.Workbins.canUse"] ||
 		    WorkbinsOptions.Default.Task["InteractionWorkspace.Workbins.canUseMyTeamWorkbins"] ||
 		    WorkbinsOptions.Default.Task["InteractionWorkspace.InteractionManagement.canUse"])
 		{
 			// Inserted at position 1 of the toolbar region's list, not appended, so its place
 			// among the region's views is fixed. It is not activated at registration.
 			viewManager.ViewsByRegionName["ToolbarWorksheetRegion"].Insert(1,
 				new ViewActivator
 			    {
 			    	ViewType = typeof(IMainToolbarWorkbinsContainerView),
 			    	ActivateView = false,
 			    	ViewName = "MainToolbarWorkbinsContainerView"
 			    });
 			// Runs only when one of the three features is enabled, matching the condition under
 			// which the toolbar container is added.
 			container.Resolve<IWorkbinMenuItemManager>().Initialize();
 		}

 		// erreur d'initialisation
 		viewManager.AddViewsToRegion(
 			"WorkbinsExplorerViewErrorRegion",
 			new List<ViewActivator>
 			{
 				new ViewActivator
				{
					// All three error regions receive a last-alert error view whatever the task
					// flags are, so an error display exists even when a feature's explorer is
					// absent.
					ViewType = typeof(ILastAlertErrorView),
					ViewName = "WorkbinsExplorerViewErrorView",
					ActivateView = true
				}
 			});
 		// Same error view type as above, registered under its own view name for the team workbins
 		// explorer region.
 		viewManager.AddViewsToRegion(
 			"MyTeamWorkbinsExplorerViewErrorRegion",
 			new List<ViewActivator>
 			{
 				new ViewActivator
				{
					ViewType = typeof(ILastAlertErrorView),
					ViewName = "MyTeamWorkbinsExplorerViewErrorView",
					ActivateView = true
				}
 			});
 		// Same again, for the workbins content region.
 		viewManager.AddViewsToRegion(
 			"WorkbinsViewErrorRegion",
 			new List<ViewActivator>
 			{
 				new ViewActivator
				{
					ViewType = typeof(ILastAlertErrorView),
					ViewName = "WorkbinsViewErrorView",
					ActivateView = true
				}
 			});

 		//Workbins
 		if (WorkbinsOptions.Default.Task["InteractionWorkspace.Workbins.canUse"])
 		{
 			// Workbins, team workbins and interaction filter explorers all go into
 			// WorkbinsExplorerMultiRegion, each under its own flag. They are added in that order:
 			// personal workbins, then team workbins, then filters.
 			viewManager.AddViewsToRegion(
 				"WorkbinsExplorerMultiRegion",
 				new List<ViewActivator>
 				{
 					new ViewActivator
			        {
				        ViewType = typeof(IWorkbinsExplorerView),
				        ActivateView = true,
				        ViewName = "MyWorkbinsExplorerView",
				        CreateNewRegionManager = true
			        }
 				});
 		}

 		if (WorkbinsOptions.Default.Task["InteractionWorkspace.Workbins.canUse"] ||
 		    WorkbinsOptions.Default.Task["InteractionWorkspace.Workbins.canUseMyTeamWorkbins"] ||
 		    WorkbinsOptions.Default.Task["InteractionWorkspace.InteractionManagement.canUse"])
 		{
 			// The content view is shared by all three features, so it is added when any one of
 			// them is enabled.
 			viewManager.AddViewsToRegion(
 				"WorkbinsContentMultiRegion",
 				new List<ViewActivator>
 				{
 					new ViewActivator
			        {
				        ViewType = typeof(IWorkbinsView),
				        ActivateView = true,
				        ViewName = "WorkbinsView",
				        CreateNewRegionManager = true
			        }
			});
 		}

 		// When the contact server check passes, the bottom region gets detail, notepad and case
 		// data views with ActivateOrder 30, 20 and 10. Otherwise it gets only the case data view
 		// with order 10.
 		if (IsAvailableUCS())
 		{
 			viewManager.AddViewsToRegion(
 				"WorkbinsTabBottomHistoryMultiRegion",
 				new List<ViewActivator>
 				{
 					new ViewActivator
 					{
						ViewType = typeof(IContactDetailView),
 						ViewName = "ContactDetailView",
 						CreateNewRegionManager = true,
 						Condition = delegate { return true; },
 						ActivateView = true,
 						ActivateOrder = 30
 					},
 					new ViewActivator
 					{
 						ViewName = "ContactHistoryNotepadView",
 						CreateNewRegionManager = true,
						Condition = delegate { return ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUseInteractionNotepad"]; },
						Callback = () => 
						{
							// The generic notepad view is paired here with the named
							// "ContactNotepadViewModel" registration, so it shows contact notes
							// rather than whatever an unnamed resolve would supply.
							INotepadView interactionNoteView = container.Resolve<INotepadView>();
							interactionNoteView.Model = container.Resolve<INotepadViewModel>("ContactNotepadViewModel");
							return interactionNoteView;
						},
						ActivateView = true,
						ActivateOrder = 20
						},
					new ViewActivator
					{
						ViewType = typeof(IStaticCaseDataView),
						ViewName = "ContactHistoryCaseDataView",
						CreateNewRegionManager = true,
						Condition = delegate { return true; },
						ActivateView = true,
						ActivateOrder = 10
					}
 				});
 		}
 		else
 		{
 			// The warning is written only when warn-level logging is enabled.
 			if (log.IsWarnEnabled)
 				log.Warn("The region WorkbinsTabBottomHistoryMultiRegion is not populated with NotePad and DetailView, no UCS Application connected");
 			viewManager.AddViewsToRegion(
 				"WorkbinsTabBottomHistoryMultiRegion",
 				new List<ViewActivator>
 				{
 					new ViewActivator
					{
						ViewType = typeof(IStaticCaseDataView),
						ViewName = "ContactHistoryCaseDataView",
						CreateNewRegionManager = true,
						Condition = delegate { return true; },
						ActivateView = true,
						ActivateOrder = 10
					},
				});
 		}

 		//myTeamWorkbin
 		if (WorkbinsOptions.Default.Task["InteractionWorkspace.Workbins.canUseMyTeamWorkbins"])
 		{
 			viewManager.AddViewsToRegion(
 				"WorkbinsExplorerMultiRegion",
 				new List<ViewActivator>
 				{
 					new ViewActivator
			        {
				        ViewType = typeof(ITeamLeadWorkbinsExplorerView),
						ActivateView = true,
				        ViewName = "MyTeamWorkbinsExplorerView",
				        CreateNewRegionManager = true
			        }
 				});
 		}

 		//interactionFiltersCollection
 		container.Resolve<IInteractionFilterConfiguration>();

 		// The filter configuration singleton is resolved just before this check, whatever the flag
 		// says, so it is created even when filters are disabled.
 		if (WorkbinsOptions.Default.Task["InteractionWorkspace.InteractionManagement.canUse"])
 		{
			interactionFilterConfigured = true;
 		}

 		if (interactionFilterConfigured)
 		{
			viewManager.AddViewsToRegion(
				"WorkbinsExplorerMultiRegion",
				new List<ViewActivator>
				{
					new ViewActivator
				    {
				    	ViewType = typeof(IInteractionFiltersExplorerView),
						ActivateView = true,
					    ViewName = "MyInteractionFiltersExplorerView",
				        CreateNewRegionManager = true
				    }
				});
 		}


		// DynamicOnly is set on this registration, unlike the other activators in this method.
		viewManager.AddViewsToRegion(
 			"EditableCaseDataRegion",
 			new List<ViewActivator>
 			{
 				new ViewActivator
				{
					ViewType = typeof(IEditableCaseDataWindow),
					ActivateView = true,
					ViewName = "EditableCaseDataView",
					CreateNewRegionManager = true,
					DynamicOnly = true
				}
 			});

 		// The count goes up once per enabled feature, starting from the field's initial 0. For
 		// example, workbins on, team workbins off and filters on gives 2, which selects the
 		// grouped menu below.
 		if (WorkbinsOptions.Default.Task["InteractionWorkspace.Workbins.canUse"])
 		{
 			nbInteractionManagementAndWorkbinsTasksAvailable++;
 		}

 		if (WorkbinsOptions.Default.Task["InteractionWorkspace.Workbins.canUseMyTeamWorkbins"])
 		{
 			nbInteractionManagementAndWorkbinsTasksAvailable++;
 		}

 		if (interactionFilterConfigured)
 		{
 			nbInteractionManagementAndWorkbinsTasksAvailable++;
 		}

 		// With two or more features, a single Interaction Management entry goes into the free menu
 		// region and each enabled feature becomes a sub-item in
 		// GadgetInteractionManagementMenuItemsRegion.
 		if (nbInteractionManagementAndWorkbinsTasksAvailable >= 2 )
 		{
 			//Interaction Management gadget menu
 			viewManager.ViewsByRegionName["GadgetFreeMenuItemsRegion"].Add(
 				new ViewActivator
			    {
			    	ViewType = typeof(IGadgetInteractionManagementMenuItem),
			    	ViewName = "InteractionManagementMenu",
			    	ActivateView = true
			    });


 			//Workbins menu
 			if (WorkbinsOptions.Default.Task["InteractionWorkspace.Workbins.canUse"])
 			{
 				viewManager.AddViewsToRegion(
 					"GadgetInteractionManagementMenuItemsRegion",
 					new List<ViewActivator>
 					{
 						new ViewActivator
				        {
					        ViewType = typeof(IGadgetWorkbinsMenuView),
					        ViewName = "WorkbinsMenu",
					        ActivateView = true
				        }
 					});
 			}

 			//MyTeamWorkbins menu
 			if (WorkbinsOptions.Default.Task["InteractionWorkspace.Workbins.canUseMyTeamWorkbins"])
 			{
 				viewManager.AddViewsToRegion(
 					"GadgetInteractionManagementMenuItemsRegion",
 					new List<ViewActivator>
 					{
 						new ViewActivator
				        {
					        ViewType = typeof(IGadgetTeamLeadWorkbinsMenuView),
					        ViewName = "MyTeamWorkbinsMenu",
					        ActivateView = true
				        }
 					});
 			}

 			if (interactionFilterConfigured)
 			{
 				viewManager.AddViewsToRegion(
 					                   "GadgetInteractionManagementMenuItemsRegion",
 									   new List<ViewActivator>
 									   {
 						                   new ViewActivator
										   {
											   ViewType = typeof(IGadgetInteractionFiltersMenuView),
											   ViewName = "GadgetInteractionQueuesMenu",
											   ActivateView = true
										   }
 									   });
 			}

 		}
		// no InteractionManagementMenu
		else
 		{
	 		//Workbins menu
	 		if (WorkbinsOptions.Default.Task["InteractionWorkspace.Workbins.canUse"])
	 		{
	 			// With fewer than two features, at most one of the three flags is true. So at most
	 			// one menu entry is added directly to the free menu region, with no grouping menu.
	 			viewManager.ViewsByRegionName["GadgetFreeMenuItemsRegion"].Add(new ViewActivator{
					ViewType = typeof(IGadgetWorkbinsMenuView),
					ViewName = "WorkbinsMenu",
					ActivateView = true
				});
	 		}

 			//MyTeamWorkbins menu
 			if (WorkbinsOptions.Default.Task["InteractionWorkspace.Workbins.canUseMyTeamWorkbins"])
 			{
 				viewManager.ViewsByRegionName["GadgetFreeMenuItemsRegion"].Add(new ViewActivator{
					ViewType = typeof(IGadgetTeamLeadWorkbinsMenuView),
					ViewName = "MyTeamWorkbinsMenu",
					ActivateView = true
				});
 			}
 			if (interactionFilterConfigured)
 			{
 				viewManager.ViewsByRegionName["GadgetFreeMenuItemsRegion"].Add(new ViewActivator{
					ViewType = typeof(IGadgetInteractionFiltersMenuView),
					ViewName = "GadgetInteractionQueuesMenu",
					ActivateView = true
				});
 			}
 		}
 	}

	/// <summary>
	/// Registers the commands.
	/// </summary>
	private void RegisterCommands()
	{
		log.Debug("RegisterCommands()");
		// This local variable hides the injected commandManager field, and the resolved instance
		// is the one used below.
		ICommandManager commandManager = container.Resolve<ICommandManager>();
		// Three chains — preselect by name, pull and push — all run the same
		// PreSelectedWorkbinByName command under the name "ShowSelectedDetail". Each of those
		// actions therefore ends by showing the selected workbin's detail.
		commandManager.AddCommandToChainOfCommand("WorkbinPreSelectedByName", new List<CommandActivator> { new CommandActivator { CommandType = typeof(PreSelectedWorkbinByName), Name = "ShowSelectedDetail" } });
		commandManager.AddCommandToChainOfCommand("WorkbinSelected", new List<CommandActivator> { new CommandActivator { CommandType = typeof(NewWorkbinSelected), Name = "NewWorkbinSelected" } });
		commandManager.AddCommandToChainOfCommand("WorkbinPullInteraction", new List<CommandActivator> { new CommandActivator { CommandType = typeof(PreSelectedWorkbinByName), Name = "ShowSelectedDetail" } });
		commandManager.AddCommandToChainOfCommand("WorkbinPushInteraction", new List<CommandActivator> { new CommandActivator { CommandType = typeof(PreSelectedWorkbinByName), Name = "ShowSelectedDetail" } });
		commandManager.AddCommandToChainOfCommand("InteractionFilterSelected", new List<CommandActivator> { new CommandActivator {CommandType = typeof(InteractionFilterSelectedCommand), Name = "InteractionFilterSelected"} });
	}
 	#region Privates
 	private bool IsAvailable()
 	{
 		// Looks up an available connection for the interaction server application type.
 		Torravan.Desktop.Modules.Core.SDK.Configurations.Cluster.IConnectionDefinition connection = configurationService.GetAvailableConnection(Torravan.Platform.Configuration.Protocols.Types.CfgAppType.CFGInteractionServer);
 		// A found connection counts only if it references an application; with no connection, or
 		// no referenced application, the module is treated as unavailable.
 		if (connection != null)
 		{
 			if (log.IsDebugEnabled)
 				log.DebugFormat("Get InxServer from {0}", connection);
 			//Return True if an Interaction Server has been found in the LCA
 			return connection.ReferenceApplication != null;
 		}
 		return false;
 	}

	/// <summary>
	/// Determines whether this instance is available UCS.
	/// </summary>
	/// <returns></returns>
	private bool IsAvailableUCS()
 	{
 		// The contacts task flag is checked first. When it is off, no connection lookup happens
 		// and the result is false.
 		if (WorkbinsOptions.Default.Task["InteractionWorkspace.Contacts.canUse"])
 		{
			// Same test as IsAvailable, but for the contact server application type: a connection
			// must exist and reference an application.
			Torravan.Desktop.Modules.Core.SDK.Configurations.Cluster.IConnectionDefinition connection = configurationService.GetAvailableConnection(Torravan.Platform.Configuration.Protocols.Types.CfgAppType.CFGContactServer);
 			if (connection != null)
 			{
 				if (log.IsDebugEnabled)
 					log.DebugFormat("Get ContactServer from {0}", connection);
 				//Return True if a Contact Server has been found in the LCA
 				return connection.ReferenceApplication != null;
 			}
 		}
 		return false;
 	}


	/// <summary>
	/// Runs at login, and acts only when neither the gadget nor the main view can be shown. It
	/// reuses the count and the filter flag computed by RegisterViewsWithRegions to choose between
	/// one grouped entry and individual entries in the system tray region.
	/// </summary>
	private void SystemTrayFreeMenu()
	{
		IApplicationCore applicationCore = container.Resolve<IApplicationCore>();

		//Put In System Tray if no gadget and no toolbar
		if (!applicationCore.IsItPossibleShowGadgetView &&
			!applicationCore.IsItPossibleShowMainView)
		{
			//Interaction Management gadget menu
			if (nbInteractionManagementAndWorkbinsTasksAvailable >= 2)
			{
				// Only the grouping entry is added to the tray here. Its sub-items were already
				// placed in GadgetInteractionManagementMenuItemsRegion during
				// RegisterViewsWithRegions.
				viewManager.ViewsByRegionName["SystemTrayFreeMenuItemsRegion"].Add(
					new ViewActivator
					{
						ViewType = typeof(IGadgetInteractionManagementMenuItem),
						ViewName = "InteractionManagementMenu",
						ActivateView = true
					});
			}
			else
			{
				//Workbins menu
				if (WorkbinsOptions.Default.Task["InteractionWorkspace.Workbins.canUse"])
				{
					// As in the gadget menu case, fewer than two features means at most one of
					// these three tray entries is added.
					viewManager.ViewsByRegionName["SystemTrayFreeMenuItemsRegion"].Add(new ViewActivator{
						ViewType = typeof(IGadgetWorkbinsMenuView),
						ViewName = "WorkbinsMenu",
						ActivateView = true
					});
				}

				//MyTeamWorkbins menu
				if (WorkbinsOptions.Default.Task["InteractionWorkspace.Workbins.canUseMyTeamWorkbins"])
				{
					viewManager.ViewsByRegionName["SystemTrayFreeMenuItemsRegion"].Add(new ViewActivator{
						ViewType = typeof(IGadgetTeamLeadWorkbinsMenuView),
						ViewName = "MyTeamWorkbinsMenu",
						ActivateView = true
					});
				}
				if (interactionFilterConfigured)
				{
					viewManager.ViewsByRegionName["SystemTrayFreeMenuItemsRegion"].Add(new ViewActivator{
						ViewType = typeof(IGadgetInteractionFiltersMenuView),
						ViewName = "GadgetInteractionQueuesMenu",
						ActivateView = true
					});
				}
			}
		}
	}

	/// <summary>
	/// Logon Event Handler
	/// </summary>
	/// <param name="o"></param>
	private void LoginEventHandler(object o)
	{
		// Invoked through the LoginPostEvent subscription made in Initialize.
		log.Debug("LoginEventHandler Begin");
		SystemTrayFreeMenu();
		log.Debug("LoginEventHandler End");
	}

	/// <summary>
	/// Logout Event Handler
	/// </summary>
	/// <param name="o"></param>
	private void LogoutEventHandler(object o)
	{
		log.Debug("LogoutEventHandler Begin");

		// Both event subscriptions are removed at the first logout, so a later login no longer
		// reaches LoginEventHandler. The PlaceLoggedOn handler attached in Initialize is not
		// removed here.
		eventAggregator.GetEvent<LoginPostEvent>().Unsubscribe(subscriptionTokenLoginEvent);
		eventAggregator.GetEvent<LogoutPreEvent>().Unsubscribe(subscriptionTokenLogoutEvent);

		log.Debug("LogoutEventHandler End");
	}
 	#endregion Privates
 	#endregion Methods
 }
}
