/*
 * Holds string keys for the notepad module: one internal marker and five public attribute keys for
 * transfer details.
 */
namespace Torravan.Desktop.Modules.Contacts.ContactNotepad
{
    /// <summary>
    /// Definitions of the notepad module
    /// </summary>
	public static class Notepad
	{
        internal const string NotePadTreated = "NotePadTreated";

        /// <summary>
        /// Each AIL_ constant's value is its own name without the AIL_ prefix.
        /// </summary>
        public const string AIL_GCS_TransferringAgentName = "GCS_TransferringAgentName";
        public const string AIL_GCS_TransferringNotepad = "GCS_TransferringNotepad";
        public const string AIL_GCS_TransferringDate = "GCS_TransferringDate";
        public const string AIL_GCS_TransferringReason = "GCS_TransferringReason";
        public const string AIL_GCS_TransferringEmployeeId = "GCS_TransferringEmployeeId";

	}
}
