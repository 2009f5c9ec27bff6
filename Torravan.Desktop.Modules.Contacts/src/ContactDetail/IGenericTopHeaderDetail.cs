/*
 * Bindable header block with four strings, an untyped AddDetail, a read-only IsEmpty flag and a
 * ClearAll reset declared beside the setters.
 */
using System.ComponentModel;
using Torravan.Platform.Commons.Protocols;


namespace Torravan.Desktop.Modules.Contacts.ContactDetail
{
    public interface IGenericTopHeaderDetail : INotifyPropertyChanged
    {
        string Title { get;set;}
        string Date { get;set;}
        string Summary { get; set;}
        object AddDetail { get; set;}
        bool IsEmpty { get; }
        string IxnServerInteractionState { get; set; }

        void ClearAll();
    }
}
