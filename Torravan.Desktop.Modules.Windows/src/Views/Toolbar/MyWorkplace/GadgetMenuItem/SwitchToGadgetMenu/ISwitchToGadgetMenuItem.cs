/*
 * Exposes one call through which this menu item receives its integer sort index.
 */
using System;
namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.SwitchToGadgetMenu
{
    public interface ISwitchToGadgetMenuItem
    {
        void SetSortIndex(Int32 iSortIndex);
    }
}
