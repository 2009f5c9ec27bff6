/*
 * Declares the contract of the contact information view: it shows a given contact, clears itself,
 * exposes save and assign button visibility, and checks for unsaved edits.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows;
using System.Windows;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Event;
using System.ComponentModel;
using Torravan.Desktop.Modules.Contacts.IWContact;



namespace Torravan.Desktop.Modules.Contacts.ContactInformation
{
    public interface IContactInformationView : IView, ISubRoom, IMin, INotifyPropertyChanged
    {
        IContactInformationViewModel Model { get; set;}

        Visibility CanUseSaveContact                         { get; set; }
        Visibility CanUseAssignContact { get; set; }

        void ViewIIWContact(IIWContact iIWContact);
        void ClearInformationView();
        void ActionEventHandler(object strSearch);

        bool IsPossibleToSave { get; }


        /// <summary>
        /// Returns a ContactSavedStatus telling whether the shown contact was unmodified, saved,
        /// left unsaved or failed to save; subInformation defaults to null.
        /// </summary>
        ContactSavedStatus TestIfContactNoSaving(bool refreshViewAfterSaving, object subInformation = null);

        bool IsAlreadyAskSaving   { get; }
    }
}
