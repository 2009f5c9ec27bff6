/*
 * Code-behind for the team communicator search view. The view model is its DataContext. Create
 * reads Context, either an interaction or a dictionary, to decide whether the view is tied to an
 * interaction. In the toolbar dialer region with quick access enabled, it instead tracks the
 * number of open cases and swaps the full search box for a reduced button while any case is open.
 * Context must be assigned before Create. Destroy saves the memo, removes the event handlers
 * Create added and unloads the view model. The Loaded handler re-checks the hosting window and
 * picks the dialer context and the watermark text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.TeamCommunicator.ActiveConsultation;
using Torravan.Desktop.Modules.TeamCommunicator.ContactsTC;
using Torravan.Desktop.Modules.Windows.Views.Interactions.Container;
using Torravan.Desktop.Modules.Windows.Views.Toolbar;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    using System.Collections;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;

    /// <summary>
    /// Interaction logic for TeamCommunicatorView.xaml
    /// </summary>
    public partial class TeamCommunicatorView : UserControl, ITeamCommunicatorView, INotifyPropertyChanged
    {
        /// <summary>
        /// Compared with the "region" entry of the Context dictionary. The view tracks case counts
        /// only in this region.
        /// </summary>
        private const string TOOLBAR_DIALER_REGION = "ToolbarDialerRegion";

        private int LoopInitialized;

        private FrameworkElement WindowMain;
        private ILogger log;
        /// <summary>
        /// Set only when Model is a TeamCommunicatorViewModel; otherwise it stays null. SaveMemo
        /// and LoadMemo call through it directly.
        /// </summary>
        private TeamCommunicatorViewModel teamCommunicatorViewModel;
        private readonly IUnityContainer container;
        public IRegionManager RegionManager { get; set; }

        /// <summary>
        /// Read from the Context dictionary only when that dictionary carries no Interaction;
        /// otherwise it stays null.
        /// </summary>
        private string region;
        /// <summary>
        /// Guards countCase in Create and in both case handlers.
        /// </summary>
        private object lockCount = new object();
        /// <summary>
        /// Number of open cases: seeded in Create, then raised and lowered by the case events.
        /// RefreshDisplaySearch reads it to choose between the full box and the reduced button.
        /// </summary>
        private volatile int countCase;

        /// <summary>
        /// Base minimum width while the full search box shows. It goes through ConvertMinWidth
        /// first, as does the value 24 used in reduced mode.
        /// </summary>
        private static double MinWidthConst = 160;

        /// <summary>
        /// Delay between showing the search box and giving it keyboard focus, so the layout can
        /// update first.
        /// </summary>
        TimeSpan timeSpanFocus = new TimeSpan(0, 0, 0, 0, 200); // 200ms

        [DllImport("user32.dll", EntryPoint = "GetActiveWindow")]
        private static extern IntPtr GetActiveWindow();

        /// <summary>
        /// DataContext is set before InitializeComponent. IsModelInteraction starts false, and
        /// Create or DialerPresenter_Loaded may later set it to true.
        /// </summary>
        public TeamCommunicatorView(ITeamCommunicatorViewModel viewModel, ILogger oLog, IUnityContainer container)
        {
            Model = viewModel;
            this.log = oLog;
            this.container = container;
            // This local shadows the field, so the teamCommunicatorViewModel field stays null
            // until Create or DialerPresenter_Loaded runs.
            var teamCommunicatorViewModel = Model as TeamCommunicatorViewModel;
            if (teamCommunicatorViewModel != null) teamCommunicatorViewModel.IsModelInteraction = false;
            InitializeComponent();
        }

        /// <summary>
        /// Returns null before Create or DialerPresenter_Loaded has cached the view model.
        /// </summary>
        public TeamCommunicatorViewModel GetTeamCommunicatorViewModel()
        {
            return teamCommunicatorViewModel;
        }

        public object Context { get; set; }

        public void ActivateSearchTextBox()
        {
            SearchTextBox.OpenPopup();
        }

        /// <summary>
        /// The language handler is attached before the null-Model check, so it is added even when
        /// Create returns early.
        /// </summary>
        public void Create()
        {
            LanguageContext.Instance.PropertyChanged += OnLanguageContextPropertyChanged;

            if (Model == null)
            {
                return;
            }

            // init interaction
            if (Context is IInteraction)
            {
                // A bare interaction as Context ties the view to it, but IsModelInteraction is not
                // set on this path.
                Model.Interaction = Context as IInteraction;
            }
            else if (Context is IDictionary<string, object>)
            {
                // A dictionary Context is checked first for an "Interaction" entry. The id and
                // region entries are read only when that entry is missing.
                Model.Interaction = (Context as IDictionary<string, object>).TryGetValue("Interaction") as IInteraction;

                if (Model.Interaction != null)
                {
                    Model.IsModelInteraction = true;
                }
                else
                {
                    region = (Context as IDictionary<string, object>).TryGetValue("region") as string;

                    var interactionId = (Context as IDictionary<string, object>).TryGetValue("InteractionId") as string;
                    // Both key spellings are tried. For example, {"InteractionId": ""} falls
                    // through to "interactionId"; if that key is missing, InteractionId ends up
                    // null and the view is not tied to an interaction.
                    if (string.IsNullOrEmpty(interactionId))
                    {
                        interactionId = (Context as IDictionary<string, object>).TryGetValue("interactionId") as string;
                    }
                    Model.InteractionId = interactionId;
                    // Any non-null id counts, including an empty string found under the lowercase
                    // key.
                    if (Model.InteractionId != null)
                    {
                        Model.IsModelInteraction = true;
                    }
                }
            }

            if (SearchTextBox != null)
            {
                // The nested contact view is created on every path, whatever mode is chosen below.
                var view = this.SearchTextBox.GetContactTCView();
                if (view != null)
                    view.Create();
            }

            // An interaction-bound view always shows the full search box and never the reduced
            // button.
            if (Model.IsModelInteraction)
            {
                if (SearchTextBox != null)
                {
                    SearchTextBox.Visibility = Visibility.Visible;
                    MinWidth = ConvertMinWidth(MinWidthConst);
                }
                ReduceSearchTextBox.Visibility = Visibility.Collapsed;
            }
            else if (CoreOptions.Default.InteractionBarEnableQuickAccess)
            {
                // Quick access applies only in the toolbar dialer region. In other regions no case
                // tracking is set up.
                if (region == TOOLBAR_DIALER_REGION)
                {
                    var lockTaken = false;
                    try
                    {
                        // Seeds the count from the cases already open, under the same lock the
                        // case handlers use, so the display starts in the right mode.
                        Monitor.Enter(lockCount, ref lockTaken);
                        countCase = container.Resolve<IInteractionManager>().Cases.Count;
                        RefreshDisplaySearch();
                    }
                    finally
                    {
                        if (lockTaken)
                        {
                            Monitor.Exit(lockCount);
                        }
                    }
                    // Subscribed after seeding. Destroy removes these handlers under a condition
                    // that matches this branch apart from the region check.
                    container.Resolve<IInteractionManager>().CaseCreated += TeamCommunicatorView_CaseCreated;
                    container.Resolve<IInteractionManager>().CaseClosed += TeamCommunicatorView_CaseClosed;
                    container.Resolve<IManagerInteractionContainer>().PublishActionEvent += TeamCommunicatorView_PublishActionEvent;
                }
            }

            // Active consultations are loaded only for an interaction-bound view.
            teamCommunicatorViewModel = Model as TeamCommunicatorViewModel;
            if (teamCommunicatorViewModel != null)
            {
                if (teamCommunicatorViewModel.IsModelInteraction)
                    ActiveConsultations = Model.GetActiveConsultation();
            }
        }

        /// <summary>
        /// Called first in Destroy, before any handler is removed.
        /// </summary>
        private void SaveMemo()
        {
            teamCommunicatorViewModel.SaveMemo(false);
        }

        private void LoadMemo()
        {
            teamCommunicatorViewModel.LoadMemo();
        }

        /// <summary>
        /// Scales a base width through RelativeSizeUsingFontSizeRatioOptionConverter with the
        /// invariant culture. The boxed result is unboxed to double.
        /// </summary>
        private double ConvertMinWidth(double value)
        {
            var c = new RelativeSizeUsingFontSizeRatioOptionConverter();
            return (double)c.Convert(value, typeof(double), null, CultureInfo.InvariantCulture);
        }


        /// <summary>
        /// Clamps the count at zero, so a close with no counted case open (0 → −1 → 0) cannot leave
        /// it negative.
        /// </summary>
        private void TeamCommunicatorView_CaseClosed(object sender, EventArgs<ICase> e)
        {
            var lockTaken = false;
            try
            {
                Monitor.Enter(lockCount, ref lockTaken);
                countCase--;
                if (countCase < 0) countCase = 0;
                RefreshDisplaySearch();
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(lockCount);
                }
            }
        }

        /// <summary>
        /// Each created case raises the count. Going from 0 to 1 switches the display to the
        /// reduced button.
        /// </summary>
        private void TeamCommunicatorView_CaseCreated(object sender, EventArgs<ICase> e)
        {
            var lockTaken = false;
            try
            {
                Monitor.Enter(lockCount, ref lockTaken);
                countCase++;
                RefreshDisplaySearch();
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(lockCount);
                }
            }
        }

        /// <summary>
        /// Other management actions are ignored. ReduceTeamCom re-applies the count-based display,
        /// collapsing a search box that ShowSearchBox expanded while cases are open.
        /// </summary>
        private void TeamCommunicatorView_PublishActionEvent(object sender, EventArgs<ManagementAction> e)
        {
            if (e.Value.Action == ManagementActionType.ReduceTeamCom)
                RefreshDisplaySearch();
        }

        /// <summary>
        /// Has no effect on interaction-bound views. With countCase &gt; 0 it shows the reduced
        /// button at the converted width of 24; with 0 it restores the full box at the converted
        /// MinWidthConst. This handler reads countCase without taking the lock.
        /// </summary>
        private void RefreshDisplaySearch()
        {
            if (!Model.IsModelInteraction)
            {
                if (countCase > 0)
                {
                    if (SearchTextBox != null)
                    {
                        SearchTextBox.Visibility = Visibility.Collapsed;
                    }
                    MinWidth = MinWidth = ConvertMinWidth(24);
                    ReduceSearchTextBox.Visibility = Visibility.Visible;
                }
                else
                {
                    if (SearchTextBox != null)
                    {
                        SearchTextBox.Visibility = Visibility.Visible;
                        MinWidth = MinWidth = ConvertMinWidth(MinWidthConst);
                    }
                    ReduceSearchTextBox.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Show the search box
        /// And set the focus on the search box for enter text
        /// </summary>
        private void ShowSearchBox()
        {
            // Hides the reduced button before widening and showing the full box, whatever the
            // current case count.
            ReduceSearchTextBox.Visibility = Visibility.Collapsed;
            
            if (SearchTextBox != null)
            {
                MinWidth = MinWidth = ConvertMinWidth(MinWidthConst);
                SearchTextBox.Visibility = Visibility.Visible;

                // Little time for change the layout ElementTeamCommunicator.Visible
                var time = new DispatcherTimer();
                // Stops inside the tick so the timer fires only once, giving focus a single time
                // after the delay.
                time.Tick += (sender, e) => 
                {
                    time.Stop();
                    Keyboard.Focus(this.SearchTextBox);
                };
                time.Interval = timeSpanFocus;
                time.Start();
            }
        }

        /// <summary>
        /// Order matters here: the memo is saved while the view model is still loaded, and Unload
        /// runs last.
        /// </summary>
        public void Destroy()
        {
            SaveMemo();
            // This guard matches the one in Create apart from the region check.
            if (!Model.IsModelInteraction && CoreOptions.Default.InteractionBarEnableQuickAccess)
            {
                container.Resolve<IInteractionManager>().CaseCreated -= TeamCommunicatorView_CaseCreated;
                container.Resolve<IInteractionManager>().CaseClosed -= TeamCommunicatorView_CaseClosed;
                container.Resolve<IManagerInteractionContainer>().PublishActionEvent -= TeamCommunicatorView_PublishActionEvent;
            }

            if (SearchTextBox != null)
            {
                var view = this.SearchTextBox.GetContactTCView();
                if (view != null)
                    view.Destroy();
            }

            GC.SuppressFinalize(this.SearchTextBox);

            LanguageContext.Instance.PropertyChanged -= OnLanguageContextPropertyChanged;

            if (teamCommunicatorViewModel != null)
            {
                teamCommunicatorViewModel.Unload();
            }
        }

        /// <summary>
        /// Returns null if DataContext holds anything that is not an ITeamCommunicatorViewModel.
        /// </summary>
        public ITeamCommunicatorViewModel Model
        {
            get { return DataContext as ITeamCommunicatorViewModel; }
            set { DataContext = value; }
        }

        /// <summary>
        /// Only a change to the "Dictionary" property reloads the watermark text.
        /// </summary>
        void OnLanguageContextPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.ToString() == "Dictionary") LoadLabelSearch();
        }

        static DependencyProperty ContextContactTCProperty =
            DependencyProperty.Register("Context",
            typeof(eContextContactTC), typeof(TeamCommunicatorView));

        /// <summary>
        /// The setter also raises INotifyPropertyChanged, but only when the value is set through
        /// this property, not through SetValue or a binding.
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

        static DependencyProperty ActiveConsultationsProperty =
            DependencyProperty.Register("ActiveConsultations",
            typeof(IActiveConsultations), typeof(TeamCommunicatorView));

        /// <summary>
        /// Create sets this from the view model, and only for an interaction-bound view.
        /// </summary>
        public IActiveConsultations ActiveConsultations
        {
            get
            {
                return (IActiveConsultations)GetValue(ActiveConsultationsProperty);
            }
            set
            {
                SetValue(ActiveConsultationsProperty, value);
                OnPropertyChanged("ActiveConsultations");
            }
        }

        void DialerPresenter_Unloaded(object sender, RoutedEventArgs e)
        {
        }


        private void popupTeamCommunicator_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Runs on Loaded, separately from Create, and re-caches the view model.
        /// </summary>
        private void DialerPresenter_Loaded(object sender, RoutedEventArgs e)
        {
            var parentWindow = FindParent<Window>(this);
            teamCommunicatorViewModel = Model as TeamCommunicatorViewModel;
            if (parentWindow != null && teamCommunicatorViewModel != null)
            {
                // For example, a view hosted in an ordinary Window becomes interaction-bound;
                // inside a toolbar or gadget window the flag keeps its value.
                if (!(parentWindow is IToolbarWindow) && !(parentWindow is IGadgetWindow))
                    teamCommunicatorViewModel.IsModelInteraction = true;
            }

            // Relies on teamCommunicatorViewModel being non-null here.
            LoadMemo();

            // Having either an Interaction or an InteractionId selects the interaction dialer
            // context; having neither selects the main dialer.
            if (teamCommunicatorViewModel != null && (teamCommunicatorViewModel.Interaction != null || teamCommunicatorViewModel.InteractionId != null))
                ContextContactTC = eContextContactTC.InteractionDialer;
            else
                ContextContactTC = eContextContactTC.MainDialer;

            LoadLabelSearch();
        }

        /// <summary>
        /// Sets the watermark to the translated "Quick Search", or "Search" inside a GadgetWindow.
        /// Any error is logged at debug level instead of being thrown.
        /// </summary>
        private void LoadLabelSearch()
        {
            try
            {
                var dictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                var labelSearch = dictionary.Translate("TeamCommunicator.TeamCommunicatorView.WatermarkQuickSearch", "String", "Quick Search", typeof(string)) as string;
                var gadgetWindow = FindParent<GadgetWindow>(this);
                if (gadgetWindow != null && gadgetWindow != null)
                {
                    labelSearch = dictionary.Translate("TeamCommunicator.TeamCommunicatorView.WatermarkSearch", "String", "Search", typeof(string)) as string;
                }
                SearchTextBox.LabelText = labelSearch;
            }
            catch (Exception ex)
            {
                log.Debug("LoadLabelSearch WatermarkSearch not found: " + ex);
            }
        }

        // Parent find
        public static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            // get parent item
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);

            // we’ve reached the end of the tree
            if (parentObject == null)
            {
                // With no visual parent, falls back to the logical parent. This cast requires the
                // child to be a FrameworkElement.
                parentObject = ((FrameworkElement)child).Parent;
            }

            // Reaching the top of both trees without a match returns null.
            if (parentObject == null)
                return null;

            // check if the parent matches the type we’re looking for
            T parent = parentObject as T;

            // Returns the nearest ancestor of type T, moving up one level per call; the child
            // itself is never tested.
            if (parent != null)
                return parent;
            else
                return FindParent<T>(parentObject);
        }

        /// <summary>
        /// Dims the main toolbar area before expanding the search box.
        /// </summary>
        private void ReduceSearchTextBox_Click(object sender, RoutedEventArgs e)
        {
            container.Resolve<IManagerInteractionContainer>().DimMainToolBarArea();
            ShowSearchBox();
        }

        // Props
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event only when at least one handler is attached.
        /// </summary>
        protected void OnPropertyChanged(String name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
