/*
 * Abstract holder of a Clear and a Load string constant, each equal to its name, which cannot be
 * instantiated directly.
 */
using System.Windows;
namespace Torravan.Desktop.Modules.Contacts
{
    public abstract class ActionContactNotePad
    {
        protected ActionContactNotePad() { }

        public const string ClearNotePadView = "ClearNotePadView";
        public const string LoadNotePadView = "LoadNotePadView";
    }
}
