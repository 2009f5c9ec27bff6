/*
 * A menu item that brings back the statistics gadget window. Its DataContext is the application
 * core. A click sets ShowGadgetStatistics to true and then shows every shell view registered under
 * IGadgetStatisticsWindow. The item also carries a sort index with change notification.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Statistics.CallCenterStatistics.Views;
using Torravan.Desktop.Modules.Statistics.Gadget.Views;
using Torravan.Desktop.Modules.Statistics.Gadget.Views.SingleStat;
using Torravan.Desktop.Modules.Windows.Views.Toolbar;
using Torravan.Desktop.WPFCommon.Controls;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Statistics.Gadget.GadgetMenuItem
{
    public partial class ShowStatisticsGadget : MenuItem, IShowStatisticsGadget
    {
        private readonly IUnityContainer container;

        public ShowStatisticsGadget(IApplicationCore oApplicationViewModel, IUnityContainer oContainer)
        {
            // ProcessSwitchToMainMenu casts DataContext back to IApplicationCore, so it must stay
            // an object of that type.
            this.DataContext = oApplicationViewModel;
            container = oContainer;
            InitializeComponent();
        }

	

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            ProcessSwitchToMainMenu();
        }
        /// <summary>
        /// Shows the statistics gadget the module's login handler created, marked shown as its close button marks it hidden.
        /// </summary>
        private void ProcessSwitchToMainMenu()
        {
            ((IApplicationCore)DataContext).ShowGadgetStatistics = true;
            // Each registered view is cast to Window, so a shell view that is not a Window throws
            // InvalidCastException here. When no views are registered, nothing is shown, though
            // the flag is still set.
            foreach (KeyValuePair<string, IView> gadget in container.Resolve<IViewManager>().GetAllShellViews("IGadgetStatisticsWindow"))
                ((Window)gadget.Value).Show();
        }
		
		#region ISortableItem

		/// <summary>
		/// The default position is 200. SetSortIndex replaces it and raises PropertyChanged for
		/// SortIndex.
		/// </summary>
		private int sortIndex = 200;

		public int SortIndex
		{
			get { return sortIndex; }
		}

		public void SetSortIndex(int iSortIndex)
		{
			sortIndex = iSortIndex;
			OnPropertyChanged("SortIndex");
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string name)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(name));
			}
		}

		#endregion ISortableItem        
    }
}
