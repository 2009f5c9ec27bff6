/*
 * Gives this menu item one operation, which receives the integer sort index a caller assigns.
 */
using System;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.RefinePlaceChannelInformationMenuItem
{
    public interface IRefinePlaceChannelInformationMenuItem
    {
        void SetSortIndex(Int32 iSortIndex);
    }
}
