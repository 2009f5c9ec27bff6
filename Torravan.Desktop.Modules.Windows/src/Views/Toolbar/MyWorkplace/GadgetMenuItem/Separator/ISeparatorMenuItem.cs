/*
 * Lets a caller assign a separator menu item its integer sort index.
 */
using System;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.Separator
{
    public interface ISeparatorMenuItem
    {
        void SetSortIndex(Int32 iSortIndex);
    }
}
