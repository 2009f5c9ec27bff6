/*
 * Decides the visibility of an alarm indicator from an Alarm and a FrameworkElement found among
 * the bound values, in either order. A zero reading collapses it and a reading up to 100 shows it.
 * A reading above 100 returns the opposite of the element's present visibility, so applying each
 * result to that element makes it blink.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Windows
{
    [ValueConversion(typeof(object), typeof(Visibility))]
    public class AlarmBlinkingMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            FrameworkElement element = null;
            Alarm alarm = null;
            // Only the first value of each kind is kept. If either kind is missing, the method
            // falls through to Collapsed.
            foreach (object v in values)
            {
                if (alarm == null)
                {
                    alarm = v as Alarm;
                }
                if (element == null)
                {
                    element = v as FrameworkElement;
                }
            }
            if (element != null && alarm != null)
            {
                if (alarm.CurrentValue == 0)
                {
                    return Visibility.Collapsed;
                }
                // Readings below zero also pass this test and show the indicator.
                if (alarm.CurrentValue <= 100)
                {
                    return Visibility.Visible;
                }
                if (element != null)
                {
                    // Example: with a reading of 150 and the element Visible, the result is
                    // Hidden; once the element is Hidden, the same reading gives Visible.
                    if (element.Visibility == Visibility.Visible)
                    {
                        return Visibility.Hidden;
                    }
                    return Visibility.Visible;
                }
            }
            return Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new object[] { Binding.DoNothing };
        }
    }
}
