/*
 * Acts as a sortable menu entry that, when clicked, uses the event aggregator to ask the window
 * infrastructure to activate the call center statistics panel and then show and activate the
 * workplace container on the right. Its sort position is set from outside through SetSortIndex,
 * which raises PropertyChanged so that anything bound to SortIndex can reorder the entry.
 */
using System;
using System.Windows;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Unity;
using MenuItem = System.Windows.Controls.MenuItem;
using WPFCommonControls=Torravan.Desktop.WPFCommon.Controls;
using WindowsEvent = Torravan.Desktop.Modules.Windows.Event;

namespace Torravan.Desktop.Modules.Statistics.CallCenterStatistics.Views
{
	/// <summary>
	/// Interaction logic for StatisticMenuView.xaml
	/// </summary>
	public partial class StatisticMenuView: ICallCenterStatisticsMenuView, System.ComponentModel.INotifyPropertyChanged, WPFCommonControls.ISortableItem, WPFCommonControls.ISetSortableIndex
	{
		/// <summary>
		/// Injected aggregator used by MenuItem_Click; nothing here checks it for null.
		/// </summary>
		readonly IEventAggregator eventAggregator;
		public StatisticMenuView(
			IEventAggregator eventAggregator
			)
		{
			this.eventAggregator = eventAggregator;
			InitializeComponent();
		}

		private void MenuItem_Click(object sender, RoutedEventArgs e)
		{
			// The first event targets the toolbar workplace context and asks it to activate the
			// panel named MyCallCenterStatisticsView.
			eventAggregator.GetEvent<WindowsEvent.GenericViewEvent>().Publish(new WindowsEvent.GenericEvent()
			{
			    Target = "ContainerView",
				Context = "ToolbarWorkplace",
			    Action = new WindowsEvent.GenericAction[]
			                 {
			                     new WindowsEvent.GenericAction()
			                         {
			                             Action="ActivedThisPanel",
                                         Parameters = new object[] { "MyCallCenterStatisticsView" }
			                         }
			                 }
			});
			// The second event, published after the first, targets the worksheet toolbar with two
			// actions in order: make the right panel visible for MyWorkplaceContainerView, then
			// activate that same container.
			eventAggregator.GetEvent<WindowsEvent.GenericViewEvent>().Publish(new WindowsEvent.GenericEvent()
			{
			    Target = "ContainerView",
				Context = "ToolbarWorksheet",
			    Action = new WindowsEvent.GenericAction[]
			                 {
			                     new WindowsEvent.GenericAction()
			                         {
			                             Action="ShowHidePanelRight",
			                             Parameters=new object[]{ Visibility.Visible, "MyWorkplaceContainerView"}
			                         },
			                     new WindowsEvent.GenericAction()
			                         {
			                             Action="ActivedThisPanel",
			                             Parameters=new object[]{"MyWorkplaceContainerView"}
			                         }
			                 }
			});
		}
		#region ISortableItem Members

		public int SortIndex
		{
			get { return sortIndex; }
		}

		/// <summary>
		/// The new value only becomes visible through SortIndex, so the change notification is what
		/// tells bound listeners the position moved.
		/// </summary>
		public void SetSortIndex(int iSortIndex)
		{
			sortIndex = iSortIndex;
			OnPropertyChanged("SortIndex");
		}

		#endregion

        private int sortIndex;
		#region INotifyPropertyChanged Members

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Does nothing when no handler is attached, so calls made before anything binds to this
		/// view are silent.
		/// </summary>
		protected void OnPropertyChanged(string name)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
		}
		#endregion
	}
}
