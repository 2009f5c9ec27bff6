/*
 * Chooses a button style from the main window's resources by the bound ActionTarget: Workbin gets
 * the drop-down style, and any other value gets the split-button style.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public class SplitButtonStyleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Without an application or main window the result is null. Both styles are looked up
            // before the value is checked, and FindResource throws if either key is absent.
            if (Application.Current != null && Application.Current.MainWindow != null)
            {
                Style splitButtonHorisontalStyle = (Style)Application.Current.MainWindow.FindResource("SplitButtonHorisontalDark");
                Style dropdownButtonHorisontalStyle = (Style)Application.Current.MainWindow.FindResource("DropDownButtonHorisontalStyleDark");

                // The nullable type test matches a boxed ActionTarget. Null or any other type
                // falls through to the split-button style.
                if (value is Torravan.Desktop.Modules.Windows.Interactions.ActionTarget?)
                {
                    if ((value as Torravan.Desktop.Modules.Windows.Interactions.ActionTarget?).Value == Windows.Interactions.ActionTarget.Workbin)
                        return dropdownButtonHorisontalStyle;
                }
                return splitButtonHorisontalStyle;
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
