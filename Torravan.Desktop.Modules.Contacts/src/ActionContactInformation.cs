/*
 * Abstract holder of nine string constants, each equal to its own name. Blank lines split them
 * into information-view clearing and loading, contact creation, assign-search enabling, and
 * rollback.
 */
using System.Windows;

namespace Torravan.Desktop.Modules.Contacts
{
    public abstract class ActionContactInformation
    {
        protected ActionContactInformation() { }
        public const string ClearInformationView = "ClearInformationView";
        /// <summary>
        /// This value is distinct from ClearInformationView, so a check against the shorter value
        /// will not catch this one.
        /// </summary>
        public const string ClearInformationViewBecauseDeleteContact = "ClearInformationViewBecauseDeleteContact";
        public const string LoadInformationView = "LoadInformationView";
        public const string ShiftingLoadInformationView = "ShiftingLoadInformationView";

        public const string CreateNewContact = "CreateNewContact";
        public const string ShiftingCreateNewContact = "ShiftingCreateNewContact";

        public const string ShowAssignContactSearch = "ShowAssignContactSearch";
        public const string EnableAssignContactSearchButton = "EnableAssignContactSearchButton";
        public const string EnableAssignContactButton = "EnableAssignContactButton";
        
        public const string RollbackToOriginalContact = "RollbackToOriginalContact";
    }
}
