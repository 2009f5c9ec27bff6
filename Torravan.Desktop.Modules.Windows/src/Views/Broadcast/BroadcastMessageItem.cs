using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core.Model.Broadcast;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Windows.Views.Broadcast
{
    /// <summary>
    /// Represents broadcast item.
    /// </summary>
    internal class BroadcastMessageItem : IBroadcastMessageItem
    {
        #region Public Fields

        /// <summary>
        /// The is read value.
        /// </summary>
        private bool isReadedValue;

        /// <summary>
        /// The id value.
        /// </summary>
        private string idValue;

        /// <summary>
        /// The message value.
        /// </summary>
        private string messageValue;

        /// <summary>
        /// The subject value.
        /// </summary>
        private string subjectValue;

        /// <summary>
        /// The message type value.
        /// </summary>
        private string messageTypeValue;

        /// <summary>
        /// The sender value.
        /// </summary>
        private string senderValue;

        /// <summary>
        /// The topic value.
        /// </summary>
        private string topicValue;

        /// <summary>
        /// The date value.
        /// </summary>
        private string dateValue;

        /// <summary>
        /// The few words value
        /// </summary>
        private string fewWordsValue;
        #endregion

        #region Constructors and Destructors
        /// <summary>
        /// Initializes a new instance of the <see cref="BroadcastMessageItem"/> class.
        /// </summary>
        /// <param name="configManager">The config manager.</param>
        public BroadcastMessageItem(IConfigManager configManager)
        {
            this.configManager = configManager;
        }
        #endregion

        /// <summary>
        /// Register subscribes this item to the static LanguageContext.Instance and to the config
        /// manager. Both then hold a reference to it until Unregister runs. Calling Register twice
        /// subscribes twice and raises every notification twice.
        /// </summary>
        public void Register()
        {
            LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;
            this.configManager.DictionaryChanged += configManager_DictionaryChanged;
        }

        /// <summary>
        /// Unsubscribes in the reverse order of Register and empties CustomData. The null check
        /// always passes because the dictionary is created with the item and never replaced.
        /// </summary>
        public void Unregister()
        {
            this.configManager.DictionaryChanged -= configManager_DictionaryChanged;
            LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;
            if (CustomData != null)
            {
                CustomData.Clear();
            }
        }

        /// <summary>
        /// Handles the PropertyChanged event of the Instance control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs" /> instance containing the event data.</param>
        protected virtual void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // These two properties are translated on every read, so a language switch only needs a
            // change notification for bindings to pick up the new text.
            OnPropertyChanged("PriorityLabel");
            OnPropertyChanged("MessageTypeDisplayName");
        }

        /// <summary>
        /// Handles the DictionaryChanged event of the configManager control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Torravan.Desktop.Infrastructure.Configuration.DynamicCollectionEventArgs"/> instance containing the event data.</param>
        private void configManager_DictionaryChanged(object sender, DynamicCollectionEventArgs e)
        {
            // Only the five priority colour options matter; changes to other configuration keys
            // are ignored. Both brush properties are raised because both read from the same
            // options.
            if (e.Key == WindowsOptions.Default.BroadcastMessageImportantPriorytyColorOptionId ||
                e.Key == WindowsOptions.Default.BroadcastMessageHighPriorytyColorOptionId ||
                e.Key == WindowsOptions.Default.BroadcastMessageNormalPriorytyColorOptionId ||
                e.Key == WindowsOptions.Default.BroadcastMessageLowPriorytyColorOptionId ||
                e.Key == WindowsOptions.Default.BroadcastMessageMinimalPriorytyColorOptionId)
            {
                OnPropertyChanged("PriorityColor");
                OnPropertyChanged("ForegroungPriorityColor");
            }
        }

        /// <summary>
        /// Gets the language key.
        /// </summary>
        /// <param name="priority">The priority.</param>
        /// <returns>The language key.</returns>
        private string GetLanguageKey(BroadcastMessagePriority priority)
        {
            // Any priority outside these five yields an empty key.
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
        /// Gets or sets Id.
        /// </summary>
        public string Id
        {
            get
            {
                return this.idValue;
            }

            set
            {
                // Setters compare with string equality and raise a notification only on change.
                // Assigning the same text again is a no-op.
                if (value != this.idValue)
                {
                    this.idValue = value;
                    this.OnPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// Gets or sets Body.
        /// </summary>
        public string Body
        {
            get
            {
                return this.messageValue;
            }

            set
            {
                if (value != this.messageValue)
                {
                    this.messageValue = value;
                    this.OnPropertyChanged("Body");
                }
            }
        }

        /// <summary>
        /// Gets or sets Subject.
        /// </summary>
        public virtual string Subject
        {
            get
            {
                return this.subjectValue;
            }

            set
            {
                if (value != this.subjectValue)
                {
                    this.subjectValue = value;
                    this.OnPropertyChanged("Subject");
                }
            }
        }
        /// <summary>
        /// Gets or sets IsReaded.
        /// </summary>
        public bool IsReaded
        {
            get
            {
                return this.isReadedValue;
            }

            set
            {
                if (value != this.isReadedValue)
                {
                    this.isReadedValue = value;
                    this.OnPropertyChanged("IsReaded");
                }
            }
        }

        /// <summary>
        /// Gets or sets MessageType.
        /// </summary>
        public string MessageType
        {
            get
            {
                return this.messageTypeValue;
            }

            set
            {
                if (value != this.messageTypeValue)
                {
                    this.messageTypeValue = value;
                    this.OnPropertyChanged("MessageType");
                }
            }
        }


        /// <summary>
        /// Gets the localized type of the message.
        /// </summary>
        /// <value>The type of the message display.</value>
        public string MessageTypeDisplayName
        {
            // Computed on each read with no cached value. Instance_PropertyChanged raises it after
            // a language change.
            get { return LocalizeMessageType(MessageType); }
        }

        /// <summary>
        /// Gets the priority label.
        /// </summary>
        /// <value>The priority label.</value>
        public string PriorityLabel
        {
            get
            {
                // The label comes from the priority's language key with target "Text" and is
                // re-read on every access.
                return LanguageDictionary.Current.TranslateFormat(GetLanguageKey(broadCastMessagePriority), "Text");
            }
        }

        /// <summary>
        /// Gets or sets Sender.
        /// </summary>
        public virtual string Sender
        {
            get
            {
                return this.senderValue;
            }

            set
            {
                if (value != this.senderValue)
                {
                    this.senderValue = value;
                    this.OnPropertyChanged("Sender");
                }
            }
        }

        /// <summary>
        /// Gets FewWords.
        /// </summary>
        public string FewWords
        {
            get { return this.fewWordsValue; }
            set
            {
                if (value != fewWordsValue)
                {
                    fewWordsValue = value;
                    OnPropertyChanged("FewWords");
                }
            }
        }

        /// <summary>
        /// Gets Topic.
        /// </summary>
        public string Topic
        {
            get { return this.topicValue; }
            set
            {
                if (value != topicValue)
                {
                    topicValue = value;
                    OnPropertyChanged("Topic");
                }
            }
        }

        /// <summary>
        /// Gets Date.
        /// </summary>
        public string Date
        {
            get { return this.dateValue; }
            set
            {
                if (value != dateValue)
                {
                    dateValue = value;
                    OnPropertyChanged("Date");
                }
            }
        }

        /// <summary>
        /// Gets or sets the broad cast message priority.
        /// </summary>
        /// <value>The broad cast message priority.</value>
        private BroadcastMessagePriority broadCastMessagePriority;
        public BroadcastMessagePriority Priority
        {
            get
            {
                return this.broadCastMessagePriority;
            }
            set
            {
                // Unlike the other setters, this one raises Priority on every assignment, even
                // when the value is unchanged.
                this.broadCastMessagePriority = value;
                OnPropertyChanged("Priority");
            }
        }

        readonly IConfigManager configManager;

        /// <summary>
        /// Gets the priority color.
        /// </summary>
        /// <value>The priority color.</value>
        public System.Windows.Media.SolidColorBrush PriorityColor
        {
            get
            {
                // The brush is looked up in the options on every read, so a configuration change
                // shows as soon as PriorityColor is raised.
                return GetPriorityColor(EnumPriorityColor.Border);
            }
        }

        /// <summary>
        /// Gets the priority color of the foregroung.
        /// </summary>
        /// <value>The priority color.</value>
        public System.Windows.Media.SolidColorBrush ForegroungPriorityColor
        {
            get
            {
                return GetPriorityColor(EnumPriorityColor.Foreground);
            }

        }

        /// <summary>The enum priority color.</summary>
        private enum EnumPriorityColor
        {
            /// <summary>The border.</summary>
            Border,

            /// <summary>The foreground.</summary>
            Foreground
        }

        /// <summary>Gets the priority color.</summary>
        /// <param name="where">The where.</param>
        /// <returns>The priority color.</returns>
        private System.Windows.Media.SolidColorBrush GetPriorityColor(EnumPriorityColor where)
        {

            // Minimal and any priority value not listed here both get the Minimal colour.
            switch (Priority)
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

        /// <summary>
        /// Gets the custom data.
        /// </summary>
        /// <value>
        /// The custom data.
        /// </value>
        readonly Dictionary<string, string> customData
            = new BindingDictionary<string, string>();
        /// <summary>
        /// Returns the live dictionary, not a copy. Callers edit it in place, and Unregister clears
        /// it.
        /// </summary>
        public IDictionary<string, string> CustomData
        {
            get
            {
                return customData;
            }
        }

        /// <summary>
        /// Gets or sets the tooltip value.
        /// </summary>
        /// <value>
        /// The tooltip value.
        /// </value>
        private string tooltipValue;
        public string Tooltip
        {
            get
            {
                return this.tooltipValue;
            }
            set
            {
                if (value != this.tooltipValue)
                {
                    this.tooltipValue = value;
                    this.OnPropertyChanged("Tooltip");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value for automation.
        /// </summary>
        /// <value>
        /// The Automation value.
        /// </value>
        private string automationPropertyNameValue;
        public string AutomationPropertyName
        {
            get
            {
                return this.automationPropertyNameValue;
            }
            set
            {
                if (value != this.automationPropertyNameValue)
                {
                    this.automationPropertyNameValue = value;
                    this.OnPropertyChanged("AutomationPropertyName");
                }
            }
        }


        /// <summary>
        /// The image source value
        /// </summary>
        private ImageSource imageSourceValue;
        /// <summary>
        /// Gets or sets the image path.
        /// </summary>
        /// <value>The image path.</value>
        public ImageSource ImageSource
        {
            get { return this.imageSourceValue; }
            set
            {
                if (value != this.imageSourceValue)
                {
                    this.imageSourceValue = value;
                    this.OnPropertyChanged("ImageSource");
                }
            }
        }

        /// <summary>
        /// The bitmap frame value
        /// </summary>
        private BitmapFrame bitmapFrameValue;
        /// <summary>
        /// Gets or sets the bitmap frame.
        /// </summary>
        /// <value>The bitmap frame.</value>
        public BitmapFrame BitmapFrame
        {
            get { return this.bitmapFrameValue; }
            set
            {
                if (value != this.bitmapFrameValue)
                {
                    this.bitmapFrameValue = value;
                    this.OnPropertyChanged("BitmapFrame");
                }
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        private string LocalizeMessageType(string messageType)
        {
            // The key is built from the raw type. For example, MessageType "Alert" looks up
            // "Broadcast.MessageType.Alert", and a null MessageType formats as
            // "Broadcast.MessageType.".
            var translation = LanguageDictionary.Current.TranslateFormat(
                string.Format("Broadcast.MessageType.{0}", messageType), "String");
            // When no translation comes back, the raw type text is shown, e.g. "Alert".
            return translation ?? messageType;
        }
    }
}
