/*
 * Broadcast message view exposing its IMyBroadcastMessageViewModel as a settable Model.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.Broadcast
{
    public interface IMyBroadcastMessageView : IView
    {
        IMyBroadcastMessageViewModel Model { get; set; }
    }
}
