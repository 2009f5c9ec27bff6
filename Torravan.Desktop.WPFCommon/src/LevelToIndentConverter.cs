/*
 * Turns a tree depth into a left margin.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Torravan.Desktop.WPFCommon
{
    public class LevelToIndentConverter : IValueConverter
    {
        private const double c_IndentSize = 19.0;

        public object Convert(object o, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            // The level must be a boxed int or the cast throws; level 2 gives Thickness(38, 0, 0,
            // 0).
            return new Thickness((int)(o) * c_IndentSize, 0, 0, 0);
        }

        public object ConvertBack(
            object o, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
