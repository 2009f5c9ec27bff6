using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Broadcast;

namespace Torravan.Desktop.Modules.Windows.Views.Broadcast
{
    /// <summary>
    /// Keeps the broadcast messages the agent received, the most recent first, counts the unread
    /// ones and opens each message in its own window.
    /// </summary>
    internal class BroadcastMessageWindowController : IBroadcastMessageWindowController
    {
        private readonly IUnityContainer container;
        private readonly IBroadcastManager broadcastManager;
        private readonly IViewManager viewManager;

        public BroadcastMessageWindowController(IUnityContainer container, IBroadcastManager broadcastManager, IViewManager viewManager)
        {
            this.container = container;
            this.broadcastManager = broadcastManager;
            this.viewManager = viewManager;
            Messages = new ObservableCollection<IBroadcastMessageItem>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<IBroadcastMessageItem> Messages { get; private set; }

        public int UnreadMessageCount
        {
            get { return Messages.Count(m => !m.IsReaded); }
        }

        public int UnreadImportantMessageCount
        {
            get { return Messages.Count(m => !m.IsReaded && m.Priority == BroadcastMessagePriority.Important); }
        }

        public IDictionary<string, string> CustomDataHeader
        {
            get { return broadcastManager.CustomDataHeader; }
        }

        public void Initialize()
        {
            broadcastManager.NewBroacastMessage += BroadcastManager_NewBroacastMessage;
        }

        public void Release()
        {
            broadcastManager.NewBroacastMessage -= BroadcastManager_NewBroacastMessage;
            foreach (var item in Messages) item.Unregister();
            Messages.Clear();
            OnCountsChanged();
        }

        private void BroadcastManager_NewBroacastMessage(object sender, EventArgs<IBroadcastMessage> e)
        {
            var message = e.Value;
            if (message == null || !message.CreateBreadcastMessageItem) return;
            IBroadcastMessageItem item = message is IBroadcastMessageSystem ? container.Resolve<IBroadcastMessageSystemItem>() : container.Resolve<IBroadcastMessageItem>();
            item.Id = message.Id;
            item.Subject = message.Subject;
            item.Body = message.Body;
            item.MessageType = message.MessageType;
            item.Priority = message.Priority;
            item.Sender = message.Sender;
            item.Topic = message.Topic;
            item.Date = message.Date.ToString();
            item.FewWords = message.FewWords;
            if (message.CustomData != null)
                foreach (var data in message.CustomData) item.CustomData[data.Key] = data.Value;
            item.Register();
            Action add = () => { Messages.Insert(0, item); OnCountsChanged(); };
            if (Application.Current != null) Application.Current.Dispatcher.Invoke(add); else add();
        }

        public void ShowMessage(string id, BroadcastMessageWindowSource source)
        {
            var item = Find(id);
            if (item == null) return;
            var view = viewManager.InstantiateShell("RootBroadcastMessageRegion", "BroadcastMessageWindow", "BroadcastMessageWindow" + id,
                new Dictionary<string, object> { { "Item", item }, { "Source", source } }).View as Window;
            if (view != null)
            {
                view.Show();
                view.Activate();
            }
            ReadedMessage(id);
        }

        public void CloseMessage(string id)
        {
            viewManager.RemoveShell("BroadcastMessageWindow" + id);
        }

        public void ReadedMessage(string id)
        {
            SetReaded(id, true);
        }

        public void UnReadedMessage(string id)
        {
            SetReaded(id, false);
        }

        public void RemoveMessage(string Id)
        {
            var item = Find(Id);
            if (item == null) return;
            CloseMessage(Id);
            item.Unregister();
            Messages.Remove(item);
            OnCountsChanged();
        }

        private IBroadcastMessageItem Find(string id)
        {
            return Messages.FirstOrDefault(m => m.Id == id);
        }

        private void SetReaded(string id, bool readed)
        {
            var item = Find(id);
            if (item == null || item.IsReaded == readed) return;
            item.IsReaded = readed;
            OnCountsChanged();
        }

        private void OnCountsChanged()
        {
            var handler = PropertyChanged;
            if (handler == null) return;
            handler(this, new PropertyChangedEventArgs("UnreadMessageCount"));
            handler(this, new PropertyChangedEventArgs("UnreadImportantMessageCount"));
        }
    }
}
