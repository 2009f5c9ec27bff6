/*
 * Represents one culture as a selectable language and keeps selection in step with the shared
 * Tomers.WPF LanguageContext. Selecting an instance makes it the static Current language and sets
 * the context culture. Every instance listens for the context's Culture changes and sets its own
 * IsSelected to whether its culture matches the new one.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;

namespace Torravan.Desktop.Infrastructure.Localization
{
    public class Language : INotifyPropertyChanged
    {
        /// <summary>
        /// Holds a language with a null culture until some instance is selected.
        /// </summary>
        private static Language currentLanguage = new Language(null);
        private CultureInfo culture;
        private bool isSelected;

        public Language(CultureInfo culture)
        {
            this.culture = culture;
            // Each instance subscribes, so a single culture change updates the selection state of
            // all of them.
            Tomers.WPF.Localization.LanguageContext.Instance.PropertyChanged += LanguageContext_PropertyChanged;
        }

        public static Language Current
        {
            get { return currentLanguage; }
            private set { currentLanguage = value; }
        }

        public ObservableCollection<Language> LocalizableCultures
        {
            get { return XmlLanguageDictionary.LocalizableCultures; }
        }

        public CultureInfo Culture
        {
            get { return culture; }
        }

        public XmlLanguageDictionary LanguageDictionary { get; set; }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                // The equality guard ends the cycle if the context reports the culture change back
                // through LanguageContext_PropertyChanged. Setting the property to false leaves
                // Current and the context culture unchanged.
                if (isSelected != value)
                {
                    isSelected = value;
                    if (isSelected )
                    {
                        Current = this;
                        Tomers.WPF.Localization.LanguageContext.Instance.Culture = Culture;
                    }
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        void LanguageContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Culture")
            {
                IsSelected = Tomers.WPF.Localization.LanguageContext.Instance.Culture == Culture;
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion
    }
}
