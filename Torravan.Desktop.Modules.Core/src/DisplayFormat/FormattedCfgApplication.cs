/*
 * Holds an application's Name and a localized Title for display, where Title is TitleKey
 * translated into the current language. Setting TitleKey translates it immediately, and a language
 * change translates it again. Each raises a change notification only when the value actually
 * differs. The language subscription goes through a weakly referenced forwarder, which the
 * finalizer removes.
 */
using System.ComponentModel;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Platform.Commons.Logging;
using Tomers.WPF.Localization;


namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
    class FormattedCfgApplication : FormattedObject, IFormattedCfgApplication
    {
        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="log">Reference to ILogger implementation</param>
        public FormattedCfgApplication(IConfigManager configManager, ILogger log)
            : base(configManager)
        {
            DefaultOptionFormat = "$Application.Title$";
            OptionId = "display.application.name.format";
            this.log = log.CreateChildLogger("FormattedCfgApplication");
            // The static event holds only a forwarder with a weak reference to this instance, so
            // the instance can be collected and its finalizer unsubscribes the forwarder.
            var weakThis = new System.WeakReference(this);
            languageChanged = (sender, e) =>
            {
                var target = weakThis.Target as FormattedCfgApplication;
                if (target != null)
                    target.Instance_PropertyChanged(sender, e);
            };
            LanguageContext.Instance.PropertyChanged += languageChanged;
        }

        /// <summary>
        /// Kept in a field so the finalizer removes the same delegate instance that was added.
        /// </summary>
        private readonly PropertyChangedEventHandler languageChanged;

        ~FormattedCfgApplication()
        {
            LanguageContext.Instance.PropertyChanged -= languageChanged; 
        }

        /// <summary>
        /// Formatting key ".Key"
        /// </summary>
        public override string Key { get {return "Application"; } }

        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Re-translates using the stored key; the Title setter raises a notification only if
            // the text changed.
            Title = LanguageDictionary.Current.Translate<string>(TitleKey, "Text");
        }

        public string Name { get; set; }

        private string title = null;
        /// <summary>
        /// Named Title
        /// </summary>
        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                // Equal values are ignored, so re-translating to identical text raises no
                // notification.
                if (value != title)
                {
                    title = value;
                    OnPropertyChanged("Title");
                }
            }
        }

        private string titleKey = null;
        public string TitleKey
        {
            get
            {
                return titleKey;
            }
            set
            {
                if (value != titleKey)
                {
                    titleKey = value;
                    OnPropertyChanged("TitleKey");
                    // Runs after the key is stored and its notification raised. Setting the same
                    // key again skips both steps.
                    Title = LanguageDictionary.Current.Translate<string>(TitleKey, "Text");
                }
            }
        }
    }
}
