using System;
using System.Windows;
using System.Windows.Data;

namespace Torravan.Desktop.WPFCommon
{
    /// <summary>
    /// Any non-zero value, negative included, converts to true; for example -3 gives true and 0
    /// gives false.
    /// </summary>
    [ValueConversion( typeof( Int32 ), typeof( bool ) )]
    public class IsNotZeroConverter : IValueConverter
    {
        public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            // The unboxing cast needs an exact Int32; a long, short or null source throws.
            Int32 currentValue = ( Int32 )value;
            return ( ( currentValue == 0 ) ? 0 : 1 ) != 0;
        }
        /// <summary>
        /// From bool to int.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>0 if is false, otherwise 1.</returns>
        public object ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            // ConvertBack cannot recover the original count: true always writes 1, so a value of 5
            // becomes 1 after a round trip.
            bool n = ( bool )value;
            return n ? 1 : 0;
        }
    }
}
