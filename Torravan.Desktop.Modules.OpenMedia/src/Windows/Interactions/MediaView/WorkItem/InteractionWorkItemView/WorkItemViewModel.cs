/*
 * View model holding the single interaction shown by the work-item view. It raises PropertyChanged
 * for "Interaction" only when a different object is assigned.
 */
using System.ComponentModel;

using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.WorkItem.InteractionWorkItemView
{
    #region WorkItemViewModel
	internal class WorkItemViewModel : IWorkItemViewModel, INotifyPropertyChanged
	{
        private IInteraction      interaction;

        public WorkItemViewModel()
        {}

        public IInteraction      Interaction
        {
            get
            {
                return interaction;
            }

            set
            {
                // Reference comparison, so assigning the same instance again raises no event even
                // if the type overrides Equals, and assigning null over null raises nothing.
                if (!ReferenceEquals(interaction, value))
                {
                    interaction = value;
                    OnPropertyChanged("Interaction");
                }
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        /// <summary>
        /// Checks for no subscribers so that a change made before any binding attaches does not
        /// throw.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
    #endregion
}
