/*
 * Shows the body of an incoming voice or instant-message toast. Create takes the interaction from
 * Context, shows an optional welcome message from attached data and subscribes to the
 * interaction's PropertyChanged. Each later change is marshalled to the UI thread, where
 * RefreshContentToaster sets which accept, reject and preview buttons are visible. The first
 * qualifying change can start an auto-answer countdown that updates the view model on each tick
 * and calls Accept when it runs out. Accept and Decline choose a command by interaction kind and
 * whether it is ringing, and Destroy undoes the timer and the three subscriptions made in Create.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Input;

using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;

using Torravan.Desktop.Infrastructure.Inputs;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows.Views.Toaster;
using Torravan.Desktop.Modules.Voice;
using Torravan.Desktop.Modules.Windows.Common;
using DimSize = Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;
using Torravan.Desktop.Modules.Core.Utils;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Windows.Event;

namespace Torravan.Desktop.Modules.Voice.Windows.Toaster
{
	/// <summary>
	/// Interaction logic for ToasterVoiceContentView.xaml
	/// </summary>
	public partial class ToasterVoiceContentView : IToasterVoiceContentView
	{
		private IToasterController toasterController;
		private IUnityContainer container;
		private IKeyboardManager keyboardManager;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="container"></param>
		public ToasterVoiceContentView(IUnityContainer container, 
                                       IToasterController toasterController, 
                                       IToasterVoiceContentViewModel toasterVoiceContentViewModel,
				                       IKeyboardManager keyboardManager)
		{
			// UnityContainer
			this.container = container;

			// The view model lives in DataContext (see Model), so XAML bindings and this code
			// share one instance, and it is in place before InitializeComponent builds the bound
			// elements.
			this.Model = toasterVoiceContentViewModel; 
			this.toasterController = toasterController;

			// KeyboardManager
			this.keyboardManager = keyboardManager;

			// WPF Designer
			InitializeComponent();

			// To adapt the Border size on the user control size.
			// Set to 'NaN', the user control size will be adapted according to its content.
			this.Width = Double.NaN;
			this.Height = Double.NaN;
		}

		/// <summary>
		/// According to IView
		/// </summary>
		/// <returns></returns>
		public void Create()
		{
            // ContentView Context
            if (Context is IInteraction)
            {
                // Context is either the interaction itself or a dictionary carrying it under
                // "ToastInteraction"; any other value leaves Model.Interaction unchanged.
                Model.Interaction = Context as IInteraction;
            }
            else
            {
                IDictionary<string, object> dico = (Context as IDictionary<string, object>);
                if (dico != null && dico.ContainsKey("ToastInteraction"))
                {
                    // Create needs an interaction from one of these forms, because the
                    // attached-data call below dereferences Model.Interaction without a null
                    // check.
                    Model.Interaction = dico["ToastInteraction"] as IInteraction;
                }
            }

			// KeyBinding Command
			keyboardManager.RegisterCommandAndKeyBinding(this);

            // WelcomeMessage
            var attachedData = Model.Interaction.GetAllAttachedData();
            if (attachedData != null)
            {
                var attachedWelcomeMessage = attachedData.GetAsString("IW_FirstMessage");
                if (!String.IsNullOrEmpty(attachedWelcomeMessage))
                {
                    WelcomeMessage.Text = attachedWelcomeMessage;
                    // The automation name mirrors the text so assistive tools read the same
                    // message; when the key is absent or empty, neither the text nor its border is
                    // made visible here.
                    System.Windows.Automation.AutomationProperties.SetName(WelcomeMessage, attachedWelcomeMessage);
                    WelcomeMessage.Visibility = Visibility.Visible;

                    BorderWelcomeMessage.Visibility = Visibility.Visible;
                }
            }

            // PropertyChanged event
            Model.Interaction.PropertyChanged += Interaction_PropertyChanged;

			// Button visibility is not computed in Create; it changes only when the interaction
			// raises a property notification, while this handler runs each time the view becomes
			// visible.
			this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(ToasterVoiceContentView_IsVisibleChanged);
		}

		/// <summary>
		/// According to IView
		/// </summary>
		/// <returns></returns>
		public void Destroy()
		{
            // Stopping the countdown first keeps a pending tick from calling Accept on a view that
            // is being torn down.
            ResetAutoAnswerTimer();

			// A new delegate instance still removes the earlier subscription, because delegates
			// compare equal by target and method.
			this.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(ToasterVoiceContentView_IsVisibleChanged);

			// KeyBinding Command
			keyboardManager.UnregisterCommandAndKeyBinding(this);
			ButtonAcceptInteractionVoice.Command = null;

			// PropertyChanged event
			Model.Interaction.PropertyChanged -= Interaction_PropertyChanged;
		}

        /// <summary>
        /// Assign Model from DataContext
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        public IToasterVoiceContentViewModel Model
        {
            get
            {
                // Returns null when DataContext holds anything that is not an
                // IToasterVoiceContentViewModel; the setter writes straight through, so the two
                // never hold different objects.
                return this.DataContext as IToasterVoiceContentViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }

		/// <summary>
		/// According to IView
		/// </summary>
		/// <returns></returns>
		public Object Context
        {
			get;
            set;
        }

        private int hotkeyToasterAcceptId = -1;
        private int hotkeyToasterRejectId = -1;

        private KeyGesture hotkeyToasterAccept;
        private KeyGesture hotkeyToasterReject;

        /// <summary>
        /// Runs at most once per view: initAutoAnswerDone is set before any check, so a later call
        /// does nothing, even one with autoAnswer true after an earlier false. Voice needs both the
        /// contextual option and the interaction's own flag, IM uses only the contextual option and
        /// ignores autoAnswer, and any other media type never starts a countdown.
        /// </summary>
        private void InitializeAutoAnswer(String mediaType, Boolean autoAnswer)
        {
            if (initAutoAnswerDone)
            {
                return;
            }

            initAutoAnswerDone = true;

            VoiceOptions voiceOptions = VoiceOptions.GetContextualInstance(Model.Interaction);
            Boolean enableAutoAnswer = false;
            switch (mediaType)
            {
                case "voice":
                    // Warning:
                    // The IsAutoAnswer property of the interaction
                    // is not defined for every voice media (for example: preview).
                    // So to enable auto answer, both options must be checked.
                    enableAutoAnswer = (voiceOptions.VoiceAutoAnswer && autoAnswer);
                    break;

                case "im":
                    enableAutoAnswer = voiceOptions.IMAutoAnswer;
                    break;

                default:
                    // Auto Answer is disable because there are not
                    // Voice/IM interactions.
                    break;
            }

            if (enableAutoAnswer)
            {
                CoreOptions coreOptions = CoreOptions.GetContextualInstance(Model.Interaction);

                // Get auto answer timer duration from MediaType.{mediaType}.AutoAnswerTimer
                autoAnswerTimerDuration = coreOptions.MediaTypeAutoAnswerTimer(mediaType);
                // With a configured duration of 0 or less, nothing further happens: no countdown
                // and no timer.
                if (autoAnswerTimerDuration > 0)
                {
                    // If there is a timer configured, display button auto accept
                    // By default, ButtonAccepInteraction is IsDefault
                    enableRejectOnAutoAnswerWithTimer = coreOptions.MediaTypeAutoAnswerEnableReject(mediaType);

                    autoAnswerTimerOptionValue = autoAnswerTimerDuration;
                    // For a duration of 15, the end date is now plus 15 s and AutoAnswerTimeLeft
                    // starts at 15 s. IsAwaitingAutoAnswerTimer then becomes true, which switches
                    // the accept label and tooltips to their countdown form and hides the reject
                    // buttons unless enableRejectOnAutoAnswerWithTimer is set.
                    autoAnswerEndDate = DateTime.Now.AddSeconds(autoAnswerTimerDuration);
                    Model.AutoAnswerTimeLeft = TimeSpan.FromSeconds(autoAnswerTimerDuration);
                    Model.IsAwaitingAutoAnswerTimer = true;

                    // Create Timer
                    autoAnswerTimer = container.Resolve<ISecondTimer>();
                    // The timer is resolved per view from the container and calls
                    // autoAnswerTimer_Tick until unregistered on expiry, in Accept or in Destroy.
                    autoAnswerTimer.Register(autoAnswerTimer_Tick);
                }
            }
        }

        private void autoAnswerTimer_Tick(object state)
        {
            // Remaining time is measured against the wall-clock end date rather than by counting
            // ticks, so late ticks do not stretch the countdown.
            TimeSpan remainingTimeSpan = autoAnswerEndDate - DateTime.Now;
            // RemainingTimeSpan truncate the value.
            autoAnswerTimerDuration = (int)remainingTimeSpan.TotalSeconds;

            // The cast truncates, so acceptance fires as soon as less than a whole second remains.
            // With 0.8 s left the duration becomes 0 and the else branch accepts; with 3.6 s left
            // it becomes 3 and the view model gets the full 3.6 s span.
            if (autoAnswerTimerDuration > 0)
            {
                Model.AutoAnswerTimeLeft = remainingTimeSpan;
            }
            else
            {
                // Timer is out, call auto_accept
                autoAnswerTimerDuration = 0;
                Model.AutoAnswerTimeLeft = TimeSpan.Zero;

                // Unregistering before Accept stops further ticks; Accept also calls
                // ResetAutoAnswerTimer, which unregisters the same handler once more.
                autoAnswerTimer.Unregister(autoAnswerTimer_Tick);

                // Accept interaction suite to timer
                this.Accept();
            }
        }

        private void ResetAutoAnswerTimer()
        {
            // The timer stays null until InitializeAutoAnswer creates it, so this is a no-op for
            // toasts that never counted down.
            if (autoAnswerTimer != null)
            {
                autoAnswerTimer.Unregister(autoAnswerTimer_Tick);
            }
        }

		private Boolean enableRejectOnAutoAnswerWithTimer;
        private Int32 autoAnswerTimerOptionValue;
        /// <summary>
        /// Is -1 until a countdown starts, then holds the whole seconds remaining, and is pinned to
        /// 0 once the timer expires.
        /// </summary>
        private Int32 autoAnswerTimerDuration = -1;
        private DateTime autoAnswerEndDate;
        private Boolean initAutoAnswerDone = false;
        private ISecondTimer autoAnswerTimer = null;

		#region PropertyChanged EventHandler

        private void Interaction_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // With no WPF application object the notification is dropped.
            if (Application.Current == null)
            {
                return;
            }

            if (Application.Current.Dispatcher != null && !(Application.Current.Dispatcher.CheckAccess()))
            {
                // Off the UI thread, the handler re-queues itself on the dispatcher at Send
                // priority with the same arguments and returns. The queued call then passes
                // CheckAccess and reaches RefreshContentToaster on the dispatcher thread.
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new System.ComponentModel.PropertyChangedEventHandler(Interaction_PropertyChanged), sender, e);
                return;
            }

            RefreshContentToaster(e.PropertyName);
        }

		private void buttonAccept_Click(object sender, RoutedEventArgs e)
		{
            Accept();
		}

		private void buttonClose_Click(object sender, RoutedEventArgs e)
		{
            Model.DeclineInteractionCommand.Execute(Model.Interaction);
		}

		private void buttonDeclinePreview_Click(object sender, RoutedEventArgs e)
		{
			Model.DeclinePreviewInteractionCommand.Execute(Model.Interaction);

			// The enclosing Window is found by walking up from this view and handed to the
			// controller for removal; if it is not an IToasterWindow, null is passed.
			toasterController.RemoveToaster(DimSize.ToolsWindow.FindParent<Window>(this) as IToasterWindow);
		}

		private void buttonRejectIM_Click(object sender, RoutedEventArgs e)
		{
            // IM reject reasons

            KeyValueCollection attachedData = new KeyValueCollection();
            // The reject command receives a dictionary holding the interaction under
            // CommandParameter, attached-data reasons under Reasons and the reason text under
            // RejectReason; Decline also reaches this path for IM, with null sender and args.
            attachedData.Add("IW_RejectInteractionIMReason", "Reject");

			var d = new Dictionary<String, Object>();
            d.Add("CommandParameter", Model.Interaction);
            d.Add("Reasons", attachedData);
            d.Add("RejectReason", "Reject");
            Model.RejectInteractionIMCommand.Execute(d);
		}

        /// <summary>
		/// Add reject call infos
		/// </summary>
		/// <param name="propertyChangedName"></param>
        private void RefreshContentToaster(String propertyChangedName)
        {
            var iiv = Model.Interaction as Modules.Voice.Model.Interactions.IInteractionVoice;
            if (iiv != null)
            {
                // Only an IsAutoAnswer change can start a voice countdown, and only the first call
                // counts (see InitializeAutoAnswer).
                if (propertyChangedName == "IsAutoAnswer")
                {
                    InitializeAutoAnswer("voice", iiv.IsAutoAnswer);
                }

                if (Modules.Voice.VoiceOptions.Default.Task["InteractionWorkspace.Voice.canAnswerCall"]
                    && iiv.IsItPossibleToAnswerCall)
                {
                    ButtonAcceptInteractionVoice.Visibility = Visibility.Visible;
                    // IsDefault lets the Enter key activate this button.
                    ButtonAcceptInteractionVoice.IsDefault = true;
                }
                else
                {
                    ButtonAcceptInteractionVoice.Visibility = Visibility.Collapsed;
                }

                // The countdown part reduces to "no countdown running, or reject allowed during
                // one". For example, with a 15 s countdown and enableRejectOnAutoAnswerWithTimer
                // false, the voice reject button is collapsed.
                if (Modules.Voice.VoiceOptions.Default.Task["InteractionWorkspace.Voice.canRejectCall"]
                    && iiv.IsItPossibleToRejectCall
                    && (!Model.IsAwaitingAutoAnswerTimer
                        || (Model.IsAwaitingAutoAnswerTimer && enableRejectOnAutoAnswerWithTimer)))
                {
                    ButtonRejectInteractionVoice.Visibility = Visibility.Visible;
                }
                else
                {
                    ButtonRejectInteractionVoice.Visibility = Visibility.Collapsed;
                }

                // PreviewSingleStep
                if (InteractionStateType.IsRinging.Equals(Model.Interaction.State))
                {
                    // A ringing interaction shows the preview accept and decline pair; any other
                    // state hides both.
                    ButtonAcceptPreviewInteractionVoice.Visibility = Visibility.Visible;
                    ButtonAcceptPreviewInteractionVoice.IsDefault = true;
                    ButtonDeclinePreviewInteractionVoice.Visibility = Visibility.Visible;
                }
                else
                {
                    ButtonAcceptPreviewInteractionVoice.Visibility = Visibility.Collapsed;
                    ButtonDeclinePreviewInteractionVoice.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                Modules.Voice.Model.Interactions.IInteractionIM iim = Model.Interaction as Modules.Voice.Model.Interactions.IInteractionIM;
                if (iim != null)
                {
                    // For IM the auto-answer check runs on the first property change of any name,
                    // and the flag passed here is ignored inside InitializeAutoAnswer.
                    InitializeAutoAnswer("im", VoiceOptions.Default.IMAutoAnswer);

                    // PreviewSingleStep
                    if (InteractionStateType.IsRinging.Equals(Model.Interaction.State))
                    {
                        ButtonAcceptPreviewInteractionVoice.Visibility = Visibility.Visible;
                        ButtonAcceptPreviewInteractionVoice.IsDefault = true;
                        ButtonDeclinePreviewInteractionVoice.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        ButtonAcceptPreviewInteractionVoice.Visibility = Visibility.Collapsed;
                        ButtonDeclinePreviewInteractionVoice.Visibility = Visibility.Collapsed;

                        if (IsVisible)  // Do not display IM Toast as long as it is not displayed
                        {
                            ButtonAcceptInteractionIM.Visibility = Visibility.Visible;
                            ButtonAcceptInteractionIM.IsDefault = true;

                            // This branch only ever makes the IM reject button visible; when the
                            // condition fails it is not collapsed here.
                            if (!Model.IsAwaitingAutoAnswerTimer
                                || (Model.IsAwaitingAutoAnswerTimer && enableRejectOnAutoAnswerWithTimer))
                            {
                                ButtonRejectInteractionIM.Visibility = Visibility.Visible;
                            }

                            if (iim.IsAccepted)
                            {
                                // Once the IM is accepted, the view model publishes its restore,
                                // select and remove events, and this toast's window is removed
                                // from the controller.
                                Model.AcceptedInteractionIM();

                                toasterController.RemoveToaster(DimSize.ToolsWindow.FindParent<Window>(this) as IToasterWindow);
                            }
                        }
                    }

                }
                else
                {
                    // Interactions that are neither voice nor IM get every IM and preview button
                    // collapsed; the voice accept and reject buttons are left as they are.
                    ButtonAcceptPreviewInteractionVoice.Visibility = Visibility.Collapsed;
                    ButtonDeclinePreviewInteractionVoice.Visibility = Visibility.Collapsed;
                    ButtonAcceptInteractionIM.Visibility = Visibility.Collapsed;
                    ButtonRejectInteractionIM.Visibility = Visibility.Collapsed;
                }
            }
        }

		#endregion

		#region IToasterAcceptAndDecline

		/// <summary>
		/// Also called by the timer on expiry. For both voice and IM, any countdown is stopped
		/// first, and a ringing interaction goes through the preview accept command. Otherwise,
		/// voice runs the "ToasterInteractionAccept" chain asynchronously with the accept button
		/// passed along, and IM uses the view model's own accept; other interaction types are
		/// ignored.
		/// </summary>
		public void Accept()
		{
			var iiv = Model.Interaction as Torravan.Desktop.Modules.Voice.Model.Interactions.IInteractionVoice;
			if (iiv != null)
			{
                ResetAutoAnswerTimer();

				if (Model.Interaction.State == InteractionStateType.IsRinging)
				{
					Model.AcceptPreviewInteractionCommand.Execute(Model.Interaction);
				}
				else
				{
                    var commandManager = container.Resolve<ICommandManager>();
                    var command = commandManager.GetChainOfCommandByName("ToasterInteractionAccept");
					Dictionary<String, Object> dictionary = new Dictionary<String, Object> {{ "CommandParameter", Model.Interaction }};
                    WPFCommon.Utils.ExecuteAsynchronousCommand(command, dictionary, this.ButtonAcceptInteractionVoice);
				}
			}
			else
			{
                var iiim = Model.Interaction as Torravan.Desktop.Modules.Voice.Model.Interactions.IInteractionIM;
				if (iiim != null)
				{
                    ResetAutoAnswerTimer();

                    if (Model.Interaction.State == InteractionStateType.IsRinging)
                    {
                        Model.AcceptPreviewInteractionCommand.Execute(Model.Interaction);
                    }
                    else
                    {
                        Model.AcceptInteractionIM();
                    }
				}
			}
		}

		/// <summary>
		/// Leaves the countdown alone. A ringing voice interaction uses the preview decline command
		/// and any other voice interaction the plain decline, while IM goes through the reject path
		/// with a fixed "Reject" reason.
		/// </summary>
		public void Decline()
		{
            var iiv = Model.Interaction as Torravan.Desktop.Modules.Voice.Model.Interactions.IInteractionVoice;
            if (iiv != null)
            {
                if (Model.Interaction.State == InteractionStateType.IsRinging)
                {
                    Model.DeclinePreviewInteractionCommand.Execute(Model.Interaction);
                }
                else
                {
                    Model.DeclineInteractionCommand.Execute(Model.Interaction);
                }                
            }
            else
            {
                Modules.Voice.Model.Interactions.IInteractionIM iiim = Model.Interaction as Modules.Voice.Model.Interactions.IInteractionIM;
                if (iiim != null)
                {
                    buttonRejectIM_Click(null, null);
                }
            }
			
		}

		#endregion

        private void ToasterVoiceContentView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only the change to visible matters; becoming hidden does nothing.
            if ((Boolean)e.NewValue == false) return;

            Boolean hasUserControlFocus = false;
            if (Model.Interaction != null)
            {
                // Whether the toast takes keyboard focus is a per-media-type option; with no
                // interaction it never does.
                hasUserControlFocus = Torravan.Desktop.Modules.Windows.WindowsOptions.Default.AccessibilityMediaTypeFocusOnInteractionToast(HelperInteractionBarMediaType.GetMediaType(Model.Interaction));
            }

            if (hasUserControlFocus)
            {
                // Focusable has to be true for Keyboard.Focus to move focus onto this control.
                Focusable = true;
                Keyboard.Focus(this);
            }
        }
	}
}
