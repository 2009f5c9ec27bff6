/*
 * Empty view model bound as data context of the push preview view. It carries only the
 * PropertyChanged event and a private helper that raises it when at least one handler is
 * subscribed.
 */
using System.ComponentModel;


namespace Torravan.Desktop.Modules.Outbound.Windows.Interactions.PushPreview
{
    public class InteractionPushPreviewViewModel : IInteractionPushPreviewViewModel
    {
        public InteractionPushPreviewViewModel()
        {
        }
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
