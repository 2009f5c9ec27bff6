/*
 * One-way WPF converter that maps a media type name to an image resource key for workbin lists.
 */
using System;
using System.Windows.Data;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.OpenMedia
{
    public class MediaTypeToIconKeyMedia : IValueConverter
    {
        /// <summary>
        /// Prefix for workitem media keys; the media name or "Default" is appended after a dot.
        /// </summary>
        string WorkItemKey = "InteractionWorkItem.MediaType.Image";

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is string))
            {
                return null;
            }

            string reason = value as string;
            // The fixed media names match without regard to case, and sms, smssession and mms
            // share one icon.
            switch (reason.ToLower())
            {
                case "voice":
                    return "Workbins.Images.Media.Voice";
                case "email":
                    return "Workbins.Images.Media.Email";
                case "chat":
                    return "Workbins.Images.Media.Chat";
                case "sms":
                case "smssession":
                case "mms":
                    return "Workbins.Images.Media.SMS";
                case "webcallback":
                    return "Workbins.Images.Media.WebCallback";
                default:
                    // For any other media, the key is built from the value in its original case,
                    // so "survey" gives "InteractionWorkItem.MediaType.Image.survey". That key is
                    // used only if the language dictionary gives it an ImageUrl or a ResourceKey;
                    // otherwise the ".Default" key is returned.
                    string iwMediaType = "{0}.{1}";
                    string imageSource = LanguageDictionary.Current.Translate<string>(string.Format(iwMediaType, WorkItemKey, reason), "ImageUrl");
                    string resource = LanguageDictionary.Current.Translate<string>(string.Format(iwMediaType, WorkItemKey, reason), "ResourceKey");

                    if (!string.IsNullOrEmpty(imageSource) || !string.IsNullOrEmpty(resource))
                    {
                        return string.Format(iwMediaType, WorkItemKey, reason);
                    }
                    
                    // Else use default image
                    return string.Format(iwMediaType, WorkItemKey, "Default");    
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
