/*
 * Describes a lookup-or-create result carrying matched contacts, a caller context, error details
 * and a completion flag, with change notification for observers.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Torravan.Desktop.Modules.Contacts.IWContact;

namespace Torravan.Desktop.Modules.Contacts
{
    /// <summary>
    /// Response when call LookupOrCreate
    /// </summary>
    public interface IContactHandlingLookupOrCreateResponse : INotifyPropertyChanged
    {
        IList<IIWContact> Contact { get; }
        object Context { get; set; }
        bool IsError { get; set; }
        string ErrorMessage { get; set; }
        bool IsFinished { get; set; }
    }
}
