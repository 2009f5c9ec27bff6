/*
 * Abstract holder of three string constants, EnableButton, DisableButton and CloseMergeDialog,
 * each equal to its own name.
 */
using System.Windows;
namespace Torravan.Desktop.Modules.Contacts
{
    public abstract class ActionContactMerge
    {
        protected ActionContactMerge() { }

        public const string EnableButton = "EnableButton";
        public const string DisableButton = "DisableButton";
        public const string CloseMergeDialog = "CloseMergeDialog";
    }
}
