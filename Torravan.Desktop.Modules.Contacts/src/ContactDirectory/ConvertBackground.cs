/*
 * Supplies two WPF converters that give list rows alternating backgrounds. Each finds a row's
 * index in its owning list and returns white for even indexes and a tinted ARGB brush for odd
 * ones. The single-value converter takes the row container directly. The multi-value converter
 * starts from a Border and walks up the visual tree to find its row. ConvertBack in both returns
 * null, so they are meant for one-way bindings only.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Torravan.Desktop.Modules.Contacts.GraphicContact;

namespace Torravan.Desktop.Modules.Contacts.ContactDirectory
{
    public sealed class BackgroundConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // A direct cast, so a non-null value that is not a ListViewItem throws
            // InvalidCastException instead of falling back to white.
            var item = (ListViewItem)value;

            ListView listView =
                ItemsControl.ItemsControlFromItemContainer(item) as ListView;
            if (listView == null) return "White";
            VisualTreeHelper.GetParent(item);
            // IndexFromContainer returns -1 when the item is not one of this list's containers.
            int index = listView.ItemContainerGenerator.IndexFromContainer(item);


            // In C#, -1 % 2 is -1, not 0, so an unmatched item gets the tinted brush. Indexes 0, 1
            // and 2 give white, tinted and white.
            if (index % 2 == 0)
                return "White";
            return new SolidColorBrush(Color.FromArgb(0xE0, 0xF1, 0xF2, 0xF4));
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    public class BackgroundMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // The first value must be an IGraphicContact and the second a Border. Any missing or
            // mismatched input yields a white brush rather than an error.
            if (values == null || values.Length < 2) return Brushes.White;

            if (!(values[0] is IGraphicContact))
                return Brushes.White;

            if (!(values[1] is Border))
                return Brushes.White;

            ListBox listView = null;
            var border = values[1] as Border;
            var parent = VisualTreeHelper.GetParent(border) as UIElement ;
            Panel panel = null;
            ListBoxItem lvi = null;
                
            // Walks up the visual tree from the Border until it reaches a ListBoxItem.
            // ListViewItem derives from ListBoxItem and ListView from ListBox, so list views are
            // matched too. The walk stops at the top, or at any parent that is not a UIElement,
            // leaving listView null.
            while (parent != null)
            {
                lvi = parent as ListBoxItem;
                if (lvi != null)
                {
                    listView = ItemsControl.ItemsControlFromItemContainer(lvi) as ListBox;


                    panel = VisualTreeHelper.GetParent(listView) as Panel;
                    if (panel == null)
                    {
                        break;
                    }
                    foreach (UIElement iTem in panel.Children)
                    {
                    }
                    break;
                }

                parent = VisualTreeHelper.GetParent(parent) as UIElement;
            }
            
            if (listView == null) return Brushes.White;

            // The parity check works as in BackgroundConverter: 0 gives white, 1 gives tinted, and
            // an unmatched container (-1) gives tinted.
            int index = listView.ItemContainerGenerator.IndexFromContainer(lvi);

            if (index % 2 == 0)
                return Brushes.White;
            return new SolidColorBrush(Color.FromArgb(0xE0, 0xF1, 0xF2, 0xF4));
        }
          

        public object[] ConvertBack(object value, Type[] targetTypes,
            object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
