/*
 * Where a broadcast message window was opened from: None, MyMessages or Toaster.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Broadcast
{
    public enum BroadcastMessageWindowSource
    {
        None,
        MyMessages,
        Toaster
    }
}
