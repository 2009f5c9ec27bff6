/*
 * Builds localized tooltip text for the default media of a contact. The first binding value must
 * be a MediaInfo, and the converter looks up a translation for the current LanguageContext
 * culture. It picks a pattern keyed by the media type and fills {0} with the media value. Phone
 * call, email, chat, instant message and video are handled; any other type or input returns null.
 * ConvertBack returns null, so the binding is one-way.
 */
using System;
using System.Windows.Data;
using Torravan.Desktop.Modules.Contacts.GraphicContact;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Contacts.ContactDirectory
{
    public class SwitchMultiTooltipByDefaultValid : IMultiValueConverter
    {
        #region Implementation of IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Null, empty or non-MediaInfo input returns null and leaves the tooltip unset, before
            // the dictionary is touched.
            if (values == null || values.Length < 1)
                return null;

            if (!(values[0] is MediaInfo))
                return null;

            //Dictionary and translations
            string replacement;
            // The dictionary is fetched on every conversion, so a change of LanguageContext
            // culture is picked up the next time the binding updates.
            LanguageDictionary dict = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);

            if (values[0] is MediaInfo)
            {
                var graphicObject1 = (MediaInfo)values[0];
                if (graphicObject1 != null)
                    switch (graphicObject1.MediaType)
                    {
                        // Each case passes its key together with an English pattern, and the
                        // translated result is cast with as string. As an example, when the
                        // dictionary yields "Phone Call to {0}" and Media is "1234", the result is
                        // "Phone Call to 1234".
                        case eMedia.PhoneCall:

                            replacement =
                                dict.Translate("Contacts.ContactDirectoryView.MenuItemPhoneCallByDefault",
                                    "String", "Phone Call to {0}", typeof(string)) as
                                    string;
                            return string.Format(replacement, graphicObject1.Media);
                        case eMedia.Email:
                            replacement = dict.Translate("Contacts.ContactDirectoryView.MenuItemNewEmailByDefault",
                                "String", "Create a new E-mail to {0}", typeof(string)) as string;
                            return string.Format(replacement, graphicObject1.Media);
                        case eMedia.Chat:
                            replacement =
                                dict.Translate("Contacts.ContactDirectoryView.MenuItemStartSessionChatByDefault",
                                    "String", "Start a Session Chat to {0}", typeof(string)) as
                                    string;
                            return string.Format(replacement, graphicObject1.Media);
                        // IM and Chat use separate keys, so their tooltip texts can be translated
                        // independently.
                        case eMedia.IM:
                            replacement =
                                dict.Translate("Contacts.ContactDirectoryView.MenuItemSendInstantMessageByDefault",
                                    "String", "Send an Instant Message to {0}", typeof(string)) as
                                    string;
                            return string.Format(replacement, graphicObject1.Media);
                        case eMedia.Video:
                            replacement =
                                dict.Translate("Contacts.ContactDirectoryView.MenuItemStartVideoCallByDefault",
                                    "String", "Start a Video Call to {0}", typeof(string)) as
                                    string;
                            return string.Format(replacement, graphicObject1.Media);
                    }
            }

            // Reached for any media type outside the five handled cases, giving no tooltip text.
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes,
            object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
