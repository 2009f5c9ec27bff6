/*
 * Controller that keeps an observable collection of broadcast items together with counts of unread
 * and unread important messages. Messages are addressed by string ID when shown, closed, marked
 * read or unread, or removed. ShowMessage also takes the source the window was opened from.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Windows.Views.Broadcast
{
    public interface IBroadcastMessageWindowController : INotifyPropertyChanged
    {
        ObservableCollection<IBroadcastMessageItem> Messages { get; }
        int UnreadMessageCount { get; }
        int UnreadImportantMessageCount { get; }

        void Initialize();
        void Release();
        void ShowMessage(string id, BroadcastMessageWindowSource source);
        void CloseMessage(string id);
        void ReadedMessage(string id);
        void UnReadedMessage(string id);

        IDictionary<string,string> CustomDataHeader { get; }

        void RemoveMessage(string Id);
    }
}
