using System;
using System.ComponentModel;
using System.IO;
using System.Collections.ObjectModel;
using System.Collections.Generic;

using Microsoft.Practices.Unity;

using Tomers.WPF.Localization;

using Torravan.Platform.Commons.Logging;

using Torravan.Enterprise.Core;
using Torravan.Enterprise.Model;
using Torravan.Enterprise.Model.Contact;
using Torravan.Enterprise.Services;
using DataSourceType = Torravan.Platform.Contacts.Protocols.ContactServer.DataSourceType;
using Torravan.Enterprise.Services.Multimedia;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;

using Torravan.Desktop.Infrastructure.Commands;

using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email;


using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView;


namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.InteractionInboundEmailView
{
	/// <summary>
	/// View model for an inbound email.
	/// </summary>
	internal class InboundEmailViewModel : IInboundEmailViewModel, INotifyPropertyChanged
	{
		/// <summary>
		/// Injected Unity container.
		/// </summary>
		private IUnityContainer container;

		/// <summary>
		/// Injected logger.
		/// </summary>
		private ILogger log;
		private IAgent             agentIw;

		/// <summary>
		/// Backing field for Interaction; the handler subscription always belongs to whatever
		/// object this field holds.
		/// </summary>
		private IInteractionInboundEmail inboundEmail;
		private string sentDateStr;
		private string[] cc;
		private string messageText;
		private string structuredText;
		private string[] to;
		private string from;
		private string replyTo;
		private string subject;
		/// <summary>
		/// Created once in the constructor; Load clears and refills this same instance, so bindings
		/// to it stay valid.
		/// </summary>
		ObservableCollection<IAttachmentGraphic> attachments;
		string attachmentsTempFolder;

		/// <summary>
		/// Provides a constructor for injecting services and commands.
		/// </summary>
		/// <param name="log"></param>
		/// <param name="commandManager">Injected command manager service.</param>
		public InboundEmailViewModel(ILogger log, IUnityContainer container, IAgent agentIw, ICommandManager commandManager)
		{
			this.container = container;
			// Child logger named after this class so its Debug lines can be told apart from the
			// parent's.
			this.log = log.CreateChildLogger("InboundEmailViewModel");
			this.log.Debug("InboundEmailViewModel()");
			this.agentIw = agentIw;
			this.Attachments = new ObservableCollection<IAttachmentGraphic>();
			// Defaults to the user's system temp path; a caller can overwrite it through the
			// property setter.
			this.AttachmentsTempFolder = System.IO.Path.GetTempPath();
		}

		/// <summary>
		/// Gets or sets a current inbound Interaction.
		/// </summary>
		public IInteractionInboundEmail Interaction
		{
			get { return inboundEmail; }
			set
			{
				// Reference comparison, so assigning the same interaction again is a no-op and
				// cannot add a second subscription.
				if (inboundEmail != value)
				{
					// Detaches from the old interaction first; otherwise the old object would keep
					// invoking the handler, which reads the new inboundEmail field.
					if (inboundEmail != null)
						inboundEmail.InteractionEvent -= interactionEmail_InteractionEvent;
					inboundEmail = value;
					OnPropertyChanged("Interaction");
					// The interaction-type label reads Interaction.Media.Name, so it has to be
					// refreshed whenever the interaction changes.
					OnPropertyChanged("PropertiesNameInteractionType");

					if (inboundEmail != null)
					{
						// Subscribe to events.
						inboundEmail.InteractionEvent += interactionEmail_InteractionEvent;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the SentDateStr.
		/// </summary>
		public String SentDateStr
		{
			get { return sentDateStr; }
			set
			{
				// For strings, != compares contents, so setting equal text raises no
				// notifications.
				if (sentDateStr != value)
				{
					sentDateStr = value;
					OnPropertyChanged("SentDateStr");
					OnPropertyChanged("PropertiesNameSentDateStr");
				}
			}
		}

		/// <summary>
		/// Gets or sets the Cc.
		/// </summary>
		public string[] Cc
		{
			get { return cc; }
			set
			{
				// For arrays, != compares references, so a new array with the same addresses still
				// raises both notifications.
				if (cc != value)
				{
					cc = value;
					OnPropertyChanged("Cc");
					OnPropertyChanged("PropertiesNameCc");
				}
			}
		}

		/// <summary>
		/// Gets or sets the MessageText.
		/// </summary>
		public string MessageText
		{
			get { return messageText; }
			set
			{
				if (messageText != value)
				{
					messageText = value;
					OnPropertyChanged("MessageText");
				}
			}
		}

		/// <summary>
		/// Gets or sets the StructuredText.
		/// </summary>
		public string StructuredText
		{
			get { return structuredText; }
			set
			{
				if (structuredText != value)
				{
					structuredText = value;
					OnPropertyChanged("StructuredText");
				}
			}
		}

		/// <summary>
		/// Gets or sets the To.
		/// </summary>
		public string[] To
		{
			get { return to; }
			set
			{
				if (to != value)
				{
					to = value;
					OnPropertyChanged("To");
					OnPropertyChanged("PropertiesNameTo");
				}
			}
		}

		/// <summary>
		/// Gets or sets the From.
		/// </summary>
		public string From
		{
			get { return from; }
			set
			{
				if (from != value)
				{
					// From feeds both the tooltip and the label, so all three notifications follow
					// the change.
					from = value;
					OnPropertyChanged("From");
					OnPropertyChanged("ToolTipFrom");
					OnPropertyChanged("PropertiesNameFrom");
				}
			}
		}

		/// <summary>
		/// Gets or sets the ReplyTo.
		/// </summary>
		public string ReplyTo
		{
			get { return replyTo; }
			set
			{
				if (replyTo != value)
				{
					replyTo = value;
					OnPropertyChanged("ReplyTo");
					OnPropertyChanged("ToolTipReplyTo");
					OnPropertyChanged("PropertiesNameReplyTo");
				}
			}
		}

		/// <summary>
		/// Gets or sets the Subject.
		/// </summary>
		public string Subject
		{
			get { return subject; }
			set
			{
				if (subject != value)
				{
					subject = value;
					OnPropertyChanged("Subject");
					OnPropertyChanged("PropertiesNameSubject");
				}
			}
		}

		/// <summary>
		/// Gets or sets the Attachments list.
		/// </summary>
		public ObservableCollection<IAttachmentGraphic> Attachments
		{
			get { return attachments; }
			set
			{
				if (attachments != value)
				{
					attachments = value;
					OnPropertyChanged("Attachments");
				}
			}
		}

		/// <summary>
		/// Gets or sets the temporary folder for attachments.
		/// </summary>
		public string AttachmentsTempFolder
		{
			get { return attachmentsTempFolder; }
			set {
				// Unlike the other setters, this one raises PropertyChanged even when the value is
				// unchanged.
				attachmentsTempFolder = value;
				OnPropertyChanged("AttachmentsTempFolder");
			}
		}

		/// <summary>
		/// Refreshes all bound values from the current interaction; it needs Interaction and its
		/// EntrepriseEmailInteractionCurrent to be set, and otherwise it only logs and returns.
		/// </summary>
		public void Load()
		{
			if (Interaction == null)
			{
				log.Debug("InboundEmailViewModel.Load... Interaction is NULL!");
				return;
			}

			if (Interaction.EntrepriseEmailInteractionCurrent == null)
			{
				log.Debug("InboundEmailViewModel.Load... Interaction.EntrepriseEmailInteractionCurrent is NULL!");
				return;
			}

			// From, To and Subject are copied even when only partial content has been loaded.
			From    = Interaction.EntrepriseEmailInteractionCurrent.From;
			To      = Interaction.EntrepriseEmailInteractionCurrent.To;
			Subject = Interaction.EntrepriseEmailInteractionCurrent.Subject;

			// The remaining fields are filled only once the full content is loaded. In the other
			// case only SentDateStr is cleared, and ReplyTo, Cc and the body texts keep the values
			// from any earlier Load.
			if (Interaction.IsFullContentLoaded == StateContentLoading.FullContentLoaded)
			{
				ReplyTo  = Interaction.EntrepriseEmailInteractionCurrent.ReplyTo;
				string sentDateStr = "";
				DateTime sentDate = Interaction.EntrepriseEmailInteractionCurrent.StartDate;
				TimeZone tz = System.TimeZone.CurrentTimeZone;
				// Converts StartDate to the machine's local time and formats it with the current
				// culture's "g" pattern, which is a short date followed by a short time without
				// seconds.
				sentDateStr = tz.ToLocalTime(sentDate).ToString("g");
				SentDateStr = sentDateStr;
				Cc       = Interaction.EntrepriseEmailInteractionCurrent.Cc;
				MessageText    = Interaction.EntrepriseEmailInteractionCurrent.MessageText;
				StructuredText = Interaction.EntrepriseEmailInteractionCurrent.StructuredText;
			}
			else
			{
				SentDateStr = "";
			}

			// Clearing first means that calling Load again replaces the list instead of adding
			// duplicates.
			Attachments.Clear();
			if (Interaction.EntrepriseEmailAttachments != null && Interaction.EntrepriseEmailAttachments.Count > 0)
			{
				// Document ids of images embedded in the message body; attachments with these ids
				// are skipped, so inline images do not show up as separate attachments.
				HashSet<string> skipHash = container.Resolve<IAttachmentsInfoHelper>().GetEmbeddedImagesDocumentId(Interaction);
				foreach (IAttachment email_att in Interaction.EntrepriseEmailAttachments)
				{
					if (email_att != null && !skipHash.Contains(email_att.Id)
					   )
					{
						// A graphic is resolved from the container for each attachment that passes
						// the filter and is then filled from the attachment's id, name and size.
						IAttachmentGraphic att        = container.Resolve<IAttachmentGraphic>();
						att.DocumentId         = email_att.Id;
						// UserDB is the data source type given to every entry added here.
						att.DataSourceType     = DataSourceType.UserDB; // <- it is attachment
						att.DocumentName       = email_att.Name;
						// Size is stored as its default ToString text, for example 2048 becomes
						// "2048", with no unit formatting applied.
						att.DocumentSize       = email_att.Size.ToString();

						Attachments.Add(att);
					}
				}
			}
			log.Debug("                   ... Attachments.Count = " + Attachments.Count);

#region LOCAL-LOG
		// The debug dump is built only when debug logging is enabled, which avoids the string work
		// otherwise. The parts are appended without separators, so they come out as a single log
		// line.
		if (log.IsDebugEnabled)
		{
			System.Text.StringBuilder strDebugBuilder = new System.Text.StringBuilder();
			strDebugBuilder.Append("[.Email.] InboundEmailViewModel:");

			strDebugBuilder.Append("[.Email.] InboundEmailViewModel :   ESdkId = " + Interaction.EntrepriseEmailInteractionCurrent.Id);

			strDebugBuilder.Append("[.Email.] InboundEmailViewModel :   CaseId = " + Interaction.CaseId);
			strDebugBuilder.Append("[.Email.] InboundEmailViewModel : BundleId = " + Interaction.BundleId);

			strDebugBuilder.Append("[.Email.] InboundEmailViewModel :   AttData.IWCaseUid = " + Interaction.GetAttachedData("IW_CaseUid"));
			strDebugBuilder.Append("[.Email.] InboundEmailViewModel : AttData.IWBundleUid = " + Interaction.GetAttachedData("IW_BundleUid"));

			strDebugBuilder.Append("[.Email.] InboundEmailViewModel :               Cc = " + Cc);
			// Only an extract of the message body is logged, through EmailUtils.ExtractOfText, not
			// the whole text.
			strDebugBuilder.Append("[.Email.] InboundEmailViewModel :      MessageText = " + EmailUtils.ExtractOfText(MessageText));
			strDebugBuilder.Append("[.Email.] InboundEmailViewModel :   StructuredText = " + StructuredText);

			log.Debug(strDebugBuilder.ToString());
		}
#endregion
		}
		/// <summary>
		/// Detaches the event handler but leaves Interaction set, so the bound values stay in place
		/// while no further events are received.
		/// </summary>
		public void Unload()
		{
			if (Interaction != null)
			{
				// Unsubscribe from events.
				Interaction.InteractionEvent -= interactionEmail_InteractionEvent;
			}
		}

		/// <summary>
		/// The translation lookup takes a key, a property name, a fallback template and a type. The
		/// subject passes through SubjectConverter before it is inserted into the template.
		/// </summary>
		public string PropertiesNameSubject
		{
			get { return string.Format((string)LanguageDictionary.Current.Translate
				("Windows.EmailView.Subject", "Name", "Subject: {0}", typeof(string)),
				new SubjectConverter().Convert(Subject, null, null, null)); }
		}

		/// <summary>
		/// ToolTip and Name variants use separate translation entries with the same fallback, so
		/// they can be localized differently.
		/// </summary>
		public string ToolTipFrom
		{
			get { return string.Format((string)LanguageDictionary.Current.Translate
				("Windows.EmailView.From", "ToolTip", "From: {0}", typeof(string)),
					From); }
		}

		public string PropertiesNameFrom
		{
			get { return string.Format((string)LanguageDictionary.Current.Translate
				("Windows.EmailView.From", "Name", "From: {0}", typeof(string)),
					From); }
		}

		/// <summary>
		/// Reads SentDateStr, which Load sets to an empty string when the full content is not
		/// loaded, so only the label prefix is shown then.
		/// </summary>
		public string PropertiesNameSentDateStr
		{
			get { return string.Format((string)LanguageDictionary.Current.Translate
				("Windows.EmailView.Date", "Name", "Date: {0}", typeof(string)),
					SentDateStr); }
		}

		public string ToolTipReplyTo
		{
			get { return string.Format((string)LanguageDictionary.Current.Translate
				("Windows.EmailView.ReplyTo", "ToolTip", "Reply to: {0}", typeof(string)),
					ReplyTo); }
		}

		public string PropertiesNameReplyTo
		{
			get { return string.Format((string)LanguageDictionary.Current.Translate
				("Windows.EmailView.ReplyTo", "Name", "Reply to: {0}", typeof(string)),
					ReplyTo); }
		}

		public string PropertiesNameTo
		{
			// StringListConverter is given ", " as its parameter, so the To recipients are passed
			// to it for display as a single comma-separated string.
			get { return string.Format((string)LanguageDictionary.Current.Translate
				("Windows.EmailView.To", "Name", "To: {0}", typeof(string)),
					new StringListConverter().Convert(To, null, ", ", null)); }
		}
		/// <summary>
		/// Same joining as PropertiesNameTo, applied to the Cc array.
		/// </summary>
		public string PropertiesNameCc
		{
			get { return string.Format((string)LanguageDictionary.Current.Translate
				("Windows.EmailView.Cc", "Name", "Cc: {0}", typeof(string)),
					new StringListConverter().Convert(Cc, null, ", ", null)); }
		}

		/// <summary>
		/// Shows "?" when no interaction is set; otherwise it reads Interaction.Media.Name.
		/// </summary>
		public string PropertiesNameInteractionType
		{
			get { return string.Format((string)LanguageDictionary.Current.Translate
				("Windows.BundleViewParty.InteractionType", "Name", "Interaction: {0}", typeof(string)),
					Interaction == null ? "?" : Interaction.Media.Name); }
		}

		/// <summary>Implements IViewModel interface PropertyChanged.</summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>Helper function to raise PropertyChanged events.</summary>
		private void OnPropertyChanged(string propertyName)
		{
			// Raises the event only when at least one handler is attached.
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Only logs the interaction's current state. It reads the inboundEmail field rather than
		/// sender, which works because the setter keeps the subscription on the object in that
		/// field.
		/// </summary>
		private void interactionEmail_InteractionEvent(object sender, InteractionEventArgs e)
		{
			if (inboundEmail.EntrepriseInteractionCurrent != null)
			{
				log.Debug("interactionEmail_InteractionEvent: State = " + inboundEmail.EntrepriseInteractionCurrent.State);
			}
		}
	}
}
