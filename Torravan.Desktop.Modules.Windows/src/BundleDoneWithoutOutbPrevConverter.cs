/*
 * Shows a mark-done control for a bundle unless one of its interactions is a pull preview that can
 * still fetch its next record.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Windows
{
    [ValueConversion(typeof(object), typeof(Visibility))]
    public class BundleDoneWithoutOutbPrevConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length == 0)
                return Visibility.Collapsed;

            // Only the first bound value is read. A value that is not a bundle collapses the
            // control, and so does a null or empty array.
            var bundle = values[0] as IInteractionsBundle;
            if (bundle == null)
                return Visibility.Collapsed;

            // A null interaction list counts as no interactions, so the result then rests on
            // IsItPossibleToMarkDone alone.
            if (bundle.Interactions != null)
            {
                foreach (var interaction in bundle.Interactions)
                {
                    // Both conditions must hold: a pull preview that cannot fetch further does not
                    // block the control.
                    if (interaction.Type == "InteractionPullPreview" && interaction.IsItPossibleToGetNextRecord)
                        return Visibility.Collapsed;
                }
            }

            if (bundle.IsItPossibleToMarkDone)
                return Visibility.Visible;

            return Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new object[] { Binding.DoNothing };
        }
    }
}
