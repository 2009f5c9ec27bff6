/*
 * Creates TabItemEx containers for its items, so each tab it generates is of that type rather than
 * a plain TabItem.
 */
using System.Windows;
using System.Windows.Controls;

namespace Torravan.Desktop.WPFCommon.Controls
{
    public class TabControlEx : TabControl
    {
        public TabControlEx()
        {
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TabItemEx();
        }
    }
}
