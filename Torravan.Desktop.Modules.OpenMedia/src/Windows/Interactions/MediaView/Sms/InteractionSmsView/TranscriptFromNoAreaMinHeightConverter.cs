/*
 * Maps a bool to a height for binding: true selects 40 and false selects 90, and each is passed
 * through a RelativeSizeUsingFontSizeRatioOptionConverter before it is returned. It converts one
 * way only.
 */
using System;
using System.Text;
using System.Windows.Data;
using Torravan.Desktop.WPFCommon;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsView
{
    public class TranscriptFromNoAreaMinHeightConverter : IValueConverter
    {
        /// <summary>
        /// A single instance is created with this converter and reused on every call.
        /// </summary>
        RelativeSizeUsingFontSizeRatioOptionConverter r = new RelativeSizeUsingFontSizeRatioOptionConverter();
        private double ConvertSizes(double originalSize)
        {
            double result = originalSize;
            // The cast unboxes the inner converter's result, so anything other than a boxed double
            // throws InvalidCastException.
            result = (double)r.Convert(originalSize, null, null, null);
            return result;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int res = 0;
            if (!(value is bool))
            {
                // Non-bool input, null included, returns a boxed int 0 without scaling.
                return res;

            }

            bool ret = (bool)value;
            if (ret)
            {
                return ConvertSizes(40);
            }
            else
            {
                return ConvertSizes(90);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
