/*
 * Abstract holder of one string constant, Add, whose value matches its name.
 */
using System.Windows;

namespace Torravan.Desktop.Modules.Contacts
{
    public abstract class ActionCommandContactInformation
    {
        protected ActionCommandContactInformation() { }
        public const string Add = "Add";
    }
}
