/*
 * Maps a media type name to an image resource key that starts with
 * "TeamCommunicator.Images.Media.". Common types and their aliases map directly. Any other name is
 * used only if the language dictionary defines a Source or ResourceKey for it, and otherwise the
 * key falls back to "workitem".
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    /// <summary>
    /// MediaSourceIconConverter
    /// </summary>
    public class MediaSourceIconConverter : IValueConverter
    {
        #region IValueConverter implementation
        /// <summary>
        /// Convert method
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null, non-string and empty inputs all return null, so the binding target shows no
            // icon.
            if (value == null)
            {
                return null;
            }

            String source = value as string;
            String prefixPath = "TeamCommunicator.Images.Media.";

            if (String.IsNullOrEmpty(source))
            {
                return null;
            }

            // only priority
            switch (source.ToLower().Trim())
            {
                case "voice":
                    return prefixPath + "voice";

                case "im":
                    return prefixPath + "im";

                case "chat":
                case "chat,im":
                    return prefixPath + "chat";

                case "sms":
                case "smssession":
                case "mms":
                    return prefixPath + "sms";

                case "email":
                    return prefixPath + "email";

                case "webcallback":
                    return prefixPath + "webcallback";

                default:
                    {
                        break;
                    }
            }

            // if not priority media, attempt by the Translate method (Source, ResourceKey)
            String mediaWier = prefixPath + source.ToLower().Trim();
            String callerSource = LanguageDictionary.Current.Translate<String>(mediaWier, "Source");
            String callerResourceKey = LanguageDictionary.Current.Translate<String>(mediaWier, "ResourceKey");

            if (!String.IsNullOrEmpty(callerSource) || !String.IsNullOrEmpty(callerResourceKey))
            {
                return mediaWier;
            }

            // bad found appears default workitem
            return prefixPath + "workitem";
        }


        /// <summary>
        /// Convert Back method
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter is one-way, and ConvertBack gives nothing.
            return null;
        }
        #endregion
    }
}
