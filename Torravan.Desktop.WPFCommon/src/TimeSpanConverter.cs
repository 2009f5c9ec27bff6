/*
 * Holds one-way WPF value converters for display. The first formats a TimeSpan's parts through a
 * composite format string. Two give alternating ListView row backgrounds from the item's index.
 * Two pick the start or stop entry for a video image from a bool through the localization
 * dictionary. Every ConvertBack returns null. The background converters return either the color
 * name string "White" or a SolidColorBrush object.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Torravan.Desktop.WPFCommon
{
    [ValueConversion( typeof( object ), typeof( string ) )]
    public class TimeSpanConverter : IValueConverter
    {
        public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
        {
            // Without a string parameter the value's own text is returned. With one, it is used as
            // a composite format string.
            var format = parameter as string;
            if ( format != null )
            {
                try
                {
                    // The unboxing cast throws if the value is not a TimeSpan. The exception is
                    // only written to the console, and control falls through to the fallback
                    // below.
                    TimeSpan time = (TimeSpan)value;
                    // Placeholders {0} to {3} receive Hours, Minutes, Seconds and Milliseconds.
                    // For example, "{0:D2}:{1:D2}:{2:D2}" with 1h 5m 9s gives "01:05:09". Days are
                    // dropped, so 26 hours shows as 2 hours.
                    return string.Format( CultureInfo.InvariantCulture, format, time.Hours,
                        time.Minutes,
                        time.Seconds,
                        time.Milliseconds );
                }
                catch ( Exception exc )
                {
                    Console.WriteLine( "TimeSpanConverter, Exception \n{0}", exc );
                }

                // The fallback passes the raw value as the only argument, formatted with the
                // binding culture. A format that refers to {1} or higher throws a FormatException
                // here.
                return string.Format( culture, format, value );
            }
            else
            {
                // value.ToString() throws if the bound value is null.
                return value.ToString();
            }
        }

        public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
        {
            return null;
        }
    }

    /// <summary>
    /// Returns Source for Brush.
    /// </summary>
    [ValueConversion( typeof( ListViewItem ), typeof( string ) )]
    public class BackgroundConverter : IValueConverter
    {
        /// <summary>
        /// Returns Source.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
        {
            // Only a ListViewItem can get a non-white result. A TreeViewItem and any other value
            // fall through to "White".
            ListViewItem listViewItem = value as ListViewItem;
            TreeViewItem treeViewItem = value as TreeViewItem;
            if ( listViewItem != null )
            {
                // The owning ListView is null while the container is not attached to one, and then
                // the row stays white.
                var listView = ItemsControl.ItemsControlFromItemContainer( listViewItem ) as ListView;
                if ( listView == null )
                {
                    return "White";
                }
                // Even indexes (0, 2, 4…) stay white and odd ones get a grey brush.
                // IndexFromContainer returns -1 for an unknown container, and -1 % 2 is -1 in C#,
                // so such an item takes the odd branch.
                int index = listView.ItemContainerGenerator.IndexFromContainer( listViewItem );
                if ( index % 2 == 0 )
                {
                    return "White";
                }
                else
                {
                    // An alpha of 224 out of 255 makes the odd-row brush slightly transparent.
                    return new SolidColorBrush( Color.FromArgb( 224, 241, 242, 244 ) );
                }
            }
            else if ( treeViewItem != null )
            {
                return "White";
            }
            return "White";

        }
        /// <summary>
        ///  Returns Value.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
        {
            return null;
        }
    }

    /// <summary>
    /// Returns Source for Brush.
    /// </summary>
    [ValueConversion( typeof( ListViewItem ), typeof( string ) )]
    public class ListViewAlternateBackgroundConverter : IValueConverter
    {
        /// <summary>
        /// Returns Source.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
        {
            ListViewItem listViewItem = value as ListViewItem;
            TreeViewItem treeViewItem = value as TreeViewItem;
            if ( listViewItem != null )
            {
                var listView = ItemsControl.ItemsControlFromItemContainer( listViewItem ) as ListView;
                if ( listView == null )
                {
                    return "White";
                }
                // FindResource throws when the key is not found in the element tree or the
                // application resources. The as-cast only turns a resource of another type into
                // null.
                var brush = listView.FindResource( "ViewBackgroundBrush" ) as SolidColorBrush;
                // Even rows take the view background brush, or "White" if that resource is not a
                // SolidColorBrush. Odd rows use the light brush.
                int index = listView.ItemContainerGenerator.IndexFromContainer( listViewItem );
                if ( index % 2 == 0 )
                {
                    if ( brush != null )
                    {
                        return brush;
                    }
                    return "White";
                }
                else
                {
                    // The light brush is looked up only for odd rows, so a missing
                    // "LightColorBrush" throws only there.
                    var lightBrush = listView.FindResource( "LightColorBrush" ) as SolidColorBrush;
                    if ( lightBrush != null )
                    {
                        return lightBrush;
                    }
                    else
                    {
                        // This opaque near-white color is used when the resource is not a
                        // SolidColorBrush.
                        return new SolidColorBrush( Color.FromArgb( 255, 251, 251, 251 ) );
                    }
                }
            }
            else if ( treeViewItem != null )
            {
                return "White";
            }
            return "White";
        }
        /// <summary>
        ///  Returns Value.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
        {
            return null;
        }
    }

    /// <summary>
    /// Returns Source.
    /// </summary>
    [ValueConversion( typeof( bool ), typeof( string ) )]
    public class VideoStartStopImageConverter : IValueConverter
    {
        /// <summary>
        /// Returns Source.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
        {
            // True selects the Stop entry. False and any non-bool value, including null, select
            // the Start entry.
            if ( value is bool )
            {
                bool b = ( bool )value;
                if ( b )
                {
                    // This converter and the next read the same two dictionary entries. This one
                    // asks for their "Source" value.
                    return Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>( "Common.Images.Video.Stop", "Source" );
                }
                else
                {
                    return Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>( "Common.Images.Video.Start", "Source" );
                }
            }
            return Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>( "Common.Images.Video.Start", "Source" );
        }
        /// <summary>
        ///  Returns Value.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
        {
            return null;
        }
    }

    /// <summary>
    /// Returns Source.
    /// </summary>
    [ValueConversion( typeof( bool ), typeof( string ) )]
    public class VideoStartStopResourceKeyImageConverter : IValueConverter
    {
        /// <summary>
        /// Returns Source.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
        {
            if ( value is bool )
            {
                bool b = ( bool )value;
                if ( b )
                {
                    // Same entries as the previous converter, but read for their "ResourceKey"
                    // value.
                    return Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>( "Common.Images.Video.Stop", "ResourceKey" );
                }
                else
                {
                    return Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>( "Common.Images.Video.Start", "ResourceKey" );
                }
            }
            return Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>( "Common.Images.Video.Start", "ResourceKey" );
        }
        /// <summary>
        ///  Returns Value.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
        {
            return null;
        }
    }
}
