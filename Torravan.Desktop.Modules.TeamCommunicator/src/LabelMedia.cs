/*
 * Returns the localized display label for a media type. Labels come from the dictionary of the
 * current language-context culture, and each Translate call carries an English fallback.
 */
using System;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public class LabelMedia
    {
        public static string GetNameLabel(eMedia mediaType)
        {
            
            // The dictionary is fetched on every call, so a culture change takes effect on the
            // next lookup.
            LanguageDictionary dict = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            switch (mediaType)
            {
                case eMedia.Voice: 
                    return dict.Translate("TeamCommunicator.TeamCommunicatorView.PhoneNumber", "String", "Phone number", typeof(string)) as string;
                case eMedia.Email:
                    return dict.Translate("TeamCommunicator.TeamCommunicatorView.EmailAddress", "String", "Email address", typeof(string)) as string;
                case eMedia.IM:
                    return dict.Translate("TeamCommunicator.TeamCommunicatorView.InstantMessage", "String", "InstantMessage", typeof(string)) as string;
                case eMedia.Chat:
                    return dict.Translate("TeamCommunicator.TeamCommunicatorView.Chat", "String", "Chat", typeof(string)) as string;
                case eMedia.Video:
                    return dict.Translate("TeamCommunicator.TeamCommunicatorView.Video", "String", "Video", typeof(string)) as string;
                // Any other value, such as None, yields an empty string; SortListMediasByMedia
                // skips the items of a type whose label is empty.
                default:
                    /*never here*/ return ("");
            }
        }
             
    }
}
