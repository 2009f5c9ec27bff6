/*
 * Converts an integer number of seconds into a TimeSpan for display, for example 90 becomes
 * 00:01:30. Any other input becomes an empty string, and converting back never changes the source.
 */
using System;

using Torravan.Desktop.Modules.Windows;
using System.Windows.Data;
using System.Globalization;

using Torravan.Desktop.Infrastructure;
using System.Windows;

namespace Torravan.Desktop.Modules.Callback.Windows.Interactions.MediaView.CallbackReschedule
{
    public class IntToTimeSpanConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            if (value is int)
            {
                int i = (int)value;

                // Hours and minutes are zero, so large values carry over into them, and negative
                // input gives a negative span.
                return new TimeSpan(0, 0, i);
            }
            return string.Empty;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }

    }
}
