/*
 * Hosts the dispositions area of an interaction's details. Create takes a case from the dictionary
 * Context, points the view model at the case's main interaction, fills
 * InteractionDetailsDispositionsRegion, and adds the DispositionCode, Outbound and GMECallback
 * subviews that the interaction qualifies for. It then listens to the case for a new
 * MainInteraction and to the interaction for disposition-related property changes, and re-runs
 * UpdateVisibility on the UI thread each time. Destroy detaches both listeners, empties the region
 * and sets isDestroyed, so updates that were queued earlier change nothing.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView.DispositionCodeView;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
    /// <summary>
    /// Displays group of dispositions applied to interaction
    /// </summary>
    public partial class DispositionsView : IDispositionsView, IView, IMin, ISortableItem, INotifyPropertyChanged
    {
        private readonly ILogger log;
        private readonly IViewManager viewManager;
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Case taken from Context in Create and kept so that Destroy can detach
        /// case_PropertyChanged from the same object.
        /// </summary>
        private ICase myCase;
        /// <summary>
        /// Set once by Destroy and never cleared. UpdateVisibility checks it, so a handler queued
        /// through BeginInvoke before Destroy cannot add subviews to a region that has already been
        /// emptied.
        /// </summary>
        private bool isDestroyed;
        private MSize _MinSize;

        /// <summary>
        /// Initializes a new instance of the <see cref="DispositionsView"/> class
        /// </summary>
        /// <param name="dispositionsViewModel">Disposition view model</param>
        /// <param name="viewManager">View manager</param>
        /// <param name="eventAggregator">Event aggregator</param>
        /// <param name="log">Log</param>
        public DispositionsView(IDispositionsViewModel dispositionsViewModel, IViewManager viewManager
                                                                    , IEventAggregator eventAggregator, ILogger log)
        {
            this.eventAggregator = eventAggregator;
            this.viewManager = viewManager;
            // Model is stored in DataContext (see the Model property), so the XAML bindings
            // resolve against the view model.
            Model = dispositionsViewModel;

            // Child logger named after this view; every Debug line below goes through it.
            this.log = log.CreateChildLogger("DispositionsView");
            this.log.Debug("DispositionsView()");

            InitializeComponent();
            // The setter raises PropertyChanged for MinSize; 200 high by 50 wide is the minimum
            // reported through IMin.
            MinSize = new MSize() {Height = 200, Width = 50};

            // NaN width and height let WPF size the control from its content and container, as
            // Auto does.
            this.Width = double.NaN;
            this.Height = double.NaN;
        }

        /// <summary>
        /// Handles DispositionCodeEvent event.
        /// </summary>
        /// <param name="alert"></param>
        private void DispositionCodeEventHandler(IDispositionCodeAlert alert)
        {
            // Run this from Main Thread
            if (Application.Current == null)
                return;

            // CheckAccess is false on a background thread. The call is then queued on the
            // application dispatcher at Send priority with the same alert, and this invocation
            // returns, so the body only runs on the UI thread.
            if ((Application.Current.Dispatcher != null) && (!Application.Current.Dispatcher.CheckAccess()))
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send
                                                           , new DispositionCodeEventHandlerDelegate(DispositionCodeEventHandler)
                                                           , alert);
                return;
            }

            _ = alert.ExpandView;
        }

        /// <summary>
        /// Delegate type matching DispositionCodeEventHandler, so the method can be handed to
        /// Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void DispositionCodeEventHandlerDelegate(IDispositionCodeAlert alert);

        /// <summary>
        /// Gets or sets the Model.
        /// </summary>
        /// <value>The Model.</value>
        public IDispositionsViewModel Model
        {
            // Reads back through DataContext with as, so if DataContext is replaced by anything
            // that is not an IDispositionsViewModel, Model returns null.
            get => DataContext as IDispositionsViewModel;
            set => DataContext = value;
        }

        /// <summary>
        /// Gets or sets the RegionManager.
        /// </summary>
        /// <value>The RegionManager.</value>
        public IRegionManager RegionManager { get; set; }

        /// <summary>
        /// Gets or sets the Context.
        /// </summary>
        /// <value>The Context.</value>
        public object Context { get; set; }

        /// <summary>
        /// Handles Created event.
        /// </summary>
        public void Create()
        {
            // Context is expected to be a string-keyed dictionary. Any other object, or null,
            // skips the case wiring, and the view then works with whatever interaction the model
            // already holds.
            var context = Context as IDictionary<string, object>;
            if (context != null)
            {
                myCase = context.TryGetValue("Case") as ICase;
                if (myCase != null)
                {
                    // The model is pointed at the main interaction before the region is filled and
                    // before UpdateVisibility, which makes every decision from Model.Interaction.
                    Model.Interaction = myCase.MainInteraction;
                    // Subscribed so that a later change of MainInteraction re-targets this view;
                    // Destroy removes it.
                    myCase.PropertyChanged += case_PropertyChanged;
                }
            }

            // Views registered for the region are created first. UpdateVisibility then adds only
            // the dynamic subviews it does not already find there.
            viewManager.InstantiateViewsInRegion(this, "InteractionDetailsDispositionsRegion");
            UpdateVisibility();
            // Subscribed after the first UpdateVisibility; from here on, each relevant interaction
            // change re-runs it through interaction_PropertyChanged_PropertyChanged.
            SubscribeInteraction();
            Model.Load();
        }

        /// <summary>
        /// Handles Destroyed event.
        /// </summary>
        public void Destroy()
        {
            // Set first, so any UpdateVisibility that runs during or after teardown returns at
            // once.
            isDestroyed = true;

            if (myCase != null)
            {
                myCase.PropertyChanged -= case_PropertyChanged;
                myCase = null;
            }

            // Destroy does not clear Model.Interaction, so it is still the subscribed interaction
            // here and the handler comes off the right object.
            UnsubscribeInteraction();
            // Empties the region that Create and UpdateVisibility filled.
            viewManager.RemoveAllViewsInRegion(this, "InteractionDetailsDispositionsRegion");
        }

        #region IMin Members

        /// <summary>
        /// MinSize (usually in order to Col/Row=Auto)
        /// </summary>
        public MSize MinSize
        {
            get => _MinSize;
            set
            {
                // Raises PropertyChanged on every set, even when the same size is assigned again.
                _MinSize = value;
                OnPropertyChanged("MinSize");
            }
        }

        #endregion

        #region ISortableItem Members

        /// <summary>
        /// Gets the index of the sort.
        /// </summary>
        /// <value>The index of the sort.</value>
        public int SortIndex => 10;

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="info">The info.</param>
        protected void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion

        /// <summary>
        /// Runs after Create, after a new main interaction and after relevant interaction changes.
        /// Each of the three checks adds its subview once by name: GetViewInRegion looks for it
        /// first, so repeated calls create no duplicates. Nothing here removes a subview that was
        /// added, even if its condition later turns false.
        /// </summary>
        private void UpdateVisibility()
        {
            if (isDestroyed)
                return;

            #region Disposition code View

            // DispositionCodeView is added only when the interaction has a DispositionCode.
            if ((Model.Interaction != null) && (Model.Interaction.DispositionCode != null))
            {
                var view = viewManager.GetViewInRegion(this, "InteractionDetailsDispositionsRegion"
                                                       , "DispositionCodeView");
                if (view == null)
                {
                    log.Debug("[.Dispo.DC.]... [main: " + Model.Interaction +
                              " DC != null ]DispositionsView::UpdateVisibility... InstantiateDynamicView "
                              + "DispositionCodeView InRegion InteractionDetailsDispositionsRegion");
                    viewManager.InstantiateDynamicViewInRegion(this, "InteractionDetailsDispositionsRegion"
                                                               , "DispositionCodeView", "DispositionCodeView");
                }
                else
                {
                    log.Debug("[.Dispo.DC.]... [main: " + Model.Interaction +
                              " DC != null ]DispositionsView::UpdateVisibility... DispositionCodeView found... "
                              + "DO NOT InstantiateDynamicView DispositionCodeView InRegion InteractionDetailsDispositionsRegion...");
                }
            }
            else
            {
                log.Debug("[.Dispo.DC.]...[ " + Model.Interaction +
                          " DC == null ]DispositionsView::UpdateVisibility... DO NOT InstantiateDynamicView "
                          + "DispositionCodeView in Region InteractionDetailsDispositionsRegion");
            }

            #endregion Disposition code View

            #region Outbound Disposition View

            if (Model.Interaction != null)
            {
                // OutboundDispositionView is added when either HasOutboundChainRecord or
                // IsOutboundASM is true.
                if (Model.Interaction.HasOutboundChainRecord || Model.Interaction.IsOutboundASM)
                {
                    var view = viewManager.GetViewInRegion(this, "InteractionDetailsDispositionsRegion"
                                                           , "OutboundDispositionView");
                    if (view == null)
                    {
                        log.Debug("[.Dispo.Outbound.] ... [main: " + Model.Interaction +
                                  " HasOutboundChainRecord || IsOutboundASM ]DispositionsView::UpdateVisibility... "
                                  + "InstantiateDynamicView OutboundDispositionsView in Region InteractionDetailsDispositionsRegion");
                        viewManager.InstantiateDynamicViewInRegion(this, "InteractionDetailsDispositionsRegion"
                                                                   , "OutboundDispositionView"
                                                                   , "OutboundDispositionView");
                    }
                    else
                    {
                        log.Debug("[.Dispo.Outbound.] ... [main: " + Model.Interaction +
                                  " HasOutboundChainRecord || IsOutboundASM ]DispositionsView::UpdateVisibility... "
                                  + "OutboundDispositionsView found... DO NOT InstantiateDynamicView OutboundDispositionsView in "
                                  + "Region InteractionDetailsDispositionsRegion");
                    }
                }
                else
                {
                    log.Debug("[.Dispo.Outbound.]...[ " + Model.Interaction +
                              " !HasOutboundChainRecord && !IsOutboundASM ]DispositionsView::UpdateVisibility... "
                              + "DO NOT InstantiateDynamicView OutboundDispositionsView in Region InteractionDetailsDispositionsRegion");
                }
            }

            #endregion Outbound Disposition View

            #region GMECallback Disposition View

            // GMECallbackDispositionView needs both IsCallFromGMECallback() and
            // GMECallbackDispositionAvailable.
            if ((Model.Interaction != null) && Model.Interaction.IsCallFromGMECallback()
                                            && Model.Interaction.GMECallbackDispositionAvailable)
            {
                var view = viewManager.GetViewInRegion(this, "InteractionDetailsDispositionsRegion"
                                                       , "GMECallbackDispositionView");
                if (view == null)
                {
                    log.Debug("[.Dispo.GMECallback.] ... [main: " + Model.Interaction +
                              " IsCallFromGMECallback && GMECallbackDispositionAvailable ]DispositionsView::UpdateVisibility... "
                              + "InstantiateDynamicView GMECallbackDispositionView in Region InteractionDetailsDispositionsRegion");
                    viewManager.InstantiateDynamicViewInRegion(this, "InteractionDetailsDispositionsRegion"
                                                               , "GMECallbackDispositionView"
                                                               , "GMECallbackDispositionView");
                }
                else
                {
                    log.Debug("[.Dispo.GMECallback.] ... [main: " + Model.Interaction +
                              " IsCallFromGMECallback && GMECallbackDispositionAvailable ]DispositionsView::UpdateVisibility... "
                              + "GMECallbackDispositionView found... DO NOT InstantiateDynamicView GMECallbackDispositionView "
                              + "in Region InteractionDetailsDispositionsRegion");
                }
            }
            else
            {
                log.Debug("[.Dispo.GMECallback.]...[ " + Model.Interaction +
                          "!IsCallFromGMECallback || !GMECallbackDispositionAvailable ]"
                          + "DispositionsView::UpdateVisibility... DO NOT InstantiateDynamicView GMECallbackDispositionView "
                          + "in Region InteractionDetailsDispositionsRegion");
            }

            #endregion GMECallback Disposition View

            // The view's own visibility is decided apart from the subviews. It is visible when at
            // least one of the three disposition types is displayed for the interaction, and
            // collapsed otherwise, including when there is no interaction. Example: an interaction
            // with a DispositionCode gets DispositionCodeView added, but if none of the three
            // types is displayed, the whole view stays collapsed.
            if ((Model.Interaction != null)
                && (Model.Interaction.IsDispositionTypeDisplayed("DispositionCode")
                    || Model.Interaction.IsDispositionTypeDisplayed("OutboundDisposition")
                    || Model.Interaction.IsDispositionTypeDisplayed("GMECallbackDisposition")))
            {
                log.Debug("[.Dispo.]... DispositionsView::UpdateVisibility... VISIBLE");
                Visibility = Visibility.Visible;
            }
            else
            {
                log.Debug("[.Dispo.]... DispositionsView::UpdateVisibility... COLLAPSED");
                Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Attaches the handler to whatever Model.Interaction is at the time of the call. Callers
        /// unsubscribe before changing Model.Interaction, so the old interaction keeps no handler
        /// pointing at this view.
        /// </summary>
        private void SubscribeInteraction()
        {
            if (Model.Interaction != null)
            {
                (Model.Interaction as INotifyPropertyChanged).PropertyChanged +=
                    interaction_PropertyChanged_PropertyChanged;
            }
        }

        /// <summary>
        /// Detaches from the current Model.Interaction, so it has to run while that is still the
        /// interaction that was subscribed.
        /// </summary>
        private void UnsubscribeInteraction()
        {
            if (Model.Interaction != null)
            {
                (Model.Interaction as INotifyPropertyChanged).PropertyChanged -=
                    interaction_PropertyChanged_PropertyChanged;
            }
        }

        /// <summary>
        /// Handles PropertyChanged event on ICase interface.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void case_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var @case = sender as ICase;
            if (@case == null)
                return;

            // Only a change of MainInteraction matters; other case properties are ignored.
            if (e.PropertyName == "MainInteraction")
            {
                if (Application.Current == null)
                    return;

                // Off the UI thread, the handler runs again through Dispatcher.Invoke with the
                // same sender and event args. Invoke is synchronous, so the raising thread waits
                // until the view has switched interactions.
                if ((Application.Current.Dispatcher != null) && (!Application.Current.Dispatcher.CheckAccess()))
                {
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Send
                                                          , new PropertyChangedEventHandler(case_PropertyChanged)
                                                          , sender, new object[] {e});
                    return;
                }

                // Re-targeting happens only for a non-null interaction that differs from the
                // current one. A case whose main interaction becomes null leaves the view on the
                // old one.
                if ((e.PropertyName == "MainInteraction") && (Model.Interaction != @case.MainInteraction)
                    && (@case.MainInteraction != null))
                {
                    log.Debug("[.Dispo.]... DispositionsView :: case_PropertyChanged(MainInteraction: "
                              + @case.MainInteraction + " )");
                    // Order matters: unsubscribe while Model.Interaction still refers to the old
                    // interaction, swap, recompute subviews and visibility, subscribe to the new
                    // one, then reload the model.
                    UnsubscribeInteraction();
                    Model.Interaction = @case.MainInteraction;
                    UpdateVisibility();
                    SubscribeInteraction();
                    Model.Load();
                }
            }
        }

        /// <summary>
        /// Handles PropertyChanged event on IInteraction interface.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void interaction_PropertyChanged_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Interaction events may arrive on other threads. They are queued with BeginInvoke on
            // this control's dispatcher, so the rest runs later on the UI thread and the raising
            // thread does not wait.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new PropertyChangedEventHandler(interaction_PropertyChanged_PropertyChanged)
                                       , sender, e);
                return;
            }

            // Model.Interaction can have been cleared between queuing and running.
            if ((Model == null) || (Model.Interaction == null))
                return;

            var interaction = sender as IInteraction;
            if (interaction == null)
                return;

            // Only these five property names re-run UpdateVisibility; any other change is ignored.
            if ((e.PropertyName == "DispositionCode") || e.PropertyName == "OutboundChainRecord"
                                                      || e.PropertyName == "GMECallbackDispositionAvailable"
                                                      || e.PropertyName == "IsItPossibleToSetCallResult"
                                                      || e.PropertyName == "IsItPossibleToMarkDoNotCall")
            {
                log.Debug("[.Dispo.DC.] interaction_PropertyChanged_PropertyChanged... PropertyName : "
                          + e.PropertyName);

                // An OutboundChainRecord change is skipped when the model's interaction is idle or
                // its record is null. Clearing the record therefore never triggers a refresh,
                // while a newly set record on a non-idle interaction does.
                if (e.PropertyName == "OutboundChainRecord")
                {
                    if (Model.Interaction.IsIdle || Model.Interaction.OutboundChainRecord == null)
                    {
                        if (log.IsDebugEnabled)
                            log.DebugFormat("[.Dispo.DC.] interaction_PropertyChanged_PropertyChanged "
                                            + "Ignore PropertyName : " + e.PropertyName);
                        return;
                    }
                }

                UpdateVisibility();
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // When the GeneralSizeInformationIsEnable option is on, the control gets a blue-violet
            // border two units wide each time it loads.
            if (WindowsOptions.Default.GeneralSizeInformationIsEnable)
            {
                BorderBrush = System.Windows.Media.Brushes.BlueViolet;
                BorderThickness = new Thickness(2);
            }
        }
    }
}
