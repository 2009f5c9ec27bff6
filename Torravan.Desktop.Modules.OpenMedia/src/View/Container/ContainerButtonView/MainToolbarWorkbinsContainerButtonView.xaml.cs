/*
 * Drives a toolbar split toggle button that opens and closes the workbins panel on the right-hand
 * side and fills the button's drop-down menu. Create subscribes to agent place events, language
 * changes and GenericViewEvent, then calls InitModel; Destroy undoes those subscriptions and calls
 * ReleaseModel. InitModel resolves the named workbins collection, listens for its Synchronized
 * event and builds the menu, and ReleaseModel reverses this under the same lock. Button and menu
 * clicks publish GenericEvent messages that show or hide panels. Incoming ShowHidePanelRight
 * events on the same aggregator set the button's checked state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;
using Tomers.WPF.Localization;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Enterprise.Model.Contact;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Agent;
using System.Threading;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Desktop.Modules.OpenMedia.View.Container.ContainerView;

namespace Torravan.Desktop.Modules.OpenMedia.View.Container.ContainerButtonView
{
    /// <summary>
    /// Interaction logic for MainToolbarWorkbinsContainerButtonView.xaml
    /// </summary>
    public partial class MainToolbarWorkbinsContainerButtonView : UserControl, IMainToolbarWorkbinsContainerButtonView
    {
        /// <summary>
        /// Guards wbins, alreadyInitializeModel and the Synchronized subscription in InitModel and
        /// ReleaseModel. PlaceLoggedOff holds it while calling ReleaseModel, which locks it again;
        /// a C# lock is reentrant on the same thread, so this nesting does not block.
        /// </summary>
        private object lockWorkbin = new object();

        /// <summary>
        /// These three names are the only values IsViewNameExplorer accepts. They are used as menu
        /// item Tags and as ActivedThisPanel parameters, so they must match the names the explorer
        /// panels respond to.
        /// </summary>
        private const string myWorkbinsViewName = "MyWorkbinsExplorerView";
        private const string myTeamWorkbinsViewName = "MyTeamWorkbinsExplorerView";
        private const string interactionFiltersViewName = "MyInteractionFiltersExplorerView";

        private readonly IUnityContainer container;
        private readonly IEventAggregator eventAggregator;

        private string subRoom;
        /// <summary>
        /// True after InitModel and false after ReleaseModel; exposed through WorkbinsAreAvailable,
        /// which raises PropertyChanged.
        /// </summary>
        private bool workbinsAreAvailable;
        private IWorkbinsCollection wbins;
        /// <summary>
        /// Records whether wbins holds a collection this control is subscribed to, so InitModel can
        /// detach the old handler before re-subscribing and ReleaseModel does nothing when there is
        /// nothing to release.
        /// </summary>
        private bool alreadyInitializeModel = false;

        #region Constructors

        /// <summary>
        /// The view model becomes the DataContext before InitializeComponent, so XAML bindings find
        /// it as soon as they are created. Width and Height set to NaN mean automatic sizing in
        /// WPF. No events are subscribed here; Create must be called for the control to react.
        /// </summary>
        public MainToolbarWorkbinsContainerButtonView(IMainToolbarWorkbinsContainerViewModel viewModel, IUnityContainer container, IEventAggregator eventAggregator)
        {
            this.container = container;
            this.eventAggregator = eventAggregator;
            this.Model = viewModel;

            InitializeComponent();
            Width = Double.NaN;
            Height = Double.NaN;
        }

        #endregion

        #region IView Members

        public Microsoft.Practices.Composite.Regions.IRegionManager RegionManager
        {
            get;
            set;
        }

        public object Context
        {
            get;
            set;
        }

        #endregion

        #region IMainToolbarTabView Members

        public string SubRoom
        {
            get
            {
                return subRoom;
            }
            set
            {
                subRoom = value;
            }
        }

        #endregion

        #region ISortableItem Members

        /// <summary>
        /// Fixed value 20 reported through ISortableItem.
        /// </summary>
        public int SortIndex
        {
            get
            {
                return 20;
            }
        }

        #endregion

        public bool WorkbinsAreAvailable
        {
            get { return workbinsAreAvailable; }
            // Raises PropertyChanged only when the value actually changes.
            set
            {
                if (value != workbinsAreAvailable)
                {
                    workbinsAreAvailable = value;
                    OnPropertyChanged("WorkbinsAreAvailable");
                }
            }
        }

        /// <summary>
        /// Can run more than once, from Create and again on every PlaceLoggedOn. Removing the
        /// handler first keeps one subscription at a time; a new delegate instance removes the old
        /// one because delegates compare equal by target and method. The collection is resolved by
        /// its registration name on every call, so a newly registered instance replaces the old
        /// one.
        /// </summary>
        private void InitModel()
        {
            lock (lockWorkbin)
            {
                if (alreadyInitializeModel)
                {
                    wbins.Synchronized -= new WorkbinsCollectionEventHandler(OnWorkbinsSynchronized);
                }
                wbins = container.Resolve<IWorkbinsCollection>("WorkbinsCollection");
                wbins.Synchronized += new WorkbinsCollectionEventHandler(OnWorkbinsSynchronized);
                LoadContextMenu(wbins);
                WorkbinsAreAvailable = true;
                alreadyInitializeModel = true;
            }
        }

        /// <summary>
        /// Does nothing if InitModel has not run since the last release. The menu is emptied, so
        /// the button shows no workbins until the next InitModel.
        /// </summary>
        private void ReleaseModel()
        {
            lock (lockWorkbin)
            {
                if (alreadyInitializeModel)
                {
                    WorkbinsAreAvailable = false;
                    alreadyInitializeModel = false;
                    wbins.Synchronized -= new WorkbinsCollectionEventHandler(OnWorkbinsSynchronized);
                    wbins = null;
                    splitToggleButtonWorkbins.ContextMenu.Items.Clear();
                }
            }
        }

        /// <summary>
        /// Rebuilds the menu on the UI thread when the collection reports a synchronization. Invoke
        /// blocks the raising thread until the rebuild finishes at Background priority. The
        /// collection is resolved again instead of read from wbins, so the lock is not taken. With
        /// no Application.Current the update is skipped.
        /// </summary>
        private void OnWorkbinsSynchronized(object sender, EventArgs e)
        {
            if (Application.Current != null)
            {
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background,
                    (ThreadStart)delegate
                    {
                        IWorkbinsCollection workbin = container.Resolve<IWorkbinsCollection>("WorkbinsCollection");
                        LoadContextMenu(workbin);
                    });
            }
        }

        /// <summary>
        /// Does nothing unless the agent is logged in, leaving the previous items in place. With
        /// only the plain workbins permission (no team workbins, no interaction management), it
        /// lists each valid workbin. Otherwise it lists one entry per permitted explorer. Example:
        /// canUse true, canUseMyTeamWorkbins true gives "My Workbins" and "My Team Workbins" and no
        /// single workbins.
        /// </summary>
        private void LoadContextMenu(IWorkbinsCollection wbins)
        {
            if (container.Resolve<IAgentMultimedia>().IsLoggedIn)
            {
                if (WorkbinsOptions.Default.Task["InteractionWorkspace.Workbins.canUse"] && !WorkbinsOptions.Default.Task["InteractionWorkspace.Workbins.canUseMyTeamWorkbins"] 
                    && !WorkbinsOptions.Default.Task["InteractionWorkspace.InteractionManagement.canUse"])
                {
                    string[] list = wbins.GetValidWorkbinsNames();

                    splitToggleButtonWorkbins.ContextMenu.Items.Clear();

                    // Keyed by display name so each group is listed in sorted name order; the
                    // value is the workbin name later stored in the item's Tag. Add throws if two
                    // workbins share a display name.
                    SortedDictionary<string, string> mediaDispayOrder = new SortedDictionary<string, string>();
                    SortedDictionary<string, string> otherDispayOder = new SortedDictionary<string, string>();
                    foreach (string item in list)
                    {
                        Torravan.Desktop.Modules.OpenMedia.Model.Workbins.IWorkbinObject obj = wbins.GetIWWorkbin(item);
                        // Workbins with no object or no configuration are left out of the menu.
                        if (obj != null && obj.cfg != null)
                        {
                            // Chat and email workbins form the first group; every other type goes
                            // to the second.
                            if (obj.cfg.getType() == Torravan.Platform.OpenMedia.Protocols.OpenMediaAttributes.WorkbinType.chat
                                || obj.cfg.getType() == Torravan.Platform.OpenMedia.Protocols.OpenMediaAttributes.WorkbinType.email)
                            {
                                mediaDispayOrder.Add(obj.cfg.GetDisplayName(), item);
                            }
                            else
                            {
                                otherDispayOder.Add(obj.cfg.GetDisplayName(), item);
                            }
                        }

                    }

                    // Add the items for the chat and email types
                    foreach (KeyValuePair<string, string> pair in mediaDispayOrder)
                    {
                        System.Windows.Controls.MenuItem menuItem = new System.Windows.Controls.MenuItem();
                        menuItem.Header = pair.Key;
                        // menuItem_Click reads this Tag; a workbin name here is not an explorer
                        // name, so it is stored as WorkbinSelected.
                        menuItem.Tag = pair.Value;
                        menuItem.Click += new RoutedEventHandler(menuItem_Click);
                        splitToggleButtonWorkbins.ContextMenu.Items.Add(menuItem);
                    }

                    // Example: two chat/email workbins and no others give two items and no
                    // separator; one of each gives item, separator, item.
                    if (mediaDispayOrder.Count != 0 && otherDispayOder.Count != 0)
                    {
                        //We need a line here
                        splitToggleButtonWorkbins.ContextMenu.Items.Add(new System.Windows.Controls.Separator());

                    }

                    //The other wb should be after the line in case both lists are not 0.
                    foreach (KeyValuePair<string, string> pair in otherDispayOder)
                    {
                        System.Windows.Controls.MenuItem menuItem = new System.Windows.Controls.MenuItem();
                        menuItem.Header = pair.Key;
                        menuItem.Tag = pair.Value;
                        menuItem.Click += new RoutedEventHandler(menuItem_Click);
                        splitToggleButtonWorkbins.ContextMenu.Items.Add(menuItem);
                    }
                }
                else
                {
                    splitToggleButtonWorkbins.ContextMenu.Items.Clear();

                    // Headers are translated for the current culture; the fourth argument is the
                    // fallback text, where the underscore marks the access key.
                    LanguageDictionary dictionaryTranslation = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);

                    if (WorkbinsOptions.Default.Task["InteractionWorkspace.Workbins.canUse"])
                    {
                        System.Windows.Controls.MenuItem menuItem = new System.Windows.Controls.MenuItem();
                        menuItem.Header = dictionaryTranslation.Translate("Contacts.MainToolbarWorkbinsContainer.MyWorkbinsMenuItemHeader", "Header", "_My Workbins", typeof(System.String)) as string;
                        // The Tag is the explorer view name, so menuItem_Click stores it as
                        // InteractionManagementSelected and activates that explorer.
                        menuItem.Tag = myWorkbinsViewName;
                        menuItem.Click += new RoutedEventHandler(menuItem_Click);
                        splitToggleButtonWorkbins.ContextMenu.Items.Add(menuItem);
                    }

                    if (WorkbinsOptions.Default.Task["InteractionWorkspace.Workbins.canUseMyTeamWorkbins"])
                    {
                        System.Windows.Controls.MenuItem menuItem = new System.Windows.Controls.MenuItem();
                        menuItem.Header = dictionaryTranslation.Translate("Contacts.MainToolbarWorkbinsContainer.MyTeamWorkbinsMenuItemHeader", "Header", "My _Team Workbins", typeof(System.String)) as string;
                        menuItem.Tag = myTeamWorkbinsViewName;
                        menuItem.Click += new RoutedEventHandler(menuItem_Click);
                        splitToggleButtonWorkbins.ContextMenu.Items.Add(menuItem);
                    }

                    if (WorkbinsOptions.Default.Task["InteractionWorkspace.InteractionManagement.canUse"])
                    {
                        System.Windows.Controls.MenuItem menuItem = new System.Windows.Controls.MenuItem();
                        menuItem.Header = dictionaryTranslation.Translate("InteractionManagement.MainToolbarWorkbinsContainer.MyInteractionsFilterMenuItemHeader", "Header", "My _Interactions Filters", typeof(System.String)) as string;
                        menuItem.Tag = interactionFiltersViewName;
                        menuItem.Click += new RoutedEventHandler(menuItem_Click);
                        splitToggleButtonWorkbins.ContextMenu.Items.Add(menuItem);
                    }
                }
            }
        }

        /// <summary>
        /// Ignores senders without a string Tag. The selection is stored before the panel is shown
        /// and before the pre-select command runs. Workbin names go to WorkbinSelected and explorer
        /// names to InteractionManagementSelected.
        /// </summary>
        private void menuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null && menuItem.Tag is string)
            {
                string viewName = menuItem.Tag.ToString();

                if (!IsViewNameExplorer(viewName))
                {
                    WorkbinsOptions.Default.WorkbinSelected = viewName;
                }
                else
                {
                    WorkbinsOptions.Default.InteractionManagementSelected = viewName;
                }
                ShowWorkbinsViews(viewName);
                ActionToPreSelectedWorkbinByName(viewName);
            }
        }

        #region IModelView Members

        /// <summary>
        /// Must be called once after construction for the control to follow login state, language
        /// and panel events. The GenericViewEvent subscription runs on the publisher's thread and
        /// keeps a strong reference to this handler. ActionEventHandler moves itself to the UI
        /// thread. InitModel runs last and sets WorkbinsAreAvailable true even before login; the
        /// menu stays empty until the agent is logged in.
        /// </summary>
        public void Create()
        {
            container.Resolve<IAgentMultimedia>().PlaceLoggedOn += new EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Torravan.Enterprise.Model.Device.IDevice>>(WorkbinsExplorerViewModel_PlaceLoggedOn);
            container.Resolve<IAgentMultimedia>().PlaceLoggedOff += new EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Torravan.Enterprise.Model.Device.IDevice>>(WorkbinsExplorerViewModel_PlaceLoggedOff);
            container.Resolve<IAgentMultimedia>().PlaceOutOfService += new EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Torravan.Enterprise.Model.Device.IDevice>>(WorkbinsExplorerViewModel_PlaceOutOfService);

            Tomers.WPF.Localization.LanguageContext.Instance.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Instance_PropertyChanged);

            eventAggregator.GetEvent<GenericViewEvent>().Subscribe(ActionEventHandler, ThreadOption.PublisherThread, true);

            InitModel();
        }

        /// <summary>
        /// Detaches each menu item's Click handler before clearing the items, then releases the
        /// model and removes every subscription made in Create. New delegate instances remove the
        /// earlier ones because they compare equal by target and method.
        /// </summary>
        public void Destroy()
        {
            if (splitToggleButtonWorkbins != null && splitToggleButtonWorkbins.ContextMenu != null && splitToggleButtonWorkbins.ContextMenu.Items != null && splitToggleButtonWorkbins.ContextMenu.Items.Count > 0)
            {
                foreach (object wbinMenu in splitToggleButtonWorkbins.ContextMenu.Items)
                {
                    MenuItem menuItem = wbinMenu as MenuItem;
                    if (menuItem != null)
                    {
                        menuItem.Click -= new RoutedEventHandler(menuItem_Click);
                    }
                }
                splitToggleButtonWorkbins.ContextMenu.Items.Clear();
            }

            ReleaseModel();

            container.Resolve<IAgentMultimedia>().PlaceLoggedOn -= new EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Torravan.Enterprise.Model.Device.IDevice>>(WorkbinsExplorerViewModel_PlaceLoggedOn);
            container.Resolve<IAgentMultimedia>().PlaceLoggedOff -= new EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Torravan.Enterprise.Model.Device.IDevice>>(WorkbinsExplorerViewModel_PlaceLoggedOff);
            container.Resolve<IAgentMultimedia>().PlaceOutOfService -= new EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Torravan.Enterprise.Model.Device.IDevice>>(WorkbinsExplorerViewModel_PlaceOutOfService);

            Tomers.WPF.Localization.LanguageContext.Instance.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(Instance_PropertyChanged);

            eventAggregator.GetEvent<GenericViewEvent>().Unsubscribe(ActionEventHandler);

        }

        #endregion

        /// <summary>
        /// Re-binds to the current workbins collection and rebuilds the menu for the newly
        /// logged-on place.
        /// </summary>
        void WorkbinsExplorerViewModel_PlaceLoggedOn(object sender, Torravan.Desktop.Infrastructure.EventArgs<Torravan.Enterprise.Model.Device.IDevice> e)
        {
            InitModel();
        }

        void WorkbinsExplorerViewModel_PlaceOutOfService(object sender, Torravan.Desktop.Infrastructure.EventArgs<Torravan.Enterprise.Model.Device.IDevice> e)
        {
            ReleaseModel();
        }

        /// <summary>
        /// Takes the lock itself; ReleaseModel's own lock succeeds on the same thread because locks
        /// are reentrant.
        /// </summary>
        void WorkbinsExplorerViewModel_PlaceLoggedOff(object sender, Torravan.Desktop.Infrastructure.EventArgs<Torravan.Enterprise.Model.Device.IDevice> e)
        {
            lock (lockWorkbin)
            {
                ReleaseModel();
            }
        }
        /// <summary>
        /// A culture or dictionary change rebuilds the menu so translated explorer headers follow
        /// the new language. It runs on whichever thread raised the change.
        /// </summary>
        private void Instance_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.ToString() == "Culture" || e.PropertyName.ToString() == "Dictionary")
            {

                IWorkbinsCollection workbin = container.Resolve<IWorkbinsCollection>("WorkbinsCollection");
                LoadContextMenu(workbin);
            }
        }

        /// <summary>
        /// Stored as the DataContext; the getter returns null if DataContext holds something of
        /// another type.
        /// </summary>
        public IMainToolbarWorkbinsContainerViewModel Model
        {
            get { return DataContext as IMainToolbarWorkbinsContainerViewModel; }
            set { DataContext = value;  }
        }

        /// <summary>
        /// Checking the button shows the panel; unchecking it, or a click from a MenuItem, hides
        /// it.
        /// </summary>
        private void splitToggleButtonWorkbins_Click(object sender, RoutedEventArgs e)
        {
            SplitToggleButton button = sender as SplitToggleButton;
            MenuItem menuItem = sender as MenuItem;
            if (menuItem == null && button == null)
            {
                return;
            }

            if (button != null && button.IsChecked.GetValueOrDefault())
            {
                string viewName = null;
                // A view is chosen only when team workbins are permitted; otherwise viewName stays
                // null and ShowWorkbinsViews only opens the container panel. Example:
                // InteractionManagementSelected empty and canUse true selects
                // MyWorkbinsExplorerView. Stored MyWorkbinsExplorerView while canUse is false
                // moves to MyTeamWorkbinsExplorerView.
                if (WorkbinsOptions.Default.Task["InteractionWorkspace.Workbins.canUseMyTeamWorkbins"])
                {
                    viewName = WorkbinsOptions.Default.InteractionManagementSelected;
                    if (string.IsNullOrEmpty(viewName))
                    {
                        if (WorkbinsOptions.Default.Task["InteractionWorkspace.Workbins.canUse"])
                        {
                            viewName = myWorkbinsViewName;
                        }
                        else if (WorkbinsOptions.Default.Task["InteractionWorkspace.Workbins.canUseMyTeamWorkbins"])
                        {
                            viewName = myTeamWorkbinsViewName;
                        }
                        else if (WorkbinsOptions.Default.Task["InteractionWorkspace.InteractionManagement.canUse"])
                        {
                            viewName = interactionFiltersViewName;
                        }
                        else
                        {
                            viewName = myWorkbinsViewName;
                        }
                    }
                    else if (viewName == myWorkbinsViewName && !WorkbinsOptions.Default.Task["InteractionWorkspace.Workbins.canUse"])
                    {
                        if (WorkbinsOptions.Default.Task["InteractionWorkspace.Workbins.canUseMyTeamWorkbins"])
                        {
                            viewName = myTeamWorkbinsViewName;
                        }
                        else if (WorkbinsOptions.Default.Task["InteractionWorkspace.InteractionManagement.canUse"])
                        {
                            viewName = interactionFiltersViewName;
                        }
                    }
                    else if (viewName == myTeamWorkbinsViewName && !WorkbinsOptions.Default.Task["InteractionWorkspace.Workbins.canUseMyTeamWorkbins"])
                    {
                        if (WorkbinsOptions.Default.Task["InteractionWorkspace.Workbins.canUse"])
                        {
                            viewName = myWorkbinsViewName;
                        }
                        else if (WorkbinsOptions.Default.Task["InteractionWorkspace.InteractionManagement.canUse"])
                        {
                            viewName = interactionFiltersViewName;
                        }
                    }
                    else if (viewName == interactionFiltersViewName && !WorkbinsOptions.Default.Task["InteractionWorkspace.InteractionManagement.canUse"])
                    {
                        if (WorkbinsOptions.Default.Task["InteractionWorkspace.Workbins.canUse"])
                        {
                            viewName = myWorkbinsViewName;
                        }
                        else if (WorkbinsOptions.Default.Task["InteractionWorkspace.Workbins.canUseMyTeamWorkbins"])
                        {
                            viewName = myTeamWorkbinsViewName;
                        }
                    }
                }
                ShowWorkbinsViews(viewName);
                return;
            }

            HideWorkbinsViews();
        }

        /// <summary>
        /// For an explorer name, first tells the WorkbinsExplorer context which explorer to
        /// activate. It then always asks the toolbar container to make this panel visible and
        /// active. A workbin name or null skips the first message. ActionEventHandler receives the
        /// second message on the same aggregator and checks the button.
        /// </summary>
        private void ShowWorkbinsViews(string viewName)
        {
            if (IsViewNameExplorer(viewName))
            {
                // set ExplorerView
                eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent
                {
                    Target = "ContainerView",
                    Context = "WorkbinsExplorer",
                    Action = new GenericAction[] { 
                        new GenericAction() { Action = "ActivedThisPanel", Parameters = new object[] { viewName } }
                    }
                }
                );
            }

            eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent
            {
                Target = "ContainerView",
                Context = "ToolbarWorksheet",
                Action = new GenericAction[] { 
                        new GenericAction() { Action = "ShowHidePanelRight", Parameters =  new object[] { Visibility.Visible, "MainToolbarWorkbinsContainerView"} },
                        new GenericAction() { Action = "ActivedThisPanel", Parameters = new object[] { "MainToolbarWorkbinsContainerView" } }
                    }
            }
                           );

        }

        /// <summary>
        /// Public way to close the panel. The published Collapsed message reaches
        /// ActionEventHandler, which unchecks the button.
        /// </summary>
        public void CollapseWorkbin()
        {
            HideWorkbinsViews();
        }

        private void HideWorkbinsViews()
        {
            eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent
            {
                Target = "ContainerView",
                Context = "ToolbarWorksheet",
                Action = new GenericAction[] { 
                        new GenericAction() { Action = "ShowHidePanelRight", Parameters = new object[] { Visibility.Collapsed, "MainToolbarWorkbinsContainerView"} },
                        new GenericAction() { Action = "DeactiveThisPanel", Parameters = new object[] { "MainToolbarWorkbinsContainerView" } }
                    }
            }
                            );
        }


        /// <summary>
        /// Runs the "WorkbinPreSelectedByName" command chain with this control as CommandParameter.
        /// ExplorerViewName is added only for the three explorer names. A single workbin's name is
        /// not passed; menuItem_Click stored it in WorkbinsOptions.Default.WorkbinSelected just
        /// before.
        /// </summary>
        private void ActionToPreSelectedWorkbinByName(string viewName)
        {

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("CommandParameter", this);

            if (IsViewNameExplorer(viewName))
            {
                parameters.Add("ExplorerViewName", viewName);
            }

            container.Resolve<ICommandManager>().GetChainOfCommandByName("WorkbinPreSelectedByName").Execute(parameters);
        }

        #region Eventlistener

        private void MyWorkplaceButtonViewEventHandler(string activatedView)
        {
            splitToggleButtonWorkbins.IsChecked = activatedView == "MainToolbarWorkbinsContainerView" ? true : false;
        }

        /// <summary>
        /// Calls from other threads are re-sent to the UI thread at Send priority and wait for
        /// completion, then return. Only ToolbarWorksheet/ContainerView events are handled.
        /// </summary>
        public void ActionEventHandler(object eventObject)
        {
            if (Application.Current == null)
            {
                return;
            }

            //Check if we have acces. In some test they are not able to do it
            if (Application.Current.Dispatcher != null)
            {
               
                if (!Application.Current.Dispatcher.CheckAccess())
                {
                    Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send,
                                                          new Action<object>(ActionEventHandler), eventObject);
                    return;
                }
            }
            GenericEvent genericEvent = eventObject as GenericEvent;

            if (genericEvent != null && genericEvent.Context == "ToolbarWorksheet" && genericEvent.Target == "ContainerView")
            {
                foreach (GenericAction genericAction in genericEvent.Action)
                {
                    String action = (genericAction.Action as String);

                    switch (action)
                    {
                        case "ShowHidePanelRight":
                            // Checked only when the panel becomes Visible and it is this panel.
                            // Example: {Visible, "OtherPanel"} or {Collapsed,
                            // "MainToolbarWorkbinsContainerView"} both uncheck the button.
                            // Parameters must be an object array with a Visibility first and at
                            // least two entries, or the casts or the index throw.
                            splitToggleButtonWorkbins.IsChecked = ((Visibility)((object[])genericAction.Parameters)[0] == Visibility.Visible && (((object[])genericAction.Parameters)[1] as string) == "MainToolbarWorkbinsContainerView") ? true : false;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only for the three explorer view names; null, empty and workbin names
        /// return false.
        /// </summary>
        private bool IsViewNameExplorer(string viewName)
        {
            if (!string.IsNullOrEmpty(viewName))
            {
                if (viewName == myWorkbinsViewName || viewName == myTeamWorkbinsViewName || viewName == interactionFiltersViewName)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Only the WorkbinsAreAvailable setter calls this.
        /// </summary>
        private void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

    }
}
