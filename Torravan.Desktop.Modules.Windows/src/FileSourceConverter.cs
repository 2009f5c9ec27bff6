/*
 * Turns an attachment's source code into a caption for an attachment viewer, looking each known
 * code up in the current LanguageDictionary under its own key and passing an English text with it.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Windows
{
    [ValueConversion(typeof(string), typeof(string))]
    public class FileSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-string value yields an empty caption.
            if (value is string)
            {
                var text = value as string;
                // Codes match exactly and case-sensitively. Any other string, including an empty
                // one, gets a fixed English caption that is not looked up in the dictionary.
                switch (text)
                {
                    case "CLIENT":
                        return LanguageDictionary.Current.Translate("Windows.AttachmentViewer.ClientText","Text", "Attachment source: Remote Client", typeof(string));
                    case "file-system":
                        return LanguageDictionary.Current.Translate("Windows.AttachmentViewer.FSText", "Text", "Attachment source: local File System", typeof(string));
                    case "standard-response":
                        return LanguageDictionary.Current.Translate("Windows.AttachmentViewer.SRLText", "Text", "Attachment source: Standard Responce", typeof(string));
                    default:
                        return "Attachment source: Unknown";
                }
            }
            else
                return "";
            
        }

        /// <summary>
        /// Conversion is one-way: ConvertBack returns an empty string whatever it is given.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return "";
        }
    }
}
