/*
 * A TabItem that can take a header element still held as the header of another TabItemEx.
 */
using System.Windows.Controls;
using System.Windows;

namespace Torravan.Desktop.WPFCommon.Controls
{
	public class TabItemEx: TabItem
	{
		/// <summary>
		/// An element has at most one logical parent, so the header of its previous TabItemEx owner
		/// is cleared before this tab takes it.
		/// </summary>
		protected override void OnHeaderChanged(object oldHeader, object newHeader)
		{
			if (newHeader != null)
			{
				DependencyObject newHeaderControl = newHeader as DependencyObject;
				if (newHeaderControl != null)
				{
					DependencyObject parent = LogicalTreeHelper.GetParent(newHeaderControl);
					if (parent != null)
					{
						TabItemEx tab = parent as TabItemEx;
						if (tab != null)
						{
							tab.Header = null;
						}
					}
				}
			}
			base.OnHeaderChanged(oldHeader, newHeader);
		}

	}
}
