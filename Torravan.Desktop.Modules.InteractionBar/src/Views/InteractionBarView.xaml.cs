/*
 * Shows one list-box entry per open case and turns list selection into commands on the case-view
 * container. Create must run first: it reads the orientation from Context, adds existing cases,
 * and subscribes either to CaseCreated, CaseClosed and CaseViewCreated (quick access on) or to
 * Cases.CollectionChanged (off); Destroy undoes those subscriptions and removes every tracked
 * case. Two dictionaries keyed by case id hold each case and its bar view, and selection changes
 * are applied later at ContextIdle priority. Flash and alarm requests from entries drive a
 * registered tick that blinks the select-case button while such an entry is scrolled fully out of
 * sight.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Utils;
using Torravan.Desktop.Modules.InteractionBar.Helper;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Views.Interactions.Container;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;
using System.Windows.Controls.Primitives;

namespace Torravan.Desktop.Modules.InteractionBar.Views
{
    /// <summary>
    /// Interaction logic for InteractionBarView.xaml
    /// </summary>
    public partial class InteractionBarView : UserControl, IInteractionBarView, INotifyPropertyChanged
    {
        #region Constructor & initialization

        /// <summary>
        /// Only stores the injected services and prepares state; nothing is subscribed until Create
        /// runs, so the constructor alone leaves the bar empty.
        /// </summary>
        public InteractionBarView(IUnityContainer container, ILogger log, IInteractionManager interactionManager,
            IViewManager viewManager, IManagerInteractionContainer managerInteractionContainer,
            IEventAggregator eventAggregator, ITrackHelper traceHelper)
        {
            this.container = container;
            this.eventAggregator = eventAggregator;
            // Log messages from this view go through a child logger named after the view.
            this.log = log.CreateChildLogger("InteractionBarView");

            this.log.Debug("InteractionBarView()");

            this.interactionManager = interactionManager;
            this.viewManager = viewManager;
            this.managerInteractionContainer = managerInteractionContainer;

            this.traceHelper = traceHelper;

            // Synchronized wrappers; the flash and alarm handlers still lock SyncRoot themselves
            // because each does a Contains check followed by Add or Remove, which must happen as
            // one step.
            currentFlashCaseViews = ArrayList.Synchronized(new ArrayList());
            currentAlarmCaseViews = ArrayList.Synchronized(new ArrayList());

            InitializeComponent();

            // NaN is WPF's Auto size, so any fixed Width or Height set by the XAML is cleared and
            // the control takes its size from layout.
            Width = Double.NaN;
            Height = Double.NaN;
        }




        /// <summary>
        /// Expected to be an IDictionary&lt;string, object&gt;: Create reads its "Orientation"
        /// entry and AddCase copies it into every case view's context.
        /// </summary>
        public object Context { get; set; }

        public void Create()
        {
            // With a null or non-dictionary Context, context is null and the lookup below throws;
            // the empty catch swallows it.
            var context = Context as IDictionary<string, object>;

            try
            {
                // Example: "Vertical" gives Orientation.Vertical; a missing entry passes null to
                // Enum.Parse, which throws, so Orientation keeps its default Horizontal. An
                // unknown name fails and is ignored the same way.
                this.Orientation = (Orientation)Enum.Parse(typeof(Orientation), context.TryGetValue("Orientation") as string);
            }
            catch
            { }       
            
            // The option is read once and cached; AddCase and the case-event unsubscriptions in
            // Destroy use this cached value.
            this.interactionBarEnableQuickAccess = CoreOptions.Default.InteractionBarEnableQuickAccess;
            if (this.interactionBarEnableQuickAccess)
            {
                // The third argument keeps a strong reference to this view, so the subscription
                // lives until Destroy unsubscribes; PublisherThread runs the handler on whatever
                // thread publishes.
                eventAggregator.GetEvent<InteractionBarViewEvent>().Subscribe(InteractionBarViewEventHandler, ThreadOption.PublisherThread, true);
            }

            // Subscribed in both modes and removed unconditionally in Destroy.
            managerInteractionContainer.PublishActionEvent += this.managerInteractionContainer_PublishActionEvent;

            // Cases already open are added and UpdateCaseStuff marks the first and last entries
            // before any change notification is hooked up.
            foreach (var @case in interactionManager.Cases)
            {
                AddCase(@case);
            }
            UpdateCaseStuff();
            // Quick-access mode reacts at once to CaseCreated and CaseClosed and moves selection
            // when a case view is created; the other mode follows the collection and defers each
            // change through a 100 ms timer in InteractionBarView_CollectionChanged.
            if (this.interactionBarEnableQuickAccess)
            {
                interactionManager.CaseCreated += this.interactionManager_CaseCreated;
                interactionManager.CaseClosed += this.interactionManager_CaseClosed;
                managerInteractionContainer.CaseViewCreated += this.managerInteractionContainer_CaseViewCreated;
            }
            else
            {
                interactionManager.Cases.CollectionChanged += this.InteractionBarView_CollectionChanged;
            }

        }

        public void Destroy()
        {
            // Each removal here mirrors a subscription made in Create.
            managerInteractionContainer.PublishActionEvent -= this.managerInteractionContainer_PublishActionEvent;

            // The aggregator unsubscribe is gated on the current option value rather than on the
            // cached field used just below.
            if (CoreOptions.Default.InteractionBarEnableQuickAccess)
            {
                eventAggregator.GetEvent<InteractionBarViewEvent>().Unsubscribe(InteractionBarViewEventHandler);
            }
            if (!this.interactionBarEnableQuickAccess)
            {
                interactionManager.Cases.CollectionChanged -= this.InteractionBarView_CollectionChanged;
            }
            else
            {
                interactionManager.CaseCreated -= this.interactionManager_CaseCreated;
                interactionManager.CaseClosed -= this.interactionManager_CaseClosed;
                managerInteractionContainer.CaseViewCreated -= this.managerInteractionContainer_CaseViewCreated;
            }

            // Iterates a copy because RemoveCase removes from caseByCaseId, and changing a
            // Dictionary while enumerating it throws InvalidOperationException.
            foreach (var @case in new List<ICase>(caseByCaseId.Values))
            {
                RemoveCase(@case.CaseId);
            }
        }

        #endregion

        #region Data
        //
        // Orientation Dependency property
        //
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(InteractionBarView), new UIPropertyMetadata(Orientation.Horizontal));

        /// <summary>
        /// CLR wrapper over OrientationProperty, whose default is Horizontal; Create sets it from
        /// the context.
        /// </summary>
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        #endregion

        #region Private functions


        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Flags the first and last bar entries, walking the dictionary in its enumeration order;
        /// the post-increment compares the current index with last before moving on. Example with
        /// three cases: indexes 0, 1, 2 give first on 0 and last on 2 (last = 3 - 1). The last
        /// index comes from the manager's case count, not from the dictionary.
        /// </summary>
        private void UpdateCaseStuff()
        {
            var index = 0;
            var last = interactionManager.Cases.Count - 1;
            foreach (var dockBarCaseView in dockBarCaseViewByCaseId.Values)
            {
                dockBarCaseView.IsFirstCase = (index == 0);
                dockBarCaseView.IsLastCase = (index++ == last);
            }
        }

        /// <summary>
        /// The same CaseId keys both dictionaries, the region view and the container registration,
        /// and RemoveCase undoes each of them in turn.
        /// </summary>
        private void AddCase(ICase @case)
        {
            // A null case is skipped, with no view created and no selection change.
            if (@case == null)
            {
                return;
            }

            // The view gets a copy of Context plus a "Case" entry, so the shared Context is not
            // altered and each case view sees its own case.
            InstantiatedView instance = this.viewManager.InstantiateDynamicViewInRegion(this, "InteractionBarCasesRegion", "InteractionBarCase", @case.CaseId, new Dictionary<string, object>(Context as IDictionary<string, object>) { { "Case", @case } });

            // A null instance, or a view that is not an IInteractionBarCaseView, is not tracked:
            // it gets no flash handlers, no dictionary entries and no container registration.
            if (instance != null)
            {
                var dockBarCaseView = instance.View as IInteractionBarCaseView;
                if (dockBarCaseView != null)
                {
                    dockBarCaseView.FlashStarted += this.dockBarCaseView_FlashStarted;
                    dockBarCaseView.FlashStopped += this.dockBarCaseView_FlashStopped;
                    dockBarCaseView.AlarmStarted += this.dockBarCaseView_AlarmStarted;
                    dockBarCaseView.AlarmStopped += this.dockBarCaseView_AlarmStopped;

                    // Dictionary.Add throws ArgumentException if this case id is already tracked.
                    caseByCaseId.Add(@case.CaseId, @case);
                    dockBarCaseViewByCaseId.Add(@case.CaseId, dockBarCaseView);
                    // The main media type is copied only when the case's user data has the key; a
                    // non-string value becomes null through the as cast.
                    if (@case.UserData.ContainsKey("MainInteractionMediaType"))
                        dockBarCaseView.CaseViewStatus.MainMediaType = @case.UserData["MainInteractionMediaType"] as string;

                    // The container receives the entry's status object under the case id;
                    // RemoveCase unregisters it.
                    managerInteractionContainer.Register(@case.CaseId, dockBarCaseView.CaseViewStatus);
                }
            }

            // Only in the collection-driven mode does adding a case move selection; quick-access
            // mode selects in managerInteractionContainer_CaseViewCreated instead. With one item
            // and no selection the first item is selected; with two or more, the new view becomes
            // the selection.
            if (!this.interactionBarEnableQuickAccess)
            {
                if (listBoxCaseView.Items.Count == 1 && listBoxCaseView.SelectedIndex == -1)
                {
                    listBoxCaseView.SelectedIndex = 0;
                }
                if (instance != null && listBoxCaseView.Items.Count > 1)
                {
                    listBoxCaseView.SelectedItem = instance.View;
                }
            }
        }

        /// <summary>
        /// Unknown ids are harmless: Dictionary.Remove just returns false and handler detachment is
        /// skipped when no bar view was tracked. The region removal and container unregister still
        /// run for the id.
        /// </summary>
        private void RemoveCase(string caseId)
        {
            caseByCaseId.Remove(caseId);

            IInteractionBarCaseView dockBarCaseView = null;
            if (dockBarCaseViewByCaseId.ContainsKey(caseId))
            {
                dockBarCaseView = dockBarCaseViewByCaseId[caseId];
            }

            dockBarCaseViewByCaseId.Remove(caseId);

            if (dockBarCaseView != null)
            {
                dockBarCaseView.FlashStarted -= this.dockBarCaseView_FlashStarted;
                dockBarCaseView.FlashStopped -= this.dockBarCaseView_FlashStopped;
                dockBarCaseView.AlarmStarted -= this.dockBarCaseView_AlarmStarted;
                dockBarCaseView.AlarmStopped -= this.dockBarCaseView_AlarmStopped;
            }
            viewManager.RemoveViewInRegion(this, "InteractionBarCasesRegion", caseId);

            managerInteractionContainer.Unregister(caseId);

            // When removal left the list with items but no selection, a replacement index is
            // derived from the last selection. Examples: lastSelectedIndex -1 picks 0;
            // lastSelectedIndex 3 with three items left picks 2, the new last item;
            // lastSelectedIndex 1 with three items keeps 1.
            var index = listBoxCaseView.SelectedIndex;
            if (listBoxCaseView.SelectedIndex == -1 && listBoxCaseView.Items.Count != 0)
            {
                index = (lastSelectedIndex == -1) ? 0 :
                    (lastSelectedIndex >= listBoxCaseView.Items.Count) ? listBoxCaseView.Items.Count - 1 : lastSelectedIndex;
                // The index is applied only if the region actually holds that many views.
                object[] views = viewManager.GetAllViewsInRegion(this, "InteractionBarCasesRegion");
                if (index < views.Length)
                {
                    if (traceHelper.IsDebugEnabled)
                    {
                         traceHelper.DebugFormat("[listBoxCaseView] From remove Selected {0}",index);
                    }
                    listBoxCaseView.SelectedIndex = index;
                }
            }
            // Remembers the index even when it was not applied, and stores the current
            // SelectedIndex when the selection survived the removal.
            lastSelectedIndex = index;

        }

        /// <summary>
        /// Quick-access mode only: decides whether a newly created case view should take the bar's
        /// selection. Cases not tracked by this bar are ignored.
        /// </summary>
        private void managerInteractionContainer_CaseViewCreated(object sender, CaseViewEventArgs e)
        {
            if (!dockBarCaseViewByCaseId.ContainsKey(e.CaseId))
            {
                return;
            }
            IInteractionBarCaseView dockBarCaseView = dockBarCaseViewByCaseId[e.CaseId];
            if (dockBarCaseView != null)
            {
                IDictionary<string, object> caseContext = managerInteractionContainer.GetCaseContext(e.CaseId);
                // A "Minimized" key in the case context, whatever its value, leaves the selection
                // where it is.
                if (caseContext != null && caseContext.ContainsKey("Minimized"))
                {
                    // if the case is initially set to minimized...do not bring focus to this item in the interaction bar.
                    return;
                }

                // With exactly one item and nothing selected, that item is selected before the
                // focus rule below is applied.
                if(listBoxCaseView.Items.Count == 1 && listBoxCaseView.SelectedIndex == -1)
                {
                    listBoxCaseView.SelectedIndex  = 0;
                }

                // The entry takes selection when the case has no main interaction, when the main
                // interaction has not yet been presented, or when the interaction's options enable
                // auto focus for its media type; setting SelectedItem leads on to
                // listBoxCaseView_SelectionChanged.
                IInteraction mainInteraction = dockBarCaseView.Model.Case.MainInteraction;
                if (mainInteraction != null)
                {
                    if (mainInteraction.HasBeenPresentedIn)
                    {
                        string media = "";
                        media = HelperOptionMediaName.GetMediaType(mainInteraction);
                        // Options are built from the interaction's contextual configuration, so
                        // auto focus can differ per interaction rather than following
                        // CoreOptions.Default.
                        CoreOptions opt = CoreOptions.CreateNewInstance(mainInteraction.ContextualConfigManager);

                        if (opt.InteractionAutoFocusModes(media) || listBoxCaseView.Items.Count < 1)
                        {
                            listBoxCaseView.SelectedItem = dockBarCaseView;
                        }
                    }
                    else
                    {
                        listBoxCaseView.SelectedItem = dockBarCaseView;
                    }
                }
                else
                {
                    listBoxCaseView.SelectedItem = dockBarCaseView;
                }
            }
        }

        /// <summary>
        /// Collection-driven mode only. A call from another thread is re-run synchronously on the
        /// UI dispatcher at Send priority and this call returns, so the timer below is created on
        /// the UI thread.
        /// </summary>
        private void InteractionBarView_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            //if we're on a background thread, marshal the execution
            //onto the UI thread and return.
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new NotifyCollectionChangedEventHandler(InteractionBarView_CollectionChanged), sender, e);
                return;
            }

            //set up a timer to prevent the actual execution of
            //the collection changed events from occuring until
            //the ui has fully synchronized.
            DispatcherTimer timer = new DispatcherTimer(TimeSpan.FromMilliseconds(100), DispatcherPriority.Normal, dispatcherTimer_Tick, this.Dispatcher);
            // The change arguments ride on the timer's Tag; each notification gets its own timer,
            // which the tick stops so it fires once, 100 ms after the change.
            timer.Tag = e;
            timer.Start();
        }

        /// <summary>
        /// One-shot tick: stops the timer first so it does not fire again, then replays the stored
        /// change.
        /// </summary>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            var timer = sender as DispatcherTimer;
            if (timer != null)
            {
                timer.Stop();
                var args = timer.Tag as NotifyCollectionChangedEventArgs;
                if (args != null)
                {
                    AddNewCase(args);
                }
            }
        }

        /// <summary>
        /// Add and Remove replay the item lists; Reset carries no items, so every tracked case is
        /// removed through a copy of the values. Move and Replace change nothing here, and in every
        /// case UpdateCaseStuff reflags the first and last entries.
        /// </summary>
        private void AddNewCase(NotifyCollectionChangedEventArgs e)
        {
            //determine what kind of change has caused the event.
            //dispatch the new/removed/reset items depending on
            //the change that occured.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (ICase obj in e.NewItems)
                    {
                        AddCase(obj);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (ICase oldObject in e.OldItems)
                    {
                        RemoveCase(oldObject.CaseId);
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    foreach (var @case in new List<ICase>(caseByCaseId.Values))
                    {
                        RemoveCase(@case.CaseId);
                    }
                    break;
            }
            UpdateCaseStuff();
        }

        /// <summary>
        /// Quick-access mode. Setting the brand-new flag before removal means that a selection
        /// RemoveCase moves to another entry opens that entry's case view only if its media is an
        /// auto-open mode; otherwise the case views are hidden, unless a select-not-open click is
        /// pending.
        /// </summary>
        private void interactionManager_CaseClosed(object sender, EventArgs<ICase> e)
        {
            var @case = e.Value;
            if (@case != null)
            {
                isBrandNewInteraction = true;
                RemoveCase(@case.CaseId);
                UpdateCaseStuff();
            }
        }

        /// <summary>
        /// Quick-access mode. The flag is false when the main interaction's media is an auto-open
        /// mode, so the next applied selection opens the case view directly; otherwise it is true,
        /// so that selection checks the auto-open modes again for the selected entry. AddCase does
        /// not select in this mode.
        /// </summary>
        private void interactionManager_CaseCreated(object sender, EventArgs<ICase> e)
        {
            ICase @case = e.Value;
            if ((@case != null))
            {
                string media = "";
                media = HelperOptionMediaName.GetMediaType(@case.MainInteraction);

                if (CoreOptions.Default.InteractionBarQuickAccessAutoOpenModes(media))
                {
                    isBrandNewInteraction = false;
                }
                else
                {
                    isBrandNewInteraction = true;
                }

                AddCase(@case);
                UpdateCaseStuff();
            }
        }

        /// <summary>
        /// The work is queued at ContextIdle, below layout and render priorities, so ScrollIntoView
        /// and the visibility checks see the new layout; flags such as isBrandNewInteraction are
        /// read when the queued action runs, not when the selection changed.
        /// </summary>
        private void listBoxCaseView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("SelectionChanged Set to ContextIdle");
            }

            if (traceHelper.IsDebugEnabled)
            {
                traceHelper.DebugFormat("[listBoxCaseView] SelectionChanged");
            }

            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate()
            {

                if (traceHelper.IsDebugEnabled)
                {
                    traceHelper.DebugFormat("[listBoxCaseView] Apply SelectionChanged");
                }
                // Any exception inside the queued work is logged and swallowed so it does not
                // reach the dispatcher.
                try
                {
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("SelectionChanged ContextIdlde Start Begin");
                    }

                    if (e.AddedItems != null)
                    {
                        // The previously selected entry stops reporting size changes; only the
                        // selected entry is watched.
                        if (e.RemovedItems.Count > 0)
                        {
                            if (e.RemovedItems[0] is IInteractionBarCaseView)
                            {
                                var caseView = e.RemovedItems[0] as IInteractionBarCaseView;
                                if (caseView != null)
                                {
                                    if (log.IsDebugEnabled)
                                    {
                                        log.DebugFormat("SelectionChanged Unselect {0}", caseView.CaseId);
                                    }
                                    var element = caseView as FrameworkElement;
                                    if (element != null)
                                    {
                                        element.SizeChanged  -= frameworkElement_SizeChanged;
                                    }
                                }
                            }
                        }
                        if (e.AddedItems.Count > 0)
                        {
                            // Remembered for RemoveCase, which uses it to pick a replacement
                            // selection.
                            lastSelectedIndex = listBoxCaseView.SelectedIndex;
                            if (e.AddedItems[0] is IInteractionBarCaseView)
                            {
                                var caseView = e.AddedItems[0] as IInteractionBarCaseView;
                                if (caseView != null)
                                {
                                    if (log.IsDebugEnabled)
                                    {
                                        log.DebugFormat("SelectionChanged Select {0}", caseView.CaseId);
                                    }
                                    if (log.IsDebugEnabled)
                                    {
                                        log.DebugFormat("[InFocus]InteractionBar GotFocus CaseId: '{0}' ", caseView.CaseId);
                                    }
                                    // Other modules learn about the focused case before the case
                                    // view is opened or hidden.
                                    eventAggregator.GetEvent<GotFocusCaseEvent>().Publish(new FocusCaseEvent()
                                    {
                                        Case = caseView.Model.Case                                       
                                    }
                                    );

                                    string media = "";
                                    if (caseView.Model != null && caseView.Model.Case != null)
                                    {
                                        media = HelperOptionMediaName.GetMediaType(caseView.Model.Case.MainInteraction);
                                    }

                                    // The new entry is marked selected before the old entry's flag
                                    // is cleared further down.
                                    caseView.CaseViewStatus.IsSelected = true;

                                    listBoxCaseView.ScrollIntoView(caseView);
                                    listBoxCaseView.ScrollIntoView(caseView);

                                    var element = caseView as FrameworkElement;
                                    if (element != null)
                                    {
                                        // A size change of the selected entry can push entries out
                                        // of view, so it reruns the button check.
                                        element.SizeChanged += frameworkElement_SizeChanged;
                                    }
                                    CheckVisbilityButtonSelectCase();

                                    // Decides what the container shows: a pending select-not-open
                                    // click is consumed and hides all case views; otherwise a case
                                    // that is not brand new is opened; a brand-new case is opened
                                    // only when its media is an auto-open mode, else the case
                                    // views are hidden. Every path leaves isBrandNewInteraction
                                    // false.
                                    if (InteractionBarInteractionView.isSelectNotOpenClicked)
                                    {
                                        InteractionBarInteractionView.isSelectNotOpenClicked = false;
                                        if (log.IsDebugEnabled)
                                        {
                                            log.Debug("HideCaseViews[0]");
                                        }
                                        managerInteractionContainer.HideCaseViews();
                                        isBrandNewInteraction = false;
                                    }
                                    else if (!isBrandNewInteraction) 
                                    {    
                                        if (log.IsDebugEnabled)
                                        {
                                            log.DebugFormat("SelectCaseView[0] {0}/{1}", caseView.Model.Case.CaseId, caseView.Model.Case.AutomationId);
                                        }
                                        managerInteractionContainer.SelectCaseView(caseView.Model.Case.CaseId, caseView, 100);
                                    }
                                    else if (CoreOptions.Default.InteractionBarQuickAccessAutoOpenModes(media))
                                    {       
                                        if (log.IsDebugEnabled)
                                        {
                                            log.DebugFormat("SelectCaseView[1] {0}/{1}", caseView.Model.Case.CaseId, caseView.Model.Case.AutomationId);
                                        }
                                        managerInteractionContainer.SelectCaseView(caseView.Model.Case.CaseId, caseView, 100);
                                        isBrandNewInteraction = false;
                                    }
                                    else
                                    {
                                        if (log.IsDebugEnabled)
                                        {
                                            log.Debug("HideCaseViews[1]");
                                        }
                                        managerInteractionContainer.HideCaseViews();
                                        isBrandNewInteraction = false;
                                    }
                                }
                            }
                        }
                        // The old entry's IsSelected is cleared last, after the new entry has been
                        // marked and opened or hidden.
                        if (e.RemovedItems.Count > 0)
                        {
                            if (e.RemovedItems[0] is IInteractionBarCaseView)
                            {
                                var caseView = e.RemovedItems[0] as IInteractionBarCaseView;
                                if (caseView != null)
                                {
                                    caseView.CaseViewStatus.IsSelected = false;
                                }
                            }
                        }
                    }

                    if (log.IsDebugEnabled)
                    {
                        log.Debug("SelectionChanged ContextIdlde Start End");
                    }
                }
                catch (Exception ex)
                {
                    log.Error("SelectionChanged exception:", ex);
                }
            }));
        }

        /// <summary>
        /// Hooked only to the currently selected entry, by the selection handler.
        /// </summary>
        private void frameworkElement_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            CheckVisbilityButtonSelectCase();
        }




        /// <summary>
        /// Shows the select-case button when at least one entry is not wholly inside the list box,
        /// and tags it "hidden" when at least one visible entry lies wholly outside. Example with a
        /// 300-wide list box: an entry spanning 250 to 350 is clipped, so the button shows but the
        /// tag stays empty; one spanning 320 to 420 shares no area, so the tag becomes "hidden",
        /// which flashTimer_Tick checks.
        /// </summary>
        private void CheckVisbilityButtonSelectCase()
        {
            bool itemIsHidden = false;
            bool someItemIsHidden = false;
            bool selectedItemIsHidden = false;

            ReadOnlyCollection<object> itemsgen = listBoxCaseView.ItemContainerGenerator.Items;
            // Items here are the bar views themselves, cast to FrameworkElement. An entry fully
            // outside also fails IsUserVisible, so itemIsHidden is already true when the loop
            // breaks; an invisible entry sets itemIsHidden too.
            foreach (FrameworkElement item in itemsgen)
            {
                if (!IsUserVisible(item, listBoxCaseView))
                {
                    itemIsHidden = true;
                }
                if (IsUserHidden(item, listBoxCaseView))
                {
                    someItemIsHidden = true;
                    break;
                }
            }

            if (listBoxCaseView.SelectedItem != null && !IsUserVisible(listBoxCaseView.SelectedItem as FrameworkElement, listBoxCaseView))
            {
                selectedItemIsHidden = true;
            }

            if (someItemIsHidden)
            {
                ButtonSelectCase.Tag = "hidden";
            }
            else
            {
                ButtonSelectCase.Tag = "";
            }

            if (itemIsHidden)
            {
                if (selectedItemIsHidden)
                {
                    ButtonSelectCaseImage.MagicMode = MagicMode.FromUserBottom;
                }
                else
                {
                    ButtonSelectCaseImage.MagicMode = MagicMode.FromUserBottom;
                }
                // Hidden, not Collapsed, so the button keeps its layout space.
                ButtonSelectCase.Visibility = Visibility.Visible;
            }
            else
            {
                ButtonSelectCase.Visibility = Visibility.Hidden;
            }
        }

        #region flash

        /// <summary>
        /// Bar views currently asking to flash or to alarm; the tick is registered while either
        /// list is non-empty and unregistered when both become empty.
        /// </summary>
        private readonly ArrayList currentFlashCaseViews;
        private readonly ArrayList currentAlarmCaseViews;

        // called from interaction control to notify host that flashing should
        // be turn on.
        void dockBarCaseView_FlashStarted(object sender, EventArgs e)
        {
            // Duplicate starts from the same view are ignored; the tick is registered only on the
            // change from no flashing or alarming views to one, before the sender is added.
            lock (currentFlashCaseViews.SyncRoot)
            {
                if (!currentFlashCaseViews.Contains(sender))
                {
                    lock (currentAlarmCaseViews.SyncRoot)
                    {
                        if (currentFlashCaseViews.Count == 0
                            && currentAlarmCaseViews.Count == 0)
                        {
                            container.Resolve<ISecondTimer>().Register(flashTimer_Tick);
                        }
                    }
                    currentFlashCaseViews.Add(sender);
                }
            }
        }

        // called from interaction control to notify host that flashing
        // shoud be turn off.
        void dockBarCaseView_FlashStopped(object sender, EventArgs e)
        {
            // Stops from views not in the list are ignored. When both lists end up empty, the tick
            // is unregistered, the button's image is shown and its flash state cleared, since the
            // tick may have left it toggled on.
            lock (currentFlashCaseViews.SyncRoot)
            {
                if (currentFlashCaseViews.Contains(sender))
                {
                    currentFlashCaseViews.Remove(sender);

                    lock (currentAlarmCaseViews.SyncRoot)
                    {
                        if (currentFlashCaseViews.Count == 0
                            && currentAlarmCaseViews.Count == 0)
                        {
                            container.Resolve<ISecondTimer>().Unregister(flashTimer_Tick);

                            ButtonSelectCaseImage.Visibility = Visibility.Visible;
                            ButtonSelectCase.IsFlashed = false;
                        }
                    }
                }
            }
        }


        // called from interaction control to notify host that alarming should
        // be turn on.
        void dockBarCaseView_AlarmStarted(object sender, EventArgs e)
        {
            // Same rule as for flashing with the two lists swapped; both kinds share one
            // registered tick.
            lock (currentAlarmCaseViews.SyncRoot)
            {
                if (!currentAlarmCaseViews.Contains(sender))
                {
                    lock (currentFlashCaseViews.SyncRoot)
                    {
                        if (currentAlarmCaseViews.Count == 0
                            && currentFlashCaseViews.Count == 0)
                        {
                            container.Resolve<ISecondTimer>().Register(flashTimer_Tick);
                        }
                    }
                    currentAlarmCaseViews.Add(sender);
                }
            }
        }

        // called from interaction control to notify host that alarming
        // shoud be turn off.
        void dockBarCaseView_AlarmStopped(object sender, EventArgs e)
        {
            // Mirror of dockBarCaseView_FlashStopped; the tick stays registered while any view
            // still flashes.
            lock (currentAlarmCaseViews.SyncRoot)
            {
                if (currentAlarmCaseViews.Contains(sender))
                {
                    currentAlarmCaseViews.Remove(sender);

                    lock (currentFlashCaseViews.SyncRoot)
                    {
                        if (currentAlarmCaseViews.Count == 0
                            && currentFlashCaseViews.Count == 0)
                        {
                            container.Resolve<ISecondTimer>().Unregister(flashTimer_Tick);

                            ButtonSelectCaseImage.Visibility = Visibility.Visible;
                            ButtonSelectCase.IsFlashed = false;
                        }
                    }
                }
            }
        }


        // event handle on timer tick.  Allow
        // for view flash.
        void flashTimer_Tick(object stateOject)
        {

            // Blinks only while the button is tagged "hidden". The first flashing view, then
            // alarming view, found wholly outside the list box toggles IsFlashed once and ends the
            // tick, so the button alternates on successive ticks. With no such view the button is
            // left unflashed; a flashing view that is only partly clipped does not make it blink.
            if ("hidden" == ButtonSelectCase.Tag as string)
            {
                ReadOnlyCollection<object> itemsgen = listBoxCaseView.ItemContainerGenerator.Items;

                lock (currentFlashCaseViews.SyncRoot)
                {
                    foreach (FrameworkElement item in currentFlashCaseViews)
                    {
                        if (IsUserHidden(item, listBoxCaseView))
                        {
                            ButtonSelectCase.IsFlashed = !ButtonSelectCase.IsFlashed;
                            return;
                        }
                    }
                }
                lock (currentAlarmCaseViews.SyncRoot)
                {
                    foreach (FrameworkElement item in currentAlarmCaseViews)
                    {
                        if (IsUserHidden(item, listBoxCaseView))
                        {
                            ButtonSelectCase.IsFlashed = !ButtonSelectCase.IsFlashed;
                            return;
                        }
                    }
                }
            }
            ButtonSelectCase.IsFlashed = false;
        }


        /// <summary>
        /// One-shot helper: stops its timer and runs the Action stored in Tag.
        /// </summary>
        private void Show_Tick(object sender, EventArgs e)
        {
            var timer = sender as DispatcherTimer;
            if (timer != null)
            {
                timer.Stop();
                var action = timer.Tag as Action;
                if (action != null)
                {
                    action();
                }
            }
        }

        /// <summary>
        /// Same one-shot pattern; MenuItem_Click schedules its deferred check through this tick.
        /// </summary>
        private void EvalutateButtonShowCase_Tick(object sender, EventArgs e)
        {
            var timer = sender as DispatcherTimer;
            if (timer != null)
            {
                timer.Stop();
                var action = timer.Tag as Action;
                if (action != null)
                {
                    action();
                }
            }
        }

        /// <summary>
        /// True only when the element is visible and its whole bounding box, mapped into the
        /// container's coordinates, lies inside the container's area. TransformToAncestor requires
        /// the element to be a visual descendant of the container.
        /// </summary>
        private bool IsUserVisible(FrameworkElement element, FrameworkElement theContainer)
        {
            if (!element.IsVisible)
                return false;

            Rect bounds = element.TransformToAncestor(theContainer).TransformBounds(new Rect(0.0, 0.0, element.ActualWidth, element.ActualHeight));
            Rect rect = new Rect(0.0, 0.0, theContainer.ActualWidth, theContainer.ActualHeight);
            return rect.Contains(bounds);
        }

        /// <summary>
        /// Like IsUserVisible, but an entry whose left edge is past 0 still counts as visible when
        /// its right edge overshoots the container's width by less than 12. Example: width 300,
        /// left 250, entry width 60 gives 300 - 250 - 60 = -10, above -12, so true.
        /// </summary>
        private bool IsUserVisibleThreshold(FrameworkElement element, FrameworkElement container)
        {
            if (!element.IsVisible)
                return false;

            Rect bounds = element.TransformToAncestor(container).TransformBounds(new Rect(0.0, 0.0, element.ActualWidth, element.ActualHeight));
            Rect rect = new Rect(0.0, 0.0, container.ActualWidth, container.ActualHeight);
            var result = rect.Contains(bounds);

            if (!result)
            {
                if(bounds.BottomLeft.X > 0)
                {
                    if(container.ActualWidth - bounds.BottomLeft.X - bounds.Width > -12)
                    {
                        result = true;
                    }
                }
                else
                {
                    if(-bounds.BottomLeft.X < -12)
                    {
                        if(container.ActualWidth + bounds.BottomLeft.X - bounds.Width > -12)
                        {
                            result = true;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// True only when the element is visible and its bounding box shares no area with the
        /// container. An invisible element counts neither as visible nor as hidden, and a partly
        /// clipped one is neither fully visible nor hidden.
        /// </summary>
        private bool IsUserHidden(FrameworkElement element, FrameworkElement theContainer)
        {
            if (!element.IsVisible)
                return false;

            Rect bounds = element.TransformToAncestor(theContainer).TransformBounds(new Rect(0.0, 0.0, element.ActualWidth, element.ActualHeight));
            Rect rect = new Rect(0.0, 0.0, theContainer.ActualWidth, theContainer.ActualHeight);
            var result = rect.IntersectsWith(bounds);
            return !result;
        }
        #endregion


        /// <summary>
        /// Handles only SelectCaseView. When the bar view for the case is among the region's active
        /// views, the request goes straight to the container and the break leaves the switch;
        /// otherwise the view is activated in the region, provided this bar tracks the case.
        /// Missing parameters or an empty case id do nothing.
        /// </summary>
        private void managerInteractionContainer_PublishActionEvent(object sender, EventArgs<ManagementAction> e)
        {
            switch (e.Value.Action)
            {
                case ManagementActionType.SelectCaseView:
                    if (e.Value.Parameters != null)
                    {
                        var caseId = e.Value.Parameters.TryGetValue("CaseId") as string;
                        if (!String.IsNullOrEmpty(caseId))
                        {
                            var col = this.viewManager.GetActiveViewsInRegion(this, "InteractionBarCasesRegion");
                            if (col != null)
                            {
                                var dockBarCaseView = this.dockBarCaseViewByCaseId.TryGetValue(caseId);
                                if (dockBarCaseView != null && col.Contains(dockBarCaseView))
                                {
                                    managerInteractionContainer.SelectCaseView(caseId, dockBarCaseView);
                                    break;
                                }
                            }

                            if (dockBarCaseViewByCaseId.ContainsKey(caseId))
                            {
                                this.viewManager.ActivateViewInRegion(this, "InteractionBarCasesRegion", caseId);
                            }
                        }
                    }
                    break;
            }
        }

        #endregion

        #region Private members

        private readonly IUnityContainer container;
        private readonly ILogger log;
        private readonly IInteractionManager interactionManager;
        private readonly IViewManager viewManager;
        private readonly IManagerInteractionContainer managerInteractionContainer;
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// AddCase fills both maps for an id and RemoveCase clears both, so they hold the same
        /// keys.
        /// </summary>
        private Dictionary<string, ICase> caseByCaseId = new Dictionary<string, ICase>();
        private Dictionary<string, IInteractionBarCaseView> dockBarCaseViewByCaseId = new Dictionary<string, IInteractionBarCaseView>();

        /// <summary>
        /// Set once in Create; chooses the subscription mode and whether AddCase moves selection.
        /// </summary>
        private bool interactionBarEnableQuickAccess;
        /// <summary>
        /// True means the next applied selection opens the case view only for an auto-open media
        /// type; false means it opens the case view. CaseCreated and CaseClosed set it, and every
        /// path of the selection handler resets it to false.
        /// </summary>
        private bool isBrandNewInteraction;
        /// <summary>
        /// Starts at 0; set from SelectedIndex on each applied selection and by RemoveCase after a
        /// removal.
        /// </summary>
        private int lastSelectedIndex;

        private ITrackHelper traceHelper ;


        #endregion

        /// <summary>
        /// Resizing the list box can hide or reveal entries, so the button check reruns.
        /// </summary>
        private void listBoxCaseView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (traceHelper.IsDebugEnabled)
            {
                traceHelper.DebugFormat("[listBoxCaseView] SizeChanged PreviousSize:{0} NewSize:{1}", e.PreviousSize, e.NewSize);
            }
            CheckVisbilityButtonSelectCase();
        }


        /// <summary>
        /// Rebuilds the menu on each opening: old items lose their click handler and references,
        /// then one checkable item per bar entry is added in list order, with the current selection
        /// checked. Each item carries the bar view as CommandParameter and DataContext and the case
        /// id in Tag, which MenuItem_Click reads.
        /// </summary>
        private void contextMenu_Opened(object sender, RoutedEventArgs e)
        {
            var contextMenu = sender as ContextMenu;
            if (contextMenu != null)
            {
                foreach (MenuItem item in contextMenu.Items)
                {
                    item.DataContext = null;
                    item.CommandParameter = null;
                    item.Click -= MenuItem_Click;
                }
                contextMenu.Items.Clear();
                ReadOnlyCollection<object> itemsgen = listBoxCaseView.ItemContainerGenerator.Items;
                {
                    MenuItem itm = null;
                    foreach (IInteractionBarCaseView item in itemsgen)
                    {
                        itm = new MenuItem();
                        itm.SetResourceReference(FrameworkElement.StyleProperty, "BlinkingMenuItem");
                        // Underscores are doubled because a single underscore in a WPF header
                        // marks an access key; "A_B" becomes "A__B" and displays as "A_B".
                        itm.Header = item.Model.Case.FormattedObject.FormattedString.Replace("_","__");
                        itm.CommandParameter = item;
                        itm.DataContext = item;
                        itm.Tag = item.Model.Case.CaseId;
                        itm.Click += MenuItem_Click;
                        itm.IsCheckable = true;



                        if (item == listBoxCaseView.SelectedItem)
                        {
                            itm.IsChecked = true;
                        }
                        contextMenu.Items.Add(itm);
                    }
                }
            }
        }



        /// <summary>
        /// Choosing an unselected entry just selects it and leaves the rest to the selection
        /// handler. Choosing the selected entry raises no selection change, so it is scrolled into
        /// view and, after a 150 ms one-shot timer, the button is rechecked and the case view
        /// opened if the container is not already displaying it.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            Action action;

            var menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                if (listBoxCaseView.SelectedItem != menuItem.CommandParameter)
                {
                    listBoxCaseView.SelectedItem = menuItem.CommandParameter;
                }
                else
                {
                    listBoxCaseView.ScrollIntoView(menuItem.CommandParameter);

                    action = () =>
                    {

                        CheckVisbilityButtonSelectCase();

                        var caseViewId = menuItem.Tag as string;

                        if (!string.IsNullOrEmpty(caseViewId) && !managerInteractionContainer.IsDisplayed(caseViewId))
                        {
                            managerInteractionContainer.SelectCaseView(caseViewId, menuItem.CommandParameter as IView);
                        }
                    };

                    new DispatcherTimer(TimeSpan.FromMilliseconds(150), DispatcherPriority.Normal, EvalutateButtonShowCase_Tick, this.Dispatcher) { Tag = action }.Start();
                }
            }
        }

        /// <summary>
        /// Quick-access mode only; handles the "SelectCaseView" action for tracked cases and
        /// ignores other actions and unknown ids.
        /// </summary>
        private void InteractionBarViewEventHandler(object o)
        {
            var interactionBarEvent = o as InteractionBarEvent;
            if (interactionBarEvent != null)
            {
                switch (interactionBarEvent.Action)
                {
                    case "SelectCaseView":
                        var caseId = interactionBarEvent.CaseId;
                        if (!String.IsNullOrEmpty(caseId))
                        {     
                            var dockBarCaseView = dockBarCaseViewByCaseId.TryGetValue(caseId);
                            if (dockBarCaseView != null)
                            {       
                                // From the "Toaster" source the same focus rule as in
                                // managerInteractionContainer_CaseViewCreated applies: an already
                                // presented interaction takes selection only if auto focus is on
                                // for its media.
                                if (interactionBarEvent.Source == "Toaster")
                                {
                                    var mainInteraction = dockBarCaseView.Model.Case.MainInteraction;
                                    if (mainInteraction != null)
                                    {
                                        if (mainInteraction.HasBeenPresentedIn)
                                        {
                                            string media = "";
                                            media = HelperOptionMediaName.GetMediaType(mainInteraction);
                                            CoreOptions opt = CoreOptions.CreateNewInstance(mainInteraction.ContextualConfigManager);

                                            if (opt.InteractionAutoFocusModes(media) || listBoxCaseView.Items.Count < 1)
                                            {
                                                listBoxCaseView.SelectedItem = dockBarCaseView;
                                            }
                                        }
                                        else
                                        {
                                            listBoxCaseView.SelectedItem = dockBarCaseView;
                                        }
                                    }
                                    else
                                    {
                                        listBoxCaseView.SelectedItem = dockBarCaseView;
                                    }
                                }
                                else
                                {
                                    // Other sources always get the case: a different entry is
                                    // selected and the selection handler opens it, while the
                                    // already selected entry raises no selection change, so the
                                    // container is asked directly.
                                    if (listBoxCaseView.SelectedItem != dockBarCaseView)
                                    {
                                        listBoxCaseView.SelectedItem = dockBarCaseView;
                                    }
                                    else
                                    {
                                        managerInteractionContainer.SelectCaseView(caseId, dockBarCaseView);
                                    }
                                }
                            }
                        }
                        break;
                }
            }
        }

    }
}
