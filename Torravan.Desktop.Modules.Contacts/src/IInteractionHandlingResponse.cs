/*
 * Bindable result for one IIWInteraction with the shared status trio. It records two RequestType
 * values, ucsRequestTypeSource and ucsRequestType, plus an untyped DataSource.
 */
using System.ComponentModel;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Contacts.Requests;

namespace Torravan.Desktop.Modules.Contacts
{
    public interface IInteractionHandlingResponse : INotifyPropertyChanged
    {
        IIWInteraction interaction { get; set; }
        object Context { get; set; }
        bool isError { get; set; }
        string ErrorMessage { get; set; }
        bool isFinished { get; set; }

        RequestType ucsRequestTypeSource { get; set; }
        object DataSource { get; set; }
        RequestType ucsRequestType { get; set; }
    }
}
