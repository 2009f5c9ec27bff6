/*
 * Declares the model that presents an interaction's detail in the contact view.
 * CreateDetailDocument takes an interaction's content and a contact, with an overload that also
 * takes a context object. DetailDocument, TextHtml and PlainText expose content as a WPF
 * FlowDocument, HTML or plain text, beside the settable ModeHtml flag, and Load and Unload bracket
 * the model's use. ReportDetail groups XML nodes, format strings, a start date, an id and WPF
 * paragraphs into one value.
 */
using System;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Contacts.ContactDetail;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email;
using System.Windows.Documents;
using Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView;
using System.Collections.ObjectModel;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.InteractionChatView;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat;
using System.Xml;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Contacts.ContactDetail
{
    public interface IOpenMediaContactDetailContentViewModel
    {
        string Header { get; }

        bool ModeHtml { get; set; }

        string TextHtml { get; }
        string PlainText { get; }

        IGenericTopHeaderDetail GenericTopHeaderDetailGraphic { get; set; }
        IEmailHeaderGraphic HeaderEmailGraphic { get; set; }

        ObservableCollection<IAttachmentGraphic> CollectionAttachmentGraphic { get; set; }

        // Here the contact Detail Document must be driven by a FlowDocument return a WPF Flow document
        FlowDocument DetailDocument { get; }

        void CreateDetailDocument(IIWInteractionContent interactionContent, IIWContact iwContact);

        void CreateDetailDocument(IIWInteractionContent interactionContent, IIWContact iwContact, object context);

        string TempFolderAttachment { get; set; }

        IIWInteractionContent InteractionContent { get; }

        void Load();
        void Unload();
    }

    /// <summary>
    /// This is a mutable struct, so assigning or passing it copies every field and edits to a copy
    /// do not reach the original. The XmlNode and Paragraph fields in both copies still refer to
    /// the same objects.
    /// </summary>
    public struct ReportDetail
    {
        public System.Xml.XmlNode xmlNode;
        public System.Xml.XmlNode nodeParticipants;
        public string NickNameFormat;
        public string promptMessageFormat;
        public string promptSystemFormat;
        public System.DateTime startDate;
        public string guidCurrent;
        public System.Windows.Documents.Paragraph paragraphHeaderChat;
        public System.Windows.Documents.Paragraph paragraphSummary;
    }
}
