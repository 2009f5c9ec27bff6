/*
 * View model contract with a read-only Header, a Load and Unload pair, and error reporting.
 */
using System;

namespace Torravan.Desktop.Modules.Contacts.ContactDetail
{
    public interface IContactDetailViewModel
    {
        string Header { get;}

        void Load();
        void Unload();

        //Error Message
        bool ShowErrorMessage { get; set; }
        /// <summary>
        /// ErrorMessage has no setter here, so through this interface its text changes only via
        /// SetErrorMessage; ShowErrorMessage is set separately.
        /// </summary>
        void SetErrorMessage(String uid, String target, Object[] parameters);
        String ErrorMessage { get; }
    }
}
