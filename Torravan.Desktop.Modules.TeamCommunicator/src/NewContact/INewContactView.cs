/*
 * Declares the new-contact view, which exposes its view model and raises property-change
 * notifications.
 */
using Torravan.Desktop.Infrastructure;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.TeamCommunicator.NewContact
{
    public interface INewContactView : IView, INotifyPropertyChanged
    {
        INewContactViewModel Model { get; set; }
    }
}
