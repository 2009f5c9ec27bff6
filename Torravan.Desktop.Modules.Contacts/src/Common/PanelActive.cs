/*
 * Named string constants for panel states, each value equal to its field name.
 */
using System;

namespace Torravan.Desktop.Modules.Contacts.Common
{
    public class PanelActive
    {
        public const String WindMainInit = "WindMainInit";
        public const String PanelRightHidden = "PanelRightHidden";
        public const String PanelRightVisible = "PanelRightVisible";
    }
}
