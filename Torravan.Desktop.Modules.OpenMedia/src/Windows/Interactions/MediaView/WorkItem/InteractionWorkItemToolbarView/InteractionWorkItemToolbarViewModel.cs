/*
 * Supplies the work item toolbar's tooltips, image resource keys and command chains. Each text or
 * key is first looked up under a media-specific key (the default key plus "." plus the
 * interaction's MediaType) and falls back to the shared default key. The chosen key is cached
 * behind a per-property flag. The move-to-workbin tooltip is the only stored text:
 * InitMoveToWorkbinToolTip rebuilds it with the destination workbin's name when the interaction
 * changes or the view asks. Initialize and Release pair a subscription to language changes that
 * re-raises the tooltip notifications.
 */
using System;
using System.Windows;
using System.ComponentModel;
using Tomers.WPF.Localization;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Presentation.Regions;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.WorkItem.InteractionWorkItemToolbarView
{
    internal class InteractionWorkItemToolbarViewModel : IInteractionWorkItemToolbarViewModel, IButtonStyle
	{
		#region Private Fields

		private readonly IUnityContainer container;
		private readonly ICommandManager commandManager;
		private IInteractionOpenMedia interaction;

		/// <summary>
		/// Each flag records that its key has been chosen. None is reset when Interaction changes,
		/// so each key comes from the MediaType of the first non-null interaction this instance
		/// sees.
		/// </summary>
		private bool isInitializedToolTip;
		private bool isInitializedMoveToToolTip;
		private bool isInitializedPutBackToolTip;
		private string toolTipKey;
		private string moveToToolTipKey;
		private string putBackToolTipKey;

		/// <summary>
		/// Holds the workbin id the current MoveToWorkbinToolTip was built for. Null forces the
		/// next InitMoveToWorkbinToolTip call to rebuild.
		/// </summary>
		private string workbinIdToolTip;
		private string moveToWorkbinToolTip;

		/// <summary>
		/// These are the base translation keys. A media-specific variant appends "." and the
		/// MediaType, e.g. "Windows.ToolbarWorkitemView.ButtonTransfer.workitem".
		/// </summary>
		private string defaultKey = "Windows.ToolbarWorkitemView.ButtonTransfer";
		private string moveTodefaultKey = "Windows.ToolbarWorkitemView.ButtonMoveToWorkbin";
		private string putBackdefaultKey = "Windows.ToolbarWorkitemView.ButtonPutBackToOriginalSource";

		// Image Source
		private bool isInitializedImageSource;
		private string transferImageSourceKey;
		private bool isInitializedMoveToImageSource;
		private string imageSourceMoveToKey;
		private bool isInitializedPutBackInOriginalSourceImageSource;
		private string imageSourcePutBackInOriginalSourceKey;

		#endregion Private Fields

		#region Public Constructors

		public InteractionWorkItemToolbarViewModel(IUnityContainer container, ICommandManager commandManager)
		{
			this.container = container;
			this.commandManager = commandManager;

			// Both chains are fetched once by name here and reused by every execution from the
			// view.
			MoveToWorkbinCommand = commandManager.GetChainOfCommandByName("InteractionWorkItemMoveToWorkbin");
			PutBackCommand = commandManager.GetChainOfCommandByName("InteractionWorkitemPutBackToOriginalSource");

		}

		#endregion Public Constructors

		#region IInteractionWorkItemToolbarViewModel Members

		public IInteractionOpenMedia Interaction
		{
			get
			{
				return interaction;
			}
			set
			{
				// This is a reference comparison, so re-setting the same instance raises nothing.
				// A new value raises notifications for each derived tooltip and image key. It
				// calls InitMoveToWorkbinToolTip directly because that tooltip is stored rather
				// than computed; its setter raises the notification itself.
				if (interaction != value)
				{
					interaction = value;
					OnPropertyChanged("Interaction");

					// Transfer
					OnPropertyChanged("TransferToolTip");
					OnPropertyChanged("TransferImageSourceKey");

					// MoveToWorkBin
					InitMoveToWorkbinToolTip();
					OnPropertyChanged("MoveToWorkbinImageSourceKey");

					// PutBackToOriginalSource
					OnPropertyChanged("PutBackToOriginalSourceToolTip");
					OnPropertyChanged("PutBackInOriginalSourceImageSourceKey");
				}
			}
		}

		// TransferToolTip

		#region TransferToolTip

		public string TransferToolTip
		{
			get
			{
				// The converted shortcut is appended after a leading space, so the returned
				// tooltip always ends with it.
				string strShortcut = string.Format(" {0}", new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionWorkItemTransfer, null, null, null));

				if (Interaction != null)
				{

					// Probes the media-specific key: a non-empty translation keeps that key,
					// otherwise defaultKey is cached. For example, MediaType workitem with no
					// translation for "...ButtonTransfer.workitem" caches defaultKey.
					if (!isInitializedToolTip)
					{
						string keyTemplate = string.Format("{0}.{1}", defaultKey, Interaction.MediaType);
						string value = LanguageDictionary.Current.Translate<string>(keyTemplate, "ToolTip");
						if (!string.IsNullOrEmpty(value))
						{
							toolTipKey = keyTemplate;
						}
						else
						{
							toolTipKey = defaultKey;
						}
						isInitializedToolTip = true;
					}
					return LanguageDictionary.Current.Translate<string>(toolTipKey, "ToolTip") + strShortcut;
				}

				// Without an interaction the default key is used directly, and the cached choice
				// is left untouched.
				return LanguageDictionary.Current.Translate<string>(defaultKey, "ToolTip") + strShortcut;
			}
		}

		#endregion

		// MoveToWorkbin

		#region MoveToWorkbinToolTip

		public string MoveToWorkbinToolTip
		{
			get
			{
				return moveToWorkbinToolTip;
			}
			set
			{
				// Assigning equal text raises nothing. ToolTipSaveInWorkbin and
				// PropertiesNameSaveInWorkbin are notified as well, because both are formatted
				// from this value.
				if (moveToWorkbinToolTip != value)
				{
					moveToWorkbinToolTip = value;

					OnPropertyChanged("MoveToWorkbinToolTip");
					OnPropertyChanged("ToolTipSaveInWorkbin");
					OnPropertyChanged("PropertiesNameSaveInWorkbin");
				}
			}
		}

		/// <summary>
		/// The destination is the workbin the interaction came from when FromWorkbinId is set,
		/// otherwise the interaction's default storage workbin (its option name is discarded). The
		/// result is null with no interaction.
		/// </summary>
		protected string getMoveToWorkbinId()
		{
			string workbinId = null;

			if (Interaction != null)
			{
				if (string.IsNullOrEmpty(Interaction.FromWorkbinId))
				{
					// Getting Default Storage Workbin
					string defaultStorageWorkbinOptionName = null;
					workbinId = Interaction.GetDefaultStorageWorkbinId(out defaultStorageWorkbinOptionName);
				}
				else
				{
					workbinId = Interaction.FromWorkbinId;
				}
			}

			return workbinId;
		}

		public void InitMoveToWorkbinToolTip()
		{
			string strShortcut = string.Format(" {0}", new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionWorkItemMoveToWorkbin, null, null, null));

			if (Interaction != null)
			{
				// For faster tooltip
				string workbinIdWithCurrentWorkers = getMoveToWorkbinId();
				// The rebuild is skipped only when a non-empty cached id equals the current one.
				// For example, a first call with id wb1 caches wb1 and builds the text, and a
				// later call with wb1 returns at once; a call with wb2 or with an empty id
				// rebuilds.
				if (!(string.IsNullOrEmpty(workbinIdToolTip) == false && workbinIdToolTip == workbinIdWithCurrentWorkers))
				{
					//  MoveToWorkbinToolTip
					workbinIdToolTip = workbinIdWithCurrentWorkers;

					IWorkbinObject destWorkbinObj = null;

					if (string.IsNullOrEmpty(workbinIdWithCurrentWorkers) == false)
					{
						// Looks the workbin up by script name through the container. An empty id
						// skips the lookup and leaves destWorkbinObj null.
						destWorkbinObj = WorkbinUtils.GetIWWorkbinByScriptName(container, workbinIdWithCurrentWorkers);
					}

					string workbinScriptName = null;

					if (destWorkbinObj != null && destWorkbinObj.cfg != null)
					{
						workbinScriptName = destWorkbinObj.cfg.GetDisplayName();
					}
					else
					{
						// If the workbin or its configuration is not found, the cached id is
						// cleared so the next call retries the lookup.
						workbinIdToolTip = null;
					}
					if (string.IsNullOrEmpty(workbinScriptName))
					{
						// An empty name, never null, is passed into the template when no display
						// name is available.
						workbinScriptName = "";
					}

					if (!isInitializedMoveToToolTip)
					{
						string keyTemplate = string.Format("{0}.{1}", moveTodefaultKey, Interaction.MediaType);
						string value = LanguageDictionary.Current.Translate<string>(keyTemplate, "ToolTip");
						if (!string.IsNullOrEmpty(value))
						{
							moveToToolTipKey = keyTemplate;
						}
						else
						{
							moveToToolTipKey = moveTodefaultKey;
						}
						isInitializedMoveToToolTip = true;
					}

					// The template's {0} receives the workbin display name, followed by the
					// shortcut text.
					MoveToWorkbinToolTip = string.Format(LanguageDictionary.Current.Translate<string>(moveToToolTipKey, "ToolTip"), workbinScriptName) + strShortcut;
				}
			}
			else
			{
				// Without an interaction the default template is filled with "?" in place of a
				// workbin name.
				MoveToWorkbinToolTip = string.Format(LanguageDictionary.Current.Translate<string>(moveTodefaultKey, "ToolTip"), "?") + strShortcut;
			}
		}

		#endregion

		// PutBackToOriginalSourceToolTip

		#region PutBackToOriginalSourceToolTip

		public string PutBackToOriginalSourceToolTip
		{
			get
			{
				string strShortcut = string.Format(" {0}", new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionWorkItemPutBackToOriginQueue, null, null, null));

				if (Interaction != null)
				{
					// Same probe-and-cache step as TransferToolTip, using putBackdefaultKey.
					if (!isInitializedPutBackToolTip)
					{
						string keyTemplate = string.Format("{0}.{1}", putBackdefaultKey, Interaction.MediaType);
						string value = LanguageDictionary.Current.Translate<string>(keyTemplate, "ToolTip");
						if (!string.IsNullOrEmpty(value))
						{
							putBackToolTipKey = keyTemplate;
						}
						else
						{
							putBackToolTipKey = putBackdefaultKey;
						}
						isInitializedPutBackToolTip = true;
					}

					return LanguageDictionary.Current.Translate<string>(putBackToolTipKey, "ToolTip") + strShortcut;
				}

				return LanguageDictionary.Current.Translate<string>(putBackdefaultKey, "ToolTip") + strShortcut;
			}
		}

		#endregion

		// TransferImageSource

		#region TransferImageSourceImageSource

		public System.Windows.Media.ImageSource TransferImageSource
		{
			// Always returns null; the image choice is carried by TransferImageSourceKey.
			get
			{
				return null;
			}
		}

		#endregion

		#region TransferImageSourceKey

		public string TransferImageSourceKey
		{
			get
			{
				if (Interaction != null)
				{
					if (!isInitializedImageSource)
					{
						string keyTemplate = string.Format("{0}.{1}", defaultKey, Interaction.MediaType);

						string keyImageUrl = LanguageDictionary.Current.Translate<string>(keyTemplate, "ImageUrl");
						string value = LanguageDictionary.Current.Translate<string>(keyTemplate, "ResourceKey");
						isInitializedImageSource = true;
						// Keeps the media-specific key when either its ImageUrl or its ResourceKey
						// translation is non-empty. The default key applies only when both are
						// empty.
						if (!(string.IsNullOrEmpty(keyImageUrl) && string.IsNullOrEmpty(value)))
						{
							transferImageSourceKey = keyTemplate;
						}
						else
						{
							transferImageSourceKey = defaultKey;
						}
					}
					return transferImageSourceKey;
				}
				return null;
			}
		}

		#endregion

		// MoveToWorkbinImageSource

		#region MoveToWorkbinImageSourceImageSource

		public System.Windows.Media.ImageSource MoveToWorkbinImageSource
		{
			get
			{
				return null;
			}
		}

		#endregion

		#region MoveToWorkbinImageSourceKey

		public string MoveToWorkbinImageSourceKey
		{
			get
			{
				if (Interaction != null)
				{
					if (!isInitializedMoveToImageSource)
					{
						string keyTemplate = string.Format("{0}.{1}", moveTodefaultKey, Interaction.MediaType);
						string keyImageUrl = LanguageDictionary.Current.Translate<string>(keyTemplate, "ImageUrl");
						string value = LanguageDictionary.Current.Translate<string>(keyTemplate, "ResourceKey");
						isInitializedMoveToImageSource = true;
						if (!(string.IsNullOrEmpty(keyImageUrl) && string.IsNullOrEmpty(value)))
						{
							imageSourceMoveToKey = keyTemplate;
						}
						else
						{
							imageSourceMoveToKey = moveTodefaultKey;
						}
						// Returns the same cached key as the path below; only the first call
						// computes it.
						return imageSourceMoveToKey;
					}
					return imageSourceMoveToKey;
				}
				return null;
			}
		}

		#endregion

		// PutBackInOriginalSourceImageSource

		#region PutBackInOriginalSourceImageSourceImageSource

		public System.Windows.Media.ImageSource PutBackInOriginalSourceImageSource
		{
			get
			{
				return null;
			}
		}

		#endregion

		#region PutBackInOriginalSourceImageSourceKey

		public string PutBackInOriginalSourceImageSourceKey
		{
			get
			{
				if (Interaction != null)
				{
					if (!isInitializedPutBackInOriginalSourceImageSource)
					{
						string keyTemplate = string.Format("{0}.{1}", putBackdefaultKey, Interaction.MediaType);
						string keyImageUrl = LanguageDictionary.Current.Translate<string>(keyTemplate, "ImageUrl");
						string value = LanguageDictionary.Current.Translate<string>(keyTemplate, "ResourceKey");
						isInitializedPutBackInOriginalSourceImageSource = true;
						if (!(string.IsNullOrEmpty(keyImageUrl) && string.IsNullOrEmpty(value)))
						{
							imageSourcePutBackInOriginalSourceKey = keyTemplate;
						}
						else
						{
							imageSourcePutBackInOriginalSourceKey = putBackdefaultKey;
						}
					}
					// Returns null until an interaction is set, and afterwards returns the key
					// chosen on the first call.
					return imageSourcePutBackInOriginalSourceKey;
				}
				return null;
			}
		}

		#endregion

		/// <summary>
		/// Set once in the constructor; the view passes these chains to
		/// Utils.ExecuteAsynchronousCommand.
		/// </summary>
		public IChainOfCommand MoveToWorkbinCommand { get; private set; }

		public IChainOfCommand PutBackCommand { get; private set; }

		public void Initialize()
		{
			// The subscription keeps this view model referenced by LanguageContext.Instance until
			// Release runs.
			LanguageContext.Instance.PropertyChanged += new PropertyChangedEventHandler(Instance_PropertyChanged);
		}

		public void Release()
		{
			// A new delegate instance still removes the earlier one, because delegates compare
			// equal by target and method.
			LanguageContext.Instance.PropertyChanged -= new PropertyChangedEventHandler(Instance_PropertyChanged);
		}

		#endregion IInteractionWorkItemToolbarViewModel Members
		#region Типы локализации

		public string PropertiesNameButtonTransfer
		{
			//  PropertySummary:
			//      Category = Group;
			//      Percent = 0%;
			//      Multilanguage = Dynamic;
			//  HelpToTranslator:
			//      Displays the name of a transfer option. %1 is bound to the Shortcut key sequence.

			get
			{
				// The fallback text "Transfer {0}" receives the converted transfer shortcut.
				return string.Format(
					LanguageDictionary.Current.Translate<string>(this.defaultKey, "Name", "Transfer {0}", typeof(string)),
					new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionWorkItemTransfer, null, null, null));
			}
		}

		public string ToolTipSaveInWorkbin
		{
			//  PropertySummary:
			//      Category = Group;
			//      Percent = 0%;
			//      Multilanguage = Dynamic;
			//  HelpToTranslator:
			//      Displays the tooltip of the option to store the workitem in the workbin. %1 will be the name of the workbin.

			get
			{
				// Uses the stored MoveToWorkbinToolTip as {0}, so this text changes whenever the
				// setter replaces that tooltip.
				return string.Format(
					LanguageDictionary.Current.Translate<string>("Windows.ToolbarWorkitemView.SaveInWorkbin", "ToolTip", "{}{0}", typeof(string)),
					this.MoveToWorkbinToolTip);
			}
		}

		public string PropertiesNameSaveInWorkbin
		{
			//  PropertySummary:
			//      Category = Group;
			//      Percent = 0%;
			//      Multilanguage = Dynamic;
			//  HelpToTranslator:
			//       Displays the name of the workbin option. %1 will be the name of the workbin.

			get
			{
				return string.Format(
					LanguageDictionary.Current.Translate<string>("Windows.ToolbarWorkitemView.SaveInWorkbin", "Name", "{}{0}", typeof(string)),
					this.MoveToWorkbinToolTip);
			}
		}

		public string ToolTipPutBackInOriginalSource
		{
			//  PropertySummary:
			//      Category = Group;
			//      Percent = 0%;
			//      Multilanguage = Dynamic;
			//  HelpToTranslator:
			//      Displays the tooltip of the Put Back in Original Queue option. %1 will be the name of the original queue.

			get
			{
				// Formatted from PutBackToOriginalSourceToolTip under the same SaveInWorkbin
				// translation key as ToolTipSaveInWorkbin.
				return string.Format(
					LanguageDictionary.Current.Translate<string>("Windows.ToolbarWorkitemView.SaveInWorkbin", "ToolTip", "{}{0}", typeof(string)),
					this.PutBackToOriginalSourceToolTip);
			}
		}

		public string PropertiesNamePutBackInOriginalSource
		{
			//  PropertySummary:
			//      Category = Group;
			//      Percent = 0%;
			//      Multilanguage = Dynamic;
			//  HelpToTranslator:
			//      Displays the tooltip of the option to store a workitem in the original queue. %1 will be the name of that queue.

			get
			{
				return string.Format(
					LanguageDictionary.Current.Translate<string>("Windows.ToolbarWorkitemView.SaveInWorkbin", "Name", "{}{0}", typeof(string)),
					this.PutBackToOriginalSourceToolTip);
			}
		}

		#endregion

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion INotifyPropertyChanged Members

		/// <summary>
		/// On any language change the three tooltip names are re-raised. TransferToolTip and
		/// PutBackToOriginalSourceToolTip recompute in their getters. MoveToWorkbinToolTip returns
		/// its stored text until InitMoveToWorkbinToolTip rebuilds it. The cached keys are not
		/// probed again.
		/// </summary>
		private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Transfer
			OnPropertyChanged("TransferToolTip");
			// MoveToWorkBin
			OnPropertyChanged("MoveToWorkbinToolTip");
			// PutBackToOriginalSource
			OnPropertyChanged("PutBackToOriginalSourceToolTip");
		}

        #region IButtonStyle Members

        /// <summary>
        /// Assigned through the context's SetButtonStyle call in the view's Create. Only a
        /// different value raises ButtonStyle.
        /// </summary>
        public ButtonStyle ButtonStyle
        {
            get
            {
                return buttonStyle;
            }
            set
            {
                if (buttonStyle != value)
                {
                    buttonStyle = value;
                    OnPropertyChanged("ButtonStyle");
                }
            }
        }

        private ButtonStyle buttonStyle;
        #endregion
    }
}
