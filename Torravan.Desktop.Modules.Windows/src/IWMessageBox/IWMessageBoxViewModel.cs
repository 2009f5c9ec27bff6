/*
 * The message box's view model, holding only a Context object that the view copies from its own
 * Context when Create runs. Context is a plain auto-property, so setting it raises no
 * PropertyChanged; the event exists for WPF bindings.
 */
using System.Windows;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Windows.IWMessageBox
{
    class IWMessageBoxViewModel : IIWMessageBoxViewModel, System.ComponentModel.INotifyPropertyChanged
    {
        #region IIWMessageBoxViewModel implementation
        
        public object Context
        {
            get;
            set;
        }

        #endregion

        #region INotifyPropertyChanged Implementation
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
