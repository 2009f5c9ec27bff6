/*
 * Declares the contact merge window contract: a bound model, a method that loads its event room,
 * and a MergeActionIsOK flag.
 */
using System.ComponentModel;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows.Event;

using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows;

namespace Torravan.Desktop.Modules.Contacts.ContactMerge
{
    public interface IContactMergeWindow : IView, ISubRoom, INotifyPropertyChanged
    {
        IContactMergeWindowModel Model { get; set; }

        void LoadEventRoom();
        bool MergeActionIsOK { get; set; }
    }
}
