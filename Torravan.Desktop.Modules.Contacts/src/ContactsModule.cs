/*
 * Connects the contacts feature to the composite desktop shell. When the module loader calls
 * Initialize, the module first checks that the contact service is connected; if it is not, it
 * disables the contacts task and stops. Otherwise it adds the system attached-data keys, registers
 * type mappings in the Unity container, adds view activators to named regions of the view manager,
 * and splices contact commands into existing command chains. Then it connects the contact handler
 * to UCS, subscribes to the login and logout events and registers keyboard shortcuts. The login
 * handler registers the history manager and clears the temporary attachment folder; the logout
 * handler tears these down and removes both subscriptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.Inputs;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Contacts.Attributes;
using Torravan.Desktop.Modules.Contacts.ContactDetail;
using Torravan.Desktop.Modules.Contacts.ContactDirectory;
using Torravan.Desktop.Modules.Contacts.ContactHistory;
using Torravan.Desktop.Modules.Contacts.ContactInformation;
using Torravan.Desktop.Modules.Contacts.ContactMerge;
using Torravan.Desktop.Modules.Contacts.ContactNotepad;
using Torravan.Desktop.Modules.Contacts.CrossData;
using Torravan.Desktop.Modules.Contacts.Customer;
using Torravan.Desktop.Modules.Contacts.Customer.Contacted;
using Torravan.Desktop.Modules.Contacts.Customer.Helper;
using Torravan.Desktop.Modules.Contacts.DimSizeWnd;
using Torravan.Desktop.Modules.Contacts.Filter;
using Torravan.Desktop.Modules.Contacts.GraphicContact;
using Torravan.Desktop.Modules.Contacts.Gadget;
using Torravan.Desktop.Modules.Contacts.InteractionContainer;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Contacts.MainToolbarContainer;
using Torravan.Desktop.Modules.Contacts.MainToolbarContainer.ContactMenus;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Desktop.Modules.Contacts.HistoryMenu;
using Torravan.Desktop.Modules.Contacts.SearchContact;
using Torravan.Desktop.Modules.Contacts.Search;
using Torravan.Desktop.Modules.Contacts.Utils;
using Torravan.Desktop.Modules.Contacts.Decoder.Sms;
using Torravan.Desktop.Modules.Contacts.Decoder;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK.Contact;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView;
using Torravan.Desktop.Modules.Windows.Views.Common.StaticCaseData;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;
using Torravan.Desktop.Modules.Windows.Views.Toolbar;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.Separator;
using Torravan.Desktop.Modules.InteractionSearch;
using Torravan.Desktop.Modules.InteractionSearch.Views;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Configuration.Protocols;
namespace Torravan.Desktop.Modules.Contacts
{
using System.Collections.Generic;
using Torravan.Enterprise.Commons.Collections;
/// <summary>
/// Implements the Composite IModule contract, whose Initialize method is the module's entry point.
/// All registration work flows from Initialize through the fields below, which hold services shared
/// by every method here.
/// </summary>
internal class ContactsModule : IModule
{
    #region Members

    /// <summary>
    /// The container is used both to register this module's mappings, in RegisterViewsAndServices,
    /// and to resolve services later, in Initialize and the login and logout handlers.
    /// </summary>
    private readonly IUnityContainer container;
    private readonly IRegionManager regionManager;
    private readonly IEventAggregator eventAggregator;
    /// <summary>
    /// Holds view activators keyed by region name; this module adds entries with AddViewsToRegion
    /// and by indexing ViewsByRegionName directly.
    /// </summary>
    private readonly IViewManager viewManager;
    /// <summary>
    /// Holds the command chains keyed by name. This module inserts its own CommandActivator entries
    /// into existing chains and creates new chains.
    /// </summary>
    private readonly ICommandManager commandManager;
    /// <summary>
    /// Kept so that LogoutEventHandler can remove this subscription; it stays null if Initialize
    /// returned early.
    /// </summary>
    private SubscriptionToken subscriptionTokenLoginEvent;
    private SubscriptionToken subscriptionTokenLogoutEvent;

    /// <summary>
    /// A child logger created in the constructor from the injected logger, so entries from this
    /// module carry the "ContactsModule" name.
    /// </summary>
    private readonly ILogger log;
    /// <summary>
    /// Five attached-data key names that Initialize hands to
    /// KeyValueCollectionParser.AddKeyToParser before any other registration. Being static
    /// readonly, the array is shared by every instance and is never reassigned.
    /// </summary>
    private static readonly string[] SystemKeys = new[]
                                                          {
                                                              "GCS_TransferringAgentName",
                                                              "GCS_TransferringNotepad",
                                                              "GCS_TransferringDate",
                                                              "GCS_TransferringReason",
                                                              "GCS_TransferringEmployeeId",
                                                          };
    #endregion

    #region Constructor
    /// <summary>
    /// Stores the injected services and creates the ContactsOptions instance. It only stores and
    /// configures; views, services and subscriptions are all set up later by Initialize.
    /// </summary>
    public ContactsModule(
        IUnityContainer container,
        IRegionManager regionManager,
        IEventAggregator eventAggregator,
        IViewManager viewManager,
        ILogger log,
        IConfigManager configManager,
        IAgent agent,
        ICommandManager commandManager)
    {
        // Takes the child logger from the parameter before the first Debug call, so the
        // constructor's own trace already goes to the named child logger.
        this.log = log.CreateChildLogger("ContactsModule");
        this.log.Debug("ContactsModule()");
        this.container = container;
        this.regionManager = regionManager;
        this.eventAggregator = eventAggregator;
        this.viewManager = viewManager;
        // ContactsOptions.CreateInstance must run before any read of ContactsOptions.Default.
        // Initialize, RegisterViewsAndServices and ClenUpTemporaryFolder all read Default, and the
        // constructor is the only place here that creates it.
        ContactsOptions.CreateInstance(configManager);
        this.commandManager = commandManager;
    }
    #endregion

    #region Public methods

    /// <summary>
    /// Removes each subdirectory named "MailAttachments" directly under the configured temporary
    /// attachment path. Both event handlers call it inside try/catch blocks, so a failure here is
    /// logged and does not stop login or logout.
    /// </summary>
    public void ClenUpTemporaryFolder()
    {
        // If the configured directory does not exist, the GetDirectories call below throws
        // DirectoryNotFoundException; the callers' catch blocks absorb it.
        string path = ContactsOptions.Default.PathTempAttachment; 
        DirectoryInfo di = new DirectoryInfo(path);
        // GetDirectories returns only the immediate children, so a "MailAttachments" folder nested
        // deeper is not found or removed.
        DirectoryInfo[] dis = di.GetDirectories();
        foreach (DirectoryInfo diselected in dis)
        {
            // String == is an ordinal, case-sensitive comparison: "MailAttachments" matches, while
            // "mailattachments" does not and is left in place.
            if (diselected.Name == "MailAttachments")
            {
                log.Debug("Cleaning up Temporary Attachment Storage ...");
                // Delete(true) removes the folder recursively, with all its files and subfolders;
                // without the flag, deleting a non-empty directory throws IOException.
                diselected.Delete(true);
            }              
        }
    }

    /// <summary>
    /// Runs the whole module setup. The order matters: the availability check comes first, then the
    /// system keys, then the container registrations, then the resolve of the contact handler that
    /// those registrations supply, and finally the event subscriptions, region skeletons and
    /// shortcuts.
    /// </summary>
    public void Initialize()
    {
        // IsAvailable returns false only when the contact service resolves and reports that it is
        // not connected. In that case the task named below is disabled and the method returns
        // before registering anything or subscribing to login and logout, so the module stays
        // inert.
        if (IsAvailable() == false)
        {
            log.InfoFormat("ContactsModule, the task '{0}' is disabled", "InteractionWorkspace.Contacts.canUse");
            Extensions.DisableTask("InteractionWorkspace.Contacts.canUse");
            return;
        }

        // Adds the five SystemKeys names to the shared parser before any view or command
        // registered here can run.
        KeyValueCollectionParser.AddKeyToParser(SystemKeys);
        // The IsDebugEnabled guard skips building the KeysToString text when debug logging is off.
        if (log.IsDebugEnabled)
        {
            log.DebugFormat("Add contact system keys \nSystem Keys:{0}", KeyValueCollectionParser.KeysToString());
        }

        // Must run before the Resolve below: IContactHandling is mapped inside
        // RegisterViewsAndServices as a container singleton, so the handler connected here is the
        // same instance that LogoutEventHandler later disconnects.
        this.RegisterViewsAndServices();

        var handler = container.Resolve<IContactHandling>();
        // Opens the UCS connection before the login subscription exists, so the connection is
        // already up when LoginEventHandler runs.
        handler.ConnectToUCS();

        // PublisherThread runs the handler on the thread that publishes the event. The final true
        // asks the event to keep a strong reference to this module's handler, so the subscription
        // stays alive while the module has no other references.
        this.subscriptionTokenLoginEvent = eventAggregator.GetEvent<LoginPostEvent>().Subscribe(LoginEventHandler, ThreadOption.PublisherThread, true);
        // The logout handler removes both this subscription and the login subscription.
        this.subscriptionTokenLogoutEvent = eventAggregator.GetEvent<LogoutPreEvent>().Subscribe(LogoutEventHandler, ThreadOption.PublisherThread, true);        

        //Register skeleton of region views (use in navigation)
        this.viewManager.AddViewsToRegion(
            "RootContactDirectoryViewRegion",
            new List <ViewActivator>{ new ViewActivator {
            // Adds the merge window to its root region as a DynamicOnly activator with its own
            // region manager; like the search and calendar windows below, it is kept as a
            // navigation skeleton.
            ViewType = typeof(IContactMergeWindow), 
            ActivateView = true, 
            ViewName = "ContactMergeWindow",
            CreateNewRegionManager=true,
            DynamicOnly=true} });
        // Dynamic Views           
        this.viewManager.AddViewsToRegion(
            "RootContactSearchDirectoryViewRegion",
            new List<ViewActivator>{new ViewActivator {
            // Search window skeleton, set up the same way as the merge window: DynamicOnly,
            // activated, and given a new region manager.
            ViewType = typeof(IContactSearchWindow),
            ActivateView=true,
            ViewName = "ContactSearchWindow",
            CreateNewRegionManager = true,
            DynamicOnly = true} });

        this.viewManager.AddViewsToRegion(
            "RootCalendarViewRegion",
            new List<ViewActivator>{new ViewActivator {
            // Fully qualified because the calendar window interface lives in the CalendarWindow
            // namespace, which is not imported with a using directive.
            ViewType = typeof(Torravan.Desktop.Modules.Contacts.CalendarWindow.ICalendarWindowView),
            ActivateView=true,
            ViewName = "CalendarWindowView",
            CreateNewRegionManager = true,
            DynamicOnly = true} });

        // manage specific shortcut
        var keyboardManager = container.Resolve<IKeyboardManager>();

        // Binds the contact information view's save routed command to the key gesture configured
        // in ContactsOptions, scoped to the gadget window. The last argument is the configuration
        // key name for that shortcut.
        keyboardManager.RegisterInputBinding(
            ContactInformationView.SaveInformationRoutedCommand,
            ContactsOptions.Default.ShortcutContactSave,
            KeyBindingSource.GadgetWindow,
            "keyboard.shortcut.contact.save");

        // Reset shortcut, with the same gadget window scope as save.
        keyboardManager.RegisterInputBinding(
            ContactInformationView.ResetInformationRoutedCommand,
            ContactsOptions.Default.ShortcutContactReset,
            KeyBindingSource.GadgetWindow,
            "keyboard.shortcut.contact.reset");

        // Assign-contact shortcut, scoped to the interaction custom view rather than the gadget
        // window, unlike the save and reset shortcuts above.
        keyboardManager.RegisterInputBinding(
            ContactInformationView.AssignContactRoutedCommand,
            ContactsOptions.Default.ShortcutAssignContact,
            KeyBindingSource.InteractionCustomView,
            "keyboard.shortcut.contact.assigncontact");
    }
    #endregion

    #region Protected methods

    /// <summary>
    /// Runs in three phases: container mappings, region view activators, and changes to the command
    /// chains. The activators and commands refer to interface types registered in the first phase.
    /// Several region entries depend on the contact service being connected and on task flags in
    /// ContactsOptions.
    /// </summary>
    protected void RegisterViewsAndServices()
    {
        #region Register type
        // A RegisterType call without a lifetime manager gives a Unity transient mapping, so every
        // Resolve builds a new instance. Only the calls that pass
        // ContainerControlledLifetimeManager return one shared instance per container.
        this.container.RegisterType<IMainToolbarContainerViewModel, MainToolbarContainerViewModel>();
        this.container.RegisterType<IMainToolbarContainerButtonView, MainToolbarContainerButtonView>();
        this.container.RegisterType<IMainToolbarContainerView, MainToolbarContainerView>();

        this.container.RegisterType<IInteractionContainerViewModel, InteractionContainerViewModel>();
        
        this.container.RegisterType<IInteractionContainerSideButtonView, InteractionContainerSideButtonView>();
        this.container.RegisterType<IInteractionContainerPopupSideButtonView, InteractionContainerPopupSideButtonView>();
        this.container.RegisterType<IInteractionContainerPopupSideButtonViewModel, InteractionContainerPopupSideButtonViewModel>();
        this.container.RegisterType<IContactMenu, ContactMenu>();
        this.container.RegisterType<IInteractionContainerView, InteractionContainerView>();

        // The directory view and its model are resolved per use; the same IContactDirectoryView
        // type is later placed in several regions under different view names.
        this.container.RegisterType<IContactDirectoryView, ContactDirectoryView>();
        this.container.RegisterType<IContactDirectoryViewModel, ContactDirectoryViewModel>();

        this.container.RegisterType<IContactInformationView, ContactInformationView>();
        this.container.RegisterType<IContactInformationViewModel, ContactInformationViewModel>();

        this.container.RegisterType<IMyContactHistoryView, ContactHistoryView>();
        this.container.RegisterType<IContactHistoryViewModel, ContactHistoryViewModel>();
        this.container.RegisterType<IFilterInteraction, FilterInteraction>();
        this.container.RegisterType<IInteractionItemViewModel, InteractionItemViewModel>();

        //Detail History
        this.container.RegisterType<IContactDetailView, ContactDetailView>();
        this.container.RegisterType<IContactDetailViewModel, ContactDetailViewModel>();

        //interaction search view
        this.container.RegisterType<IInteractionControlExtension, InteractionSearchControlExtension>(
            "InteractionSearch", 
            new ContainerControlledLifetimeManager());

        // A named registration lets several IContactDetailControlExtension implementations sit
        // side by side in the container; this one is a singleton under its own name.
        this.container.RegisterType<IContactDetailControlExtension, FormerContactDetailControlExtension>(
            "FormerContactDetailControlExtension",
            new ContainerControlledLifetimeManager());

        this.container.RegisterType<IFormerContactDetailContentView, FormerContactDetailContentView>();
        this.container.RegisterType<IFormerContactDetailContentViewModel, FormerContactDetailContentViewModel>();
        //Advanced Filter
        this.container.RegisterType<IAdvancedFilterMediaType, AdvancedFilterMediaType>();

        //Contact Merge
        this.container.RegisterType<IContactMergeWindow, ContactMergeWindow>();
        this.container.RegisterType<IContactMergeWindowModel, ContactMergeWindowModel>();
        this.container.RegisterType<CalendarWindow.ICalendarWindowView, CalendarWindow.CalendarWindowView>();
        this.container.RegisterType<CalendarWindow.ICalendarWindowViewModel, CalendarWindow.CalendarWindowViewModel>();

        //Register service
        this.container.RegisterType<IContactAttributes, ContactAttributes>(new ContainerControlledLifetimeManager());
        this.container.RegisterType<IInteractionContactAttributes, InteractionContactAttributes>();

        // The manager of interaction contact attributes is a container singleton, while each
        // IContactAttributeField resolve below gives a fresh object.
        this.container.RegisterType<IManagerInteractionContactAttributes, ManagerInteractionContactAttributes>(new ContainerControlledLifetimeManager());
        this.container.RegisterType<IContactAttributeField, ContactAttributeField>();
        // IWContact.IWContact and IWInteraction.IWInteraction name the class inside the namespace
        // of the same name, because the bare name would refer to the namespace.
        this.container.RegisterType<IIWContact, IWContact.IWContact>();
        this.container.RegisterType<IIWInteraction, IWInteraction.IWInteraction>();
        this.container.RegisterType<IIWInteractionContent, IWInteractionContent>();

        this.container.RegisterType<IDataContact, DataContact>();          
        this.container.RegisterType<IDataInteraction, DataInteraction>();
        this.container.RegisterType<IGraphicContact, GraphicContact.GraphicContact>();
        this.container.RegisterType<IGraphicInteraction, GraphicInteraction>();    
        this.container.RegisterType<IAttibuteInfoPrimaryView, AttibuteInfoPrimaryView>();
        this.container.RegisterType<IContactRequestResponse, ContactRequestResponse>();
        this.container.RegisterType<IInteractionRequestResponse, InteractionRequestResponse>();
        this.container.RegisterType<IDocumentRequestResponse, DocumentRequestResponse>();
        this.container.RegisterType<IContactHandlingResponse, ContactHandlingResponse>();
        this.container.RegisterType<IContactHandlingLookupOrCreateResponse, ContactHandlingLookupOrCreateResponse>();
        this.container.RegisterType<IInteractionHandlingResponse, InteractionHandlingResponse>();
        this.container.RegisterType<IInteractionContentHandlingResponse, InteractionContentHandlingResponse>();


        this.container.RegisterType<IContactAttributeInfo, ContactAttributeInfo>();
        this.container.RegisterType<IIndexPropertiesResponse, IndexPropertiesResponse>();
        this.container.RegisterType<IUpdateInteractionResponse, UpdateInteractionResponse>();
        this.container.RegisterType<IHistoryContext, HistoryContext>();
        this.container.RegisterType<IInteractionSearchFilter, InteractionSearchFilter>();
        this.container.RegisterType<IGenericTopHeaderDetail, GenericTopHeaderDetail>();
        this.container.RegisterType<IAttachmentGraphic, AttachmentGraphic>();
        this.container.RegisterType<IEmailHeaderGraphic, EmailHeaderGraphic>();
        this.container.RegisterType<IWorkItemHeaderGraphic, WorkItemHeaderGraphic>();
        this.container.RegisterType<IVoiceHeaderGraphic, VoiceHeaderGraphic>();
        this.container.RegisterType<IListAttachmentGraphic, ListAttachmentGraphic>();

        this.container.RegisterType<IUCSContentHelper, UCSContentHelper>();
        // A container singleton: Initialize connects this instance to UCS and LogoutEventHandler
        // disconnects it, so both calls act on one object.
        this.container.RegisterType<IContactHandling, ContactHandling>(new ContainerControlledLifetimeManager());
        // IContactRequests is mapped to the same ContactHandling class, also with a
        // container-controlled lifetime.
        this.container.RegisterType<IContactRequests, ContactHandling>(new ContainerControlledLifetimeManager());
        // A singleton, so the Register call in LoginEventHandler and the Unregister call in
        // LogoutEventHandler act on the same history manager.
        this.container.RegisterType<IContactHistoric, ContactHistoric>(new ContainerControlledLifetimeManager());

        //MyContactsHistoricMenu
        this.container.RegisterType<IHistoryMenuView, HistoryMenuView>(new ContainerControlledLifetimeManager());
        this.container.RegisterType<IGadgetMyHistoricNemuView, GadgetMyHistoricNemuView>(new ContainerControlledLifetimeManager());

        //ContactNotepadViewModel
        this.container.RegisterType<IOpenMediaContactNotePadManager, OpenMediaContactNotePadManager>();

        // Must be registered with a unique name, to be instantiated by the Extension.
        this.container.RegisterType<INotepadViewModel, ContactNotepadViewModel>("ContactNotepadViewModel");
        
        // Dimension Windows
        this.container.RegisterType<IInteractionContactSizeManager, InteractionContactSizeManager>();
        // The two size managers are transient, so each resolving view gets its own instance.
        this.container.RegisterType<ITabDetailViewSizeManager, TabDetailViewSizeManager>();

        this.container.RegisterType<IContactSearchWindowModel, ContactSearchWindowModel>();
        this.container.RegisterType<IContactSearchWindow, ContactSearchWindow>();
        this.container.RegisterType<ITargetObject, TargetObject>();
        this.container.RegisterType<IContactObjectSearch, ContactObjectSearch>();

        //Register Utils
        this.container.RegisterType<IAgentDisplayNameManager, AgentDisplayNameManager>(new ContainerControlledLifetimeManager());

        // Register SMS connector
        this.container.RegisterType<ISmsDecoder, SmsDecoder>(new ContainerControlledLifetimeManager());
        // Register SMS Interaction Message (mostly used on history)
        this.container.RegisterType<ISmsMessage, SmsMessage>();

        //OpenHistoryHelper service
        container.RegisterType<IOpenHistoryHelper, OpenHistoryHelper>(new ContainerControlledLifetimeManager());
        container.RegisterType<ICustomFiltersHelper, CustomFiltersHelper>(new ContainerControlledLifetimeManager());

        //Interaction Queue View
        container.RegisterType<IInteractionQueueViewModel, InteractionQueueViewModel>();
        container.RegisterType<IInteractionQueueView, InteractionQueueView>();

        //Contact Notification
        container.RegisterType<IContactNotificationViewModel, ContactNotificationViewModel>();
        container.RegisterType<IContactNotificationView, ContactNotificationView>();

        container.RegisterType<IGadgetContactMenuView, GadgetContactMenuView>();

        // Named registration of a command element under "CleanConnectionInformationCommand"; it
        // can be resolved only by that name.
        container.RegisterType<IElementOfCommand, CleanConnectionInformationCommand>("CleanConnectionInformationCommand");

        // The extension manager and query storage are container singletons, shared by every
        // consumer; TCHelper is transient.
        container.RegisterType<IContactExtensionManager, ContactExtensionManager>(new ContainerControlledLifetimeManager());
        container.RegisterType<ITCHelper, TCHelper>();
        container.RegisterType<IQueryStorage, QueryStorage>(new ContainerControlledLifetimeManager());
        this.container.RegisterType<IHamburgerMenuItem, HamburgerMenuItem>();

        // Register the visual part of the Interaction Search
        this.container.RegisterType<IInteractionSearchView, InteractionSearchView>(new ContainerControlledLifetimeManager());

        // Register the business part of all the Interaction search processing (ViewModel)
        this.container.RegisterType<IInteractionSearchViewModel, InteractionSearchViewModel>(new ContainerControlledLifetimeManager());

        // Register the size manager of interaction search.
        this.container.RegisterType<IInxSearchSizeManager, InxSearchSizeManager>(new ContainerControlledLifetimeManager());    


        #endregion
        #region Content Region Action 

        // Views And associate action to add to region
        var handler = container.Resolve<IContactService>();
        // Note that this resolves IContactService, not IContactHandling. The same local is reused
        // in the conditions further down: when it is null or not connected, the toolbar,
        // hamburger, case side-button, gadget menu, My History and interaction search entries are
        // all left out.
        if (handler != null && handler.IsConnected)
        {            
            if (ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUse"] && ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUseContactDirectory"])
            {
                // Insert(1) places the toolbar container second in the worksheet toolbar list,
                // after whatever entry already sits at index 0. ActivateView false registers the
                // activator without activating the view at once.
                viewManager.ViewsByRegionName["ToolbarWorksheetRegion"].Insert(1, new ViewActivator
                {
                    ViewType = typeof(IMainToolbarContainerView),
                    ActivateView = false,
                    ViewName = "MainToolbarContainerView"
                });
            }

            if (ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUse"] && ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUseContactDirectory"])
            {
                // The hamburger entries use sort indices 499 for interaction search (added later),
                // 500 for the contact menu and 510 for the separator, which fixes their relative
                // order whichever code adds them.
                this.viewManager.ViewsByRegionName["ToolbarHamburgerButtonRegion"].Add(new ViewActivator
                {
                    ViewType = typeof(IContactMenu),
                    ActivateView = true,
                    ViewName = "ContactMenuView",
                    SortIndexOrder = Convert.ToInt32(500)
                });

                this.viewManager.ViewsByRegionName["ToolbarHamburgerButtonRegion"].Add(new ViewActivator
                {
                    ViewType = typeof(ISeparatorMenuItem),
                    ActivateView = true,
                    ViewName = "SeparatorContactMenuView",
                    SortIndexOrder = Convert.ToInt32(510)
                });
            }
        }
       
        // These unconditional regions get their views whether or not the contact service is
        // connected.
        this.viewManager.AddViewsToRegion(
            "ContactDirectoryRegion",
             new List<ViewActivator>
                    {
                        new ViewActivator
                            {
                                ViewType = typeof(IContactDirectoryView),
                                ViewName = "ContactDirectoryView",
                                ActivateView = true
                            }
                    });

        this.viewManager.AddViewsToRegion(
            "ContactInformationRegion",
            new List<ViewActivator>
                    {
                        new ViewActivator
                            {
                                ViewType = typeof(IContactInformationView),
                                ViewName = "ContactInformationView",
                                ActivateView = true
                            }
                    });

        this.viewManager.AddViewsToRegion(
            "ContactHistoryRegion",
            new List<ViewActivator>
                    {
                        new ViewActivator
                            {
                                ViewType = typeof(IMyContactHistoryView),
                                ViewName = "ContactHistoryView",
                                ActivateView = true
                            }
                    });

        // The same error view type serves the directory, information and history error regions;
        // each registration has its own view name, so the three stay separate entries.
        this.viewManager.AddViewsToRegion(
            "ContactDirectoryErrorRegion",
             new List<ViewActivator>
                    {
                        new ViewActivator
                            {
                                ViewType = typeof(ILastAlertErrorView),
                                ViewName = "ContactDirectoryErrorView",
                                ActivateView = true
                            }
                    });

        this.viewManager.AddViewsToRegion(
            "ContactInformationErrorRegion",
             new List<ViewActivator>
                    {
                        new ViewActivator
                            {
                                ViewType = typeof(ILastAlertErrorView),
                                ViewName = "ContactInformationErrorView",
                                ActivateView = true
                            }
                    });

        // The Condition delegate comes from InteractionContainerViewModel and decides at
        // activation time whether the interaction container appears; ActivateView false defers
        // activation.
        this.viewManager.ViewsByRegionName["InteractionWorksheetRegion"].Add(new ViewActivator
        {
            ViewType = typeof(IInteractionContainerView),
            ActivateView = false,
            ViewName = "InteractionContainerView",
            Condition = InteractionContainerViewModel.InteractionContainerViewModelCondition
        });

        // CaseContactRegion is given an empty activator list here; the conditional Add calls below
        // then index ViewsByRegionName by this name to add the information and history views.
        this.viewManager.AddViewsToRegion(
            "CaseContactRegion",
            new List<ViewActivator>());

        // The whole case-related group depends on a connected contact service and the canUse task
        // flag. The side-button and assign-directory entries need either the history or the
        // information flag; the views in the case region need their own flags.
        if (handler!=null && handler.IsConnected && ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUse"])
        {
            // These two flags are read from WindowsOptions, while the nested checks below read the
            // same task names from ContactsOptions.
            if (WindowsOptions.Default.Task["InteractionWorkspace.Contacts.canUseContactHistory"]
                || WindowsOptions.Default.Task["InteractionWorkspace.Contacts.canUseContactInformation"])
            {

                this.viewManager.ViewsByRegionName["CaseViewSideButtonRegion"].Add(
            new ViewActivator
            {
                ViewType = typeof(IInteractionContainerSideButtonView),
                ActivateView = true,
                ViewName = "InteractionContainerSideButtonView",
                DynamicOnly = true
            });

                // The popup side button is not activated up front; its Condition delegate decides
                // at activation time whether it shows.
                this.viewManager.ViewsByRegionName["CaseViewPopupSideButtonRegion"].Add(
                new ViewActivator
                {
                    ViewType = typeof(IInteractionContainerPopupSideButtonView),
                    ActivateView = false,
                    ViewName = "InteractionContainerPopupSideButtonView",
                    Condition = InteractionContainerViewModel.InteractionContainerPopupSideButtonCondition
                });

                // Assigning a contact uses its own directory view instance, named
                // "AssignContactDirectoryView", with a separate region manager so that it does not
                // share regions with the main directory.
                this.viewManager.AddViewsToRegion(
                    "AssignContactDirectoryRegion",
                        new List<ViewActivator>
                            {
                                new ViewActivator
                                    {
                                        ViewType = typeof(IContactDirectoryView),
                                        ActivateView = true,
                                        ViewName = "AssignContactDirectoryView",
                                        CreateNewRegionManager = true
                                    }
                            });
            }
            if (ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUseContactInformation"])
            {
                // ActivateOrder 20 for information against 10 for history (below) sets the
                // relative activation order of the two case tabs.
                this.viewManager.ViewsByRegionName["CaseContactRegion"].Add(
                    new ViewActivator
                    {
                        ViewType = typeof(IContactInformationView),
                        ViewName = "InteractionContactInformationView",
                        ActivateView = true,
                        ActivateOrder = 20,
                        CreateNewRegionManager = true
                    });
            }
            if (ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUseContactHistory"])
            {
                this.viewManager.ViewsByRegionName["CaseContactRegion"].Add(
                    new ViewActivator
                    {
                        ViewType = typeof(IMyContactHistoryView),
                        ViewName = "InteractionContactHistoryView",
                        ActivateView = true,
                        ActivateOrder = 10,
                        CreateNewRegionManager = true
                    });
            }

            // Adds the contact menu to the gadget free-menu region when contacts are usable;
            // LoginEventHandler adds the same view type to the system tray region under other
            // conditions.
            this.viewManager.ViewsByRegionName["GadgetFreeMenuItemsRegion"].Add(
                new ViewActivator
                {
                    ViewType = typeof(IGadgetContactMenuView),
                    ViewName = "ContactMenu",
                    ActivateView = true
                });
        }

        this.viewManager.AddViewsToRegion(
            "ContactHistoryErrorRegion",
            new List<ViewActivator>
                    {
                        new ViewActivator
                            {
                                ViewType = typeof(ILastAlertErrorView),
                                ViewName = "ContactHistoryErrorView",
                                ActivateView = true
                            }
                    });

        // The multi-region directory and the alternative-region directory (below) use identical
        // activators, both gated by the canUseContactDirectory flag and each with its own region
        // manager.
        if (ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUseContactDirectory"])
        {
            this.viewManager.AddViewsToRegion(
                "ContactDirectoryMultiRegion",
                new List<ViewActivator>
                    {
                        new ViewActivator
                            {
                                ViewType = typeof(IContactDirectoryView),
                                ActivateView = true,
                                ViewName = "ContactDirectoryView",
                                CreateNewRegionManager = true
                            }
                    });
        }

        if (ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUseContactDirectory"])
        {
            this.viewManager.AddViewsToRegion(
                "ContactDirectoryAlternativeRegion",
                new List<ViewActivator>
                {
                    new ViewActivator
                    {
                        ViewType = typeof(IContactDirectoryView),
                        ActivateView = true,
                        ViewName = "ContactDirectoryView",
                        CreateNewRegionManager = true
                    }
                });
        }

        // Unlike the case region, these entries are always registered, and the anonymous delegates
        // read the task flags each time the Condition is invoked, so the current flag value
        // decides visibility at activation rather than now.
        this.viewManager.AddViewsToRegion(
            "ContactInfoHistoryMultiRegion",
                new List<ViewActivator>
                    {
                        new ViewActivator {
                            ViewType = typeof(IContactInformationView), 
                            ActivateView=true,
                            ActivateOrder=20,
                            ViewName = "ContactInformationView",
                            CreateNewRegionManager = true,
                            Condition = delegate { return ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUseContactInformation"]; }}, 
                        new ViewActivator {
                            ViewType = typeof(IMyContactHistoryView), 
                            ActivateView=true, 
                            ActivateOrder=10,
                            ViewName = "ContactHistoryView",
                            CreateNewRegionManager = true,
                            Condition = delegate { return ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUseContactHistory"]; }}
                    });

        // Three bottom tabs with ActivateOrder 30 (detail), 20 (notepad) and 10 (case data). The
        // notepad entry has no ViewType; its Callback builds the view instead.
        this.viewManager.AddViewsToRegion(
                "ContactTabBottomHistoryMultiRegion",
                new List<ViewActivator>
                {
                        new ViewActivator {
                            ViewType = typeof(IContactDetailView), 
                            ViewName = "ContactDetailView",
                            CreateNewRegionManager = true,
                            Condition = delegate { return ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUseContactHistoryDetail"]; },
                            ActivateView=true, 
                            ActivateOrder=30
                        },
                        new ViewActivator
                        {
                            ViewName = "ContactHistoryNotepadView",
                            CreateNewRegionManager = true,
                            Condition = delegate { return ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUseContactHistoryNotePad"]; },
                            Callback = () =>
                            {
                                // The Callback resolves a notepad view and sets its Model from the
                                // "ContactNotepadViewModel" named registration. Because that
                                // mapping is transient, each invocation gets a new view model; the
                                // name must match the registration string exactly, or the resolve
                                // fails.
                                INotepadView notepadView = this.container.Resolve<INotepadView>();
                                notepadView.Model = this.container.Resolve<INotepadViewModel>("ContactNotepadViewModel");

                                return notepadView;
                            },
                            ActivateView = true,
                            ActivateOrder=20
                        },
                        new ViewActivator {
                            ViewType = typeof(IStaticCaseDataView), 
                            ViewName = "ContactHistoryCaseDataView",
                            CreateNewRegionManager = true,
                            Condition = delegate { return ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUseContactHistoryCaseData"]; },
                            ActivateView=true, 
                            ActivateOrder=10
                        }}
                );


        // DynamicOnly with a new region manager, the same flags as the merge and search window
        // skeletons in Initialize.
        this.viewManager.AddViewsToRegion(
                "ContactDetailRegion",
                new List<ViewActivator>
                {
                        new ViewActivator {
                            ViewType = typeof(IFormerContactDetailContentView),
                            ActivateView = true,
                            ViewName = "FormerContactDetailContentView",
                            DynamicOnly = true,
                            CreateNewRegionManager = true
                        }
                });

        // Merge Ordinary contact directory
        this.viewManager.AddViewsToRegion(
            "MergeContactDirectoryRegion",
                new List<ViewActivator>
                {
                        new ViewActivator {
                            // The merge and search directories reuse IContactDirectoryView under
                            // distinct view names, each with its own region manager, so they do
                            // not interfere with the main directory instance.
                            ViewType = typeof(IContactDirectoryView),
                            ActivateView = true,
                            ViewName = "MergeContactDirectoryView",
                            CreateNewRegionManager = true
                        }

                });

        //Search View
        this.viewManager.AddViewsToRegion(
            "SearchContactDirectoryRegion",
                new List<ViewActivator>
                {
                        new ViewActivator {
                            ViewType = typeof(IContactDirectoryView),
                            ActivateView = true,
                            ViewName = "SearchContactDirectoryView",
                            CreateNewRegionManager = true
                        }

                });

        //Attachment
        this.viewManager.AddViewsToRegion(
            "ControlListAttachmentRegion",
            new List<ViewActivator>
                {
                    new ViewActivator
                        {
                            // The attachment list view is registered unconditionally for the
                            // attachment control region.
                            ViewType = typeof(IAttachmentView),
                            ViewName = "ControlListAttachmentView",
                            ActivateView = true
                        }
                });

        // My History needs a connected contact service plus both the canUse and
        // canUseContactMyHistory flags; all three entries below are added together or not at all.
        if (handler!=null && handler.IsConnected && ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUse"] && ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUseContactMyHistory"])
        {
            // StartEvent replaces the context with a new dictionary copied from the incoming one
            // plus two keys. For example, {"A":1} becomes {"A":1,
            // "ContactMode":"ContactMyHistory", "IsContactOwnerIdScope":true}, and the caller's
            // dictionary is left unchanged. The incoming context must be an IDictionary<string,
            // object>; otherwise the as-cast yields null and the copy constructor throws
            // ArgumentNullException. It must also not already hold either key, because the
            // initializer's Add would throw ArgumentException.
            this.viewManager.ViewsByRegionName["ToolbarWorkplaceRegion"].Insert(1, new ViewActivator
            {
                ViewType = typeof(IMyContactHistoryView),
                ViewName = "MyContactHistory",
                ActivateView = true,
                StartEvent = (ref object context) => context = new Dictionary<string, object>(context as IDictionary<string, object>) { { "ContactMode", "ContactMyHistory" }, { "IsContactOwnerIdScope", true } }
            });
            // The workspace menu entry and the gadget menu entry below share the view name
            // "MyHistoryMenu" but sit in different regions with different view types, both
            // registered as singletons.
            this.viewManager.ViewsByRegionName["WorkspaceMenuRegion"].Insert(1, new ViewActivator
            {
                ViewType= typeof (IHistoryMenuView),
                ViewName = "MyHistoryMenu",
                ActivateView = false
            });
            this.viewManager.ViewsByRegionName["GadgetMyWorkspaceMenuItemsRegion"].Add(new ViewActivator
            {
                ViewType = typeof(IGadgetMyHistoricNemuView),
                ViewName = "MyHistoryMenu",
                ActivateView = false
            });
        }     

        // Insert(0) puts the voice notepad first in the interaction details list. The Callback
        // builds the view the same way as the history notepad, and
        // ContactNotepadViewModelCondition decides whether it applies.
        this.viewManager.ViewsByRegionName["InteractionDetailsRegion"].Insert(0, new ViewActivator
        {
            ViewName = "NotepadVoiceNotepadView",
            CreateNewRegionManager = true,
            Callback = () =>
            {
                INotepadView notepadView = this.container.Resolve<INotepadView>();
                notepadView.Model = this.container.Resolve<INotepadViewModel>("ContactNotepadViewModel");

                return notepadView;
            },
            Condition = ContactNotepadViewModel.ContactNotepadViewModelCondition,
            ActivateView=true,
            ActivateOrder=30
        });

        // The in-progress queue view is added to the custom bundle party region only when the
        // interactions-in-progress metric option is on.
        if (ContactsOptions.Default.ContactMetricsEnableInteractionsInProgress)
        {
            this.viewManager.ViewsByRegionName["CustomBundlePartyRegion"].Add(
                new ViewActivator
                {
                    ViewType = typeof(IInteractionQueueView),
                    ActivateView = true,
                    ViewName = "InteractionQueueView"
                });
        }

        // A notification time frame of 0 or below leaves the notification view out; any positive
        // value adds it next to the queue view in the same region.
        if (ContactsOptions.Default.ContactNotificationTimeFrame > 0)
        {
            this.viewManager.ViewsByRegionName["CustomBundlePartyRegion"].Add(
                new ViewActivator
                {
                    ViewType = typeof(IContactNotificationView),
                    ActivateView = true,
                    ViewName = "ContactNotificationView"
                });
        }

        // Interaction search needs the CanSearchAllInteractions flag (note the singular "Contact"
        // in its name) and a connected contact service. The hamburger entry uses sort index 499,
        // ahead of the contact menu's 500.
        if (ContactsOptions.Default.Task["InteractionWorkspace.Contact.CanSearchAllInteractions"] && handler != null && handler.IsConnected)
        {
            this.viewManager.ViewsByRegionName["ToolbarHamburgerButtonRegion"].Add(new ViewActivator
            {
                ViewType = typeof(IHamburgerMenuItem),
                ActivateView = true,
                ViewName = "InteractionSearchMenuView",
                SortIndexOrder = Convert.ToInt32(499)
            });

            // The search region reuses the history view type. Its StartEvent tags the context with
            // ContactMode "InteractionSearch", and the same dictionary rules as the My History
            // entry apply.
            if (ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUseContactHistory"])
            {
                this.viewManager.AddViewsToRegion(
                    "InteractionSearchRegion",
                    new List<ViewActivator>
                {
                    new ViewActivator
                    {
                        ViewType = typeof(IMyContactHistoryView),
                        ViewName = "InteractionSearchView",
                        ActivateView = true,
                        CreateNewRegionManager = true,
                        StartEvent = (ref object context) => context = new Dictionary<string, object>(context as IDictionary<string, object>) { { "ContactMode", "InteractionSearch" }, { "IsContactOwnerIdScope", true } }
                    }
                });
            }

            // Interaction search is available, thus outputs also its resultview output
            this.viewManager.AddViewsToRegion(
                "ToolbarWorksheetRegion",
                new List<ViewActivator>
                {
                    new ViewActivator
                    {
                        // The result view is a container singleton, and ActivateView false with no
                        // new region manager adds it to the worksheet toolbar region without
                        // activating it.
                        ViewType = typeof(IInteractionSearchView),
                        ViewName = "MyInteractionSearch",
                        ActivateView = false,
                        CreateNewRegionManager = false,
                    }
                });
        }

        // A transient mapping for the contact search criteria type, qualified with the Search
        // namespace.
        this.container.RegisterType<IContactsearchCriteria,Search.ContactsearchCriteria>();
        #endregion

        #region ToolBar Action and QuickActionBar Action
        // Every chain edit wrapped in ContainsKey runs only when another module has already
        // created that chain; otherwise the step is skipped.
        if (this.commandManager.CommandsByName.ContainsKey("InteractionVoiceIfPossibleCloseInteraction"))
        {
            // Resulting list order: GetAttachedDataInformationUCS at index 0, then UpdateNotePad
            // inserted after it by name, then the chain's earlier entries, and
            // StopInteractionVoiceUCS appended at the end. The after-insert finds its anchor by
            // the name just given, so the two strings must match.
            this.commandManager.CommandsByName["InteractionVoiceIfPossibleCloseInteraction"].Insert(0, new CommandActivator() { CommandType = typeof(GetAttachedDataInformationUCSCommand), Name = "GetAttachedDataInformationUCS" });
            this.commandManager.InsertCommandToChainOfCommandAfter(
                           "InteractionVoiceIfPossibleCloseInteraction",
                           "GetAttachedDataInformationUCS",
                           new List<CommandActivator>
                    {
                        new CommandActivator { CommandType = typeof(UpdateNotePadInteractionVoiceUCSCommand), Name = "UpdateNotePad" }
                    });
            this.commandManager.CommandsByName["InteractionVoiceIfPossibleCloseInteraction"].Add(new CommandActivator() { CommandType = typeof(StoppedInteractionVoiceUCSCommand), Name = "StopInteractionVoiceUCS" });
        }

        if (this.commandManager.CommandsByName.ContainsKey("InteractionVoiceClose"))
        {
            // For a plain voice close, the same three commands are placed before the existing
            // "Close" step, in the order given in the list.
            this.commandManager.InsertCommandToChainOfCommandBefore(
                           "InteractionVoiceClose",
                           "Close",
                           new List<CommandActivator>
                    {
                        new CommandActivator { CommandType = typeof(GetAttachedDataInformationUCSCommand), Name = "GetAttachedDataInformationUCS" },
                        new CommandActivator { CommandType = typeof(UpdateNotePadInteractionVoiceUCSCommand), Name = "UpdateNotePad" },
                        new CommandActivator { CommandType = typeof(StoppedInteractionVoiceUCSCommand), Name = "StopInteractionVoiceUCS" }
                    });
        }

        // Creates the "SetLastCalledAgentUCS" chain with the single SetLCA step.
        this.commandManager.AddCommandToChainOfCommand(
                "SetLastCalledAgentUCS",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(SetLastCalledAgentUCSCommand), Name = "SetLCA" }
                });

        // BundleClose
        if (this.commandManager.CommandsByName.ContainsKey("BundleClose"))
        {
            // BundleClose gets the same three-part layout as the voice close-if-possible chain,
            // but the notepad step is named "UpdateNotePadForVoice" here, so later anchors must
            // use that name.
            this.commandManager.CommandsByName["BundleClose"].Insert(0, new CommandActivator() { CommandType = typeof(GetAttachedDataInformationUCSCommand), Name = "GetAttachedDataInformationUCS" });
            this.commandManager.InsertCommandToChainOfCommandAfter(
                           "BundleClose",
                           "GetAttachedDataInformationUCS",
                           new List<CommandActivator>
                    {
                        new CommandActivator { CommandType = typeof(UpdateNotePadInteractionVoiceUCSCommand), Name = "UpdateNotePadForVoice" }
                    });
            this.commandManager.CommandsByName["BundleClose"].Add(new CommandActivator() { CommandType = typeof(StoppedInteractionVoiceUCSCommand), Name = "StopInteractionVoiceUCS" });
        }

        // When voice
        if (this.commandManager.CommandsByName.ContainsKey("InteractionVoiceInitTransfer"))
        {
            // Both calls insert at index 0, so the second one wins the first slot: the chain
            // begins InitiateNotepad, then RequestSaveNotepad, then the chain's earlier entries.
            // Swapping the two lines would reverse that order.
            this.commandManager.CommandsByName["InteractionVoiceInitTransfer"].Insert(0, new CommandActivator() { CommandType = typeof(RequestSaveNotepadCommand), Name = "RequestSaveNotepad" });
            this.commandManager.CommandsByName["InteractionVoiceInitTransfer"].Insert(0, new CommandActivator() { CommandType = typeof(InitiateTransferNotePadCommand), Name = "InitiateNotepad" });
        }
        if (this.commandManager.CommandsByName.ContainsKey("InteractionVoiceCompleteTransfer"))
        {
            // Complete transfer and complete conference both put CompleteNotePad at the head of
            // their chains.
            this.commandManager.CommandsByName["InteractionVoiceCompleteTransfer"].Insert(0, new CommandActivator() { CommandType = typeof(CompleteNotePadCommand), Name = "CompleteNotePad" });
        }

        if (this.commandManager.CommandsByName.ContainsKey("InteractionVoiceCompleteConference"))
        {
            this.commandManager.CommandsByName["InteractionVoiceCompleteConference"].Insert(0, new CommandActivator() { CommandType = typeof(CompleteNotePadCommand), Name = "CompleteNotePad" });
        }
        if (this.commandManager.CommandsByName.ContainsKey("InteractionVoiceSingleStepTransfer"))
        {
            // The same double Insert(0) as for init transfer: TransferSingleStepNotepad ends up
            // first, then RequestSaveNotepad.
            this.commandManager.CommandsByName["InteractionVoiceSingleStepTransfer"].Insert(0, new CommandActivator() { CommandType = typeof(RequestSaveNotepadCommand), Name = "RequestSaveNotepad" });
            this.commandManager.CommandsByName["InteractionVoiceSingleStepTransfer"].Insert(0, new CommandActivator() { CommandType = typeof(TransferNotePadCommand), Name = "TransferSingleStepNotepad" });
        }

        if (this.commandManager.CommandsByName.ContainsKey("InteractionVoiceInitConference"))
        {
            // ConferenceNotepad ends up first, ahead of RequestSaveNotepad, in the init conference
            // chain.
            this.commandManager.CommandsByName["InteractionVoiceInitConference"].Insert(0, new CommandActivator() { CommandType = typeof(RequestSaveNotepadCommand), Name = "RequestSaveNotepad" });
            this.commandManager.CommandsByName["InteractionVoiceInitConference"].Insert(0, new CommandActivator() { CommandType = typeof(ConferenceNotePadCommand), Name = "ConferenceNotepad" });
        }
        if (this.commandManager.CommandsByName.ContainsKey("InteractionVoiceSingleStepConference"))
        {
            // ConferenceSingleStepNotepad ends up first, ahead of RequestSaveNotepad.
            this.commandManager.CommandsByName["InteractionVoiceSingleStepConference"].Insert(0, new CommandActivator() { CommandType = typeof(RequestSaveNotepadCommand), Name = "RequestSaveNotepad" });
            this.commandManager.CommandsByName["InteractionVoiceSingleStepConference"].Insert(0, new CommandActivator() { CommandType = typeof(ConferenceSingleStepNotePadCommand), Name = "ConferenceSingleStepNotepad" });
        }

        // Chat
        if (this.commandManager.CommandsByName.ContainsKey("InteractionChatInitConsultation"))
        {
            // For a chat consultation, SetTransferInformation ends up at index 0 and
            // RequestSaveNotepad at index 1.
            this.commandManager.CommandsByName["InteractionChatInitConsultation"].Insert(0, new CommandActivator() { CommandType = typeof(RequestSaveNotepadCommand), Name = "RequestSaveNotepad" });
            this.commandManager.CommandsByName["InteractionChatInitConsultation"].Insert(0, new CommandActivator() { CommandType = typeof(SetTransferOpenMediaInformationCommand), Name = "SetTransferInformation" });
        }
        if (this.commandManager.CommandsByName.ContainsKey("InteractionChatCompleteTransferAgent"))
        {
            // The open-media save-notepad command is anchored just before the chain's
            // "CompleteTransfer" step, not at the head of the chain.
            this.commandManager.InsertCommandToChainOfCommandBefore(
                           "InteractionChatCompleteTransferAgent",
                           "CompleteTransfer",
                           new List<CommandActivator>
                    {
                        new CommandActivator { CommandType = typeof(RequestTransferOpenMediaSaveNotepadCommand), Name = "RequestSaveNotepad" }
                    });
        }
        // InteractionOpenMediaTransferAgent
        if (this.commandManager.CommandsByName.ContainsKey("InteractionOpenMediaTransferAgent"))
        {
            // The open media, chat, email and SMS transfer-agent chains each get the open-media
            // save-notepad command before their "TransferAgent" step.
            this.commandManager.InsertCommandToChainOfCommandBefore(
                           "InteractionOpenMediaTransferAgent",
                           "TransferAgent",
                           new List<CommandActivator>
                    {
                        new CommandActivator { CommandType = typeof(RequestTransferOpenMediaSaveNotepadCommand), Name = "RequestSaveNotepad" }
                    });
        }

        if (this.commandManager.CommandsByName.ContainsKey("InteractionChatTransferAgent"))
        {
            this.commandManager.InsertCommandToChainOfCommandBefore(
                           "InteractionChatTransferAgent",
                           "TransferAgent",
                           new List<CommandActivator>
                    {
                        new CommandActivator { CommandType = typeof(RequestTransferOpenMediaSaveNotepadCommand), Name = "RequestSaveNotepad" }
                    });
        }

        if (this.commandManager.CommandsByName.ContainsKey("InteractionEmailTransferAgent"))
        {
            this.commandManager.InsertCommandToChainOfCommandBefore(
                           "InteractionEmailTransferAgent",
                           "TransferAgent",
                           new List<CommandActivator>
                    {
                        new CommandActivator { CommandType = typeof(RequestTransferOpenMediaSaveNotepadCommand), Name = "RequestSaveNotepad" }
                    });
        }

        if (this.commandManager.CommandsByName.ContainsKey("InteractionSmsTransferAgent"))
        {
            this.commandManager.InsertCommandToChainOfCommandBefore(
                           "InteractionSmsTransferAgent",
                           "TransferAgent",
                           new List<CommandActivator>
                    {
                        new CommandActivator { CommandType = typeof(RequestTransferOpenMediaSaveNotepadCommand), Name = "RequestSaveNotepad" }
                    });
        }

        // The chat conference chains get the same save step, before "ConferenceAgent" and
        // "CompleteConference" respectively.
        if (this.commandManager.CommandsByName.ContainsKey("InteractionChatConferenceAgent"))
        {
            this.commandManager.InsertCommandToChainOfCommandBefore(
                           "InteractionChatConferenceAgent",
                           "ConferenceAgent",
                           new List<CommandActivator>
                    {
                        new CommandActivator { CommandType = typeof(RequestTransferOpenMediaSaveNotepadCommand), Name = "RequestSaveNotepad" }
                    });
        }
        if (this.commandManager.CommandsByName.ContainsKey("InteractionChatCompleteConferenceAgent"))
        {
            this.commandManager.InsertCommandToChainOfCommandBefore(
                           "InteractionChatCompleteConferenceAgent",
                           "CompleteConference",
                           new List<CommandActivator>
                    {
                        new CommandActivator { CommandType = typeof(RequestTransferOpenMediaSaveNotepadCommand), Name = "RequestSaveNotepad" }
                    });
        }

        if (this.commandManager.CommandsByName.ContainsKey("InteractionWorkItemMoveToWorkbin"))
        {
            // Anchored after a step named "SetAttachedDadaInformation"; the anchor string must
            // match the name used in that chain exactly.
            this.commandManager.InsertCommandToChainOfCommandAfter(
                           "InteractionWorkItemMoveToWorkbin",
                           "SetAttachedDadaInformation",
                           new List<CommandActivator>
                    {
                        new CommandActivator { CommandType = typeof(UpdateInteractionUCSCommand), Name = "UpdateInteractionUCS" }
                    });
        }

        if (this.commandManager.CommandsByName.ContainsKey("InteractionChatPlaceInQueue"))
        {
            // Each place-in-queue chain for chat, open media, SMS and email gets the save-notepad
            // command at index 0, under the step name "UpdateInteractionUCS".
            this.commandManager.CommandsByName["InteractionChatPlaceInQueue"].Insert(0, new CommandActivator() { CommandType = typeof(RequestTransferOpenMediaSaveNotepadCommand), Name = "UpdateInteractionUCS" });
        }
        if (this.commandManager.CommandsByName.ContainsKey("InteractionOpenMediaPlaceInQueue"))
        {
            this.commandManager.CommandsByName["InteractionOpenMediaPlaceInQueue"].Insert(0, new CommandActivator() { CommandType = typeof(RequestTransferOpenMediaSaveNotepadCommand), Name = "UpdateInteractionUCS" });
        }

        if (this.commandManager.CommandsByName.ContainsKey("InteractionSmsPlaceInQueue"))
        {
            this.commandManager.CommandsByName["InteractionSmsPlaceInQueue"].Insert(0, new CommandActivator() { CommandType = typeof(RequestTransferOpenMediaSaveNotepadCommand), Name = "UpdateInteractionUCS" });
        }

        if (this.commandManager.CommandsByName.ContainsKey("InteractionEmailPlaceInQueue"))
        {
            this.commandManager.CommandsByName["InteractionEmailPlaceInQueue"].Insert(0, new CommandActivator() { CommandType = typeof(RequestTransferOpenMediaSaveNotepadCommand), Name = "UpdateInteractionUCS" });
        }

        if (this.commandManager.CommandsByName.ContainsKey("InteractionOpenMediaCloseOnOutOfService"))
        {
            // On out-of-service close and handling timeout, UpdateInteractionUCSCommand goes first
            // so the UCS update runs ahead of the chain's other steps.
            this.commandManager.CommandsByName["InteractionOpenMediaCloseOnOutOfService"].Insert(0, new CommandActivator() { CommandType = typeof(UpdateInteractionUCSCommand), Name = "UpdateInteractionUCS" }); ;
        }
        if (this.commandManager.CommandsByName.ContainsKey("InteractionOpenMediaHandlingTimeout"))
        {
            this.commandManager.CommandsByName["InteractionOpenMediaHandlingTimeout"].Insert(0, new CommandActivator() { CommandType = typeof(UpdateInteractionUCSCommand), Name = "UpdateInteractionUCS" }); ;
        }

        if (this.commandManager.CommandsByName.ContainsKey("InteractionEmailForward"))
        {
            // Email forward saves the notepad before its "PlaceInQueue" step; the
            // IsContactModified check inserted further down is anchored on "IsPossibleToForward"
            // in the same chain.
            this.commandManager.InsertCommandToChainOfCommandBefore(
                           "InteractionEmailForward",
                           "PlaceInQueue",
                           new List<CommandActivator>
                    {
                        new CommandActivator { CommandType = typeof(RequestTransferOpenMediaSaveNotepadCommand), Name = "RequestSaveNotepad" }
                    });
        }
        // ContactOpenSearchWindow
        this.commandManager.AddCommandToChainOfCommand(
                "ContactOpenSearchWindow",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(OpenContactSearch), Name = "Open" }
                });

        // Assign interaction
        this.commandManager.AddCommandToChainOfCommand(
                "ContactAssignInteractionToContact",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(AssignInteractionToContact), Name = "Assign" }
                });

        // Assigning for a custom view runs three steps in list order: assign, then fetch the
        // contact from UCS, then refresh the information and history panel.
        this.commandManager.AddCommandToChainOfCommand(
                "ContactAssignInteractionToContactForCustom",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(AssignInteractionToContact), Name = "AssignInteractionToContact" },
                    new CommandActivator { CommandType = typeof(GetContactUCSCommand), Name = "GetContact" },
                    new CommandActivator { CommandType = typeof(RefreshInformationHistoricPanelCommand), Name = "RefreshInformation" }
                });

        // -> UCS
        this.commandManager.AddCommandToChainOfCommand(
                "ContactCreateUCSInteraction",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(CreateUCSInteraction), Name = "Create" }
                });

        // The next three calls create new single-step chains for stop processing, UCS update and
        // the ESDK-side UCS update of open media interactions.
        this.commandManager.AddCommandToChainOfCommand(
                "InteractionOpenMediaUCSStopProcessing",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(StopProcessingOpenMediaUCSCommand), Name = "StopProcessing" }
                });

        this.commandManager.AddCommandToChainOfCommand(
                    "InteractionOpenMediaUCSUpdate",
                    new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(UpdateInteractionUCSCommand), Name = "UpdateInteraction" }
                });
        this.commandManager.AddCommandToChainOfCommand(
                    "InteractionOpenMediaEsdkUCSUpdate",
                    new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(UpdateOpenMediaUCSCommand), Name = "UpdateInteractionEsdk" }
                });

        // From here, IsContactModified is placed just before (or, for the delete chains, just
        // after Confirm) the step that closes, transfers, queues, moves or disconnects the
        // interaction. That way the modified-contact check runs ahead of each of these operations.
        this.commandManager.InsertCommandToChainOfCommandBefore(
                "BundleClose",
                "IsPossibleToClose",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(IsContactModified), Name = "IsContactModified" }
                });

        // For email delete, the check is anchored after "Confirm", so the user's confirmation
        // comes before the modified-contact check.
        this.commandManager.InsertCommandToChainOfCommandAfter(
                "InteractionEmailDelete",
                "Confirm",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(IsContactModified), Name = "IsContactModified" }
                });

        this.commandManager.InsertCommandToChainOfCommandBefore(
                "InteractionEmailReply",
                "IsPossibleToCreate",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(IsContactModified), Name = "IsContactModified" }
                });

        this.commandManager.InsertCommandToChainOfCommandBefore(
                "InteractionEmailForward",
                "IsPossibleToForward",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(IsContactModified), Name = "IsContactModified" }
                });

        this.commandManager.InsertCommandToChainOfCommandBefore(
                "InteractionEmailInLineForward",
                "IsPossibleToCreate",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(IsContactModified), Name = "IsContactModified" }
                });

        this.commandManager.InsertCommandToChainOfCommandBefore(
                "InteractionInboundEmailSearchAndMoveToWorkbin",
                "InboundEmailSearchAndMoveToWorkbin",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(IsContactModified), Name = "IsContactModified" }
                });

        this.commandManager.InsertCommandToChainOfCommandBefore(
                "InteractionOutboundEmailSearchAndMoveToWorkbin",
                "OutboundEmailSearchAndMoveToWorkbin",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(IsContactModified), Name = "IsContactModified" }
                });

        // This chain also received the save-notepad command at index 0 earlier; IsContactModified
        // now goes just before "Save", wherever that step sits in the list.
        this.commandManager.InsertCommandToChainOfCommandBefore(
                "InteractionEmailPlaceInQueue",
                "Save",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(IsContactModified), Name = "IsContactModified" }
                });

        this.commandManager.InsertCommandToChainOfCommandBefore(
                "InteractionEmailIsPossibleToClose",
                "IsPossibleToClose",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(IsContactModified), Name = "IsContactModified" }
                });

        this.commandManager.InsertCommandToChainOfCommandBefore(
                "InteractionEmailClose",
                "IsPossibleToClose",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(IsContactModified), Name = "IsContactModified" }
                });

        this.commandManager.InsertCommandToChainOfCommandBefore(
                "InteractionEmailMoveToWorkbin",
                "IsWorkbinDestinationDefined",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(IsContactModified), Name = "IsContactModified" }
                });

        // The chat disconnect, monitored and coach disconnect, auto-disconnect and auto-close
        // chains each get the check before their terminating step.
        this.commandManager.InsertCommandToChainOfCommandBefore(
                "InteractionChatDisconnectChatSessionChannel",
                "Disconnect",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(IsContactModified), Name = "IsContactModified" }
                });

        this.commandManager.InsertCommandToChainOfCommandBefore(
                "InteractionChatDisconnectMonitoredChat",
                "Disconnect",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(IsContactModified), Name = "IsContactModified" }
                });

        this.commandManager.InsertCommandToChainOfCommandBefore(
                "InteractionChatDisconnectMonitoredCoachChat",
                "DisconnectCoach",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(IsContactModified), Name = "IsContactModified" }
                });

        this.commandManager.InsertCommandToChainOfCommandBefore(
                "InteractionChatDisconnectMonitoredCoachChat",
                "DisconnectCoach",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(IsContactModified), Name = "IsContactModified" }
                });

        this.commandManager.InsertCommandToChainOfCommandBefore(
                "InteractionChatAutoDisconnect",
                "ReleaseMyParty",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(IsContactModified), Name = "IsContactModified" }
                });

        this.commandManager.InsertCommandToChainOfCommandBefore(
                "InteractionChatAutoCloseInteraction",
                "Close",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(IsContactModified), Name = "IsContactModified" }
                });

        this.commandManager.InsertCommandToChainOfCommandBefore(
                "InteractionChatCloseInteraction",
                "IsPossibleToClose",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(IsContactModified), Name = "IsContactModified" }
                });

        // Chat, open media and SMS place-in-queue all anchor the check on "SaveAttachedData".
        this.commandManager.InsertCommandToChainOfCommandBefore(
                "InteractionChatPlaceInQueue",
                "SaveAttachedData",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(IsContactModified), Name = "IsContactModified" }
                });

        this.commandManager.InsertCommandToChainOfCommandBefore(
                "InteractionChatIsPossibleToClose",
                "IsPossibleToClose",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(IsContactModified), Name = "IsContactModified" }
                });

        this.commandManager.InsertCommandToChainOfCommandBefore(
                "InteractionChatLeaveInteractionFromConference",
                "Leave",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(IsContactModified), Name = "IsContactModified" }
                });

        this.commandManager.InsertCommandToChainOfCommandBefore(
                "InteractionOpenMediaPlaceInQueue",
                "SaveAttachedData",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(IsContactModified), Name = "IsContactModified" }
                });

        this.commandManager.InsertCommandToChainOfCommandBefore(
                "InteractionOpenMediaClose",
                "Close",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(IsContactModified), Name = "IsContactModified" }
                });

        this.commandManager.InsertCommandToChainOfCommandBefore(
                "InteractionPossibleToMoveToWorkbin",
                "IsWorkbinDestinationDefined",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(IsContactModified), Name = "IsContactModified" }
                });

        // SMS send is checked before "IsDispositionCodeMandatory", and SMS delete after "Confirm",
        // as for email delete.
        this.commandManager.InsertCommandToChainOfCommandBefore(
                "InteractionSmsSendMessage",
                "IsDispositionCodeMandatory",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(IsContactModified), Name = "IsContactModified" }
                });

        this.commandManager.InsertCommandToChainOfCommandAfter(
                "InteractionSmsDelete",
                "Confirm",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(IsContactModified), Name = "IsContactModified" }
                });

        this.commandManager.InsertCommandToChainOfCommandBefore(
                "InteractionSmsPlaceInQueue",
                "SaveAttachedData",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(IsContactModified), Name = "IsContactModified" }
                });

        // Replies and new messages both anchor on "IsItPossibleToSendPageSms", so the check
        // precedes the sendability test.
        this.commandManager.InsertCommandToChainOfCommandBefore(
                "InteractionSmsSendReplyMessage",
                "IsItPossibleToSendPageSms",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(IsContactModified), Name = "IsContactModified" }
                });

        this.commandManager.InsertCommandToChainOfCommandBefore(
                "InteractionSmsSendNewMessage",
                "IsItPossibleToSendPageSms",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(IsContactModified), Name = "IsContactModified" }
                });

        this.commandManager.InsertCommandToChainOfCommandBefore(
                "InteractionSmsIsPossibleToClose",
                "IsPossibleToClose",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(IsContactModified), Name = "IsContactModified" }
                });

        // The work item move-to-workbin chain now has IsContactModified before
        // "IsWorkbinDestinationDefined" and, from the earlier edit, UpdateInteractionUCS after
        // "SetAttachedDadaInformation".
        this.commandManager.InsertCommandToChainOfCommandBefore(
                "InteractionWorkItemMoveToWorkbin",
                "IsWorkbinDestinationDefined",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(IsContactModified), Name = "IsContactModified" }
                });
        this.commandManager.InsertCommandToChainOfCommandBefore(
                "InteractionWorkItemSearchAndMoveToWorkbin",
                "SearchAndMoveToWorkbin",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(IsContactModified), Name = "IsContactModified" }
                });
        this.commandManager.InsertCommandToChainOfCommandBefore(
                "InteractionWorkitemPutBackToOriginalSource",
                "PutBackWorkitem",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(IsContactModified), Name = "IsContactModified" }
                });
        // For voice, the close-check chains anchor on "IsPossibleToMarkDone" and the close chains
        // on "Close".
        this.commandManager.InsertCommandToChainOfCommandBefore(
                 "InteractionVoiceIsPossibleToClose",
                 "IsPossibleToMarkDone",
                 new List<CommandActivator>
                 {
                    new CommandActivator { CommandType = typeof(IsContactModified), Name = "IsContactModified" }
                 });
        this.commandManager.InsertCommandToChainOfCommandBefore(
                 "InteractionVoiceClose",
                 "Close",
                 new List<CommandActivator>
                 {
                    new CommandActivator { CommandType = typeof(IsContactModified), Name = "IsContactModified" }
                 });
        // This chain was already reshaped at the top of the command phase, so IsContactModified
        // lands before "IsPossibleToMarkDone" among those entries.
        this.commandManager.InsertCommandToChainOfCommandBefore(
                 "InteractionVoiceIfPossibleCloseInteraction",
                 "IsPossibleToMarkDone",
                 new List<CommandActivator>
                 {
                    new CommandActivator { CommandType = typeof(IsContactModified), Name = "IsContactModified" }
                 });
        this.commandManager.InsertCommandToChainOfCommandBefore(
                 "InteractionVoiceBeforeClose",
                 "Close",
                 new List<CommandActivator>
                 {
                    new CommandActivator { CommandType = typeof(IsContactModified), Name = "IsContactModified" }
                 });

        // Ask for Save
        this.commandManager.AddCommandToChainOfCommand(
                     "AskSaveModifiedContact",
                     new List<CommandActivator>
                     {
                        new CommandActivator { CommandType = typeof(IsContactModified), Name = "IsContactModified" }
                     });

        #endregion
        #region Interaction Action

        // Outbound email and outbound page-mode SMS creation get the open-media threading command
        // just before "Create".
        if (this.commandManager.CommandsByName.ContainsKey("MediaEmailCreateNewOutboundEmail"))
        {
            this.commandManager.InsertCommandToChainOfCommandBefore(
                "MediaEmailCreateNewOutboundEmail",
                "Create",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(ThreadingInteractionOpenMediaUCSCommand), Name = "ThreadingOpenMedia" }
                });
        }
        if (this.commandManager.CommandsByName.ContainsKey("MediaSmsCreateNewOutboundPageMode"))
        {
            this.commandManager.InsertCommandToChainOfCommandBefore(
                "MediaSmsCreateNewOutboundPageMode",
                "Create",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(ThreadingInteractionOpenMediaUCSCommand), Name = "ThreadingOpenMedia" }
                });
        }

        // Outgoing calls get the voice threading command before "MakeCall".
        if (this.commandManager.CommandsByName.ContainsKey("MediaVoiceMakeCall"))
        {
            this.commandManager.InsertCommandToChainOfCommandBefore(
                "MediaVoiceMakeCall",
                "MakeCall",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(ThreadingInteractionVoiceUCSCommand), Name = "ThreadingVoice" }
                });
        }

        if (this.commandManager.CommandsByName.ContainsKey("InteractionSmsGetHistoricMessage"))
        {
            // These two edits must stay in this order: ExtractInteractions is placed before
            // "Processing", and DecodeInteractions is then anchored after "ExtractInteractions".
            // The chain reads extract, decode, processing.
            this.commandManager.InsertCommandToChainOfCommandBefore(
                "InteractionSmsGetHistoricMessage",
                "Processing",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(GetInteractionHistoricCommand), Name = "ExtractInteractions" }
                });

            this.commandManager.InsertCommandToChainOfCommandAfter(
                "InteractionSmsGetHistoricMessage",
                "ExtractInteractions",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(SmsDecoderCommand), Name = "DecodeInteractions" }
                });
        }

        if (this.commandManager.CommandsByName.ContainsKey("InteractionSmsCreateReplyMessage"))
        {
            // After an SMS reply is created, CreateUCS adds the matching UCS interaction from the
            // ESDK interaction.
            this.commandManager.InsertCommandToChainOfCommandAfter(
                "InteractionSmsCreateReplyMessage",
                "Create",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(CreateInteractionUCSFromESDKInteractionCommand), Name = "CreateUCS" }
                });
        }

        // New SMS messages update the UCS interaction after "Send"; the SMS and callback workflow
        // chains below update it before "Workflow" and "MarkProcessedCallback".
        if (this.commandManager.CommandsByName.ContainsKey("InteractionSmsSendNewMessage"))
        {
            this.commandManager.InsertCommandToChainOfCommandAfter(
                "InteractionSmsSendNewMessage",
                "Send",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(UpdateInteractionUCSCommand), Name = "UpdateInteractionUCS" }
                });
        }

        if (this.commandManager.CommandsByName.ContainsKey("InteractionSmsWorkflow"))
        {
            this.commandManager.InsertCommandToChainOfCommandBefore(
                "InteractionSmsWorkflow",
                "Workflow",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(UpdateInteractionUCSCommand), Name = "UpdateInteractionUCS" }
                });
        }

        if (this.commandManager.CommandsByName.ContainsKey("InteractionCallbackWorkflow"))
        {
            this.commandManager.InsertCommandToChainOfCommandBefore(
                "InteractionCallbackWorkflow",
                "MarkProcessedCallback",
                new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(UpdateInteractionUCSCommand), Name = "UpdateInteractionUCS" }
                });
        }

        // Chain of commands
        this.commandManager.AddCommandToChainOfCommand(
                    "InteractionUCSInQueue",
                    new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(GetInteractionInQueueCommand), Name = "GetInteraction" },
                });
        // The in-queue and notification chains both name their single step "GetInteraction", each
        // backed by a different command type.
        this.commandManager.AddCommandToChainOfCommand(
                    "ContactNotification",
                    new List<CommandActivator>
                {
                    new CommandActivator { CommandType = typeof(GetContactNotificationCommand), Name = "GetInteraction" },
                });

        // Creates the standalone chain for building a UCS interaction from an ESDK interaction,
        // with the same command type used in the SMS reply chain.
        this.commandManager.AddCommandToChainOfCommand(
            "CreateInteractionUCSFromESDKInteraction",
            new List<CommandActivator>
            {
                new CommandActivator { CommandType = typeof(CreateInteractionUCSFromESDKInteractionCommand), Name = "CreateUCS" },
            });
        // DeleteInteractionUCS is a new single-step chain.
        this.commandManager.AddCommandToChainOfCommand(
            "DeleteInteractionUCS",
            new List<CommandActivator>
            {
                new CommandActivator { CommandType = typeof(DeleteInteractionUCSCommand), Name = "DeleteUCS" },
            });

        // ContactOpenToDialog is a one-step chain whose step is named "Open", the same step name
        // as in ContactOpenSearchWindow.
        this.commandManager.AddCommandToChainOfCommand(
            "ContactOpenToDialog",
            new List<CommandActivator>
            {
                new CommandActivator { CommandType = typeof(OpenContactToDialog), Name = "Open" },
            });

        // A one-step chain that obtains the contact attribute info order.
        this.commandManager.AddCommandToChainOfCommand(
            "ContactAttributeInfoOrder",
            new List<CommandActivator>
            {
                new CommandActivator { CommandType = typeof(ContactAttributeInfoOrderCommand), Name = "GetContactAttributeInfoOrder" },
            });

        // GetContactUCS exposes the same GetContactUCSCommand used as the middle step of the
        // custom-assign chain.
        this.commandManager.AddCommandToChainOfCommand(
            "GetContactUCS",
            new List<CommandActivator>
            {
                new CommandActivator { CommandType = typeof(GetContactUCSCommand), Name = "GetContact" },
            });


        #endregion


    }
      #endregion

    #region Private methods
    /// <summary>
    /// Runs on the publisher thread after each login for as long as the subscription lasts;
    /// LogoutEventHandler removes that subscription.
    /// </summary>
    private void LoginEventHandler(object o)
    {
        // When the application core can show neither the gadget nor the main view, the contact
        // menu goes to the system tray menu region instead.
        var core = container.Resolve<Windows.Views.Toolbar.IApplicationCore>();
        if (core.IsItPossibleShowGadgetView == false && core.IsItPossibleShowMainView == false)
        {
            this.viewManager.ViewsByRegionName["SystemTrayFreeMenuItemsRegion"].Add(
                new ViewActivator
                {
                    ViewType = typeof(IGadgetContactMenuView),
                    ViewName = "ContactMenu",
                    ActivateView = true
                });
        }
            
        // Resolved only so that the container builds the concrete ContactsService; the result is
        // not kept.
        container.Resolve<ContactsService>();
        // Registers the singleton history manager; LogoutEventHandler unregisters the same
        // instance.
        var historicContactManager = container.Resolve<IContactHistoric>();
        historicContactManager.Register();
        // The cleanup is wrapped so that a missing folder or a locked file is logged and does not
        // abort the rest of login handling.
        try
        {
            this.ClenUpTemporaryFolder();
        }
        catch (Exception ex)
        {
            this.log.Error("Cleanup Attachments Exception" + ex.Message, ex);
        }
    }

    /// <summary>
    /// Tears down what login and Initialize set up, then unsubscribes from both events, so neither
    /// handler runs again unless Initialize subscribes again.
    /// </summary>
    private void LogoutEventHandler(object o)
    {
        log.Debug("LogoutEventHandler Begin");
        var handler = container.Resolve<IContactHandling>();
        var historicContactManager = container.Resolve<IContactHistoric>();
        // Unregister runs outside the try block, so an exception here skips the rest of this
        // handler, including the unsubscribe calls.
        historicContactManager.Unregister();
        
        // The three calls share one try block: if Destroy throws, the UCS disconnect and the
        // folder cleanup are skipped, and only the error is logged.
        try
        {
            container.Resolve<IOpenMediaContactNotePadManager>().Destroy();
            handler.DisconnectFromUCS();
            this.ClenUpTemporaryFolder();
        }
        catch (Exception ex)
        {
            log.Error("LogoutEventHandler Exception" + ex.Message,ex);
        }

        // The tokens were stored by Initialize; removing them here happens after the teardown,
        // whether or not that teardown threw.
        eventAggregator.GetEvent<LoginPostEvent>().Unsubscribe(subscriptionTokenLoginEvent);
        eventAggregator.GetEvent<LogoutPreEvent>().Unsubscribe(subscriptionTokenLogoutEvent);
        log.Debug("LogoutEventHandler End");
    }

    /// <summary>
    /// Returns false only when IContactService resolves to a non-null service that reports not
    /// connected; a null service counts as available.
    /// </summary>
    private bool IsAvailable()
    {
        var service = container.Resolve<IContactService>();
        if (service != null && !service.IsConnected)
        {
            return false;
        }
        return true;
    }   
    #endregion
}

 
}
