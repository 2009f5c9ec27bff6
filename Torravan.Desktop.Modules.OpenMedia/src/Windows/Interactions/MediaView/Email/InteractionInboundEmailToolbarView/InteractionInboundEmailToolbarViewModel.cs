using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using System;
using System.ComponentModel;
using System.Globalization;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.InteractionInboundEmailToolbarView
{
	/// <summary>
	/// Class InteractionInboundEmailToolbarViewModel.
	/// </summary>
	class InteractionInboundEmailToolbarViewModel : IInteractionInboundEmailToolbarViewModel, IButtonStyle, INotifyPropertyChanged
	{
		private readonly IUnityContainer container;
		private readonly ICommandManager commandManager;
		private readonly IInteractionManager interactionManager;

		private readonly ILogger log;

		/// <summary>
		/// Initializes a new instance of the <see cref="InteractionInboundEmailToolbarViewModel"/> class.
		/// </summary>
		/// <param name="container">The container.</param>
		/// <param name="commandManager">The command manager.</param>
		/// <param name="interactionManager">The interaction manager.</param>
		/// <param name="log">The log.</param>
		public InteractionInboundEmailToolbarViewModel(IUnityContainer container, ICommandManager commandManager, IInteractionManager interactionManager, ILogger log)
		{
			this.container = container;
			this.commandManager = commandManager;
			this.interactionManager = interactionManager;
			this.log = log.CreateChildLogger("InteractionInboundEmailToolbarViewModel");

			log.Debug("InteractionInboundEmailToolbarViewModel()");

			// Commands are looked up by name once, in the constructor, and stay fixed for the life
			// of this view model.
			ReplyCommand = commandManager.GetChainOfCommandByName("InteractionEmailReply");
			CloseCommand = commandManager.GetChainOfCommandByName("InteractionEmailClose");
			MoveToWorkbinCommand = commandManager.GetChainOfCommandByName("InteractionEmailMoveToWorkbin");
			PrintCommand = commandManager.GetChainOfCommandByName("InteractionEmailPrint");
			PutBackCommand = commandManager.GetChainOfCommandByName("InteractionEmailPutBack");
			InLineForwardCommand = commandManager.GetChainOfCommandByName("InteractionEmailInLineForward");
			CompleteForwardCommand = commandManager.GetChainOfCommandByName("InteractionEmailForward");
		}

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			// With no subscribers nothing is raised.
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion

		#region IActiveAware

		private IInteractionInboundEmail inboundEmail = null;

		/// <summary>
		/// Gets the interaction.
		/// </summary>
		/// <value>The interaction.</value>
		public IInteractionInboundEmail Interaction
		{
			get
			{
				return inboundEmail;
			}
			set
			{
				// The check compares references, so assigning the same email again raises nothing
				// and does not rebuild the label.
				if (inboundEmail != value)
				{
					inboundEmail = value;
					OnPropertyChanged("Interaction");
					// Setting Interaction to null leaves the last save-in-workbin label and its
					// cached id as they were.
					if (inboundEmail != null)
					{
						// The label is built after the change notification, so listeners first see
						// the new interaction and then the updated label.
						InitSaveInWorkbinLabel();
					}
				}
			}
		}
		#endregion

		#region IInteractionEmailToolbarViewModel_new

		private string workbinIdLabel = null;
		private string saveInWorkbinLabel = null;
		/// <summary>
		/// Gets the name displayed for the commande "to save in current 
		/// selected workbin".
		/// </summary>
		/// <value>The save in workbin label.</value>
		public string SaveInWorkbinLabel
		{
			get
			{
				return saveInWorkbinLabel;
			}
			set
			{
				if (saveInWorkbinLabel != value)
				{
					saveInWorkbinLabel = value;
					// ToolTipSaveInWorkbin and PropertiesNameSaveInWorkbin are computed from this
					// label and have no setters, so bindings to them refresh only through these
					// extra notifications.
					OnPropertyChanged("SaveInWorkbinLabel");
					OnPropertyChanged("ToolTipSaveInWorkbin");
					OnPropertyChanged("PropertiesNameSaveInWorkbin");
				}
			}
		}
		/// <summary>
		/// Translated once, when the instance is created. A later change of
		/// LanguageDictionary.Current is not reflected unless the setter is called.
		/// </summary>
		private string putBackInQueueLabel = LanguageDictionary.Current.Translate<string>("Windows.ToolbarEmailView.PutBackInQueue", "Text");
		/// <summary>
		/// Gets the name of the putback in queue label.
		/// </summary>
		/// <value>The putback in queue label.</value>
		public string PutBackInQueueLabel
		{
			get
			{
				return putBackInQueueLabel;
			}
			set
			{
				if (putBackInQueueLabel != value)
				{
					putBackInQueueLabel = value;
					// The put-back tooltip and name are built from this label, so they are raised
					// here for the same reason.
					OnPropertyChanged("PutBackInQueueLabel");
					OnPropertyChanged("ToolTipPutBackInOriginalSource");
					OnPropertyChanged("PropertiesNamePutBackInOriginalSource");
				}
			}
		}

        /// <summary>
        /// Manages the InitSaveInWorkbinLabel
        /// </summary>
        /// <returns>System.String.</returns>
		protected string getSaveWorkbinId()
		{
			string workbinId = null;
			if (this.Interaction != null)
			{
				// The workbin the email came from wins. The default storage workbin is used only
				// when FromWorkbinId is null or empty, and its location output is not used here.
				if (string.IsNullOrEmpty(this.Interaction.FromWorkbinId))
				{
					string workbinLocation = null;
					workbinId = this.Interaction.GetDefaultStorageWorkbinId(out workbinLocation);
				}
				else
				{
					workbinId = this.Interaction.FromWorkbinId;
				}
			}
			return workbinId;
		}

		/// <summary>
		/// Initializes the name of the save in workbin.
		/// </summary>
		public void InitSaveInWorkbinLabel()
		{
			string workbinId = getSaveWorkbinId();
			// The cached id short-circuits only when it is non-empty and unchanged. A null or
			// empty id never matches, so each call with no workbin id rebuilds the label, and the
			// same id after a failed lookup is looked up again.
			if ((!string.IsNullOrEmpty(workbinIdLabel)) && workbinIdLabel == workbinId)
				return;
			workbinIdLabel = workbinId;
			IWorkbinObject workbin = null;
			if (!string.IsNullOrEmpty(workbinId))
			{
				// A non-empty id is required before the lookup, so an empty id never reaches
				// WorkbinUtils and leaves workbin null.
				workbin = WorkbinUtils.GetIWWorkbinByScriptName(container, workbinId);
			}
			string workbinFormatString = null;
			// A workbin with a null cfg is treated the same as a missing workbin: no formatted
			// name, and the cached id is reset below.
			if (workbin != null && workbin.cfg != null)
			{
				// A formatter is resolved from the container on each rebuild, and Release is
				// called on it once the text has been taken.
				IFormattedCfgInteractionWorkbin workbinFormat = container.Resolve<IFormattedCfgInteractionWorkbin>();

				workbinFormat.Name = workbin.cfg.GetName();
				workbinFormat.DisplayName = workbin.cfg.GetDisplayName();
				workbinFormat.AnnexValue = workbinFormat.GetAnnexValue(workbin.cfg.GetUserProperties()); ;
				// FormattedString is read before Release, so the text is taken while the resolved
				// formatter is still filled in.
				workbinFormatString = workbinFormat.FormattedString;

				workbinFormat.Release();
			}
			else //deleted workbin
			{
				// if there is no workbin anymore we should ask again the
				// default workbin.
				workbinIdLabel = null;
			}
			// Guarantees a non-null argument, so with no workbin the label becomes the format with
			// {0} left blank. For example, if the format is "Save in {0}" and the workbin formats
			// as "Drafts", the label is "Save in Drafts"; with no workbin it is "Save in ".
			if (string.IsNullOrEmpty(workbinFormatString))
				workbinFormatString = "";

			string format = LanguageDictionary.Current.Translate<string>("Windows.ToolbarEmailView.ButtonSaveInWorkbin", "ToolTip");
			// The invariant culture affects only how arguments are formatted. Here the only
			// argument is a string, so it does not change the result.
			SaveInWorkbinLabel = string.Format(CultureInfo.InvariantCulture, format, workbinFormatString);
		}
		#endregion

		#region IInteractionEmailToolbarViewModel

		/// <summary>
		/// Gets the reply command.
		/// </summary>
		/// <value>The reply command.</value>
		public IChainOfCommand ReplyCommand { get; private set; }

		/// <summary>
		/// Gets the close command.
		/// </summary>
		/// <value>The close command.</value>
		public IChainOfCommand CloseCommand { get; private set; }

		public IChainOfCommand MoveToWorkbinCommand { get; private set; }

		/// <summary>
		/// Gets the print Command
		/// </summary>
		public IChainOfCommand PrintCommand { get; private set; }

		public IChainOfCommand PutBackCommand { get; private set; }

		public IChainOfCommand InLineForwardCommand { get; private set; }

		public IChainOfCommand CompleteForwardCommand { get; private set; }


		#endregion

		#region ILoadable Members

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
		}

		#endregion

		#region Properties names & tooltips

		// Tooltip Reply

		/// <summary>
		/// Gets the properties name button reply.
		/// </summary>
		/// <value>The properties name button reply.</value>
		public string ToolTipButtonReply
		{
			get
			{
				// The third Translate argument is the fallback text when the key has no entry. {0}
				// receives the configured shortcut converted to text. These getters are recomputed
				// on every read and raise no notification, so a changed shortcut or language shows
				// only when the binding reads again.
				return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.ButtonReply", "ToolTip", "Reply {0}", typeof(string)), new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailReply, null, null, null));
			}
		}

		/// <summary>
		/// Gets the properties name button reply.
		/// </summary>
		/// <value>The properties name button reply.</value>
		public string PropertiesNameButtonReply
		{
			get
			{
				return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.ButtonReply", "Name", "Reply {0}", typeof(string)), new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailReply, null, null, null));
			}
		}

        // Tooltip Reply All

        /// <summary>
        /// Gets the properties name button reply all.
        /// </summary>
        /// <value>The properties name button reply all.</value>
		public string ToolTipButtonReplyAll
		{
			get
			{
				// The Reply All fallback text is the same as Reply's; only the key and the
				// shortcut differ.
				return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.ButtonReplyAll", "ToolTip", "Reply {0}", typeof(string)), new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailReplyAll, null, null, null));
			}
		}

		/// <summary>
		/// Gets the properties name button reply all.
		/// </summary>
		/// <value>The properties name button reply all.</value>
		public string PropertiesNameButtonReplyAll
		{
			get
			{
				return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.ButtonReplyAll", "Name", "Reply {0}", typeof(string)), new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailReplyAll, null, null, null));
			}
		}

		// Save in Workbin

		/// <summary>
		/// Gets the properties name save in workbin.
		/// </summary>
		/// <value>The properties name save in workbin.</value>
		public string ToolTipSaveInWorkbin
		{
			get
			{
				// {0} receives the current save-in-workbin label and {1} the save-in-workbin
				// shortcut text.
				string name = (string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.SaveInWorkbin", "ToolTip", "{}{0} {1}", typeof(string));
				return string.Format(name, SaveInWorkbinLabel, new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailSaveInWorkbin, null, null, null));
			}
		}

		/// <summary>
		/// Gets the properties name save in workbin.
		/// </summary>
		/// <value>The properties name save in workbin.</value>
		public string PropertiesNameSaveInWorkbin
		{
			get
			{
				string name = (string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.SaveInWorkbin", "Name", "{}{0} {1}", typeof(string));
				return string.Format(name, SaveInWorkbinLabel, new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailSaveInWorkbin, null, null, null));
			}
		}

		// Put Back

		/// <summary>
		/// Gets the name of the putback in original source.
		/// </summary>
		/// <value>The name of the putback in original source.</value>
		public string ToolTipPutBackInOriginalSource
		{
			get
			{
				// {0} receives PutBackInQueueLabel and {1} the put-back-to-origin-queue shortcut
				// text.
				string name = (string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.PutBackInOriginalSource", "ToolTip", "{}{0} {1}", typeof(string));
				return string.Format(name, PutBackInQueueLabel, new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailPutBackToOriginQueue, null, null, null));
			}
		}

		/// <summary>
		/// Gets the name of the putback in original source.
		/// </summary>
		/// <value>The name of the putback in original source.</value>
		public string PropertiesNamePutBackInOriginalSource
		{
			get
			{
				string name = (string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.PutBackInOriginalSource", "Name", "{}{0} {1}", typeof(string));
				return string.Format(name, PutBackInQueueLabel, new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailPutBackToOriginQueue, null, null, null));
			}
		}

		// Transfer

		/// <summary>
		/// Gets the properties name button transfer.
		/// </summary>
		/// <value>The properties name button transfer.</value>
		public string ToolTipButtonTransfer
		{
			get
			{
				return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.ButtonTransfer", "ToolTip", "Transfer {0}", typeof(string)), new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailTransfer, null, null, null));
			}
		}

		/// <summary>
		/// Gets the properties name button transfer.
		/// </summary>
		/// <value>The properties name button transfer.</value>
		public string PropertiesNameButtonTransfer
		{
			get
			{
				return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.ButtonTransfer", "Name", "Transfer {0}", typeof(string)), new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailTransfer, null, null, null));
			}
		}

		// InLine Forward
		/// <summary>
		/// Gets the Menu Header button InLine Forward.
		/// </summary>
		/// <value>The properties name button InLine Forward.</value>
		public string MenuHeaderButtonInLineForward
		{
			get
			{
				// The menu header reads the same ToolTip entry and fallback as
				// ToolTipButtonInLineForward, so both always show the same text.
				return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.ButtonInLineForward", "ToolTip", "In Line Forward the email to External Resource {0}", typeof(string)), new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailInLineForward, null, null, null));
			}
		}
		/// <summary>
		/// Gets the tooltip button InLine Forward.
		/// </summary>
		/// <value>The properties name button InLine Forward.</value>
		public string ToolTipButtonInLineForward
		{
			get
			{
				return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.ButtonInLineForward", "ToolTip", "In Line Forward the email to External Resource {0}", typeof(string)), new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailInLineForward, null, null, null));
			}
		}

		/// <summary>
		/// Gets the properties name button InLine Forward.
		/// </summary>
		/// <value>The properties name button InLine Forward.</value>
		public string PropertiesNameButtonInLineForward
		{
			get
			{
				return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.ButtonInLineForward", "Name", "In Line Forward the email to External Resource {0}", typeof(string)), new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailInLineForward, null, null, null));
			}
		}

		// Forward
		/// <summary>
		/// Gets the Menu Header button Forward.
		/// </summary>
		/// <value>The properties name button Forward.</value>
		public string MenuHeaderButtonForward
		{
			get
			{
				// The menu header reads the same ToolTip entry and fallback as
				// ToolTipButtonForward, so both always show the same text.
				return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.ButtonForward", "ToolTip", "Forward the email to External Resource {0}", typeof(string)), new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailForward, null, null, null));
			}
		}
		/// <summary>
		/// Gets the tooltip button Forward.
		/// </summary>
		/// <value>The properties name button Forward.</value>
		public string ToolTipButtonForward
		{
			get
			{
				return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.ButtonForward", "ToolTip", "Forward the email to External Resource {0}", typeof(string)), new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailForward, null, null, null));
			}
		}

		/// <summary>
		/// Gets the properties name button Forward.
		/// </summary>
		/// <value>The properties name button Forward.</value>
		public string PropertiesNameButtonForward
		{
			get
			{
				return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.ButtonForward", "Name", "Forward the email to External Resource {0}", typeof(string)), new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailForward, null, null, null));
			}
		}

		//		CompleteForward
		/// <summary>
		/// Gets the tooltip button CompleteForward.
		/// </summary>
		/// <value>The properties name button CompleteForward.</value>
		public string ToolTipButtonCompleteForward
		{
			get
			{
				return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.ButtonCompleteForward", "ToolTip", "Complete the Forward to External Resource {0}", typeof(string)), new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailCompleteForward, null, null, null));
			}
		}

		/// <summary>
		/// Gets the properties name button Complete Forward.
		/// </summary>
		/// <value>The properties name button CompleteForward.</value>
		public string PropertiesNameButtonCompleteForward
		{
			get
			{
				return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.ButtonCompleteForward", "Name", "Complete the Forward to External Resource {0}", typeof(string)), new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailCompleteForward, null, null, null));
			}
		}
		// Cancel Complete Forward

		/// <summary>
		/// Gets the tooltip button Cancel CompleteForward.
		/// </summary>
		/// <value>The properties name button CompleteForward.</value>
		public string ToolTipButtonCancelForward
		{
			get
			{
				return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.ButtonCancelForward", "ToolTip", "Cancel the Forward to External Resource {0}", typeof(string)), new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailCancelForward, null, null, null));
			}
		}

		/// <summary>
		/// Gets the properties name Cancel complete Forward.
		/// </summary>
		/// <value>The properties name Cancel CompleteForward.</value>
		public string PropertiesNameButtonCancelForward
		{
			get
			{
				return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.ButtonCancelForward", "Name", "Cancel the Forward to External Resource {0}", typeof(string)), new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailCancelForward, null, null, null));
			}
		}

		// Print

		/// <summary>
		/// Gets the properties name button Print.
		/// </summary>
		/// <value>The properties name button Print.</value>
		public string ToolTipButtonPrint
		{
			get
			{
				return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.ButtonPrint", "ToolTip", "Print {0}", typeof(string)), new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailPrint, null, null, null));
			}
		}

		/// <summary>
		/// Gets the properties name button Print.
		/// </summary>
		/// <value>The properties name button Print.</value>
		public string PropertiesNameButtonPrint
		{
			get
			{
				return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.ButtonPrint", "Name", "Print {0}", typeof(string)), new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailPrint, null, null, null));
			}
		}

		#endregion


		#region IButtonStyle Members

		/// <summary>
		/// Starts at the default ButtonStyle value until the view sets it.
		/// </summary>
		private ButtonStyle buttonStyle;

		/// <summary>
		/// Gets or sets the type of the button.
		/// Design in XAML
		/// </summary>
		/// <value>The type of the button.</value>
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
					// Setting the same style again raises no notification.
					buttonStyle = value;
					OnPropertyChanged("ButtonStyle");
				}
			}
		}

		#endregion
	}
}
