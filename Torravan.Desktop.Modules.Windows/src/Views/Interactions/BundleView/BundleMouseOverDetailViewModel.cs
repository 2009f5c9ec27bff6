/*
 * A view model holding the bundle shown in the mouse-over detail view. It raises PropertyChanged
 * for "Bundle" only when a different instance is assigned, so reassigning the same bundle leaves
 * bindings untouched.
 */
using System.ComponentModel;

using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.BundleView
{
    public class BundleMouseOverDetailViewModel : IBundleMouseOverDetailViewModel
    {
        private IInteractionsBundle bundle;

        public BundleMouseOverDetailViewModel()
        {
        }

        public IInteractionsBundle Bundle
        {
            get
            {
                return bundle;
            }
            set
            {
                if (bundle != value)
                {
                    bundle = value;
                    OnPropertyChanged("Bundle");
                }
            }
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion INotifyPropertyChanged Members
    }
}
