/*
 * Abstract holder of eight string constants, each equal to its own name. Blank lines split them
 * into history-view, interaction-information, merging and UCS, and search-mode groups.
 */
using System.Windows;

namespace Torravan.Desktop.Modules.Contacts
{
    public abstract class ActionContactHistory
    {
        protected ActionContactHistory() { }

        public const string ClearHistoryView = "ClearHistoryView";
        public const string LoadHistoryView = "LoadHistoryView";

        public const string ClearInteractionInformation = "ClearInteractionInformation";
        public const string LoadInteractionInformation = "LoadInteractionInformation";

        /// <summary>
        /// MergingThis and ProcessMergingThis are separate values, so code comparing against one
        /// will not match the other.
        /// </summary>
        public const string MergingThis = "MergingThis";
        public const string ProcessMergingThis = "ProcessMergingThis";
        public const string CreateUCSInteraction = "CreateUCSInteraction";

        public const string SetAssignSearchMode = "SetAssignSearchMode";
    }
}
