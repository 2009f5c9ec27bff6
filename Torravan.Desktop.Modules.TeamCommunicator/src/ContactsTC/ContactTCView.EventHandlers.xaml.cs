/*
 * Drives a contact search view's life cycle and the events that feed it. The load handler runs
 * only while the view is visible. It wires the search box and a generic view event, then picks the
 * favorites, config, recents and UCS sources from the hosting view model. For the dialer it also
 * starts tracking active consultations, then settles the initial show mode from task permissions.
 * The unload handler detaches what the load attached and resets the results and counters. The
 * other handlers run after a load and rely on the fields it set; several first re-post themselves
 * to the UI dispatcher. UCS directory results become contacts that are added to the found list and
 * filtered by ShowFilter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Automation.Peers;
using System.Windows.Input;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.TeamCommunicator.Common;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.TeamCommunicator.LuceneTC;
using Torravan.Desktop.Modules.TeamCommunicator.TCManager;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.Modules.TeamCommunicator.ActiveConsultation;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.TeamCommunicator.Properties;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Contacts;
using Torravan.Desktop.Modules.Windows.CrossData.TeamCommunicator;
using Torravan.Desktop.Modules.TeamCommunicator.CrossData;
using Torravan.Desktop.Modules.Contacts.Events;
using Torravan.Desktop.Modules.Contacts.Requests;
using ComboBox=System.Windows.Controls.ComboBox;

using Torravan.Desktop.Modules.Contacts.General;

namespace Torravan.Desktop.Modules.TeamCommunicator.ContactsTC
{
    public partial class ContactTCView
    {
        /// <summary>
        /// All work happens only when the view is visible at load time. A load while hidden just
        /// logs, and leaves every field and subscription as the previous load or unload left it.
        /// </summary>
        void MyContactTC_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.IsVisible == true)
            {
                log.Debug("MyContactTC_Loaded ,Begin (this.IsVisible)");

                // Resets the consultation state on each visible load so a value from an earlier
                // load does not carry over.
                OnceActiveConsultationAllow = stateActiveConsultation.None;

                // Marks this instance as the currently active view; MyContactTC_UnLoaded sets it
                // back to null.
                ActivedContactTCView = this;

                if(ContainerAccessPoint.Container != null)
                {
                    IViewManager manager = ContainerAccessPoint.Container.Resolve<IViewManager>();
                }

                // An already set container is kept, and the global one is used only when none is
                // set; the container.Resolve calls later in this method depend on this.
                if (container == null)
                {
                    container = ContainerAccessPoint.Container;
                }

                // Both out values may come back null, so every later use of searchTextBox or
                // teamCommunicatorView is guarded.
                GetUserControlComboBoxExt(out searchTextBox, out teamCommunicatorView);
                // The view model read here drives the show-mode, grouping and filter setup near
                // the end of this method; when it is null that whole block is skipped.
                ITeamCommunicatorViewModel viewModel = GetModel();
                InteractionCurrent = GetInteraction();

                if (searchTextBox != null)
                {
                    // These three handlers are removed again in MyContactTC_UnLoaded, so attach
                    // and detach stay paired across repeated loads.
                    searchTextBox.Search += new RoutedEventHandler(searchTextBox_Search);
                    searchTextBox.EnterSelected += new RoutedEventHandler(searchTextBox_EnterSelected);
                    searchTextBox.HasFocus += new RoutedEventHandler(searchTextBox_HasFocus);
                }

                IEventAggregator eventAggregator = null;
                if (ContainerAccessPoint.Container != null)
                {
                    eventAggregator = ContainerAccessPoint.Container.Resolve<IEventAggregator>();
                }
                if (eventAggregator != null)
                {
                    // Passing true keeps a strong reference to the handler in the aggregator until
                    // the saved token is used to unsubscribe on unload.
                    subscriptionTokenActionEventHandler = eventAggregator.GetEvent<GenericViewEvent>().Subscribe(ActionEventHandler, ThreadOption.PublisherThread, true);
                }

                Create();
                InitRole();

                // There are two hosting cases, embedded in the team communicator view or inside
                // the interaction popup. The embedded view is checked first, so the popup branch
                // runs only when teamCommunicatorView is null.
                if (teamCommunicatorView != null || tcPopupInteractionView != null)
                {
                    if (teamCommunicatorView != null)
                    {
                        ContextContactTC = teamCommunicatorView.ContextContactTC;
                        teamCommunicatorViewModel = teamCommunicatorView.Model as TeamCommunicatorViewModel;
                        if (teamCommunicatorViewModel != null)
                        {
                            // The flag makes the embedded path attach the switch-over handler at
                            // most once for the life of this instance. Unload neither detaches it
                            // on this path nor resets the flag.
                            if (!registerStatServerSwitchedOver)
                            {
                                presenceService = teamCommunicatorViewModel.PAMService;
                                if (presenceService != null)
                                {
                                    presenceService.StatServerSwitchedOver += presenceService_StatServerSwitchedOver;
                                }
                                registerStatServerSwitchedOver = true;
                            }

                            // Attached on every visible load in both branches and detached on
                            // unload in both, so it stays at one subscription per loaded period.
                            teamCommunicatorViewModel.EventNotifyPropChanged += teamCommunicatorViewModel_EventNotifyPropChanged;

                            // In the embedded view the favorites always come from the view model's
                            // shared list.
                            contactBaseFavorites = teamCommunicatorViewModel.LuceneFavorites;
                        }
                    }
                    else if (tcPopupInteractionView != null)
                    {
                        ContextContactTC = tcPopupInteractionView.ContextContactTC;
                        teamCommunicatorViewModel = tcPopupInteractionView.Model as TeamCommunicatorViewModel;
                        if (teamCommunicatorViewModel != null)
                        {
                            // The popup path has no such flag, so each load of the popup attaches
                            // the handler once, and the unload handler removes it.
                            presenceService = teamCommunicatorViewModel.PAMService;
                            if (presenceService != null)
                            {
                                // Removing before adding leaves exactly one subscription, even if
                                // a load is not preceded by a matching unload.
                                presenceService.StatServerSwitchedOver -= presenceService_StatServerSwitchedOver;
                                presenceService.StatServerSwitchedOver += presenceService_StatServerSwitchedOver;
                            }
                            
                            teamCommunicatorViewModel.EventNotifyPropChanged += teamCommunicatorViewModel_EventNotifyPropChanged;

                            // Only the dialer context gets per-interaction favorites. Other popup
                            // contexts fall through to the shared-list fallback at the end of this
                            // branch.
                            if (ContextContactTC == eContextContactTC.InteractionDialer)
                            {
                                // Set only when the manager's per-case cache already holds
                                // favorites for this case, which skips building a new list below.
                                bool LInstanceReloaded = false;
                                ITeamCommunicatorManager teamCommunicatorManager = container.Resolve<ITeamCommunicatorManager>();

                                if (InteractionCurrent != null)
                                {
                                    // The cache is keyed by case id, so every interaction of the
                                    // same case is handed the same favorites object.
                                    string caseId = InteractionCurrent.CaseId;
                                    if (teamCommunicatorManager != null && teamCommunicatorManager.LuceneInteractionFavorites != null &&
                                        teamCommunicatorManager.LuceneInteractionFavorites.ContainsKey(caseId))
                                    {
                                        // Use the Lucene contacts that belong to the existing call
                                        teamCommunicatorViewModel.LuceneIxnFavorites = teamCommunicatorManager.LuceneInteractionFavorites[caseId];
                                        contactBaseFavorites = teamCommunicatorViewModel.LuceneIxnFavorites;
                                        LInstanceReloaded = true;
                                    }
                                }
                                if (!LInstanceReloaded)
                                {
                                    // If you are creating a new interaction that it's not consultation and not extended and the teamCommunicatorViewModel.LuceneFavorites wasn't loaded from a file
                                    IInteractionManager interactionsManager = container.Resolve<IInteractionManager>();
                                    // If any condition here fails, or corpFavs is null, nothing is
                                    // built or cached, and the fallback after this block decides
                                    // the favorites source.
                                    if (InteractionCurrent != null && interactionsManager.IsMainInteractionInMainBundle(InteractionCurrent) && teamCommunicatorViewModel.LuceneFavorites != null && !teamCommunicatorViewModel.LuceneFavorites.IsCorporateFavoriteListFromFile)
                                    {
                                        // The options come from the interaction's contextual
                                        // configuration, so the corporate favorites list can
                                        // differ from one interaction to another.
                                        var teamCommunicatorOptions = TeamCommunicatorOptions.CreateNewInstance(InteractionCurrent.ContextualConfigManager);
                                        string[] corpFavs = teamCommunicatorOptions.CorporateFavorites;
                                        if (corpFavs != null)
                                        {
                                            // The steps run in this order: names are set before
                                            // Initialize, and the view model is attached before
                                            // Reload.
                                            ILuceneIxnFavorites teamComFavoritesIxn = container.Resolve<ILuceneIxnFavorites>();
                                            teamComFavoritesIxn.CorpFavsNames = new List<string>(corpFavs);
                                            teamComFavoritesIxn.Initialize();

                                            teamCommunicatorViewModel.LuceneIxnFavorites = teamComFavoritesIxn;
                                            contactBaseFavorites = teamCommunicatorViewModel.LuceneIxnFavorites;
                                            (teamComFavoritesIxn as LuceneIxnFavorites).TeamCommunicatorViewModel = teamCommunicatorViewModel;
                                            teamComFavoritesIxn.Reload();

                                            if (teamCommunicatorManager != null)
                                            {
                                                // Memorize the reloaded favorites catalog
                                                string caseId = InteractionCurrent.CaseId;
                                                if (teamCommunicatorManager.LuceneInteractionFavorites != null)
                                                {
                                                    // Reaching this line means the earlier ContainsKey
                                                    // check failed for this case id, so the key is new
                                                    // when added. The next dialer load for the same case
                                                    // takes the cached branch above.
                                                    teamCommunicatorManager.LuceneInteractionFavorites.Add(caseId, teamComFavoritesIxn as LuceneIxnFavorites);
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // contactBaseFavorites is a field, so a value set by an earlier load
                            // also counts as set here. Only a still-null field falls back to the
                            // shared list.
                            if (contactBaseFavorites == null)
                            {
                                contactBaseFavorites = teamCommunicatorViewModel.LuceneFavorites;
                            }
                        }
                    }

                    if (teamCommunicatorViewModel != null)
                    {
                        // These references are copied from whichever view model was found.
                        // observableCollectionContactDirectory is replaced with a new empty
                        // collection on each load.
                        contactBaseConfig = teamCommunicatorViewModel.LuceneConfig;
                        contactBaseRecents = teamCommunicatorViewModel.LuceneRecents;
                        contactBaseUCS = teamCommunicatorViewModel.LuceneUCS;
                        observableCollectionContactDirectory = new ObservableCollection<IIWContact>();
                        contactUCSRequestResponse = teamCommunicatorViewModel.ContactUCSRequestResponse;
                        contactAttributes = teamCommunicatorViewModel.ContactAttributes;
                    }
                }

                if (textBox != null)
                {
                    textBox.Focus();
                    Keyboard.Focus(textBox);
                    FocusManager.SetIsFocusScope(textBox, true);
                }

                // if config-files aren't loaded => load them
                if (ContextContactTC == eContextContactTC.InteractionDialer && teamCommunicatorViewModel != null)
                {
                    // With startup loading turned off, the dialer starts building the config index
                    // when it is first shown, if that index is not loaded yet.
                    // searchTextBox_HasFocus repeats the same check later.
                    if (TeamCommunicatorOptions.Default != null)
                    {
                        if (!TeamCommunicatorOptions.Default.LoadLuceneAtStartup && contactBaseConfig != null && !contactBaseConfig.IsIndexLoaded())
                        {
                            teamCommunicatorViewModel.startConfigSearchIndex();
                        }
                    }
                }

                if (ContextContactTC == eContextContactTC.InteractionDialer)
                {
                    // Consultation tracking applies to the dialer context only. If no consultation
                    // service is found, neither the list nor the party watchers are set up.
                    IActiveConsultations asActiveConsult = GetActiveConsultation();
                    if (asActiveConsult != null)
                    {
                        // This list is released and rebuilt in Parties_CollectionChanged, and
                        // released and dropped on unload.
                        ActiveConsultationsCollection = asActiveConsult.GetListActiveConsultations(InteractionCurrent);
                        
                        IInteractionManager interactionsManager = container.Resolve<IInteractionManager>();
                        // ToList takes a copy of the manager's interactions, so the loop below
                        // runs over a fixed snapshot.
                        IList<IInteraction> CopyListInteractions = interactionsManager.Interactions.ToList();

                        InteractionsPartiesChanged = new List<IInteraction>();
                        if (InteractionCurrent != null)
                        {
                            foreach (IInteraction oneInteraction in CopyListInteractions)
                            {
                                // Picks the other non-idle interactions of the same case in a
                                // different bundle. For example, with the current interaction in
                                // case C1 and bundle B1, a non-idle interaction in C1 and B2 is
                                // tracked, while one in C1 and B1, or an idle one, is not.
                                if (oneInteraction.CaseId == InteractionCurrent.CaseId && oneInteraction.BundleId != InteractionCurrent.BundleId
                                    && oneInteraction.IsIdle == false)
                                {
                                    InteractionsPartiesChanged.Add(oneInteraction);
                                }
                            }
                        }

                        foreach (IInteraction onePartyItem in InteractionsPartiesChanged)
                        {
                            // Each tracked interaction's party collection is watched, so the
                            // consultation list is rebuilt when its parties change. The cast
                            // through object converts the declared type to
                            // INotifyCollectionChanged, and the same cast is used to detach on
                            // unload.
                            if(onePartyItem.InteractionParties != null)
                            {
                                ((INotifyCollectionChanged)(object)onePartyItem.InteractionParties).CollectionChanged += Parties_CollectionChanged;
                            }
                        }
                    }
                }

                if (viewModel != null)
                {
                    // A model interaction with an active consultation always starts on favorites;
                    // otherwise the view model's initial mode is used. For example, an interaction
                    // with a consultation under way opens on favorites even when the initial mode
                    // is history.
                    ShowMode = viewModel.IsModelInteraction && IsActiveConsultation() ? ModeTeamCommunicator.showFavorites : (viewModel != null ? viewModel.InitialShowMode : ModeTeamCommunicator.showFavorites);

                    if (TeamCommunicatorOptions.Default != null)
                    {
                        // With view-all permission, the default mode is kept as it is. A favorites
                        // or history mode whose permission is missing, or an Unknown mode, is
                        // turned into the default mode.
                        if (TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewAll"])
                        {
                            if (ShowMode != ModeTeamCommunicator.defaultMode)
                            {
                                if (!TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewFavorites"] && ShowMode == ModeTeamCommunicator.showFavorites)
                                {
                                    ShowMode = ModeTeamCommunicator.defaultMode;
                                }
                                if (!TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewRecentCalls"] && ShowMode == ModeTeamCommunicator.showHistoric)
                                {
                                    ShowMode = ModeTeamCommunicator.defaultMode;
                                }
                                if (ShowMode == ModeTeamCommunicator.Unknown)
                                {
                                    ShowMode = ModeTeamCommunicator.defaultMode;
                                }
                            }
                        }
                        else
                        {
                            // Without view-all permission the default mode is not offered. Default
                            // or Unknown becomes favorites if that is allowed, else history if
                            // that is allowed, else Unknown.
                            if (ShowMode == ModeTeamCommunicator.defaultMode || ShowMode == ModeTeamCommunicator.Unknown)
                            {
                                if (TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewFavorites"])
                                {
                                    ShowMode = ModeTeamCommunicator.showFavorites;
                                }
                                else if (TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewRecentCalls"])
                                {
                                    ShowMode = ModeTeamCommunicator.showHistoric;
                                }
                                else
                                {
                                    ShowMode = ModeTeamCommunicator.Unknown;
                                }
                            }
                            else
                            {
                                // A favorites mode without its permission moves to history when
                                // history is allowed. For example, with favorites denied and
                                // recent calls allowed, favorites becomes history, and the next
                                // check then keeps it.
                                if (!TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewFavorites"] && ShowMode == ModeTeamCommunicator.showFavorites)
                                {
                                    if (TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewRecentCalls"])
                                    {
                                        ShowMode = ModeTeamCommunicator.showHistoric;
                                    }
                                    else
                                    {
                                        ShowMode = ModeTeamCommunicator.Unknown;
                                    }
                                }
                                // Runs after the favorites check, so a mode just moved to history
                                // is checked again; it passes, because that move required history
                                // to be allowed.
                                if (!TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewRecentCalls"] && ShowMode == ModeTeamCommunicator.showHistoric)
                                {
                                    if (TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewFavorites"])
                                    {
                                        ShowMode = ModeTeamCommunicator.showFavorites;
                                    }
                                    else
                                    {
                                        ShowMode = ModeTeamCommunicator.Unknown;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without loaded options the mode is Unknown, whatever the view model
                        // asked for.
                        ShowMode = ModeTeamCommunicator.Unknown;
                    }
                    
                    Grouping = viewModel.InitialShowByGroup;
                    // In the manual-dial target the selector filter is left untouched, both here
                    // and in the later assignment.
                    if (!ActionTarget.TeamCommunicatorManualDial.Equals(TCActionTarget))
                    {
                        // The filter is set twice: first through the setter that skips searching,
                        // before InitCombo, and then through the property after SearchFilter has
                        // been copied from the box.
                        SetSelectorFilterWithoutSearch(viewModel.InitialSelectorFilter);
                    }
                    InitCombo();
                    
                    if (searchTextBox != null)
                    {
                        // The search filter starts from whatever text is already in the search
                        // box.
                        SetValue(SearchFilterProperty, searchTextBox.Text);
                    }
                    if (!ActionTarget.TeamCommunicatorManualDial.Equals(TCActionTarget))
                    {
                        SelectorFilter = viewModel.InitialSelectorFilter;
                    }
                }

                FilterComboBox.DropDownClosed += new System.EventHandler(FilterComboBox_DropDownClosed);
                FilterComboBox.KeyUp += new System.Windows.Input.KeyEventHandler(FilterComboBox_KeyUp);

                log.Debug("MyContactTC_Loaded ,End");
            }
            else
            {
                log.Debug("MyContactTC_Loaded, but the control is not Visible");
            }
        }
        /// <summary>
        /// The presence service may raise this event off the UI thread. The handler then re-posts
        /// itself to the dispatcher at Send priority and returns, and BeginInvoke passes sender and
        /// e back in the order of the handler's signature.
        /// </summary>
        void presenceService_StatServerSwitchedOver(object sender, EventArgs e)
        {
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new EventHandler(presenceService_StatServerSwitchedOver), sender, new object[] { e });
                return;
            }

            // Empties the found results after a switch-over. If DataContextFound is not an
            // ObservableCollection<ObjectTC>, nothing is cleared.
            ObservableCollection<ObjectTC> LListFound = DataContextFound as ObservableCollection<ObjectTC>;
            if (LListFound != null)
            {
                log.Info("Clean DataContextFound on StatServerSwitchedOver");
                LListFound.Clear();
            }
        }
        /// <summary>
        /// This uses the same re-post pattern as the switch-over handler, so the list below is only
        /// touched on the UI thread.
        /// </summary>
        void Parties_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new NotifyCollectionChangedEventHandler(Parties_CollectionChanged), sender, new object[] { e });
                return;
            }

            // Without a consultation service the list is left as it is.
            if (ActiveConsultation == null)
                return;

            // Releases the old objects before clearing, then rebuilds the list from the current
            // interaction so it matches the current parties.
            ActiveConsultation.ReleaseActiveConsultObjectTC(ActiveConsultationsCollection);
            ActiveConsultationsCollection.Clear();
            ActiveConsultationsCollection = ActiveConsultation.GetListActiveConsultations(InteractionCurrent);
        }
        /// <summary>
        /// Delayed index loading: the first focus on the search box starts the config index when
        /// startup loading is off. This handler reads contactBaseConfig, which MyContactTC_Loaded
        /// sets.
        /// </summary>
        void searchTextBox_HasFocus(object sender, RoutedEventArgs e)
        {
            if (teamCommunicatorViewModel != null)
            {
                if (TeamCommunicatorOptions.Default != null)
                {
                    // User can decide if it wants to load the Lucene on startup or no. Because in some cases, the Lucene is useless, so it should not be loaded.
                    if (!TeamCommunicatorOptions.Default.LoadLuceneAtStartup && !contactBaseConfig.IsIndexLoaded())
                    {
                        teamCommunicatorViewModel.startConfigSearchIndex();
                    }
                }            
            }
        }
        /// <summary>
        /// Enter acts only on non-empty text that passes the phone number check, and only with call
        /// permission. Any other text leaves the box unchanged.
        /// </summary>
        void searchTextBox_EnterSelected(object sender, RoutedEventArgs e)
        {
            if (!String.IsNullOrEmpty(searchTextBox.Text))
            {
                if (MediaInfo.IsStringValidPhoneNumberTeamCommunicator(searchTextBox.Text))
                {
                    if(TeamCommunicatorOptions.Default.Task["InteractionWorkspace.Voice.canMakeCall"])
                    {
                        // The typed text becomes the display name of the not-found person. The
                        // media is chosen from the same text after cleaning with the configured
                        // supported-character pattern, which stays null when CoreOptions is
                        // absent.
                        personNoFound.DisplayName = searchTextBox.Text;

                        string pattern = null;
                        CoreOptions CPOptions = CoreOptions.Default;
                        if (CPOptions != null)
                        {
                            pattern = CPOptions.ExpressionPhoneNumberSupportedChars;
                        }

                        personNoFound.WhatIsDefaultMedia(Utils.CleanContent(searchTextBox.Text, pattern));
                        // After the action the box is emptied, so a second Enter on the same text
                        // does nothing until new text is typed.
                        ActionToPerson();
                        searchTextBox.Text = "";
                    }
                }
            }
        }

        /// <summary>
        /// Undoes the visible-load wiring: it detaches handlers and subscriptions, releases
        /// consultation objects and resets the result counters.
        /// </summary>
        void MyContactTC_UnLoaded(object sender, RoutedEventArgs e)
        {
            log.Debug("MyContactTC_UnLoaded ,Begin");

            // Cleared first, so this instance is no longer reported as the active view during the
            // teardown below.
            ActivedContactTCView = null;

            if (searchTextBox != null)
            {
                searchTextBox.Search -= searchTextBox_Search;
                searchTextBox.EnterSelected -= searchTextBox_EnterSelected;
                searchTextBox.HasFocus -= searchTextBox_HasFocus;
            }
            if (teamCommunicatorViewModel != null)
            {
                // Both branches detach the same handler; the popup branch also detaches the
                // switch-over handler that its load attached.
                if (teamCommunicatorView != null)
                {
                    teamCommunicatorViewModel.EventNotifyPropChanged -= teamCommunicatorViewModel_EventNotifyPropChanged;
                }
                else if (tcPopupInteractionView != null)
                {
                    teamCommunicatorViewModel.EventNotifyPropChanged -= teamCommunicatorViewModel_EventNotifyPropChanged;
                    if (presenceService != null)
                    {
                        presenceService.StatServerSwitchedOver -= presenceService_StatServerSwitchedOver;
                    }
                }
            }
            // Unsubscribes with the token saved at load, which also releases the strong reference
            // kept by that subscription.
            IEventAggregator eventAggregator = ContainerAccessPoint.Container.Resolve<IEventAggregator>();
            eventAggregator.GetEvent<GenericViewEvent>().Unsubscribe(subscriptionTokenActionEventHandler);

            // Objects are released before the list is cleared and dropped, the same order
            // Parties_CollectionChanged uses.
            if (ActiveConsultationsCollection != null)
            {
                if (ActiveConsultation != null)
                {
                    ActiveConsultation.ReleaseActiveConsultObjectTC(ActiveConsultationsCollection);
                }
                ActiveConsultationsCollection.Clear();
                ActiveConsultationsCollection = null;
            }

            // Detaches the party watchers from the same interactions they were attached to on
            // load. The detach must come before Clear, because the list is the only record of
            // those interactions.
            if (InteractionsPartiesChanged != null)
            {
                foreach (IInteraction OneInteraction in InteractionsPartiesChanged)
                {
                    if (OneInteraction.InteractionParties != null)
                    {
                        ((INotifyCollectionChanged)(object)OneInteraction.InteractionParties).CollectionChanged -= Parties_CollectionChanged;
                    }
                }
                InteractionsPartiesChanged.Clear();
            }
            // A new empty collection replaces the found results rather than clearing the old one,
            // and all three counters return to zero so the next load starts fresh.
            DataContextFound = new ObservableCollection<ObjectTC>();
            NBContactExternalFoundMatching = 0;
            MoreFavorites = 0;
            NBContactInternalFoundMatching = 0;
            log.Debug("MyContactTC_UnLoaded ,End");
        }

        /// <summary>
        /// Every GenericViewEvent reaches this handler. Only events for this view's Context with
        /// target "ContactTCView" are handled, and each entry in the action array is processed in
        /// order.
        /// </summary>
        public void ActionEventHandler(object EventObject)
        {            
            GenericEvent ev = EventObject as GenericEvent;
            int l = 0;
            string ContextId = GestDictionnary.GetContextId(Context);
            if (ev == null || ev.Context != Context || ev.Target != "ContactTCView")
            {
                return;
            }

            object[] listAction = ev.Action;
            l = listAction.Length;
            for (int j = 0; j < l; j++)
            {
                // Entries that are not GenericAction, or whose Action is not a string, are skipped
                // without stopping the loop.
                GenericAction action = listAction[j] as GenericAction;
                if (action == null)
                {
                    continue;
                }

                string message = action.Action as string;
                object[] parameters = action.Parameters;

                if (message == null)
                {
                    continue;
                }
                switch (message)
                {
                    // BeforeCloseFavorite is the only message handled; every other message falls
                    // to the default case and does nothing.
                    case "BeforeCloseFavorite":
                        {
                            // The first parameter is read as a dictionary holding the ObjectTC and
                            // the dialog result under those keys.
                            if (parameters == null || parameters.Length < 1)
                            {
                                break;
                            }
                            ObjectTC LObjectTC = (parameters[0] as IDictionary<string, object>).TryGetValue("ObjectTC") as ObjectTC;
                            object LDialogResult = (parameters[0] as IDictionary<string, object>).TryGetValue("DialogResult");
                            // Only an OK result marks the contact as a favorite, updates the
                            // favorites index and empties the config, favorites and recents
                            // caches. Any other result skips this and goes straight to the
                            // cleanup.
                            if (LDialogResult != null && LDialogResult is System.Windows.Forms.DialogResult && (System.Windows.Forms.DialogResult)LDialogResult == System.Windows.Forms.DialogResult.OK)
                            {
                                LObjectTC.Favorite = eFavoritePerson.Favorite;
                                if (contactBaseFavorites != null)
                                {
                                    contactBaseFavorites.UpdateContact(LObjectTC);
                                }

                                EmptyCacheFromLuceneFavorites();

                                contactBaseConfig.emptyCache();
                                if (contactBaseFavorites != null)
                                {
                                    contactBaseFavorites.emptyCache();
                                }
                                contactBaseRecents.emptyCache();
                            }
                            // Both outcomes clear the results and close the favorite view.
                            ClearResults();
                            CloseFavoriteView();
                            break;
                        }                            
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// The Search event only copies the box's text into SearchFilter; any further effect comes
        /// from that property.
        /// </summary>
        void searchTextBox_Search(object sender, RoutedEventArgs e)
        {
            SearchFilter = searchTextBox.Text;
        }

        /// <summary>
        /// Handles view-model notifications: totalCount sets the external match count, ErrorMessage
        /// publishes an alert, and a true isFinished turns the UCS results into contacts. The
        /// dispatcher re-post comes first so all of this runs on the UI thread.
        /// </summary>
        void teamCommunicatorViewModel_EventNotifyPropChanged(object sender, EventArgs e)
        {
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new Torravan.Desktop.Modules.Contacts.Requests.InfoEventHandler(teamCommunicatorViewModel_EventNotifyPropChanged), sender, new object[] { e });
                return;
            }

            InfoPropEventArgs args = e as InfoPropEventArgs;
            if (args == null)
            {
                return;
            }
            // The total is taken only when the value is a boxed int; a value of any other type
            // leaves the count unchanged.
            if ((args != null) &&
                (args.PropertyName == "totalCount") && (args.PropertyValue is int))
            {
                NBContactExternalFoundMatching = (int)args.PropertyValue;
            }
            // An empty message publishes nothing. A non-empty one is logged and sent as the only
            // parameter of the FailContactRequest alert.
            if ("ErrorMessage".Equals(args.PropertyName) && !string.IsNullOrEmpty((string)args.PropertyValue))
            {
                if (log != null)
                {
                    log.Debug("teamcommunicator.UCS Error event." + ((string)args.PropertyValue));
                }

                var AlertEvent = eventAggregator.GetEvent<AlertEvent>();
                var AlertEventDetail =
                new AlertError(TeamCommunicatorAlertSection.ContactTCView)
                {
                    Id = "TeamCommunicator.ContactTCView.FailContactRequest",
                    Target = "Text",
                    Parameters = new object[] { args.PropertyValue }
                };
                AlertEvent.Publish(AlertEventDetail);
            }

            // The value is cast to bool, so only a true isFinished builds contacts. An error
            // response instead marks the external count.
            if ("isFinished".Equals(args.PropertyName) && (bool)args.PropertyValue)
            {
                if (!contactUCSRequestResponse.isError)
                {
                    if (log != null)
                    {
                        log.Debug("teamcommunicator.UCS IsFinished event.");
                    }

                    ObservableCollection<ObjectTC> LContactsServer = new System.Collections.ObjectModel.ObservableCollection<ObjectTC>();

                    // Only fields named in the valid displayed columns are mapped to the named
                    // properties below.
                    string[] LContactAttributes = contactAttributes.GetValidDirectoryDisplayedColumnsFieldNames();

                    Contact contactTC;
                    ObservableCollection<IDataContact> listDataContacts;
                    foreach (IIWContact oneIWContact in observableCollectionContactDirectory)
                    {
                        // The contact key is the directory id with a "ucs" prefix; for example, id
                        // 42 becomes "ucs42".
                        contactTC = new Contact(container, "ucs" + oneIWContact.Id, agent);

                        listDataContacts = oneIWContact.ListDataContact;

                        List<string> customDisplayColumns = new List<string>();
                        // For each displayed column that matches a data contact's name, FirstName
                        // and LastName take its primary value. PhoneNumber and EmailAddress are
                        // filled from the attribute values instead.
                        foreach (string attributeTC in LContactAttributes)
                        {
                            foreach (IDataContact dataContact in listDataContacts)
                            {
                                if (attributeTC == dataContact.Name)
                                {
                                    if (attributeTC.CompareTo("FirstName") == 0)
                                    {
                                        contactTC.FirstName = dataContact.PrimaryValue;
                                    }

                                    if (attributeTC.CompareTo("LastName") == 0)
                                    {
                                        contactTC.LastName = dataContact.PrimaryValue;
                                    }

                                    if (attributeTC.CompareTo("PhoneNumber") == 0)
                                    {
                                        string primaryValue = dataContact.PrimaryValue.ToString();
                                        // Each non-null value overwrites the previous one, so the
                                        // last non-null entry wins. For example, values null, "x"
                                        // and "y" leave PhoneNumber as "y".
                                        foreach (IContactAttributeInfo attributeInfo in dataContact.attributeInfo)
                                        {
                                            if (attributeInfo.Value != null)
                                            {
                                                contactTC.PhoneNumber = attributeInfo.Value.ToString();

                                            }
                                        }
                                    }

                                    if (attributeTC.CompareTo("EmailAddress") == 0)
                                    {
                                        string primaryValue = dataContact.PrimaryValue.ToString();
                                        foreach (IContactAttributeInfo attributeInfo in dataContact.attributeInfo)
                                        {
                                            if (attributeInfo.Value != null)
                                            {
                                                contactTC.EmailAddress = attributeInfo.Value.ToString();
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Resolved again for each directory contact inside the loop.
                        ITeamComContactObjectManager teamComContactManagerView = container.Resolve<ITeamComContactObjectManager>();
                        // Unlike the column mapping above, this loop covers every data contact,
                        // displayed or not, adding its team communicator data and a custom
                        // attribute.
                        foreach (IDataContact dataContact in listDataContacts)
                        {
                            ITeamCommunicatorDataContact teamComDataContact = teamComContactManagerView.GetContactTeamComDataContact(dataContact);
                            if (teamComDataContact != null)
                            {
                                contactTC.TeamComDataContacts.Add(teamComDataContact);
                            }

                            // Dynamically create the attributes and display columns
                            contactTC.SetCustomContactAttribute(dataContact.Name, dataContact.PrimaryValue);
                        }

                        // The media list is refreshed only after all attributes and data contacts
                        // are set, so it reflects the finished contact.
                        contactTC.RefreshMediaList();
                        LContactsServer.Add(contactTC);
                    }

                    // Favorite flags are applied to the whole batch before it joins the found
                    // list.
                    if (contactBaseFavorites != null)
                    {
                        contactBaseFavorites.CheckFavorites(LContactsServer);
                    }

                    ObservableCollection<ObjectTC> LListFound = DataContextFound as ObservableCollection<ObjectTC>;
                    if (LListFound != null)
                    {
                        // The new contacts are appended, so UCS results sit alongside items
                        // already in the found list.
                        LListFound.AddRange(LContactsServer);
                    }

                    DynamicsSwitchSource(true);

                    // Removing before adding leaves exactly one ShowFilter subscription, however
                    // many result batches arrive.
                    listingDataViewFound.Filter -= ShowFilter;
                    listingDataViewFound.Filter += ShowFilter;

                }
                else
                {
                    // On error the count is set to -1, a value that differs from a count of zero
                    // matches.
                    NBContactExternalFoundMatching = -1;
                }
            }
        }
        /// <summary>
        /// Builds the split button's context menu in the tunneling preview phase, before the
        /// button's own mouse-down handling.
        /// </summary>
        void SplitButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            PreCreateSplitButtonContextMenu(sender);
        }

        /// <summary>
        /// Counts items seen (ItemCount) and items accepted (ItemVisible). In the default mode it
        /// returns at once, which leaves Accepted at its default of true and the counters
        /// unchanged. Neither counter is reset in this method.
        /// </summary>
        void ShowFilter(object sender, FilterEventArgs e)
        {
            if (ShowMode == ModeTeamCommunicator.defaultMode)
                return;

            ObjectTC objectTCItem = e.Item as ObjectTC;
            ItemCount++;
            if (objectTCItem != null)
            {
                // Both branches accept the item and count it as visible, so every ObjectTC passes
                // this step. Items that are not ObjectTC are counted as seen but not as visible.
                if (!String.IsNullOrEmpty(SearchFilter) && ( ( ShowMode == ModeTeamCommunicator.showFavorites && objectTCItem.Favorite == eFavoritePerson.Favorite ) || (ShowMode == ModeTeamCommunicator.defaultMode || ShowMode == ModeTeamCommunicator.showHistoric) ) )
                {
                    ItemVisible++;
                    e.Accepted = true;
                }
                else
                {
                    ItemVisible++;
                    e.Accepted = true;
                }
            }

            if (DataContextFound is ObservableCollection<ObjectTC>)
            {
                int nbElt = ((ObservableCollection<ObjectTC>) DataContextFound).Count;
                // The count is finished once the number of items seen equals the collection size.
                // For example, with three found items the third call switches the source and
                // stores ItemVisible as the internal match count.
                if (ItemCount == nbElt)
                {
                    if (ItemVisible == 0)
                    {
                        DynamicsSwitchSource(false);
                    }
                    else
                    {
                        DynamicsSwitchSource(true);
                    }

                    NBContactInternalFoundMatching = ItemVisible;
                }
            }
            
            // In ungrouped favorites mode, IsObjectShown has the final say, but it can only turn
            // an accepted item into a rejected one.
            if (Grouping == false && ShowMode == ModeTeamCommunicator.showFavorites)
            {
                bool bffc = IsObjectShown(objectTCItem);
                e.Accepted = e.Accepted ? bffc : false;
            }
        }
        /// <summary>
        /// TCContextMenuOpening follows whether keyboard focus is inside the context menu; changes
        /// to any other property are ignored.
        /// </summary>
        void ContextMenu_IsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.Property.Name == "IsKeyboardFocusWithin")
            {
                if ((bool) e.NewValue == true)
                {
                    TCContextMenuOpening = true;
                }
                else
                {
                    TCContextMenuOpening = false;
                }
            }
        }

        /// <summary>
        /// Checks the not-found list first, then the found list, if that is an
        /// ObservableCollection&lt;ObjectTC&gt;. Both checks use Contains, so matching follows
        /// ObjectTC's Equals.
        /// </summary>
        public bool IsInContactTCView(ObjectTC objectTC)
        {
            if (_PersonListNotFound.Contains(objectTC))
            {
                return true;
            }

            ObservableCollection<ObjectTC> LListFound = DataContextFound as ObservableCollection<ObjectTC>;
            if (LListFound != null && LListFound.Contains(objectTC))
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Menu items carry their action in Tag. Items without a StructActionContact do nothing.
        /// </summary>
        void OnClickContextMenu(object sender, RoutedEventArgs args)
        {
            MenuItem item = sender as MenuItem;
            if (item != null)
            {
                StructActionContact LStructActionContact = item.Tag as StructActionContact;
                if (LStructActionContact != null)
                {
                    ActionToPerson(LStructActionContact);
                }
            }
        }

        /// <summary>
        /// The body matches HandleRequestNavigate; both hand any Hyperlink sender to StartHyperLink
        /// and ignore other senders.
        /// </summary>
        void HandleRequestNavigate_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Hyperlink hyperLink = sender as Hyperlink;
            if (hyperLink != null)
            {
                StartHyperLink(hyperLink);
            }
        }

        /// <summary>
        /// This is the routed-event form of the handler above, and it ends in the same
        /// StartHyperLink call.
        /// </summary>
        void HandleRequestNavigate(object sender, RoutedEventArgs e)
        {
            Hyperlink hyperLink = sender as Hyperlink;
            if (hyperLink != null)
            {
                StartHyperLink(hyperLink);
            }
        }
}
}
