/*
 * Maps an eMedia value to a pack URI string for its icon image in the WPFCommon assembly. A string
 * is returned rather than an image, so turning it into an image is left to the binding target.
 */
using System;
using System.Windows.Data;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public class MediaTypeToIcon : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Non-eMedia values, including null, give null.
            if (!(value is eMedia))
                return null;

            eMedia mt = (eMedia)value;
            switch (mt)
            {
                case eMedia.Voice:
                    return @"pack://application:,,,/Torravan.Desktop.WPFCommon;component/Images/Media/voice.png";
                case eMedia.Email:
                    return @"pack://application:,,,/Torravan.Desktop.WPFCommon;component/Images/Media/email.png";
                case eMedia.Chat:
                    return @"pack://application:,,,/Torravan.Desktop.WPFCommon;component/Images/Media/chat.png";
                case eMedia.IM:
                    return @"pack://application:,,,/Torravan.Desktop.WPFCommon;component/Images/Media/IM.png";
                case eMedia.Video:
                    // Video has no icon and yields null, as do None and any unlisted value.
                    return null;
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// One-way only.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
