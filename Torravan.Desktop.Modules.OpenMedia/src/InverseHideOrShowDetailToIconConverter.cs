/*
 * One-way WPF converter that turns a visibility string into the resource key of the details toggle
 * icon.
 */
namespace Torravan.Desktop.Modules.OpenMedia
{
    using System;
    using System.Windows.Data;

    public class InverseHideOrShowDetailToIconConverter : IValueConverter
    {
        /// <summary>
        /// Only the exact string "Visible" gives the hide icon, and any other string gives the show
        /// icon. A non-string, including a boxed Visibility value, gives null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is string))
            {
                return null;
            }
            string s = value as string;
            if (s == "Visible")
            {
                return "Workbins.WorkbinsContentView.Details.Hide.Image";
            }
            return "Workbins.WorkbinsContentView.Details.Show.Image";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
