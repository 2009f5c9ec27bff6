/*
 * View model for one broadcast message window, holding the item, a settable priority brush, a
 * close command, and Initialize and Release calls.
 */
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Media;
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Broadcast
{
    public interface IBroadcastMessageModelView : INotifyPropertyChanged
    {
        IBroadcastMessageItem Item { get; set; }
        SolidColorBrush PriorityColor { get; set; }
        void Initialize();
        void Release();
        
        ICommand CloseBroadcastMessageCommand { get; }
    }
}
