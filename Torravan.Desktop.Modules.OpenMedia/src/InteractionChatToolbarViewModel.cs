using System.ComponentModel;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.
	InteractionChatToolbarView
{
	/// <summary>
	/// Interaction Chat Toolbar View
	/// </summary>
	public class InteractionChatToolbarViewModel : IInteractionChatToolbarViewModel,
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
		/// Initializes a new instance of the <see cref="InteractionChatToolbarViewModel"/> class.
		/// </summary>
		/// <param name="log">The log.</param>
		/// <param name="container">The container.</param>
		/// <param name="commandManager">The command manager.</param>
		public InteractionChatToolbarViewModel(ILogger log, IUnityContainer container,
			ICommandManager commandManager)
		{
			// Save the parameters
			this.container = container;
			// Only ReleaseChatCommand is resolved here; transfer and conference chains are looked
			// up by the view each time they run.
			this.commandManager = commandManager;
			// Instantiate the logger
			this.log = log.CreateChildLogger("InteractionChatToolbarViewModel");

			// Log beginning constructor
			log.Debug("InteractionChatToolbarViewModel()");

			// Initialize the chain of commands
			ReleaseChatCommand = commandManager.
				GetChainOfCommandByName("InteractionChatDisconnectChat");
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
		public IInteractionChat Interaction
		{
			get
			{
				return interactionChat;
			}
			set
			{
				// Raises PropertyChanged only on an actual change of interaction.
				if (interactionChat != value)
				{
					interactionChat = value;
					OnPropertyChanged("Interaction");
				}
			}
		}

		/// <summary>
		/// Gets the release chat command.
		/// </summary>
		/// <value>The release chat command.</value>
		public IChainOfCommand ReleaseChatCommand { get; private set; }

		/// <summary>
		/// Gets the tool tip button end.
		/// </summary>
		/// <value>The tool tip button end.</value>
		public string ToolTipButtonEnd
		{
			// Rebuilt on every read with no change notification. The "End Chat {0}" default gets
			// the converted end shortcut in place of {0}.
			get
			{
				// End Chat {0} Shortcut
				return string.Format((string)LanguageDictionary.Current.Translate(
									  "Windows.ToolbarChatView.ButtonEnd", "ToolTip",
									 "End Chat {0}", typeof(string)),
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
			// Same key with the "Name" property; it feeds the automation name of the end button.
			get
			{
				return string.Format((string)LanguageDictionary.Current.Translate(
									 "Windows.ToolbarChatView.ButtonEnd", "Name",
									 "End Chat {0}", typeof(string)),
									 new ShortcutToStringConverter().Convert(
										 OpenMediaOptions.Default.ShortcutInteractionChatEnd,
										 null, null, null));
			}
		}

		/// <summary>
		/// Gets the tool tip button transfer.
		/// </summary>
		/// <value>The tool tip button transfer.</value>
		public string ToolTipButtonTransfer
		{
			// Uses the transfer shortcut option, so the caption follows that option rather than
			// the end shortcut.
			get
			{
				// Instant Chat Transfer {0} Shortcut
				return string.Format((string)LanguageDictionary.Current.Translate(
									  "Windows.ToolbarChatView.ButtonTransfer", "ToolTip",
									 "Instant Chat Transfer {0}", typeof(string)),
									 new ShortcutToStringConverter().Convert(
										 OpenMediaOptions.Default.ShortcutInteractionChatTransfer,
										 null, null, null));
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
				return string.Format((string)LanguageDictionary.Current.Translate(
									  "Windows.ToolbarChatView.ButtonTransfer", "Name",
									 "Instant Chat Transfer {0}", typeof(string)),
									 new ShortcutToStringConverter().Convert(
										 OpenMediaOptions.Default.ShortcutInteractionChatTransfer,
										 null, null, null));
			}
		}

		/// <summary>
		/// Gets the tool tip button conference.
		/// </summary>
		/// <value>The tool tip button conference.</value>
		public string ToolTipButtonConference
		{
			get
			{
				// Instant Chat Conference {0} Shortcut
				return string.Format((string)LanguageDictionary.Current.Translate(
									  "Windows.ToolbarChatView.ButtonConference", "ToolTip",
									 "Instant Chat Conference {0}", typeof(string)),
									 new ShortcutToStringConverter().Convert(
										 OpenMediaOptions.Default.ShortcutInteractionChatConference,
										 null, null, null));
			}
		}

		/// <summary>
		/// Gets the properties name button conference.
		/// </summary>
		/// <value>The properties name button conference.</value>
		public string PropertiesNameButtonConferencer
		{
			// The XAML binds to this exact property name, so a rename must change the binding too.
			get
			{
				return string.Format((string)LanguageDictionary.Current.Translate(
									  "Windows.ToolbarChatView.ButtonConference", "Name",
									 "Instant Chat Conference {0}", typeof(string)),
									 new ShortcutToStringConverter().Convert(
										 OpenMediaOptions.Default.ShortcutInteractionChatConference,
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
		private IInteractionChat interactionChat;
		/// <summary>
		/// Set through IButtonStyle by HelperToolbarFramework.SetButtonStyle during Create.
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
