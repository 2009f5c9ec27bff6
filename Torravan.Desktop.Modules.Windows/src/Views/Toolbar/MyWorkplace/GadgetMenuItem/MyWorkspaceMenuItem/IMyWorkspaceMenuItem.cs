/*
 * Lets a caller assign a menu item its sort index as an integer.
 */
using System;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.MyWorkspaceMenuItem
{
	public interface IMyWorkspaceMenuItem
	{
        void SetSortIndex(Int32 iSortIndex);
	}
}
