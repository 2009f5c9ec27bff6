/*
 * A view model holding one open-media interaction and raising PropertyChanged whenever a different
 * one is assigned, so bindings on the end-workflow view refresh.
 */
using System.ComponentModel;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.OpenMedia
{
	internal class EndWorkflowOpenMediaViewModel : IEndWorkflowOpenMediaViewModel, INotifyPropertyChanged
	{
		#region Fields

		IInteractionOpenMedia interactionOpenMedia = null;
		#endregion

		#region Constructor
		public EndWorkflowOpenMediaViewModel()
		{
		}
		#endregion

		#region Properties

		public IInteractionOpenMedia Interaction
		{
			get { return interactionOpenMedia; }
			set
			{
				// Operators cannot be declared on interfaces, so this is a reference comparison,
				// and assigning the same instance again raises no event.
				if (interactionOpenMedia != value)
				{
					interactionOpenMedia = value;
					OnPropertyChanged("Interaction");
				}
			}
		}

		#endregion

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			// Without this check the call would throw when nothing has subscribed yet.
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion
	}
}
