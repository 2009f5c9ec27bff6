/*
 * Abstract holder of two string constants, each equal to its own name, that cannot be instantiated
 * directly.
 */
using System.Windows;

namespace Torravan.Desktop.Modules.Contacts
{
    public abstract class ActionContactCalendar
    {
        protected ActionContactCalendar() { }
        public const string PutConditionDate = "PutConditionDate";
        public const string CloseContactCalendar = "CloseContactCalendar";
    }
}
