using System;
using System.Windows;
using System.Windows.Data;

namespace Torravan.Desktop.WPFCommon
{
    /// <summary>
    /// A null or empty text collapses the element; any other value shows it.
    /// </summary>
    [ValueConversion( typeof( string ), typeof( Visibility ) )]
    public class EmptyStringVisibilityConverter : IValueConverter
    {
        public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            return string.IsNullOrEmpty( value as string ) ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            throw new NotSupportedException();
        }
    }
}
