/*
 * Shows one interaction bundle inside the interaction bar and keeps one child view for each
 * interaction in the bundle's interaction list. Create reads the bundle and orientation from the
 * dictionary in Context, tracks the bundle's first party as MainBundleParty, subscribes to the
 * party and interaction collections and fills the toolbar region. Destroy detaches those handlers
 * and must follow Create, because it reads the same bundle field. Collection events raised off the
 * UI thread are re-dispatched synchronously onto the application dispatcher before any view work.
 * Two dictionaries keyed by interaction id record which interactions and child views are shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.InteractionBar.Helper;
using Microsoft.Practices.Unity;
using Torravan.Desktop.WPFCommon;
using System.Windows.Threading;
using Torravan.Desktop.WPFCommon.Controls;
using VisibilityConverter = Torravan.Desktop.WPFCommon.Controls.BoolToVisibilityConverter;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Configurations;

namespace Torravan.Desktop.Modules.InteractionBar.Views
{
    /// <summary>
    /// Interaction logic for InteractionBarConsultationBundleView.xaml
    /// </summary>
    public partial class InteractionBarConsultationBundleView : UserControl, IInteractionBarConsultationBundleView, IView
    {

        #region Private
        /// <summary>
        /// Used to resolve the interaction manager when the case for the bundle's CaseId is looked
        /// up.
        /// </summary>
        private readonly IUnityContainer container;
        private readonly ILogger log;

        // Object containing the data's information
        private Dictionary<string, IInteraction> interactionByInteractionId = new Dictionary<string, IInteraction>();
        // Object containing the information relative to the display of the interactions
        private Dictionary<string, IInteractionBarInteractionView> interactionBarInteractionViewByInteractionId = new Dictionary<string, IInteractionBarInteractionView>();

        // ViewManager is a helper for the display of the different views
        private readonly IViewManager viewManager;

        /// <summary>
        /// Set by Create and read by Destroy, the Case getter and the party handler, so those
        /// members depend on Create having run first.
        /// </summary>
        IInteractionsBundle bundle;
        /// <summary>
        /// Cached case, resolved eagerly in Create and again lazily by Case if it is still null.
        /// </summary>
        ICase @case;

        /// <summary>
        /// Per-instance label that only appears in log and trace messages.
        /// </summary>
        private string id;
        private ITrackHelper traceHelper;

        #endregion

        /// <summary>
        /// Shared by every instance, so ids keep counting up across all views created in the
        /// process.
        /// </summary>
        static int lastId = 0;
        protected string CreateId()
        {
            lock (createIdSyncObject)
            {
                // D4 pads to at least four digits: with lastId at 7 the id ends in "0007" and the
                // counter becomes 8. Past 9999 the number simply grows wider.
                return String.Format("InteractionBarConsultationBundleView{0:D4}", lastId++);
            }
        }

        #region Constructor

        public InteractionBarConsultationBundleView(IUnityContainer container, ILogger log, IViewManager viewManager,
            ITrackHelper traceHelper)
        {
            this.container = container;
            this.traceHelper = traceHelper;
            this.log = log.CreateChildLogger("InteractionBarConsultationBundleView");
            // The id is assigned before the first debug message so that message can include it.
            this.id = CreateId();

            if (log.IsDebugEnabled)
                this.log.DebugFormat("InteractionBarConsultationBundleView() [{0}]", id);

            this.viewManager = viewManager;
            // Load designer XAML
            InitializeComponent();

            // NaN is WPF's Auto size, so the control sizes to its content and container instead of
            // a fixed width and height.
            Width = Double.NaN;
            Height = Double.NaN;
        }
        #endregion

        /// <summary>
        /// Defaults to Horizontal. Create may replace it with the context's "Orientation" string.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(InteractionBarConsultationBundleView), new UIPropertyMetadata(Orientation.Horizontal));
        /// <summary>
        /// Holds the bundle's first party, or null when the bundle has none. It is changed only
        /// through SetParty.
        /// </summary>
        public static readonly DependencyProperty MainBundlePartyProperty =
            DependencyProperty.Register("MainBundleParty", typeof(BundleParty), typeof(InteractionBarConsultationBundleView), new UIPropertyMetadata(null));
        /// <summary>
        /// Defaults to false and is exposed as a dependency property so bindings can read it.
        /// </summary>
        public static readonly DependencyProperty IsFirstBundleProperty =
            DependencyProperty.Register("IsFirstBundle", typeof(bool), typeof(InteractionBarConsultationBundleView), new UIPropertyMetadata(false));

        /// <summary>
        /// The view data context
        /// </summary>
        public object Context { get; set; }

        /// <summary>
        /// Field initializers run before the constructor body, so this lock object already exists
        /// when the constructor calls CreateId, even though it is declared further down.
        /// </summary>
        private object createIdSyncObject = new object();

        /// <summary>
        /// Initialize the view: each view should implement this method
        /// </summary>
        public void Create()
        {
            if (log.IsDebugEnabled)
                log.DebugFormat("Create [{0}]", id);

            // Create depends on Context being an IDictionary<string, object> with a "Bundle"
            // entry, because the bundle is dereferenced without a null check below.
            IDictionary<string, object> context = Context as IDictionary<string, object>;

            // Attach the interactions bundle to the data context of the control.
            bundle = context.TryGetValue("Bundle") as IInteractionsBundle;
            // Enum.Parse throws when the entry is missing, null or not an Orientation name. The
            // empty catch then keeps the current Orientation, which is Horizontal by default.
            try
            {
                Orientation = (Orientation)Enum.Parse(typeof(Orientation), (context.TryGetValue("Orientation")) as string);
            }
            catch
            {
            }

            // Bindings in the XAML then resolve against the bundle's properties.
            this.DataContext = bundle;

            @case = container.Resolve<IInteractionManager>().GetCaseById(bundle.CaseId);

            // Resetting MainBundle makes the comparison in SetBundle see a new bundle, so it runs
            // its subscribe-and-add path.
            MainBundle = null;
            // Only the first party is tracked. With no parties, MainBundleParty keeps its current
            // value, which is null on a fresh view.
            if (bundle.Parties.Count > 0)
            {
                SetParty(bundle.Parties[0]);
            }

            // Creates a child view for every interaction already in the bundle and subscribes to
            // later changes.
            SetBundle(bundle);

            (bundle.Parties as INotifyCollectionChanged).CollectionChanged += InteractionBarMainBundleView_CollectionChanged;

            // Start the creation of all views contains in the region 'InteractionBarBundleToolbarRegion'
            viewManager.InstantiateViewsInRegion(this, "InteractionBarBundleToolbarRegion");
        }

        /// <summary>
        /// Destroy each view contained in the region "InteractionBarBundleToolbarRegion"
        /// </summary>
        public void Destroy()
        {
            if (log.IsDebugEnabled)
                log.DebugFormat("Destroy [{0}]", id);

            // The toolbar views are removed first, while the bundle and party are still set.
            viewManager.RemoveAllViewsInRegion(this, "InteractionBarBundleToolbarRegion");

            (bundle.Parties as INotifyCollectionChanged).CollectionChanged -= InteractionBarMainBundleView_CollectionChanged;

            // Clearing the bundle through SetBundle detaches the interaction collection handler
            // from the current bundle.
            SetParty(null);
            SetBundle(null);
        }

        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// A plain property rather than a dependency property. It records which bundle's
        /// Interactions collection currently has the handler attached.
        /// </summary>
        IInteractionsBundle MainBundle
        {
            get;
            set;
        }

        public BundleParty MainBundleParty
        {
            get
            {
                return (BundleParty)GetValue(MainBundlePartyProperty);
            }
            set
            {
                SetValue(MainBundlePartyProperty, value);
            }
        }

        /// <summary>
        /// Lazily resolves the case from bundle.CaseId, so reading it before Create has set bundle
        /// throws a NullReferenceException.
        /// </summary>
        public ICase Case
        {
            get
            {
                if (@case == null)
                {
                    @case = container.Resolve<IInteractionManager>().GetCaseById(bundle.CaseId);
                }
                return @case;
            }
        }

        public bool IsFirstBundle
        {
            get
            {
                return (bool)(GetValue(IsFirstBundleProperty));
            }
            set
            {
                SetValue(IsFirstBundleProperty, value);
            }
        }

        /// <summary>
        /// Binds the toolbar's visibility to the nearest ancestor ListBoxItem's IsSelected, so the
        /// toolbar shows only while this bundle's list entry is selected.
        /// </summary>
        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (traceHelper.IsDebugEnabled)
                traceHelper.DebugFormat("[{0}] Loaded", id);

            BindingExpression be = interactionBarBundleToolbarContentControl.GetBindingExpression(UIElement.VisibilityProperty);
            // Loaded and Unloaded can fire several times as the control enters and leaves the
            // visual tree. The binding is added here only if absent and cleared in Unloaded, so
            // each load cycle holds one binding.
            if (be == null)
            {
                interactionBarBundleToolbarContentControl.SetBinding(UIElement.VisibilityProperty, new Binding("IsSelected")
                {
                    RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(ListBoxItem), 1),
                    Mode = BindingMode.OneWay,
                    Converter = new VisibilityConverter()
                });

                if (log.IsDebugEnabled)
                    log.DebugFormat("Loaded [{0}]", id);
            }
        }


        /// <summary>
        /// Keeps MainBundleParty in step with the bundle's party list.
        /// </summary>
        void InteractionBarMainBundleView_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {

            if (System.Windows.Application.Current.Dispatcher != null && System.Windows.Application.Current.Dispatcher.CheckAccess() == false)
            {
                // Invoke at Send priority runs this same handler synchronously on the UI thread
                // with the same sender and arguments. The return stops the off-thread call from
                // doing the work a second time.
                System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new NotifyCollectionChangedEventHandler(InteractionBarMainBundleView_CollectionChanged), sender, new object[] { e });
                return;
            }

            // The first party is recomputed from the current list whatever the action was, so
            // adds, removes and resets all end with either the first party or null.
            if (bundle.Parties.Count > 0)
            {
                SetParty(bundle.Parties[0]);
            }
            else
            {
                SetParty(null);
            }
        }

        /// <summary>
        /// Assigns only when the value differs, so an unchanged party raises no dependency property
        /// change.
        /// </summary>
        void SetParty(BundleParty bundleParty)
        {
            if (MainBundleParty != bundleParty)
            {
                MainBundleParty = bundleParty;
            }
        }

        /// <summary>
        /// Detaches the handler from the old bundle's Interactions before switching, so changes to
        /// the old bundle stop reaching this view. It then attaches to the new bundle and adds the
        /// interactions it already has.
        /// </summary>
        void SetBundle(IInteractionsBundle theBundle)
        {
            if (MainBundle != theBundle)
            {
                if (MainBundle != null)
                {
                    (MainBundle.Interactions as INotifyCollectionChanged).CollectionChanged -= MainBundlePartyInteractions_CollectionChanged;
                }
                MainBundle = theBundle;
                if (MainBundle != null)
                {
                    (MainBundle.Interactions as INotifyCollectionChanged).CollectionChanged += MainBundlePartyInteractions_CollectionChanged;
                    foreach (IInteraction interaction in MainBundle.Interactions)
                    {
                        AddInteraction(interaction);
                    }
                }
            }
        }

        void MainBundlePartyInteractions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (System.Windows.Application.Current.Dispatcher != null && System.Windows.Application.Current.Dispatcher.CheckAccess() == false)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new NotifyCollectionChangedEventHandler(MainBundlePartyInteractions_CollectionChanged), sender, new object[] { e });
                return;
            }

            // Add and Remove act on the listed items, and Reset removes every tracked interaction.
            // Replace and Move fall to the default and change nothing.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (IInteraction interaction in e.NewItems)
                    {
                        AddInteraction(interaction);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (IInteraction interaction in e.OldItems)
                    {
                        RemoveInteraction(interaction);
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // The values are copied into a new list because RemoveInteraction removes
                    // dictionary entries during the loop. Enumerating Values directly would throw
                    // InvalidOperationException once the dictionary changes.
                    foreach (IInteraction interaction in new List<IInteraction>(interactionByInteractionId.Values))
                    {
                        RemoveInteraction(interaction);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Creates at most one child view per interaction id. A repeat, such as SetBundle and an
        /// Add event for the same interaction, is logged and ignored.
        /// </summary>
        void AddInteraction(IInteraction interaction)
        {
            log.DebugFormat("AddInteraction {0}", interaction);

            // Start the creation of the View corresponding to the interaction and add it to the interactionBarMainInteractionsListView 
            if (viewManager.GetViewInRegion(this, "InteractionBarInteractionsRegion", interaction.InteractionId) == null)
            {
                IDictionary<string, object> context = Context as IDictionary<string, object>;

                if (context != null)
                {
                    // The shared Context dictionary is overwritten on each call, so the child view
                    // receives the current interaction and this bundle view. If Context is not a
                    // dictionary, null is passed on as the context.
                    context["Interaction"] = interaction;
                    context["InteractionBarBundleView"] = this;
                }

                InstantiatedView instantiatedView = viewManager.InstantiateDynamicViewInRegion(
                    this,
                    "InteractionBarInteractionsRegion",
                    "InteractionBarInteraction",
                    interaction.InteractionId,
                    context);

                if (instantiatedView != null)
                {
                    // Link between the View and the Interactions and Interaction Bar Interaction
                    IInteractionBarInteractionView view = instantiatedView.View as IInteractionBarInteractionView;
                    // The dictionaries are filled only when the created view implements
                    // IInteractionBarInteractionView. Dictionary.Add throws ArgumentException for
                    // an id that is already present.
                    if (view != null)
                    {
                        interactionByInteractionId.Add(interaction.InteractionId, interaction);

                        interactionBarInteractionViewByInteractionId.Add(interaction.InteractionId, view);
                    }

                    // Re-sorts the list after each insertion, but only when its ItemsSource is a
                    // SortableViewsCollection.
                    if (interactionsList.ItemsSource is SortableViewsCollection sortableItems)
                        sortableItems.ManualSort();
                }
            }
            else
            {
                if (log.IsDebugEnabled) log.DebugFormat("The view {0} is already exist in region InteractionBarInteractionsRegion", interaction.InteractionId);
            }
        }

        void RemoveInteraction(IInteraction interaction)
        {
            log.DebugFormat("RemoveInteraction {0}", interaction);

            // Dictionary.Remove returns false for an unknown id instead of throwing, so removing
            // an untracked interaction leaves the maps unchanged.
            interactionByInteractionId.Remove(interaction.InteractionId);
            interactionBarInteractionViewByInteractionId.Remove(interaction.InteractionId);

            viewManager.RemoveViewInRegion(this, "InteractionBarInteractionsRegion", interaction.InteractionId);

        }

        /// <summary>
        /// Clears the visibility binding added in Loaded, so the next Loaded can add it again.
        /// </summary>
        void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (traceHelper.IsDebugEnabled)
                traceHelper.DebugFormat("[{0}] Unloaded", id);

            BindingExpression be = interactionBarBundleToolbarContentControl.GetBindingExpression(UIElement.VisibilityProperty);
            if (be != null)
            {
                BindingOperations.ClearBinding(interactionBarBundleToolbarContentControl, UIElement.VisibilityProperty);
                if (log.IsDebugEnabled)
                    log.DebugFormat("Unloaded [{0}]", id);
            }

        }

        /// <summary>
        /// Writes a trace message only and changes no state.
        /// </summary>
        private void interactionBarBundleToolbarContentControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (traceHelper.IsDebugEnabled)
                traceHelper.DebugFormat("[{0}] IsVisibleChanged {1}", id, e.NewValue);
        }

        /// <summary>
        /// Writes the old and new sizes to the trace only and changes no state.
        /// </summary>
        private void interactionBarBundleToolbarContentControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (traceHelper.IsDebugEnabled)
                traceHelper.DebugFormat("[{0}] SizeChanged PreviousSize:{1} NewSize:{2} IsVisible:{3} ", id, e.PreviousSize, e.NewSize, interactionBarBundleToolbarContentControl.IsVisible);
        }
    }
}
