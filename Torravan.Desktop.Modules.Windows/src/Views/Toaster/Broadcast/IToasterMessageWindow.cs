/*
 * Toaster window for broadcast messages. It holds a model, a summary title and a collection of
 * possible custom data keys, and offers CloseWindow.
 */
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Toaster.Broadcast
{
    public interface IToasterMessageWindow : IView
    {
        IToasterMessageViewModel Model { get; set; }

        string SummaryTitle { get; set; }

        ICollection<string> PossibleCustomData { get; set; }

        void CloseWindow();
    }
}
