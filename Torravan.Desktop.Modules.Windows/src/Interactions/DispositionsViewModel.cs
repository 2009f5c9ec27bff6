using System.ComponentModel;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Platform.Commons.Logging;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
    /// <summary>
    /// ViewModel. Describes presentation logic for Dispositions view.
    /// </summary>
    internal class DispositionsViewModel : IDispositionsViewModel, INotifyPropertyChanged
    {
        private readonly ILogger log;
        private IInteraction interaction;

        /// <summary>
        /// Initializes a new instance of the <see cref="DispositionsViewModel"/> class
        /// </summary>
        /// <param name="log">Log</param>
        public DispositionsViewModel(ILogger log)
        {
            this.log = log.CreateChildLogger("DispositionsViewModel");
            this.log.Debug("DispositionsViewModel()");
        }

        ~DispositionsViewModel()
        {
        }

        /// <summary>
        /// Gets header to use
        /// </summary>
        public string Header
        {
            // The header is translated again on each read from the current culture, with
            // "_Dispositions" as the default value.
            get
            {
                LanguageDictionary dictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                return dictionary.Translate("Windows.DispositionsView.Header", "String", "_Dispositions", typeof(string)) as string;
            }
        }

        /// <summary>
        /// Gets or sets the Interaction.
        /// </summary>
        /// <value>The Interaction.</value>
        public IInteraction Interaction
        {
            get => interaction;

            set
            {
                // Notifications fire only when the reference actually changes. Header is notified
                // too, so bound headers read it again.
                if (interaction != value)
                {
                    interaction = value;
                    OnPropertyChanged("Interaction");
                    OnPropertyChanged("Header");
                }
            }
        }

        /// <summary>
        /// Loads this instance.
        /// </summary>
        public void Load()
        {
        }

        /// <summary>
        /// Unloads this instance.
        /// </summary>
        public void Unload()
        {
            // Clearing the interaction raises Interaction and Header changes only if one was set.
            Interaction = null;
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="info">The info.</param>
        private void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion
    }
}
