/*
 * Groups the constant task key strings for the contacts area, one for each capability such as
 * merging, deleting, history views, workbin pulls and archive access. These are const fields, so
 * the compiler copies each value into every assembly that references it. Changing a value
 * therefore means rebuilding those assemblies too.
 */
namespace Torravan.Desktop.Modules.Core
{
    public static class IWContactsTasks
    {
        /// <summary>
        /// This is the key for general contacts use; its constant name does not follow the
        /// ContactsCan...Task pattern of the others.
        /// </summary>
        public const string ContactsTasks = "InteractionWorkspace.Contacts.canUse";
        public const string ContactsCanMergeContactTask = "InteractionWorkspace.Contacts.canMergeContact";
        public const string ContactsCanUndoMergeContactTask = "InteractionWorkspace.Contacts.canUndoMergeContact";
        public const string ContactsCanMergeInteractionToContactTask = "InteractionWorkspace.Contacts.canMergeInteractionToContact";
        public const string ContactsCanMarkDoneVoiceInteractionTask = "InteractionWorkspace.Contacts.canMarkDoneVoiceInteraction";
        public const string ContactsCanDeleteContactTask = "InteractionWorkspace.Contacts.canDeleteContact";
        public const string ContactsCanCreateContactTask = "InteractionWorkspace.Contacts.canCreateContact";
        public const string ContactsCanUseContactHistoryTask = "InteractionWorkspace.Contacts.canUseContactHistory";
        public const string ContactsCanUseContactInformationTask = "InteractionWorkspace.Contacts.canUseContactInformation";
        public const string ContactsCanUseContactMyHistoryTask = "InteractionWorkspace.Contacts.canUseContactMyHistory";
        public const string ContactsCanUseContactDirectoryTask = "InteractionWorkspace.Contacts.canUseContactDirectory";
        public const string ContactsCanUseContactHistoryDetailTask = "InteractionWorkspace.Contacts.canUseContactHistoryDetail";
        public const string ContactsCanUseContactHistoryNotePadTask = "InteractionWorkspace.Contacts.canUseContactHistoryNotePad";
        public const string ContactsCanUseInteractionNotepadTask = "InteractionWorkspace.Contacts.canUseInteractionNotepad";
        public const string ContactsCanUseContactHistoryCaseDataTask = "InteractionWorkspace.Contacts.canUseContactHistoryCaseData";
        public const string ContactsCanUseSaveContactTask = "InteractionWorkspace.Contacts.canUseSaveContact";
        public const string ContactsCanUseAssignContactTask = "InteractionWorkspace.Contacts.canUseAssignContact";

        public const string ContactsCanPullFromQueueTask = "InteractionWorkspace.Contacts.canPullFromQueue";
        /// <summary>
        /// From here through the archive keys, the constant names leave out the Task suffix, while
        /// the values keep the same prefix.
        /// </summary>
        public const string ContactsCanPullFromSharedWorkbins = "InteractionWorkspace.Contacts.canPullFromSharedWorkbins";
        public const string ContactsCanPullFromOtherPersonalWorkbins = "InteractionWorkspace.Contacts.canPullFromOtherPersonalWorkbins";
        public const string ContactsCanAccessArchive = "InteractionWorkspace.Contacts.canAccessArchive";
        public const string ContactsCanSearchArchive = "InteractionWorkspace.Contacts.canSearchArchive";
        /// <summary>
        /// The value uses the singular Contact segment and a capitalised CanSearch, so code that
        /// matches keys by exact string must use it as written.
        /// </summary>
        public const string InteractionSearch = "InteractionWorkspace.Contact.CanSearchAllInteractions";
    }
}
