/*
 * Toaster content view for a broadcast message, exposing its
 * IToasterBroadcastMessageContentViewModel as a settable Model.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Toaster.Broadcast
{
    public interface IToasterBroadcastMessageContentView : IView
    {
        IToasterBroadcastMessageContentViewModel Model { get; set; }
    }
}
