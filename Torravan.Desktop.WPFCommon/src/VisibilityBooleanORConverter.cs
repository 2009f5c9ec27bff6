/*
 * Combines several bound values into one Visibility with OR logic. For a bool target type, the
 * base class's combined result is mapped to Visible or Collapsed. For a Visibility target, the
 * first Visible value makes the result Visible, and otherwise it is Collapsed. Any other target
 * type gives Visible.
 */
using System;
using System.Windows;

namespace Torravan.Desktop.WPFCommon
{
    public class VisibilityBooleanORConverter : BooleanORConverter
    {
        public override object Convert( object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            if ( targetType == typeof( bool ) )
            {
                bool visible = (bool)base.Convert(values, targetType, parameter, culture );
                return visible ? Visibility.Visible : Visibility.Collapsed;
            }
            if (targetType == typeof( Visibility ))
            {
                foreach ( object o in values )
                {
                    // A value that is not a Visibility makes the unboxing throw. The empty catch
                    // skips it, so only real Visible values count.
                    try
                    {
                        Visibility v = ( Visibility )o;
                        if ( v == Visibility.Visible )
                        {
                            return Visibility.Visible;
                        }
                    }
                    catch
                    {
                    }
                }
                // With no Visible value, including an empty values array or one with only Hidden
                // entries, the result is Collapsed.
                return Visibility.Collapsed;
            }

            // Target types other than bool and Visibility always show the element.
            return Visibility.Visible;

        }

        public override object[] ConvertBack( object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture )
        {
            return base.ConvertBack( value, targetTypes, parameter, culture );
        }
    }
}
