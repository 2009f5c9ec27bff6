/*
 * Shows a team lead one tree group per monitored agent, each holding that agent's personal
 * workbins with their interaction counts. Initialize subscribes to place logon, logoff and
 * out-of-service events on the multimedia agent and to culture changes, and builds the tree at
 * once if the place is already logged in. A logon builds the tree; a logoff or out-of-service
 * clears it. Building and clearing share lockWorkbin and the alreadyInitializeModel flag, so each
 * happens once per session. A build also subscribes to the workbins collection's Synchronized
 * event, which refreshes names and counts on the UI dispatcher; Release undoes everything
 * Initialize attached.
 */
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;
using Torravan.Desktop.Modules.OpenMedia.View.WorkbinsExplorer;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.OpenMedia.Protocols;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Infrastructure;
using WorkbinType = Torravan.Platform.OpenMedia.Protocols.OpenMediaAttributes.WorkbinType;

namespace Torravan.Desktop.Modules.OpenMedia.View
{
    using System;
    using System.Collections.ObjectModel;
    using System.Threading;
    using System.Windows;
    using System.Windows.Threading;

    using Torravan.Desktop.Modules.OpenMedia.View.WorkbinsExplorer;
    using Torravan.Enterprise.Model.Device;
    using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
    using Torravan.Platform.Commons.Logging;
    using Tomers.WPF.Localization;

    /// <summary>
    /// View model listing the personal workbins of the monitored team agents.
    /// </summary>
    internal class TeamLeadWorkbinsExplorerViewModel : ITeamLeadWorkbinsExplorerViewModel, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Issue ER#128778672
        /// this object prevents refresh issue bug
        /// on Initialize() or on Release() callback by 'PropertyChanged' event notifier
        /// Because the Workbins ObservableCollection object is not instanciate in the current Thread
        /// with locking these two methods by this object.
        /// </summary>
        private object lockWorkbin = new object();

        /// <summary>
        /// Error view handed in through LastAlertErrorViewModel; its alert is forced closed when it
        /// is assigned.
        /// </summary>
        private ILastAlertErrorViewModel errorViewModel;

        /// <summary>
        /// Unity container used to resolve the named "WorkbinsCollection", a new group node per
        /// agent, a child node per workbin, and the name formatters.
        /// </summary>
        private IUnityContainer container;

        private ILogger log;

        /// <summary>
        /// The team lead whose MonitoredCfgPersonAgents define the groups built by InitModel.
        /// </summary>
        private readonly IAgent agent;

        /// <summary>
        /// Source of the place events that drive building and clearing; its IsLoggedIn decides
        /// whether Initialize builds right away.
        /// </summary>
        private IAgentMultimedia multimediaAgt;

        /// <summary>
        /// Workbins collection resolved in InitModel and kept so that ReleaseModel can detach
        /// OnWorkbinsSynchronized from that same instance before setting it to null.
        /// </summary>
        private IWorkbinsCollection wbins;

        /// <summary>
        /// True between a completed InitModel and the next ReleaseModel. Because it is read and
        /// written under lockWorkbin, a second logon cannot add every agent group twice, and
        /// ReleaseModel does nothing when no tree was built.
        /// </summary>
        private bool alreadyInitializeModel = false;

        /// <summary>
        /// The header.
        /// </summary>
        private string header;

        #region Implement INotifyPropertyChanged interface

        /// <summary>
        /// Implement INotifyPropertyChanged.PropertyChanged event.
        /// Event is raised when a welt data property changes value.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// OnPropertyChanged.
        /// </summary>
        /// <param name="propertyName">propertyName value is modified and a PropertyChanged event is raised</param>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        /// <summary>
        /// Gets or sets the _ List workbins.
        /// </summary>
        /// <value>The list workbins.</value>
        private SortableObservableCollection<IGroup> _ListWorkbins;

        /// <summary>
        /// Backing field for WorkbinsAreAvailable: set true at the end of InitModel and false in
        /// ReleaseModel.
        /// </summary>
        private bool workbinsAreAvailable;

        #region CONSTRUCTOR

