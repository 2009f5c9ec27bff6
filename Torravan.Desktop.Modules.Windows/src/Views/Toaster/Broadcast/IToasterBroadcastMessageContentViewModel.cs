/*
 * Supplies what a toaster shows for one broadcast message: the message itself, a command to show
 * it, and read-only priority text, a priority brush and a type display name.
 */
using System.Windows.Input;
using System.Windows.Media;
using Torravan.Desktop.Modules.Core.Model.Broadcast;

namespace Torravan.Desktop.Modules.Windows.Views.Toaster.Broadcast
{
    public interface IToasterBroadcastMessageContentViewModel
    {
        IBroadcastMessage Message { get; set; }

        ICommand ShowBroadcastMessageCommand { get; }

        SolidColorBrush PriorityColor { get;}

        string MessagePriority { get;}

        string MessageTypeDisplayName { get; }
    }
}
