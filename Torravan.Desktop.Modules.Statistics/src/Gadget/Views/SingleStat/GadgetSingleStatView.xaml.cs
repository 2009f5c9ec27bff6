/*
 * WPF user control for a single-statistic gadget, bound to its presenter through DataContext. The
 * constructor links the presenter and view in both directions. Create then reads a dictionary
 * Context for the statistic and the button flags and registers with the theme manager once, while
 * Destroy unregisters and unloads the presenter. Refresh, called by the presenter when its
 * statistic changes, switches between the KPI layout and the call-center layout. The tag and untag
 * buttons publish a GenericViewEvent carrying the current statistic, and two other buttons toggle
 * the KPI text and graphical panels.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Infrastructure.ViewManager;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Statistics.KPIs;
using Torravan.Desktop.Modules.Statistics.CallCenterStatistics;
using Tomers.WPF.Localization;
using Torravan.Desktop.Modules.Windows.Event;

namespace Torravan.Desktop.Modules.Statistics.Gadget.Views.SingleStat
{
    /// <summary>
    /// Interaction logic for GadgetSingleStatView.xaml
    /// </summary>
    public partial class GadgetSingleStatView : UserControl, IGadgetSingleStatView
    {
        #region Members

        private readonly IViewManager viewManager;
        private readonly IEventAggregator eventAggregator;
        private readonly IUnityContainer container;
        /// <summary>
        /// Lets Create register with the theme manager at most once, and lets Destroy unregister
        /// only after a registration.
        /// </summary>
        private bool registerTheme;

           public GadgetSingleStatView(IGadgetSingleStatPresenter presenter, IViewManager viewManager, IEventAggregator eventAggregator, IUnityContainer container)
        {
            InitializeComponent();
               this.container = container;

            Model = presenter;
            // Giving the presenter this view lets its ObjectStat setter call Refresh, so this must
            // happen before Create assigns a statistic.
            Model.View = this;
            this.viewManager = viewManager;
            this.eventAggregator = eventAggregator;
        }
        #endregion

        #region IGadgetView Members

        public IGadgetSingleStatPresenter Model
        {
            // Returns null if DataContext has been replaced by something that is not a presenter.
            get { return DataContext as IGadgetSingleStatPresenter; }
            set { DataContext = value; }
        }

        #endregion

        #region IView Members

        /// <summary>
        /// Gets or sets the region manager for this view.
        /// </summary>
        /// <value>The region manager of the module in which this view is instantiated.</value>
        public IRegionManager RegionManager
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the context object for this view.
        /// </summary>
        /// <value>The context empty.</value>
        public object Context
        {
            get;
            set;
        }

        /// <summary>
        /// Context must be a Dictionary&lt;string, object&gt; containing "ObjectStatistic";
        /// otherwise the gadget is destroyed at once.
        /// </summary>
        public void Create()
        {
            Dictionary<string, object> dict = Context as Dictionary<string, object>;

            if (dict == null)
            {
                Destroy();
                return;
            }

            if (!registerTheme)
            {
                container.Resolve<IThemeManager>().Register(this);
                registerTheme = true;
            }

            // Runs before the statistic is assigned because SetColors resets the background to the
            // OK brush; the ObjectStat setter then applies the error or warning brush.
            Model.SetColors(this);
            if (!dict.ContainsKey("ObjectStatistic"))
            {
                Destroy();
                return;
            }
            // "as" yields null for a value of another type, and Refresh then leaves the panels
            // unchanged.
            Model.ObjectStat = dict["ObjectStatistic"] as StatisticObject;

            try
            {
                if (dict.ContainsKey("IsTagStatButtonVisible"))
                {
                  // A null or non-bool value makes the cast throw, and the catch disables both
                  // buttons, even if the first flag had already been applied.
                  Model.IsItPossibleToTagStat = (bool)dict["IsTagStatButtonVisible"];
                }
                if (dict.ContainsKey("IsUntagStatButtonVisible"))
                {
                    Model.IsItPossibleToUntagStat = (bool)dict["IsUntagStatButtonVisible"];
                }
            }
            catch
            {
                Model.IsItPossibleToUntagStat = Model.IsItPossibleToTagStat = false;
            }
        }

        /// <summary>
        /// Can run repeatedly: the flag skips a second unregister, and Unload on a cleared
        /// presenter only clears it again.
        /// </summary>
        public void Destroy()
        {
            if (registerTheme)
            {
                container.Resolve<IThemeManager>().Unregister(this);
                registerTheme = false;
            }

            Model.Unload();
        }
        #endregion

        #region Callbacks


        private void buttonUntagStat_Click(object sender, RoutedEventArgs e)
        {
            // The event targets "GadgetView" with action "UntagStat" and the current statistic as
            // its only parameter.
            eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent
            {
                Target = "GadgetView",
                Action = new GenericAction[]{
                                        new GenericAction() {Action = "UntagStat", Parameters = new object[] {Model.ObjectStat}}
                                        }
            }
            );
        }


        private void buttonTagStat_Click(object sender, RoutedEventArgs e)
        {
            // Same message as the untag button, but with action "TagStat".
            eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent
            {
                Target = "GadgetView",
                Action = new GenericAction[]{
                                        new GenericAction() {Action = "TagStat", Parameters = new object[] {Model.ObjectStat}}
                                        }
            }
            );
        }

        private void ShowTextView_Click(object sender, RoutedEventArgs e)
        {
            // Each chained assignment sets two elements: the chosen panel appears along with the
            // button that switches back.
            buttonShowGraphicalView.Visibility = TextViewStackPanel.Visibility = Visibility.Visible;
            buttonShowTextView.Visibility = GraphicalViewStackPanel.Visibility = Visibility.Collapsed;
        }

        private void ShowGraphicalView_Click(object sender, RoutedEventArgs e)
        {
            buttonShowGraphicalView.Visibility = TextViewStackPanel.Visibility = Visibility.Collapsed;
            buttonShowTextView.Visibility = GraphicalViewStackPanel.Visibility = Visibility.Visible;
        }

        #endregion
        /// <summary>
        /// A KPI starts in text view with a translated header. A CallCenterStatistic hides both
        /// toggle buttons and uses its DisplayedObjectId as the header. Any other type, or null,
        /// leaves the layout as it was.
        /// </summary>
        public void Refresh()
        {
            if (Model.ObjectStat is KPI)
            {
                TextViewStackPanel.Visibility = Visibility.Visible;
                GraphicalViewStackPanel.Visibility = Visibility.Collapsed;
                buttonShowTextView.Visibility = Visibility.Collapsed;
                buttonShowGraphicalView.Visibility = Visibility.Visible;
                StatisticHeader.Text = LanguageDictionary.Current.Translate<string>("Statistics.Gadget.KPI", "Text");
                StackPanelCallCenterStatistic.Visibility = Visibility.Collapsed;
                StackPanelKPI.Visibility = Visibility.Visible;
            }
            else if (Model.ObjectStat is CallCenterStatistic)
            {
                buttonShowTextView.Visibility = Visibility.Collapsed;
                buttonShowGraphicalView.Visibility = Visibility.Collapsed;
                StatisticHeader.Text = ((CallCenterStatistic)Model.ObjectStat).DisplayedObjectId;
                StackPanelCallCenterStatistic.Visibility = Visibility.Visible;
                StackPanelKPI.Visibility = Visibility.Collapsed;
            }
        }
    }
}
