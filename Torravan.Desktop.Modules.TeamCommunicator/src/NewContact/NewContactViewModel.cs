/*
 * Holds a free-form Context object for the new-contact view and the error alert view model it
 * shows; assigning that alert model also marks it closed, and property changes can be announced to
 * bound views through PropertyChanged.
 */
using System.ComponentModel;
using Tomers.WPF.Localization;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;

namespace Torravan.Desktop.Modules.TeamCommunicator.NewContact
{
	public class NewContactViewModel : INewContactViewModel, INotifyPropertyChanged 
	{
        private ILastAlertErrorViewModel errorViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="NewContactViewModel" /> class.
        /// </summary>
        public NewContactViewModel()
        {
        }	

		public object Context { get; set; }
		
		#region INotifyPropertyChanged Members
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		private void OnPropertyChanged(string propertyName)
		{
			// The event is null while no handler is subscribed, so it is raised only when one is.
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion

        #region ILastAlertErrorViewModel Members
        public ILastAlertErrorViewModel LastAlertErrorViewModel
        {
            get
            {
                return errorViewModel;
            }
            set
            {
                errorViewModel = value;
                // Each assignment resets the alert to closed, and assigning null throws here
                // because value is dereferenced.
                errorViewModel.IsClosedAlert = true;
            }
        }
        #endregion
	}
}