        /// <summary>
        /// Initializes a new instance of the <see cref="TeamLeadWorkbinsExplorerViewModel"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="logger">The logger.</param>
        /// <param name="agent">The agent.</param>
        /// <param name="multimediaAgt">The multimedia agent.</param>
        public TeamLeadWorkbinsExplorerViewModel(IUnityContainer container, ILogger logger, IAgent agent, IAgentMultimedia multimediaAgt)
        {
            this.container = container;
            this.log = logger.CreateChildLogger("TeamLeadWorkbinsExplorerViewModel");
            if (this.log.IsDebugEnabled)
            {
                this.log.Debug("TeamLeadWorkbinsExplorerViewModel()");
            }
            this.agent = agent;
            this.multimediaAgt = multimediaAgt;
            // The collection is created before any event subscription, so bindings and
            // Instance_PropertyChanged always see a non-null list that starts out empty.
            this.ListWorkbins = new SortableObservableCollection<IGroup>();
            // Sets the localized Header once at construction; Instance_PropertyChanged repeats
            // this when the culture changes.
            InitLabel();
        }

        /// <summary>
        /// Gets the header.
        /// </summary>
        /// <value>The header.</value>
        public string Header
        {
            get
            {
                return this.header;
            }
            private set
            {
                this.header = value;
                OnPropertyChanged("Header");
            }
        }

        /// <summary>
        /// Gets or sets the list workbins.
        /// </summary>
        /// <value>The list workbins.</value>
        public SortableObservableCollection<IGroup> ListWorkbins
        {
            get
            {
                return _ListWorkbins;
            }

            set
            {
                _ListWorkbins = value;
                OnPropertyChanged("ListWorkbins");
            }
        }

        /// <summary>
        /// Gets or sets the workbins are available.
        /// </summary>
        /// <value>The workbins are available.</value>
        public bool WorkbinsAreAvailable
        {
            get { return workbinsAreAvailable; }
            set
            {
                // Raises the notification only on a real change, so assigning the current value
                // again does not refresh bindings.
                if (value != workbinsAreAvailable)
                {
                    workbinsAreAvailable = value;
                    OnPropertyChanged("WorkbinsAreAvailable");
                }
            }
        }

        /// <summary>
        /// interface ITeamLeadWorkbinsExplorerViewModel
        /// </summary>
        /// <value>The last alert error view model.</value>
        public ILastAlertErrorViewModel LastAlertErrorViewModel
        {
            get { return errorViewModel; }
            set
            {
                // The setter dereferences the value, so assigning null throws; every error view
                // assigned here starts with its alert closed.
                errorViewModel = value;
                errorViewModel.IsClosedAlert = true;
            }
        }
        #endregion CONSTRUCTOR


