/*
 * Picks a row background for a ListView by the row's position. It receives the ListViewItem
 * itself, finds its owning ListView and its index, and alternates between the string "White" and a
 * brush.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Torravan.Desktop.Modules.StandardResponse
{
    public sealed class BackgroundConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ListViewItem item = (ListViewItem)value;
            ListView listView = ItemsControl.ItemsControlFromItemContainer(item) as ListView;

            // An item with no owning ListView also gets "White".
            if (listView == null)
                return "White";

            VisualTreeHelper.GetParent(item);
            int index = listView.ItemContainerGenerator.IndexFromContainer(item);


            // An even index, such as 0 or 2, gets "White", while an odd one, such as 1, gets the
            // ARGB brush below.
            if (index % 2 == 0)
                return "White";
            else
            {
                return (new SolidColorBrush(Color.FromArgb(224, 241, 242, 244)));
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
