/*
 * Combines several bound values into one Visibility with AND logic. For a bool target type, the
 * base class's combined result is mapped to Visible or Collapsed. For a Visibility target, any
 * bound value that is Collapsed or Hidden collapses the result. Other target types, and inputs
 * where nothing hides, give Visible.
 */
using System;
using System.Windows;

namespace Torravan.Desktop.WPFCommon
{
    public class VisibilityBooleanANDConverter : BooleanANDConverter
    {
        public override object Convert( object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            if ( targetType == typeof( bool ) )
            {
                bool visible = (bool)base.Convert(values, targetType, parameter, culture );
                return visible ? Visibility.Visible : Visibility.Collapsed;
            }
            if ( targetType == typeof( Visibility ) )
            {
                foreach ( object o in values )
                {
                    // A value that is not a Visibility makes the unboxing throw. The empty catch
                    // skips it, so it neither hides nor shows.
                    try
                    {
                        Visibility v = ( Visibility )o;
                        if ( v == Visibility.Collapsed || v == Visibility.Hidden )
                        {
                            // Hidden is reported as Collapsed, so the target gives up its layout
                            // space instead of keeping it.
                            return Visibility.Collapsed;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            // An empty values array or one with only Visible entries ends here as Visible.
            return Visibility.Visible;

        }

        public override object[] ConvertBack( object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture )
        {
            // Conversion back is left entirely to BooleanANDConverter.
            return base.ConvertBack( value, targetTypes, parameter, culture );
        }
    }
}
