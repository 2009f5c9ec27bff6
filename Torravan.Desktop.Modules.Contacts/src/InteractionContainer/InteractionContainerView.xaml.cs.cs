/*
 * Hosts a case's contact tab panels above an optional contact-search panel, and keeps their layout
 * and activation state in step with the rest of the application. Create needs Context to be set
 * first. It resolves a size manager, subscribes to GenericViewEvent, fills the CaseContactRegion
 * and registers each tab's minimum size, and Destroy undoes these steps. Commands arrive as
 * GenericEvent actions for the current case: they select tabs, publish ActivatedViewEvent, show or
 * hide the search panel, or enable the assign button. The lock and unlock helpers size the three
 * grid rows and switch between two layouts: one with the search panel visible and clamped star
 * rows, and one where rows one and three collapse to zero.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Contacts.ContactDirectory;
using Torravan.Desktop.Modules.Contacts.DimSizeWnd;
using Torravan.Desktop.Modules.Contacts.General;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Event;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Contacts.InteractionContainer
{
    /// <summary>
    /// Interaction logic for InteractionContainerView.xaml
    /// </summary>
    public partial class InteractionContainerView : UserControl, IInteractionContainerView, IView, IMin, INotifyPropertyChanged
    {
        /// <summary>
        /// Resolves the size manager in Create and the contact handling service when the assign
        /// button is clicked.
        /// </summary>
        private readonly IUnityContainer container;
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Instantiates, looks up and removes the views of the CaseContactRegion and
        /// AssignContactDirectoryRegion regions hosted by this control.
        /// </summary>
        private readonly IViewManager viewManager;
        /// <summary>
        /// Child logger named after this view, used for the constructor trace and for errors caught
        /// while activating panels or counting interactions.
        /// </summary>
        private readonly ILogger log;

        public InteractionContainerView(IInteractionContainerViewModel viewModel, IUnityContainer container, IEventAggregator eventAggregator, IViewManager viewManager, ILogger log)
        {
            this.container = container;
            this.eventAggregator = eventAggregator;
            this.viewManager = viewManager;
            // The view model becomes the DataContext before InitializeComponent runs, so it is
            // already in place when the XAML content is built.
            Model = viewModel;
            this.log = log.CreateChildLogger("InteractionContainerView");
            this.log.Debug("InteractionContainerView()");

            // Raises nothing here, because the backing field already defaults to false and the
            // setter only notifies on a change.
            SearchContactVisible = false;

            InitializeComponent();

            // Captures the Width and Height that InitializeComponent applied as the starting
            // minimum size, before they are cleared below.
            this.MinSize = new MSize() { Width = Width, Height = Height };

            //Force adapte width and height of the window but prelod information
            //http://stackoverflow.com/questions/1311579/wpf-set-height-and-width-to-auto
            this.Width = double.NaN;
            this.Height = double.NaN;

            // The timer is wired once here, and UserControl_SizeChanged only restarts it.
            _resizeTimer.Tick += _resizeTimer_Tick;
        }

        #region SizeChanged

        /// <summary>
        /// Acts only while the search panel is shown and only when the width stayed the same. Stop
        /// followed by Start restarts the 250 ms interval, so a burst of height changes produces a
        /// single tick 250 ms after the last one.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (SearchContactVisible)
            {
                if (e.NewSize.Width == e.PreviousSize.Width)
                {
                    _resizeTimer.IsEnabled = true;
                    _resizeTimer.Stop();
                    _resizeTimer.Start();
                }
            }
        }

        /// <summary>
        /// Debounce timer for height changes. It starts disabled and the tick disables it again, so
        /// each restart yields at most one relock.
        /// </summary>
        DispatcherTimer _resizeTimer = new DispatcherTimer() { Interval = new TimeSpan(0, 0, 0, 0, 250), IsEnabled = false };
        private void _resizeTimer_Tick(object sender, EventArgs e)
        {
            _resizeTimer.IsEnabled = false;
            // Relocks both rows at their current rendered heights, which recomputes row two's
            // maximum against the new grid height.
            CommandLockPanels();
        }

        #endregion //SizeChanged

        public IRegionManager RegionManager { get; set; }

        /// <summary>
        /// Read as an IDictionary&lt;string, object&gt;: Create takes its "Case" entry, and the
        /// button handlers pass it to GestDictionnary.GetContextId.
        /// </summary>
        public object Context{ get; set;}

        /// <summary>
        /// Sets up the view after Context has been assigned. The steps depend on their order: the
        /// size manager must exist before tab sizes are registered, and the region views must be
        /// instantiated before the tab items are inspected.
        /// </summary>
        public void Create()
        {
            InteractionContactSizeManager = container.Resolve<IInteractionContactSizeManager>();
            // The handler is attached before Init, so any MinSize notification raised from Init
            // onward reaches it.
            InteractionContactSizeManager.PropertyChanged += InteractionContactSizeManager_PropertyChanged;
            InteractionContactSizeManager.Init(MinHeightRow1, MinHeightRow2);
            InteractionContactSizeManager.DeltaMainBorder.Width = 10;
            InteractionContactSizeManager.DeltaMainBorder.Height = 33;

            // Stores the case on the view model; ActionEventHandler later compares incoming events
            // against this case's CaseId.
            Model.Case = (Context as IDictionary<string, object>).TryGetValue("Case") as ICase;

            // The subscription runs on the publisher's thread and keeps a strong reference to this
            // view, so Destroy must unsubscribe or the view stays registered.
            subscriptionTokenActionEventHandler = eventAggregator.GetEvent<GenericViewEvent>()
                .Subscribe(ActionEventHandler, ThreadOption.PublisherThread, true);

            viewManager.InstantiateViewsInRegion(this, "CaseContactRegion");

            // Announces the first tab as active, because no SelectionChanged activation is
            // published before the control is loaded.
            if (tabControlCaseContact.Items.Count > 0)
            {
                eventAggregator.GetEvent<ActivatedViewEvent>().Publish(new ActivatedEvent
                {
                    Source = null,
                    Target = tabControlCaseContact.Items[0],
                    Active = true
                });
            }

            // Registers the tab minimum sizes only now, once the region has filled the tab
            // control; called earlier, the loop would see no items.
            LoadInteractionContactSizeManager();

            // Starts in the hidden-search layout: row one collapses to zero and row two keeps its
            // current height.
            LockHeightPanel1(0);
            LockHeightPanel2(RowDefinition2.ActualHeight);
        }

        /// <summary>
        /// Tears down what Create set up; it must be called before the view is discarded.
        /// </summary>
        public void Destroy()
        {
            // Set first, so selection changes caused by removing the tabs publish no activation
            // events.
            destroyView = true;

            // Runs before the region views are removed, because it walks the tab items to detach
            // handlers; once the tabs are gone, no items would be found.
            UnloadInteractionContactSizeManager();

            viewManager.RemoveAllViewsInRegion(this, "CaseContactRegion");

            //Remove Search Panel if visible
            var view = viewManager.GetViewInRegion(this, "AssignContactDirectoryRegion", "AssignContactDirectoryView");
            // Clears the search region only when its view was created, since that region is filled
            // on demand.
            if (view != null)
            {
                viewManager.RemoveAllViewsInRegion(this, "AssignContactDirectoryRegion");
            }

            InteractionContactSizeManager.PropertyChanged -= InteractionContactSizeManager_PropertyChanged;
            InteractionContactSizeManager = null;

            // Required because the subscription keeps a strong reference to this view.
            eventAggregator.GetEvent<GenericViewEvent>().Unsubscribe(subscriptionTokenActionEventHandler);
        }

        /// <summary>
        /// Copies the manager's minimum into this view's MinSize and adds the height of the tab
        /// template's "TabControlHeaderRow" so the tab headers are counted. For example, a manager
        /// height of 150 with a 24-pixel header row gives 174. Each field is written only when it
        /// differs, which avoids redundant MSize notifications.
        /// </summary>
        private void InteractionContactSizeManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var obj = sender as IInteractionContactSizeManager;
            if (obj != null)
                if (e.PropertyName.ToString() == "MinSize")
                {
                    if (MinSize.Width != obj.MinSize.Width)
                        MinSize.Width = obj.MinSize.Width;

                    var delta = 0.0d;
                    var template = tabControlCaseContact.Template;
                    if (template != null)
                    {
                        var row = (RowDefinition)template.FindName("TabControlHeaderRow", tabControlCaseContact);
                        if (row != null) 
                            delta = row.ActualHeight;
                    }
                    if (MinSize.Height != (obj.MinSize.Height + delta))
                        MinSize.Height = obj.MinSize.Height + delta;
                }
        }

        /// <summary>
        /// For each tab that exposes IMin, registers its minimum size under the tab's Name,
        /// starting as collapsed, and then tracks its visibility and size changes. The foreach
        /// casts each item to UserControl, so an item of another type throws InvalidCastException.
        /// </summary>
        private void LoadInteractionContactSizeManager()
        {
            foreach (UserControl view in tabControlCaseContact.Items)
            {
                var sizeMin = view as IMin;
                if (view != null && sizeMin != null)
                {
                    InteractionContactSizeManager.AddMinSize(view.Name, sizeMin.MinSize, Visibility.Collapsed);
                    view.IsVisibleChanged += userControl_IsVisibleChanged;
                    sizeMin.MinSize.PropertyChanged += MinSize_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// Mirrors LoadInteractionContactSizeManager, using the same Name key, so a tab renamed in
        /// between would not be removed from the manager.
        /// </summary>
        private void UnloadInteractionContactSizeManager()
        {
            foreach (UserControl view in tabControlCaseContact.Items)
            {
                var sizeMin = view as IMin;
                if (view != null && sizeMin != null)
                {
                    view.IsVisibleChanged -= userControl_IsVisibleChanged;
                    sizeMin.MinSize.PropertyChanged -= MinSize_PropertyChanged;
                    InteractionContactSizeManager.RemoveMinSize(view.Name, sizeMin.MinSize);
                }
            }
        }

        /// <summary>
        /// Passes the new visibility of a tab to the manager under that tab's Name, so the manager
        /// can account for which tabs are shown.
        /// </summary>
        private void userControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var obj = sender as UserControl;
            if (obj != null)
                if (e.Property.Name.ToString() == "IsVisible")
                {
                    InteractionContactSizeManager.Refresh(obj.Name, (bool)e.NewValue);
                }
        }

        /// <summary>
        /// Any change to a tab's minimum size is re-raised on this control as a change to
        /// "InteractionContactSizeManager".
        /// </summary>
        private void MinSize_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("InteractionContactSizeManager");
        }

        private IInteractionContactSizeManager InteractionContactSizeManager { get; set; }

        #region MinSize
        /// <summary>
        /// Shared by the size-manager handler and the row lock helpers, which both write its Width
        /// or Height directly.
        /// </summary>
        private MSize _MinSize;

        /// <summary>
        /// The setter always notifies, even for the same instance. Changing Width or Height on the
        /// existing object bypasses this setter and notifies only through MSize itself.
        /// </summary>
        public MSize MinSize
        {
            get { return _MinSize; }
            set
            {
                _MinSize = value;
                OnPropertyChanged("MinSize");
            }
        }
        #endregion MinSize

        /// <summary>
        /// Stored as the DataContext. The getter returns null if the DataContext is replaced with
        /// an object of another type.
        /// </summary>
        public IInteractionContainerViewModel Model
        {
            get
            {
                return DataContext as IInteractionContainerViewModel;
            }
            set
            {
                DataContext = value;
            }
        }

        #region SearchContactVisible

        private bool searchContactVisible;
        /// <summary>
        /// Chooses between the two row layouts in every lock and unlock helper, and gates the
        /// debounce timer and the history alert.
        /// </summary>
        public bool SearchContactVisible
        {
            get { return searchContactVisible; }
            set
            {
                if (searchContactVisible != value)
                {
                    searchContactVisible = value;
                    OnPropertyChanged("SearchContactVisible");
                }
            }
        }

        #endregion

        #region PropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event for this control's own properties, including the re-raised
        /// "InteractionContactSizeManager" notification.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        #endregion //PropertyChanged

        #region SelectionTab tabControlCaseContact

        SubscriptionToken subscriptionTokenActionEventHandler;

        /// <summary>
        /// Runs only after the control is loaded and before Destroy. It publishes Active=true for
        /// the first newly selected item, then Active=false for the first deselected item, each
        /// only when the item implements IView.
        /// </summary>
        private void tabControlCaseContact_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsLoaded && destroyView == false)
            {
                if (e.AddedItems.Count > 0)
                {
                    if (e.AddedItems[0] != null)
                    {
                        var obj = e.AddedItems[0] as IView;
                        if (obj != null)
                        {
                            eventAggregator.GetEvent<ActivatedViewEvent>().Publish(new ActivatedEvent
                            {
                                Source = null,
                                Target = e.AddedItems[0],
                                Active = true
                            });
                        }
                    }
                }
                if (e.RemovedItems.Count > 0)
                {
                    if (e.RemovedItems[0] != null)
                    {
                        var obj = e.RemovedItems[0] as IView;
                        if (obj != null)
                        {
                            eventAggregator.GetEvent<ActivatedViewEvent>().Publish(new ActivatedEvent
                            {
                                Source = null,
                                Target = e.RemovedItems[0],
                                Active = false
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Set by Destroy and never reset, so selection events are ignored for the rest of this
        /// instance's life.
        /// </summary>
        bool destroyView;
        /// <summary>
        /// Handles GenericViewEvent commands aimed at this container for the current case. Each
        /// string action in the event is dispatched in turn.
        /// </summary>
        public void ActionEventHandler(object EventObject)
        { 
            // With no WPF application there is no dispatcher to run on, so the event is dropped.
            if (Application.Current == null) 
                return; 
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess()) 
            { 
                // Re-enters this method on the UI thread at Send priority and blocks the
                // publishing thread until it finishes.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new Action<object>(ActionEventHandler), EventObject); 
                return; 
            }

            var genericEvent = EventObject as GenericEvent; //Permit to avoid other event 

            // Only events whose Context matches the current case's CaseId pass.
            if (genericEvent != null)
                if (genericEvent.Context == Model.Case.CaseId)
                {
                    // A null Target is treated the same as one aimed at "ContainerView".
                    if (genericEvent.Target == "ContainerView" || genericEvent.Target == null)
                    {
                        foreach (var myAction in genericEvent.Action)
                        {
                            var gAction = myAction as GenericAction;
                            if (gAction != null)
                                if (gAction.Action is string && gAction.Action as string != null)
                                {
                                    switch (gAction.Action as string)
                                    {
                                        // Both actions take the full interface name of a panel in
                                        // Parameters[0]. Any exception, such as a missing
                                        // parameter array, is caught and logged below.
                                        case "DeactiveThisPanel":
                                        case "ActivedThisPanel":
                                            try
                                            {
                                                var type = gAction.Parameters[0] as string;

                                                var found = false;
                                                // An empty or missing name is treated as a request
                                                // to deactivate the currently selected tab.
                                                if (!String.IsNullOrEmpty(type))
                                                {
                                                    // While the search panel is open, a request coming
                                                    // from "OpenHistoryHelper" only raises an alert and
                                                    // no tab changes.
                                                    if (genericEvent.SourceId == "OpenHistoryHelper" && SearchContactVisible)
                                                    {
                                                        // The alert section is the contact directory section
                                                        // suffixed with "_" and the CaseId, so only this
                                                        // case's directory shows the alert.
                                                        var section = ContactAlertSection.ContactDirectory;
                                                        if (Model.Case != null)
                                                            section = string.Format("{0}_{1}", section, Model.Case.CaseId);
                                                        eventAggregator.GetEvent<AlertEvent>().Publish(new AlertError(section)
                                                        {
                                                            Id = "Contacts.ContactDirectoryView.RecentPendingHistoryForbidden",
                                                            Target = "Text",
                                                            Parameters = new object[] { ""},
                                                        });
                                                    }
                                                    else
                                                    {
                                                        // Matches tabs by the full names of the interfaces
                                                        // their types implement. The break leaves only the
                                                        // interface loop, so every tab that implements the
                                                        // name is selected in turn and publishes its own
                                                        // event, and the last match stays selected. Setting
                                                        // SelectedItem also raises SelectionChanged, which
                                                        // publishes its own events while the control is
                                                        // loaded.
                                                        foreach (var item in tabControlCaseContact.Items)
                                                        {
                                                            var intersfaces = item.GetType().GetInterfaces();
                                                            foreach (var intersface in intersfaces)
                                                            {
                                                                if (intersface.FullName == gAction.Parameters[0] as string)
                                                                {
                                                                    tabControlCaseContact.SelectedItem = item;

                                                                    if ((gAction.Action as string) == "ActivedThisPanel")
                                                                        eventAggregator.GetEvent<ActivatedViewEvent>().Publish(new ActivatedEvent
                                                                        {
                                                                            Source = null,
                                                                            Target = tabControlCaseContact.SelectedItem,
                                                                            Active = true
                                                                        });
                                                                    else
                                                                        eventAggregator.GetEvent<ActivatedViewEvent>().Publish(new ActivatedEvent
                                                                        {
                                                                            Source = null,
                                                                            Target = tabControlCaseContact.SelectedItem,
                                                                            Active = false
                                                                        });

                                                                    found = true;
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                        // When the name is "InteractionContainerView", the
                                                        // action applies as named to the selected tab. For
                                                        // any other unmatched name it is inverted:
                                                        // "ActivedThisPanel" naming a panel outside the tabs
                                                        // publishes Active=false for the selected tab, and
                                                        // "DeactiveThisPanel" publishes Active=true.
                                                        if (!found)
                                                        {
                                                            if ("InteractionContainerView" == gAction.Parameters[0] as string)
                                                            {
                                                                if ((gAction.Action as string) == "ActivedThisPanel")
                                                                    eventAggregator.GetEvent<ActivatedViewEvent>().Publish(new ActivatedEvent
                                                                    {
                                                                        Source = null,
                                                                        Target = tabControlCaseContact.SelectedItem,
                                                                        Active = true
                                                                    });
                                                                else
                                                                    eventAggregator.GetEvent<ActivatedViewEvent>().Publish(new ActivatedEvent
                                                                    {
                                                                        Source = null,
                                                                        Target = tabControlCaseContact.SelectedItem,
                                                                        Active = false
                                                                    });
                                                            }
                                                            else
                                                                if ((gAction.Action as string) == "ActivedThisPanel")
                                                                    eventAggregator.GetEvent<ActivatedViewEvent>().Publish(new ActivatedEvent
                                                                    {
                                                                        Source = null,
                                                                        Target = tabControlCaseContact.SelectedItem,
                                                                        Active = false
                                                                    });
                                                                else
                                                                    eventAggregator.GetEvent<ActivatedViewEvent>().Publish(new ActivatedEvent
                                                                    {
                                                                        Source = null,
                                                                        Target = tabControlCaseContact.SelectedItem,
                                                                        Active = true
                                                                    });
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // The selected tab may be null when the control has
                                                    // no tabs; the event is published with that target
                                                    // regardless.
                                                    eventAggregator.GetEvent<ActivatedViewEvent>().Publish(new ActivatedEvent
                                                    {
                                                        Source = null,
                                                        Target = tabControlCaseContact.SelectedItem,
                                                        Active = false
                                                    });
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                // Logs the requested panel name when there is one,
                                                // and null otherwise.
                                                log.ErrorFormat("Error while activating the panel {0}.\r\nError: {1}", gAction.Parameters != null && gAction.Parameters.Length > 0 ? gAction.Parameters[0] : null, ex.ToString());
                                            }
                                            break;

                                        // Takes exactly one parameter, unboxed as a bool. Any
                                        // other value type or null throws, and because this case
                                        // has no try block the exception leaves the handler.
                                        case "ShowAssignContactSearch":
                                            if (gAction.Parameters != null && gAction.Parameters.Length == 1)
                                            {
                                                var show = (bool)gAction.Parameters[0];
                                                // Shows the panel only when it is hidden, so
                                                // repeated show requests do nothing.
                                                if (show && !SearchContactVisible)
                                                {
                                                    // The search view is created on the first show and
                                                    // reused afterwards.
                                                    var view = viewManager.GetViewInRegion(this, "AssignContactDirectoryRegion", "AssignContactDirectoryView");
                                                    if (view == null)
                                                        viewManager.InstantiateViewsInRegion(this, "AssignContactDirectoryRegion");

                                                    // Set before UnlockHeightPanels, which reads the
                                                    // flag to choose the three-row layout.
                                                    SearchContactVisible = true;

                                                    var contactDirectoyView = viewManager.GetViewInRegion(this, "AssignContactDirectoryRegion", "AssignContactDirectoryView") as IContactDirectoryView;
                                                    if (contactDirectoyView != null)
                                                    {
                                                        contactDirectoyView.SetFocusInSearchBox();
                                                        contactDirectoyView.ShowItemSelected();
                                                    }

                                                    // Opens row one and row three and clamps row two.
                                                    // For example, with a grid of 700 and a row three of
                                                    // 43, row two may grow to at most 700 − 200 − 43 −
                                                    // 11 = 446.
                                                    UnlockHeightPanels();
                                                }
                                                // Hiding clears the flag first, so the lock helpers
                                                // collapse row one and row three and keep row two at
                                                // its rendered height.
                                                if (!show && SearchContactVisible)
                                                {
                                                    SearchContactVisible = false;

                                                    LockHeightPanel1(0);
                                                    LockHeightPanel2(RowDefinition2.ActualHeight);
                                                }
                                            }
                                            break;

                                        // Also takes exactly one bool parameter; the same unboxing
                                        // rule applies.
                                        case "EnableAssignContactButton":
                                            if (gAction.Parameters != null && gAction.Parameters.Length == 1)
                                            {
                                                var enable = (bool)gAction.Parameters[0];
                                                AssignButton.IsEnabled = enable;
                                            }
                                            break;
                                    }
                                }
                        }
                    }
                }
        }

        #endregion //SelectionTab tabControlCaseContact

        #region Button click

        /// <summary>
        /// Asks the contact directory either to create a UCS interaction for the main interaction
        /// or to merge it with an existing one. Which request is sent depends on the UCS id stored
        /// in the interaction's user data.
        /// </summary>
        private void AssignButton_Click(object sender, RoutedEventArgs e)
        {
            var caseId = GestDictionnary.GetContextId(Context);
            var subRoom = string.Empty;

            // The sub room of the open search view is sent as TargetId; it stays empty when the
            // search view does not exist.
            var view = viewManager.GetViewInRegion(this, "AssignContactDirectoryRegion", "AssignContactDirectoryView") as IContactDirectoryView;
            if (view!=null)
                subRoom = view.SubRoom;

            var UCSId = Model.Case.MainInteraction.UserData.TryGetValue("Contact.InteractionUCSId") as string;
            var contactId = Model.Case.MainInteraction.UserData.TryGetValue("Contact.Id") as string;

            var loading = false;

            // Taken only for non-voice interactions that have no stored UCS id. An existing UCS
            // interaction is then looked up on a background thread, and the button stays disabled
            // until the result is back.
            if (String.IsNullOrEmpty(UCSId) && Model.Case.MainInteraction.Type != "InteractionVoice")
            {
                var mySender = sender as Button;
                if (mySender != null)   mySender.IsEnabled = false;

                //Lancer une requête pour refaire l'opération en arrière plan dans un Thread
                var interactionThread = Model.Case.MainInteraction;

                // These locals are captured by the worker thread. Only the worker writes
                // sInteractionUCSIdThread and sContactIdThread, and the UI-thread delegate reads
                // them after the count finishes.
                string sInteractionUCSIdThread = "";
                string sContactIdThread = contactId;
                string caseIdThread = caseId;
                string subRoomThread = subRoom;

                var contactHandling = container.Resolve<IContactHandling>();
                // Falls back to an empty id when the main interaction has no current enterprise
                // interaction.
                var interactionId = Model.Case.MainInteraction.EntrepriseInteractionCurrent != null ? Model.Case.MainInteraction.EntrepriseInteractionCurrent.Id : "";
                // Prevents the synchronous publish below, because the worker publishes its own
                // request.
                loading = true;
                new Thread(delegate ()
                {
                    try
                    {
                        // A positive count makes the current enterprise interaction id the UCS id
                        // for a merge. A null contact id is then normalised to an empty string.
                        if (contactHandling.GetCountInteractionsSynchronous(interactionId) > 0)
                        {
                            sInteractionUCSIdThread = interactionId;
                            if (String.IsNullOrEmpty(sContactIdThread)) sContactIdThread = "";
                        }
					}
                    catch (Exception ex)
                    {
                        // On failure, the button is re-enabled and nothing is published.
                        log.ErrorFormat("Error while counting the interactions {0}.\r\nError: {1}", interactionId, ex.ToString());
                        Application.Current.Dispatcher.Invoke(delegate ()
                        {
                            if (mySender != null) mySender.IsEnabled = true;
                        });
                        return;
                    }
                    // Results are published on the UI thread. For example, a count of 0 publishes
                    // CreateUCSInteraction, while a count of 3 for id "X" publishes
                    // ProcessMergingThis with "X", the contact id (or ""), and the interaction.
                    Application.Current.Dispatcher.Invoke(delegate ()
                    {
                        if (mySender != null) mySender.IsEnabled = true;

                        if (string.IsNullOrEmpty(sInteractionUCSIdThread))
                        {
                            eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent()
                            {
                                SourceId = caseIdThread,
                                Target = "ContactDirectory",
                                Context = caseIdThread,
                                TargetId = subRoomThread,
                                Action = new []{ new GenericAction{Action = "CreateUCSInteraction", Parameters = new object[] { interactionThread } }}
                            });
                        }
                        else
                        {
                            eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent()
                            {
                                SourceId = caseIdThread,
                                Target = "ContactDirectory",
                                Context = caseIdThread,
                                TargetId = subRoomThread,
                                Action = new[] { new GenericAction { Action = "ProcessMergingThis", Parameters = new object[] { sInteractionUCSIdThread, sContactIdThread, interactionThread } } }
                            });
                        }
                    });
				})
                { Priority=ThreadPriority.BelowNormal}.Start();

            }

            // Reached when the background path was not taken: either a UCS id is already stored,
            // or the interaction is a voice one. A voice interaction without a stored UCS id
            // publishes CreateUCSInteraction at once; a stored UCS id leads to ProcessMergingThis
            // with that id and the stored contact id.
            if (!loading)
            {
                if (String.IsNullOrEmpty(UCSId))
                {
                    eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent()
                    {
                        SourceId = caseId,
                        Target = "ContactDirectory",
                        Context = caseId,
                        TargetId = subRoom,
                        Action = new[] { new GenericAction { Action = "CreateUCSInteraction", Parameters = new object[] { Model.Case.MainInteraction } } }
                    });
                }
                else
                {
                    eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent()
                    {
                        SourceId = caseId,
                        Target = "ContactDirectory",
                        Context = caseId,
                        TargetId = subRoom,
                        Action = new[] { new GenericAction { Action = "ProcessMergingThis", Parameters = new object[] { UCSId, contactId, Model.Case.MainInteraction } } }
                    });
                }
            }
        }

        /// <summary>
        /// Asks ContactInformation to roll back to the original contact for this case and sub room.
        /// The search view, when present, is told first through IsContinueAction.
        /// </summary>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            var caseId = GestDictionnary.GetContextId(Context);
            var subRoom = string.Empty;

            var view = viewManager.GetViewInRegion(this, "AssignContactDirectoryRegion", "AssignContactDirectoryView") as IContactDirectoryView;
            if (view != null)
            {
                subRoom = view.SubRoom;
                view.IsContinueAction();
            }

            // Sent with null Parameters. SourceId is the literal "ContactDirectory" and not the
            // case id used by AssignButton_Click.
            eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent()
            {
                SourceId = "ContactDirectory",
                Target = "ContactInformation",
                Context = caseId,
                TargetId = subRoom,
                Action = new[] { new GenericAction { Action = "RollbackToOriginalContact", Parameters = null }}
            });
        }
        #endregion //Button click

        #region Ajustements MinWidth...

        /// <summary>
        /// Minimum height of row one (the search panel) while it is visible.
        /// </summary>
        private double _MinHeightRow1 = 200.0d;
        /// <summary>
        /// Minimum height of row two (the tabs); it is also the whole minimum height when the
        /// search panel is hidden.
        /// </summary>
        private double _MinHeightRow2 = 200.0d;
        /// <summary>
        /// Height of row three, scaled with the font size ratio. A ratio of 1.0 gives 23 + 20 = 43.
        /// </summary>
        private double _MinHeightRow3 = (23 * WindowsOptions.Default.GUIFontSizeRatio) + 20;
        /// <summary>
        /// True between the splitter taking and losing mouse capture, when an unlock actually
        /// happened; LostMouseCapture relocks only in that case.
        /// </summary>
        private bool MoveSplitterGrid;

        private double MinHeightRow1
        {
            get { return _MinHeightRow1; }
            set
            {
                if (value != _MinHeightRow1)
                    _MinHeightRow1 = value;
            }
        }

        private double MinHeightRow2
        {
            get { return _MinHeightRow2; }
            set
            {
                if (value != _MinHeightRow2)
                    _MinHeightRow2 = value;
            }
        }

        private double MinHeightRow3
        {
            get { return _MinHeightRow3; }
            set
            {
                if (value != _MinHeightRow3)
                    _MinHeightRow3 = value;
            }
        }

        //Pour gérer les move/voir, click et release
        private void SplitterGrid_GotMouseCapture(object sender, RoutedEventArgs e)
        {
            // A zero height for row one means the search panel is collapsed, so dragging the
            // splitter does not unlock the rows.
            if (RowDefinition1.Height.Value != 0)
                CommandUnLockPanels();
        }

        private void SplitterGrid_LostMouseCapture(object sender, RoutedEventArgs e)
        {
            if (MoveSplitterGrid)
                CommandLockPanels();
        }

        /// <summary>
        /// Pins both rows at their rendered heights after a drag or a debounced resize and ends the
        /// drag state.
        /// </summary>
        private void CommandLockPanels()
        {
            MoveSplitterGrid = false;
            LockHeightPanel1(RowDefinition1.ActualHeight);
            LockHeightPanel2(RowDefinition2.ActualHeight);
        }

        /// <summary>
        /// Marks a drag in progress and lifts the row limits so the splitter can move within the
        /// clamped range.
        /// </summary>
        private void CommandUnLockPanels()
        {
            MoveSplitterGrid = true;
            UnlockHeightPanels();
        }

        /// <summary>
        /// Sets row one's height and the row limits for the current layout. With search shown, the
        /// pixel height becomes a star weight, so row one and row two keep their ratio as the grid
        /// resizes. With search hidden, the height is absolute.
        /// </summary>
        private void LockHeightPanel1(double ColHeight)
        {
            if (SearchContactVisible)
            {
                RowDefinition1.MinHeight = MinHeightRow1;
                RowDefinition1.MaxHeight = double.PositiveInfinity;

                RowDefinition3.MinHeight = MinHeightRow3;
                RowDefinition3.MaxHeight = MinHeightRow3;

                // Leaves exactly enough room for the minimum of row one and the fixed row three.
                // For example, 700 − 200 − 43 gives 457.
                RowDefinition2.MaxHeight = GridInteractionContact.ActualHeight - MinHeightRow1 - MinHeightRow3;

                RowDefinition1.Height = new GridLength(ColHeight, GridUnitType.Star);
            }
            else
            {
                RowDefinition1.MinHeight = 0;
                RowDefinition2.MaxHeight = double.PositiveInfinity;

                RowDefinition3.MinHeight = 0;

                RowDefinition1.Height = new GridLength(ColHeight);

                // A zero height collapses row three as well, hiding the splitter row together with
                // the search panel.
                if (ColHeight == 0)
                    RowDefinition3.Height = new GridLength(0);
            }
        }

        /// <summary>
        /// Sets row two's height, clamped to its current MinHeight and MaxHeight, and recomputes
        /// MinSize.Height for the layout. With search shown the sum is 200 + 43 + 200 = 443 at a
        /// ratio of 1.0; with search hidden it is 200.
        /// </summary>
        private void LockHeightPanel2(double ColHeight)
        {
            if (SearchContactVisible)
            {
                RowDefinition1.MinHeight = MinHeightRow1;
                RowDefinition1.MaxHeight = double.PositiveInfinity;

                RowDefinition3.MinHeight = MinHeightRow3;
                RowDefinition3.MaxHeight = MinHeightRow3;

                RowDefinition2.MaxHeight = GridInteractionContact.ActualHeight - MinHeightRow1 - MinHeightRow3;

                var newHeight = ColHeight;

                if (newHeight > RowDefinition2.MaxHeight)
                    newHeight = RowDefinition2.MaxHeight;

                if (newHeight < RowDefinition2.MinHeight)
                    newHeight = RowDefinition2.MinHeight;

                RowDefinition2.Height = new GridLength(newHeight, GridUnitType.Star);
                MinSize.Height = MinHeightRow1 + MinHeightRow3 + MinHeightRow2;
            }
            else
            {
                RowDefinition1.MinHeight = 0;
                RowDefinition2.MaxHeight = double.PositiveInfinity;

                RowDefinition3.MinHeight = 0;

                // A zero height, as before the first layout pass, leaves row two's height
                // unchanged. The upper clamp does nothing here because MaxHeight was just set to
                // infinity.
                if (ColHeight != 0)
                {
                    var newHeight = ColHeight;

                    if (newHeight > RowDefinition2.MaxHeight)
                        newHeight = RowDefinition2.MaxHeight;

                    if (newHeight < RowDefinition2.MinHeight)
                        newHeight = RowDefinition2.MinHeight;

                    RowDefinition2.Height = new GridLength(newHeight, GridUnitType.Star);
                }
                MinSize.Height = MinHeightRow2;
            }
        }

        /// <summary>
        /// Pins row three's minimum and maximum to the given height.
        /// </summary>
        private void LockHeightPanel3(double oldColHeight1)
        {
            RowDefinition3.MinHeight = oldColHeight1;
            RowDefinition3.MaxHeight = oldColHeight1;
        }

        /// <summary>
        /// Lifts the locks for dragging or for showing the search panel. The rendered heights are
        /// read first, before any limit is changed, and are then clamped into the new limits.
        /// </summary>
        private void UnlockHeightPanels()
        {
            var oldRowDefinition1 = RowDefinition1.ActualHeight;
            var oldRowDefinition2 = RowDefinition2.ActualHeight;

            if (SearchContactVisible)
            {
                RowDefinition1.MinHeight = MinHeightRow1;
                RowDefinition1.MaxHeight = double.PositiveInfinity;

                RowDefinition3.MinHeight = MinHeightRow3;
                RowDefinition3.MaxHeight = MinHeightRow3;

                RowDefinition2.MinHeight = MinHeightRow2;
                // In addition to rows one and three, 11 more pixels are reserved. When the grid is
                // too small, the maximum is raised to the minimum: 400 − 200 − 43 − 11 = 146
                // becomes 200, so the clamps below never receive a maximum under the minimum.
                RowDefinition2.MaxHeight = GridInteractionContact.ActualHeight - MinHeightRow1 - MinHeightRow3 - 11;
                if (RowDefinition2.MaxHeight < MinHeightRow2)
                    RowDefinition2.MaxHeight = MinHeightRow2;

                // Row one's rendered height is clamped to at least MinHeightRow1; with an infinite
                // maximum, only the lower bound can apply.
                var newHeight1 = oldRowDefinition1;
                if (newHeight1 > RowDefinition1.MaxHeight)
                    newHeight1 = RowDefinition1.MaxHeight;

                if (newHeight1 < RowDefinition1.MinHeight)
                    newHeight1 = RowDefinition1.MinHeight;

                RowDefinition1.Height = new GridLength(newHeight1, GridUnitType.Star); //Réactualisé cette valeur au cas où l'utilisateur redimensionnerait la fenêtre pendant que la zone de recherche est invisible

                var newHeight2 = oldRowDefinition2;
                if (newHeight2 > RowDefinition2.MaxHeight)
                    newHeight2 = RowDefinition2.MaxHeight;

                if (newHeight2 < RowDefinition2.MinHeight)
                    newHeight2 = RowDefinition2.MinHeight;

                RowDefinition2.Height = new GridLength(newHeight2, GridUnitType.Star); //Ceci afin d'assurer une séparation entre les divers panels et éviter les bugs d'affichages (la recherche raffichait les pates ContactInfomration et History....
                // Row three is fixed at its scaled height so the splitter row always separates the
                // two panels.
                RowDefinition3.Height = new GridLength(MinHeightRow3);

                // While searching, the control's minimum height is the sum of the three row
                // minimums.
                MinSize.Height = MinHeightRow1 + MinHeightRow3 + MinHeightRow2;
            }
            else
            {
                // With search hidden, rows one and three collapse and row two takes its rendered
                // height as a star weight, so it fills the remaining space.
                RowDefinition1.MinHeight = 0;
                RowDefinition1.MaxHeight = double.PositiveInfinity;

                RowDefinition3.MinHeight = 0;
                RowDefinition3.MaxHeight = MinHeightRow3;

                RowDefinition1.Height = new GridLength(0);

                RowDefinition2.Height = new GridLength(oldRowDefinition2, GridUnitType.Star);

                RowDefinition3.Height = new GridLength(0);

                // Only the tab row's minimum applies when the search panel is hidden.
                MinSize.Height = MinHeightRow2;
            }
        }
        #endregion //Ajustements MinWidth...

    }
}
