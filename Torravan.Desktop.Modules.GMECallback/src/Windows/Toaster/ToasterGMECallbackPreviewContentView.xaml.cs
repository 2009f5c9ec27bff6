/*
 * Shows an incoming callback preview as a toaster whose Accept, Reject and Cancel actions each
 * post an empty request to a URL supplied by the interaction and then close the toaster. Create
 * pulls the interaction out of the Context dictionary, starts a countdown when the invitation
 * timeout is positive, plays the configured ringing sound and registers hotkeys. Destroy detaches
 * the handler, timer, interaction, hotkeys and button commands. The CanExecute handlers enable an
 * action only while the interaction reports it as possible. Closing, by action or by expiry, goes
 * through CloseToaster.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Net;
using System.IO;

using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Unity;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Inputs;
using Torravan.Desktop.Modules.Core.Sounds;
using Torravan.Desktop.Modules.Core.Utils;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Common;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Views.Common;
using Torravan.Desktop.Modules.Windows.Views.Toaster;
using Torravan.Desktop.Modules.Contacts;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Voice;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.GMECallback.Model.Interactions;

namespace Torravan.Desktop.Modules.GMECallback.Windows.Toaster
{
    public partial class ToasterGMECallbackPreviewContentView : UserControl, IToasterGMECallbackPreviewContentView, IToasterAcceptAndDecline
    {
        /// <summary>
        /// Used to resolve the jukebox and the countdown timer only when they are needed.
        /// </summary>
        private readonly IUnityContainer container;
        private readonly ILogger log;
        private IToasterController toasterController;
        private readonly IViewManager viewManager;

        /// <summary>
        /// Create registers this control's command and key bindings here, and Destroy unregisters
        /// them.
        /// </summary>
        private IKeyboardManager keyboardManager;
        /// <summary>
        /// Non-null only while the ringing sound is playing. Create does not start a second song
        /// while one exists, and CloseToaster stops and clears it.
        /// </summary>
        private ISong songRinging;
        private KeyGesture hotkeyToasterAccept;
        private KeyGesture hotkeyToasterReject;
        private KeyGesture hotkeyToasterCancel;
        private int hotkeyToasterAcceptId = -1;
        private int hotkeyToasterRejectId = -1;
        private int hotkeyToasterCancelId = -1;

        private int autoCloseTimerParamaterValue;
        /// <summary>
        /// Absolute deadline for the countdown. Each tick recomputes the time left from it rather
        /// than counting ticks, so a late tick does not make the countdown drift.
        /// </summary>
        private DateTime autoCloseEndDate;
        /// <summary>
        /// Stays at -1 until InitializeAutoClose reads the timeout. After that it holds the whole
        /// seconds left, truncated on each tick, and it is 0 once the countdown expires.
        /// </summary>
        private int autoCloseTimerDuration = -1;
        /// <summary>
        /// Null when no countdown was started, that is, when there was no interaction or the
        /// timeout was 0 or less. ResetAutoCloseTimer checks for this.
        /// </summary>
        private ISecondTimer autoCloseTimer;


        /// <summary>
        /// These commands are static, so every toaster instance shares one command object per
        /// action. The matching Executed and CanExecute handler pairs appear below.
        /// </summary>
        public static RoutedUICommand AcceptRoutedCommand = new RoutedUICommand()  { Text = "ToasterGMECallbackPreviewContentView.AcceptRoutedCommand" };
        public static RoutedUICommand RejectRoutedCommand = new RoutedUICommand()  { Text = "ToasterGMECallbackPreviewContentView.RejectRoutedCommand" };
        public static RoutedUICommand CancelRoutedCommand = new RoutedUICommand() { Text = "ToasterGMECallbackPreviewContentView.CancelRoutedCommand" };
        


        /// <summary>
        /// The view model is assigned before InitializeComponent, which puts it in DataContext, and
        /// the size is then reset to auto.
        /// </summary>
        public ToasterGMECallbackPreviewContentView(
            IUnityContainer container, 
            ILogger logger,
            IToasterGMECallbackPreviewContentViewModel viewModel, 
            IToasterController toasterController,
            IViewManager viewManager,
            IKeyboardManager keyboardManager)
        {
            this.container = container;
            log = logger.CreateChildLogger("ToasterGMECallbackPreviewContentView");
            Model = viewModel;
            this.toasterController = toasterController;
            this.viewManager = viewManager;
			this.keyboardManager = keyboardManager;

			InitializeComponent();

			// In WPF, NaN means Auto, so the control sizes to its content instead of to any fixed
			// size set in the XAML.
			Width = Double.NaN;
			Height = Double.NaN;
		}

        #region IView Members
        public IRegionManager RegionManager { get; set; }
        public object Context { get; set; }

        /// <summary>
        /// Context must be set before this runs. The interaction comes from Context, and
        /// InitializeAutoClose reads the interaction's timeout, so the interaction has to be
        /// assigned first.
        /// </summary>
        public void Create()
        {
            log.Debug("[.GMECallback.] Create()");

            // Extract valid subset of IDictionary<string, object> value that 
            // TryGetValue(...) returned.
            var context = Context as System.Collections.Generic.Dictionary<string, object>;
            if (context != null)
            {
                // A value that is not an IInteractionGMECallbackPreview becomes null through the
                // as cast. InitializeAutoClose then returns early, and the command handlers stay
                // disabled.
                Model.Interaction = context.TryGetValue("Interaction") as IInteractionGMECallbackPreview;
                
            }

            InitializeAutoClose();

            // Play Toaster Sound
            string toasterRingingBell = GMECallbackOptions.Default.GMECallbackRingingBell;
            // Skipped when a song already exists or the option is null or empty. With no audio
            // renderer, no song is created, so CloseToaster has nothing to stop.
            if (songRinging == null && !string.IsNullOrEmpty(toasterRingingBell))
            {
                IJukebox jukebox = container.Resolve<IJukebox>();
                if (jukebox.HasAudioRenderers)
                {
                    songRinging = jukebox.CreateSong(toasterRingingBell, true);
                    jukebox.PlaySong(songRinging);
                }
            }

            // Register this control to respond to hotkeys.
            keyboardManager.RegisterCommandAndKeyBinding(this);

			this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(ToasterGMECallbackPreviewContentView_IsVisibleChanged);
		}


		public void Destroy()
        {
    		log.Debug("[.GMECallback.MemoryLeak.] Destroy()");
			// A new delegate to the same method and target compares equal, so this removes the
			// handler that Create added.
			this.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(ToasterGMECallbackPreviewContentView_IsVisibleChanged);
			// Detaches the tick handler so that an expiring countdown cannot call CloseToaster on
			// a destroyed control.
			ResetAutoCloseTimer();

			if (Model.Interaction != null)
            {
                log.Debug("[.GMECallback.MemoryLeak.] Destroy()... Model.Interaction.Release");
                // Release is called first. Dispose is called afterwards only if the interaction
                // also implements IDisposable.
                Model.Interaction.Release();
				IDisposable idisposable = Model.Interaction as IDisposable;
				if (idisposable != null)
				{
					idisposable.Dispose();
				}
			}

            // Unregister this control so that it no longer responds to hotkeys.
            keyboardManager.UnregisterCommandAndKeyBinding(this);
            
            // Release event handlers.

            ButtonAcceptInteractionGMECallbackPreview.Command = null;
            // The reject and cancel buttons also drop their routed commands, so WPF no longer
            // queries this control's CanExecute handlers for them.
            ButtonRejectInteractionGMECallbackPreview.Command = null;
            ButtonCancelInteractionGMECallbackPreview.Command = null;
        }
        #endregion //IView Members

        #region IToasterView Members
        /// <summary>
        /// Backed by DataContext, so XAML bindings see the view model. Reading it returns null if
        /// DataContext holds some other type.
        /// </summary>
        public IToasterGMECallbackPreviewContentViewModel Model
        {
            get { return this.DataContext as IToasterGMECallbackPreviewContentViewModel; }
            set { this.DataContext = value; }
        }
        #endregion
        #region IToasterAcceptAndDecline Members
        /// <summary>
        /// Entry point from IToasterAcceptAndDecline. It runs the same handler as the accept
        /// button, which never reads the null event args. No CanExecute check runs on this path, so
        /// Model.Interaction must be non-null.
        /// </summary>
        public void Accept()
        {
            log.Debug(string.Format("[.GMECallback.] Button pressed: Accept"));
            ExecutedAcceptCommand(this, null);
        }

        /// <summary>
        /// Declining maps to the reject URL, not the cancel URL. The same rules on null args and a
        /// non-null interaction apply as for Accept.
        /// </summary>
        public void Decline()
        {
            log.Debug(string.Format("[.GMECallback.] Button pressed: Decline"));
            ExecutedRejectCommand(this, null);
        }
        #endregion
        #region GME Callback preview visual & dynamic tasks events


        /// <summary>
        /// Closes the toaster whatever the request's outcome, because ExecuteUrl catches and only
        /// logs failures.
        /// </summary>
        public void ExecutedAcceptCommand(object sender, ExecutedRoutedEventArgs e)
        {
            ExecuteUrl(Model.Interaction.GetAcceptUrl());
            CloseToaster();
        }
        /// <summary>
        /// WPF evaluates this to enable the accept button. The null check covers an interaction
        /// that is missing from Context or not yet set.
        /// </summary>
        public void CanExecuteAcceptCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (Model.Interaction != null) && Model.Interaction.IsItPossibleToCallCustomer;
        }



        /// <summary>
        /// Same flow as accept, using the interaction's reject URL.
        /// </summary>
        public void ExecutedRejectCommand(object sender, ExecutedRoutedEventArgs e)
        {
            ExecuteUrl(Model.Interaction.GetRejectUrl());
            CloseToaster();
        }
        public void CanExecuteRejectCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (Model.Interaction != null) && Model.Interaction.IsItPossibleToRejectInvitation;
        }



        /// <summary>
        /// Same flow as accept, using the interaction's cancel URL.
        /// </summary>
        public void ExecutedCancelCommand(object sender, ExecutedRoutedEventArgs e)
        {
            ExecuteUrl(Model.Interaction.GetCancelUrl());
            CloseToaster();
        }
        public void CanExecuteCancelCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (Model.Interaction != null) && Model.Interaction.IsItPossibleToCancelInvitation;
        }




        /// <summary>
        /// Initialize AutoClose Toaster
        /// </summary>  
        private void InitializeAutoClose()
        {
            // With no interaction there is no timeout to read, so no timer is created and
            // autoCloseTimerDuration stays -1.
            if (Model.Interaction == null)
            {
                return;
            }
            // Verify is the toaster has to be closed automatically and initialize AutoClose object.
            // Unit is 'sec.'
            autoCloseTimerDuration = Model.Interaction.InvitationTimeout;

            

            // A timeout of 0 or less leaves the toaster open until an action closes it. For
            // example, a timeout of 30 sets the deadline 30 seconds from now, shows 00:00:30 and
            // registers the tick handler.
            if (autoCloseTimerDuration > 0)
            {
                log.Debug("[.GMECallback.] InitializeAutoClose... autoCloseTimerDuration = " + autoCloseTimerDuration + "... Launch AutoClose timer!!");

                autoCloseTimerParamaterValue = autoCloseTimerDuration;
                autoCloseEndDate = DateTime.Now.AddSeconds(autoCloseTimerDuration);
                Model.AutoCloseTimeLeft = TimeSpan.FromSeconds(autoCloseTimerDuration); // Initial time
                Model.IsAwaitingAutoCloseTimer = true;
                // Resolved from the container for each toaster. Register attaches this instance's
                // tick handler, which ResetAutoCloseTimer later detaches.
                autoCloseTimer = container.Resolve<ISecondTimer>();
                autoCloseTimer.Register(autoCloseTimer_Tick);
            }
            else
            {
                log.Debug("[.GMECallback.] InitializeAutoClose... autoCloseTimerDuration = " + autoCloseTimerDuration + "... NO AutoClose timer!!");
            }
        }
        /// <summary>
        /// Recomputes the time left from the deadline. Casting TotalSeconds to int truncates, so
        /// 0.4 seconds left gives 0 and expires at once. For example, with a 30-second deadline, a
        /// tick at 12.7 seconds leaves 17.3 seconds: the duration becomes 17 and the view shows the
        /// full 17.3-second TimeSpan.
        /// </summary>
        private void autoCloseTimer_Tick(object state)
        {
            TimeSpan timeLeft = autoCloseEndDate - DateTime.Now;
            autoCloseTimerDuration = (int)timeLeft.TotalSeconds;


            if (autoCloseTimerDuration > 0)
            {
                Model.AutoCloseTimeLeft = timeLeft;
                return;
            }

            // Clamps to zero so the view never shows negative time. It unregisters before closing
            // so that no later tick repeats the close.
            autoCloseTimerDuration = 0;
            Model.AutoCloseTimeLeft = TimeSpan.Zero;
            autoCloseTimer.Unregister(autoCloseTimer_Tick);

            {
                log.Debug("[.GMECallback.] autoCloseTimer_Tick... Invitation Timeout... Close Toast !!");
                // Close preview tosater window.
                CloseToaster();
            }
        }
        /// <summary>
        /// Does nothing when no timer was created; otherwise it detaches the tick handler. The
        /// timer object itself is kept.
        /// </summary>
        private void ResetAutoCloseTimer()
        {
            if (autoCloseTimer != null)
            {
                autoCloseTimer.Unregister(autoCloseTimer_Tick);
            }
        }

        private void ToasterGMECallbackPreviewContentView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Not visible, so nothing to do
            if (!(bool)e.NewValue) { return; }

			bool noFocusRobbing = false;

            if (noFocusRobbing)
            {
                Window window = Window.GetWindow(this);

                // Window doesn't exist yet, so we'll have to wait.
                if (window != null)
                {
                    if (window.IsLoaded)
                    {
                        // Window already exists so we set focus now.
                        Focusable = true;
                        Keyboard.Focus(this);
                    }
                    else
                    {
                        // Wait for the window to load so that we can set our focus.
                        window.Loaded += new RoutedEventHandler(w_Loaded);
                    }
                }
            }
        }
        void w_Loaded(object sender, RoutedEventArgs e)
        {
            Window window = Window.GetWindow(this);
            if (window != null)
            {
                Focusable = true;
                Keyboard.Focus(this);
                window.Loaded -= new RoutedEventHandler(w_Loaded);
            }
        }
        #endregion
        #region Internal bus methods

        /// <summary>
        /// Sends a POST with an empty, JSON-typed body and blocks the calling thread until the
        /// response arrives. Any exception is caught and only logged, so callers go on to close the
        /// toaster anyway. This includes a null or malformed URL, a connection failure, and an HTTP
        /// error status, which HttpWebRequest raises as WebException.
        /// </summary>
        private void ExecuteUrl(String url)
        {
            log.Debug(String.Format("[.GMECallback.] Executing RESTful URL: {0}", url));

            // Send RESTful web request
            try
            {
                HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.Create(url);
                webRequest.Method = "POST";

                webRequest.ContentType = "application/json";
                // ContentLength has to be set before GetRequestStream is called, and 0 matches the
                // empty body written below.
                webRequest.ContentLength = 0;

                StreamWriter requestWriter = new StreamWriter(webRequest.GetRequestStream(), System.Text.Encoding.ASCII);
                requestWriter.Write("");
                requestWriter.Close();

                WebResponse webResponse = webRequest.GetResponse();
                Stream webResponseStream = webResponse.GetResponseStream();
                StreamReader responseReader = new StreamReader(webResponseStream);
                // The response body is read only so that it can be logged; nothing else depends on
                // it.
                string receivedText = responseReader.ReadToEnd();
                responseReader.Close();

                log.Debug(String.Format("[.GMECallback.] Response from GMS: {0}", receivedText));
            }
            catch (Exception ex)
            {
                log.Debug(String.Format("[.GMECallback.] Exception occurred while contacting GMS: {0}", ex.Message));
            }
        }
        /// <summary>
        /// Shared by all three actions and by expiry. The countdown stops before the window is
        /// removed. If FindParent returns something that is not an IToasterWindow, the as cast
        /// passes null to RemoveToaster.
        /// </summary>
        private void CloseToaster()
        {
            ResetAutoCloseTimer();

            toasterController.RemoveToaster(ToolsWindow.FindParent<Window>(this) as IToasterWindow);

            // Stop Toaster Sound
            if (songRinging != null)
            {
                songRinging.Stop();
                // Clearing the field lets a later Create start the ringing sound again.
                songRinging = null;
            }
        }
        #endregion

    }
}
