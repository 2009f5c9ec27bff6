/*
 * Declares the open media contact detail content view. It joins the shared contact detail content
 * view contract with IView, minimum-size support and change notification, and adds a Model
 * property typed to the open media view model.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Contacts.ContactDetail;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email;
using Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.InteractionChatView;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;
using Torravan.Platform.Commons.Protocols;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Contacts.ContactDetail
{
    public interface IOpenMediaContactDetailContentView : IContactDetailContentView, IView, IMin, INotifyPropertyChanged
    {
        IOpenMediaContactDetailContentViewModel Model { get; set; }
    }
}
