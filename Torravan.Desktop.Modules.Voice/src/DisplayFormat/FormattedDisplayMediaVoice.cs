using System.ComponentModel;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core;
using Torravan.Platform.Commons.Logging;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Voice.DisplayFormat
{
    /// <summary>
    /// Builds the display label for a voice media. The label is NameMedia, with a translated suffix
    /// added once both a dictionary key and a target are set.
    /// </summary>
    internal class FormattedDisplayMediaVoice : FormattedObject, IFormattedDisplayMediaVoice
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FormattedDisplayMediaVoice"/> class.
        /// </summary>
        /// <param name="configManager">The config manager.</param>
        public FormattedDisplayMediaVoice(IConfigManager configManager, ILogger log) : base(configManager)
        {
            DefaultOptionFormat = "$Media.Name$";
            OptionId = CoreOptions.Default.FormatMediaVoice;
            this.log = log.CreateChildLogger("FormattedDisplayMediaVoice");
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="FormattedDisplayMediaVoice" /> class.
        /// </summary>
        ~FormattedDisplayMediaVoice()
        {
            // Only unsubscribes when NameKey is empty, even though every set of NameKey
            // subscribes.
            if (string.IsNullOrEmpty(NameKey))
            {
                LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;
            }
        }

        /// <summary>
        /// Gets the key.
        /// </summary>
        /// <value>The key.</value>
        public override string Key
        {
            get
            {
                return "Media";
            }
        }

        /// <summary>
        /// Gets or sets NameTarget for NameSpace:Media,Name
        /// target of language dictionary
        /// </summary>
        /// <value>The name of the media.</value>
        public string NameTarget
        {
            get;
            set;
        }


        /// <summary>
        /// Gets or sets the key of the line.
        /// </summary>
        /// <value>The item of the line.</value>
        public string NameKey
        {
            get
            {
                return nameKeyValue;
            }
            set
            {
                // A null value keeps the earlier key, but the handler is still attached.
                if (value != null)
                {
                    nameKeyValue = value;
                }
                // The handler is detached before it is attached, so it runs once per language
                // change however often NameKey is set.
                LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;
                LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;
            }
        }

        /// <summary>
        /// Instances the property changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Raised only when both parts of the translation are set, so a label with no
            // translation does not refresh on a language change.
            if (!string.IsNullOrEmpty(NameTarget) && !string.IsNullOrEmpty(NameKey))
            {
                OnPropertyChanged("Language Dictionary");
            }
        }

        /// <summary>
        /// Gets or sets the GEtName of the media.
        /// </summary>
        /// <value>The name of the media.</value>
        public string NameMedia { get; set; }

        /// <summary>
        /// Gets or sets the number.
        /// </summary>
        /// <value>The number.</value>
        public string Number { get; set; }

        /// <summary>
        /// Gets or sets the name of the switch.
        /// </summary>
        /// <value>The name of the switch.</value>
        public string SwitchName { get; set; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                if (!string.IsNullOrEmpty(NameTarget) && !string.IsNullOrEmpty(NameKey))
                {
                    if (string.IsNullOrEmpty(NameMedia))
                    {
                        // With no media name, the label is just the translation; otherwise it is,
                        // for example, "Line 1, " followed by the translated text.
                        return LanguageDictionary.Current.Translate<string>(NameKey, NameTarget);
                    }
                    return NameMedia + ", " + LanguageDictionary.Current.Translate<string>(NameKey, NameTarget);
                }
                return NameMedia;
            }
        }

        string nameKeyValue;
    }
}
