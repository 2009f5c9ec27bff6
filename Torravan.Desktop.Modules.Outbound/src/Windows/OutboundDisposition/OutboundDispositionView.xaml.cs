/*
 * Outbound disposition panel shown among the dispositions of a case's interaction. Create takes
 * the case and an expander group opener from the context, points the view model at the case's main
 * interaction, and listens to the case, that interaction and its ViewData collection; Destroy
 * removes those handlers and unloads the model. Visibility follows the interaction's
 * IsDispositionTypeDisplayed check and is re-evaluated when the main interaction or certain
 * outbound properties change, and becoming visible asks the opener once for height. Entries added
 * to the interaction's ViewData under the two key constants restore the call result selection and
 * the do-not-call state while the panel is not visible.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.BundleView;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure.ViewManager;
#endregion
namespace Torravan.Desktop.Modules.Outbound.Windows.OutboundDisposition
{
    /// <summary>
    /// Interaction logic for OutboundDispositionView.xaml
    /// </summary>
    public partial class OutboundDispositionView : IOutboundDispositionView
    {
        /// <summary>
        /// ViewData keys whose added values InteractionViewData_CollectionChanged copies into the
        /// model; any other key is ignored.
        /// </summary>
        const string ViewDataKey_SelectedIndexCallResult = "OutboundDispositionView_SelectedIndexCallResult";
        const string ViewDataKey_DoNotCallCheckBoxState = "OutboundDispositionView_DoNotCallCheckBoxState";

        #region Constructors

        private readonly ILogger log;
        private readonly IViewManager viewManager;
        /// <summary>
        /// Taken from the context in Create; when it is absent, RequestHeight marks itself done
        /// without asking for height.
        /// </summary>
        private IExpanderGroupOpener expanderGroupOpener;
        private ICase myCase;
        /// <summary>
        /// Set by the first height request and never cleared, so each view instance asks at most
        /// once.
        /// </summary>
        private bool isAlreadyRequestHeight;

        public OutboundDispositionView(IOutboundDispositionViewModel outboundDispositionViewModel, IViewManager viewManager, ILogger log)
        {
            this.log = log.CreateChildLogger("OutboundDispositionView");
            this.log.Debug("OutboundDispositionView()");
            this.viewManager = viewManager;
            Model = outboundDispositionViewModel;
            InitializeComponent();
            Width = Double.NaN;
            Height = Double.NaN;
        }

        #endregion

        #region IView

        /// <summary>
        /// Gets or sets the region manager.
        /// </summary>
        public Microsoft.Practices.Composite.Regions.IRegionManager RegionManager { get; set; }

        /// <summary>
        /// Gets or sets the context.
        /// </summary>
        /// <value>The context.</value>
        public object Context { get; set; }

        /// <summary>
        /// Create this instance.
        /// </summary>
        public void Create()
        {
            // With no dictionary context, or no ICase under Case, the view loads nothing and
            // subscribes to nothing.
            var viewData = Context as IDictionary<string, object>;
            if (viewData != null)
            {
                myCase = viewData.TryGetValue("Case") as ICase;
                expanderGroupOpener = viewData.TryGetValue("ExpanderGroupOpener") as IExpanderGroupOpener;
            }

            if (myCase != null)
            {
                // Interaction must be set before UpdateVisibility and SubscribeInteraction, which
                // both read Model.Interaction.
                Model.Interaction = myCase.MainInteraction;
                myCase.PropertyChanged += case_PropertyChanged;
                UpdateVisibility();

                SubscribeInteraction();

                Model.Load();
            }
        }

        public void Destroy()
        {
            if (myCase != null)
            {
                myCase.PropertyChanged -= case_PropertyChanged;
                myCase = null;
            }

            // Unsubscribing must come before clearing Model.Interaction, since it detaches from
            // whatever interaction the model still holds.
            UnsubscribeInteraction();
            Model.Interaction = null;
            Model.Unload();
        }

        #endregion

        #region IDispositionView

        public IOutboundDispositionViewModel Model
        {
            get { return (DataContext as IOutboundDispositionViewModel); }
            set { DataContext = value; }
        }

        public int SortIndex
        {
            get { return 10; }
        }

        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            RequestHeight();
        }

        private void RequestHeight()
        {
            // Skipped while not visible, so a panel that is collapsed at load asks later, when
            // UpdateVisibility makes it visible.
            if (IsVisible && !isAlreadyRequestHeight)
            {
                isAlreadyRequestHeight = true;
                if (expanderGroupOpener != null)
                {
                    // Requests a height of 130 for this view from the expander group.
                    expanderGroupOpener.RequestHeight(this, 130, false);
                }
            }
        }

        private void UpdateVisibility()
        {
            // Shown only when the interaction reports the OutboundDisposition type as displayed; a
            // null interaction collapses the panel.
            if ( Model.Interaction != null && Model.Interaction.IsDispositionTypeDisplayed("OutboundDisposition") )
            {
                log.Debug("[.Dispo.Outbound.]... OutboundDispositionsView :: UpdateVisivility... VISIBLE");
                Visibility = Visibility.Visible;
                RequestHeight();
                log.Debug("[.Dispo.Outbound.]...[ " + Model.Interaction + " ]OutboundDispositionsView::UpdateVisibility... Visibility == Visibility.Visible...ActivateView OutboundDispositionsView in Region InteractionDetailsDispositionsRegion"); 
                // Every visible update activates this view in the dispositions region again, not
                // only the first one.
                viewManager.ActivateViewInRegion(this, "InteractionDetailsDispositionsRegion", "OutboundDispositionView");
            }
            else
            {
                log.Debug("[.Dispo.Outbound.]... OutboundDispositionsView :: UpdateVisivility... COLLAPSED");
                Visibility = Visibility.Collapsed;
            }
        }

        private void SubscribeInteraction()
        {
            // Hooks the interaction's property changes and its ViewData collection;
            // UnsubscribeInteraction must later run on the same interaction to detach them.
            if ( Model.Interaction != null )
            {
                (Model.Interaction as INotifyPropertyChanged).PropertyChanged += interaction_PropertyChanged;
                (Model.Interaction.ViewData as INotifyCollectionChanged).CollectionChanged += InteractionViewData_CollectionChanged;
            }
        }

        private void UnsubscribeInteraction()
        {
            if ( Model.Interaction != null )
            {
                (Model.Interaction as INotifyPropertyChanged).PropertyChanged -= interaction_PropertyChanged;
                (Model.Interaction.ViewData as INotifyCollectionChanged).CollectionChanged -= InteractionViewData_CollectionChanged;
            }
        }
        
        private void case_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var currentCase = sender as ICase;
            if (currentCase == null) return;

            // Without a running application there is no dispatcher to marshal to, so the event is
            // dropped.
            if ( Application.Current == null ) 
                return;

            if ( Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                // Synchronous Invoke at Send priority runs this handler again on the UI thread
                // before the calling thread continues.
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, new PropertyChangedEventHandler(case_PropertyChanged), sender, e);
                return;
            }

            // Reacts only when the case switches to a different, non-null main interaction; other
            // case properties and a null main interaction are ignored.
            if (e.PropertyName == "MainInteraction" && Model.Interaction != currentCase.MainInteraction && currentCase.MainInteraction != null)
            {
                // Detaches from the old interaction before replacing it, then repeats the Create
                // sequence for the new one.
                UnsubscribeInteraction();
                Model.Interaction = currentCase.MainInteraction;
                UpdateVisibility();
                SubscribeInteraction();
                Model.Load();
            }
        }

        private void interaction_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                // Unlike the case handler, this marshals asynchronously with BeginInvoke on the
                // view's own dispatcher.
                Dispatcher.BeginInvoke(new PropertyChangedEventHandler(interaction_PropertyChanged), sender, e);
                return;
            }

            if (Model == null || Model.Interaction == null) return;

            var interaction = sender as IInteraction;
            if (interaction == null) return;

            // Only these outbound and disposition properties can change whether the panel should
            // be displayed.
            if (e.PropertyName == "OutboundChainRecord" 
                || e.PropertyName == "OutboundRecord"
                || e.PropertyName == "IsItPossibleToSetCallResult"
                || e.PropertyName == "IsItPossibleToMarkDoNotCall"
                || e.PropertyName == "DispositionCode")
            {                
                log.Debug("interaction_PropertyChanged... PropertyName : " + e.PropertyName);
                UpdateVisibility();
            }
        }

        private void callResultComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
           
        }

        private void doNotCallCheckBox_Changed(object sender, RoutedEventArgs e)
        {
            // Only logs the model's current DoNotCall value.
            log.Debug("doNotCallCheckBox_Changed... DoNotCall = " + Model.DoNotCall); 
        }

        private void InteractionViewData_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Saved values are restored only while the panel is not visible; a visible panel
            // ignores ViewData changes.
            if (IsVisible) return;

            if (Application.Current == null) return;

            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new NotifyCollectionChangedEventHandler(InteractionViewData_CollectionChanged), sender, e);
                return;
            }

            if (e.NewItems != null)
            {
                // Each added item must be a KeyValuePair<string, object>, and the values under the
                // two keys must be an int and a bool, or the casts throw.
                foreach (var dico in e.NewItems)
                {
                    var keyPair = (KeyValuePair<string, object>) dico;

                    switch (keyPair.Key)
                    {
                        case ViewDataKey_SelectedIndexCallResult:
                            // For example, an added pair of the SelectedIndexCallResult key and 2
                            // sets the model's SelectedIndexCallResult to 2.
                            Model.SelectedIndexCallResult = (int) keyPair.Value;
                            break;

                        case ViewDataKey_DoNotCallCheckBoxState:
                            Model.DoNotCall = (bool)keyPair.Value;
                            break;
                    }
                }
            }
        }
    }
}
