/*
 * Picks a row background, white or a translucent light gray, to stripe alternating list rows. It
 * takes an ObjectTC and the Border drawn for it, climbs the visual tree to the enclosing
 * ListBoxItem and its ListBox, and takes the stripe from the item's index. When that list sits in
 * a StackPanel next to a ListBox named lstPersonsNotFound, the parity flips while that sibling
 * list is visible. Every missing or unexpected piece of the tree falls back to white.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Controls;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public class BackgroundMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // values[0] only has to be an ObjectTC and is not read further; values[1] supplies the
            // starting point of the tree walk.
            if (values == null)
            {
                return Brushes.White;
            }
            if ((values.Length < 2))
            {
                return Brushes.White;
            }
            if (!(values[0] is ObjectTC))
            {
                return Brushes.White;
            }
            if ((values[1] as System.Windows.Controls.Border) == null)
            {
                return Brushes.White;
            }

            ListBox list = null;
            Border brd = values[1] as Border;

            // Climbs from the Border to the first ListBoxItem ancestor. If none is found, list
            // stays null and white is returned below.
            UIElement parent = VisualTreeHelper.GetParent(brd) as UIElement;

            ListBox gridPersonsNotFound = null;
            StackPanel sp = null;
            ListBoxItem lbItem = null;
            while (parent != null)
            {
                lbItem = parent as ListBoxItem;
                if (lbItem != null)
                {
                    list = ItemsControl.ItemsControlFromItemContainer(lbItem) as ListBox;
                    // Rows of lstPersonsNotFound itself are white, as are containers whose owner
                    // is not a ListBox.
                    if (list == null || list.Name == "lstPersonsNotFound")
                    {
                        return Brushes.White;
                    }
                    // Looks for a sibling ListBox named lstPersonsNotFound among the StackPanel's
                    // children. Only the first ListBoxItem reached is used, hence the break after
                    // the search.
                    sp = VisualTreeHelper.GetParent(list) as StackPanel;
                    if (sp == null)
                    {
                        break;
                    }

                    foreach (UIElement child in sp.Children)
                    {
                        ListBox lbox = child as ListBox;
                        if (lbox != null)
                        {
                            if (lbox.Name == "lstPersonsNotFound")
                            {
                                gridPersonsNotFound = lbox;
                                break;
                            }
                        }
                    }
                    break;
                }
                parent = VisualTreeHelper.GetParent(parent) as UIElement;
            }

            if (list == null)
            {
                return Brushes.White;
            }

            int index = list.ItemContainerGenerator.IndexFromContainer(lbItem);

            // Without a StackPanel parent, rows simply alternate: index 0 is white, 1 is gray, 2
            // is white.
            if (sp == null)
            {
                if (index % 2 == 0)
                {
                    return Brushes.White;
                }
                else
                {
                    return new SolidColorBrush(Color.FromArgb(0xE0, 0xF1, 0xF2, 0xF4));
                }
            }
            else
            {
                // Inside a StackPanel that has no lstPersonsNotFound sibling, no striping is
                // applied.
                if (gridPersonsNotFound == null)
                {
                    return Brushes.White;
                }
                // Case : zebrage in called list : gridNotFoundPerson is hidden AND index is even
                // Case : zebrage in called list : gridNotFoundPerson is visible AND index is odd
                if ((gridPersonsNotFound.Visibility != Visibility.Visible && index % 2 == 0) ||
                    (gridPersonsNotFound.Visibility == Visibility.Visible && index % 2 == 1))
                {
                    return Brushes.White;
                }
                else
                {
                    return new SolidColorBrush(Color.FromArgb(0xE0, 0xF1, 0xF2, 0xF4));
                }
            }
        }

        /// <summary>
        /// One-way only; returns null.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
