using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Torravan.Desktop.WPFCommon
{
    /// <summary>
    /// This converter let the user to convert value from a nullable bool to a normal bool and visa versa.
    /// </summary>
    /// <remarks>
    /// XAML usage:
    /// IsChecked = "{Binding
    ///     Path=HasApproval,
    ///     RelativeSource={RelativeSource FindAncestor, AncestorType={x:Type base:UnifiedDialog}},
    ///     Mode=TwoWay, Converter = {StaticResource nullableBooleanToBoolean}}"
    /// </remarks>
    [ValueConversion( typeof( bool ? ), typeof( bool ) )]
    public class NullableBooleanToBooleanConverter : IValueConverter
    {
        /// <summary>
        /// From nullable bool to bool.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            // A null source value casts to a null bool? without throwing; a non-bool value throws.
            bool ? b = ( bool ? )value;
            // Null maps to false, so an indeterminate checkbox state is shown as unchecked.
            return ( b ).GetValueOrDefault();
        }

        /// <summary>
        /// From bool to nullable bool.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            // Writing back always produces a non-null value, so a two-way binding can never
            // restore null once the target changes.
            bool b = ( bool )value;
            return new bool ? ( b );
        }
    }
}
