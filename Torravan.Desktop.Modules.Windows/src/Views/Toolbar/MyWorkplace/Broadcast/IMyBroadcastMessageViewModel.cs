/*
 * Manages the broadcast message list: an observable collection of items, a header and a custom
 * data header map. The id-keyed calls ShowMessage, ReadedMessage, UnReadedMessage and
 * RemoveMessage act on one message each. It also exposes unread and unread-important counts, with
 * Initialize and Release as setup and teardown.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Torravan.Desktop.Modules.Windows.Views.Broadcast;
using System.Resources;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.Broadcast
{
    public interface IMyBroadcastMessageViewModel
    {
        string Header { get; }

        void Initialize();

        void Release();

        void ShowMessage(string id);

        void ReadedMessage(string id);

        void UnReadedMessage(string id);

        ObservableCollection<IBroadcastMessageItem> Messages { get; }

        IDictionary<string, string> CustomDataHeader { get; }

        int UnreadMessageCount { get; }

        void RemoveMessage(string Id);

        int UnreadImportantMessageCount { get; }
    }
}
