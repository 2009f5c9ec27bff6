/*
 * Abstract holder of two string constants, ViewSelectionActived and ViewSelectionDeactived, each
 * equal to its own name.
 */
using System.Windows;

namespace Torravan.Desktop.Modules.Contacts
{
    public abstract class EventTab
    {
        protected EventTab() { }
        public const string ViewSelectionActived = "ViewSelectionActived";
        public const string ViewSelectionDeactived = "ViewSelectionDeactived";
    }
}
