/*
 * Holds the broadcast message shown by a toaster and derives its display values. Assigning Message
 * computes the localized priority text, the localized message-type name and the priority brush.
 * The other properties raise PropertyChanged when their value changes, so the view's bindings
 * update. The show command is looked up once, by name, from the command manager at construction.
 */
using System.ComponentModel;
using Microsoft.Practices.Unity;
using System.Windows.Media;
using System;
using System.Windows;
using System.Resources;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Core.Model.Broadcast;
using Tomers.WPF.Localization;
using Torravan.Desktop.Infrastructure.Commands;
using System.Windows.Input;
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Toaster.Broadcast
{
    public class ToasterBroadcastMessageContentViewModel : IToasterBroadcastMessageContentViewModel, INotifyPropertyChanged
    {
        private readonly IUnityContainer container;
        private readonly ILogger log;

        public ToasterBroadcastMessageContentViewModel(IUnityContainer container, ILogger log, ICommandManager commandManager)
        {
            this.container = container;
            this.log = log.CreateChildLogger("ToasterBoadcastMessageContentViewModel");
            this.log.Debug("ToasterBoadcastMessageContentViewModel()");

            // Looked up once by the name "ToasterShowBroadcastMessage". The view executes it with
            // the message when the user chooses to show that message.
            this.ShowBroadcastMessageCommand = commandManager.GetChainOfCommandByName("ToasterShowBroadcastMessage");
        }

        #region IToasterBroadcastMessageContentViewModel Implementation

        public IBroadcastMessage Message
        {
            get
            {
                return message;
            }
    
            set
            {
                // Comparison is by reference, so assigning the same instance again does nothing.
                // The new value must be non-null, because its Priority and MessageType are read
                // below.
                if (message != value)
                {
                    message = value;
                    // Raised before the derived values below are updated. A listener that reacts
                    // to "Message" therefore still sees the previous priority text, type name and
                    // colour.
                    OnPropertyChanged("Message");

                    this.MessagePriority = LocalizePriority(this.Message.Priority);
                    // Writes the backing field directly, so no MessageTypeDisplayName notification
                    // is raised here. The view reads the value after setting Message.
                    this.messageTypeDisplayName = LocalizeMessageType(this.message.MessageType);
                    this.PriorityColor = GetPriorityColor(this.Message.Priority);
                }
            }
        }
        private IBroadcastMessage message;

        public System.Windows.Media.SolidColorBrush PriorityColor
        {
            get
            {
                return this.priorityColor;
            }

            set
            {
                // Brushes are compared by reference, so a different brush object with the same
                // colour still counts as a change.
                if (this.priorityColor != value)
                {
                    this.priorityColor = value;
                    OnPropertyChanged("PriorityColor");
                }
            }
        }
        private SolidColorBrush priorityColor;

        public string MessagePriority
        {
            get
            {
                return this.messagePriority;
            }

            set
            {
                if (this.messagePriority != value)
                {
                    this.messagePriority = value;
                    OnPropertyChanged("MessagePriority");
                }
            }
        }
        private string messagePriority;

        public string MessageTypeDisplayName
        {
            get
            {
                return this.messageTypeDisplayName;
            }

            set
            {
                if (this.messageTypeDisplayName != value)
                {
                    this.messageTypeDisplayName = value;
                    OnPropertyChanged("MessageTypeDisplayName");
                }
            }
        }
        private string messageTypeDisplayName;

        public ICommand ShowBroadcastMessageCommand { get; private set; }
        #endregion

        #region Event handlers

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private string LocalizePriority(BroadcastMessagePriority priority)
        {
            // The key comes from GetLanguageKey; for a priority outside the five known values,
            // that key is an empty string.
            return LanguageDictionary.Current.TranslateFormat(GetLanguageKey(priority), "Text");
        }

        private string LocalizeMessageType(string messageType)
        {
            // For type "Alert" the key is "Broadcast.MessageType.Alert". When the dictionary
            // returns null, the raw type string is used instead.
            string result = LanguageDictionary.Current.TranslateFormat("Broadcast.MessageType." + messageType, "String");
            if (result == null)
            {
                result = messageType;
            }
            return result;
        }

        #endregion

        #region Priority color methods

        /// <summary>
        /// Maps each of the five known priorities to its language key; any other enum value gives
        /// an empty key.
        /// </summary>
        private string GetLanguageKey(BroadcastMessagePriority priority)
        {
            switch (priority)
            {
                case BroadcastMessagePriority.Minimal:
                    return "Windows.BroadcastMessageView.Priority.Minimal";
                case BroadcastMessagePriority.Low:
                    return "Windows.BroadcastMessageView.Priority.Low";
                case BroadcastMessagePriority.Normal:
                    return "Windows.BroadcastMessageView.Priority.Normal";
                case BroadcastMessagePriority.High:
                    return "Windows.BroadcastMessageView.Priority.High";
                case BroadcastMessagePriority.Important:
                    return "Windows.BroadcastMessageView.Priority.Important";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Any value other than Important, High, Normal or Low falls through to the default and
        /// gets the minimal-priority colour from WindowsOptions.Default. This includes Minimal.
        /// </summary>
        private SolidColorBrush GetPriorityColor(BroadcastMessagePriority priority)
        {
            switch (priority)
            {
                case BroadcastMessagePriority.Important:
                    return WindowsOptions.Default.BroadcastMessageImportantPriorytyColor;
                case BroadcastMessagePriority.High:
                    return WindowsOptions.Default.BroadcastMessageHighPriorytyColor;
                case BroadcastMessagePriority.Normal:
                    return WindowsOptions.Default.BroadcastMessageNormalPriorytyColor;
                case BroadcastMessagePriority.Low:
                    return WindowsOptions.Default.BroadcastMessageLowPriorytyColor;
                default:
                    return WindowsOptions.Default.BroadcastMessageMinimalPriorytyColor;
            }
        }

        #endregion
    }
}
