using System.ComponentModel;
using Torravan.Desktop.Infrastructure.ViewManager;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;

using Torravan.Desktop.Modules.Windows.Commands;
using Torravan.Desktop.Modules.Windows.Common;
using Torravan.Desktop.Modules.Windows.Views.Controls.Actions;
using Torravan.Desktop.Modules.Windows.Views.Controls.Screens;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.Container
{
	/// <summary>
	/// MainToolbarInteractionContainerViewModel
	/// </summary>
	public class MainToolbarInteractionContainerViewModel : IMainToolbarInteractionContainerViewModel, INotifyPropertyChanged
	{
		#region Constructors and Destructor

		/// <summary>
		/// Intializes a new instance of the <see cref="MainToolbarInteractionContainerViewModel"/> class.
		/// </summary>
		public MainToolbarInteractionContainerViewModel()
		{
		}

		#endregion

		#region INotifyPropertyChanged Members

		/// <summary>
		/// For INotifyPropertyChanged interface
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises this object's PropertyChanged event.
		/// </summary>
		/// <param name="propertyName">Name of the property that has changed.</param>
		private void OnPropertyChanged(string propertyName)
		{
			// Copying the delegate to a local first means a handler removed on another thread
			// after the null check cannot leave a null to invoke.
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				// The sender is always this view model, and the property name is passed on
				// unchanged.
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion
	}
}
