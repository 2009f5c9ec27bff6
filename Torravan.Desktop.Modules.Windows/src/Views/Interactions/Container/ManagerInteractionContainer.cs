/*
 * Decides where each case view is shown. A case is either pinned in the main toolbar controller or
 * floating in the popup controller. Each case has an ICaseViewStatus, and a shared last-used
 * display mode is the fallback when a case has no mode of its own. Requests such as
 * SelectCaseView, ShowCaseView and SwitchMode read and update that state, call show or hide on the
 * two controllers, and send side effects to other components as ManagementAction objects through
 * PublishActionEvent. Created and closed notifications from both controllers are relayed through
 * this class's own events, after it completes a pending selection and attaches or detaches the
 * case's alert collection. Inactivity hides every view, and toolbar GenericViewEvents dim or undim
 * the main toolbar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;

using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;

using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Toolbar;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Core.InactivityTimeout;
using Torravan.Desktop.Modules.Core.Model.Alerts;
using Torravan.Desktop.Modules.Core;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.Container
{
    /// <summary>
    /// Represents a ManagerInteractionContainer class (IManagerInteractionContainer implementation)
    /// </summary>
    internal class ManagerInteractionContainer : IManagerInteractionContainer, INotifyPropertyChanged
    {
        #region variables

        /// <summary>
        /// Kept so that each method can resolve the toolbar and popup controllers, the application
        /// core and the event aggregator at the moment it needs them.
        /// </summary>
        private readonly IUnityContainer container;
        private readonly ILogger log;
        private readonly IViewManager viewManager;
        private readonly IAlertManager alertManager;
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Fallback mode for a selection whose case status still says Unknow. The selection then
        /// writes this value back into that status. It starts as Pinned, and the constructor resets
        /// it to Unknow when quick access is disabled.
        /// </summary>
        private DisplayMode lastDisplayMode = DisplayMode.Pinned;
        /// <summary>
        /// A selection that arrived before the target controller held the case. The CaseViewCreated
        /// handler replays it when a view with the same case id is created.
        /// </summary>
        private WaitingSelection waitingSelection;
        /// <summary>
        /// Alert collections attached per case id for CollectionChanged. This is a plain
        /// Dictionary, so every access is wrapped in a lock on its ICollection.SyncRoot.
        /// </summary>
        private IDictionary<string, ObservableCollection<Alert>> alertSections;
        /// <summary>
        /// Filled by Register and emptied by Unregister. Every mode decision in this class starts
        /// from the status stored here.
        /// </summary>
        private IDictionary<string, ICaseViewStatus> displayModeByCase;
        /// <summary>
        /// Context dictionaries per case id. SetCaseContext stores them first-write-wins, and they
        /// are removed when the case view closes.
        /// </summary>
        private IDictionary<string, IDictionary<string, object>> caseContext;
        private bool canUseFloatingMode = true;
        private bool isItPossibleToUseFloatingMode = false;

        #endregion



        #region Constructor

        /// <summary>
        /// Create a ManagerInteractionContainer object instance.
        /// </summary>
        /// <param name="container">Container services.</param>
        /// <param name="log">Log service.</param>
        /// <param name="viewManager">ViewManager service.</param>
        /// <param name="eventAggregator">EventAggregator service.</param>
        public ManagerInteractionContainer(IUnityContainer container,
                                              ILogger log,
                                              IViewManager viewManager,
                                              IAlertManager alertManager,
                                              IEventAggregator eventAggregator)
        {
            this.container = container;
            this.viewManager = viewManager;
            this.eventAggregator = eventAggregator;
            this.log = log.CreateChildLogger("ManagerInteractionContainer");
            this.log.Debug("ManagerInteractionContainer()");
            this.alertManager = alertManager;
            // Both maps are concurrent dictionaries behind IDictionary, so Remove and the indexer
            // go through the interface.
            displayModeByCase = new ConcurrentDictionary<string, ICaseViewStatus>();
            caseContext = new ConcurrentDictionary<string, IDictionary<string, object>>();
            alertSections = new Dictionary<string, ObservableCollection<Alert>>();
            // With quick access disabled, a registered case whose status is Unknow stays Unknow on
            // selection. Because SelectCaseView treats every non-Pinned mode as floating, that
            // case goes to the popup branch.
            if( !CoreOptions.Default.InteractionBarEnableQuickAccess )
            {
                lastDisplayMode = DisplayMode.Unknow;
            }
            // All three handlers run on the UI thread. The third argument keeps a strong reference
            // to the subscriber, so these subscriptions do not lapse while the instance is alive.
            eventAggregator.GetEvent<InactivityDetectedEvent>().Subscribe(InactivityDetectedHandler, ThreadOption.UIThread, true);
            eventAggregator.GetEvent<ReauthenticationDetectedEvent>().Subscribe(ReauthenticationHandler, ThreadOption.UIThread, true);
            eventAggregator.GetEvent<GenericViewEvent>().Subscribe(ActionEventHandler, ThreadOption.UIThread, true);
            // The toolbar and popup controllers feed the same two handlers. Those handlers
            // therefore work only from the case id in the arguments, whichever controller raised
            // the event.
            container.Resolve<IMainToolbarInteractionsController>().CaseViewCreated += ManagerInteractionContainer_CaseViewCreated;
            container.Resolve<IMainToolbarInteractionsController>().CaseViewClosed += ManagerInteractionContainer_CaseViewClosed;
            container.Resolve<IPopupInteractionsController>().CaseViewCreated += ManagerInteractionContainer_CaseViewCreated;
            container.Resolve<IPopupInteractionsController>().CaseViewClosed += ManagerInteractionContainer_CaseViewClosed;
            waitingSelection = null;
        }

        #endregion

        #region properties

        /// <summary>
        /// PropertyChanged is raised only on an actual change. Repeating the current value is
        /// silent.
        /// </summary>
        public bool CanUseFloatingMode
        {
            get { return canUseFloatingMode; }
            set
            {
                if (canUseFloatingMode != value)
                {
                    canUseFloatingMode = value;
                    this.OnPropertyChanged("CanUseFloatingMode");
                }
            }
        }

        /// <summary>
        /// Reads true only when both flags are true. For example, setting this to true while
        /// CanUseFloatingMode is false still reads false. Section_CollectionChanged uses this value
        /// to choose which controller it checks for an active view.
        /// </summary>
        public bool IsItPossibleToUseFloatingMode
        {
            get { return isItPossibleToUseFloatingMode && CanUseFloatingMode; }
            set
            {
                if (isItPossibleToUseFloatingMode != value)
                {
                    isItPossibleToUseFloatingMode = value;
                    this.OnPropertyChanged("IsItPossibleToUseFloatingMode");
                }
            }
        }
        #endregion


        #region Public Methods

        /// <summary>
        /// The user selects a case
        /// </summary>
        /// <param name="caseId">Identifier of the case</param>
        public void SelectCaseView(string caseId, IView controller)
        {
            // A delay of 0 means a floating case is selected immediately, with no timer.
            SelectCaseView(caseId, controller, 0);
        }
        /// <summary>
        /// The mode is chosen in three ways. A registered case with an Unknow mode inherits
        /// lastDisplayMode and stores it. A registered case with a set mode becomes the new
        /// lastDisplayMode. An unregistered case goes pinned without touching lastDisplayMode. If
        /// the controller for that mode does not hold the case yet, the request is parked in
        /// waitingSelection.
        /// </summary>
        public void SelectCaseView(string caseId, IView controller, int delayPopup)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("SelectCaseView {0}", caseId);
            }
            // Captured before any update, so that the pinned branch can tell whether popups were
            // on screen before this selection.
            DisplayMode oldDisplayMode = lastDisplayMode;
            DisplayMode newDisplayMode = DisplayMode.Unknow;
            if (displayModeByCase.ContainsKey(caseId))
            {
                if (displayModeByCase[caseId].DisplayMode == DisplayMode.Unknow)
                {
                    newDisplayMode = lastDisplayMode;
                    displayModeByCase[caseId].DisplayMode = newDisplayMode;
                }
                else
                {
                    newDisplayMode = displayModeByCase[caseId].DisplayMode;
                    lastDisplayMode = newDisplayMode;
                }
            }
            else
            {
                // Unregistered cases are always treated as pinned.
                newDisplayMode = DisplayMode.Pinned;
            }
            if (newDisplayMode == DisplayMode.Pinned)
            {
                if (container.Resolve<IMainToolbarInteractionsController>().IsExist(caseId))
                {
                    // ReduceTeamCom is published before the toolbar shows the case, both here and
                    // in the floating branch.
                    OnPublishAction(new ManagementAction { Action = ManagementActionType.ReduceTeamCom });
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("MainToolbarInteractionsController:ShowCaseView {0}", caseId);
                    }
                    container.Resolve<IMainToolbarInteractionsController>().ShowCaseView(caseId);
                    // Popups are hidden only when the previous selection was floating. For
                    // example, with last mode Floating and this case Pinned, the toolbar shows the
                    // case and all popups close. With last mode Pinned, popups are left alone.
                    if (oldDisplayMode == DisplayMode.Floating)
                    {
                        container.Resolve<IPopupInteractionsController>().HideCaseViews();
                    }
                    // Cleared because the request was served. Any older parked selection for
                    // another case is dropped too.
                    waitingSelection = null;
                }
                else
                {
                    // Parked until the toolbar controller raises CaseViewCreated for this id. Only
                    // the most recent parked request survives.
                    waitingSelection = new WaitingSelection { CaseId = caseId, Controller = controller };
                }
            }
            else
            {
                if (container.Resolve<IPopupInteractionsController>().IsExist(caseId))
                {
                    OnPublishAction(new ManagementAction { Action = ManagementActionType.ReduceTeamCom });
                    waitingSelection = null;
                    // Selecting the popup and hiding the same case in the toolbar run together, so
                    // the case never stays visible in both places.
                    Action action = delegate
                    {
                        if (log.IsDebugEnabled)
                        {
                            log.DebugFormat("PopupInteractionsController:SelectCaseView {0}", caseId);
                        }
                        container.Resolve<IPopupInteractionsController>().SelectCaseView(caseId, controller as UIElement);
                        container.Resolve<IMainToolbarInteractionsController>().HideCaseView(caseId);
                    };
                    // For a positive delay, a DispatcherTimer on the application dispatcher
                    // carries the action in its Tag. Show_Popup stops the timer on the first tick,
                    // so the action runs once, about delayPopup milliseconds later (for example
                    // 300 ms), on the UI thread.
                    if (delayPopup > 0)
                    {
                        var timer = new DispatcherTimer(TimeSpan.FromMilliseconds(delayPopup), DispatcherPriority.Normal, Show_Popup, Application.Current.Dispatcher) { Tag = action };
                        timer.Start();
                    }
                    else
                    {
                        action.Invoke();
                    }
                }
                else
                {
                    waitingSelection = new WaitingSelection { CaseId = caseId, Controller = controller };
                    return;
                }
            }
        }
        /// <summary>
        /// Registers the specified case view.
        /// </summary>
        /// <param name="caseId">The case id.</param>
        /// <param name="caseViewStatus">The case view status.</param>
        public void Register(string caseId, ICaseViewStatus caseViewStatus)
        {
            // A null status is ignored, which leaves any earlier registration for the id in place.
            if (caseViewStatus != null)
            {
                // Replaces any earlier status for the same id.
                displayModeByCase[caseId] = caseViewStatus;

                // The configured default mode and the authorized modes both depend on the case's
                // main media type. The authorized list is stored on the status, and SwitchMode
                // later reads it from there.
                string defaultDisplayModes = CoreOptions.Default.GetInteractionBarQuickAccessModesSetting(caseViewStatus.MainMediaType);
                DisplayMode interactionDisplayMode = HelperInteractionBarQuickAccessConfiguration.ConvertToDisplayMode(defaultDisplayModes);
                DisplayMode[] modes = HelperInteractionBarQuickAccessConfiguration.GetDisplayModeByMediaType(caseViewStatus.MainMediaType);
                caseViewStatus.AuthorizedDisplayModes = modes;
                // The configured mode is used only if it is authorized. Otherwise the first
                // authorized mode is used. For example, configured Floating with only Pinned
                // authorized gives Pinned. The media type must therefore yield at least one mode.
                if (modes.Contains(interactionDisplayMode))
                {
                    displayModeByCase[caseId].DisplayMode = interactionDisplayMode;
                }
                else
                {
                    displayModeByCase[caseId].DisplayMode = modes[0];
                }
            }
        }

        /// <summary>
        /// Unregisters the specified case view.
        /// </summary>
        /// <param name="caseId">The case id.</param>
        public void Unregister(string caseId)
        {
            // Only the status is dropped. The case context and alert subscription are cleared by
            // the close handler, not here.
            displayModeByCase.Remove(caseId);
        }


        /// <summary>
        /// Sets the case context.
        /// </summary>
        /// <param name="caseId">The case id.</param>
        /// <param name="context">The context.</param>
        public void SetCaseContext(string caseId, IDictionary<string, object> context)
        {
            // The first context stored for a case wins, and later calls are ignored until the
            // close handler removes it. An empty or null id is ignored, but a null context can be
            // stored.
            if (!string.IsNullOrEmpty(caseId) && !caseContext.ContainsKey(caseId))
            {
                caseContext[caseId] = context;
            }
        }

        /// <summary>
        /// Gets the case context.
        /// </summary>
        /// <param name="caseId">The case id.</param>
        /// <returns></returns>
        public IDictionary<string, object> GetCaseContext(string caseId)
        {
            // Returns null both for an unknown case and for an empty id.
            if (!string.IsNullOrEmpty(caseId) && caseContext.ContainsKey(caseId))
            {
                return caseContext[caseId];
            }
            return null;
        }
        /// <summary>
        /// Lists only ids that currently have a stored context, not every registered case. The
        /// result is a snapshot copy.
        /// </summary>
        public IList<string> GetCurrentCaseIds()
        {
            return caseContext.Keys.ToList();
        }

        /// <summary>
        /// Gets the case id of selected case view.
        /// </summary>
        /// <returns></returns>
        public string GetSelectedCaseId()
        {
            // Returns the first status flagged IsSelected, in dictionary enumeration order.
            // Returns an empty string, not null, when none is selected.
            lock (displayModeByCase)
            {
                foreach (String caseId in displayModeByCase.Keys)
                {
                    if (displayModeByCase[caseId].IsSelected)
                    {
                        return caseId;
                    }
                }
                return "";
            }
        }
        #endregion

        #region Events Handlers

        /// <summary>
        /// Occurs when [case view created].
        /// </summary>
        public event EventHandler<CaseViewEventArgs> CaseViewCreated;
        private void OnCaseViewCreated(CaseViewEventArgs caseViewEventArgs)
        {
            // The handler is copied to a local before the null check, so a concurrent unsubscribe
            // cannot null it between the check and the call.
            EventHandler<CaseViewEventArgs> handler = this.CaseViewCreated;
            if (handler != null)
            {
                handler(this, caseViewEventArgs);
            }
        }

        /// <summary>
        /// Occurs when [case view closed].
        /// </summary>
        public event EventHandler<CaseViewEventArgs> CaseViewClosed;
        private void OnCaseViewClosed(CaseViewEventArgs caseViewEventArgs)
        {
            EventHandler<CaseViewEventArgs> handler = this.CaseViewClosed;
            if (handler != null)
            {
                handler(this, caseViewEventArgs);
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Holds a parked selection request with the controller it was asked for, so the replay
        /// passes the same arguments.
        /// </summary>
        private class WaitingSelection
        {
            public string CaseId
            {
                get;
                set;
            }
            public IView Controller
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Only the first call for a registered case consults its context. A "Minimized" key makes
        /// the result false, and that context is then discarded. Every later call, and any call for
        /// an unregistered case, returns true.
        /// </summary>
        private bool IsItPossibleToShow(string caseId)
        {
            bool isItPossibleToShow = true;
            if (displayModeByCase.ContainsKey(caseId))
            {
                if (displayModeByCase[caseId].IsFirstTime && caseContext.ContainsKey(caseId))
                {
                    IDictionary<string, object> context = caseContext[caseId];
                    if (context != null)
                    {
                        if (context.ContainsKey("Minimized"))
                        {
                            isItPossibleToShow = false;
                        }
                    }
                    caseContext.Remove(caseId);
                }
                // Cleared even when no context existed, so the "Minimized" check can never apply
                // on a later call.
                displayModeByCase[caseId].IsFirstTime = false;
            }
            return isItPossibleToShow;
        }

        /// <summary>
        /// Tick handler for the delayed popup selection. The action is read back from the timer's
        /// Tag.
        /// </summary>
        private void Show_Popup(object sender, EventArgs e)
        {
            var timer = (sender as DispatcherTimer);
            if (timer != null)
            {
                // Stopped before invoking, so the action cannot run a second time.
                timer.Stop();
                var action = timer.Tag as Action;
                if (action != null) action.Invoke();
            }
        }

        /// <summary>
        /// Event handler to CaseViewCreated
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="e">CaseViewEventArgs object parameter.</param>
        private void ManagerInteractionContainer_CaseViewCreated(object sender, CaseViewEventArgs e)
        {
            var appCore = container.Resolve<IApplicationCore>();
            // Shows the main view on every case view creation, but only while the application core
            // allows it and the gadget is shown.
            if (appCore.CanUseShowMainView && appCore.ShowGadget)
            {
                appCore.ShowMain = true;
            }

            // Replays a parked selection whose case was just created. SelectCaseView clears it if
            // the controller now holds the case, or parks it again if not.
            if (waitingSelection != null && e.CaseId == waitingSelection.CaseId)
            {
                this.SelectCaseView(waitingSelection.CaseId, waitingSelection.Controller);
            }

            lock (((ICollection)alertSections).SyncRoot)
            {
                ObservableCollection<Alert> section;
                // A case's alert collection is attached at most once, and only when the alert
                // manager has a non-null section named after the case id.
                if (!alertSections.ContainsKey(e.CaseId) && alertManager.AlertsBySectionName.TryGetValue(e.CaseId, out section) && section != null)
                {
                    section.CollectionChanged += Section_CollectionChanged;
                    alertSections[e.CaseId] = section;
                }
            }
            // Subscribers are notified after the pending selection and alert bookkeeping are done.
            this.OnCaseViewCreated(e);
        }

        /// <summary>
        /// Event handler to CaseViewClosed.
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="e">CaseViewEventArgs object parameter.</param>
        private void ManagerInteractionContainer_CaseViewClosed(object sender, CaseViewEventArgs e)
        {
            if (caseContext.ContainsKey(e.CaseId))
            {
                caseContext.Remove(e.CaseId);
            }
            ObservableCollection<Alert> section;
            // Detaching the handler lets the alert collection raise changes without reaching this
            // instance after the case closes.
            lock (((ICollection)alertSections).SyncRoot)
            {
                if (alertSections.ContainsKey(e.CaseId))
                {
                    section = alertSections[e.CaseId];
                    alertSections.Remove(e.CaseId);
                    section.CollectionChanged -= Section_CollectionChanged;
                }
            }
            this.OnCaseViewClosed(e);
        }

        /// <summary>
        /// Reacts only to additions. The changed collection is mapped back to its case id by
        /// reference comparison against the attached sections.
        /// </summary>
        private void Section_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                var newAlert = sender as ObservableCollection<Alert>;
                if (newAlert != null)
                {
                    bool raiseSelectCaseEvent = false;
                    string caseId = null;
                    lock (((ICollection)alertSections).SyncRoot)
                    {
                        // Keys are copied inside the lock, so the search does not enumerate the
                        // live dictionary.
                        var caseIdList = alertSections.Keys.ToList();
                        foreach (string id in caseIdList)
                        {
                            if (alertSections[id] == newAlert)
                            {
                                caseId = id;
                                break;
                            }
                        }
                    }
                    if (!string.IsNullOrEmpty(caseId))
                    {
                        // When floating is unavailable, the toolbar controller is checked;
                        // otherwise the popup controller is checked. A SelectCaseView action for
                        // the alert's case is published only if that controller has no active case
                        // view.
                        if (!IsItPossibleToUseFloatingMode)
                        {
                            if (!container.Resolve<IMainToolbarInteractionsController>().IsActiveCaseView())
                            {
                                raiseSelectCaseEvent = true;
                            }
                        }
                        else if (!container.Resolve<IPopupInteractionsController>().IsActiveCaseView())
                        {
                            raiseSelectCaseEvent = true;
                        }
                    }
                    if (raiseSelectCaseEvent)
                    {
                        OnPublishAction(new ManagementAction
                        {
                            Action = ManagementActionType.SelectCaseView,
                            Parameters = new Dictionary<string, object>{ { "CaseId", caseId } }
                        });
                    }
                }
            }
        }

        /// <summary>
        /// A registered case's own mode is used and becomes lastDisplayMode. An unregistered case
        /// uses lastDisplayMode without changing it.
        /// </summary>
        public void ShowCaseView(string caseId, IView controller)
        {
            DisplayMode displayMode = lastDisplayMode;
            if (displayModeByCase.ContainsKey(caseId))
            {
                displayMode = displayModeByCase[caseId].DisplayMode;
                lastDisplayMode = displayMode;
            }
            OnPublishAction(new ManagementAction { Action = ManagementActionType.ReduceTeamCom });
            if (displayMode == DisplayMode.Pinned)
            {
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("ShowCaseView MainToolbarInteractionsController {0}", caseId);
                }
                // ShowHideCaseView toggles the case in the toolbar. Popups are hidden only when
                // the result is true.
                bool isShown = container.Resolve<IMainToolbarInteractionsController>().ShowHideCaseView(caseId);
                if (isShown == true)
                {
                    container.Resolve<IPopupInteractionsController>().HideCaseViews();
                }
            }
            else
            {
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("ShowCaseView PopupInteractionsController {0}", caseId);
                }
                container.Resolve<IPopupInteractionsController>().ShowCaseView(caseId, controller as UIElement);
            }
        }

        /// <summary>
        /// Toggles a case between Floating and Pinned. Any non-Floating mode, including Unknow,
        /// switches to Floating. The switch happens only if the target mode is in the case's
        /// authorized list set by Register; otherwise nothing changes.
        /// </summary>
        public void SwitchMode(string caseId, IView controller)
        {
            DisplayMode displayMode = DisplayMode.Unknow;
            if (displayModeByCase.ContainsKey(caseId))
            {
                displayMode = displayModeByCase[caseId].DisplayMode;
            }
            if (displayMode == DisplayMode.Floating)
            {
                DisplayMode[] displayModes = displayModeByCase[caseId].AuthorizedDisplayModes;
                if (displayModes.Contains(DisplayMode.Pinned))
                {
                    displayModeByCase[caseId].DisplayMode = DisplayMode.Pinned;
                    lastDisplayMode = DisplayMode.Pinned;
                    // Popups are hidden before the toolbar shows the case, and the toolbar hides
                    // the case before the popup shows it. Each switch therefore ends with the case
                    // in exactly one place.
                    container.Resolve<IPopupInteractionsController>().HideCaseViews();
                    container.Resolve<IMainToolbarInteractionsController>().ShowCaseView(caseId);
                }
            }
            else
            {
                DisplayMode[] displayModes = displayModeByCase[caseId].AuthorizedDisplayModes;
                if (displayModes.Contains(DisplayMode.Floating))
                {
                    displayModeByCase[caseId].DisplayMode = DisplayMode.Floating;
                    lastDisplayMode = DisplayMode.Floating;
                    container.Resolve<IMainToolbarInteractionsController>().HideCaseView(caseId);
                    container.Resolve<IPopupInteractionsController>().ShowCaseView(caseId, controller as UIElement);
                }
            }
        }

        /// <summary>
        /// Returns Unknow for an empty id or an unregistered case.
        /// </summary>
        public DisplayMode GetDisplayMode(string caseId)
        {
            DisplayMode displayMode = DisplayMode.Unknow;
            if (!string.IsNullOrEmpty(caseId) && displayModeByCase.ContainsKey(caseId))
            {
                displayMode = displayModeByCase[caseId].DisplayMode;
            }
            return displayMode;
        }
        /// <summary>
        /// Shows the case view in main tool bar and cancel all popups.
        /// </summary>
        /// <param name="caseId">The case id.</param>
        public void ShowCaseViewInMainToolBar(string caseId, string viewName)
        {
            // Mode state changes only when the toolbar reports the case shown. The case becomes
            // Pinned, the last mode becomes Pinned, and popups close. The three view events below
            // are published regardless.
            bool isShown = container.Resolve<IMainToolbarInteractionsController>().ShowCaseView(caseId);
            if (isShown == true)
            {
                if (displayModeByCase.ContainsKey(caseId))
                {
                    displayModeByCase[caseId].DisplayMode = DisplayMode.Pinned;
                }
                lastDisplayMode = DisplayMode.Pinned;
                container.Resolve<IPopupInteractionsController>().HideCaseViews();
            }
            // The right-panel show and activate actions for viewName are published between a
            // LockMinSize true event and a LockMinSize false event for InteractionContainerView,
            // in that order.
            container.Resolve<IEventAggregator>().GetEvent<GenericViewEvent>().Publish(
                new GenericEvent
                {
                    SourceId = null,
                    Target = "ContainerView",
                    Context = caseId,
                    TargetId = null,
                    Action = new GenericAction[]
                    {
                        new GenericAction
                        {
                            Action = "LockMinSize",
                            Parameters = new object[]{ true, "InteractionContainerView" },
                        },
                    },
                });
            container.Resolve<IEventAggregator>().GetEvent<GenericViewEvent>().Publish(
                new GenericEvent
                {
                    SourceId = null,
                    Target = "ContainerView",
                    Context = caseId,
                    TargetId = null,
                    Action = new GenericAction[]
                    {
                        new GenericAction
                        {
                            Action = "ShowHidePanelRight",
                            Parameters = new object[]{ Visibility.Visible, viewName },
                        },
                        new GenericAction
                        {
                            Action = "ActivedThisPanel",
                            Parameters = new object[]{ viewName },
                        },
                    },
                });
            container.Resolve<IEventAggregator>().GetEvent<GenericViewEvent>().Publish(
                new GenericEvent
                {
                    SourceId = null,
                    Target = "ContainerView",
                    Context = caseId,
                    TargetId = null,
                    Action = new GenericAction[]
                    {
                        new GenericAction
                        {
                            Action = "LockMinSize",
                            Parameters = new object[]{ false, "InteractionContainerView" },
                        },
                    },
                });
         }

        /// <summary>
        /// A floating case is asked of the popup controller. A pinned case counts as hidden while
        /// the main toolbar is dimmed. An Unknow mode always gives false.
        /// </summary>
        public bool IsDisplayed(string caseId)
        {
            switch (GetDisplayMode(caseId))
            {
                case DisplayMode.Floating:
                    {
                        return container.Resolve<IPopupInteractionsController>().IsOpenedCaseView(caseId);
                    }
                case DisplayMode.Pinned:
                    {
                        IToolbarWindow mainToolBarView = GetMainToolBarView();
                        if (mainToolBarView != null)
                        {
                            if (((IDim)mainToolBarView).IsDimmed())
                            {
                                return false;
                            }
                        }
                        return container.Resolve<IMainToolbarInteractionsController>().IsOpenedCaseView(caseId);
                    }
            }
            return false;
        }

        public void DimMainToolBarArea()
        {
            // Dims only when the toolbar shows active interaction content and supports IDim.
            // Popups are hidden in every case.
            IToolbarWorksheet mainToolBarView = GetMainToolBarView();
            if (mainToolBarView != null)
            {
                if (mainToolBarView.IsActiveInteractionContent())
                {
                    var dim = mainToolBarView as IDim;
                    if (dim != null) dim.Dim(true);
                }
            }
            container.Resolve<IPopupInteractionsController>().HideCaseViews();
        }

        /// <summary>
        /// With no active interaction content, popups are simply hidden. Otherwise a SelectCaseView
        /// action is published for the first registered case the toolbar reports open, and the
        /// method stops there. Undimming is left to the action's consumers.
        /// </summary>
        public void RestoreMainToolBarArea()
        {
            IToolbarWindow mainToolBarView = GetMainToolBarView();
            if (mainToolBarView != null)
            {
                var main = mainToolBarView as IToolbarWorksheet;
                if (main != null)
                {
                    if (!main.IsActiveInteractionContent())
                    {
                        container.Resolve<IPopupInteractionsController>().HideCaseViews();
                    }
                    else
                    {
                        var caseList = displayModeByCase.Keys.ToList();
                        foreach (string caseId in caseList)
                        {
                            if (container.Resolve<IMainToolbarInteractionsController>().IsOpenedCaseView(caseId))
                            {
                                this.OnPublishAction(new ManagementAction
                                {
                                    Action = ManagementActionType.SelectCaseView,
                                    Parameters = new Dictionary<string, object> { { "CaseId", caseId } }
                                });
                                break;
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Both controllers hide everything first, and then HideAllCaseView is published.
        /// </summary>
        public void HideCaseViews()
        {
            container.Resolve<IMainToolbarInteractionsController>().HideCaseViews();
            container.Resolve<IPopupInteractionsController>().HideCaseViews();
            OnPublishAction(new ManagementAction
            {
                Action = ManagementActionType.HideAllCaseView
            });
        }

        /// <summary>
        /// Only GenericEvents with context ToolbarWorksheet aimed at ContainerView are handled.
        /// Without an ActivateThisPanelAction at Parameters[1], "ActivedThisPanel" hides popups and
        /// undims the toolbar, while "ActionDim" does nothing. With that action, "ActionDim"
        /// optionally hides popups and applies its Dim flag, while "ActivedThisPanel" does nothing.
        /// </summary>
        public void ActionEventHandler(object eventObject)
        {
            var msgEvent = eventObject as GenericEvent;
            if (msgEvent != null && msgEvent.Context == "ToolbarWorksheet" && msgEvent.Target == "ContainerView")
            {
                foreach (GenericAction action in msgEvent.Action)
                {
                    switch (action.Action as string)
                    {
                        case "ActivedThisPanel":
                        case "ActionDim":
                            {
                                Object[] args = action.Parameters;
                                ActivateThisPanelAction actionActive = null;
                                if (args != null && args.Count() > 1 && args[1] is ActivateThisPanelAction)
                                {
                                    actionActive = args[1] as ActivateThisPanelAction;
                                }
                                IToolbarWindow mainToolBarView = GetMainToolBarView();
                                if (actionActive == null)
                                {
                                    if ("ActivedThisPanel" == (action.Action as string))
                                    {
                                        container.Resolve<IPopupInteractionsController>().HideCaseViews();
                                        if (mainToolBarView != null)
                                        {
                                            mainToolBarView.Dim(false);
                                        }
                                    }
                                }
                                else
                                {
                                    if ("ActionDim" == (action.Action as string))
                                    {
                                        if (actionActive.HidePopup)
                                        {
                                            container.Resolve<IPopupInteractionsController>().HideCaseViews();
                                        }
                                        if (mainToolBarView != null)
                                        {
                                            // The dim flag is applied only when at least one
                                            // registered case is open in the toolbar, so an empty
                                            // toolbar is never dimmed.
                                            var caseList = displayModeByCase.Keys.ToList();
                                            foreach (string caseId in caseList)
                                            {
                                                if (container.Resolve<IMainToolbarInteractionsController>().IsOpenedCaseView(caseId))
                                                {
                                                    mainToolBarView.Dim(actionActive.Dim);
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }
            }
        }

        private void ReauthenticationHandler(object o)
        {
           // When no case is flagged selected, GetSelectedCaseId returns an empty string, and that
           // empty id is what the action carries.
           log.Debug("Re-authentication of the agent. Show interaction");
           // The case selected when inactivity hid the views is selected again, as an alert selects it.
           OnPublishAction(new ManagementAction
           {
               Action = ManagementActionType.SelectCaseView,
               Parameters = new Dictionary<string, object> { { "CaseId", GetSelectedCaseId() } }
           });
        }
        private void InactivityDetectedHandler(object o)
        {
            // Goes through HideCaseViews, so subscribers also receive HideAllCaseView.
            log.Debug("Inactivity detected. Hide interaction");
            this.HideCaseViews();
        }

        #endregion


        #region implementation IManagerInteractionContainer
        public event EventHandler<Infrastructure.EventArgs<ManagementAction>> PublishActionEvent;
        #endregion

        #region Event Handlers
        /// <summary>
        /// Every ManagementAction from this class goes out through this method, wrapped in
        /// EventArgs, with the same copy-then-check pattern as the other raisers.
        /// </summary>
        private void OnPublishAction(ManagementAction action)
        {
            var handler = PublishActionEvent;
            if (handler != null)
            {
                handler(this, new Infrastructure.EventArgs<ManagementAction>(action));
            }
        }

        #endregion

        #region Change Property management


        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string info)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion

        #region implementation
        /// <summary>
        /// Returns the first toolbar case view whose model's case id matches, skipping views
        /// without a model. Returns null when none match.
        /// </summary>
        private ICaseView GetMainToolBarCaseView(string caseId)
        {
            ICaseView newCaseView = null;
            IList<ICaseView> caseViewList = container.Resolve<IMainToolbarInteractionsController>().CaseViewsList;
            foreach (ICaseView caseView in caseViewList)
            {
                if (  caseView.Model != null
                    && caseView.Model.Case.CaseId == caseId)
                {
                    newCaseView = caseView;
                    break;
                }
            }
            return newCaseView;
        }

        /// <summary>
        /// Takes the first shell view registered under "IToolbarWindow" that actually implements
        /// IToolbarWindow. Returns null when the view manager has none.
        /// </summary>
        private IToolbarWindow GetMainToolBarView()
        {
            IToolbarWindow toolbar = null;
            var views = viewManager.GetAllShellViews("IToolbarWindow");
            if (views != null)
            {
                foreach (KeyValuePair<string, IView> view in views)
                {
                    var element = view.Value as IToolbarWindow;
                    if (element != null)
                    {
                        toolbar = element;
                        break;
                    } 
                }
            }
            return toolbar;
        }
        #endregion

    }
}
