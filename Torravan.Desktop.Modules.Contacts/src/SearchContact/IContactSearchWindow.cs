/*
 * Declares the contact search window as a view bound to its model.
 */
using Torravan.Desktop.Infrastructure;

using System.ComponentModel;

namespace Torravan.Desktop.Modules.Contacts.SearchContact
{
    public interface IContactSearchWindow : IView, INotifyPropertyChanged
    {
        IContactSearchWindowModel Model { get; set; }
    }
}
