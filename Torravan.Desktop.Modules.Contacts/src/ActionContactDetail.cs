/*
 * Abstract holder of three string constants, each equal to its own name. As public consts, their
 * values are copied into callers at compile time, so changing one means rebuilding those callers.
 */
using System.Windows;

namespace Torravan.Desktop.Modules.Contacts
{
    public abstract class ActionContactDetail
    {
        protected ActionContactDetail() { }
        public const string ClearContactDetailView = "ClearContactDetailView";
        public const string LoadContactDetailView = "LoadContactDetailView";
        public const string UpdateContactDetailView = "UpdateContactDetailView";
    }
}
