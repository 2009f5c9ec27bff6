/*
 * Menu item that opens the my-campaigns view inside the workspace gadget window and holds a sort
 * position that other code can change. The constructor registers IMyCampaignsView with the gadget
 * window controller under viewName, and a click asks the same controller to show that name.
 * SortIndex starts at 200 and raises PropertyChanged when it is reset.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.Gadget;
using Torravan.Desktop.WPFCommon.Controls;

namespace Torravan.Desktop.Modules.Outbound.Windows.Campaign
{
	/// <summary>
	/// Interaction logic for "GadgetMyCampaignsMenuView.xaml
	/// </summary>
	public partial class GadgetMyCampaignsMenuView : MenuItem, IGadgetMyCampaignsMenuView, INotifyPropertyChanged, ISortableItem
	{
		/// <summary>
		/// Key shared by the AddView registration and the ShowView call; if one is changed without
		/// the other, the click no longer finds the registered view.
		/// </summary>
		private const string viewName = "GadgetMyCampaignsWindow";

		private int sortIndex = 200;

		private IGadgetMyWorkspaceWindowController gadgetMyWorkspaceWindowController;
		private readonly IUnityContainer container;

		public GadgetMyCampaignsMenuView(IGadgetMyWorkspaceWindowController gadgetMyWorkspaceWindowController, IUnityContainer container)
		{
			this.container = container;
			this.gadgetMyWorkspaceWindowController = gadgetMyWorkspaceWindowController;

			InitializeComponent();

			gadgetMyWorkspaceWindowController.AddView(typeof(IMyCampaignsView), viewName);
		}

		private void MenuItem_Click(object sender, RoutedEventArgs e)
		{
			gadgetMyWorkspaceWindowController.ShowView(viewName);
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
