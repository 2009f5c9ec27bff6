namespace Torravan.Desktop.Modules.Voice.Windows.Interactions.MediaView.InteractionVoiceToolbarView
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Input;
	using System.Windows.Threading;

	using Torravan.Desktop.Infrastructure;
	using Torravan.Desktop.Infrastructure.Commands;
	using Torravan.Desktop.Infrastructure.Inputs;
	using Torravan.Desktop.Infrastructure.ViewManager;
	using Torravan.Desktop.Modules.Voice.Model.Interactions;
	using Torravan.Desktop.Modules.Windows;
	using Torravan.Desktop.Modules.Windows.Interactions;
	using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
	using Torravan.Desktop.WPFCommon;
	using Torravan.Desktop.WPFCommon.Controls;
	using Torravan.Platform.Commons.Logging;

	using Microsoft.Practices.Unity;

	using Tomers.WPF.Localization;

	/// <summary>
	/// Interaction logic for InteractionVoiceToolbarView.xaml
	/// </summary>
	public partial class InteractionVoiceToolbarView : ToolBar, IInteractionVoiceToolbarView, IView, System.ComponentModel.INotifyPropertyChanged, ISortableItem
	{
		#region Variables
		/// <summary>
		/// The container.
		/// </summary>
		private readonly IUnityContainer container;

		/// <summary>
		/// The log.
		/// </summary>
		private readonly ILogger log;

		/// <summary>
		/// The view manager.
		/// </summary>
		private readonly IViewManager viewManager;

		/// <summary>
		/// The timer used to buffer the typed DTMF digits.
		/// </summary>
		private DispatcherTimer dtmfDigitInputTimer;

		/// <summary>
		/// The DTMF typing timeout in milliseconds.
		/// </summary>
		private int dtmfDigitInputTimeout;

		/// <summary>
		/// The buffered DTMF digits.
		/// </summary>
		private string dtmfBufferStr;

		/// <summary>
		/// The accepted DTMF characters.
		/// </summary>
		private string[] dtmfCharacters = new string[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "*", "#" };
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="InteractionVoiceToolbarView"/> class.
		/// </summary>
		/// <param name="container">Reference to the container.</param>
		/// <param name="log">Reference to the log facility.</param>
		/// <param name="voicePresentationModel">Reference to the voice presentation model.</param>
		/// <param name="viewManager">The view manager.</param>
		public InteractionVoiceToolbarView(IUnityContainer container,
			ILogger log,
			IInteractionVoiceToolbarViewModel voicePresentationModel,
			IViewManager viewManager)
		{
			this.container = container;
			// A child logger is created so entries from this view carry its own name.
			this.log = log.CreateChildLogger("InteractionVoiceToolbarView");
			this.log.Debug("InteractionVoiceToolbarView()");
			this.viewManager = viewManager;
			this.Model = voicePresentationModel;

			InitializeComponent();
			this.dtmfDigitInputTimer = new DispatcherTimer();
			this.dtmfDigitInputTimeout = VoiceOptions.Default.DtmfTypingTimeout;
			// A timeout of zero turns buffering off. Each digit is then sent on its own as soon as
			// it is typed or clicked, and no Tick handler is attached.
			if (this.dtmfDigitInputTimeout == 0)
			{
				// The Tag records whether the Tick handler was attached. The input handlers and
				// Destroy read it to choose buffering and to detach only what was attached.
				this.dtmfDigitInputTimer.Tag = "Disabled";
			}
			else
			{
				this.dtmfDigitInputTimer.Tag = "Enabled";
				this.dtmfDigitInputTimer.Tick += this.DtmfTypingTimerTick;
				// The timeout is read once and taken as milliseconds. For example, 500 gives an
				// interval of half a second. Later changes to the option do not reach this view.
				this.dtmfDigitInputTimer.Interval = new TimeSpan(
					0,
					0,
					0,
					0,
					this.dtmfDigitInputTimeout);
			}
			
			// NaN width and height mean automatic size, so the toolbar fits its buttons.
			this.Width = double.NaN;
			this.Height = double.NaN;

			// These bindings route each command raised within this element to the matching
			// handlers. Hold, resume, transfer and the others are reached through them as well as
			// through the buttons' Click handlers.
			CommandBindings.AddRange(new List<CommandBinding>
			{
				new CommandBinding(AnswerCallRoutedCommand, this.ExecutedAnswerCallCommand, this.CanExecuteAnswerCallCommand),
				new CommandBinding(ReleaseCallRoutedCommand, this.ExecutedReleaseCallCommand, this.CanExecuteReleaseCallCommand),
				new CommandBinding(ReconnectCallRoutedCommand, this.ExecutedReconnectCommand, this.CanExecuteReconnectCommand),
				new CommandBinding(HoldCallRoutedCommand, this.ExecutedHoldCallCommand, this.CanExecuteHoldCallCommand),
				new CommandBinding(ResumeCallRoutedCommand, this.ExecutedResumeCallCommand, this.CanExecuteResumeCallCommand),
				new CommandBinding(SingleStepTransferRoutedCommand, this.ExecutedSingleStepTransferCommand, this.CanExecuteSingleStepTransferCommand),
				new CommandBinding(SingleStepConferenceRoutedCommand, this.ExecutedSingleStepConferenceCommand, this.CanExecuteSingleStepConferenceCommand),
				new CommandBinding(StartRecordingCallRoutedCommand, this.ExecutedStartRecordingCallCommand, this.CanExecuteStartRecordingCallCommand),
				new CommandBinding(StopRecordingCallRoutedCommand, this.ExecutedStopRecordingCallCommand, this.CanExecuteStopRecordingCallCommand)
			});
		}
		#endregion

		#region Methodes

		/// <summary>
		/// Event Handler for Tick Event of DtmfTypingTimer. When dtmfTypingTimer expires, we send
		/// collected Dtmf digits in dtmfBufferString
		/// </summary>
		/// <param name="sender">Standard Event Argument.</param>
		/// <param name="e">Standard Event Argument</param>
		private void DtmfTypingTimerTick(object sender, EventArgs e)
		{
			// A DispatcherTimer repeats until stopped, so the Stop below is what keeps a second
			// tick from sending the cleared buffer. The buffer is read into the command parameters
			// before it is cleared.
			SendDTMF(this.dtmfBufferStr);
			// Clearing to null is enough, because string concatenation treats null as empty: null
			// + "5" gives "5".
			this.dtmfBufferStr = null;
			this.dtmfDigitInputTimer.Stop();
		}

		/// <summary>
		/// Gets or sets the context.
		/// </summary>
		public object Context { get; set; }

		/// <summary>
		/// Method called when the smart part is created by the view manager.
		/// </summary>
		public void Create()
		{
			if (this.log.IsDebugEnabled)
			{
				this.log.Debug("Create");
			}

			var ctx = this.Context as IDictionary<string, object>;

			var interaction = ctx.TryGetValue("Interaction") as IInteractionVoice;
			// The interaction is set before the button styles, Load and key bindings, so that they
			// all see the interaction this toolbar serves.
			this.Model.Interaction = interaction;

			// Register the key binding to allow to get the command
			var keyboardManager = this.container.Resolve<IKeyboardManager>();
			// Key bindings are registered against this view and must be unregistered in Destroy
			// with the same instance.
			keyboardManager.RegisterCommandAndKeyBinding(this);
			
			// Set the button style
			HelperToolbarFramework.SetButtonStyle(ctx, this.Model);

			// Custom views must exist before the visibility handlers are registered and the flag
			// is computed below, since both only see views already in the region.
			this.viewManager.InstantiateViewsInRegion(this, "InteractionVoiceCustomButtonRegion");
			this.Model.Load();

			this.RegisterCustomRegionVisibility();

			// Update the visibility property of the custom region.
			this.UpdateCustomRegionVisibility();
		}

		/// <summary>
		/// Register the IsVisibleChanged event handler on the views of the custom region.
		/// </summary>
		private void RegisterCustomRegionVisibility()
		{
			try
			{
				var elements = this.viewManager.GetAllViewsInRegion(this, "InteractionVoiceCustomButtonRegion");
				if (elements != null)
				{
					foreach (UIElement uiElement in elements)
					{
						if (null != uiElement)
						{
							// Each region view is watched so the visibility flag follows views
							// that are shown or hidden later.
							uiElement.IsVisibleChanged += this.uiElement_IsVisibleChanged;
						}
					}
				}
			}
			catch (Exception ex)
			{
				this.log.Error("Exception while registering IsVisibleChanged listener on uiElement.", ex);
				// If registration fails, the region is treated as having visible elements, so it
				// stays shown.
				this.Model.AreThereVisibleElementsInCustomRegion = true;
			}
		}

		/// <summary>
		/// Unregister the IsVisiblechanged event handler.
		/// </summary>
		private void UnregisterCustomRegionVisibility()
		{
			try
			{
				var elements = this.viewManager.GetAllViewsInRegion(this, "InteractionVoiceCustomButtonRegion");
				if (elements != null)
				{
					foreach (UIElement uiElement in elements)
					{
						if (null != uiElement)
						{
							uiElement.IsVisibleChanged -= this.uiElement_IsVisibleChanged;
						}
					}
				}
			}
			catch (Exception ex)
			{
				this.log.Error("Exception while removing IsVisibleChanged listener on uiElement.", ex);
			}
		}

		/// <summary>
		/// Updates visibility attribute of the custom region.
		/// </summary>
		private void UpdateCustomRegionVisibility()
		{
			try
			{
				// A null list leaves the flag as it was. An empty list, or one with no visible
				// element, sets it to false.
				var elements = this.viewManager.GetAllViewsInRegion(this, "InteractionVoiceCustomButtonRegion");
				if (elements != null)
				{
					var foundVisibleElement = false;
					foreach (UIElement uiElement in elements)
					{
						if (null != uiElement && uiElement.Visibility == Visibility.Visible)
						{
							this.Model.AreThereVisibleElementsInCustomRegion = true;
							foundVisibleElement = true;
							break;
						}
					}
					if (!foundVisibleElement)
					{
						this.Model.AreThereVisibleElementsInCustomRegion = false;
					}
				}
			}
			catch (Exception ex)
			{
				this.log.Error("Exception while calculating visibility for elements within CustomButtonRegion", ex);
				// On failure the region is kept shown rather than hidden.
				this.Model.AreThereVisibleElementsInCustomRegion = true;
			}
		}

		/// <summary>
		/// Handles the IsVisibleChanged event of the uiElement control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
		private void uiElement_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var uiElement = sender as UIElement;
			// An element becoming visible is enough to set the flag. Otherwise the whole region is
			// scanned again, since another element may still be visible. The check reads
			// Visibility rather than IsVisible.
			if (uiElement != null && uiElement.Visibility == Visibility.Visible)
			{
				this.Model.AreThereVisibleElementsInCustomRegion = true;
			}
			else
			{
				this.UpdateCustomRegionVisibility();
			}
		}

		/// <summary>
		/// Destroys this instance.
		/// </summary>
		[SuppressMessage("Microsoft.Practices.Composite.Presentation", "CA1709", Justification="Used to avoid a direct reference throw the GUI. Defined to improve the usability.")]
		public void Destroy()
		{
			if (this.log.IsDebugEnabled)
			{
				this.log.Debug("Destroy");
			}

			// Unregister the key binding
			var keyboardManager = this.container.Resolve<IKeyboardManager>();
			// Shortcuts are removed first, so none can reach a view that is being torn down.
			keyboardManager.UnregisterCommandAndKeyBinding(this);

			// The handler is detached only when it was attached in the constructor. Once it is
			// gone, no tick sends the digits still held in the buffer.
			if (this.dtmfDigitInputTimer.Tag == "Enabled")
			{
				this.dtmfDigitInputTimer.Tick -= this.DtmfTypingTimerTick;
			}

			// Unload runs while Model still returns the view model; Model is set to null only at
			// the end.
			this.Model.Unload();
			// This must run before the region views are removed, because after removal the region
			// no longer lists them and their IsVisibleChanged handlers could not be detached.
			UnregisterCustomRegionVisibility();
			this.viewManager.RemoveAllViewsInRegion(this, "InteractionVoiceCustomButtonRegion");
			
			// remove reference to context
			this.Context = null;

			// remove reference to presentation model
			this.Model = null;
		}

		#endregion

		#region CircularDependency  CommandParameter Builder

		/// <summary>
		/// Gets the sort index of the component, used to display the elements in
		/// a proper sorted way.
		/// </summary>
		/// <returns>The positive sort index.</returns>
		public int SortIndex
		{
			get
			{
				// This fixed index sets the toolbar's place among sortable items relative to their
				// own indexes.
				return 50;
			}
		}

		#endregion

		#region Update UI part

		/// <summary>
		/// Provides properties for the Voice Actions.
		/// </summary>
		/// <value>The model.</value>
		public IInteractionVoiceToolbarViewModel Model
		{
			// DataContext holds the view model. The as-cast returns null if the DataContext holds
			// anything else, which the CanExecute checks guard against.
			get { return this.DataContext as IInteractionVoiceToolbarViewModel; }
			set
			{
				this.DataContext = value;
			}
		}

		/// <summary>
		/// Gets the ToolTip button answer.
		/// </summary>
		/// <value>The tool tip button answer.</value>
		public string ToolTipButtonAnswer
		{
			get
			{
				// The translated template has a {0} slot that takes the shortcut text from the
				// converter. The third argument is the text used when no translation exists for
				// the key.
				return string.Format(
					(string)LanguageDictionary.Current.Translate(
						"Windows.VoiceView.ButtonAnswer", "ToolTip", "Answer the incoming call {0}", typeof(string)),
					new ShortcutToStringConverter().Convert(VoiceOptions.Default.ShortcutInteractionVoiceAnswerCall, null, null, null));
			}
		}

		/// <summary>
		/// Gets the properties name button answer.
		/// </summary>
		/// <value>The properties name button answer.</value>
		public string PropertiesNameButtonAnswer
		{
			get
			{
				// The Name entry shares the key of the tooltip and differs only in the property
				// read.
				return string.Format(
					(string)LanguageDictionary.Current.Translate(
						"Windows.VoiceView.ButtonAnswer", "Name", "Answer the incoming call {0}", typeof(string)),
					new ShortcutToStringConverter().Convert(VoiceOptions.Default.ShortcutInteractionVoiceAnswerCall, null, null, null));
			}
		}

		/// <summary>
		/// Gets the ToolTip button release.
		/// </summary>
		/// <value>The tool tip button release.</value>
		public string ToolTipButtonRelease
		{
			get
			{
				return string.Format(
					(string)LanguageDictionary.Current.Translate(
						"Windows.VoiceView.ButtonRelease", "ToolTip", "End call {0}", typeof(string)),
					new ShortcutToStringConverter().Convert(VoiceOptions.Default.ShortcutInteractionVoiceReleaseCall, null, null, null));
			}
		}

		/// <summary>
		/// Gets the properties name button release.
		/// </summary>
		/// <value>The properties name button release.</value>
		public string PropertiesNameButtonRelease
		{
			get
			{
				return string.Format(
					(string)LanguageDictionary.Current.Translate(
						"Windows.VoiceView.ButtonRelease", "Name", "End call {0}", typeof(string)),
					new ShortcutToStringConverter().Convert(VoiceOptions.Default.ShortcutInteractionVoiceReleaseCall, null, null, null));
			}
		}

		/// <summary>
		/// Gets the ToolTip button Reconnect.
		/// </summary>
		/// <value>The tool tip button Reconnect.</value>
		public string ToolTipButtonReconnect
		{
			get
			{
				return string.Format(
					(string)LanguageDictionary.Current.Translate(
						"Windows.VoiceView.ButtonReconnect", "ToolTip", "End call {0}", typeof(string)),
					new ShortcutToStringConverter().Convert(VoiceOptions.Default.ShortcutInteractionVoiceReconnectCall, null, null, null));
			}
		}

		/// <summary>
		/// Gets the properties name button reconnect.
		/// </summary>
		/// <value>The properties name button reconnect.</value>
		public string PropertiesNameButtonReconnect
		{
			get
			{
				return string.Format(
					(string)LanguageDictionary.Current.Translate(
						"Windows.VoiceView.ButtonReconnect", "Name", "End call {0}", typeof(string)),
					new ShortcutToStringConverter().Convert(VoiceOptions.Default.ShortcutInteractionVoiceReconnectCall, null, null, null));
			}
		}

		/// <summary>
		/// Gets the ToolTip button hold call.
		/// </summary>
		/// <value>The tool tip button hold call.</value>
		public string ToolTipButtonHoldCall
		{
			get
			{
				return string.Format(
					(string)LanguageDictionary.Current.Translate(
						"Windows.VoiceView.ButtonHoldCall", "ToolTip", "Hold the call {0}", typeof(string)),
					new ShortcutToStringConverter().Convert(VoiceOptions.Default.ShortcutInteractionVoiceHoldCall, null, null, null));
			}
		}

		/// <summary>
		/// Gets the properties name button hold call.
		/// </summary>
		/// <value>The properties name button hold call.</value>
		public string PropertiesNameButtonHoldCall
		{
			get
			{
				return string.Format(
					(string)LanguageDictionary.Current.Translate(
						"Windows.VoiceView.ButtonHoldCall", "Name", "Hold the call {0}", typeof(string)),
					new ShortcutToStringConverter().Convert(VoiceOptions.Default.ShortcutInteractionVoiceHoldCall, null, null, null));
			}
		}

		/// <summary>
		/// Gets the ToolTip button resume.
		/// </summary>
		/// <value>The tool tip button resume.</value>
		public string ToolTipButtonResume
		{
			get
			{
				return string.Format(
					(string)LanguageDictionary.Current.Translate(
						"Windows.VoiceView.ButtonResume", "ToolTip", "Resume the call {0}", typeof(string)),
					new ShortcutToStringConverter().Convert(VoiceOptions.Default.ShortcutInteractionVoiceResumeCall, null, null, null));
			}
		}

		/// <summary>
		/// Gets the properties name button resume.
		/// </summary>
		/// <value>The properties name button resume.</value>
		public string PropertiesNameButtonResume
		{
			get
			{
				return string.Format(
					(string)LanguageDictionary.Current.Translate(
						"Windows.VoiceView.ButtonResume", "Name", "Resume the call {0}", typeof(string)),
					new ShortcutToStringConverter().Convert(VoiceOptions.Default.ShortcutInteractionVoiceResumeCall, null, null, null));
			}
		}

		/// <summary>
		/// Gets the ToolTip button single step transfer.
		/// </summary>
		/// <value>The tool tip button single step transfer.</value>
		public string ToolTipButtonSingleStepTransfer
		{
			get
			{
				return string.Format(
					(string)LanguageDictionary.Current.Translate(
						"Windows.VoiceView.ButtonSingleStepTransfer", "ToolTip", "Instant call Transfer {0}", typeof(string)),
					new ShortcutToStringConverter().Convert(VoiceOptions.Default.ShortcutInteractionVoiceSingleStepTransfer, null, null, null));
			}
		}

		/// <summary>
		/// Gets the properties name button single step transfer.
		/// </summary>
		/// <value>The properties name button single step transfer.</value>
		public string PropertiesNameButtonSingleStepTransfer
		{
			get
			{
				return string.Format(
					(string)LanguageDictionary.Current.Translate(
						"Windows.VoiceView.ButtonSingleStepTransfer", "Name", "Instant call Transfer {0}", typeof(string)),
					new ShortcutToStringConverter().Convert(VoiceOptions.Default.ShortcutInteractionVoiceSingleStepTransfer, null, null, null));
			}
		}

		/// <summary>
		/// Gets the ToolTip button single step conference.
		/// </summary>
		/// <value>The tool tip button single step conference.</value>
		public string ToolTipButtonSingleStepConference
		{
			get
			{
				return string.Format(
					(string)LanguageDictionary.Current.Translate(
						"Windows.VoiceView.ButtonSingleStepConference", "ToolTip", "Instant call Conference {0}", typeof(string)),
					new ShortcutToStringConverter().Convert(VoiceOptions.Default.ShortcutInteractionVoiceSingleStepConference, null, null, null));
			}
		}

		/// <summary>
		/// Gets the properties name button single step conference.
		/// </summary>
		/// <value>The properties name button single step conference.</value>
		public string PropertiesNameButtonSingleStepConference
		{
			get
			{
				return string.Format(
					(string)LanguageDictionary.Current.Translate(
						"Windows.VoiceView.ButtonSingleStepConference", "Name", "Instant call Conference {0}", typeof(string)),
					new ShortcutToStringConverter().Convert(VoiceOptions.Default.ShortcutInteractionVoiceSingleStepConference, null, null, null));
			}
		}

		/// <summary>
		/// Gets the ToolTip button record call.
		/// </summary>
		/// <value>The tool tip button record call.</value>
		public string ToolTipButtonStartRecordingCall
		{
			get
			{
				return string.Format(
					(string)LanguageDictionary.Current.Translate(
						"Windows.VoiceView.ButtonStartRecordingCall", "ToolTip", "Record the Call {0}", typeof(string)),
					new ShortcutToStringConverter().Convert(VoiceOptions.Default.ShortcutInteractionVoiceStartRecordingCall, null, null, null));
			}
		}

		/// <summary>
		/// Gets the properties name button record call.
		/// </summary>
		/// <value>The properties name button record call.</value>
		public string PropertiesNameButtonStartRecordingCall
		{
			get
			{
				return string.Format(
					(string)LanguageDictionary.Current.Translate(
						"Windows.VoiceView.ButtonStartRecordingCall", "Name", "Record the Call {0}", typeof(string)),
					new ShortcutToStringConverter().Convert(VoiceOptions.Default.ShortcutInteractionVoiceStartRecordingCall, null, null, null));
			}
		}

		/// <summary>
		/// Gets the ToolTip button stop recording call.
		/// </summary>
		/// <value>The tool tip button stop recording call.</value>
		public string ToolTipButtonStopRecordingCall
		{
			get
			{
				return string.Format(
					(string)LanguageDictionary.Current.Translate(
						"Windows.VoiceView.ButtonStopRecordingCall", "ToolTip", "Stop recording the Call {0}", typeof(string)),
					new ShortcutToStringConverter().Convert(VoiceOptions.Default.ShortcutInteractionVoiceStopRecordingCall, null, null, null));
			}
		}

		/// <summary>
		/// Gets the properties name button stop recording call.
		/// </summary>
		/// <value>The properties name button stop recording call.</value>
		public string PropertiesNameButtonStopRecordingCall
		{
			get
			{
				return string.Format(
					(string)LanguageDictionary.Current.Translate(
						"Windows.VoiceView.ButtonStopRecordingCall", "Name", "Stop recording the Call {0}", typeof(string)),
					new ShortcutToStringConverter().Convert(VoiceOptions.Default.ShortcutInteractionVoiceStopRecordingCall, null, null, null));
			}
		}

		/// <summary>
		/// Gets the ToolTip button Report Bad Quality Of Media Command.
		/// </summary>
		/// <value>The tool tip button Report Bad Quality Of Media Command.</value>
		public string ToolTipButtonReportBadQualityOfMediaCommand
		{
			get
			{
				// This action has no shortcut, so the translation is used as it stands, with no
				// slot to fill.
				return (string)LanguageDictionary.Current.Translate(
					"Windows.VoiceView.ButtonReportBadQualityOfMediaCommand", "ToolTip", "Report Bad Quality of voice", typeof(string));
			}
		}
		/// <summary>
		/// Gets the properties name button report bad quality of media command.
		/// </summary>
		/// <value>The properties name button report bad quality of media command.</value>
		public string PropertiesNameButtonReportBadQualityOfMediaCommand
		{
			get
			{
				return (string)LanguageDictionary.Current.Translate(
					"Windows.VoiceView.ButtonReportBadQualityOfMediaCommand", "Name", "Report Bad Quality of voice", typeof(string));
			}
		}
		#endregion Update UI part

		#region RoutedCommand
		#region RoutedUICommand

		/// <summary>
		/// RoutedUICommand to answer a call
		/// </summary>
		public static RoutedUICommand AnswerCallRoutedCommand = new RoutedUICommand
		{ Text = "InteractionVoiceToolbarView.AnswerCallRoutedCommand" };

		/// <summary>
		/// RoutedUICommand to release a call
		/// </summary>
		public static RoutedUICommand ReleaseCallRoutedCommand = new RoutedUICommand
		{ Text = "InteractionVoiceToolbarView.ReleaseCallRoutedCommand" };

		/// <summary>
		/// RoutedUICommand to Reconnect a call
		/// </summary>
		public static RoutedUICommand ReconnectCallRoutedCommand = new RoutedUICommand
		{ Text = "InteractionVoiceToolbarView.ReconnectCallRoutedCommand" };

		/// <summary>
		/// RoutedUICommand to Hold a call
		/// </summary>
		public static RoutedUICommand HoldCallRoutedCommand = new RoutedUICommand
		{ Text = "InteractionVoiceToolbarView.HoldCallRoutedCommand" };

		/// <summary>
		/// RoutedUICommand to Resume a call
		/// </summary>
		public static RoutedUICommand ResumeCallRoutedCommand = new RoutedUICommand
		{ Text = "InteractionVoiceToolbarView.ResumeCallRoutedCommand" };

		/// <summary>
		/// RoutedUICommand for single step transfer
		/// </summary>
		public static RoutedUICommand SingleStepTransferRoutedCommand = new RoutedUICommand
		{ Text = "InteractionVoiceToolbarView.SingleStepTransferRoutedCommand" };

		/// <summary>
		/// RoutedUICommand for single step conference
		/// </summary>
		public static RoutedUICommand SingleStepConferenceRoutedCommand = new RoutedUICommand
		{ Text = "InteractionVoiceToolbarView.SingleStepConferenceRoutedCommand" };

		/// <summary>
		/// RoutedUICommand to StartRecording a call
		/// </summary>
		public static RoutedUICommand StartRecordingCallRoutedCommand = new RoutedUICommand
		{ Text = "InteractionVoiceToolbarView.StartRecordingCallRoutedCommand" };

		/// <summary>
		/// RoutedUICommand to PauseRecording a call
		/// </summary>
		public static RoutedUICommand PauseRecordingCallRoutedCommand = new RoutedUICommand
		{ Text = "InteractionVoiceToolbarView.PauseRecordingCallRoutedCommand" };

		/// <summary>
		/// RoutedUICommand to ResumeRecording a call
		/// </summary>
		public static RoutedUICommand ResumeRecordingCallRoutedCommand = new RoutedUICommand
		{ Text = "InteractionVoiceToolbarView.ResumeRecordingCallRoutedCommand" };

		/// <summary>
		/// RoutedUICommand to StopRecording a call
		/// </summary>
		public static RoutedUICommand StopRecordingCallRoutedCommand = new RoutedUICommand
		{ Text = "InteractionVoiceToolbarView.StopRecordingCallRoutedCommand" };

		#endregion

		/// <summary>
		/// Occurs when [property changed].
		/// </summary>
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Called when [property changed].
		/// </summary>
		/// <param name="info">The info.</param>
		protected void OnPropertyChanged(string info)
		{
			// With no subscribers the event is not raised.
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(info));
			}
		}
		#endregion

		#region DTMF callbacks

		/// <summary>
		/// Popup DTMF opened.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The event data.</param>
		private void popupDTMF_Opened(object sender, EventArgs e)
		{
			// Focus goes to the read-only text box so that typed keys raise PreviewTextInput on
			// the popup. The box never inserts text itself; only the handlers append digits.
			Keyboard.Focus(this.textBlockDTMF);
		}

        /// <summary>
		/// Handles the preview text input.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.Input.TextCompositionEventArgs"/> instance containing the event data.</param>
		private void popupDTMF_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			// Only text that is exactly one of the twelve accepted characters passes. Longer
			// compositions and any other character are ignored, apart from Escape.
			if (this.dtmfCharacters.Contains(e.Text))
			{
				// The text box shows every digit typed while the pad is open, including digits
				// already sent. The buffer holds only those still waiting.
				this.textBlockDTMF.Text += e.Text;
				if (this.dtmfDigitInputTimer.Tag == "Enabled")
				{
					// Restarting the timer on every digit means the buffer goes out only after a
					// pause of the full timeout since the last digit. For example, with a timeout
					// of 1000 and the digits 1, 2 and 3 typed 300 ms apart, one send of "123"
					// happens 1000 ms after the 3.
					this.dtmfBufferStr += e.Text;
					this.dtmfDigitInputTimer.Stop();
					this.dtmfDigitInputTimer.Start();
				}
				else
				{
					SendDTMF(e.Text);
				}
			}
			else if (e.Text.Length > 0 && e.Text[0] == 27)
			{
				// IsOpen binds two way by default, so closing the popup here also unchecks
				// buttonDTMF.
				this.popupDTMF.IsOpen = false;
			}
		}

		/// <summary>
		/// Handles the MouseUp event of the popupDTMF control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
		private void popupDTMF_MouseUp(object sender, MouseButtonEventArgs e)
		{
			// Marking mouse-up as handled stops it from routing up from the pad to the toolbar and
			// its parents.
			e.Handled = true;
		}

		/// <summary>
		/// Handles the Click event of the buttonDTMF control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
		private void buttonDTMF_Click(object sender, RoutedEventArgs e)
		{
			// If the click came from a control other than the twelve keys, result stays empty, and
			// an empty string is appended and buffered or sent.
			var result = string.Empty;
			var src = e.Source as Button;
			if (src == this.buttonDTMF0)
			{
				result = "0";
			}
			else if (src == this.buttonDTMF1)
			{
				result = "1";
			}
			else if (src == this.buttonDTMF2)
			{
				result = "2";
			}
			else if (src == this.buttonDTMF3)
			{
				result = "3";
			}
			else if (src == this.buttonDTMF4)
			{
				result = "4";
			}
			else if (src == this.buttonDTMF5)
			{
				result = "5";
			}
			else if (src == this.buttonDTMF6)
			{
				result = "6";
			}
			else if (src == this.buttonDTMF7)
			{
				result = "7";
			}
			else if (src == this.buttonDTMF8)
			{
				result = "8";
			}
			else if (src == this.buttonDTMF9)
			{
				result = "9";
			}
			else if (src == this.buttonDTMFStar)
			{
				result = "*";
			}
			else if (src == this.buttonDTMFSharp)
			{
				result = "#";
			}

			// Append digit to the string      
			this.textBlockDTMF.Text += result;
			if (this.dtmfDigitInputTimer.Tag == "Enabled")
			{
				this.dtmfBufferStr += result;
				this.dtmfDigitInputTimer.Stop();
				this.dtmfDigitInputTimer.Start();
			}
			else
			{
				SendDTMF(result);
			}
		}

		/// <summary>
		/// Sends the DTMF.
		/// </summary>
		/// <param name="result">String containing DTMF digits</param>
		private void SendDTMF(string result)
		{
			// The interaction goes under CommandParameter and the digits under DtmfDigits. The
			// digits may be a single key or a whole buffered sequence.
			Utils.ExecuteAsynchronousCommand(
				Model.SendDTMFCommand, new Dictionary<string, object>
				{
					{"CommandParameter", Model.Interaction},
					{"DtmfDigits", result}
				});
		}

		/// <summary>
		/// Handles the Click event of the buttonCloseDTMFPopup control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
		private void buttonCloseDTMFPopup_Click(object sender, RoutedEventArgs e)
		{
			// Only the display is cleared. Digits still buffered are sent when the timer ticks.
			this.textBlockDTMF.Clear();
			this.popupDTMF.IsOpen = false;
		}

		#endregion DTMF callbacks

		#region Events

		/// <summary>
		/// AnswerCallCommand event, CommandParameter is the interaction
		/// </summary>
		/// <param name="sender">Sender parameter.</param>
		/// <param name="e">The event data.</param>
		private void AnswerCallCommand_Click(object sender, RoutedEventArgs e)
		{
			// The event argument is null on this path as well.
			this.ExecutedAnswerCallCommand(sender, null);
		}

		/// <summary>
		/// Executed the AnswerCall command for a interaction
		/// </summary>
		/// <param name="sender">Sender parameter.</param>
		/// <param name="e">Executed Routed Event Argument.</param>
		private void ExecutedAnswerCallCommand(object sender, ExecutedRoutedEventArgs e)
		{
			Utils.ExecuteAsynchronousCommand(
				this.Model.AnswerCallCommand, new Dictionary<string, object>
				{
					{"CommandParameter", this.Model.Interaction}
				},
				null);
		}

		/// <summary>
		/// Checks if it ispossible to answer a call for a interaction
		/// </summary>
		/// <param name="sender">Sender parameter.</param>
		/// <param name="e">The Executed Routed Event.</param>
		private void CanExecuteAnswerCallCommand(object sender, CanExecuteRoutedEventArgs e)
		{
			// Every CanExecute also requires the toolbar to be visible, so a hidden toolbar never
			// enables a shortcut for its interaction. A null Model, as after Destroy, or a null
			// interaction disables the command.
			e.CanExecute = this.Model != null && this.Model.Interaction != null && this.Model.Interaction.IsItPossibleToAnswerCall && this.IsVisible;
		}

		/// <summary>
		/// ReleaseCallCommand event, CommandParameter is the interaction
		/// </summary>
		/// <param name="sender">Sender parameter.</param>
		/// <param name="e">The Routed Event.</param>
		private void ReleaseCallCommand_Click(object sender, RoutedEventArgs e)
		{
			// The click path passes a null event argument, so the executed handlers must not read
			// it.
			this.ExecutedReleaseCallCommand(sender, null);
		}

		/// <summary>
		/// Executed the ReleaseCall command for a interaction
		/// </summary>
		/// <param name="sender">Sender parameter.</param>
		/// <param name="e">Executed Routed Event.</param>
		private void ExecutedReleaseCallCommand(object sender, ExecutedRoutedEventArgs e)
		{
			// FromVisual needs the toolbar to be connected to a window. The root visual is passed
			// so the command can parent its confirmation dialog to that window.
			var confirmParentWindow = PresentationSource.FromVisual(this).RootVisual;
			Utils.ExecuteAsynchronousCommand(
				this.Model.ReleaseCallCommand, new Dictionary<string, object>
				{
					{"CommandParameter", this.Model.Interaction},
					{"ConfirmParentWindow", confirmParentWindow}
				},
				this.buttonRelease);
		}

		/// <summary>
		/// Checks if it ispossible to release a call for a interaction
		/// </summary>
		/// <param name="sender">Sender parameter.</param>
		/// <param name="e">The Executed Routed Event.</param>
		private void CanExecuteReleaseCallCommand(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = this.Model != null && this.Model.Interaction != null && this.Model.Interaction.IsItPossibleToReleaseCall && this.IsVisible;
		}


		/// <summary>
		/// ReconnectCallCommand event, CommandParameter is the interaction
		/// </summary>
		/// <param name="sender">Sender parameter.</param>
		/// <param name="e">The Routed Event.</param>
		private void ReconnectCallCommand_Click(object sender, RoutedEventArgs e)
		{
			this.ExecutedReconnectCommand(sender, null);
		}

		/// <summary>
		/// Executed the Reconnect command for a interaction
		/// </summary>
		/// <param name="sender">Sender parameter.</param>
		/// <param name="e">Executed Routed Event.</param>
		private void ExecutedReconnectCommand(object sender, ExecutedRoutedEventArgs e)
		{
			var confirmParentWindow = PresentationSource.FromVisual(this).RootVisual;
			Utils.ExecuteAsynchronousCommand(
				this.Model.ReconnectCallCommand, new Dictionary<string, object>
				{
					{"CommandParameter", this.Model.Interaction},
					{"ConfirmParentWindow", confirmParentWindow}
				},
				buttonReconnect);
		}

		/// <summary>
		/// Checks if it ispossible to Reconnect a call for a interaction
		/// </summary>
		/// <param name="sender">Sender parameter.</param>
		/// <param name="e">The Executed Routed Event.</param>
		private void CanExecuteReconnectCommand(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = this.Model != null && this.Model.Interaction != null && this.Model.Interaction.IsItPossibleToReconnect && this.IsVisible;
		}

		/// <summary>
		/// HoldCallCommand event, CommandParameter is the interaction
		/// </summary>
		/// <param name="sender">Sender parameter.</param>
		/// <param name="e">The Routed Event.</param>
		private void HoldCallCommand_Click(object sender, RoutedEventArgs e)
		{
			this.ExecutedHoldCallCommand(sender, null);
		}

		/// <summary>
		/// Executed the HoldCall command for a interaction
		/// </summary>
		/// <param name="sender">Sender parameter.</param>
		/// <param name="e">Executed Routed Event.</param>
		public void ExecutedHoldCallCommand(object sender, ExecutedRoutedEventArgs e)
		{
			// The button is passed along with the interaction to the command helper.
			Utils.ExecuteAsynchronousCommand(
				this.Model.HoldCallCommand, new Dictionary<string, object>
				{
					{"CommandParameter", this.Model.Interaction}
				},
				buttonHoldCall);
		}

		/// <summary>
		/// Checks if it ispossible to hold a call for a interaction
		/// </summary>
		/// <param name="sender">Sender parameter.</param>
		/// <param name="e">The Executed Routed Event.</param>
		public void CanExecuteHoldCallCommand(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = this.Model != null && this.Model.Interaction != null && this.Model.Interaction.IsItPossibleToHoldCall && this.IsVisible;
		}

		/// <summary>
		/// ResumeCallCommand event, CommandParameter is the interaction
		/// </summary>
		/// <param name="sender">Sender parameter.</param>
		/// <param name="e">The Routed Event.</param>
		private void ResumeCallCommand_Click(object sender, RoutedEventArgs e)
		{
			this.ExecutedResumeCallCommand(sender, null);
		}

		/// <summary>
		/// Executed the ResumeCall command for a interaction
		/// </summary>
		/// <param name="sender">Sender parameter.</param>
		/// <param name="e">Executed Routed Event.</param>
		public void ExecutedResumeCallCommand(object sender, ExecutedRoutedEventArgs e)
		{
			Utils.ExecuteAsynchronousCommand(
				this.Model.ResumeCommand, new Dictionary<string, object>
				{
					{"CommandParameter", this.Model.Interaction}
				},
				buttonResume);
		}

		/// <summary>
		/// Checks if it ispossible to resume a call for a interaction
		/// </summary>
		/// <param name="sender">Sender parameter.</param>
		/// <param name="e">The Executed Routed Event.</param>
		public void CanExecuteResumeCallCommand(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = this.Model != null && this.Model.Interaction != null && this.Model.Interaction.IsItPossibleToResume && this.IsVisible;
		}

		/// <summary>
		/// Executes the single step transfer command.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
		private void SingleStepTransferCommand_Click(object sender, RoutedEventArgs e)
		{
			this.ExecutedSingleStepTransferCommand(sender, null);
			// The click is marked handled so it stops here instead of bubbling further up the
			// tree.
			e.Handled = true;
		}

		/// <summary>
		/// Executed the SingleStepTransfer command for a interaction
		/// </summary>
		/// <param name="sender">Sender parameter.</param>
		/// <param name="e">Executed Routed Event.</param>
		public void ExecutedSingleStepTransferCommand(object sender, ExecutedRoutedEventArgs e)
		{
			// The context is copied so the keys added below do not change the shared context.
			// Context must be a string-to-object dictionary, and it must not already hold these
			// keys, or Add throws.
			var additionalParameters = new Dictionary<string, object>(Context as IDictionary<string, object>);
			additionalParameters.Add("Button", buttonSingleStepTransfer);
			additionalParameters.Add("ActionTarget", ActionTarget.OneStepTransferDialer);
			// Register the case ID as attached data to all possible targets.
			additionalParameters.Add("UserData", new Dictionary<string, object> { { "IW_CaseUid", this.Model.Interaction.CaseId }, { "IW_BundleUid", null } });
			// New UI for consult status. Consult in this case is separate and not multiplex.
			additionalParameters.Add("Extensions", new Dictionary<string, object> { { "ConsultUserData", "separate" } });
			if (this.Model != null && this.Model.Interaction != null)
			{			
				// When a direct transfer isn't possible, CanExecute allowed the command only
				// because an active consultation can be completed, so the target list is limited
				// to active consultations.
				if (!this.Model.Interaction.IsItPossibleToOneStepTransfer)
				{
					additionalParameters.Add("ShowActiveConsultationsOnly", true);
				}
			}
			// If no chain is registered under this name, the command does nothing.
			var command = this.container.Resolve<ICommandManager>().GetChainOfCommandByName("TeamCommunicatorOpenInteraction");
			if (command != null)
			{
				command.Execute(additionalParameters);
			}
		}

		/// <summary>
		/// Checks if it ispossible to transfer a call for a interaction
		/// </summary>
		/// <param name="sender">Sender parameter.</param>
		/// <param name="e">The Executed Routed Event.</param>
		public void CanExecuteSingleStepTransferCommand(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = this.Model != null && this.Model.Interaction != null && (this.Model.Interaction.IsItPossibleToOneStepTransfer || this.Model.Interaction.IsItPossibleToCompleteTransferActiveConsultation) && this.IsVisible;
		}


		/// <summary>
		/// Executes the single step conference command.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
		private void SingleStepConferenceCommand_Click(object sender, RoutedEventArgs e)
		{
			this.ExecutedSingleStepConferenceCommand(sender, null);
			e.Handled = true;
		}

		/// <summary>
		/// Executed the SingleStepConference command for a interaction
		/// </summary>
		/// <param name="sender">Sender parameter.</param>
		/// <param name="e">Executed Routed Event.</param>
		public void ExecutedSingleStepConferenceCommand(object sender, ExecutedRoutedEventArgs e)
		{
			var additionalParameters = new Dictionary<string, object>(Context as IDictionary<string, object>);
			additionalParameters.Add("Button", buttonSingleStepConference);
			additionalParameters.Add("ActionTarget", ActionTarget.Conference);
			// Register the case ID as attached data to all possible targets.
			additionalParameters.Add("UserData", new Torravan.Platform.Commons.Collections.KeyValueCollection { { "IW_CaseUid", this.Model.Interaction.CaseId } });
			// New UI for consult status. Consult in this case is separate and not multiplex.
			additionalParameters.Add("Extensions", new Torravan.Platform.Commons.Collections.KeyValueCollection { { "ConsultUserData", "separate" } });
			if (this.Model != null && this.Model.Interaction != null)
			{
				// As for transfer: without a direct conference, only completing an active
				// consultation is offered.
				if (!this.Model.Interaction.IsItPossibleToSingleStepConference)
				{
					additionalParameters.Add("ShowActiveConsultationsOnly", true);
				}
			}
			var command = this.container.Resolve<ICommandManager>().GetChainOfCommandByName("TeamCommunicatorOpenInteraction");
			if (command != null)
			{
				command.Execute(additionalParameters);
			}
		}

		/// <summary>
		/// Checks if it ispossible to conference a call for a interaction
		/// </summary>
		/// <param name="sender">Sender parameter.</param>
		/// <param name="e">The Executed Routed Event.</param>
		public void CanExecuteSingleStepConferenceCommand(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = this.Model != null && this.Model.Interaction != null && (this.Model.Interaction.IsItPossibleToSingleStepConference || this.Model.Interaction.IsItPossibleToCompleteConferenceActiveConsultation) && this.IsVisible;
		}

		/// <summary>
		/// ExecutedStartRecordingCallCommand event, CommandParameter is the interaction
		/// </summary>
		/// <param name="sender">Sender parameter.</param>
		/// <param name="e">The Routed Event.</param>
		private void RecordCallCommand_Click(object sender, RoutedEventArgs e)
		{
			this.ExecutedStartRecordingCallCommand(sender, null);
		}

		/// <summary>
		/// Executed the StartRecordingCall command for a interaction
		/// </summary>
		/// <param name="sender">Sender parameter.</param>
		/// <param name="e">Executed Routed Event.</param>
		public void ExecutedStartRecordingCallCommand(object sender, ExecutedRoutedEventArgs e)
		{
			Utils.ExecuteAsynchronousCommand(
				this.Model.RecordCallCommand, new Dictionary<string, object>
				{
					{"CommandParameter", this.Model.Interaction}
				},
				buttonStartRecording);
		}
		/// <summary>
		/// Executed the StopRecordingCall command for a interaction
		/// </summary>
		/// <param name="sender">Sender parameter.</param>
		/// <param name="e">Executed Routed Event.</param>
		public void ExecutedStopRecordingCallCommand(object sender, ExecutedRoutedEventArgs e)
		{
			// The digits pad and the timer play no part in recording; only the interaction is
			// passed.
			Utils.ExecuteAsynchronousCommand(
				this.Model.StopRecordCallCommand, new Dictionary<string, object>
				{
					{"CommandParameter", this.Model.Interaction}
				},
				buttonStartRecording);
		}


		/// <summary>
		/// Executed the ReportBadQualityOfMedia command for a interaction
		/// </summary>
		/// <param name="sender">Sender parameter.</param>
		/// <param name="e">Executed Routed Event.</param>
		public void ExecutedReportBadQualityOfMediaCommand(object sender, ExecutedRoutedEventArgs e)
		{
			Utils.ExecuteAsynchronousCommand(
				this.Model.ReportBadQualityOfMediaCommand, new Dictionary<string, object>
				{
					{"CommandParameter", this.Model.Interaction}
				},
				buttonReportBadQualityOfMediaCommand);
		}

		/// <summary>
		/// Checks if it ispossible to start recording call for a interaction
		/// </summary>
		/// <param name="sender">Sender parameter.</param>
		/// <param name="e">The Executed Routed Event.</param>
		public void CanExecuteStartRecordingCallCommand(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = this.Model != null && this.Model.Interaction != null && this.Model.Interaction.IsItPossibleToRecordCall && this.IsVisible;
		}

		/// <summary>
		/// StopRecordCallCommand event, CommandParameter is the interaction
		/// </summary>
		/// <param name="sender">Sender parameter.</param>
		/// <param name="e">The Routed Event.</param>
		private void StopRecordCallCommand_Click(object sender, RoutedEventArgs e)
		{
			// The click calls the executed handler directly, with a null event argument.
			this.ExecutedStopRecordingCallCommand(sender, null);
		}


		/// <summary>
		/// Checks if it ispossible to stop recording call for a interaction
		/// </summary>
		/// <param name="sender">Sender parameter.</param>
		/// <param name="e">The Executed Routed Event.</param>
		public void CanExecuteStopRecordingCallCommand(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = this.Model != null && this.Model.Interaction != null && this.Model.Interaction.IsItPossibleToStopRecordCall && this.IsVisible;
		}

		/// <summary>
		/// Report BadQualityOfMedia Command event, CommandParameter is the interaction
		/// </summary>
		/// <param name="sender">Sender parameter.</param>
		/// <param name="e">The Routed Event.</param>
		private void ReportBadQualityOfMediaCommand_Click(object sender, RoutedEventArgs e)
		{
			this.ExecutedReportBadQualityOfMediaCommand(sender, null);
		}

		#endregion
	}
}
