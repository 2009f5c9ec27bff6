/*
 * Exposes the contact view's settings and search results as dependency-property-backed properties,
 * and keeps presence subscriptions in step with the found contacts. The setters for show mode,
 * selector filter and grouping write into the view model from GetModel, which comes from whichever
 * host view is set. They then refresh the buttons and list grouping and raise PropertyChanged by
 * name. The count and favourites setters re-post themselves to the UI dispatcher when called off
 * its thread. Assigning DataContextFound compares the old and new ObjectTC collections and queues
 * presence work on asyncDelegatePublisher.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using Torravan.Desktop.Modules.TeamCommunicator.TCPopupInteraction;
using Torravan.Desktop.Modules.Core.SDK.Presence;
using System.ComponentModel;
using Torravan.Desktop.Modules.TeamCommunicator.ActiveConsultation;
using System.Windows.Controls.Primitives;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using System.Collections.ObjectModel;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Utils;
using Torravan.Desktop.Modules.Windows.Views.Toolbar;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.TeamCommunicator.ContactsTC
{

    /// <summary>
    /// Interaction logic for ContactTCView.xaml
    /// </summary>
    public partial class ContactTCView : UserControl, INotifyPropertyChanged
    {
        #region ShowMode
        /// <summary>
        /// Defines wich tab to show on OpenInteraction
        /// </summary>
        public ModeTeamCommunicator ShowMode
        {
            // The model is touched only when the value differs from the stored dependency
            // property. In that case both InitialShowMode and the live mode through SetShowMode
            // are updated before the new value is stored.
            set
            {
                Boolean showModeChanged = false;
                // The getter is not used here. It returns Unknown in some states, so comparing
                // against it would not match the stored mode.
                if ((ModeTeamCommunicator)GetValue(ShowModeProperty) != value)
                {
                    ITeamCommunicatorViewModel ctvm = GetModel();
                    if (ctvm != null)
                    {
                        ctvm.InitialShowMode = value;
                        ctvm.SetShowMode(value);
                    }
                    SetValue(ShowModeProperty, value);
                    showModeChanged = true;
                }
                // ShowMode can be updated before, when we change the filter in ComboBox
                // So update the visibilty of tabcontrol also in this cas with lastShowMode variable
                if (lastShowMode != value)
                {
                    // lastShowMode holds whatever the getter last returned. If the getter reported
                    // Unknown or a model mode that differs from value, the refresh below still
                    // runs even though the dependency property already equals value.
                    showModeChanged = true;
                }
                if (showModeChanged)
                {
                    // The refresh order is radio buttons, group button, automation style, tooltip,
                    // grouped list, and finally the change notification. Listeners therefore see
                    // the view already updated.
                    UpdateButtonRadio();
                    UpdateButtonByGroup();
                    UpdateListViewContainerStyleForAutomationPropertiesName();
                    // A null IsChecked is treated as checked, so an indeterminate group button
                    // gets the grouped tooltip.
                    RefreshTooltip(buttonByGroups.IsChecked.GetValueOrDefault(true));
                    ListByGroup();
                    OnPropertyChanged("ShowMode");
                }
            }

            // The getter writes lastShowMode, which the setter reads, so reading ShowMode changes
            // how a later assignment behaves. It reports Unknown when there is no model. It also
            // reports Unknown when the search text is empty, a consultation is active and
            // OnceActiveConsultationAllow is not ActiveConsultationLocked. Otherwise the mode
            // comes from GetShowMode.
            get
            {
                ITeamCommunicatorViewModel ctvm = GetModel();
                if (ctvm == null || ((String.IsNullOrEmpty(SearchFilter)
                                    && IsActiveConsultation()
                                    && OnceActiveConsultationAllow != stateActiveConsultation.ActiveConsultationLocked)))
                {
                    lastShowMode = ModeTeamCommunicator.Unknown;
                }
                else
                {
                    lastShowMode = GetShowMode();
                }
                return lastShowMode;
            }
        }
        #endregion

        #region NBContactInternalFoundMatching
        /// <summary>
        /// Get or sets the number of matching found in the internal directory
        /// </summary>
        public void SetNBContactInternalFoundMatching(int value)
        {
            // Off the UI thread, the method queues itself with the same value at Background
            // priority and returns without storing anything. A read straight after the call still
            // sees the old count. On the UI thread, the value is stored and notified at once.
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(
                                                                            System.Windows.Threading.DispatcherPriority.Background,
                                                                            new NBContactInternalFoundMatchingDelegate(SetNBContactInternalFoundMatching),
                                                                            new object[] { value });
            }
            else
            {
                SetValue(NBContactInternalFoundMatchingProperty, value);
                OnPropertyChanged("NBContactInternalFoundMatching");
            }
        }
        /// <summary>
        /// The setter routes through SetNBContactInternalFoundMatching, so assignments from any
        /// thread get the same dispatcher marshalling.
        /// </summary>
        public int NBContactInternalFoundMatching
        {
            get
            {
                return (int)GetValue(NBContactInternalFoundMatchingProperty);
            }
            set
            {
                SetNBContactInternalFoundMatching(value);
            }
        }
        #endregion

        #region NBContactExternalFoundMatching
        /// <summary>
        /// Get or sets the number of matching found in external directory
        /// </summary>
        public void SetNBContactExternalFoundMatching(int value)
        {
            // This uses the same thread marshalling as the internal count. The value is applied
            // later when the call comes from a background thread.
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(
                                                                            System.Windows.Threading.DispatcherPriority.Background,
                                                                            new NBContactExternalFoundMatchingDelegate(SetNBContactExternalFoundMatching),
                                                                            new object[] { value });
            }
            else
            {
                SetValue(NBContactExternalFoundMatchingProperty, value);
                OnPropertyChanged("NBContactExternalFoundMatching");
            }
        }
        public int NBContactExternalFoundMatching
        {
            get
            {
                return (int)GetValue(NBContactExternalFoundMatchingProperty);
            }
            set
            {
                SetNBContactExternalFoundMatching(value);
            }
        }
        #endregion

        #region MoreFavorites
        /// <summary>
        /// Get or sets the more favorites
        /// </summary>
        public int MoreFavorites
        {
            // Assigning goes through SetMoreFavoritesProperty, which also toggles the favourites
            // panel and handles cross-thread calls.
            set
            {
                SetMoreFavoritesProperty(value);
            }
            get
            {
                return (int)GetValue(MoreFavoritesProperty);
            }
        }

        /// <summary>
        /// Zero or a negative value collapses DockPanelNbFavorite, and any positive value shows it.
        /// For example, 3 makes the panel visible and stores 3. The panel visibility is set before
        /// the dependency property and the notification.
        /// </summary>
        public void SetMoreFavoritesProperty(int value)
        {
            // A background caller is re-posted at Background priority with the same argument, so
            // the panel and value change only when the dispatcher gets to it.
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(
                                                                            System.Windows.Threading.DispatcherPriority.Background,
                                                                            new SetMoreFavoritesPropertyDelegate(SetMoreFavoritesProperty),
                                                                            new object[] { value });
            }
            else
            {
                if (value <= 0)
                {
                    DockPanelNbFavorite.Visibility = Visibility.Collapsed;
                }
                else
                {
                    DockPanelNbFavorite.Visibility = Visibility.Visible;
                }
                SetValue(MoreFavoritesProperty, value);
                OnPropertyChanged("MoreFavorites");
            }
        }
        #endregion

        #region FilterSelector
        /// <summary>
        /// Get or sets the filter
        /// </summary>
        public String SelectorFilter
        {
            // The value is copied into the model's InitialSelectorFilter only when a model exists
            // and ListFilter offers more than one choice. With zero or one choice, the model keeps
            // its previous value, but the view property is still set.
            set
            {
                ITeamCommunicatorViewModel ctvm = GetModel();
                if ((ctvm != null)
                    && (ListFilter != null)
                    && (ListFilter.ListChoice != null)
                    && (ListFilter.ListChoice.Count > 1))
                {
                    ctvm.InitialSelectorFilter = value;
                }
                SetValue(SelectorFilterProperty, value);
                OnPropertyChanged("SelectorFilter");
                // Assigning SearchFilter to itself invokes its setter again with the current text,
                // so the results are recomputed under the new selector.
                SearchFilter = SearchFilter; // To update existing dataContext found
            }
            get
            {
                return (String)GetValue(SelectorFilterProperty);
            }
        }

        /// <summary>
        /// Does the same model and property update as the SelectorFilter setter but skips the
        /// SearchFilter reassignment. Use it when the filter must change without re-running the
        /// search.
        /// </summary>
        private void SetSelectorFilterWithoutSearch(String theSelectorFilter)
        {
            ITeamCommunicatorViewModel ctvm = GetModel();
            if ((ctvm != null)
                && (ListFilter != null)
                && (ListFilter.ListChoice != null)
                && (ListFilter.ListChoice.Count > 1))
            {
                ctvm.InitialSelectorFilter = theSelectorFilter;
            }
            SetValue(SelectorFilterProperty, theSelectorFilter);
            OnPropertyChanged("SelectorFilter");
        }
        #endregion

        #region Grouping
        /// <summary>
        /// Gets or sets the grouping property
        /// </summary>
        public bool Grouping
        {
            get
            {
                return (bool)GetValue(GroupingProperty);
            }
            // There is no equality check, so every assignment, even with the same value, stores
            // InitialShowByGroup in the model and rebuilds the grouping and styles.
            set
            {
                ITeamCommunicatorViewModel ctvm = GetModel();
                if (ctvm != null)
                {
                    ctvm.InitialShowByGroup = value;
                }
                SetValue(GroupingProperty, value);
                UpdateButtonByGroup();
                UpdateListViewContainerStyleForAutomationPropertiesName();
                ListByGroup();
                OnPropertyChanged("Grouping");
            }
        }
        #endregion

        #region ContextContactTC

        /// <summary>
        /// Gets or sets the ContextContactTC property
        /// </summary>
        public eContextContactTC ContextContactTC
        {
            get
            {
                return (eContextContactTC)GetValue(ContextContactTCProperty);
            }
            set
            {
                SetValue(ContextContactTCProperty, value);
                OnPropertyChanged("ContextContactTC");
            }
        }

        #endregion

        #region PhotoContactIsVisible
        public bool PhotoContactIsVisible
        {
            get
            {
                // Returns false when TeamCommunicatorOptions.Default is null. No change
                // notification is raised, so bindings will not see later option changes through
                // this property.
                return (TeamCommunicatorOptions.Default != null) && TeamCommunicatorOptions.Default.TeamCommunicatorPhotoContactIsVisible;
            }
        }

        #endregion

        #region ContactGroup
        /// <summary>
        /// Gets or sets the contact group property 
        /// </summary>
        public object DataContextFound
        {

            get
            {
                return GetValue(DataContextFoundProperty);
            }
            // Presence is reconciled only when a previous value exists. The first non-null
            // assignment, made while the property is still null, stores the collection without
            // subscribing or clearing anything. Both values are cast to ObservableCollection of
            // ObjectTC. Any other type is treated like null in the comparison.
            set
            {
                object oldContactFound = GetValue(DataContextFoundProperty);
                ITeamCommunicatorViewModel ctvm = GetModel();
                if (oldContactFound != null)
                {
                    ObservableCollection<ObjectTC> oldPresencesFound = oldContactFound as ObservableCollection<ObjectTC>;
                    // Presence work happens only when the service exists and is available and
                    // PresenceOptions.Default enables EvaluatePresence. Otherwise the new items
                    // are cleaned instead.
                    if (presenceService != null
                        && presenceService.IsAvailable
                        && PresenceOptions.Default != null
                        && PresenceOptions.Default.EvaluatePresence)
                    {
                        ObservableCollection<ObjectTC> newPresencesFound = value as ObservableCollection<ObjectTC>;
                        // There are three cases. If the old list is non-empty and the new one is
                        // null or empty, everything old is unsubscribed. If both are non-empty,
                        // they are compared. If the old list is empty and the new one is
                        // non-empty, every new item is subscribed.
                        if (oldPresencesFound != null && oldPresencesFound.Count > 0)
                        {
                            if (newPresencesFound == null || newPresencesFound.Count == 0)
                            {
                                // Unsuscpribe all suscribeData
                                foreach (var data in oldPresencesFound)
                                {
                                    UnsubscribePresence(data);
                                }
                            }
                            else
                            {
                                // Unsuscribe all residual suscribeData
                                foreach (var data in oldPresencesFound)
                                {
                                    // Items are matched on the pair Id and TypeTC, not on object
                                    // identity. For example, if old holds agent A1 and queue Q1,
                                    // and new holds queue Q1 and group G2, then only A1 is
                                    // unsubscribed here.
                                    Boolean found = false;
                                    // Nested loops make the comparison cost proportional to the
                                    // old count times the new count.
                                    foreach (var dataNew in newPresencesFound)
                                    {
                                        if ((dataNew.Id == data.Id)
                                            && (dataNew.TypeTC == data.TypeTC))
                                        {
                                            found = true;
                                            break;
                                        }
                                    }
                                    if (!found)
                                    {
                                        UnsubscribePresence(data);
                                    }
                                }
                                // Suscribe all new suscribeData
                                foreach (var dataNew in newPresencesFound)
                                {
                                    // Continuing the example, G2 has no match in the old list and
                                    // is subscribed. Q1 matches and only has its presence fetched.
                                    Boolean found = false;
                                    foreach (var dataOld in oldPresencesFound)
                                    {
                                        if ((dataNew.Id == dataOld.Id)
                                            && (dataNew.TypeTC == dataOld.TypeTC))
                                        {
                                            found = true;
                                            break;
                                        }
                                    }
                                    if (!found) // Only for the new ones to subscribe
                                    {
                                        SubscribePresence(dataNew);
                                    }
                                    else
                                    {
                                        // A matched item in the new collection may be a different
                                        // object from its old counterpart. Fetching presence fills
                                        // in state on the object that is about to be displayed.
                                        GetPresence(dataNew);
                                    }
                                }

                            }
                        }
                        else if (newPresencesFound != null && newPresencesFound.Count > 0)
                        {
                            foreach (var ones in newPresencesFound)
                            {
                                SubscribePresence(ones);
                            }
                        }
                    }
                    else // continue to not update presence
                    {
                        // With presence turned off, presence fields on every new item are reset so
                        // no leftover status is shown. The old items are left untouched.
                        ObservableCollection<ObjectTC> newTab = value as ObservableCollection<ObjectTC>;
                        if (newTab != null)
                        {
                            //If no presence data clean the tab.
                            foreach (var objTC in newTab)
                            {
                                CleanPresence(objTC);
                            }
                        }
                    }
                }
                // The value is stored and pushed straight into lstPersonsFound's DataContext. No
                // PropertyChanged is raised for DataContextFound.
                SetValue(DataContextFoundProperty, value);
                lstPersonsFound.DataContext = value;
            }
        }
        #endregion

        #region ActiveConsultation
        /// <summary>
        /// Gets or sets the active consultation collection property 
        /// </summary>
        public ObservableCollection<ObjectTC> ActiveConsultationsCollection
        {
            get
            {
                return (ObservableCollection<ObjectTC>)GetValue(ActiveConsultationsCollectionProperty);
            }
            set
            {
                SetValue(ActiveConsultationsCollectionProperty, value);
                OnPropertyChanged("ActiveConsultationsCollection");
            }
        }
        #endregion

        #region ActiveConsultation
        /// <summary>
        /// Gets the active consultation active consultations
        /// </summary>
        public ActiveConsultations ActiveConsultation
        {
            get
            {
                // This is null outside the popup host. It is also null when the popup's
                // consultations object is not an ActiveConsultations instance.
                return GetActiveConsultation() as ActiveConsultations;
            }
        }

        /// <summary>
        /// Gets or sets the interaction current. Use InterationCurrent value for ContextMenu Call Party's menu 
        /// </summary>
        public IInteraction InteractionCurrent
        {
            get
            {
                return GetValue(InteractionCurrentProperty) as IInteraction;
            }
            // The setter is private. Bindings still see changes through the dependency property,
            // but no PropertyChanged is raised.
            private set
            {
                SetValue(InteractionCurrentProperty, value);
            }
        }
        #endregion

        #region CollapsedGroup
        /// <summary>
        /// Gets or sets the collapsed group property
        /// </summary>
        public List<string> CollapsedGroups
        {
            get
            {
                return (List<string>)GetValue(CollapsedGroupsProperty);
            }
            set
            {
                SetValue(CollapsedGroupsProperty, value);
                OnPropertyChanged("CollapsedGroups");
            }
        }
        #endregion

        #region CurrentAttachedData
        /// <summary>
        /// Gets or sets the CurrentAttachedData property
        /// </summary>
        public Dictionary<string, object> CurrentAttachedData { get; set; }
        #endregion

        #region CurrentExtensions
        /// <summary>
        /// Gets or sets the CurrentExtensions property
        /// </summary>
        public Dictionary<string, object> CurrentExtensions { get; set; }
        #endregion

        #region Presence
        // Show Presence behaviour
        private void CleanPresence(ObjectTC objTC)
        {
            // Agents and agent groups have their state set to null. ACD queues and routing points
            // are reset to Undefined with empty presence text. Any other ObjectTC type, including
            // InteractionQueue, is left unchanged.
            Agent agent = objTC as Agent;
            if (agent != null)
            {
                agent.StatePerson = null;
            }
            else
            {
                AgentGroup agentGroup = objTC as AgentGroup;
                if (agentGroup != null)
                {
                    agentGroup.StateAgentGroup = null;
                }
                else
                {
                    ACDQueue acdQueue = objTC as ACDQueue;
                    if (acdQueue != null)
                    {
                        acdQueue.PresenceStatus = ObjectStatisticPresenceStatus.Undefined;
                        acdQueue.PresenceText = "";
                    }
                    // This check is not chained with else after the ACDQueue check, so it runs
                    // whenever the object is not an Agent or AgentGroup.
                    RoutingPoint routingPoint = objTC as RoutingPoint;
                    if (routingPoint != null)
                    {
                        routingPoint.PresenceStatus = ObjectStatisticPresenceStatus.Undefined;
                        routingPoint.PresenceText = "";
                    }
                }
            }
        }

        /// <summary>
        /// The work is handed to asyncDelegatePublisher, so registration is not done within this
        /// call. The captured objTC is tested against Agent, AgentGroup, ACDQueue, RoutingPoint and
        /// InteractionQueue in that order, and the first match registers. Other types do nothing.
        /// </summary>
        private void SubscribePresence(ObjectTC objTC)
        {
            asyncDelegatePublisher.Handle(() =>
            {
                try
                {
                    Agent agent = objTC as Agent;
                    if (agent != null)
                    {
                        agent.RegisterPresence();
                    }
                    else
                    {
                        AgentGroup agentGroup = objTC as AgentGroup;
                        if (agentGroup != null)
                        {
                            agentGroup.RegisterPresence();
                        }
                        else
                        {
                            ACDQueue acdQueue = objTC as ACDQueue;
                            if (acdQueue != null)
                            {
                                acdQueue.RegisterPresence();
                            }
                            else
                            {
                                RoutingPoint routingPoint = objTC as RoutingPoint;
                                if (routingPoint != null)
                                {
                                    routingPoint.RegisterPresence();
                                }
                                else
                                {
                                    InteractionQueue interactionQueue = objTC as InteractionQueue;
                                    if (interactionQueue != null)
                                    {
                                        interactionQueue.RegisterPresence();
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are only logged and not rethrown, so a failed registration leaves
                    // that item without presence updates and the caller is not told.
                    log.Error("SubscribePresence Exception", ex);
                }
            });
        }

        /// <summary>
        /// Asks an already subscribed item for its current presence. It uses the same queued
        /// dispatch and type order as SubscribePresence, and logs errors the same way.
        /// </summary>
        private void GetPresence(ObjectTC objTC)
        {
            asyncDelegatePublisher.Handle(() =>
            {
                try
                {
                    Agent agent = objTC as Agent;
                    if (agent != null)
                    {
                        agent.GetPresence();
                    }
                    else
                    {
                        AgentGroup agentGroup = objTC as AgentGroup;
                        if (agentGroup != null)
                        {
                            agentGroup.GetPresence();
                        }
                        else
                        {
                            ACDQueue acdQueue = objTC as ACDQueue;
                            if (acdQueue != null)
                            {
                                acdQueue.GetPresence();
                            }
                            else
                            {
                                RoutingPoint routingPoint = objTC as RoutingPoint;
                                if (routingPoint != null)
                                {
                                    routingPoint.GetPresence();
                                }
                                else
                                {
                                    InteractionQueue interactionQueue = objTC as InteractionQueue;
                                    if (interactionQueue != null)
                                    {
                                        interactionQueue.GetPresence();
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.Error("GetPresence Exception", ex);
                }
            });
        }

        /// <summary>
        /// Mirrors SubscribePresence, but calls UnregisterPresence on the first matching type. It
        /// runs queued on asyncDelegatePublisher, and failures are only logged.
        /// </summary>
        private void UnsubscribePresence(ObjectTC objTC)
        {
            asyncDelegatePublisher.Handle(() =>
            {
                try
                {
                    Agent agent = objTC as Agent;
                    if (agent != null)
                    {
                        agent.UnregisterPresence();
                    }
                    else
                    {
                        AgentGroup agentGroup = objTC as AgentGroup;
                        if (agentGroup != null)
                        {
                            agentGroup.UnregisterPresence();
                        }
                        else
                        {
                            ACDQueue acdQueue = objTC as ACDQueue;
                            if (acdQueue != null)
                            {
                                acdQueue.UnregisterPresence();
                            }
                            else
                            {
                                RoutingPoint routingPoint = objTC as RoutingPoint;
                                if (routingPoint != null)
                                {
                                    routingPoint.UnregisterPresence();
                                }
                                else
                                {
                                    InteractionQueue interactionQueue = objTC as InteractionQueue;
                                    if (interactionQueue != null)
                                    {
                                        interactionQueue.UnregisterPresence();
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.Error("UnsubscribePresence Exception", ex);
                }
            });
        }
        #endregion

        #region DataContextNotFound
        /// <summary>
        /// Gets or sets the contact group found property />
        /// </summary>
        public object DataContextNotFound
        {
            get
            {
                return GetValue(DataContextNotFoundProperty);
            }
            // Unlike DataContextFound, this setter does no presence handling. It sets
            // lstPersonsNotFound's DataContext and raises PropertyChanged.
            set
            {
                SetValue(DataContextNotFoundProperty, value);
                lstPersonsNotFound.DataContext = value;
                OnPropertyChanged("DataContextNotFound");
            }
        }
        #endregion

        #region TCContextMenuOpening
        /// <summary>
        /// Gets or sets the tc_context_menu_opening (Before open the context menu)
        /// </summary>
        public bool TCContextMenuOpening
        {
            get
            {
                return (bool)GetValue(TCContextMenuOpeningProperty);
            }
            set
            {
                SetValue(TCContextMenuOpeningProperty, value);
                OnPropertyChanged("TCContextMenuOpening");
            }
        }
        #endregion
        /// <summary>
        /// Each read resolves IToolbarWindow from the container and checks
        /// ApplicationCore.ShowMain. It returns Visible when ShowMain is true and Collapsed
        /// otherwise. No change notification exists, so bindings read it only when they
        /// re-evaluate.
        /// </summary>
        public Visibility IsIWInMainMode
        {
            get
            {
                IToolbarWindow toolbarWindow = ContainerAccessPoint.Container.Resolve<IToolbarWindow>();
                IApplicationCore appCore = toolbarWindow.Model.ApplicationCore;
                if(appCore.ShowMain)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The handler is raised synchronously on the calling thread. The dispatcher-aware setters
        /// call it only from the UI thread.
        /// </summary>
        protected void OnPropertyChanged(String name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        private void FilterComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selections are ignored until InitializeCombo is true and at least one host view is
            // set. This keeps selection changes made while the combo box is being filled from
            // triggering a search.
            if ((teamCommunicatorView == null && tcPopupInteractionView == null) || !InitializeCombo)
            {
                return;
            }

            ComboBox comboBox = sender as ComboBox;

            if (comboBox == null)
            {
                return;
            }

            // Only a RefString selection is handled. Its ID becomes the selector filter, and that
            // assignment re-runs the search before the match-count visibility is refreshed.
            RefString comboValue = comboBox.SelectedValue as RefString;
            if (comboValue == null)
            {
                return;
            }

            SelectorFilter = comboValue.ID;

            RefreshVisibilityNBContactFoundMatching();
        }

        // To put focus on searchTextBox when dropdown is closed
        private void FilterComboBox_DropDownClosed(object sender, EventArgs e)
        {
            // Sets both keyboard focus and logical focus, so typing goes straight back into the
            // search box after the list closes.
            if (searchTextBox != null)
            {
                Keyboard.Focus(searchTextBox);
                searchTextBox.Focus();
            }
        }

        // To put focus on searchTextBox when enter Key is pressed on the combobox
        private void FilterComboBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Only Enter moves focus. Other keys leave focus on the combo box.
            if (e.Key == Key.Enter)
            {
                if (searchTextBox != null)
                {
                    Keyboard.Focus(searchTextBox);
                    searchTextBox.Focus();
                }
            }
        }

       
        /// <summary>
        /// GetModel
        /// </summary>
        public ITeamCommunicatorViewModel GetModel()
        {
            // The team communicator view takes priority over the popup when both are set. The
            // method returns null when neither is set, and every caller checks for that.
            if (teamCommunicatorView != null)
            {
                return teamCommunicatorView.Model;
            }
            else if (tcPopupInteractionView != null)
            {
                return tcPopupInteractionView.Model;
            }
            return null;
        }

        public Torravan.Desktop.Modules.TeamCommunicator.ActiveConsultation.IActiveConsultations GetActiveConsultation()
        {
            // Active consultations come only from the popup host. In the main team communicator
            // view this returns null, and so does the ActiveConsultation property.
            if (tcPopupInteractionView != null)
            {
                return tcPopupInteractionView.ActiveConsultations;
            }
            return null;
        }
    }
}
