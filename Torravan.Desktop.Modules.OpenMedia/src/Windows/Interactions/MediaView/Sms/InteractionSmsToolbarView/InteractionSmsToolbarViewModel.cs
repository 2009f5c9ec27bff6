/*
 * View model behind the SMS toolbar. It holds the current interaction and the delete command
 * chain, which it fetches by name once at construction. It also exposes localized tooltips and
 * accessible names that combine a translated text with the configured keyboard shortcut, plus the
 * button style. Setting Interaction raises change notifications for both Interaction and
 * TransferToolTip, because the tooltip text depends on the interaction's media type. The choice of
 * tooltip key is cached the first time it is computed with an interaction present, and it is never
 * reset.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Media;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Torravan.Desktop.WPFCommon;
using Microsoft.Practices.Unity;
using Torravan.Desktop.WPFCommon.Controls;
using Tomers.WPF.Localization;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsToolbarView
{
    public class InteractionSmsToolbarViewModel : IInteractionSmsToolbarViewModel, IButtonStyle, INotifyPropertyChanged
    {
        private readonly IUnityContainer container;
        private readonly ICommandManager commandManager;
        private readonly ILogger log;

        private IInteractionSms interactionSms;
		private bool isInitializedToolTip = false;
		string toolTipKey;
		/// <summary>
		/// Base translation key. A media-specific variant is formed by appending "." and the media
		/// type, for example "Windows.ToolbarSmsView.ButtonTransfer.sms".
		/// </summary>
		string defaultKey = "Windows.ToolbarSmsView.ButtonTransfer";

        public InteractionSmsToolbarViewModel(ILogger log, IUnityContainer container, ICommandManager commandManager)
        {
            this.container = container;
            this.commandManager = commandManager;
            this.log = log.CreateChildLogger("InteractionSmsToolbarViewModel");
            log.Debug("InteractionSmsToolbarViewModel()");
            // Resolved once, so a chain registered under "InteractionSmsDelete" after construction
            // is not picked up.
            DeleteSmsCommand = commandManager.GetChainOfCommandByName("InteractionSmsDelete");
        }

        public IInteractionSms Interaction
        {
            get
            {
                return interactionSms;
            }
            set
            {
                // Reference comparison, so assigning the same object again raises no
                // notifications.
                if (interactionSms != value)
                {
                    interactionSms = value;
                    OnPropertyChanged("Interaction");
                    // Listeners bound to TransferToolTip must re-read it, because the key choice
                    // depends on Interaction.MediaType.
                    OnPropertyChanged("TransferToolTip");
                }
            }
        }

        public IChainOfCommand DeleteSmsCommand { get; private set; }
        public IChainOfCommand TransferSmsCommand { get; private set; }

        #region IView Members

        public void Initialize()
        {

        }
        public void Release()
        {

        }
        #endregion

       public string TransferToolTip
        {
            get
            {
				// The shortcut text gets a leading space so it can be appended directly, for
				// example "<translated text> <shortcut>".
				string hotkey = string.Format(" {0}", new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionSmsTransfer, null, null, null));

				if (Interaction != null)
				{
					// Runs once. If the media-specific key translates to a non-empty string it is
					// kept; otherwise the base key is kept. A later interaction with a different
					// media type still uses this first choice.
					if(!isInitializedToolTip)
					{
						string auxKey = string.Format(defaultKey + ".{0}", Interaction.MediaType);
						string toolTip = LanguageDictionary.Current.Translate<string>(auxKey, "ToolTip");
						if (!string.IsNullOrEmpty(toolTip))
						{
							toolTipKey = auxKey;
						}
						else
						{
							toolTipKey = defaultKey;
						}
						isInitializedToolTip = true;
					}

					return LanguageDictionary.Current.Translate<string>(toolTipKey, "ToolTip") + hotkey;
				}
				else
				{
					// Without an interaction the base key is used, and nothing is cached, so a
					// later interaction still triggers the media-specific lookup.
					return LanguageDictionary.Current.Translate<string>(defaultKey, "ToolTip") + hotkey;
				}
            }
        }

        public ImageSource TransferImageSource
        {
            get
            {
                // Always null.
                return null;
            }
        }

        public string ToolTipButtonDelete
        {
            get
            {
                // The fallback text "Delete SMS {0}" is used when no translation exists; {0}
                // receives the formatted delete shortcut.
                return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarSmsView.ButtonDelete", "ToolTip", "Delete SMS {0}", typeof(string)), new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionSmsDelete, null, null, null));
            }
        }
        public string PropertiesNameButtonDelete
        {
            get
            {
                return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarSmsView.ButtonDelete", "Name", "Delete SMS {0}", typeof(string)), new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionSmsDelete, null, null, null));
            }
        }
        public string PropertiesNameButtonTransfer
        {
            get
            {
                return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarSmsView.ButtonTransfer", "Name", "SMS Transfer {0}", typeof(string)), new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionSmsTransfer, null, null, null));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // Checked so that raising a notification with no subscribers does not throw.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region IButtonStyle

        ButtonStyle buttonStyle;
        public ButtonStyle ButtonStyle
        {
            get
            {
                return buttonStyle;
            }
            set
            {
                // Notifies only on an actual change of value.
                if (buttonStyle != value)
                {
                    buttonStyle = value;
                    OnPropertyChanged("ButtonStyle");
                }
            }
        }
        #endregion        
    }
}
