/*
 * View model that exposes a localized tab header and raises PropertyChanged whenever the header is
 * set. The header is computed in the constructor, and Initialize subscribes to the language
 * context so each change there recomputes it; Release removes that subscription.
 */
using System.ComponentModel;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.InteractionSearch.Views
{
    internal class InteractionSearchViewModel : IInteractionSearchViewModel
    {
        private string header;
        public string Header
        {
            get { return header; }

            // Each assignment raises a change notification, even when the text is unchanged.
            private set
            {
                header = value;
                OnPropertyChanged("Header");
            }
        }

        public InteractionSearchViewModel()
        {
            RefreshHeader();
        }

        public void Initialize()
        {
            // Any property change on the language context, not only the language itself, triggers
            // a refresh.
            LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;

            RefreshHeader();
        }

        public void Release()
        {
            LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RefreshHeader();
        }

        private void RefreshHeader()
        {
            // The third argument is the default text given to the dictionary lookup; the as-cast
            // yields null if the result is not a string.
            Header = LanguageDictionary.Current.Translate("InteractionSearch.InteractionSearchView.LabelInteractionTabHeader", "Header", "Interaction Search...", typeof(string)) as string;
        }
    }
}
