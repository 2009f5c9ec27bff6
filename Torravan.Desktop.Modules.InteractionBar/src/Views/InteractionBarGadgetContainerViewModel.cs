/*
 * A view model with no state of its own. It raises PropertyChanged through OnPropertyChanged only
 * when a handler is attached.
 */
using System.ComponentModel;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.InteractionBar.Views
{
	public class InteractionBarGadgetContainerViewModel : IInteractionBarGadgetContainerViewModel
	{
        public InteractionBarGadgetContainerViewModel()
		{
		}

#region INotifyPropertyChanged
		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			// With no subscriber, the notification is dropped instead of raising a null event.
			if (null != PropertyChanged)
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion
	}
}
