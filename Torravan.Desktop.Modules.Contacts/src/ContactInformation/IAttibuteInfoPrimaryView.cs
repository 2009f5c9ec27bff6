/*
 * Declares a bindable item pairing a description with a flag marking it primary.
 */
using Torravan.Desktop.Infrastructure;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Contacts.ContactInformation
{
    public interface IAttibuteInfoPrimaryView : INotifyPropertyChanged
    {
        bool IsPrimary { get; set; }
        string Description { get; set; }
    }
}
