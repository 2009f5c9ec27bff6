/*
 * View model for the popup container, holding the case, an id and a case controller. It raises
 * PropertyChanged only for Case, and only when a different case is assigned.
 */
using System.ComponentModel;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.Container
{
    public class PopupInteractionContainerViewModel : IPopupInteractionContainerViewModel
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public ICase Case
        {
            get
            {
                return @case;
            }
            set
            {
                // The comparison is by reference, so assigning the same instance raises no
                // notification.
                if (@case != value)
                {
                    @case = value;
                    OnPropertyChanged("Case");
                }
            }
        }

        public string Uid { get; set; }

        public ICaseController CaseController { get; set; }

        private ICase @case;

        private void OnPropertyChanged(string propertyName)
        {
            // The null check covers the case where no listener is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
