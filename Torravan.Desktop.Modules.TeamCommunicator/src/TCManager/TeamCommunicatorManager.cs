/*
 * Opens and closes the Team Communicator search popups that appear under a button: popups for
 * calls and cases, for workbin actions, for e-mail address selection and for interaction search.
 * It also reacts to favourite-dialog events sent through the event aggregator. Each open method
 * first derives a key. It then hides a popup that is current under a different key, and registers
 * or reuses an entry for its own key in gestPopup. Next it sets up a TCPopupInteractionView as the
 * popup's child and opens the popup below the button. Events from the host window and the button
 * lead to HiddenPopup, which closes the current popup and drops its entry unless
 * KeepPopupReference marked that key; OpenLastPopupClosed can then reopen it from the saved
 * context. The constructor subscribes to GenericViewEvent and Initialize subscribes to CaseClosed,
 * and Release undoes both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.TeamCommunicator.TCPopupInteraction;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Input;
using Torravan.Desktop.Modules.TeamCommunicator.LuceneTC;


namespace Torravan.Desktop.Modules.TeamCommunicator.TCManager
{
    /// <summary>
    /// The open methods set WPF Popup and Window properties directly, with no dispatcher check, so
    /// they must be called on the UI thread. Only HiddenPopup moves itself onto the dispatcher.
    /// </summary>
    public class TeamCommunicatorManager: ITeamCommunicatorManager
    {
        /// <summary>
        /// Resolves IInteractionManager, IGestPopup and ILuceneFavorites. The popup views
        /// themselves are resolved through ContainerAccessPoint.Container, not through this field.
        /// </summary>
        private IUnityContainer container;        
        private readonly IViewManager viewManager;
        private readonly IEventAggregator aggregator;
        private readonly ILogger log;
        /// <summary>
        /// Holds the token from InitGestMemoPopup. UnregisterEvent needs it to remove the
        /// GenericViewEvent subscription.
        /// </summary>
        private SubscriptionToken subscriptionTokenActionEventHandler;        
        /// <summary>
        /// The popup store that every method shares. The current key, popup, host window and button
        /// are all read through it, and entries are added, looked up and removed by key.
        /// </summary>
        private IGestPopup gestPopup;
        /// <summary>
        /// Keys whose entry HiddenPopup must keep. KeepPopupReference adds them, and
        /// CleanPopupReference and OpenLastPopupClosed remove them.
        /// </summary>
        private HashSet<string> keepReference;
        /// <summary>
        /// Holds a copy of the popup's ContextI for each key, saved by KeepPopupReference.
        /// OpenLastPopupClosed reads each copy once and then removes it.
        /// </summary>
        private IDictionary<string, object> contextReference;
        /// <summary>
        /// Keyed by case id. No code in this class adds entries; they come in through
        /// LuceneInteractionFavorites, and interactionManager_CaseClosed releases and removes them.
        /// </summary>
        private IDictionary<string, ILuceneIxnFavorites> luceneIxnFavorites;
        /// <summary>
        /// MonitoringCaseClosed sets this before it resolves the interaction manager, so the flag
        /// is true even when the resolve returned null. Nothing in this class clears it again.
        /// </summary>
        private bool isMonitoringCaseClosed;

        /// <summary>
        /// Stores the dependencies and creates the three per-key collections. InitGestMemoPopup
        /// already subscribes to GenericViewEvent here, but Initialize must still be called before
        /// CaseClosed is watched.
        /// </summary>
        public TeamCommunicatorManager(IUnityContainer container, ILogger log,
            ITeamCommunicatorManagerModel Model, IEventAggregator aggregator, IViewManager viewManager)
        {
            this.container = container;
            this.Model = Model;

            // Messages from this class go to a child logger named after the class.
            this.log = log.CreateChildLogger("TeamCommunicatorManager");
            this.log.Debug("TeamCommunicatorManager()");

            this.aggregator = aggregator;
            this.viewManager = viewManager;
            
            // Resolves gestPopup and subscribes ActionEventHandler. All later methods use
            // gestPopup without a null check, so this call must succeed.
            InitGestMemoPopup();
            keepReference = new HashSet<string>();
            contextReference = new Dictionary<string, object>();
            luceneIxnFavorites = new Dictionary<string, ILuceneIxnFavorites>();
        }

        /// <summary>
        /// Initializes members of the new instance of the class.
        /// </summary>
        public void Initialize()
        {
            // A repeated call does nothing, because MonitoringCaseClosed checks
            // isMonitoringCaseClosed.
            MonitoringCaseClosed();
        }

        /// <summary>
        /// Undoes Initialize and the constructor subscription. isMonitoringCaseClosed stays true
        /// afterwards, so calling Initialize again on the same instance does not subscribe again.
        /// </summary>
        public void Release()
        {
            if (isMonitoringCaseClosed)
            {
                // The manager is resolved again here rather than kept from Initialize. The -=
                // below matches on a new delegate to the same method and the same instance, which
                // counts as an equal delegate.
                IInteractionManager interactionManager = container.Resolve<IInteractionManager>();
                if (interactionManager != null)
                {
                    interactionManager.CaseClosed -= new EventHandler<Desktop.Infrastructure.EventArgs<ICase>>(interactionManager_CaseClosed);
                }
            }
            UnregisterEvent();
        }

        /// <summary>
        /// When a case closes, its interaction favourites are released and dropped, so closed cases
        /// do not build up entries.
        /// </summary>
        void interactionManager_CaseClosed(object sender, Desktop.Infrastructure.EventArgs<ICase> e)
        {
            // Events that carry no case are ignored.
            ICase c = e.Value;
            if (c != null)
            {
                string caseId = c.CaseId;
                // This goes through the property, so if a dictionary was set through
                // LuceneInteractionFavorites, that dictionary is the one cleaned. Release is
                // called while the entry is still in the dictionary, and the entry is removed
                // afterwards.
                if (LuceneInteractionFavorites.ContainsKey(caseId))
                {
                    LuceneInteractionFavorites[caseId].Release();
                    LuceneInteractionFavorites.Remove(caseId);
                }
            }
        }

        /// <summary>
        /// The flag makes the CaseClosed subscription happen at most once, and Release uses it to
        /// detach.
        /// </summary>
        private void MonitoringCaseClosed()
        {
            // The flag is tested and set together, so the += below runs at most once for each
            // instance.
            if (!isMonitoringCaseClosed)
            {
                isMonitoringCaseClosed = true;
                IInteractionManager interactionManager = container.Resolve<IInteractionManager>();
                if (interactionManager != null)
                {
                    interactionManager.CaseClosed += new EventHandler<Desktop.Infrastructure.EventArgs<ICase>>(interactionManager_CaseClosed);
                }
            }
        }

        /// <summary>
        /// In this class it is only read when BeforeCloseFavorite reopens the popup with the last
        /// search text. It is set from outside.
        /// </summary>
        public string LastSearch { get; set; }

        /// <summary>
        /// The setter replaces the whole dictionary. interactionManager_CaseClosed then works on
        /// the new dictionary, and entries in the old one are no longer released here.
        /// </summary>
        public IDictionary<string, ILuceneIxnFavorites> LuceneInteractionFavorites
        {
            get { return luceneIxnFavorites; }
            set { luceneIxnFavorites = value; }
        }

        public ITeamCommunicatorManagerModel Model { get; set; }

        /// <summary>
        /// The constructor calls this. Each call resolves gestPopup again and overwrites
        /// subscriptionTokenActionEventHandler, and UnregisterEvent removes only the subscription
        /// behind the latest token.
        /// </summary>
        public void InitGestMemoPopup()
        {
            gestPopup = container.Resolve<IGestPopup>();            
            // ThreadOption.UIThread delivers ActionEventHandler on the UI thread, which it needs
            // because it reads WPF views. The final true keeps a strong reference to this manager
            // in the aggregator until UnregisterEvent runs.
            subscriptionTokenActionEventHandler = aggregator.GetEvent<GenericViewEvent>().Subscribe(ActionEventHandler, ThreadOption.UIThread, true);            
        }

        /// <summary>
        /// Each stored popup has its window and button handlers removed before it is dropped, so
        /// closed windows do not keep this manager alive.
        /// </summary>
        void UnregisterEvent()
        {
            // The loop stops only when GetOneMemoPopup returns null. It therefore relies on
            // RemoveMemoPopup(instance.caseUID) taking the returned entry out of the store.
            IMemoPopup instance;
            while ((instance = gestPopup.GetOneMemoPopup()) != null)
            {                
                if (instance == null)
                {
                    return;
                }
                // These handlers are removed from the window and the button that are stored with
                // the entry. For these WPF events, removing a handler that was never added has no
                // effect.
                instance.Parent.Activated -= new EventHandler(parent_Activated);
                instance.Parent.Closed -= new EventHandler(parent_Closed);
                instance.Parent.MouseLeftButtonDown -= new MouseButtonEventHandler(parent_MouseLeftButtonDown);
                instance.Parent.Deactivated -= new EventHandler(parent_Deactivated);
                instance.Parent.LocationChanged -= new EventHandler(parent_LocationChanged);
                instance.Parent.MouseRightButtonDown -= new MouseButtonEventHandler(parent_MouseRightButtonDown);
                instance.Parent.LayoutUpdated -= new EventHandler(buttonPopup_LayoutUpdated);
                // ControlOpenPopup is the button that opened the popup. The layout and visibility
                // handlers were attached to it, and so was the Tab handler.
                instance.ControlOpenPopup.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(buttonPopup_IsVisibleChanged);
                instance.ControlOpenPopup.PreviewKeyDown -= new KeyEventHandler(textSearchControl_PreviewKeyDown);
                gestPopup.RemoveMemoPopup(instance.caseUID);
            }                        
            // The aggregator subscription is removed only after every popup entry has been
            // cleared.
            aggregator.GetEvent<GenericViewEvent>().Unsubscribe(subscriptionTokenActionEventHandler);
        }

        delegate void ActionEventHandlerDelegate(object EventObject);

        /// <summary>
        /// Only events whose Context matches the open popup's context are handled. When no popup is
        /// open, the context is null, so only events with a null Context can match.
        /// </summary>
        public void ActionEventHandler(object EventObject)
        {
            // The as-cast yields null for any other event type. The handled check below then
            // fails, and the event is ignored.
            GenericEvent searchResultEvent = EventObject as GenericEvent;
            IDictionary<string, object> parameters = null;
            string context = null;
            TCPopupInteractionView interactionPopup = null;
            try
            {
                // context is read only when there is a current key, a current popup and a non-null
                // ContextI. Otherwise it stays null, which decides which events can match below.
                if (gestPopup.CurrentCaseUID != null)
                {
                    if (gestPopup.CurrentPopup != null)
                    {
                        // If the child is not a TCPopupInteractionView, interactionPopup is null
                        // and the next line throws. The catch then clears CurrentCaseUID.
                        interactionPopup = (gestPopup.CurrentPopup.Child as TCPopupInteractionView);
                        parameters = interactionPopup.MyContactTCView.ContextI;
                        if (parameters != null)
                        {
                            ICase cs = parameters.TryGetValue("Case") as ICase;                                                        
                            if (cs != null)
                            {
                                string s = cs.CaseId;
                            }
                            TCPopupInteractionView TCPopupInteractionViewInstance = gestPopup.CurrentPopup.Child as TCPopupInteractionView;
                            if (TCPopupInteractionViewInstance != null)
                            {
                                // The popup's MyContactTCView.Context is used as the match key,
                                // and only when it holds a string.
                                context = TCPopupInteractionViewInstance.MyContactTCView.Context as string;
                            }
                        }
                    }
                }                
            }
            catch(Exception ex)
            {
                // When reading the popup state fails, the current case is cleared, so the next
                // open starts again from scratch.
                log.Error("ActionEventHandler ,Exception", ex);
                gestPopup.CurrentCaseUID = null;
            }
            // Matching uses string ==, which compares values. A popup with context "ctx1" handles
            // an event whose Context is "ctx1" and whose Target is "TeamCommunicatorManager"; any
            // other Target is ignored.
            if (searchResultEvent != null && searchResultEvent.Context == context && searchResultEvent.Target == "TeamCommunicatorManager")
            {
                object[] actionResult = searchResultEvent.Action;
                foreach (object actionAsObject in actionResult)
                {
                    // Items in the Action array that are not GenericAction are skipped, and so are
                    // actions whose Action is not a string.
                    GenericAction genericAction = actionAsObject as GenericAction;
                    if (genericAction != null)
                    {
                        string action = genericAction.Action as string;
                        object[] values = genericAction.Parameters;
                        if (action != null)
                        {
                            string command = action;
                            // BeforeCloseFavorite is the only command handled. Any other command
                            // name passes through without effect.
                            switch(command)
                            {
                                case "BeforeCloseFavorite":
                                    // An empty or null Parameters array does nothing at all; the
                                    // dialog is not closed and the popup does not reopen.
                                    if (values != null && values.Length >= 1)
                                    {
                                        // The first value must be a dictionary. When it is not,
                                        // the NullReferenceException goes up to the event
                                        // aggregator, because this part is outside the try.
                                        ObjectTC objectTC = (values[0] as IDictionary<string, object>).TryGetValue("ObjectTC") as ObjectTC;
                                        object oDialogResult = (values[0] as IDictionary<string, object>).TryGetValue("DialogResult");
                                        // The is-check also fails for null, so a missing
                                        // DialogResult skips the update. Only OK marks the contact
                                        // as a favourite; Cancel or any other result leaves it
                                        // unchanged.
                                        if (oDialogResult != null && oDialogResult is System.Windows.Forms.DialogResult)
                                        {
                                            if ((System.Windows.Forms.DialogResult) oDialogResult == System.Windows.Forms.DialogResult.OK)
                                            {
                                                objectTC.Favorite = eFavoritePerson.Favorite;
                                                // With a popup open, the contact is updated through
                                                // that popup's favourites searcher, and otherwise
                                                // through the container's favourites searcher.
                                                if (interactionPopup != null)
                                                {
                                                    // The popup's model must be a
                                                    // TeamCommunicatorViewModel, and its LuceneFavorites
                                                    // must be set. Otherwise nothing is updated,
                                                    // although the dialog still closes below.
                                                    TeamCommunicatorViewModel parentModel = interactionPopup.Model as TeamCommunicatorViewModel;
                                                    if (parentModel != null)
                                                    {
                                                        IFavoriteSearcher LuceneFavorites = parentModel.LuceneFavorites;
                                                        if (LuceneFavorites != null)
                                                        {
                                                            LuceneFavorites.UpdateContact(objectTC);
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // The resolved ILuceneFavorites is used only if it
                                                    // also implements IFavoriteSearcher. If it does not,
                                                    // the update is skipped.
                                                    ILuceneFavorites LuceneFavoritesInstance = container.Resolve<ILuceneFavorites>();
                                                    IFavoriteSearcher f = LuceneFavoritesInstance as IFavoriteSearcher;
                                                    if (f != null)
                                                    {
                                                        f.UpdateContact(objectTC);
                                                    }
                                                }
                                            }
                                        }
                                        // The favourite dialog closes whatever the dialog result
                                        // was, and the popup reopens with the last search text.
                                        CloseFavoriteView(context);
                                        // parameters is the ContextI read above, so the popup
                                        // reopens with the same button, target and interaction it
                                        // had before the dialog.
                                        OpenPopup(parameters, LastSearch);
                                    }                                    
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Publishes a CloseFavoriteDialog action to the FavoriteView target with the same context
        /// string. A null context stays null instead of becoming a string.
        /// </summary>
        void CloseFavoriteView(object context)
        {
            aggregator.GetEvent<GenericViewEvent>().Publish(
                new GenericEvent()
                {
                    SourceId = "ContactTCView",
                    Target = "FavoriteView",
                    Context = context == null ? null : context.ToString(),
                    TargetId = null,
                    Action = new[] { new GenericAction() { Action = "CloseFavoriteDialog", Parameters = null } }
                }
            );
        }

        /// <summary>
        /// The saved context is used once: it is removed along with the keep mark before the popup
        /// reopens. When nothing is saved, nothing opens, yet the method still returns true.
        /// </summary>
        public bool OpenLastPopupClosed(string textToSearch)
        {
            // Every step needs a current popup whose child is a TCPopupInteractionView, a
            // non-empty current key and a saved context for that key. If any one is missing, the
            // method falls through to return true.
            if (gestPopup.CurrentPopup != null)
            {
                TCPopupInteractionView interactionPopup = gestPopup.CurrentPopup.Child as TCPopupInteractionView;
                if (interactionPopup != null)
                {
                    string caseUidLastPopup = gestPopup.CurrentCaseUID;
                    if (!string.IsNullOrEmpty(caseUidLastPopup))
                    {
                        if (contextReference.ContainsKey(caseUidLastPopup))
                        {
                            // KeepPopupReference stores a Dictionary<string, object>, so this cast
                            // yields the saved copy rather than null.
                            IDictionary<string, object> parameters = contextReference[caseUidLastPopup] as IDictionary<string, object>;
                            contextReference.Remove(caseUidLastPopup);
                            if (keepReference.Contains(caseUidLastPopup))
                            {
                                keepReference.Remove(caseUidLastPopup);
                            }
                            // The result of OpenPopup is not passed on. The caller still gets
                            // true, even when reopening failed and OpenPopup returned false.
                            OpenPopup(parameters, textToSearch);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns false when ActionTarget is missing or has the wrong type. It also returns false
        /// when another key's popup was current and the control is not a Button, and when any step
        /// throws. Otherwise it shows the contact-only picker under the button.
        /// </summary>
        public bool OpenPopupForEmailAddressSelection(IDictionary<string, object> parameters)
        {
            try
            {
                Control button = parameters.TryGetValue("Button") as Control;                
                // The is-check rejects a missing value and any other type. The unboxing cast below
                // would throw for either.
                if (!(parameters.TryGetValue("ActionTarget") is ActionTarget))
                {
                    return false;
                }

                ActionTarget eActionTarget = (ActionTarget)parameters.TryGetValue("ActionTarget");                
                // Both values are optional. Either one can supply the case id, and they are passed
                // on to the popup's model as given.
                IInteraction interaction = parameters.TryGetValue("Interaction") as IInteraction;
                IInteractionsBundle bundle = parameters.TryGetValue("Bundle") as IInteractionsBundle;

                string TextToSearchInTC = parameters.TryGetValue("TextToSearchInTC") as string;
                if (!string.IsNullOrEmpty (TextToSearchInTC) )
                {
                    log.Debug ("TextToSearchInTC is " + TextToSearchInTC);
                }

                string caseUid = null;
                // The interaction's case id comes first, and the bundle's is used only when that
                // is null or empty. For example, an interaction with CaseId "" and a bundle with
                // CaseId "B7" give "B7".
                if (interaction != null)
                {
                    caseUid = interaction.CaseId;
                }
                if (string.IsNullOrEmpty(caseUid) && bundle != null)
                {
                    caseUid = bundle.CaseId;
                }
                // The suffix keeps the e-mail address popup apart from the call or transfer popup
                // of the same case. A case "C1" gives the key "C1emailAddress", and an interaction
                // with no case and no bundle gives just "emailAddress".
                caseUid = caseUid + "emailAddress";

                // A second click for the same e-mail target while that popup is open only
                // refreshes the search text and context in place, so the open popup is neither
                // rebuilt nor moved.
                if (eActionTarget == ActionTarget.TransferToEmailAddress && gestPopup.CurrentCaseUID == caseUid && gestPopup.CurrentPopup != null && gestPopup.CurrentPopup.IsOpen)
                {
                    // This quick path leaves the search box as it is, except that the text is
                    // replaced when TextToSearchInTC is non-empty.
                    TCPopupInteractionView Interaction = gestPopup.CurrentPopup.Child as TCPopupInteractionView;
                    if (Interaction != null && !string.IsNullOrEmpty ( TextToSearchInTC))
                    {
                        Interaction.SearchTextBox.Text = TextToSearchInTC;
                    }

                    // ContextI is replaced with this click's parameters, so a later favourite
                    // event or KeepPopupReference sees the new context.
                    Interaction.MyContactTCView.ContextI = parameters;
                    (gestPopup.CurrentPopup.Child as TCPopupInteractionView).Model.Interaction = interaction;
                    (gestPopup.CurrentPopup.Child as TCPopupInteractionView).Model.InteractionsBundle = bundle;
                    return true;

                }
                else
                {
                    // Clearing CurrentCaseUID before RemoveMemoPopup lets the removal run with no
                    // popup marked current, so the check below sees whatever current state
                    // RemoveMemoPopup leaves behind rather than the stale key.
                    gestPopup.CurrentCaseUID = null;
                    // The checks below read whatever current popup is left after RemoveMemoPopup.
                    // If a popup under another key is still current, it is hidden before this one
                    // is shown.
                    gestPopup.RemoveMemoPopup(caseUid);
                    if (gestPopup.CurrentCaseUID != null)
                    {
                        // For example, if the call popup "C1" is current when "C1emailAddress" is
                        // requested, the call popup is hidden first. A control that is not a
                        // Button then ends the request with false.
                        if (gestPopup.CurrentCaseUID != caseUid)
                        {
                            gestPopup.CurrentPopup.Visibility = Visibility.Hidden;
                            gestPopup.CurrentPopup.IsOpen = false;
                            if (!(button is Button))
                            {
                                return false;
                            }
                        }
                        // The old button loses its layout and visibility handlers. Otherwise a
                        // move of the old button would hide the new popup through HiddenPopup.
                        if (gestPopup.CurrentPopup != null && gestPopup.CurrentControl != (button as Button) && gestPopup.CurrentCaseUID != null)
                        {
                            gestPopup.CurrentControl.LayoutUpdated -= new EventHandler(buttonPopup_LayoutUpdated);
                            gestPopup.CurrentControl.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(buttonPopup_IsVisibleChanged);                            
                        }
                    }

                    // The popup, its host window and the button are registered under the key
                    // first, and the Current* members are read from that entry afterwards. For
                    // that reason the view and the window handlers are set up only after
                    // AddMemoPopup.
                    if (gestPopup.Lookup(caseUid) == null)
                    {
                        // The host window is found by walking up the tree from the button. The
                        // window handlers below are attached only when the button already sits
                        // inside a Window.
                        gestPopup.AddMemoPopup(caseUid, new Popup(), FindParent<Window>(button), button);
                        gestPopup.CurrentCaseUID = caseUid;                        
                        gestPopup.CurrentPopup.PopupAnimation = System.Windows.Controls.Primitives.PopupAnimation.Slide;
                        // The view comes from ContainerAccessPoint.Container, not from the
                        // injected container, and its controls are set up below through the same
                        // cast.
                        gestPopup.CurrentPopup.Child = ContainerAccessPoint.Container.Resolve<ITCPopupInteractionView>() as TCPopupInteractionView;                        
                        (gestPopup.CurrentPopup.Child as TCPopupInteractionView).MyContactTCView.TCActionTarget = eActionTarget;                        
                        (gestPopup.CurrentPopup.Child as TCPopupInteractionView).ContextContactTC = eContextContactTC.InteractionDialer;
                        (gestPopup.CurrentPopup.Child as TCPopupInteractionView).MyContactTCView.ContextContactTC = eContextContactTC.InteractionDialer;
                        (gestPopup.CurrentPopup.Child as TCPopupInteractionView).Model.Interaction = interaction;
                        (gestPopup.CurrentPopup.Child as TCPopupInteractionView).Model.InteractionsBundle = bundle;
                        // Window and button handlers are only attached when a host window was
                        // found. All of them end in HiddenPopup, so the popup closes when the
                        // window moves, loses focus, is clicked or closes.
                        if (gestPopup.CurrentParent != null)
                        {
                            gestPopup.CurrentParent.Activated += new EventHandler(parent_Activated);
                            gestPopup.CurrentParent.Closed += new EventHandler(parent_Closed);
                            gestPopup.CurrentParent.MouseLeftButtonDown += new MouseButtonEventHandler(parent_MouseLeftButtonDown);
                            gestPopup.CurrentParent.Deactivated += new EventHandler(parent_Deactivated);
                            gestPopup.CurrentParent.LocationChanged += new EventHandler(parent_LocationChanged);
                            gestPopup.CurrentParent.MouseRightButtonDown += new MouseButtonEventHandler(parent_MouseRightButtonDown);
                            gestPopup.CurrentControl.LayoutUpdated += new EventHandler(buttonPopup_LayoutUpdated);
                            gestPopup.CurrentControl.IsVisibleChanged += new DependencyPropertyChangedEventHandler(buttonPopup_IsVisibleChanged);                            
                            gestPopup.CurrentControl.PreviewKeyDown += new KeyEventHandler(textSearchControl_PreviewKeyDown);
                        }
                        // This stores the button's current screen point. The first layout pass
                        // after opening therefore does not count as a move.
                        ReInitPositionControlOpenPopup();
                    }
                    else
                    {
                        (gestPopup.CurrentPopup.Child as TCPopupInteractionView).Model.Interaction = interaction;
                        (gestPopup.CurrentPopup.Child as TCPopupInteractionView).Model.InteractionsBundle = bundle;

                        // An existing popup is closed before it is shown again, so setting IsOpen
                        // back to true below opens it under the new button.
                        gestPopup.CurrentPopup.Visibility = Visibility.Hidden;
                        gestPopup.CurrentPopup.IsOpen = false;
                        // The buttons are compared by reference. When the same button opens the
                        // popup again, the stored position and the handlers stay as they are.
                        if (gestPopup.CurrentControl != (button as Button))
                        {
                            ReInitPositionControlOpenPopup();
                        }
                    }
                }                                    
                // With StaysOpen false, WPF closes the popup on any click outside it, and the
                // window handlers cover the remaining cases.
                gestPopup.CurrentPopup.StaysOpen = false;                
                // Placement is always below the button. StaysOpen, target and placement are set
                // again on each open, because an existing entry may come from a different button.
                gestPopup.CurrentPopup.PlacementTarget = button;
                gestPopup.CurrentPopup.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;                
                gestPopup.CurrentPopup.Visibility = Visibility.Visible;
                TCPopupInteractionView TCPopupInteractionViewInstance = gestPopup.CurrentPopup.Child as TCPopupInteractionView;
                if (TCPopupInteractionViewInstance != null)
                {
                    if (eActionTarget == ActionTarget.TransferToEmailAddress)
                    {
                        // E-mail address selection hides the search box. The text is set from
                        // TextToSearchInTC when given, and otherwise cleared.
                        TCPopupInteractionViewInstance.HideSearchTextBox();
                        if (!string.IsNullOrEmpty(TextToSearchInTC))
                        {
                            TCPopupInteractionViewInstance.SearchTextBox.Text = TextToSearchInTC;
                        }
                        else
                        {
                            TCPopupInteractionViewInstance.SearchTextBox.ClearTextWithoutActivatePopup();
                        }
                    }
                    else
                    {
                        TCPopupInteractionViewInstance.SearchTextBox.ClearTextWithoutActivatePopup();
                    }
                    // The target and context are set again after any reuse, so an existing view
                    // acts for this click rather than the earlier one.
                    TCPopupInteractionViewInstance.MyContactTCView.TCActionTarget = eActionTarget;
                    TCPopupInteractionViewInstance.MyContactTCView.ContextI = parameters;
                }
                // The popup opens only after its text and context are set, so the view does not
                // show the previous case's search.
                gestPopup.CurrentPopup.IsOpen = true;

                // The e-mail address picker limits the type combo to contact entries.
                List<string> filters = new List<string>();
                filters.Add("Contact");
                filters.Add("CustomContact");
                // A new list is built on each call, so the combo shows only Contact and
                // CustomContact entries whatever it showed before.
                TCPopupInteractionViewInstance.MyContactTCView.InitComboWithFilter(filters);

                return true;
            }
            catch(Exception ex)
            {
                // After an exception the popup may already be open or partly set up. The caller
                // only sees false.
                log.Error ("OpenPopup ,Exception", ex);
                log.Error ("OpenPopupForEmailAddressSelection ,End (by Exception)");
                return false;
            }            
        }

        /// <summary>
        /// Works like the e-mail variant, with three differences. The key comes from the button's
        /// Uid, the model gets an InteractionId instead of an interaction and a bundle, and the
        /// type filter depends on the action.
        /// </summary>
        public bool OpenPopupForActionFromWorkbin(IDictionary<string, object> parameters)
        {
            try
            {
                Control button = parameters.TryGetValue("Button") as Control;

                // As in the other open methods, a missing ActionTarget, or one of another type,
                // returns false before anything is touched.
                if (!(parameters.TryGetValue("ActionTarget") is ActionTarget))
                {
                    return false;
                }

                ActionTarget actionTarget = (ActionTarget)parameters.TryGetValue("ActionTarget");                
                string interactionId = null;
                // When the workbin passes several interactions, only the first one
                // ("interactionId0") becomes the popup's InteractionId.
                if (parameters.ContainsKey("nbInteractions"))
                {
                    // Only the presence of "nbInteractions" is checked, and its value is never
                    // read.
                    interactionId = parameters.TryGetValue("interactionId0") as string;
                }
                else
                {
                    interactionId = parameters.TryGetValue("interactionId") as string;
                }

                // The key joins the button's Uid to the action name, so each workbin button keeps
                // one popup per action. A button with Uid "wb1" and the TransferToAgentFromWorkbin
                // action gives "wb1TransferToAgentFromWorkbin".
                string caseUid = button.Uid + actionTarget.ToString();

                // Only the two transfer targets have the quick path. Any other workbin action
                // always goes through the full rebuild below.
                if ((actionTarget == ActionTarget.TransferToAgentFromWorkbin) || (actionTarget == ActionTarget.TransferToGroupFromWorkbin))
                {
                    // A repeat click on an open workbin transfer popup only swaps the context and
                    // InteractionId, so the agent's current search stays in place.
                    if (gestPopup.CurrentCaseUID == caseUid && gestPopup.CurrentPopup != null && gestPopup.CurrentPopup.IsOpen)
                    {
                        var interaction = (gestPopup.CurrentPopup.Child as TCPopupInteractionView);
                        interaction.MyContactTCView.ContextI = parameters;

                        (gestPopup.CurrentPopup.Child as TCPopupInteractionView).Model.InteractionId = interactionId;
                        return true;
                    }
                }                
                // Same sequence as in the e-mail method: clear the current key, remove the entry
                // and hide a popup under another key. A control that is not a Button returns false
                // at that point.
                gestPopup.CurrentCaseUID = null;
                gestPopup.RemoveMemoPopup(caseUid);
                if (gestPopup.CurrentCaseUID != null)
                {
                    if (gestPopup.CurrentCaseUID != caseUid)
                    {
                        gestPopup.CurrentPopup.Visibility = Visibility.Hidden;
                        gestPopup.CurrentPopup.IsOpen = false;
                        if (!(button is Button))
                        {
                            return false;
                        }
                    }
                    if (gestPopup.CurrentPopup != null && gestPopup.CurrentControl != (button as Button) && gestPopup.CurrentCaseUID != null)
                    {
                        gestPopup.CurrentControl.LayoutUpdated -= new EventHandler(buttonPopup_LayoutUpdated);
                        gestPopup.CurrentControl.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(buttonPopup_IsVisibleChanged);
                    }
                }

                // A new entry gets a fresh view. Its InteractionId is set from the parameters, and
                // the window and button handlers are attached when a host window was found.
                if (gestPopup.Lookup(caseUid) == null)
                {
                    gestPopup.AddMemoPopup(caseUid, new Popup(), FindParent<Window>(button), button);
                    gestPopup.CurrentCaseUID = caseUid;
                    gestPopup.CurrentPopup.PopupAnimation = System.Windows.Controls.Primitives.PopupAnimation.Slide;
                    gestPopup.CurrentPopup.Child = ContainerAccessPoint.Container.Resolve<ITCPopupInteractionView>() as TCPopupInteractionView;                    
                    (gestPopup.CurrentPopup.Child as TCPopupInteractionView).MyContactTCView.TCActionTarget = actionTarget;
                    (gestPopup.CurrentPopup.Child as TCPopupInteractionView).ContextContactTC = eContextContactTC.InteractionDialer;
                    (gestPopup.CurrentPopup.Child as TCPopupInteractionView).MyContactTCView.ContextContactTC = eContextContactTC.InteractionDialer;
                    (gestPopup.CurrentPopup.Child as TCPopupInteractionView).Model.InteractionId = interactionId;
                    if (gestPopup.CurrentParent != null)
                    {
                        gestPopup.CurrentParent.Activated += new EventHandler(parent_Activated);
                        gestPopup.CurrentParent.Closed += new EventHandler(parent_Closed);
                        gestPopup.CurrentParent.MouseLeftButtonDown += new MouseButtonEventHandler(parent_MouseLeftButtonDown);
                        gestPopup.CurrentParent.Deactivated += new EventHandler(parent_Deactivated);
                        gestPopup.CurrentParent.LocationChanged += new EventHandler(parent_LocationChanged);
                        gestPopup.CurrentParent.MouseRightButtonDown += new MouseButtonEventHandler(parent_MouseRightButtonDown);
                        gestPopup.CurrentControl.LayoutUpdated += new EventHandler(buttonPopup_LayoutUpdated);
                        gestPopup.CurrentControl.IsVisibleChanged += new DependencyPropertyChangedEventHandler(buttonPopup_IsVisibleChanged);
                        gestPopup.CurrentControl.PreviewKeyDown += new KeyEventHandler(textSearchControl_PreviewKeyDown);
                    }
                    ReInitPositionControlOpenPopup();
                }
                else
                {
                    (gestPopup.CurrentPopup.Child as TCPopupInteractionView).Model.InteractionId = interactionId; 
                    // An existing entry is closed here and reopened by the shared steps below,
                    // after its InteractionId has been updated.
                    gestPopup.CurrentPopup.Visibility = Visibility.Hidden;
                    gestPopup.CurrentPopup.IsOpen = false;
                    if (gestPopup.CurrentControl != (button as Button))
                    {
                        ReInitPositionControlOpenPopup();
                    }
                }
                gestPopup.CurrentPopup.StaysOpen = false;                
                gestPopup.CurrentPopup.PlacementTarget = button;
                gestPopup.CurrentPopup.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;                
                gestPopup.CurrentPopup.Visibility = Visibility.Visible;
                TCPopupInteractionView TCPopupInteractionViewInstance = gestPopup.CurrentPopup.Child as TCPopupInteractionView;
                if (TCPopupInteractionViewInstance != null)
                {
                    // Workbin popups always start with an empty search box, even on the rebuild
                    // path, and the search box is never hidden for them.
                    TCPopupInteractionViewInstance.SearchTextBox.ClearTextWithoutActivatePopup();
                    TCPopupInteractionViewInstance.MyContactTCView.TCActionTarget = actionTarget;
                    TCPopupInteractionViewInstance.MyContactTCView.ContextI = parameters;                    
                }
                gestPopup.CurrentPopup.IsOpen = true;

                // Transfer to a group offers interaction queues, and every other workbin action
                // offers agents and agent groups.
                List<string> filters = new List<string>();
                // For example, TransferToGroupFromWorkbin shows only "InteractionQueue", and
                // TransferToAgentFromWorkbin shows "Agent" and "AgentGroup".
                if (actionTarget == ActionTarget.TransferToGroupFromWorkbin)
                {
                    filters.Add("InteractionQueue");
                }
                else
                {
                    filters.Add("Agent");
                    filters.Add("AgentGroup");
                }
                TCPopupInteractionViewInstance.MyContactTCView.InitComboWithFilter(filters);
                // The search filter is reset after the combo has been set up, so no filter from an
                // earlier use carries over.
                TCPopupInteractionViewInstance.MyContactTCView.SearchFilter = "";
                return true;
            }
            catch(Exception ex)
            {
                log.Error ("OpenPopup ,Exception", ex);
                log.Error ("OpenPopupForActionFromWorkbin ,End (by Exception)");
                return false;
            }            
        }

        /// <summary>
        /// Works like the e-mail variant, but the key is fixed and no interaction or bundle is
        /// read. The combo filter comes from the required "ObjectFilter" value.
        /// </summary>
        public bool OpenPopupForInteractionSearch(IDictionary<string, object> parameters)
        {
            try
            {
                Control button = parameters.TryGetValue("Button") as Control;
                // The ActionTarget check comes before anything is read from the popup store, so a
                // bad request leaves the current popup alone.
                if (!(parameters.TryGetValue("ActionTarget") is ActionTarget))
                {
                    return false;
                }

                ActionTarget eActionTarget = (ActionTarget)parameters.TryGetValue("ActionTarget");

                string TextToSearchInTC = parameters.TryGetValue("TextToSearchInTC") as string;
                if (!string.IsNullOrEmpty(TextToSearchInTC))
                {
                    log.Debug("TextToSearchInTC is " + TextToSearchInTC);
                }

                // Interaction search uses one fixed key, so every search button shares a single
                // popup entry.
                string caseUid = "InteractionSearch";
                
                // A repeat click on an open interaction search popup keeps the popup and only
                // updates its text and context.
                if ( (eActionTarget == ActionTarget.InteractionSearchClickButton) && gestPopup.CurrentCaseUID == caseUid && gestPopup.CurrentPopup != null && gestPopup.CurrentPopup.IsOpen)
                {
                    // On the quick path, only the text and ContextI change. The target set on the
                    // view is kept.
                    TCPopupInteractionView Interaction = gestPopup.CurrentPopup.Child as TCPopupInteractionView;
                    if (Interaction != null && !string.IsNullOrEmpty(TextToSearchInTC))
                    {
                        Interaction.SearchTextBox.Text = TextToSearchInTC;
                    }

                    // The new parameters replace ContextI even when no search text was given.
                    Interaction.MyContactTCView.ContextI = parameters;
                    return true;
                }
                else
                {
                    gestPopup.CurrentCaseUID = null;
                    gestPopup.RemoveMemoPopup(caseUid);
                    if (gestPopup.CurrentCaseUID != null)
                    {
                        if (gestPopup.CurrentCaseUID != caseUid)
                        {
                            gestPopup.CurrentPopup.Visibility = Visibility.Hidden;
                            gestPopup.CurrentPopup.IsOpen = false;
                            if (!(button is Button))
                            {
                                return false;
                            }
                        }
                        if (gestPopup.CurrentPopup != null && gestPopup.CurrentControl != (button as Button) && gestPopup.CurrentCaseUID != null)
                        {
                            gestPopup.CurrentControl.LayoutUpdated -= new EventHandler(buttonPopup_LayoutUpdated);
                            gestPopup.CurrentControl.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(buttonPopup_IsVisibleChanged);
                        }
                    }

                    if (gestPopup.Lookup(caseUid) == null)
                    {
                        gestPopup.AddMemoPopup(caseUid, new Popup(), FindParent<Window>(button), button);
                        gestPopup.CurrentCaseUID = caseUid;
                        gestPopup.CurrentPopup.PopupAnimation = System.Windows.Controls.Primitives.PopupAnimation.Slide;
                        gestPopup.CurrentPopup.Child = ContainerAccessPoint.Container.Resolve<ITCPopupInteractionView>() as TCPopupInteractionView;                        
                        (gestPopup.CurrentPopup.Child as TCPopupInteractionView).MyContactTCView.TCActionTarget = eActionTarget;                        
                        (gestPopup.CurrentPopup.Child as TCPopupInteractionView).ContextContactTC = eContextContactTC.InteractionDialer;
                        (gestPopup.CurrentPopup.Child as TCPopupInteractionView).MyContactTCView.ContextContactTC = eContextContactTC.InteractionDialer;
                        if (gestPopup.CurrentParent != null)
                        {
                            gestPopup.CurrentParent.Activated += new EventHandler(parent_Activated);
                            gestPopup.CurrentParent.Closed += new EventHandler(parent_Closed);
                            gestPopup.CurrentParent.MouseLeftButtonDown += new MouseButtonEventHandler(parent_MouseLeftButtonDown);
                            gestPopup.CurrentParent.Deactivated += new EventHandler(parent_Deactivated);
                            gestPopup.CurrentParent.LocationChanged += new EventHandler(parent_LocationChanged);
                            gestPopup.CurrentParent.MouseRightButtonDown += new MouseButtonEventHandler(parent_MouseRightButtonDown);
                            gestPopup.CurrentControl.LayoutUpdated += new EventHandler(buttonPopup_LayoutUpdated);
                            gestPopup.CurrentControl.IsVisibleChanged += new DependencyPropertyChangedEventHandler(buttonPopup_IsVisibleChanged);                            
                            gestPopup.CurrentControl.PreviewKeyDown += new KeyEventHandler(textSearchControl_PreviewKeyDown);
                        }
                        ReInitPositionControlOpenPopup();
                    }
                    else
                    {
                        // An existing entry has no interaction data to refresh, so it is only
                        // closed here and then reopened below.
                        gestPopup.CurrentPopup.Visibility = Visibility.Hidden;
                        gestPopup.CurrentPopup.IsOpen = false;
                        if (gestPopup.CurrentControl != (button as Button))
                        {
                            ReInitPositionControlOpenPopup();
                        }
                    }
                }                
                gestPopup.CurrentPopup.StaysOpen = false;                
                gestPopup.CurrentPopup.PlacementTarget = button;
                gestPopup.CurrentPopup.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;                
                gestPopup.CurrentPopup.Visibility = Visibility.Visible;

                TCPopupInteractionView TCPopupInteractionViewInstance = gestPopup.CurrentPopup.Child as TCPopupInteractionView;
                if (TCPopupInteractionViewInstance != null)
                {
                    // Interaction search hides the search box. The text then comes from
                    // TextToSearchInTC or is cleared.
                    TCPopupInteractionViewInstance.HideSearchTextBox();
                    if (!string.IsNullOrEmpty(TextToSearchInTC))
                    {
                        TCPopupInteractionViewInstance.SearchTextBox.Text = TextToSearchInTC;
                    }
                    else
                    {
                        TCPopupInteractionViewInstance.SearchTextBox.ClearTextWithoutActivatePopup();
                    }
                    TCPopupInteractionViewInstance.MyContactTCView.TCActionTarget = eActionTarget;
                    TCPopupInteractionViewInstance.MyContactTCView.ContextI = parameters;
                }
                gestPopup.CurrentPopup.IsOpen = true;

                // The indexer throws KeyNotFoundException when "ObjectFilter" is missing, and the
                // catch below turns that into a false return after the popup has already opened.
                string interaction = parameters["ObjectFilter"] as string;
                List<string> filters = new List<string>();
                // The list holds exactly one item. If "ObjectFilter" exists but is not a string,
                // that item is null.
                filters.Add (interaction);
                TCPopupInteractionViewInstance.MyContactTCView.InitComboWithFilter(filters);

                return true;
            }
            catch (Exception ex)
            {
                log.Error("OpenPopup ,Exception", ex);
                log.Error( "OpenPopupForInteractionSearch ,End (by Exception)" );
                return false;
            }            
        }

        /// <summary>
        /// Tab from the button moves focus into the popup instead of on to the next control of the
        /// window.
        /// </summary>
        void textSearchControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only Tab is handled. Handled is set whenever a current popup has any child, so Tab
            // then stays on the button even when the child is not a TCPopupInteractionView.
            if (e.Key == System.Windows.Input.Key.Tab)
            {
                if (gestPopup != null && gestPopup.CurrentPopup != null && gestPopup.CurrentPopup.Child != null)
                {
                    TCPopupInteractionView interaction = gestPopup.CurrentPopup.Child as TCPopupInteractionView;
                    if (interaction != null)
                    {
                        interaction.PutFocusToFirstControlPopup();
                    }                       
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// BeforeCloseFavorite and OpenLastPopupClosed also use this method. It differs from the
        /// other open methods in three ways: it does not add the Tab handler, it attaches the
        /// button handlers only through ReInitPositionControlOpenPopup, and it adds Opened and
        /// Closed handlers for focus and hiding.
        /// </summary>
        public bool OpenPopup(IDictionary<string, object> parameters, string textToSearch)
        {
            try
            {
                // Only CallToAdd counts as the main dialer, and it changes both the case key and
                // the view's ContextContactTC.
                bool mainDialer = false;
                Control button = parameters.TryGetValue("Button") as Control;
                if (!(parameters.TryGetValue("ActionTarget") is ActionTarget))
                {
                    return false;
                }
                // Reading the value a second time is safe here, because the is-check above has
                // already confirmed its type.
                ActionTarget actionTarget = (ActionTarget)parameters.TryGetValue("ActionTarget");
                if (actionTarget == ActionTarget.CallToAdd)
                {
                    mainDialer = true;
                }

                if (!(parameters.TryGetValue("ActionTarget") is ActionTarget))
                {
                    return false;
                }
                IInteraction interaction = parameters.TryGetValue("Interaction") as IInteraction;
                IInteractionsBundle bundle = parameters.TryGetValue("Bundle") as IInteractionsBundle;
                // caseUid stays null when neither the interaction nor the bundle gives a case id.
                // The same null key is then used for removing, looking up and adding the entry.
                string caseUid = null;                
                if (interaction != null)
                {
                    caseUid = interaction.CaseId;
                }
                if (string.IsNullOrEmpty(caseUid) && bundle != null)
                {
                    caseUid = bundle.CaseId;
                }

                // The main dialer ignores the case of any interaction and takes its key from
                // "CaseUIDMainDialer" instead.
                if (mainDialer)
                {
                    // If "CaseUIDMainDialer" is missing or not a string, the key becomes null,
                    // whatever the interaction says.
                    caseUid = parameters.TryGetValue("CaseUIDMainDialer") as string;
                }
                gestPopup.CurrentCaseUID = null;
                gestPopup.RemoveMemoPopup(caseUid);
                
                if (gestPopup.CurrentCaseUID != null)
                {
                    if (gestPopup.CurrentCaseUID != caseUid)
                    {
                        gestPopup.CurrentPopup.Visibility = Visibility.Hidden;
                        gestPopup.CurrentPopup.IsOpen = false;                        
                        if (!(button is Button))
                        {
                            return false;
                        }                        
                    }
                    if (gestPopup.CurrentPopup != null && gestPopup.CurrentControl != (button as Button) && gestPopup.CurrentCaseUID != null)
                    {
                        gestPopup.CurrentControl.LayoutUpdated -= new EventHandler(buttonPopup_LayoutUpdated);
                        gestPopup.CurrentControl.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(buttonPopup_IsVisibleChanged);
                    }
                }
                if (gestPopup.Lookup(caseUid) == null)
                {
                    gestPopup.AddMemoPopup(caseUid, new Popup(), FindParent<Window>(button), button);
                    gestPopup.CurrentCaseUID = caseUid;                    
                    gestPopup.CurrentPopup.PopupAnimation = System.Windows.Controls.Primitives.PopupAnimation.Slide;
                    gestPopup.CurrentPopup.Child = ContainerAccessPoint.Container.Resolve<ITCPopupInteractionView>() as TCPopupInteractionView;
                    if (gestPopup.CurrentPopup.Child == null)
                    {
                        System.Console.WriteLine("1");
                    }
                    if ((TCPopupInteractionView)gestPopup.CurrentPopup.Child == null)
                    {
                        System.Console.WriteLine("2");
                    }
                    (gestPopup.CurrentPopup.Child as TCPopupInteractionView).MyContactTCView.TCActionTarget = actionTarget;                    
                    // Both the view and its MyContactTCView get the same ContextContactTC value,
                    // either InteractionDialer or MainDialer.
                    if (!mainDialer)
                    {
                        (gestPopup.CurrentPopup.Child as TCPopupInteractionView).ContextContactTC = eContextContactTC.InteractionDialer;
                        (gestPopup.CurrentPopup.Child as TCPopupInteractionView).MyContactTCView.ContextContactTC = eContextContactTC.InteractionDialer;
                    }
                    else
                    {
                        (gestPopup.CurrentPopup.Child as TCPopupInteractionView).ContextContactTC = eContextContactTC.MainDialer;
                        (gestPopup.CurrentPopup.Child as TCPopupInteractionView).MyContactTCView.ContextContactTC = eContextContactTC.MainDialer;
                    }

                    (gestPopup.CurrentPopup.Child as TCPopupInteractionView).Model.Interaction = interaction;
                    (gestPopup.CurrentPopup.Child as TCPopupInteractionView).Model.InteractionsBundle = bundle;                    
                    (gestPopup.CurrentPopup.Child as TCPopupInteractionView).MyContactTCView.ParentWindow = gestPopup.CurrentParent;
                    // The host window is also passed to MyContactTCView.ParentWindow above. That
                    // value is null when the button has no Window ancestor, and no window handlers
                    // are attached in that case.
                    if (gestPopup.CurrentParent != null)
                    {
                        gestPopup.CurrentParent.Activated += new EventHandler(parent_Activated);
                        gestPopup.CurrentParent.Closed += new EventHandler(parent_Closed);
                        gestPopup.CurrentParent.MouseLeftButtonDown += new MouseButtonEventHandler(parent_MouseLeftButtonDown);
                        gestPopup.CurrentParent.Deactivated += new EventHandler(parent_Deactivated);
                        gestPopup.CurrentParent.LocationChanged += new EventHandler(parent_LocationChanged);
                        gestPopup.CurrentParent.MouseRightButtonDown += new MouseButtonEventHandler(parent_MouseRightButtonDown);
                    }
                    // On this path the button's LayoutUpdated and IsVisibleChanged handlers are
                    // added only here.
                    ReInitPositionControlOpenPopup();
                }
                else
                {                    
                    (gestPopup.CurrentPopup.Child as TCPopupInteractionView).Model.Interaction = interaction;
                    (gestPopup.CurrentPopup.Child as TCPopupInteractionView).Model.InteractionsBundle = bundle;
                    gestPopup.CurrentPopup.Visibility = Visibility.Hidden;
                    gestPopup.CurrentPopup.IsOpen = false;
                    if (gestPopup.CurrentControl != (button as Button))
                    {
                        ReInitPositionControlOpenPopup();
                    }
                }
                gestPopup.CurrentPopup.StaysOpen = false;
                gestPopup.CurrentPopup.PlacementTarget = button;
                gestPopup.CurrentPopup.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
                gestPopup.CurrentPopup.Visibility = Visibility.Visible;                
                TCPopupInteractionView TCPopupInteractionViewInstance = gestPopup.CurrentPopup.Child as TCPopupInteractionView;
                if (TCPopupInteractionViewInstance != null)
                {
                    // The box is cleared first and textToSearch is applied afterwards. When the
                    // popup reopens after a favourite dialog, it therefore shows LastSearch rather
                    // than an empty box.
                    TCPopupInteractionViewInstance.SearchTextBox.ClearTextWithoutActivatePopup();
                    // The active-consultations-only view is never applied to a group transfer from
                    // the workbin, even when the flag is set.
                    if (actionTarget != ActionTarget.TransferToGroupFromWorkbin)
                    {
                        object objShowActiveConsultationsOnly = parameters.TryGetValue("ShowActiveConsultationsOnly");
                        // Only a boxed true counts. A missing value, false, or a value of another
                        // type leaves the full list showing.
                        if (objShowActiveConsultationsOnly != null && objShowActiveConsultationsOnly is bool && (bool)objShowActiveConsultationsOnly)
                        {
                            TCPopupInteractionViewInstance.ShowOnlyActiveConsultations();
                        }
                    }
                    TCPopupInteractionViewInstance.MyContactTCView.TCActionTarget = actionTarget;
                    TCPopupInteractionViewInstance.MyContactTCView.ContextI = parameters;
                    // A null textToSearch leaves the box empty, while an empty string sets it to
                    // empty. Both look the same.
                    if (textToSearch != null)
                    {
                        TCPopupInteractionViewInstance.SearchTextBox.Text = textToSearch;
                    }
                }
                // A new Opened and Closed handler is added on every call. Opened removes itself,
                // but Closed does not, so a reused popup can run HiddenPopup more than once on
                // close.
                gestPopup.CurrentPopup.Opened += new EventHandler(CurrentPopup_Opened);
                gestPopup.CurrentPopup.Closed += new EventHandler(CurrentPopup_Closed);                
                // Opening raises Opened, and CurrentPopup_Opened then moves the focus.
                gestPopup.CurrentPopup.IsOpen = true;
                return true;
            }
            catch (Exception ex)
            {
                log.Error("OpenPopup ,Exception", ex);
                return false;
            }
        }

        void CurrentPopup_Closed(object sender, EventArgs e)
        {
            System.Console.WriteLine("\n!!!!!!!!!!!!!!!!!!!!!!!!!!CurrentPopup_Closed !!!!!!!!!!!!!!!!!!!!?");
            // HiddenPopup works on gestPopup.CurrentPopup, not on the sender. If a Closed handler
            // is still attached to another popup, closing that popup hides whichever popup is
            // current.
            HiddenPopup();

        }

        /// <summary>
        /// Focus is cleared and then set again, so the search box gets real keyboard focus even
        /// when WPF already considers it focused. When the search box is hidden, focus moves to the
        /// first control of the contact view.
        /// </summary>
        void CurrentPopup_Opened(object sender, EventArgs e)
        {
            // Only a Popup sender is handled. The focus steps also need a TCPopupInteractionView
            // child and a contact view from its search box.
            Popup popup = sender as Popup;
            if (popup != null)
            {
                TCPopupInteractionView interactionTC = popup.Child as TCPopupInteractionView;
                if (interactionTC != null)
                {
                    // If GetContactTCView returns null, focus is not moved, but the handler is
                    // still removed below.
                    Torravan.Desktop.Modules.TeamCommunicator.ContactsTC.ContactTCView contactTCView = interactionTC.SearchTextBox.GetContactTCView();
                    if (contactTCView != null)
                    {
                        if (interactionTC.SearchTextBox.Visibility == Visibility.Visible)
                        {
                            DependencyObject p = FocusManager.GetFocusScope(interactionTC.SearchTextBox);
                            FocusManager.SetFocusedElement(p, null);
                            Keyboard.Focus(null);
                            FocusManager.SetFocusedElement(p, interactionTC.SearchTextBox);
                            Keyboard.Focus(interactionTC.SearchTextBox);
                        }
                        else
                        {
                            contactTCView.Focus();
                            contactTCView.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
                        }
                    }
                }
                // Detaching here makes this focus step run once for each OpenPopup call.
                popup.Opened -= new EventHandler(CurrentPopup_Opened);
            }                
        }

        /// <summary>
        /// This records the button's screen position, so that buttonPopup_LayoutUpdated can tell a
        /// real move from an ordinary layout pass. PointToScreen throws when the control has no
        /// PresentationSource, which is why the source check comes first.
        /// </summary>
        private void ReInitPositionControlOpenPopup()
        {
            // Each call adds the layout and visibility handlers to the current button again. The
            // stored point is the button's top-left corner in screen pixels.
            if (gestPopup.CurrentControl != null)
            {                
                gestPopup.CurrentControl.LayoutUpdated += new EventHandler(buttonPopup_LayoutUpdated);
                gestPopup.CurrentControl.IsVisibleChanged += new DependencyPropertyChangedEventHandler(buttonPopup_IsVisibleChanged);
                // With no PresentationSource the stored point is left as it was, even if it
                // belonged to an earlier button, and OldPositionInitialised is not changed.
                PresentationSource source = PresentationSource.FromVisual(gestPopup.CurrentControl);
                if (source != null)
                {
                    Point pt = gestPopup.CurrentControl.PointToScreen(new System.Windows.Point(0, 0));
                    OldPositionInitialised = true;
                    OldPosition.X = pt.X;
                    OldPosition.Y = pt.Y;
                }
            }
        }

        /// <summary>
        /// This reads CurrentControl rather than the sender, so a handler left on an earlier button
        /// still checks the current button. It does nothing when no host window is known.
        /// </summary>
        void buttonPopup_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (gestPopup.CurrentParent == null)
            {
                return;
            }
            if (gestPopup.CurrentControl.IsVisible == false)
            {
                HiddenPopup();
            }
        }        

        /// <summary>
        /// One point and one flag are shared by all popups. They always describe the button that
        /// was last measured.
        /// </summary>
        Point OldPosition = new Point(0, 0);
        bool OldPositionInitialised = false;

        /// <summary>
        /// A right click on the host window hides the popup, just as a left click does.
        /// </summary>
        void parent_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            HiddenPopup();
        }

        private delegate void HiddenPopupDelegate();

        /// <summary>
        /// Window and control events can come from other threads, so the call is sent back to the
        /// UI thread at Send priority before the Popup is touched.
        /// </summary>
        public void HiddenPopup()
        {
            // BeginInvoke returns at once. The caller does not wait, and the popup is hidden later
            // when the UI thread runs the queued call.
            if (Application.Current.Dispatcher != null)
            {
                if (!Application.Current.Dispatcher.CheckAccess())
                {
                    Application.Current.Dispatcher.BeginInvoke(
                        System.Windows.Threading.DispatcherPriority.Send,
                        new HiddenPopupDelegate(HiddenPopup));
                    return;
                }                    
            }

            // The popup is hidden and closed, then its search text is cleared so that it opens
            // empty next time. If OpenPopup attached CurrentPopup_Closed, setting IsOpen to false
            // runs HiddenPopup again, nested, before this call goes on.
            if (gestPopup.CurrentPopup != null)
            {
                gestPopup.CurrentPopup.Visibility = Visibility.Hidden;
                gestPopup.CurrentPopup.IsOpen = false;
                TCPopupInteractionView interactionClosed = gestPopup.CurrentPopup.Child as TCPopupInteractionView;
                if (interactionClosed != null)
                {
                    interactionClosed.ClearTextWithoutActivatePopup();
                }

                if ( (gestPopup.CurrentPopup.Child != null) &&
                    (gestPopup.CurrentPopup.Child is TCPopupInteractionView))
                {
                    TCPopupInteractionView tmpView = (TCPopupInteractionView)gestPopup.CurrentPopup.Child;
                    // TCActionTarget is compared with null before it is cast to ActionTarget. For
                    // dialer targets such as CallToAdd, focus is not moved back to the button.
                    if ( (tmpView != null) &&
                         (tmpView.MyContactTCView  != null)&&
                         (tmpView.MyContactTCView.TCActionTarget != null ))
                    {
                        // For these search and transfer targets, focus goes back to the button
                        // that opened the popup, so keyboard users stay at the same spot.
                        if ( ((ActionTarget)tmpView.MyContactTCView.TCActionTarget == ActionTarget.InteractionSearchClickButton )||
                             ((ActionTarget)tmpView.MyContactTCView.TCActionTarget == ActionTarget.TransferToAgentFromWorkbin)||
                             ((ActionTarget)tmpView.MyContactTCView.TCActionTarget == ActionTarget.TransferToGroupFromWorkbin)||
                             ((ActionTarget)tmpView.MyContactTCView.TCActionTarget == ActionTarget.TransferToEmailAddress)||
                             ((ActionTarget)tmpView.MyContactTCView.TCActionTarget == ActionTarget.InteractionViewSearch))
                        {
                            if (!string.IsNullOrEmpty(gestPopup.CurrentCaseUID))
                            {
                                IMemoPopup memoPopup;
                                // The button is found through the entry of the current key. If
                                // that entry has already been removed, focus is not moved.
                                memoPopup = gestPopup.Lookup(gestPopup.CurrentCaseUID);
                                if (memoPopup != null && memoPopup.ControlOpenPopup != null)
                                {
                                    memoPopup.ControlOpenPopup.Focus();
                                    Keyboard.Focus(memoPopup.ControlOpenPopup);
                                }
                            }
                        }
                    }
                }
            }
            // Popups of a case marked by KeepPopupReference stay registered after hiding, and all
            // others are dropped so the next open builds a fresh view.
            string s;
            // The key is read after the focus steps, so any change to the current key made during
            // those steps decides what gets removed.
            s = gestPopup.CurrentCaseUID;
            if (!string.IsNullOrEmpty(s))
            {
                if (!keepReference.Contains(s))
                {
                   // For example, if "C1" was marked by KeepPopupReference, its entry stays for
                   // OpenLastPopupClosed. An unmarked "InteractionSearch" entry is removed, and
                   // the next search builds a new view.
                   gestPopup.RemoveMemoPopup(gestPopup.CurrentCaseUID);
                }
            }
        }

        /// <summary>
        /// This saves a copy of the current context, so OpenLastPopupClosed can reopen the same
        /// popup later even when the view's dictionary changes in the meantime.
        /// </summary>
        public void KeepPopupReference()
        {
            // With no current key nothing is recorded, and a HashSet ignores a key that is already
            // marked.
            if (gestPopup.CurrentCaseUID != null)
            {
                keepReference.Add(gestPopup.CurrentCaseUID);
                if (gestPopup.CurrentPopup != null)
                {
                    TCPopupInteractionView interactionClose = gestPopup.CurrentPopup.Child as TCPopupInteractionView;
                    if (interactionClose != null)
                    {
                        // The copy constructor throws ArgumentNullException when ContextI is null,
                        // so a context must be present. The indexer replaces any copy saved
                        // earlier for the same key.
                        contextReference[gestPopup.CurrentCaseUID] = new Dictionary<string, object>(interactionClose.MyContactTCView.ContextI);
                    }                        
                }
            }
        }

        /// <summary>
        /// This undoes KeepPopupReference for the current case, so the next HiddenPopup drops its
        /// popup.
        /// </summary>
        public void CleanPopupReference()
        {
            // An empty or null key leaves both collections unchanged.
            string caseUid = gestPopup.CurrentCaseUID;
            if (!string.IsNullOrEmpty(caseUid))
            {
                if (keepReference.Contains(caseUid))
                {
                    keepReference.Remove(caseUid);
                }
                if (gestPopup.CurrentPopup != null)
                {
                    TCPopupInteractionView interactionClose = gestPopup.CurrentPopup.Child as TCPopupInteractionView;
                    // The saved context is removed only while the current popup holds a
                    // TCPopupInteractionView. The keep mark above is removed in every case.
                    if (interactionClose != null && contextReference.ContainsKey(caseUid))
                    {
                        contextReference.Remove(caseUid);
                    }
                }
            }
        }

        /// <summary>
        /// LayoutUpdated fires for any layout pass. The popup hides only when the button's screen
        /// point differs from the stored one or the button is no longer visible, and the new point
        /// is stored afterwards.
        /// </summary>
        void buttonPopup_LayoutUpdated(object sender, EventArgs e)
        {
            // Layout passes that happen without a host window or without a current button are
            // ignored.
            if (gestPopup.CurrentParent == null || gestPopup.CurrentControl == null)
            {
                return;
            }
            // PointToScreen needs a PresentationSource, so a button that has been detached from
            // its window returns here without hiding the popup.
            PresentationSource source = PresentationSource.FromVisual(gestPopup.CurrentControl);
            if (source == null)
            {
                return;
            }
            // For example, if (100,200) is stored and the visible button is still at (100,200),
            // nothing happens. If the window scrolls the button to (100,230), the popup hides and
            // (100,230) is stored.
            Point pt = gestPopup.CurrentControl.PointToScreen(new System.Windows.Point(0, 0));
            // The && binds tighter than ||, so a button that is not visible hides the popup even
            // before a first position is stored.
            if ((OldPositionInitialised) && 
                ((OldPosition.X != pt.X) ||
                (OldPosition.Y != pt.Y)) ||
                (gestPopup.CurrentControl.Visibility != Visibility.Visible))
            {
                HiddenPopup();
            }
            if (!OldPositionInitialised)
            {
                OldPositionInitialised = true;
            }
            // The point is stored on every pass, so a move hides the popup only once, and later
            // passes compare against the new point.
            OldPosition.X = pt.X;
            OldPosition.Y = pt.Y;
        }

        /// <summary>
        /// Moving the host window hides the popup instead of leaving it at the old screen spot.
        /// </summary>
        void parent_LocationChanged(object sender, EventArgs e)
        {
            HiddenPopup();
        }

        /// <summary>
        /// When the host window loses activation, for example when another window is clicked, the
        /// popup hides.
        /// </summary>
        void parent_Deactivated(object sender, EventArgs e)
        {
            HiddenPopup();
        }

        /// <summary>
        /// A left click anywhere on the host window hides the popup. This adds to the outside-click
        /// closing that StaysOpen false provides.
        /// </summary>
        void parent_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            HiddenPopup();
        }

        /// <summary>
        /// The button handlers are detached first, so layout passes during teardown do not call
        /// back into a popup that is going away.
        /// </summary>
        void parent_Closed(object sender, EventArgs e)
        {
            // The window handlers themselves are not removed here. UnregisterEvent or another
            // owner has to do that.
            if (gestPopup.CurrentControl != null)
            {                
                gestPopup.CurrentControl.LayoutUpdated -= new EventHandler(buttonPopup_LayoutUpdated);
                gestPopup.CurrentControl.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(buttonPopup_IsVisibleChanged);                
            }
            HiddenPopup();
        }

        /// <summary>
        /// Even when the host window becomes active, the popup hides. Any activation change on the
        /// host window therefore closes it.
        /// </summary>
        void parent_Activated(object sender, EventArgs e)
        {
            HiddenPopup();
        }

        /// <summary>
        /// Finds the first occurance of a control of the specified type T doing a upward search in the visual tree
        /// </summary>
        public static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            // The search takes the visual parent first and falls back to the logical parent. For a
            // Button inside a Grid inside a Window, it returns the Window after two steps. It
            // returns null once both parents are null, and the recursion is as deep as the tree.
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);
            //since not all elements are of visual type use logical tree
            if (parentObject == null)
            {
                // For a child that has no visual parent and is not a FrameworkElement, this cast
                // throws InvalidCastException.
                parentObject = ((FrameworkElement)child).Parent;
            }


            //check if the parent matches the type we're looking for
            if (parentObject == null)
            {
                return null;
            }
            T parent = parentObject as T;
            if (parent != null)
            {
                return parent;
            }
            return FindParent<T>(parentObject);
        }
    }
}
