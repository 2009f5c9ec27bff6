/*
 * Menu item whose sort position starts at 1400. SetSortIndex can move it and raises
 * PropertyChanged for SortIndex. A click is routed to ProcessSwitchToMainMenu.
 */
using System.ComponentModel;
using System.Windows.Controls;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.WPFCommon.Controls;
using System.Windows;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.AboutInteractionWorkspaceMenuItem
{
	/// <summary>
	/// Interaction logic for AboutInteractionWorkspaceMenuItem.xaml
	/// </summary>
	public partial class AboutInteractionWorkspaceMenuItem : MenuItem, IAboutInteractionWorkspaceMenuItem, INotifyPropertyChanged, ISortableItem
	{
		private readonly IUnityContainer container;
		private int sortIndex = 1400;

		public AboutInteractionWorkspaceMenuItem(IUnityContainer oContainer)
		{
			container = oContainer;
			InitializeComponent();
		}

		#region Event Handler

		private void MenuItem_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			this.ProcessSwitchToMainMenu();
		}

		#endregion

		#region Public Methods

		private void ProcessSwitchToMainMenu()
		{
		}

		#endregion

		public int SortIndex
		{
			get
			{
				return sortIndex;
			}
		}

		/// <summary>
		/// Replaces the starting value of 1400, and raising the change lets listeners of SortIndex
		/// see the new position.
		/// </summary>
		public void SetSortIndex(int iSortIndex)
		{
			sortIndex = iSortIndex;
			OnPropertyChanged("SortIndex");
		}

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The event is copied to a local first, so a handler removed on another thread between the
        /// null check and the call cannot cause a NullReferenceException.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
	}
}
