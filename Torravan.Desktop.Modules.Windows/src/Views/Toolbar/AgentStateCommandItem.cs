/*
 * Represents one entry of the agent state toolbar menu: its action code, command, images, enabled
 * state, shortcut and a label translated from LanguageKey. The constructor subscribes to the
 * LanguageContext instance. Each language change re-reads Label, which translates the text again
 * and raises PropertyChanged when it differs. Release drops that subscription along with the image
 * and command references; until then the context holds the item through its handler. Of the
 * properties, only IsEnabled, ShortcutKey and Label raise change notifications.
 */
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.WPFCommon.Controls;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;
using System.Windows.Input;




namespace Torravan.Desktop.Modules.Windows.Views.Toolbar
{
    class AgentStateCommandItem : IAgentStateCommandItem, INotifyPropertyChanged
    {
        #region AgentStateCommandItem
        public AgentStateCommandItem()
        {
            LanguageContext.Instance.PropertyChanged += LanguageContextInstance_PropertyChanged;
        }

        public string ActionCode
        {
            get
            {
                return this.actionCode;
            }
            set
            {
                this.actionCode = value;
            }
        }

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public ICommand Command
        {
            get
            {
                return this.command;
            }
            set
            {
                this.command = value;
            }
        }

        public System.Windows.Controls.Image Image
        {
            get
            {
                return this.image;
            }
            set
            {
                image = value;
            }
        }

        public MagicImage MagicImage
        {
            get
            {
                return this.magicImage;
            }
            set
            {
                magicImage = value;
            }
        }

        public ActionCodeType ActionCodeType
        {
            get
            {
                return actionCodeType;
            }
            set
            {
                actionCodeType = value;
            }
        }

        public bool IsEnabled
        {
            get { return this.isEnabled; }
            set
            {
                // Notifies only on an actual change, so setting the same value again raises no
                // event.
                if (value != this.isEnabled)
                {
                    this.isEnabled = value;
                    this.OnPropertyChanged("IsEnabled");
                }
            }
        }


        /// <summary>
        /// Recomputes the text on every read rather than returning a cached value. With a Name, the
        /// Text entry of LanguageKey is formatted with the FormattedString of an
        /// IFormattedCfgActionCode, which is resolved from the shared container and given that
        /// Name. Without a Name, the plain translation is used. The result goes through the setter,
        /// so listeners are told only when the text actually changes.
        /// </summary>
        public string Label 
        {
            get
            {
                if (!string.IsNullOrEmpty(Name))
                {
                    var formattedObject = ContainerAccessPoint.Container.Resolve<IFormattedCfgActionCode>();
                    formattedObject.Name = this.Name;
                    Label = LanguageDictionary.Current.TranslateFormat(LanguageKey, "Text", formattedObject.FormattedString);
                    // The formatter is resolved on each read and released right after its string
                    // is used.
                    formattedObject.Release();
                }
                else
                {
                    Label = LanguageDictionary.Current.Translate<string>(LanguageKey, "Text");
                }
                return this.label;
            }
            set
            {
                if (this.label != value)
                {
                    this.label = value;
                    this.OnPropertyChanged("Label");
                }
            }
        }

        public KeyGesture ShortcutKey
        {
            get { return this.shortcutKey; }
            set
            {
                if(this.shortcutKey != value)
                {
                    this.shortcutKey = value;
                    this.OnPropertyChanged("ShortcutKey");
                }
            }
        }

        /// <summary>
        /// Pairs with the constructor: after this, language changes no longer refresh Label.
        /// </summary>
        public void Release()
        {
            LanguageContext.Instance.PropertyChanged -= LanguageContextInstance_PropertyChanged;
            Image = null;
            Command = null;
        }
        #endregion

        #region INotifyPropertyChanged members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string info)
        {
            var temp = PropertyChanged;
            if (temp != null)
            {
                temp(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion

        #region Variables
        protected string label;
        protected KeyGesture shortcutKey;
        protected string name;
        protected string actionCode;
        protected ICommand command;
        protected System.Windows.Controls.Image image;
        protected ActionCodeType actionCodeType;

        /// <summary>
        /// Label reads this key on every access, so a change takes effect at the next read or
        /// language change.
        /// </summary>
        public string LanguageKey
        {
            get { return languageKey; }
            set { languageKey = value; }
        }


        protected string languageKey;

        /// <summary>
        /// Reading Label is what refreshes it; the assignment only stores the value that the getter
        /// has already set.
        /// </summary>
        private void LanguageContextInstance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            label = this.Label;
        }

        protected bool isEnabled;
        protected MagicImage magicImage;

        #endregion
    }
} 
