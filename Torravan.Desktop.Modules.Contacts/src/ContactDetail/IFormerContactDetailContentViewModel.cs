/*
 * View model contract behind IFormerContactDetailContentView. It builds a FlowDocument from
 * interaction content and a contact, and exposes header graphics, attachments and the body as HTML
 * or plain text.
 */
using System.Collections.ObjectModel;
using System.Windows.Documents;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView;

namespace Torravan.Desktop.Modules.Contacts.ContactDetail
{
    public interface IFormerContactDetailContentViewModel
    {
        string Header { get;}
        /// <summary>
        /// ModeHtml can be set, while TextHtml, PlainText and DetailDocument have no setters, so
        /// callers of this interface only read them.
        /// </summary>
        bool ModeHtml { get; set;}
        string TextHtml { get;}
        string PlainText { get; }
        IGenericTopHeaderDetail GenericTopHeaderDetailGraphic { get; set;}
        IEmailHeaderGraphic HeaderEmailGraphic { get; set; }
        ObservableCollection<IAttachmentGraphic> CollectionAttachmentGraphic { get; set; }
        FlowDocument DetailDocument { get;}
        string TempFolderAttachment { get; set;}
        /// <summary>
        /// Takes the contact as well as the content, one argument more than the view-level
        /// CreateDetailDocument.
        /// </summary>
        void CreateDetailDocument(IIWInteractionContent interactionContent, IWContact.IIWContact iwContact);
        void Load();
        void Unload();
    }
}
