/*
 * Runtime theme that ThemeManager applies: its SourceDictionaries are merged into registered
 * elements and its XmlDictionaries are handed to the rebranding dictionary.
 */
using System.Collections.Generic;
using System.Windows;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Infrastructure.Theming
{
    public class Theme
    {
        public string Name
        {
            get;
            set;
        }

        public string DisplayNameKey
        {
            get;
            set;
        }

        public string DisplayName
        {
            get
            {
                LanguageDictionary languageDictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                // With no key, the plain Name is shown; otherwise the key is translated through
                // the language dictionary fetched above for the current culture.
                if (string.IsNullOrEmpty(DisplayNameKey))
                {
                    return Name;
                }
                else
                {
                    return languageDictionary.Translate(DisplayNameKey, "String", DisplayNameKey, typeof(string)) as string;
                }
            }
        }

        public IList<ResourceDictionary> SourceDictionaries
        {
            get;
            set;
        }

        public IList<string> XmlDictionaries
        {
            get;
            set;
        }

        public bool IsHighContrast
        {
            get;
            set;
        }

        public string Family
        {
            get;
            set;
        }

        public Theme()
        {
        }
    }
}
