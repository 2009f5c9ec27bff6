/*
 * Declares the view model behind contact information: it holds the current contact and context,
 * loads, saves and creates contacts, manages contact attributes, and registers or unregisters
 * interactions. Initialize and Release, like InitContactAttibutes and ReleaseContactAttibutes, are
 * declared as setup and teardown pairs.
 */
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Contacts.Attributes;

using Torravan.Desktop.Modules.Windows.Views.Error.Last;
using System.Windows.Controls;

namespace Torravan.Desktop.Modules.Contacts.ContactInformation
{
    public interface IContactInformationViewModel : ISubRoom
    {
        #region IContactHistoryViewModel Members

        object Context { get; set; }
        string Header { get; }
        IIWContact   iwContact { get; set; }

        IInteraction GetInteraction();
        bool         isBackupPeriod { get; set; }

        bool LockLoadInformation { get; set; }
        bool isSearchingAssignContact { get; set; }

        IContactAttributes GetContactAttributes();
        void               InitContactAttibutes();
        void               ReleaseContactAttibutes();

        /// <summary>
        /// Overload taking a contact and a task id, distinct from the parameterless
        /// GetContactAttributes that returns the attributes object.
        /// </summary>
        void GetContactAttributes(IIWContact iwContact, string IdTask);
        /// <summary>
        /// Takes the contact as it was before editing and as it is after, and returns a bool
        /// result.
        /// </summary>
        bool SaveContact(IIWContact oldIwContact, IIWContact newIwContact, bool refreshViewAfterSaving);
        bool CreateNewContact(IIWContact iWContact);

        bool IsConnectionUcsOK();

        ILastAlertErrorViewModel LastAlertErrorViewModel { get; set; }
        void RefreshContactInformationView();

        bool ViewSelectionActived { get; set; }
        Orientation PanelOrientation { get; set; }

        bool RaiseContactToInteraction(IIWContact wcontact);
        void RegisterInteraction(object context);
        void UnregisterInteraction(object context);

        void Initialize();
        void Release();

        IIWContact DisplayedContactOfInteraction { get; set; }

        string AlertSection { get; set; }

        bool IsModeCreateContact { get; set; }

        #endregion
    }
}
