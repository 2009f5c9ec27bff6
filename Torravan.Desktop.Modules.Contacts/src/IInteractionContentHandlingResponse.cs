/*
 * Bindable result carrying one IIWInteractionContent and an untyped Context, with the same
 * isError, ErrorMessage and isFinished members as IDocumentRequestResponse.
 */
using System.ComponentModel;
using Torravan.Desktop.Modules.Contacts.IWInteraction;

namespace Torravan.Desktop.Modules.Contacts
{
    public interface IInteractionContentHandlingResponse : INotifyPropertyChanged
    {
        IIWInteractionContent interactionContent { get; set; }
        object Context { get; set; }
        bool isError { get; set; }
        string ErrorMessage { get; set; }
        bool isFinished { get; set; }
    }
}
