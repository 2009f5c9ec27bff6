/*
 * Turns a campaign broadcast message into the display values for its toaster. Assigning Message
 * computes an event icon key, the localized event text, the delivery and dialing mode strings, the
 * priority text and brush, the message type title, and whether a preview record can be fetched.
 * Each derived value is a property that raises PropertyChanged only when its value actually
 * changes. The preview-record command is looked up by name once, in the constructor. Localized
 * strings come from the current culture's language dictionary, with English text supplied as the
 * default where the code gives one.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Media;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Broadcast;
using Torravan.Desktop.Modules.Outbound.Model.Campaign;
using Torravan.Desktop.Modules.Outbound.Model.Campaign.Broadcast;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Common;
using Torravan.Enterprise.Model.Interaction;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Outbound.Windows.Campaign.Toaster.Broadcast
{
	/// <summary>
	///  modelview managing the content of the broadcast message toaster
	/// </summary>
	public class ToasterBroadcastMessageCampaignContentViewModel : IToasterBroadcastMessageCampaignContentViewModel, INotifyPropertyChanged
	{
		#region Private variables

		private readonly IUnityContainer container;
		private readonly Torravan.Platform.Commons.Logging.ILogger log;
		private IBroadcastMessageCampaign message;

		private String imgCampaignEvent;
        private String campaignEvent;
        private String campaignDeliveryMode;
        private String campaignDialingMode;
        private Boolean getRecordEnabled;
		private SolidColorBrush priorityColor;
		private String messagePriority;
		private String messageTypeDisplayName;
		#endregion

		#region Constructor, Destructor

		/// <summary>
		///  Initializes a new instance of ToasterBroadcastMessageCampaignContentViewModel.
		/// </summary>
		/// <param name="container"></param>
		/// <param name="log"></param>
		public ToasterBroadcastMessageCampaignContentViewModel(IUnityContainer container, Torravan.Platform.Commons.Logging.ILogger log, ICommandManager commandManager)
		{
			this.container = container;
            this.log = log.CreateChildLogger("ToasterBroadcastMessageCampaignContentViewModel");
			this.log.Debug("ToasterBroadcastMessageCampaignContentViewModel()");

            // The chain is found by the name "CampaignGetPreviewRecord". The content view runs it
            // with the campaign under "CommandParameter".
            GetPreviewRecordCommand = commandManager.GetChainOfCommandByName("CampaignGetPreviewRecord");
		}

		/// <summary>
		/// Gets or sets the message.
		/// </summary>
		/// <value>The message.</value>
		public IBroadcastMessageCampaign Message
		{
			get { return message; }
			set
			{
                // This is a reference comparison, so assigning the same message again does
                // nothing. The value must not be null, because its members are read right after
                // the field is stored and "Message" is raised.
                if (message != value)
                {
                    message = value;
                    OnPropertyChanged("Message");

					// Example: "CampaignUnloaded" gives the Removed image key; any other event,
					// null included, gives the Added key.
					ImgCampaignEvent = CampaignEventToImgSourcePath(message.CampaignEvent);

                    // Without a campaign, the two mode strings and GetRecordEnabled are not
                    // touched. On a fresh view model they stay null and false.
                    if (message.Campaign != null)
                    {
                        CampaignDeliveryMode = CampaignViewModelItem.CampaignDialingModeToDeliveryModeString(message.Campaign.Mode);
                        CampaignDialingMode = CampaignViewModelItem.CampaignDialingModeToString(message.Campaign.Mode);
                        // Example: mode PREDICTIVE with state RUNNING sets GetRecordEnabled to
                        // true. Any other mode or state does not assign it.
                        if (message.Campaign.Mode != null && message.Campaign.Mode == CampaignMode.PREDICTIVE && message.Campaign.State == CampaignState.RUNNING)
						{
							GetRecordEnabled = true;
						}
                    }

                    // An event outside the four known names gives null here, and the content view
                    // then leaves the event grid out.
                    CampaignEvent = CampaignEventToString(message.CampaignEvent);
                    MessagePriority = LocalizePriority(Message.Priority);
					MessageTypeDisplayName = LocalizeMessageType(message.MessageType);
					PriorityColor = GetPriorityColor(Message.Priority);
				}
			}
		}

		/// <summary>
		/// Holds one of two dotted image keys chosen by CampaignEventToImgSourcePath, not a file
		/// path.
		/// </summary>
		public String ImgCampaignEvent
		{
			get { return imgCampaignEvent; }
			set
				{
					if (imgCampaignEvent != value)
						{
							imgCampaignEvent = value;
							OnPropertyChanged("ImgCampaignEvent");
						}
				}
		}

        public String CampaignEvent
        {
            get { return campaignEvent; }
            set
            {
                if (campaignEvent != value)
                {
                    campaignEvent = value;
                    OnPropertyChanged("CampaignEvent");
                }
            }
        }

        public String CampaignDeliveryMode
        {
            get { return campaignDeliveryMode; }
            set
            {
                if (campaignDeliveryMode != value)
                {
                    campaignDeliveryMode = value;
                    OnPropertyChanged("CampaignDeliveryMode");
                }
            }
        }

        public String CampaignDialingMode
        {
            get { return campaignDialingMode; }
            set
            {
                if (campaignDialingMode != value)
                {
                    campaignDialingMode = value;
                    OnPropertyChanged("CampaignDialingMode");
                }
            }
        }

        public Boolean GetRecordEnabled
        {
            get { return getRecordEnabled; }
            set
            {
                if (getRecordEnabled != value)
                {
                    getRecordEnabled = value;
                    OnPropertyChanged("GetRecordEnabled");
                }
            }
        }

		/// <summary>
		/// Brushes are compared by reference, so a different brush instance with the same colour
		/// still raises PropertyChanged.
		/// </summary>
		public SolidColorBrush PriorityColor
		{
			get { return priorityColor; }
			set
				{
					if (priorityColor != value)
						{
							priorityColor = value;
							OnPropertyChanged("PriorityColor");
						}
				}
		}

		public String MessagePriority
		{
			get { return messagePriority; }
			set
				{
					if (messagePriority != value)
						{
							messagePriority = value;
							OnPropertyChanged("MessagePriority");
						}
				}
		}

		public String MessageTypeDisplayName
		{
			get { return messageTypeDisplayName; }
			set
				{
					if (messageTypeDisplayName != value)
						{
							messageTypeDisplayName = value;
							OnPropertyChanged("MessageTypeDisplayName");
						}
				}
		}

        /// <summary>
        /// Resolved once in the constructor and never replaced.
        /// </summary>
        public IChainOfCommand GetPreviewRecordCommand { get; private set; }
		#endregion

		#region INotifyPropertyChanged

		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Called when [property changed].
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		private void OnPropertyChanged(string propertyName)
		{
			var handler = PropertyChanged;
			if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion
		/// <summary>
		/// Get Campaign's event Image
		/// </summary>
		/// <param name="campaignEvent"></param>
        /// <returns></returns>
		public static String CampaignEventToImgSourcePath(String campaignEvent)
        {
			String result = String.Empty;
            // Only the exact, case-sensitive text "CampaignUnloaded" selects the Removed image.
            if (campaignEvent == "CampaignUnloaded")
			{
				result = "Common.Images.Campaign.Event.Removed";
			}
			else
			{
				result = "Common.Images.Campaign.Event.Added";
			}
			return result;
		}

		/// <summary>
		/// Get Campaign's event String
		/// </summary>
		/// <param name="campaignEvent"></param>
        /// <returns></returns>
        public static String CampaignEventToString(String campaignEvent)
        {
            String result = null;
            String languageKey = null;

			// Each known event sets both a language key and its English text. Unknown events, and
			// null, leave both null and return null.
			if (campaignEvent == "CampaignLoaded")
            {
                languageKey = "Outbound.Campaign.BroadcastMessageCampaign.Loaded";
				result = "Campaign Loaded";
            }
			else if (campaignEvent == "CampaignStarted")
            {
                languageKey = "Outbound.Campaign.BroadcastMessageCampaign.Started";
                result = "Campaign Started";
            }
			else if (campaignEvent == "CampaignStopped")
            {
                languageKey = "Outbound.Campaign.BroadcastMessageCampaign.Stopped";
                result = "Campaign Stopped";
            }
			else if (campaignEvent == "CampaignUnloaded")
            {
                languageKey = "Outbound.Campaign.BroadcastMessageCampaign.Unloaded";
                result = "Campaign Unloaded";
            }

            if (!String.IsNullOrEmpty(languageKey))
            {
                // The English text is passed as the default value for the translation. If the
                // translation is not a string, "as" turns the result into null.
                return LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate(languageKey, "Text", result, typeof(String)) as String;
            }
            return result;
        }

        private String LocalizePriority(BroadcastMessagePriority priority)
        {
            // GetLanguageKey gives an empty key for any priority outside the five named ones, and
            // that empty key is what reaches TranslateFormat.
            return LanguageDictionary.Current.TranslateFormat(this.GetLanguageKey(priority), "Text");
        }

        private String GetLanguageKey(BroadcastMessagePriority priority)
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
		private SolidColorBrush GetPriorityColor(BroadcastMessagePriority priority)
		{
			// Important, High and Normal each get their own brush from the default options.
			// Minimal, Low and any other value share the minimal-priority brush.
			switch (priority)
				{
					case BroadcastMessagePriority.Important:
						return WindowsOptions.Default.BroadcastMessageImportantPriorytyColor;
					case BroadcastMessagePriority.High:
						return WindowsOptions.Default.BroadcastMessageHighPriorytyColor;
					case BroadcastMessagePriority.Normal:
						return WindowsOptions.Default.BroadcastMessageNormalPriorytyColor;
					default:
						return WindowsOptions.Default.BroadcastMessageMinimalPriorytyColor;
				}
		}

		private String LocalizeMessageType(String messageType)
		{
			// Example: message type "X" gives "Outbound.Campaign.BroadcastMessage.X". A null type
			// gives the bare prefix, because concatenating null adds nothing.
			var key = "Outbound.Campaign.BroadcastMessage."+messageType;
			var defaultString = "Outbound Campaign";

			
			if (!String.IsNullOrEmpty(key))
			{
				// Translates the "String" property of the key, with "Outbound Campaign" as the
				// default value.
				return LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate(key, "String", defaultString, typeof(String)) as String;
			}
			return defaultString;
		}
	}
}
