using System.ComponentModel;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Platform.Contacts.Protocols.ContactServer;


namespace Torravan.Desktop.Modules.Contacts.IWInteraction
{
    /// <summary>
    /// Full content of an interaction: its attributes, content, attachments and owning contact.
    /// </summary>
    public interface IIWInteractionContent : INotifyPropertyChanged
    {
        AttachmentList Attachments { get; set; }

        DataSourceType DataSourceType { get; set; }

        /// <summary>
        /// Contient des informations spécifiques à l'entité.
        /// </summary>
        BaseEntityAttributes  EntityAttributes { get; set; }

        /// <summary>
        /// Attributes common to all interactions.
        /// </summary>
        InteractionAttributes InteractionAttributes { get; set; }

        /// <summary>
        /// Contient le contenu de la mail -> texte, HTML ou RTF ...
        /// </summary>
        InteractionContent    InteractionContent { get; set; }

        /// <summary>
        /// Identifiant le contact à qui apppartient ce contenu InteractionContenu
        /// </summary>
        IIWContact IWContact { get; set; }

        /// <summary>
        /// Raw content message without any treatments.
        /// </summary>
        object RawContent { get; set; }
    }
}
