using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Torravan.Desktop.WPFCommon
{
    /// <summary>
    /// Convert takes a plain bool and yields a bool?; ConvertBack maps null back to false, so the
    /// round trip is lossy for the null state.
    /// </summary>
    [ValueConversion( typeof( bool ), typeof( bool ) )]
    public class NullableBooleanConverter : IValueConverter
    {
        /// <summary>
        /// To setup a binding between 2 props: a "normal" boolean and a "nullable" boolean say "right_from_bool_to_nullable".
        /// XAML: 
        /// <MyDialog.HasApproval>
        ///     <Binding ElementName = "websByCompanyView" Path = "IsApprovalSelected" Mode = "TwoWay" Converter = "{ StaticResource right_from_bool_to_nullable }" />
        /// </MyDialog.HasApproval>
        /// 
        /// MyDialog:
        /// public bool ? HasApproval
        /// {
        ///     get { return ( bool ? )GetValue( HasApprovalProperty );}
        ///     set { SetValue( HasApprovalProperty, ( bool ? )value ); }
        /// }
        /// public static readonly DependencyProperty HasApprovalProperty = 
        ///    DependencyProperty.Register( "HasApproval", typeof( bool ? ), typeof( UnifiedDialog ),
        ///        new PropertyMetadata( null, new PropertyChangedCallback( OnHasApprovalChanged ) ) );
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            // The unboxing cast throws on null or non-bool input, so the source property must
            // always hold a bool.
            bool b = ( bool )value;
            return new bool ? ( b );
        }
        /// <summary>
        /// The opposite convertion from Nullable Bool to Bool.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            // A null nullable bool becomes false here; a non-bool value throws on the cast.
            return ( ( bool ? )value ).GetValueOrDefault();
        }
    }
}
