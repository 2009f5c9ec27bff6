/*
 * Decides whether a watermark is shown: it is visible only when the supplied visibility is Visible
 * and a second boolean is true.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Torravan.Desktop.Modules.GMECallback.Windows.NewCallback
{
    public class WatermarkVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Exactly three values are needed and the third must be a bool, though its value is
            // never read.
            if ( values.Length == 3 && values[0] is Visibility && values[1] is bool && values[2] is bool)
            {
                Visibility providedVisibility = (Visibility) values[0];
                bool visibiltyAccordingToStringData = (bool) values[1];
                if ( providedVisibility == Visibility.Visible)
                {
                    return visibiltyAccordingToStringData ? Visibility.Visible : Visibility.Collapsed;
                }
            }
            // Missing, unset or wrongly typed inputs, and any visibility other than Visible, all
            // give Collapsed.
            return Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
