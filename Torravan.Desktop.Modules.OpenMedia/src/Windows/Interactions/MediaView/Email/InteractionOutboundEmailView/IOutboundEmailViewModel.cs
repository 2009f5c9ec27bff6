/*
 * Declares what an outbound email view model offers its view. That covers the interaction being
 * edited and the sender, recipient and subject fields. It also covers body text in plain and
 * structured form with a MIME type, the attachments and embedded images, and chain-of-command
 * objects for sending, saving and moving to drafts. Load and Unload are declared as a lifetime
 * pair. The Update methods come in overloads that differ by an attachments flag or an
 * embedded-image dictionary.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email;
using Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView;
using Torravan.Desktop.Modules.Windows.Views.Common.DragDropManager;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.InteractionOutboundEmailView {
	public interface IOutboundEmailViewModel {
      IInteractionOutboundEmail Interaction { get; set; }

      /// <summary>
      /// Marked obsolete. FromAddressesObject, just below, holds IFromAddress items instead of
      /// plain strings.
      /// </summary>
      [Obsolete]
      ICollection<string> FromAddresses { get; set; }
      ICollection<IFromAddress> FromAddressesObject { get; set; }

      string From { get; set; }
      string FromDisplayName { get; set; }
      string ReplyTo { get; set; }
      bool IsToEditable { get; set; }
      string To { get; set; }

      /// <summary>
      /// Cc and Bcc each carry three separate flags: whether the field is editable, whether it is
      /// shown, and whether its add button is shown. UpdateAddCcBccButtonShown is declared
      /// alongside them.
      /// </summary>
      bool IsCcEditable { get; set; }
      bool CcShown { get; set; }
      bool AddCcButtonShown { get; set; }
      string Cc { get; set; }

      bool IsBccEditable { get; set; }
      bool BccShown { get; set; }
      bool AddBccButtonShown { get; set; }
      string Bcc { get; set; }

      string Subject { get; set; }
      bool IsItPossibleToChangeEmailFormat { get; set; }
		string MessageText {get; set;}
      string StructuredText { get; set; }
      string StructuredTextMimeType { get; set; }
      /// <summary>
      /// A string-keyed dictionary of untyped values, so callers and implementers must agree on the
      /// keys and cast the values themselves.
      /// </summary>
      Dictionary<string, object> SignatureToInsert { get; set; }
		IAttributesDragDrop AttributDragDropHeaderArea { get; set; }
		/// <summary>
		/// Attachments is an ObservableCollection, which raises change notifications a bound view
		/// can follow. EmbeddedImageAttachments below is a plain string-to-string map.
		/// </summary>
		ObservableCollection<IAttachmentGraphic> Attachments {get;set;}
		IDictionary<string, string> EmbeddedImageAttachments { get; set; }
		IAttachmentViewModel AttachmentModel{ get; set; }
		string AttachmentsTempFolder { get; set; }
        string OriginalMessageText { get; set; }
        string OriginalStructuredText { get; set; }
        bool IncludeOriginalEmailInReply { get; set; }

        IChainOfCommand SendCommand { get; }
        IChainOfCommand InterimSendCommand { get; }
      IChainOfCommand SaveNewEmailCommand { get; }
      IChainOfCommand SaveCommand { get; }
      IChainOfCommand MoveToDraftWorkbinCommand { get; }    

		void Load();
		void Unload();

		void AddStandardResponseAttachment(string id, string fileName, string fileSize);

      /// <summary>
      /// One name stem has three variants. The first returns nothing. The other two return a
      /// string, and the second of those takes embedded images keyed by string.
      /// </summary>
      void UpdateEnterpriseEmailInteractionCurrentsAttachments();
      string UpdateEnterpriseEmailInteractionCurrentsAttachmentsReturnsExceptionMessage();
      string UpdateEnterpriseEmailInteractionCurrentsAttachmentsReturnsExceptionMessage(IDictionary<string, IAttachmentGraphic> embeddedImages);


		/// <summary>
		/// The handler takes and returns a bool. If several handlers subscribe to a Func event,
		/// invoking it yields only the last handler's return value.
		/// </summary>
		event Func<bool, bool> UpdateFromView;
		bool UpdateEnterpriseEmailInteractionCurrent();
      bool UpdateEnterpriseEmailInteractionCurrent(bool updateAttachments);

      /// <summary>
      /// Each setter takes a List of addresses, while To, Cc and Bcc are single strings.
      /// </summary>
      void SetToEmailAddresses(List<string> emailAddresses);
      void SetCcEmailAddresses(List<string> emailAddresses);
      void SetBccEmailAddresses(List<string> emailAddresses);
      void UpdateAddCcBccButtonShown();
   }
}
