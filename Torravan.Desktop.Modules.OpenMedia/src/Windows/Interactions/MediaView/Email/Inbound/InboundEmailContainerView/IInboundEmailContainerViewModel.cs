/*
 * Declares the inbound email container model, which holds one inbound email interaction and is
 * bracketed by Load and Unload.
 */
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.Inbound.InboundEmailContainerView
{
    public interface IInboundEmailContainerViewModel : INotifyPropertyChanged
    {
        IInteractionInboundEmail Interaction { get; set; }

        void Load();

        void Unload();
    }
}
