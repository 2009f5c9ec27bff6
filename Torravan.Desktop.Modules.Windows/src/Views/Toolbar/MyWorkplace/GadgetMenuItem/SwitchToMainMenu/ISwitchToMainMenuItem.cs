/*
 * Lets a caller hand this menu item an integer sort index, its only operation.
 */
using System;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.SwitchToMainMenu
{
    public interface ISwitchToMainMenuItem
    {
        void SetSortIndex(Int32 iSortIndex);
    }
}
