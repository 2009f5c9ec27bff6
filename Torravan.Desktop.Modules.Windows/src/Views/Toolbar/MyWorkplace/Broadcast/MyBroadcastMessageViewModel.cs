/*
 * Exposes a controller's broadcast messages to a view. The message collection, the unread counts
 * and the custom header map are read straight from the controller, and show, remove and mark read
 * or unread are passed on to it. Initialize must be called before the counts and header stay
 * current, because it subscribes to the controller's and the language context's PropertyChanged
 * events and sets the first translated Header. Release detaches both handlers. Controller notices
 * for the two unread counts are raised again under the same names, so bindings on this object
 * refresh without it storing any count.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Tomers.WPF.Localization;
using Torravan.Desktop.Modules.Windows.Views.Broadcast;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.Broadcast
{
    public class MyBroadcastMessageViewModel : IMyBroadcastMessageViewModel, INotifyPropertyChanged
    {
        readonly IBroadcastMessageWindowController controller;

        public MyBroadcastMessageViewModel(IBroadcastMessageWindowController controller)
        {
            this.controller = controller;
            // Messages is taken once here and shares the controller's collection instance, so that
            // collection's own change notifications reach the view.
            Messages = controller.Messages;
        }

        /// <summary>
        /// Not stored: each read goes to the controller, and controller_PropertyChanged raises the
        /// event that makes bindings read it again.
        /// </summary>
        public int UnreadMessageCount { get { return controller.UnreadMessageCount; } }
        public int UnreadImportantMessageCount { get { return controller.UnreadImportantMessageCount; } }

        public ObservableCollection<IBroadcastMessageItem> Messages { get; private set; }

        private string header ;
        public string Header
        {
            get
            {
                return header;
            }
            private set
            {
                header = value;
                OnPropertyChanged("Header");
            }

        }

        public void Initialize()
        {
            controller.PropertyChanged += new PropertyChangedEventHandler(controller_PropertyChanged);
            LanguageContext.Instance.PropertyChanged += new PropertyChangedEventHandler(Instance_PropertyChanged);

            RefreshHeader();
        }

        public void Release()
        {
            // A new delegate over the same target and method compares equal to the one added in
            // Initialize, so this removes that handler.
            controller.PropertyChanged -= new PropertyChangedEventHandler(controller_PropertyChanged);
            LanguageContext.Instance.PropertyChanged -= new PropertyChangedEventHandler(Instance_PropertyChanged);
        }

        public void ShowMessage(string id)
        {
            // Marks the request as coming from the MyMessages source.
            controller.ShowMessage(id, BroadcastMessageWindowSource.MyMessages);
        }

        public void RemoveMessage(string Id)
        {
            controller.RemoveMessage(Id);
        }

        public void ReadedMessage(string id)
        {
            controller.ReadedMessage(id);
        }

        public void UnReadedMessage(string id)
        {
            controller.UnReadedMessage(id);
        }

        public IDictionary<string, string> CustomDataHeader
        {
            get
            {
                return controller.CustomDataHeader;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Any property change on the language context retranslates the header, whatever the
        /// property name.
        /// </summary>
        void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RefreshHeader();
        }

        private void RefreshHeader()
        {
            this.Header = LanguageDictionary.Current.Translate<string>("Windows.MyBroadcastMessage.Header", "Header");
        }

        void controller_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only these two names are forwarded, and any other controller property change is
            // ignored here.
            if ("UnreadMessageCount" == e.PropertyName)
            {
                OnPropertyChanged("UnreadMessageCount");
            }
            if ("UnreadImportantMessageCount" == e.PropertyName)
            {
                OnPropertyChanged("UnreadImportantMessageCount");
            }
        }
    }
}
