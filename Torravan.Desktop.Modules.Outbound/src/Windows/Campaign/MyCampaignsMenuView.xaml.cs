/*
 * Menu item that, when clicked, publishes two GenericViewEvent messages to ContainerView through
 * the event aggregator. The first, in the ToolbarWorkplace context, activates myCampaignsListView.
 * The second, in the ToolbarWorksheet context, carries two actions: one shows the right panel with
 * MyWorkplaceContainerView, then the other activates that panel. The item also holds a sort
 * position that raises PropertyChanged when it is set.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.WPFCommon.Controls;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Outbound.Windows.Campaign
{
	/// <summary>
	/// Interaction logic for "MyCampaignsMenuView.xaml
	/// </summary>
	public partial class MyCampaignsMenuView : MenuItem, IMyCampaignsMenuView, INotifyPropertyChanged, ISortableItem, ISetSortableIndex
	{
		private readonly IUnityContainer container;
		private readonly IEventAggregator eventAggregator;

		/// <summary>
		/// Starts at 0, the int default, until SetSortIndex is called, unlike the gadget menu item,
		/// which starts at 200.
		/// </summary>
		private int sortIndex;

		public MyCampaignsMenuView(IUnityContainer container, IEventAggregator eventAggregator)
		{
			this.container = container;
			this.eventAggregator = eventAggregator;

			InitializeComponent();
		}

		private void MenuItem_Click(object sender, RoutedEventArgs e)
		{
			eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent() { Target = "ContainerView", Context = "ToolbarWorkplace", Action = new GenericAction[] { new GenericAction() { Action = "ActivedThisPanel", Parameters = new object[] { "myCampaignsListView" } } } });
			eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent() { Target = "ContainerView", Context = "ToolbarWorksheet", Action = new GenericAction[] { new GenericAction() { Action = "ShowHidePanelRight", Parameters = new object[] { Visibility.Visible, "MyWorkplaceContainerView" } }, new GenericAction() { Action = "ActivedThisPanel", Parameters = new object[] { "MyWorkplaceContainerView" } } } });
		}

		public int SortIndex { get { return sortIndex; } }

		public void SetSortIndex(int iSortIndex)
		{
			sortIndex = iSortIndex;
			this.OnPropertyChanged("SortIndex");
		}

		public event PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged(string name)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(name));
			}
		}
	}
}
