/*
 * Holds the Context that ContainerView.Create assigns, plus a selectedContact slot. Its
 * auto-properties store values without calling OnPropertyChanged, so the event is declared but
 * never raised here.
 */
using System.ComponentModel;
using System.Windows;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Wpf.Commands;

namespace Torravan.Desktop.Modules.TeamCommunicator.Container
{
    public class ContainerViewModel : IContainerViewModel, INotifyPropertyChanged
    {
        #region IContainerViewModel Members

        public object Context { get; set; }
        public object selectedContact { get;  set;}
  
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
