/*
 * View model bound as data context of the outbound pull preview view. It holds no data and only
 * carries the property-change plumbing, whose helper raises PropertyChanged only when a handler is
 * subscribed.
 */
using System.ComponentModel;


namespace Torravan.Desktop.Modules.Outbound.Windows.Interactions.OutboundPreview
{
    public class InteractionOutboundPreviewViewModel : IInteractionOutboundPreviewViewModel
    {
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
