/*
 * Turns a three-value multi-binding into a Visibility for a toggle button: a show flag, a child
 * count and a parent-managed flag. The button is visible only when the flag is true, the count is
 * above zero and the parent flag is not false.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
    public class ToggleButtonVisibilityConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Membres

        public virtual object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isChildVisible = false;

            // Any number of values other than exactly three collapses the element.
            if (values.Length != 3)
            {
                return Visibility.Collapsed;
            }

            // A value of an unexpected type is skipped. A non-Boolean first value leaves the
            // result collapsed, a non-Int32 second value skips the count check, and a non-Boolean
            // third value skips the override.
            if (values[0] is Boolean)
            {
                isChildVisible = (Boolean)values[0];
            }

            if (values[1] is Int32)
            {
                int childNumber = (Int32)values[1];

                isChildVisible = isChildVisible && childNumber > 0;
            }

            // A false third value collapses regardless of the others. For example, {true, 2,
            // false} gives Collapsed, {true, 2, true} gives Visible, and {true, 0, true} gives
            // Collapsed.
            if (values[2] is Boolean)
            {
                bool isChildVisibleManagedByParent = (Boolean)values[2];
                if (!isChildVisibleManagedByParent)
                {
                    return Visibility.Collapsed;
                }
            }

            Visibility visibility = isChildVisible ? Visibility.Visible : Visibility.Collapsed;

            return visibility;
        }

        public virtual object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Binding.DoNothing keeps any value from flowing back to the sources.
            return new object[] { Binding.DoNothing };
        }

        #endregion
    }
}
