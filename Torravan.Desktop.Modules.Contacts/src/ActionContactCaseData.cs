/*
 * Abstract holder of a Clear and a Load string constant, each equal to its name, which cannot be
 * instantiated directly.
 */
using System.Windows;

namespace Torravan.Desktop.Modules.Contacts
{
    public abstract class ActionContactCaseData
    {
        protected ActionContactCaseData() { }

        public const string ClearCaseDataView = "ClearCaseDataView";
        public const string LoadCaseDataView = "LoadCaseDataView";
    }
}
