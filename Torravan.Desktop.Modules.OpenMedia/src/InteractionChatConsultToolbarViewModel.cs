using System.ComponentModel;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.
	InteractionChatConsultToolbarView
{
	/// <summary>
	/// Interaction Chat Consult Toolbar View
	/// </summary>
	public class InteractionChatConsultToolbarViewModel : IInteractionChatConsultToolbarViewModel,
	                                                      IButtonStyle, INotifyPropertyChanged
	{
		#region Public events

		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="InteractionChatConsultToolbarViewModel"/> class.
		/// </summary>
		/// <param name="log">The log.</param>
		/// <param name="container">The container.</param>
		/// <param name="commandManager">The command manager.</param>
		public InteractionChatConsultToolbarViewModel(ILogger log, IUnityContainer container,
			ICommandManager commandManager)
		{
			// Save the parameters
			this.container = container;
			// Command chains are looked up once, by name, in the constructor; the view executes
			// them without resolving them again.
			this.commandManager = commandManager;
			// Instantiate the logger
			this.log = log.CreateChildLogger("InteractionChatConsultToolbarViewModel");

			// Log beginning constructor
			log.Debug("InteractionChatConsultToolbarViewModel()");

			// Initialize the chain of commands
			ReleaseChatConsultCommand = commandManager.
				GetChainOfCommandByName("InteractionChatConsultRelease");
			DeletePartyFromChatConsultationCommand = commandManager.
				GetChainOfCommandByName("InteractionChatReleasePartyFromConsult");
			// The view runs this chain synchronously before any release, passing a dictionary the
			// chain can mark with "PromptForEnd".
			PromptForEndChatConsultationCommand = commandManager.
				GetChainOfCommandByName("InteractionChatConsultPromptForEnd");
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Called when [property changed].
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		private void OnPropertyChanged(string propertyName)
		{
			// No-op when nothing is subscribed.
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion

		#region Public properties

		/// <summary>
		/// Interaction
		/// </summary>
		public IInteractionChatConsult Interaction
		{
			get
			{
				return interactionChatConsult;
			}
			set
			{
				// Notifies only on an actual change, so assigning the same interaction again does
				// not refresh the bindings.
				if (interactionChatConsult != value)
				{
					interactionChatConsult = value;
					OnPropertyChanged("Interaction");
				}
			}
		}

		/// <summary>
		/// Gets the release chat consult command.
		/// </summary>
		/// <value>The release chat consult command.</value>
		public IChainOfCommand ReleaseChatConsultCommand { get; private set; }

		/// <summary>
		/// Identifies the delete chat consult command.
		/// </summary>
		public IChainOfCommand DeletePartyFromChatConsultationCommand { get; private set; }

		/// <summary>
		/// Identifies the prompt for end chat consult command.
		/// </summary>
		public IChainOfCommand PromptForEndChatConsultationCommand { get; private set; }

		/// <summary>
		/// Gets the tool tip button end.
		/// </summary>
		/// <value>The tool tip button end.</value>
		public string ToolTipButtonEnd
		{
			// Built on every read and never announced through PropertyChanged, so a language or
			// shortcut change only shows after the binding re-reads it. It reuses the main chat's
			// end shortcut; {0} receives the converted shortcut text.
			get
			{
				// End Chat {0} Shortcut
				return string.Format((string)LanguageDictionary.Current.Translate(
									  "Windows.ToolbarChatConsultView.ButtonEnd", "ToolTip",
									 "End Chat Consult {0}", typeof(string)),
									 new ShortcutToStringConverter().Convert(
										 OpenMediaOptions.Default.ShortcutInteractionChatEnd,
										 null, null, null));
			}
		}

		/// <summary>
		/// Gets the properties name button end.
		/// </summary>
		/// <value>The properties name button end.</value>
		public string PropertiesNameButtonEnd
		{
			// Same resource key as the tooltip with the "Name" property; it supplies the
			// automation name of the end button.
			get
			{
				return string.Format((string)LanguageDictionary.Current.Translate(
									 "Windows.ToolbarChatConsultView.ButtonEnd", "Name",
									 "End Chat Consult {0}", typeof(string)),
									 new ShortcutToStringConverter().Convert(
										 OpenMediaOptions.Default.ShortcutInteractionChatEnd,
										 null, null, null));
			}
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		public void Initialize()
		{
		}

		/// <summary>
		/// Releases this instance.
		/// </summary>
		public void Release()
		{
		}
		#endregion

		#region Private properties

		private readonly IUnityContainer container;
		private readonly ICommandManager commandManager;
		private readonly ILogger log;
		private IInteractionChatConsult interactionChatConsult;
		/// <summary>
		/// Filled through IButtonStyle when the view calls HelperToolbarFramework.SetButtonStyle in
		/// Create.
		/// </summary>
		private ButtonStyle buttonStyle;
		#endregion

		#region Button Style

		/// <summary>
		/// Gets the button style.
		/// </summary>
		/// <value>The button style.</value>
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
		#endregion
	}
}
