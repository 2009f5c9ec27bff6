/*
 * Builds and exposes a two-level tree of workbins for a WPF view: a personal group holding Agent
 * and Place workbins and a shared group holding all other workbins. The tree is built from the
 * workbin collection resolved from the Unity container, either in Initialize when the place is
 * already logged in or later on PlaceLoggedOn. It is torn down on PlaceLoggedOff or
 * PlaceOutOfService, and a lock plus a flag make building and release happen once each. While
 * built, the view model listens to the collection's Synchronized event, which refreshes child
 * display names on the UI dispatcher and drops children whose workbin object is gone. Language
 * changes retranslate the header and reassign dictionary ids. Initialize must be paired with
 * Release so the player and language subscriptions are removed.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Threading;
using System.Windows;

using Microsoft.Practices.Unity;

using Torravan.Platform.Commons.Logging;

using Torravan.Enterprise.Model.Device;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Infrastructure.Commands;

using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.DisplayFormat;

using Torravan.Desktop.Modules.OpenMedia.View;
using Torravan.Desktop.Modules.OpenMedia.View.WorkbinsExplorer;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;

using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;


using Tomers.WPF.Localization;

using Torravan.Platform.OpenMedia.Protocols;
using OpenMediaAttributes = Torravan.Platform.OpenMedia.Protocols.OpenMediaAttributes;


namespace Torravan.Desktop.Modules.OpenMedia.View
{
    /// <summary>
    /// Raises PropertyChanged so WPF bindings follow WorkbinsAreAvailable, Header, ListWorkbins and
    /// ReasonWaterMarkNoWorkbin. The model state (wbins, alreadyInitializeModel, the tree contents)
    /// is changed only under lockWorkbin.
    /// </summary>
    internal class WorkbinsExplorerViewModel : IWorkbinsExplorerViewModel, System.ComponentModel.INotifyPropertyChanged
    {
        #region private member for Error Management
        /// <summary>
        /// Last Unmanaged Error.
        /// </summary>
        private ILastAlertErrorViewModel errorViewModel;
        #endregion

        /// <summary>
        /// Source for every dependency: logger, workbin collection, groups, children, agent, player
        /// and name formatter are resolved from it when needed rather than kept in fields.
        /// </summary>
        private IUnityContainer container;
        ILogger log;

        /// <summary>
        /// True only between a completed InitModel and the next ReleaseModel; it is set even when
        /// the resulting tree is empty.
        /// </summary>
        private bool workbinsAreAvailable = false;
        /// <summary>
        /// Collection captured by InitModel; ReleaseModel needs this same reference to detach the
        /// Synchronized handler, then clears it.
        /// </summary>
        private IWorkbinsCollection wbins;
        /// <summary>
        /// Guard that turns repeated InitModel calls into no-ops and makes ReleaseModel do nothing
        /// unless a model exists.
        /// </summary>
        bool alreadyInitializeModel = false;
        /// <summary>
        /// Serializes InitModel and ReleaseModel, since login and logoff events can arrive around
        /// the same time.
        /// </summary>
        private object lockWorkbin = new object();

        private string header;
        private string reasonWaterMarkNoWorkbin;
        /// <summary>
        /// Backing field for ListWorkbins; InitModel and ReleaseModel change its contents, never
        /// the instance.
        /// </summary>
        private SortableObservableCollection<IGroup> _ListWorkbins;

        public WorkbinsExplorerViewModel(IUnityContainer container)
        {
            this.container = container;
            this.log = container.Resolve<ILogger>().CreateChildLogger("WorkbinsExplorerViewModel");

            if (log.IsDebugEnabled)
            {
                log.Debug("WorkbinsExplorerViewModel()");
            }
            
             // Assigned before InitLabel runs, because InitLabel raises ReasonWaterMarkNoWorkbin,
             // whose getter reads this list; an empty list selects the "No Workbin Configured"
             // text.
             ListWorkbins = new SortableObservableCollection<IGroup>();
      
            // This function MUST be called after all initialization of container.
            // This function is also called when the language is changing.
            InitLabel();
        }

        public bool WorkbinsAreAvailable
        {
            get { return workbinsAreAvailable; }
            set
            {
                // Notifies only on a real change, so repeated releases or builds do not raise
                // redundant events.
                if (value != workbinsAreAvailable)
                {
                    workbinsAreAvailable = value;
                    OnPropertyChanged("WorkbinsAreAvailable");
                }
            }
        }

        /// <summary>
        ///Occurs when the collection is fully initialized after the saving position reload at connexion.
        /// </summary>
        void OnWorkbinsSynchronized(object sender, EventArgs e)
        {
            // Without a running WPF application or dispatcher the synchronization is ignored and
            // the tree keeps its current labels.
            if (Application.Current != null &&  Application.Current.Dispatcher!=null)
            {
                // Invoke runs the delegate synchronously on the UI thread at DataBind priority,
                // blocking the raising thread until the bound collections have been updated.
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.DataBind, new ThreadStart(delegate
                {
                    // This local shadows the wbins field and is resolved again by name from the
                    // container.
                    IWorkbinsCollection wbins = container.Resolve<IWorkbinsCollection>("WorkbinsCollection");
                    // Only names returned here get a refreshed label; children that still have a
                    // workbin object but are not in this list keep their old Display.
                    string[] arrWorkbins = wbins.GetValidWorkbinsNames();

                    // List of group in the tree
                    foreach (IGroup rootGroup in ListWorkbins)
                    {
                        // List of child under this group
                        foreach (IChild child in new List<IChild>(rootGroup.ListChildren))
                        {
                            // Get header translation
                            IWorkbinObject wo = wbins.GetIWWorkbin(child.Id);

                            // A null workbin object means the collection no longer knows this id,
                            // so the child is taken out of the tree.
                            if(wo != null) {
                                // Linear search of the valid names; cost grows with children times
                                // names.
                                bool absent = true;
                                foreach (string str in arrWorkbins)
                                {
                                    if (child.Id.Equals(str))
                                    {
                                        absent = false;
                                        break;
                                    }
                                }

                                if (!absent)
                                {
                                    string display = GetWorkbinDisplayName(wo);
                                    // Re-applies the same "key - name" prefix that InitModel gives
                                    // split shared children. For example, ParentGroupId "TeamA"
                                    // and name "Pending" produce "TeamA - Pending".
                                    if (WorkbinsOptions.Default.SplitSharedWBForGroups
                                        && wo.cfg.getType() != OpenMediaAttributes.WorkbinType.Agent
                                        && wo.cfg.getType() != OpenMediaAttributes.WorkbinType.Place)
                                    {
                                        display = string.Format("{0} - {1}", child.ParentGroupId, display);
                                    }
                                    child.Display = display;
                                }
                            }
                            else {
                                rootGroup.ListChildren.Remove(child);
                            }

                        }
                    }
                }
                    ));
            }
        }

        /// <summary>
        /// Builds the tree once under the lock: each valid workbin becomes one or more children,
        /// children are sorted inside their group, and only non-empty groups are added to
        /// ListWorkbins.
        /// </summary>
        private void InitModel()
        {
            // List of workbins
            string[] arrWorkbins;
            // Root IGroup 
            IGroup group1;
            // Root IGroup 2, for shared workbins
            IGroup group2;
            // Data
            IAgent agent;
            IAgentMultimedia player;
            // Text translations
            string strAccessibilityVisualImpairmentProfilePersonalWorkbins;

            lock (this.lockWorkbin)
            {
                if (alreadyInitializeModel)
                {
                    return;
                }

                //Load dictionnary
                LanguageDictionary dico = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);

                // Get source list
                wbins = container.Resolve<IWorkbinsCollection>("WorkbinsCollection");

                // Get the list of valid workbin configuration objects names.
                // Only workbins for which the right configuration objects exist 
                arrWorkbins = wbins.GetValidWorkbinsNames();
                // Subscribed here and removed in ReleaseModel; because of the early return above,
                // the handler is attached at most once per build.
                wbins.Synchronized += new WorkbinsCollectionEventHandler(OnWorkbinsSynchronized);

                // Create root IGroup "My Workbins" with sorted childs
                group1 = container.Resolve<IGroup>();
                // Display text for groups and children comes from dictionary keys such as this
                // one, which lets Instance_PropertyChanged refresh them after a language change.
                group1.DicoDisplayId = "Workbins.WorkbinsExplorerView.WorkbinGroupPersonalWorkbins";
                group1.ListChildren = new SortableObservableCollection<IChild>();

                // Create root IGroup "All Shared Workbins" with sorted childs
                group2 = container.Resolve<IGroup>();
                group2.DicoDisplayId = "Workbins.WorkbinsExplorerView.WorkbinGroupSharedWorkbins";
                group2.ListChildren = new SortableObservableCollection<IChild>();

                // Get Data
                agent = container.Resolve<IAgent>();
                player = container.Resolve<IAgentMultimedia>();
                // Translated personal-group label, used below as ParentGroupDisplay for personal
                // children when the visual impairment profile is on.
                strAccessibilityVisualImpairmentProfilePersonalWorkbins = LanguageDictionary.Current.TranslateFormat("Workbins.WorkbinsExplorerView.WorkbinGroupPersonalWorkbins", "String");
                LanguageDictionary.Current.TranslateFormat("Workbins.WorkbinsExplorerView.WorkbinGroupSharedWorkbins", "String");

                // One pass per valid workbin name; the workbin type decides which root group
                // receives the resulting children.
                foreach (string str in arrWorkbins)
                {
                    IChild child = container.Resolve<IChild>();
                    child.Id = str;
                    IWorkbinObject wo = wbins.GetIWWorkbin(str);
                    child.Workbin = wo;
                    // Names whose workbin object or configuration is null get a resolved child
                    // that is never added to any group.
                    if (wo != null && wo.cfg !=null )
                    {


                        child.DicoDisplayId = wo.cfg.IsDisplayIdInDico();
                        child.Display = GetWorkbinDisplayName(wo);

                        // Agent and Place workbins belong to the personal group; everything else
                        // goes to the shared branch.
                        if (wo.cfg.getType() == OpenMediaAttributes.WorkbinType.Agent
                            || wo.cfg.getType() == OpenMediaAttributes.WorkbinType.Place)
                        {
                            if (wo.cfg.getType() == OpenMediaAttributes.WorkbinType.Agent)
                            {
                                // ParentGroupId is also the key into wo.binContext below: the
                                // agent's EmployeeID for Agent workbins, the place name for Place
                                // workbins.
                                child.ParentGroupId = agent.ConfPerson.EmployeeID;
                            }
                            else if (wo.cfg.getType() == OpenMediaAttributes.WorkbinType.Place)
                            {
                                child.ParentGroupId = player.DevicePlace.Name;
                            }

                            if (WindowsOptions.Default.AccessibilityVisualImpairmentProfile)
                            {
                                child.ParentGroupDisplay = strAccessibilityVisualImpairmentProfilePersonalWorkbins;
                            }
                            else
                            {
                                child.ParentGroupDisplay = null;
                            }

                            if (WorkbinsOptions.Default.IsNotifyEnabled(wo.cfg.ConfigurationOption))
                            {
                                // A negative total is shown as "..."; for example, total -1 shows
                                // "..." and total 3 shows "3".
                                child.Comment = (wo.binContext[child.ParentGroupId]).total < 0 ? "..." : (wo.binContext[child.ParentGroupId]).total.ToString();
                            }
                            else
                            {
                                // "-" marks a workbin whose configuration option disables count
                                // notification.
                                child.Comment = "-";
                            }

                            group1.ListChildren.Add(child);
                        }
                        else
                        {
                            // Common Workbin                            
                            if (WorkbinsOptions.Default.SplitSharedWBForGroups)
                            {
                                // In split mode the base child is not added; instead one child per
                                // key of wo.bin is created, all sharing the same Id and workbin
                                // object. Keys "A" and "B" with name "Sales" give "A - Sales" and
                                // "B - Sales".
                                string display = child.Display;
                                foreach(string key in wo.bin.Keys) {
                                    IChild groupChild = container.Resolve<IChild>();
                                    groupChild.Id = str;
                                    groupChild.Workbin = wo;
                                    groupChild.ParentGroupId = key;
                                    groupChild.Display = string.Format("{0} - {1}", key, display);
                                    if (WindowsOptions.Default.AccessibilityVisualImpairmentProfile)
                                    {
                                        // Under the accessibility profile, each split child's
                                        // parent label is the unprefixed workbin name.
                                        groupChild.ParentGroupDisplay = child.Display;
                                    }
                                    else
                                    {
                                        groupChild.ParentGroupDisplay = null;
                                    }
                                    if (WorkbinsOptions.Default.IsNotifyEnabled(wo.cfg.ConfigurationOption))
                                    {
                                        // Each split child reads the count of its own key in
                                        // binContext, with the same "..." rule as personal
                                        // children.
                                        groupChild.Comment = (wo.binContext[groupChild.ParentGroupId]).total < 0 ? "..." : (wo.binContext[groupChild.ParentGroupId]).total.ToString();
                                    }
                                    else
                                    {
                                        groupChild.Comment = "-";
                                    }

                                    group2.ListChildren.Add(groupChild);
                                }
                            }
                            else
                            {
                                // Without splitting, one child stands for the whole shared workbin
                                // under the fixed key "--shared--".
                                child.ParentGroupId = "--shared--";
                                if (WindowsOptions.Default.AccessibilityVisualImpairmentProfile)
                                {
                                    child.ParentGroupDisplay = child.Display;
                                }
                                else
                                {
                                    child.ParentGroupDisplay = null;
                                }

                                // Adds up only known counts (total >= 0). For example, totals 2,
                                // -1 and 5 give 7 with totalDefined true; if every total is -1,
                                // total stays 0 and the comment becomes "...".
                                int total = 0;
                                bool totalDefined = false;
                                foreach (string key in wo.bin.Keys)
                                {
                                    if (wo.binContext[key].total >= 0)
                                    {
                                        total += wo.binContext[key].total;
                                        totalDefined = true;
                                    }
                                }

                                // Stores the combined count in the "--shared--" context entry when
                                // that entry exists.
                                if (wo.binContext["--shared--"] != null) { wo.binContext["--shared--"].total = total; }

                                if (WorkbinsOptions.Default.IsNotifyEnabled(wo.cfg.ConfigurationOption))
                                {
                                    if (totalDefined)
                                    {
                                        child.Comment = total.ToString();
                                    }
                                    else
                                    {
                                        child.Comment = "...";
                                    }
                                }
                                else
                                {
                                    child.Comment = "-";
                                }

                                group2.ListChildren.Add(child);
                            }
                        }
                    }
                }

                // Each group is sorted before being added; an empty group is skipped entirely, so
                // ListWorkbins can have zero, one or two groups.
                group1.ListChildren.Sort(new ChildComparer());
                if (group1.ListChildren.Count != 0)
                {
                    ListWorkbins.Add(group1);
                }

                group2.ListChildren.Sort(new ChildComparer());
                if (group2.ListChildren.Count != 0)
                {
                    ListWorkbins.Add(group2);
                }

                log.DebugFormat("InitModel Count:{0}", ListWorkbins.Count);

                // Orders the root groups among themselves once both have been added.
                ListWorkbins.Sort(new GroupComparer());

                // Flags are set last, after the tree is complete, so a second call returns early
                // only once a full build has happened.
                WorkbinsAreAvailable = true;
                alreadyInitializeModel = true;
            }
        }

        /// <summary>
        /// Builds a workbin label from a formatter resolved per call, filled with the
        /// configuration's name, display name and an annex value derived from user properties; the
        /// formatter is released after its string is read. It dereferences wo.cfg, so callers need
        /// a non-null configuration.
        /// </summary>
        private string GetWorkbinDisplayName(IWorkbinObject wo)
        {
            String toReturn = null;
            IFormattedCfgInteractionWorkbin format = container.Resolve<IFormattedCfgInteractionWorkbin>();
            format.Name = wo.cfg.GetName();
            format.DisplayName = wo.cfg.GetDisplayName();
            format.AnnexValue = format.GetAnnexValue(wo.cfg.GetUserProperties());

            toReturn = format.FormattedString;

            format.Release();

            return toReturn;
        }

        /// <summary>
        /// Undoes InitModel under the same lock: empties the tree, clears the availability flag and
        /// detaches from the collection. Calling it when nothing is built does nothing.
        /// </summary>
        private void ReleaseModel()
        {
            lock (this.lockWorkbin)
            {
                if (alreadyInitializeModel)
                {
                    ListWorkbins.Clear();
                    WorkbinsAreAvailable = false;
                    this.alreadyInitializeModel = false;
                    // A new delegate instance still removes the earlier subscription, because
                    // delegates compare equal by target and method.
                    this.wbins.Synchronized -= new WorkbinsCollectionEventHandler(OnWorkbinsSynchronized);
                    this.wbins = null;
                }
            }
        }

        #region Implement IWorkbinsExplorerViewModel
        //Initialise IsClosedAlert.
        public ILastAlertErrorViewModel LastAlertErrorViewModel
        {
            get { return errorViewModel; }
            set
            {
                // The assigned alert view model is immediately marked as closed; the setter
                // dereferences value, so it expects a non-null instance.
                errorViewModel = value;
                errorViewModel.IsClosedAlert = true;
            }
        }
        public object Context
        {
            get;
            set;
        }
        public string Group1
        {
            get;
            set;
        }
        public string Group2
        {
            get;
            set;
        }
        #endregion

        #region Implement IViewModel

        /// <summary>
        /// Gets the display name for object list presenter.
        /// </summary>
        /// <value>The header.</value>
        public string Header
        {
            get
            {
                return this.header;
            }
            // Private setter: only InitLabel changes the header, and every change notifies the
            // view.
            private set
            {
                this.header = value;
                OnPropertyChanged("Header");
            }
        }
        public string ReasonWaterMarkNoWorkbin
        {
            get
            {
                // Computed on every read from the current culture's dictionary; the English
                // strings are fallbacks when a key has no translation.
                LanguageDictionary dico = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);

                // An empty tree selects the no-configuration message; a null or non-empty list
                // selects the no-active-media message.
                if (ListWorkbins != null && ListWorkbins.Count == 0)
                {
                    return dico.Translate("Workbins.WorkbinsExplorerView.WaterMarkNoWorkbinConfigured", "Text", "No Workbin Configured", typeof(string)) as string;
                }
                else
                {
                    return dico.Translate("Workbins.WorkbinsExplorerView.WaterMarkNoActiveEServiceMedia", "Text", "No Active eService Media", typeof(string)) as string;
                }
            }
        }

        #endregion


        public SortableObservableCollection<IGroup> ListWorkbins
        {
            get
            {
                return _ListWorkbins;
            }
            set
            {
                // Replacing the collection notifies bindings; changes to its contents rely on the
                // collection's own change notifications.
                _ListWorkbins = value;
                OnPropertyChanged("ListWorkbins");
            }
        }

        public void Initialize()
        {
            // Subscriptions are added first, then the model is built at once if the place is
            // already logged in, so a view created after login still shows workbins.
            IAgentMultimedia player = container.Resolve<IAgentMultimedia>();
            player.PlaceLoggedOn += new EventHandler<Torravan.Desktop.Infrastructure.EventArgs<IDevice>>(WorkbinsExplorerViewModel_PlaceLoggedOn);
            player.PlaceLoggedOff += new EventHandler<Torravan.Desktop.Infrastructure.EventArgs<IDevice>>(WorkbinsExplorerViewModel_PlaceLoggedOff);
            player.PlaceOutOfService += new EventHandler<Torravan.Desktop.Infrastructure.EventArgs<IDevice>>(WorkbinsExplorerViewModel_PlaceOutOfService);

            if (player.IsLoggedIn)
            {
                InitModel();
            }

            // Update GUI if changing language
            LanguageContext.Instance.PropertyChanged += new PropertyChangedEventHandler(Instance_PropertyChanged);
        }

        public void Release()
        {
            // The model is released before the player handlers are removed.
            ReleaseModel();

            IAgentMultimedia player = container.Resolve<IAgentMultimedia>();
            player.PlaceLoggedOn -= new EventHandler<Torravan.Desktop.Infrastructure.EventArgs<IDevice>>(WorkbinsExplorerViewModel_PlaceLoggedOn);
            player.PlaceLoggedOff -= new EventHandler<Torravan.Desktop.Infrastructure.EventArgs<IDevice>>(WorkbinsExplorerViewModel_PlaceLoggedOff);
            player.PlaceOutOfService -= new EventHandler<Torravan.Desktop.Infrastructure.EventArgs<IDevice>>(WorkbinsExplorerViewModel_PlaceOutOfService);

            LanguageContext.Instance.PropertyChanged -= new PropertyChangedEventHandler(Instance_PropertyChanged);
        }

        void WorkbinsExplorerViewModel_PlaceLoggedOn(object sender, Torravan.Desktop.Infrastructure.EventArgs<IDevice> e)
        {
            if (log.IsDebugEnabled) log.DebugFormat("PlaceLoggedOn");

            // InitModel's flag makes a repeated logon a no-op while a model already exists.
            InitModel();
        }

       void WorkbinsExplorerViewModel_PlaceOutOfService(object sender, Torravan.Desktop.Infrastructure.EventArgs<IDevice> e)
        {
            if (log.IsDebugEnabled) log.DebugFormat("PlaceOutOfService");

            // Out of service is handled like a logoff: the tree is emptied and
            // WorkbinsAreAvailable becomes false.
            ReleaseModel();
        }

        void WorkbinsExplorerViewModel_PlaceLoggedOff(object sender, Torravan.Desktop.Infrastructure.EventArgs<IDevice> e)
        {
            if (log.IsDebugEnabled) log.DebugFormat("PlaceLoggedOff");

            // Clean namespace
            lock (lockWorkbin)
            {
                ReleaseModel();
            }
           
        }

        void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only culture or dictionary changes trigger a refresh; other LanguageContext
            // properties are ignored.
            if (e.PropertyName.ToString() == "Culture" || e.PropertyName.ToString() == "Dictionary")
            {
                InitLabel();

                // Update textfield for group and workbins.
                foreach (IGroup group in ListWorkbins)
                {
                    //refresh
                    group.DicoDisplayId = group.DicoDisplayId;

                    foreach (IChild child in group.ListChildren)
                    {
                        //refresh
                        child.DicoDisplayId = child.DicoDisplayId;
                    }
                }
            }
        }

        /// <summary>
        /// Initialize translation for GUI.
        /// </summary>
        protected void InitLabel()
        {
            // Called from the constructor and on each language change; sets the header, with "My
            // Workbins" as the fallback text.
            LanguageDictionary dico = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            Header = dico.Translate("Workbins.WorkbinsExplorerView.MyWorkbinsTabItemHeader", "Header", "My Workbins", typeof(string)) as string;
            // ReasonWaterMarkNoWorkbin has no setter, so this notification makes bindings re-read
            // its getter in the new language.
            OnPropertyChanged("ReasonWaterMarkNoWorkbin");
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with this view model as sender; does nothing when there are no
        /// subscribers.
        /// </summary>
        void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
