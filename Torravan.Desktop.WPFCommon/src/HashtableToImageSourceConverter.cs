/*
 * Resolves a resource for a multi-binding in two steps. The first bound value is a key into a
 * Hashtable passed as the converter parameter, which yields a resource key string. The second
 * bound value must be a FrameworkElement, on which that key is looked up. Any failed step returns
 * null.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Data;

namespace Torravan.Desktop.WPFCommon
{
    /// <summary>
    /// Converter using a Hashtable dictionary to associate an Image resource using the Id text as key
    /// found through a resource key.
    /// </summary>
    public class HashtableToImageSourceConverter : IMultiValueConverter
    {
        public virtual object Convert( object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            if ( parameter is Hashtable )
            {
                // At least two bound values are needed. With fewer, the indexing below throws.
                object currentValue = values[ 0 ];
                if ( currentValue != DependencyProperty.UnsetValue )
                {
                    Hashtable h = ( Hashtable )parameter;
                    // A missing entry and a non-string entry both give null here.
                    string resourceKey = h[ currentValue ] as string;

                    object resource = values[ 1 ];
                    FrameworkElement f = resource as FrameworkElement;
                    if ( f == null )
                    {
                        return null;
                    }

                    if ( resourceKey == null )
                    {
                        return null;
                    }

                    // TryFindResource searches from this element up through its ancestors and the
                    // application resources, and returns null instead of throwing when nothing
                    // matches.
                    return f.TryFindResource( resourceKey );
                }
            }
            return null;
        }

        public virtual object[] ConvertBack( object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture )
        {
            return null;
        }
    }
}