        /// <summary>
        /// interface ITeamLeadWorkbinsExplorerViewModel
        /// </summary>
        public void Initialize()
        {
            // The handlers are attached before the IsLoggedIn check, so a logon arriving
            // afterwards still builds the tree. If both the direct call and the event run, the
            // flag inside InitModel keeps it to one build.
            this.multimediaAgt.PlaceLoggedOn += this.TeamLeadWorkbinsExplorerViewModel_PlaceLoggedOn;
            this.multimediaAgt.PlaceLoggedOff += this.TeamLeadWorkbinsExplorerViewModel_PlaceLoggedOff;
            //Added to manage Phone Resource failover.
            this.multimediaAgt.PlaceOutOfService += this.TeamLeadWorkbinsExplorerViewModel_PlaceOutOfService;
           
            if(multimediaAgt.IsLoggedIn)
            {
                InitModel();
            }
            // Culture or dictionary changes re-translate the header and the tree labels; Release
            // detaches this handler.
            LanguageContext.Instance.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Instance_PropertyChanged);
        }

        public void Release()
        {
            // If platform server is restarted, users logged out but place remains the last loggued->cleanup on Release()
            this.ReleaseModel();

            // Detaches the same three handlers that Initialize attached, after the tree has
            // already been cleared above.
            this.multimediaAgt.PlaceLoggedOn -= this.TeamLeadWorkbinsExplorerViewModel_PlaceLoggedOn;
            this.multimediaAgt.PlaceLoggedOff -= this.TeamLeadWorkbinsExplorerViewModel_PlaceLoggedOff;
            this.multimediaAgt.PlaceOutOfService -= this.TeamLeadWorkbinsExplorerViewModel_PlaceOutOfService;
            // A new delegate over the same target and method compares equal to the one added in
            // Initialize, so this removal does detach it.
            LanguageContext.Instance.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(Instance_PropertyChanged); /// WPF-21144
      
        }

        private void TeamLeadWorkbinsExplorerViewModel_PlaceLoggedOn(object sender, Torravan.Desktop.Infrastructure.EventArgs<IDevice> e)
        {
            // InitModel takes the lock itself and returns without work if the tree is already
            // built.
            InitModel();
        }

        private void TeamLeadWorkbinsExplorerViewModel_PlaceLoggedOff(object sender, Torravan.Desktop.Infrastructure.EventArgs<IDevice> e)
        {
            // Monitor locks are reentrant, so ReleaseModel taking lockWorkbin again on this thread
            // does not block.
            lock (lockWorkbin)
            {
                ReleaseModel();
            }
        }

        /// <summary>
        /// Handles the PlaceOutOfService event of the multimedia agent.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Torravan.Desktop.Infrastructure.EventArgs&lt;IDevice&gt;"/> instance containing the event data.</param>
        // Added to manage Phone Resource failover.
        private void TeamLeadWorkbinsExplorerViewModel_PlaceOutOfService(object sender, Torravan.Desktop.Infrastructure.EventArgs<IDevice> e)
        {
            // Same cleanup as a logoff; ReleaseModel takes lockWorkbin itself.
            this.ReleaseModel();
        }

        /// <summary>
        /// Method called when global culture is changed 
        /// </summary>
        /// <param name="sender">Sender of the property</param>
        /// <param name="e">Property changed argument.</param>
        public void Instance_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only the two properties that change translated text trigger a refresh; other
            // LanguageContext notifications are ignored.
            if ((e.PropertyName.ToString() == "Culture") || (e.PropertyName.ToString() == "Dictionary"))
            {
                InitLabel();

                foreach (IGroup group in ListWorkbins)
                {
                    // Reassigning DicoDisplayId to itself raises PropertyChanged("Display") in
                    // BaseName, so bound views re-read their text in the new culture without any
                    // data changing.
                    group.DicoDisplayId = group.DicoDisplayId;
                    foreach (IChild child in group.ListChildren)
                    {
                        child.DicoDisplayId = child.DicoDisplayId;
                    }
                }
            }            
        }

        private void OnWorkbinsSynchronized(object sender, EventArgs e)
        {
            // Without a current WPF application there is no dispatcher, and the sync notification
            // is dropped.
            if (Application.Current != null)
            {
                // Invoke is synchronous: the thread that raised Synchronized waits while the bound
                // collections are updated on the UI thread at Background priority.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background,
                    new ThreadStart(delegate
                        {
                            // The collection is resolved again by name rather than read from
                            // this.wbins, so lookups go through whatever instance the container
                            // returns at this moment.
                            IWorkbinsCollection dummyWorkbins = container.Resolve<IWorkbinsCollection>("WorkbinsCollection");
                            string[] arrayOfValidWorkbins = dummyWorkbins.GetValidWorkbinsNames();
                            List<string> listOfValidWorkbins = new List<string>(arrayOfValidWorkbins);

                            foreach (IGroup workbinsGroup in ListWorkbins)
                            {
                                // Iterates over a copy because the loop may remove items from
                                // ListChildren, which would break enumeration of the live
                                // collection.
                                foreach (IChild item in new List<IChild>(workbinsGroup.ListChildren))
                                {
                                    IWorkbinObject wb = dummyWorkbins.GetIWWorkbin(item.Id);

                                    if (wb != null)
                                    {
                                        // A workbin that is still found but no longer in the
                                        // valid-name list keeps its old display and count.
                                        if (listOfValidWorkbins.Contains(item.Id))
                                        {
                                            item.Display = GetWorkbinDisplayName(wb);
                                            // Reads this agent's count from the context keyed by
                                            // the group Id, which is the employee ID. For example,
                                            // a total of 5 turns a Comment of "4" into "5".
                                            string newSize = wb.binContext[workbinsGroup.Id].total.ToString();

                                            if (log.IsDebugEnabled)
                                            {
                                                log.DebugFormat("WORKBIN's Content Changed:Updated old Size:{0} - to new:{1}", item.Comment, newSize);
                                            }

                                            item.Comment = newSize;
                                        }
                                    }
                                    else
                                    {
                                        // The workbin is no longer found, so its node leaves the
                                        // agent's group; the group itself stays even if it becomes
                                        // empty.
                                        workbinsGroup.ListChildren.Remove(item);
                                    }
                                }
                            }

                        }));            
            }
        }

        /// <summary>
        /// Initializes the localized header.
        /// </summary>
        protected void InitLabel()
        {
            // Translation uses the current LanguageContext culture, and "My Team Workbins" is the
            // fallback text passed to Translate.
            LanguageDictionary dico = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            this.Header = dico.Translate("Workbins.WorkbinsExplorerView.MyTeamWorkbinsTabItemHeader", "Header", "My Team Workbins", typeof(string)) as string; 
        }


        /// <summary>
        /// Builds the list of personal workbins for each monitored agent.
        /// </summary>
        private void InitModel()
        {
            // Shares a lock with ReleaseModel, so a build and a clear triggered from different
            // threads cannot interleave on ListWorkbins.
            lock (lockWorkbin)
            {
                if (alreadyInitializeModel == false)
                {
                    LanguageDictionary dico = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);

                    this.wbins = container.Resolve<IWorkbinsCollection>("WorkbinsCollection");
                    // The names are fetched once, and every agent's group is built from this same
                    // list.
                    string[] arrayOfValidWorkbins = this.wbins.GetValidWorkbinsNames();
                    // register to receive notifications whenever workbins are synchronized with an EWS server
                    this.wbins.Synchronized += OnWorkbinsSynchronized;

                    IGroup groupOfAgent;
                    IChild workbinAgent;

                    //-->Get all know agents of the current team
                    foreach (Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgPerson cfgPersonAgent in agent.MonitoredCfgPersonAgents)
                    {
                        // A fresh formatter per agent builds the group label from last name, first
                        // name, employee ID and user name.
                        IFormattedCfgAgent formattedCfgAgent = container.Resolve<IFormattedCfgAgent>();
                        formattedCfgAgent.LastName = cfgPersonAgent.LastName;
                        formattedCfgAgent.FirstName = cfgPersonAgent.FirstName;
                        formattedCfgAgent.EmployeeId = cfgPersonAgent.EmployeeID;
                        formattedCfgAgent.UserName = cfgPersonAgent.UserName;
                        groupOfAgent = container.Resolve<IGroup>();
                        groupOfAgent.Display = formattedCfgAgent.FormattedString;
                        // The employee ID also serves as the key into each workbin's binContext,
                        // linking counts to this agent.
                        groupOfAgent.Id = cfgPersonAgent.EmployeeID;
                        groupOfAgent.Comment = "";
                        groupOfAgent.ListChildren = new SortableObservableCollection<IChild>();

                        foreach (string workbinName in arrayOfValidWorkbins)
                        {
                            IWorkbinObject wo = this.wbins.GetIWWorkbin(workbinName);
                            if (wo != null)
                            {
                                if (wo.cfg != null)
                                {
                                    // add only if Personal BIN object!
                                    WorkbinType type = wo.cfg.getType();
                                    // Only personal workbins are shown; every other type in the
                                    // valid list is skipped for all agents.
                                    if (type == WorkbinType.PersonalWorkbin)
                                    {
                                        workbinAgent = container.Resolve<IChild>();
                                        workbinAgent.Workbin = wo;
                                        workbinAgent.Id = workbinName;
                                        // ParentGroupId lets Child match InteractionCount
                                        // notifications whose parameter is this agent's ID.
                                        workbinAgent.ParentGroupId = groupOfAgent.Id;
                                        workbinAgent.ParentGroupDisplay = groupOfAgent.Display;
                                        workbinAgent.DicoDisplayId = wo.cfg.IsDisplayIdInDico(); // issue WPF-21144
                                        workbinAgent.Display = GetWorkbinDisplayName(wo);

                                        // A personal workbin with no context entry for this agent
                                        // is only logged at debug level and not added.
                                        if (wo.binContext != null && wo.binContext.ContainsKey(groupOfAgent.Id))
                                        {
                                            if (WorkbinsOptions.Default.IsNotifyEnabled(wo.cfg.ConfigurationOption))
                                            {
                                                // A negative total is shown as "..." and any other
                                                // total as its number: -1 gives "...", 7 gives "7".
                                                workbinAgent.Comment = (wo.binContext[groupOfAgent.Id].total < 0) ? "..." : wo.binContext[groupOfAgent.Id].total.ToString();
                                            }
                                            else
                                            {
                                                // With notification disabled for this workbin, the
                                                // count is hidden as "-" whatever its value.
                                                workbinAgent.Comment = "-";
                                            }
                                            groupOfAgent.ListChildren.Add(workbinAgent);
                                        }
                                        else
                                        {
                                            log.DebugFormat("Warning: WB '{0}' for AgentId '{1}' is not found ", workbinName, groupOfAgent.Id);
                                        }
                                    }
                                }
                            }
                        }

                        // Children are sorted by display name with ChildComparer, which puts empty
                        // names first.
                        groupOfAgent.ListChildren.Sort(new ChildComparer());

                        // Add only if something in it!
                        if (groupOfAgent.ListChildren.Count > 0)
                        {
                            ListWorkbins.Add(groupOfAgent);
                        }
                    }

                    // Groups are sorted once, after all of them are added, by the formatted agent
                    // label.
                    this.ListWorkbins.Sort(new GroupComparer());

                    // Availability and the flag are set only after the whole list is built, still
                    // inside the lock.
                    this.WorkbinsAreAvailable = true;
                    alreadyInitializeModel = true;
                }
            }
        }

        /// <summary>
        /// Gets the formatted display name of a workbin.
        /// </summary>
        /// <param name="wo">The workbin.</param>
        /// <returns>The formatted display name.</returns>
        private string GetWorkbinDisplayName(IWorkbinObject wo)
        {
            string val = String.Empty;
            if (wo != null)
            {
                IFormattedCfgInteractionWorkbin formattedWorkbin = this.container.Resolve<IFormattedCfgInteractionWorkbin>();
                // Expects wo.cfg to be non-null, since it is dereferenced for the name, display
                // name and user properties.
                formattedWorkbin.Name = wo.cfg.GetName();
                formattedWorkbin.DisplayName = wo.cfg.GetDisplayName();
                
                formattedWorkbin.AnnexValue = formattedWorkbin.GetAnnexValue(wo.cfg.GetUserProperties());
                // Get the formatted string
                val = formattedWorkbin.FormattedString;

                // Release the handler
                formattedWorkbin.Release();
            }

            // Returns an empty string when wo is null.
            return val;
        }

        /// <summary>
        /// Clears the list of workbins.
        /// </summary>
        private void ReleaseModel()
        {
            lock (lockWorkbin)
            {
                // Without a completed build there is nothing to clear and wbins may be null, so
                // the whole block is skipped.
                if (alreadyInitializeModel)
                {
                    this.ListWorkbins.Clear();
                    this.WorkbinsAreAvailable = false;
                    alreadyInitializeModel = false;

                    // Detaching before dropping the reference stops OnWorkbinsSynchronized from
                    // refreshing a cleared tree; the next InitModel resolves the collection and
                    // subscribes again.
                    this.wbins.Synchronized -= OnWorkbinsSynchronized;
                    this.wbins = null;
                }
            }
        }
    }
}
