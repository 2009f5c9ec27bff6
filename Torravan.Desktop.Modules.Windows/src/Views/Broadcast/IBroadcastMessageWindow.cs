/*
 * Broadcast message window with its model, a window UID and a settable string-to-string map of
 * possible custom data.
 */
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Broadcast
{
    public interface IBroadcastMessageWindow : IView
    {
        IBroadcastMessageModelView Model { get; set; }
        string WindowUid { get; set; }
        IDictionary<string, string> PossibleCustomData { get; set; }
    }
}
