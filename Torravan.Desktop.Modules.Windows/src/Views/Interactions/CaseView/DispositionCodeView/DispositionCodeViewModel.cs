using System.ComponentModel;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView.DispositionCodeView
{
    /// <summary>
    /// The interaction whose disposition code the view edits, and the title of its tab.
    /// </summary>
    internal class DispositionCodeViewModel : IDispositionCodeViewModel, INotifyPropertyChanged
    {
        private IInteraction interaction;

        public string Header
        {
            get
            {
                return LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate("Windows.DispositionCodeView.Header", "String", "_Disposition Code", typeof(string)) as string;
            }
        }

        public IInteraction Interaction
        {
            get { return interaction; }
            set
            {
                if (interaction == value) return;
                interaction = value;
                OnPropertyChanged("Interaction");
                OnPropertyChanged("Header");
            }
        }

        public void Load()
        {
        }

        public void Unload()
        {
            Interaction = null;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string info)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(info));
        }
    }
}
