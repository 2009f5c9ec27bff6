using System;
using System.ComponentModel;
using Tomers.WPF.Localization;
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.OpenMedia.View.Container.Hamburger
{
    /// <summary>
    /// Menu entry for one workbin view. When a localization key is set, the header shown is the
    /// translation of that key, not the stored text.
    /// </summary>
    public class WorkbinMenuItemViewModel : IWorkbinMenuItemViewModel, INotifyPropertyChanged
    {
        private string header;
        private string headerKey;
        private string workbinViewName;

        public WorkbinMenuItemViewModel()
        {
        }

        /// <summary>
        /// Gets or sets the header.
        /// </summary>
        /// <value>The header.</value>
        public string Header
        {
            get
            {
                // With no key, the text given to the setter is returned. With a key, that stored
                // text is ignored.
                if (String.IsNullOrEmpty(HeaderKey))
                {
                    return header;
                }
                return LanguageDictionary.Current.TranslateFormat(HeaderKey, "Header");
            }
            set
            {
                if (header != value)
                {
                    header = value;
                    OnPropertyChanged("Header");
                }
            }
        }

        /// <summary>
        /// Gets or sets the header resource key.
        /// </summary>
        /// <value>The header localization key.</value>
        public string HeaderKey
        {
            get
            {
                return headerKey;
            }
            set
            {
                if (headerKey != value)
                {
                    headerKey = value;
                    OnPropertyChanged("HeaderKey");
                    // Header is worked out from HeaderKey, so bindings to Header must refresh when
                    // the key changes.
                    OnPropertyChanged("Header");
                }
            }
        }

        /// <summary>
        /// Gets or sets workbin view.
        /// </summary>
        /// <value>The Name of WorkbinView</value>
        public string WorkbinViewName
        {
            get
            {
                return workbinViewName;
            }
            set
            {
                if (workbinViewName != value)
                {
                    workbinViewName = value;
                    OnPropertyChanged("WorkbinViewName");
                }
            }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Initialize()
        {
            // The shared LanguageContext keeps a reference to this handler, so each Initialize
            // needs a matching Release or this instance stays alive and keeps reacting to language
            // changes.
            LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;
        }

        /// <summary>
        /// Releases this instance.
        /// </summary>
        public void Release()
        {
            LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region Private methods

        /// <summary>
        /// Handles the PropertyChanged event of the localization.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a culture or dictionary switch changes the translation. Raising Header makes
            // bindings fetch the text again in the new language.
            if (e.PropertyName.ToString() == "Culture" || e.PropertyName.ToString() == "Dictionary")
            {
                this.OnPropertyChanged("Header");
            }
        }

        #endregion
    }
}
