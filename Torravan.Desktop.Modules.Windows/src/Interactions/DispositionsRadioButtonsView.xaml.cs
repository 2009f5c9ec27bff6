/*
 * Hosts the disposition sub-views for a case's main interaction in a WPF user control. Create
 * reads the case from the Context dictionary and points the view model at the case's main
 * interaction. It then fills the "InteractionDetailsDispositionsRegion" region and runs
 * UpdateVisibility, which adds the DispositionCode, Outbound and GMECallback sub-views as the
 * interaction's flags require and shows or collapses the whole control. Handlers on the case and
 * on the interaction move onto the UI dispatcher and rerun that logic when the main interaction or
 * a relevant property changes. Destroy detaches those handlers and empties the region, so it pairs
 * with a prior Create on the same instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
    /// <summary>
    /// Interaction logic for DispositionsRadioButtonsView.xaml
    /// </summary>
    public partial class DispositionsRadioButtonsView : UserControl, IDispositionsView, Infrastructure.IView, Common.DimSize.IMin, WPFCommon.Controls.ISortableItem, INotifyPropertyChanged
    {
        #region Declarations 
        /// <summary>
        /// Child logger named "DispositionsView", created in the constructor; every branch of
        /// UpdateVisibility writes a debug line through it with a bracketed tag such as
        /// "[.Dispo.DC.]".
        /// </summary>
        private readonly Platform.Commons.Logging.ILogger log;

        /// <summary>
        /// Looks up, instantiates and removes views in the disposition region, always passing this
        /// control as the region owner.
        /// </summary>
        private readonly Infrastructure.ViewManager.IViewManager viewManager;
        private readonly Microsoft.Practices.Composite.Events.IEventAggregator eventAggregator;
        /// <summary>
        /// Case taken from Context in Create and kept so Destroy can unhook case_PropertyChanged;
        /// it stays null when Context holds no usable "Case" entry.
        /// </summary>
        private Modules.Core.Model.Interactions.ICase myCase;
        #endregion


        #region Constructors
        /// <summary>
        /// The Model setter writes DataContext, so the view model is in place before
        /// InitializeComponent loads the XAML content.
        /// </summary>
        public DispositionsRadioButtonsView(IDispositionsViewModel dispositionsViewModel,
            Infrastructure.ViewManager.IViewManager viewManager,
            Microsoft.Practices.Composite.Events.IEventAggregator eventAggregator,
            Platform.Commons.Logging.ILogger log)
        {
            this.eventAggregator = eventAggregator;
            this.viewManager = viewManager;
            Model = dispositionsViewModel;
            // The constructor parameter is replaced by a child logger here; later calls use
            // this.log so their output carries the child name.
            this.log = log.CreateChildLogger("DispositionsView");

            this.log.Debug("DispositionsView()");


            InitializeComponent();

            // Set minimum dimentions
            MinSize = new Common.DimSize.MSize
            {
                Height = 150,
                Width = 50
            };

            // NaN means Auto in WPF, so the control sizes to its content and container; the
            // MinSize values above are only exposed through IMin and are not applied to MinWidth
            // or MinHeight here.
            this.Width = Double.NaN;
            this.Height = Double.NaN;
        }
        #endregion


        #region State Handling
        /// <summary>
        /// Delegate type matching DispositionCodeEventHandler, used to re-post that method to the
        /// dispatcher.
        /// </summary>
        delegate void DispositionCodeEventHandlerDelegate(Views.Interactions.CaseView.DispositionCodeView.IDispositionCodeAlert alert);

        /// <summary>
        /// Returns at once when there is no WPF Application; when called off the UI thread it
        /// queues itself at Send priority and returns, so the body below runs only on the UI
        /// thread.
        /// </summary>
        private void DispositionCodeEventHandler(Views.Interactions.CaseView.DispositionCodeView.IDispositionCodeAlert alert)
        {
            if (System.Windows.Application.Current == null)
                return;

            if (System.Windows.Application.Current.Dispatcher != null && !System.Windows.Application.Current.Dispatcher.CheckAccess())
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send,
                    new DispositionCodeEventHandlerDelegate(DispositionCodeEventHandler), alert);
                return;
            }

            if (alert.ExpandView)
            {
            }
        }
        #endregion



        #region IViewPrensenter members
        /// <summary>
        /// Has no backing field: it reads DataContext through an as-cast, so it returns null if
        /// DataContext is set to anything that is not an IDispositionsViewModel.
        /// </summary>
        public IDispositionsViewModel Model { get { return DataContext as IDispositionsViewModel; } set { DataContext = value; } }
        public Microsoft.Practices.Composite.Regions.IRegionManager RegionManager { get; set; }
        #endregion

        #region IView members
        /// <summary>
        /// Gets or sets the of this view.
        /// Usually, it is  a collection of parameters.
        /// </summary>
        public object Context { get; set; }

        /// <summary>
        /// Order matters: Model.Interaction is set from the case before UpdateVisibility,
        /// SubscribeInteraction and Model.Load, so all three act on the case's main interaction;
        /// without a case they act on whatever interaction the model already holds.
        /// </summary>
        public void Create()
        {
            var context = Context as System.Collections.Generic.IDictionary<string, object>;
            if (context != null)
            {
                // The as-cast leaves myCase null when the entry is not an ICase, which skips both
                // the interaction assignment and the case subscription.
                myCase = Infrastructure.Extensions.TryGetValue(context, "Case") as ICase;
                
                if (myCase != null)
                {
                    Model.Interaction = myCase.MainInteraction;
                    myCase.PropertyChanged += case_PropertyChanged;
                }
            }

            // Registered views are created before UpdateVisibility, which queries this same region
            // for its dynamic views by name.
            viewManager.InstantiateViewsInRegion(this, "InteractionDetailsDispositionsRegion");

            UpdateVisibility();

            SubscribeInteraction();
            Model.Load();
        }

        /// <summary>
        /// UnsubscribeInteraction detaches from the current Model.Interaction, which is the one
        /// last subscribed because case_PropertyChanged unsubscribes before it switches
        /// interactions.
        /// </summary>
        public void Destroy()
        {
            if (myCase != null)
            {
                myCase.PropertyChanged -= case_PropertyChanged;
                myCase = null;
            }

            UnsubscribeInteraction();
            viewManager.RemoveAllViewsInRegion(this, "InteractionDetailsDispositionsRegion");
        }
        #endregion




        #region interface Common.DimSize.IMin 
        /// <summary>
        /// Minimum sizes required by views
        /// </summary>
        Common.DimSize.MSize _MinSize;
        /// <summary>
        /// The setter raises PropertyChanged("MinSize") on every assignment, including when the
        /// same value is set again.
        /// </summary>
        public Common.DimSize.MSize MinSize
        {
            get { return _MinSize; }
            set { _MinSize = value; OnPropertyChanged("MinSize"); }
        }
        #endregion


        #region notify property changed
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(info));
        }
        #endregion





        #region ISortableItem
        /// <summary>
        /// Fixed ordering key reported through ISortableItem.
        /// </summary>
        public int SortIndex { get { return 10; } }
        #endregion



        
        #region Private methdos

        /// <summary>
        /// Makes three independent checks, each adding a named dynamic view only when
        /// GetViewInRegion does not already find it, so repeated calls from the handlers create no
        /// duplicates. No view is removed here when its condition turns false. Example: an
        /// interaction with a DispositionCode, no outbound chain record, not IsOutboundASM and not
        /// a GME callback gets only DispositionCodeView.
        /// </summary>
        private void UpdateVisibility()
        {
            if (Model.Interaction != null && Model.Interaction.DispositionCode != null)
            {
                object view = viewManager.GetViewInRegion(this, "InteractionDetailsDispositionsRegion", "DispositionCodeView");
                if (view == null)
                {
                    log.Debug($"[.Dispo.DC.]... [main: {Model.Interaction} DC != null ]"
                        + $"DispositionsView::UpdateVisibility... InstantiateDynamicView DispositionCodeView InRegion InteractionDetailsDispositionsRegion");
                    viewManager.InstantiateDynamicViewInRegion(this, "InteractionDetailsDispositionsRegion", "DispositionCodeView", "DispositionCodeView");
                }
                else
                {
                    log.Debug($"[.Dispo.DC.]... [main: {Model.Interaction} DC != null ]"
                        + $"DispositionsView::UpdateVisibility... DispositionCodeView found... DO NOT InstantiateDynamicView DispositionCodeView InRegion InteractionDetailsDispositionsRegion...");
                }
            }
            else
            {
                log.Debug($"[.Dispo.DC.]...[ {Model.Interaction} DC == null ]"
                    + $"DispositionsView::UpdateVisibility... DO NOT InstantiateDynamicView DispositionCodeView in Region InteractionDetailsDispositionsRegion");
            }

            // Check GO per Interaction
            if (Model.Interaction != null)
            {
                // Either an outbound chain record or the IsOutboundASM flag is enough to add
                // OutboundDispositionView.
                if (Model.Interaction.HasOutboundChainRecord || Model.Interaction.IsOutboundASM)
                {
                    object view = viewManager.GetViewInRegion(this, "InteractionDetailsDispositionsRegion", "OutboundDispositionView");
                    if (view == null)
                    {
                        log.Debug($"[.Dispo.Outbound.] ... [main: {Model.Interaction} HasOutboundChainRecord || IsOutboundASM ]"
                            + $"DispositionsView::UpdateVisibility... InstantiateDynamicView OutboundDispositionView in Region InteractionDetailsDispositionsRegion");
                        viewManager.InstantiateDynamicViewInRegion(this, "InteractionDetailsDispositionsRegion", "OutboundDispositionView", "OutboundDispositionView");
                    }
                    else
                    {
                        log.Debug($"[.Dispo.Outbound.] ... [main: {Model.Interaction} HasOutboundChainRecord || IsOutboundASM ]"
                            + $"DispositionsView::UpdateVisibility... OutboundDispositionView found... DO NOT InstantiateDynamicView OutboundDispositionView in Region InteractionDetailsDispositionsRegion");
                    }
                }
                else
                {
                    log.Debug($"[.Dispo.Outbound.]...[ {Model.Interaction} !HasOutboundChainRecord && !IsOutboundASM ]"
                        + $"DispositionsView::UpdateVisibility... DO NOT InstantiateDynamicView OutboundDispositionView in Region InteractionDetailsDispositionsRegion");
                }
            }

            // Check GMECallbackDisposition per Interaction
            if ((Model.Interaction != null) && (Model.Interaction.IsCallFromGMECallback() && Model.Interaction.GMECallbackDispositionAvailable))
            {
                // The null check in the enclosing condition comes first, so IsCallFromGMECallback
                // is never called on a null interaction.
                object view = viewManager.GetViewInRegion(this, "InteractionDetailsDispositionsRegion", "GMECallbackDispositionView");
                if (view == null)
                {
                    log.Debug($"[.Dispo.GMECallback.] ... [main: {Model.Interaction} IsCallFromGMECallback && GMECallbackDispositionAvailable ]"
                        + $"DispositionsView::UpdateVisibility... InstantiateDynamicView GMECallbackDispositionView in Region InteractionDetailsDispositionsRegion");
                    viewManager.InstantiateDynamicViewInRegion(this, "InteractionDetailsDispositionsRegion", "GMECallbackDispositionView", "GMECallbackDispositionView");
                }
                else
                {
                    log.Debug($"[.Dispo.GMECallback.] ... [main: {Model.Interaction} IsCallFromGMECallback && GMECallbackDispositionAvailable ]"
                        + $"DispositionsView::UpdateVisibility... GMECallbackDispositionView found... DO NOT InstantiateDynamicView GMECallbackDispositionView in Region InteractionDetailsDispositionsRegion");
                }
            }
            else
            {
                log.Debug($"[.Dispo.GMECallback.]...[ {Model.Interaction}" +
                    $"!IsCallFromGMECallback || !GMECallbackDispositionAvailable ]"
                        + $"DispositionsView::UpdateVisibility... DO NOT InstantiateDynamicView GMECallbackDispositionView in Region InteractionDetailsDispositionsRegion");
            }

            // Control visibility does not depend on which sub-views exist. If only the GMECallback
            // conditions hold and neither "DispositionCode" nor "OutboundDisposition" is
            // displayed, GMECallbackDispositionView is added but the control is Collapsed; a null
            // interaction also collapses it.
            if (Model.Interaction != null && (Model.Interaction.IsDispositionTypeDisplayed("DispositionCode") || Model.Interaction.IsDispositionTypeDisplayed("OutboundDisposition")))
            {
                log.Debug($"[.Dispo.]... DispositionsView::UpdateVisibility... VISIBLE");
                Visibility = Visibility.Visible;
            }
            else
            {
                log.Debug($"[.Dispo.]... DispositionsView::UpdateVisibility... COLLAPSED");
                Visibility = Visibility.Collapsed;
            }
        }

        #region Southbound : Subscribe / Unsubscribe Model.Interaction

        /// <summary>
        /// Attaches to the interaction the model holds at this moment; a later detach must run
        /// before Model.Interaction is replaced, or the handler stays on the old object.
        /// </summary>
        private void SubscribeInteraction()
        {
            if (Model.Interaction != null)
                (Model.Interaction as System.ComponentModel.INotifyPropertyChanged).PropertyChanged += interaction_PropertyChanged_PropertyChanged;
        }

        private void UnsubscribeInteraction()
        {
            if (Model.Interaction != null)
                (Model.Interaction as System.ComponentModel.INotifyPropertyChanged).PropertyChanged -= interaction_PropertyChanged_PropertyChanged;
        }
        #endregion


        #region Case.PropertyChanged event handler
        /// <summary>
        /// Reacts only to "MainInteraction". Unlike the interaction handler, it uses a synchronous
        /// Invoke, so the raising thread waits until the switch has finished on the UI thread.
        /// </summary>
        private void case_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var somecase = sender as ICase;
            if (somecase == null)
                return;

            if (e.PropertyName == "MainInteraction")
            {
                if (System.Windows.Application.Current == null)
                    return;

                if (System.Windows.Application.Current.Dispatcher != null && !System.Windows.Application.Current.Dispatcher.CheckAccess())
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, new PropertyChangedEventHandler(case_PropertyChanged), sender, e);
                    return;
                }

                // A null or unchanged main interaction is ignored and the current one stays
                // subscribed. Otherwise the old interaction is unsubscribed before
                // Model.Interaction is reassigned, then visibility is rechecked, the new one is
                // subscribed and the model reloads.
                if (e.PropertyName == "MainInteraction" && Model.Interaction != somecase.MainInteraction && somecase.MainInteraction != null)
                {
                    log.Debug($"[.Dispo.]... DispositionsView :: case_PropertyChanged(MainInteraction: {somecase.MainInteraction} )");
                    UnsubscribeInteraction();
                    Model.Interaction = somecase.MainInteraction;
                    UpdateVisibility();
                    SubscribeInteraction();
                    Model.Load();
                }
            }
        }
        #endregion


        #region Interaction.PropertyChanged event handler
        /// <summary>
        /// Queues itself with the control's own Dispatcher through BeginInvoke, which uses Normal
        /// priority, and returns without waiting.
        /// </summary>
        private void interaction_PropertyChanged_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(new PropertyChangedEventHandler(interaction_PropertyChanged_PropertyChanged), sender, e);
                return;
            }

            // Events that arrive after the model or its interaction is gone are dropped.
            if (Model == null || Model.Interaction == null)
                return;

            var interaction = sender as Desktop.Modules.Core.Model.Interactions.IInteraction;
            if (interaction == null)
                return;

            // Only these four property names lead to a visibility check; every other change is
            // ignored.
            if (e.PropertyName == "DispositionCode"
                || e.PropertyName == "OutboundChainRecord"
                || e.PropertyName == "IsItPossibleToSetCallResult"
                || e.PropertyName == "IsItPossibleToMarkDoNotCall")
            {
                log.Debug("[.Dispo.DC.] interaction_PropertyChanged_PropertyChanged... PropertyName : " + e.PropertyName);

                // An "OutboundChainRecord" change is ignored when the model's interaction, not the
                // sender, is idle or its record is null, so clearing a record never triggers
                // UpdateVisibility.
                if ("OutboundChainRecord" == e.PropertyName)
                {
                    if ((Model.Interaction.IsIdle) || (Model.Interaction.OutboundChainRecord == null))
                    {
                        // The IsDebugEnabled guard skips building the message string when debug
                        // logging is off.
                        if (log.IsDebugEnabled)
                        {
                            log.DebugFormat("[.Dispo.DC.] interaction_PropertyChanged_PropertyChanged Ignore PropertyName : " + e.PropertyName);

                        }
                        return;
                    }
                }

                UpdateVisibility();
            }
        }
        #endregion

        #endregion


        #region UI section
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // When this option is on, a 2-pixel BlueViolet border outlines the control on load.
            if (WindowsOptions.Default.GeneralSizeInformationIsEnable)
            {
                BorderBrush = Brushes.BlueViolet;
                BorderThickness = new Thickness(2);
            }
        }
        #endregion

    }
}
