/*
 * A WPF user control that lists the interactions of the current workbin or interaction-queue
 * filter, with quick search, paging, sorting and snapshot refresh around the list. The constructor
 * resolves its workbin and contact collaborators from Unity, sizes the control and sets its
 * labels. Create must run after Context is set: it builds the history and error sub-views, hooks
 * model, agent-place, language, column and aggregator events, and probes contact handling.
 * Model_PropertyChanged then reconfigures the toolbar, search box, paging and sort whenever the
 * model switches workbin or filter. For filters, RefreshInteractionsFilter releases the previous
 * snapshot before TakeSnapshot requests a new one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Security;
using System.Windows.Threading;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Common;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;
using Torravan.Desktop.Modules.Contacts;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.SDK.Contact;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Desktop.Modules.OpenMedia.View.InteractionFiltersExplorer;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;
using ConfInter = Torravan.Platform.Commons.Collections.KeyValueCollection;
using ConfDev = Torravan.Enterprise.Model.Device;
using ConfEnt = Torravan.Enterprise.Model.ServiceModel;
using ConfSer = Torravan.Enterprise.Services;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Extensions;
using System.Threading;
using IContactService = Torravan.Desktop.Modules.Core.SDK.Contact.IContactService;

namespace Torravan.Desktop.Modules.OpenMedia.View.WorkbinsView
{
    /// <ClassSummary>
    /// Class <c>WorkbinsView</c> is the View part of the modelisation.
    /// This modelisation is based on the MVP pattern. (Model, View, Presenter)
    /// This class contains all the work involving with the user interface.
    /// This view works in pair with the WorkbinsViewModel which implement INotifyPropertyChanged.
    /// </ClassSummary>
    public partial class WorkbinsView : UserControl, IWorkbinsView
    {
        #region Members
        #region Private Declarations
        /// <summary>
        /// Contains the list of possible WorkbinsViewModel.
        /// </summary>
        private readonly IWorkbinsCollection wb_collection;

        /// <summary>
        /// Contains the operations concernig workbins.
        /// </summary>
        private IWorkbinOperation operations;

        /// <summary>
        /// Contains IUnityContainer instance.
        /// </summary>
        private IUnityContainer container;

        /// <summary>
        /// Contains IViewManager instance.
        /// </summary>
        private IViewManager viewManager;


        /// <summary>
        /// Service de contact
        /// </summary>
        private IContactService contactService;

        /// <summary>
        /// save sort information before clear lsvGroups
        /// </summary>
        private Hashtable sortInformation;

        /// <summary>
        /// Contains an ILogger instance.
        /// </summary>
        private ILogger log;

        private Timer showInteractionDetailTimer;

        //true when the connection with the contact server is not opened
        private bool IsOffLine;

        /// <summary>
        /// selected items in workbin lsv
        /// </summary>
        private WorkbinInteraction selectedWorkbinInteraction;

        private WorkbinInteraction lastSelectedWorkbinInteraction;

        /// <summary>
        /// Every WorkbinInteraction inside this list is a selected WorkbinInteraction in Workbin lsv
        /// </summary>
        private List<WorkbinInteraction> selectedWbInteractionsList;

        /// <summary>
        /// Contains the aggregator.
        /// </summary>
        private readonly IEventAggregator aggregator;

        /// <summary>
        /// Variable whose value is the contact handling availability
        /// </summary>
        private bool isAvailableContactHandling;

        /// <summary>
        ///  Contains the agent multimedia.
        /// </summary>
        private readonly IAgentMultimedia agentMultimedia;
        /// <summary>
        /// Boolean to determine if the connection with UCSERVER has been opened
        /// </summary>
        private bool ucsConnectionOpened;

        /// <summary>
        /// Subscription token of the generic view event handler.
        /// </summary>
        private SubscriptionToken subscriptionTokenActionEventHandler;

        /// <summary>
        /// Contains of index of the next filter to snapshot
        /// </summary>
        private int indexNextInteractionFilterToGet = 0;

        /// <summary>
        /// date of the last snapshot
        /// </summary>
        private DateTime dateLastSnapshotRequest;

        /// <summary>
        /// Contains IConfigurationService.
        /// </summary>
        private readonly IConfigurationService configurationService;

        /// <summary>
        /// Contains case data helper interface.
        /// </summary>
        private readonly ICaseDataHelper caseDataHelper;

        /// <summary>
        /// Set to true in the constructor and again on every CurrentWorkbinObject change, including
        /// a change to null.
        /// </summary>
        private bool isDueToChangedWorkbin;

        /// <summary>
        /// Becomes true only after Create has filled the history region from a dictionary Context;
        /// it stays false if Context is not a dictionary or the instantiation throws.
        /// </summary>
        private bool instantiatViewWorkbinsTabBottomHistoryMultiRegion;
        private bool alreadyInitialized;
        private IIWContact iwContact;
        private IIWInteractionContent selectedInteractionContent;
        private PropertyChangedEventHandler hy;

        private bool loadingColumns;
        private Timer reSelectInteractionsTimer;
        private List<string> interactionsIdsToReSelect;

        private GridViewColumnHeader _CurSortCol;
        private double oldColHeight2;
        private MSize _MinSize;
        private bool _ForceRefreshGUI;
        private bool MoveSplitterGrid;
        #endregion
        #endregion

        #region Pattern Constructors (IService, IController, IView)
        /// <summary>
        /// The constructor for WorkbinsView.
        /// Build a new instance of class WorkbinsView.
        /// </summary>
        /// <param name="container">The parameter container of type IUnityContainer, it is injected thanks to the Unity Framework </param>
        /// <param name="configManager"></param>
        /// <param name="configurationService"></param>
        /// <param name="aggregator"></param>
        /// <param name="log">The parameter log of type ILogger, it is injected thanks to the Unity Framework </param>
        /// <param name="WorkbinsViewModel">The parameter WorkbinsView of type WorkbinsViewModel, it is injected thanks to the Unity Framework </param>
        /// <param name="caseDataHelper"></param>
        public WorkbinsView(IUnityContainer container, IAgentMultimedia agentMultimedia, IViewManager viewManager, IConfigManager configManager, IConfigurationService configurationService, IEventAggregator aggregator, ILogger log, IWorkbinsViewModel WorkbinsViewModel, ICaseDataHelper caseDataHelper)
        {
            this.container = container;
            this.viewManager = viewManager;
            this.log = log;
            this.aggregator = aggregator;
            this.agentMultimedia = agentMultimedia;
            // Replaces the logger stored above with a child logger named for this view; later
            // members log through this child.
            this.log = log.CreateChildLogger("WorkbinsView");
            log.Debug("WorkbinsView");

            // With a null container, wb_collection, operations and contactService all stay null.
            if (container != null)
            {
                wb_collection = container.Resolve<IWorkbinsCollection>("WorkbinsCollection");
                operations = container.Resolve<IWorkbinOperation>();
                contactService = container.Resolve<IContactService>();
            }

            this.Model = WorkbinsViewModel;

            InitializeComponent();

            // Width and Height still hold the XAML values here, so MinSize records the designed
            // size before the two lines below set both to NaN, which lets WPF size the control to
            // its container.
            MinSize = new MSize { Width = Width, Height = Height };
            MinWidth = 350;
            Height = Double.NaN;
            Width = Double.NaN;

            IsOffLine = false;
            isDueToChangedWorkbin = true;

            // Runs before sortInformation is created two lines below, so nothing reached from
            // InitLabel may rely on that table.
            InitLabel();

            sortInformation = new Hashtable();
            // Leaves selectedWbInteractionsList null rather than empty until a selection fills it.
            ClearGridViewAndCounter();
            this.configurationService = configurationService;
            this.caseDataHelper = caseDataHelper;
        }
        #endregion

        #region Private properties
        /// <summary>
        /// A zero-length string array.
        /// </summary>
        private string[] emptyCollection = new List<string>(0).ToArray();
        private double MinWidthSizeBox = 60.0;
        private double MaxWidthSizeBox = 200.0;
        /// <summary>
        /// Evaluates to 298.0.
        /// </summary>
        private double MinWrapPanelWidth = 160.0 + 138;

        /// <summary>
        /// A fixed, case-sensitive list of 32 interaction property names.
        /// </summary>
        private List<string> SystemFieldsName = new List<string> { "AbandonedAt", "DeliveredAt", "ExternalId", "InteractionId", "InteractionState", "InteractionSubtype", "InteractionType", "IsLocked", "IsOnline", "MediaType", "MovedToQueueAt", "ParentId", "PlacedInQueueAt", "PlaceInQueueSeq", "Queue", "ReceivedAt", "ScheduledAt", "SubmittedAt", "SubmittedBy", "SubmitSeq", "TenantId", "Workbin", "WorkbinAgentGroupId", "WorkbinAgentId", "WorkbinPlaceGroupId", "WorkbinPlaceId", "HeldAt", "CompletedAt", "AssignedAt", "AssignedTo", "Priority", "ServiceObjective" };

        private List<WorkbinInteraction> cacheWorkbinInteractionsInFilter = new List<WorkbinInteraction>();
        private List<WorkbinInteraction> notDisplayedOpenMediaInteractions = new List<WorkbinInteraction>();
        private object lockWorkbin = new object();
        private object click_lock = new object();
        private double MinPanel1 = 200.0;
        private double MinPanel2 = 200.0;

        #endregion

        #region Initialization and Destruction
        /// <summary>
        /// Initialize the labels
        /// </summary>
        protected void InitLabel()
        {
            // Looks up the quick-search watermark in the dictionary for the current UI culture,
            // passing English text as the default value.
            LanguageDictionary translation = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            ValueBasicSearch.LabelText = translation.Translate("Workbins.WorkbinsView.WaterMarkQuickSearch", "String", "Quick search", typeof(String)) as string;
            UpdatePage();
        }


        /// <summary>
        /// Reports the contact server connection and keeps IsOffLine in step with the result. If
        /// resolving IContactHandling throws, the exception is swallowed, contactHandling stays
        /// null and the view counts as online. It only goes offline when the service resolves and
        /// reports the connection as not opened.
        /// </summary>
        public bool checkUCSConnection()
        {
            IContactHandling contactHandling = null;
            try
            {
                contactHandling = container.Resolve<IContactHandling>();
            }
            catch
            {
            }
            if (contactHandling != null && !contactHandling.isUCSConnectionOpened())
            {
                IsOffLine = true;
                return false;
            }
            IsOffLine = false;
            return true;
        }

        /// <summary>
        /// Clear the selected interactions
        /// </summary>
        private void ClearGridViewAndCounter()
        {
            // Only the single and the multiple selection fields are reset here, both to null.
            selectedWorkbinInteraction = null;
            selectedWbInteractionsList = null;
        }
        #endregion

        #region IView Members
        /// <summary>
        /// The RegionManager that contains the View.
        /// </summary>
        public IRegionManager RegionManager { get; set; }

        /// <summary>
        /// The Context of View.
        /// </summary>
        public object Context { get; set; }

        /// <summary>
        /// WorkbinsView View Creation Method.
        /// Create the WorkbinsView View with his ViewModel
        /// </summary>
        public void Create()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Create");
            }

            // When Context is not a string-keyed dictionary, the cast gives null and the history
            // region is skipped entirely.
            IDictionary<string, object> context = Context as IDictionary<string, object>;
            try
            {
                if (context != null)
                {
                    // Adds the ContactHistory flag to a copy, so the dictionary shared through
                    // Context is not modified.
                    context = new Dictionary<string, object>(context);
                    context["ContactHistory"] = true;
                    viewManager.InstantiateViewsInRegion(this, "WorkbinsTabBottomHistoryMultiRegion", context);
                    instantiatViewWorkbinsTabBottomHistoryMultiRegion = true;
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Exception in Create() method. Exception is {0}", ex.ToString());
            }
            // The list collection is replaced before the PropertyChanged subscription below, so
            // Model_PropertyChanged does not handle this assignment.
            this.Model.ListInteraction = new System.Collections.ObjectModel.ObservableCollection<IItemWorkbins>();

            // Subscribe to properties changes
            this.Model.PropertyChanged += Model_PropertyChanged;
            viewManager.InstantiateViewsInRegion(this, "WorkbinsViewErrorRegion");

            // The error view is looked up by region and view name; if it is missing or of another
            // type, the model is left without a LastAlertErrorViewModel.
            ILastAlertErrorView view = viewManager.GetViewInRegion(this, "WorkbinsViewErrorRegion", "WorkbinsViewErrorView") as ILastAlertErrorView;
            if (view != null)
            {
                this.Model.LastAlertErrorViewModel = view.Model;
                this.Model.LastAlertErrorViewModel.AlertSection = "WorkbinsView";
                this.Model.LastAlertErrorViewModel.PropertyChanged += LastAlertErrorViewModel_PropertyChanged;
            }
            // The place handlers are attached before the IsLoggedIn check below. Logons after this
            // point reach WorkbinsView_PlaceLoggedOn, and an agent who is already logged in gets
            // InitializeWorkbin called directly.
            container.Resolve<IAgentMultimedia>().PlaceLoggedOn += new System.EventHandler<Infrastructure.EventArgs<ConfDev.IDevice>>(WorkbinsView_PlaceLoggedOn);
            container.Resolve<IAgentMultimedia>().PlaceLoggedOff += new System.EventHandler<Infrastructure.EventArgs<ConfDev.IDevice>>(WorkbinsView_PlaceLoggedOff);
            container.Resolve<IAgentMultimedia>().PlaceOutOfService += new System.EventHandler<Infrastructure.EventArgs<ConfDev.IDevice>>(WorkbinsView_PlaceOutOfService);
            if (container.Resolve<IAgentMultimedia>().IsLoggedIn)
            {
                InitializeWorkbin();
            }

            INotepadView notepad = GetPanel("Torravan.Desktop.Modules.Windows.Interactions.INotepadView", false) as INotepadView;
            if (notepad != null)
            {
                notepad.Model.Text = " ";
            }

            IsCreateContextMenu();

            LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;

            // Runs after the PropertyChanged subscription, so any CurrentWorkbinObject or
            // CurrentInteractionsFilter change that Initialize raises is handled by
            // Model_PropertyChanged.
            this.Model.Initialize();

            GridView gv = this.GridViewWorkbins.View as GridView;
            // The list view's View is cast to GridView and used without a null check, so it must
            // be a GridView. Adding, removing or moving columns raises Columns_CollectionChanged.
            gv.Columns.CollectionChanged += Columns_CollectionChanged;

            // With ThreadOption.UIThread, ActionEventHandler runs on the UI thread, and the final
            // true makes the aggregator keep a strong reference. The stored token is what an
            // unsubscribe would use.
            subscriptionTokenActionEventHandler = aggregator.GetEvent<GenericViewEvent>().Subscribe(ActionEventHandler, ThreadOption.UIThread, true);
            // If the resolve throws, both flags end up false. If it returns null, both keep their
            // default of false.
            try
            {
                IContactHandling contactHandling = container.Resolve<IContactHandling>();
                if (contactHandling != null)
                {
                    isAvailableContactHandling = true;
                    ucsConnectionOpened = contactHandling.isUCSConnectionOpened();
                }
            }
            catch (Exception)
            {
                isAvailableContactHandling = false;
                log.Warn("Workbin, IContactHandling is not available");
            }
        }

        /// <summary>
        /// Returns false without any work for a null filter. An existing snapshot with an id is
        /// first released through the named interaction queue service, using the agent's channel
        /// and place. If the release throws, the error is logged and a new snapshot is still
        /// requested. The method returns whatever TakeSnapshot returns.
        /// </summary>
        private bool RefreshInteractionsFilter(IInteractionsFilterExplorerObject interactionsFilterExplorerObject, string orderByValue)
        {
            if (interactionsFilterExplorerObject != null)
            {
                if (interactionsFilterExplorerObject.InteractionsSnapshot != null && interactionsFilterExplorerObject.InteractionsSnapshot.SnapshotId != null)
                {
                    ConfEnt.IEnterpriseServiceProvider serviceProviderUsingInteractionQueueService;
                    ConfSer.IInteractionQueueService interactionInformationService;
                    try
                    {
                        // Release Snapshot
                        serviceProviderUsingInteractionQueueService = container.Resolve<ConfEnt.IEnterpriseServiceProvider>();
                        interactionInformationService = serviceProviderUsingInteractionQueueService.Resolve<Enterprise.Services.IInteractionQueueService>("interactionQueueService");
                        interactionInformationService.ReleaseSnapshot(agentMultimedia.Channel, agentMultimedia.DevicePlace, interactionsFilterExplorerObject.InteractionsSnapshot.SnapshotId.Value, (ConfInter)null);
                    }
                    catch (Exception e)
                    {
                        log.Error("Exception while Refreshing Interactions Filter", e);
                    }
                }

                return TakeSnapshot(interactionsFilterExplorerObject, orderByValue);
            }
            return false;
        }

        /// <summary>
        /// Refreshes using the filter's last ordering. A null filter goes to the private overload
        /// with an empty ordering, which returns false.
        /// </summary>
        public bool RefreshInteractionsFilter(IInteractionsFilterExplorerObject interactionsFilterExplorerObject)
        {
            if (interactionsFilterExplorerObject != null)
            {
                return RefreshInteractionsFilter(interactionsFilterExplorerObject, interactionsFilterExplorerObject.LastOrderBy);
            }

            return RefreshInteractionsFilter(interactionsFilterExplorerObject, "");
        }

        /// <summary>
        /// Decides whether the current workbin or filter has no search attributes. A workbin reads
        /// its quick or advanced attributes from WorkbinsOptions by its configuration option;
        /// otherwise they come from the current filter's configuration object. In the filter
        /// branch, CurrentInteractionsFilter must not be null.
        /// </summary>
        private bool IsSearchEmpty(bool isBasic)
        {
            // This starting value is replaced in both branches below.
            string[] lastSearch = new string[0];
            if (IsWorkbin())
            {
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("IsSearchEmpty '{0}' Configuration:'{1}'",
                        this.Model.CurrentWorkbinObject.cfg.GetName(),
                        this.Model.CurrentWorkbinObject.cfg.ConfigurationOption);
                }
                if (isBasic)
                {
                    lastSearch = WorkbinsOptions.Default.GetWBQuickSearchAttributes(this.Model.CurrentWorkbinObject.cfg.ConfigurationOption);
                }
                else
                {
                    lastSearch = WorkbinsOptions.Default.GetWBAdvancedSearchAttributes(this.Model.CurrentWorkbinObject.cfg.ConfigurationOption);
                }
            }
            else
            {
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("IsSearchEmpty Filter:'{0}' ",
                       this.Model.CurrentInteractionsFilter.Name);

                }

                if (isBasic)
                {
                    lastSearch = this.Model.CurrentInteractionsFilter.ConfigurationObject.QuickSearchAttributes;
                }
                else
                {
                    lastSearch = this.Model.CurrentInteractionsFilter.ConfigurationObject.AdvancedSearchAttributes;
                }
            }

            // Examples: null, [] and ["  "] give true; ["x"] and ["", "x"] give false, because a
            // blank entry counts only when it is the sole one.
            if (lastSearch == null || lastSearch.Length == 0 || (lastSearch.Length == 1 && string.IsNullOrWhiteSpace(lastSearch[0]))) //If  = [""] ==> Length = 1 as ["a", "b"] and not ["a,b"]
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Method triggered by event PropertyChanged of the ViewModel IWorkbinsViewModel
        /// </summary>
        /// <param name="sender">The instance of ViewModel IWorkbinsViewModel which send the message</param>
        /// <param name="e">The message sended</param>
        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            #region CurrentWorkbinObject
            // Clears the error and marks the change even when the new workbin is null; the rest of
            // this branch needs a non-null workbin.
            if (e.PropertyName == "CurrentWorkbinObject")
            {
                this.Model.ErrorMessage = "";
                isDueToChangedWorkbin = true;
                if (this.Model.CurrentWorkbinObject != null)
                {
                    this.Model.IndexPage = 1;

                    ValueBasicSearch.IsEnabled = true;
                    // Restores the quick-search text last used for this workbin's current
                    // parameter context.
                    ValueBasicSearch.Text = this.Model.CurrentWorkbinObject.binContext[this.Model.CurrentWorkbinParameter].LastBasicSearch;
                    if (!string.IsNullOrWhiteSpace(ValueBasicSearch.Text))
                    {
                        // A non-blank restored text sets RegularStateSearch to false; a blank one
                        // leaves it as it was.
                        ValueBasicSearch.RegularStateSearch = false;
                    }

                    // When notification is disabled, the Refresh button and snapshot info are
                    // shown and the current quick search is run again; otherwise both are hidden.
                    if (!WorkbinsOptions.Default.IsNotifyEnabled(this.Model.CurrentWorkbinObject.cfg.ConfigurationOption))
                    { //display Refresh Interactions
                        ButtonRefresh.Visibility = Visibility.Visible;
                        InfoSnapshot.Visibility = Visibility.Visible;
                        RefreshCurrentBasicSearch();
                    }
                    else
                    { //hide Refresh Interactions
                        ButtonRefresh.Visibility = Visibility.Hidden;
                        InfoSnapshot.Visibility = Visibility.Hidden;
                    }

                    // Quick search needs the workbin search permission and an option that does not
                    // disable it, and is then visible only if some quick-search attribute is
                    // configured. The advanced-search toggle stays hidden on both paths.
                    if (WorkbinsOptions.Default.Task["InteractionWorkspace.Workbins.canSearch"] && !WorkbinsOptions.Default.IsSearchDisabled(this.Model.CurrentWorkbinObject.cfg.ConfigurationOption))
                    {
                        ValueBasicSearch.Visibility = Visibility.Visible;
                        buttonShowAdvancedSearch.Visibility = Visibility.Hidden;
                        if (IsSearchEmpty(true))
                        {
                            ValueBasicSearch.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            ValueBasicSearch.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        // Without search, the advanced toggle is unchecked, its tooltip and
                        // automation name are reset to the translated defaults, and the advanced
                        // panel is hidden.
                        ValueBasicSearch.Visibility = Visibility.Hidden;
                        buttonShowAdvancedSearch.IsChecked = false;
                        buttonShowAdvancedSearch.Visibility = Visibility.Hidden;
                        buttonShowAdvancedSearch.ToolTip = LanguageDictionary.Current.Translate<string>("Workbins.WorkbinsView.ButtonShowAdvancedSearch", "ToolTip");
                        buttonShowAdvancedSearch.SetValue(AutomationProperties.NameProperty, LanguageDictionary.Current.Translate<string>("Workbins.WorkbinsView.ButtonShowAdvancedSearch", "Name"));
                        PanelAdvancedSearchWorkbins.Visibility = Visibility.Hidden;
                    }

                    // The page count is a ceiling division. For example, 45 filtered items at 20
                    // per page gives 2 remainder 5, so 3 pages; 40 items gives exactly 2.
                    // PageMaxSize must be non-zero, or the division throws.
                    if (this.Model.CurrentWorkbinObject.IsPaginationUsed)
                    {
                        int nbMaxPages = 0;
                        int nbrest = 0;
                        nbMaxPages = this.Model.CurrentWorkbinObject.binContext[this.Model.CurrentWorkbinParameter].filtered / this.Model.PageMaxSize;
                        nbrest = this.Model.CurrentWorkbinObject.binContext[this.Model.CurrentWorkbinParameter].filtered % this.Model.PageMaxSize;
                        this.Model.NbMaxPages = nbrest > 0 ? nbMaxPages + 1 : nbMaxPages;
                        ContentControlPageNavigation.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        ContentControlPageNavigation.Visibility = Visibility.Hidden;
                    }

                    //GridViewWorkbins
                    if (this.Model.CurrentWorkbinObject != null && this.Model.CurrentWorkbinObject.cfg != null)
                    {
                        log.DebugFormat("Customizing columns for {0} (  {1} ) ", this.Model.CurrentWorkbinObject.cfg.GetDisplayName(), this.Model.CurrentWorkbinObject.cfg.GetName());
                        if (WorkbinsOptions.Default != null)
                        {
                            //Custom columns
                            this.Model.UpdateListCustomColumn(this.Model.CurrentWorkbinObject);
                        }
                    }

                    this.Model.IndexPage = 1;
                    // Workbins get a page-info row with no minimum height; the filter path below
                    // sets it to 25.
                    GridRowPageInfo.MinHeight = 0;

                    //used to refresh the ShowInteractionDetails button, when it switch from enabled to disabled or the opposite
                    ForceRefreshGUI = !ForceRefreshGUI;

                    LanguageDictionary translation = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                    string snapshotInfo = translation.Translate("Workbins.WorkbinsContentView.LabelNbInteractionsInSnapshot", "Text", "{0} interactions in snapshot, taken at {1}", typeof(String)) as string;
                    // Fills in the filtered count and the workbin's last update time, converted to
                    // local time in 24-hour form, e.g. "45 interactions in snapshot, taken at
                    // 14:03:27".
                    this.Model.SnapshotInformation = string.Format(snapshotInfo, this.Model.CurrentWorkbinObject.binContext[this.Model.CurrentWorkbinParameter].filtered, this.Model.CurrentWorkbinObject.LastUpdateTime.ToLocalTime().ToString("HH:mm:ss"));

                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("SetSorting '{0}' by '{1}'",
                        this.Model.CurrentWorkbinObject.cfg.GetName(),
                        this.Model.CurrentWorkbinObject.binContext[this.Model.CurrentWorkbinParameter].CurrentSort.PropertyName);
                    }

                    // Reapplies the sort stored for this workbin context, so switching back to a
                    // workbin restores its ordering.
                    SetSorting(this.GridViewWorkbins, this.Model.CurrentWorkbinObject.binContext[this.Model.CurrentWorkbinParameter].CurrentSort);
                }
            }

            #endregion

            #region CurrentInteractionsFilter
            // Filters always show Refresh, snapshot info and page navigation, whatever the workbin
            // notify options say.
            if (e.PropertyName == "CurrentInteractionsFilter")
            {
                this.Model.ErrorMessage = "";
                if (this.Model.CurrentInteractionsFilter != null)
                {
                    this.Model.IndexPage = 1;

                    ButtonRefresh.Visibility = Visibility.Visible;
                    InfoSnapshot.Visibility = Visibility.Visible;
                    ContentControlPageNavigation.Visibility = Visibility.Visible;

                    // Uses the interaction-queue search permission rather than the workbin one.
                    if (WorkbinsOptions.Default.Task["InteractionWorkspace.InteractionManagement.InteractionQueues.canSearch"] && !this.Model.CurrentInteractionsFilter.ConfigurationObject.IsSearchDisabled)
                    {
                        buttonShowAdvancedSearch.Visibility = Visibility.Hidden;
                        if (IsSearchEmpty(true))
                        {
                            ValueBasicSearch.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            ValueBasicSearch.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        ValueBasicSearch.Visibility = Visibility.Hidden;
                        buttonShowAdvancedSearch.Visibility = Visibility.Hidden;
                        buttonShowAdvancedSearch.IsChecked = false;
                        buttonShowAdvancedSearch.ToolTip = LanguageDictionary.Current.Translate<string>("Workbins.WorkbinsView.ButtonShowAdvancedSearch", "ToolTip");
                        buttonShowAdvancedSearch.SetValue(AutomationProperties.NameProperty, LanguageDictionary.Current.Translate<string>("Workbins.WorkbinsView.ButtonShowAdvancedSearch", "Name"));
                        PanelAdvancedSearchWorkbins.Visibility = Visibility.Hidden;
                    }

                    // The filter's last search text is restored only when the box is visible;
                    // otherwise the box keeps its previous text, and the check below uses that
                    // text.
                    if (ValueBasicSearch.Visibility == Visibility.Visible)
                    {
                        ValueBasicSearch.Text = this.Model.CurrentInteractionsFilter.LastBasicSearch;
                    }

                    if (!string.IsNullOrWhiteSpace(ValueBasicSearch.Text))
                    {
                        ValueBasicSearch.RegularStateSearch = false;
                    }

                    // The list, custom columns and page-info height are rebuilt only when a new
                    // snapshot was taken. On false, the list keeps its former rows, but the sort
                    // below is still applied.
                    if (RefreshInteractionsFilter(this.Model.CurrentInteractionsFilter))
                    {
                        InitInteractionsFilterList();

                        this.Model.UpdateListCustomColumnForInteractionsFilter();

                        ShowInteractionsListColumns();

                        GridRowPageInfo.MinHeight = 25;

                        //used to refresh the ShowInteractionDetails button, when it switch from enabled to disabled or the opposite
                        ForceRefreshGUI = !ForceRefreshGUI;
                    }

                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("SetSorting filter:'{0}' by '{1}'",
                        this.Model.CurrentInteractionsFilter.Name,
                        this.Model.CurrentInteractionsFilter.CurrentSort.PropertyName);
                    }

                    SetSorting(this.GridViewWorkbins, this.Model.CurrentInteractionsFilter.CurrentSort);
                }
                else
                {
                    // A null filter empties the list and shows the range summary as "0 - 0 of 0"
                    // with no snapshot text.
                    this.Model.ListInteraction.Clear();
                    LanguageDictionary translation = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                    string messageInfo = translation.Translate("Workbins.WorkbinsContentView.LabelObjectsRange", "Text", "{0} - {1} of {2}", typeof(String)) as string;
                    this.Model.SummaryFound = string.Format(messageInfo, "0", "0", "0");
                    this.Model.SnapshotInformation = "";
                }
            }
            #endregion
        }


        /// <summary>
        /// Takes a snapshot with an empty ordering.
        /// </summary>
        private bool TakeSnapshot(IInteractionsFilterExplorerObject interactionsFilterExplorerObject)
        {
            return TakeSnapshot(interactionsFilterExplorerObject, "");
        }
        #endregion
    }
}
