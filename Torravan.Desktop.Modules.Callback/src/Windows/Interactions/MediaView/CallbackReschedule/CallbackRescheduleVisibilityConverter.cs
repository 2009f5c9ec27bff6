/*
 * Decides whether the reschedule part is visible from three bound values: a flag, a type name, and
 * an extra string. It is visible only when the flag is true and either the name equals
 * InteractionCallback or the extra string is non-empty.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Torravan.Desktop.Modules.Callback;

namespace Torravan.Desktop.Modules.Callback.Windows.Interactions.MediaView.CallbackReschedule
{
    public class CallbackRescheduleVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool b = false;
            string s = "";
            string s2 = null;
            // With a null array or fewer than three values, the result is Collapsed. A first value
            // that is not a bool counts as false.
            if (values != null && values.Length >= 3)
            {
                if (values[0] is bool) b = (bool)values[0];
                if (values[1] is string) s = (string)values[1];
                if (values[2] is string) s2 = (string)values[2];

                if (b)
                {
                    // For example, {true, "InteractionVoice", "42"} gives Visible, and {false,
                    // "InteractionCallback", null} gives Collapsed.
                    if (s == "InteractionCallback" || !string.IsNullOrEmpty(s2))
                    {
                        return Visibility.Visible;
                    }
                }
            }

            return Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Returns a single DoNothing entry, so a two-way binding never pushes a value back.
            return new object[] { Binding.DoNothing };
        }
    }

}
