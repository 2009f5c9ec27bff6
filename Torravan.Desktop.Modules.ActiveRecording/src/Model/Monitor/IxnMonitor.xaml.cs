/*
 * Shows a toolbar control that starts, pauses, resumes and stops screen recording for one
 * interaction, and keeps its image, tooltip and visibility in step with the view model. The host
 * sets Context and then calls Create. Create reads the interaction bundle, decides whether the
 * control may show, attaches login data to SIP calls, hands the interaction to the model,
 * subscribes to the model's PropertyChanged and calls Model.Load; Destroy undoes this. Model
 * notifications are moved to the UI thread and drive SetStatus, the status image and the tooltip
 * binding. Button clicks pick SIP or IXN command chains from the interaction type.
 */
using System.Windows;
using ctrl = System.Windows.Controls;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using Microsoft.Practices.Unity;

using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using System.Windows.Threading;
using Torravan.Enterprise.Services;
using System;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.ActiveRecording.Model.Monitor
{
    /// <summary>
    /// Interaction logic for IxnMonitor.xaml
    /// </summary>
    public partial class IxnMonitor : UserControl, IIxnMonitor
    {
        #region Members _________________________________________________________________________

        private readonly IUnityContainer container;
        private readonly ILogger log;
        /// <summary>
        /// Set when this control issues a start command, from either the start menu item or the
        /// split button; Destroy uses it to stop a recording this control began.
        /// </summary>
        private bool IsScreenRecordingStartedByMySelf = false;

        #endregion


        #region Properties __________________________________________________________________________

        /// <summary>
        /// Injected through the constructor. Create assigns its Interaction and Bundle, and the
        /// command handlers read its command chains and current state.
        /// </summary>
        public IIxnMonitorViewModel Model { get; set; }
        /// <summary>
        /// Must hold an IDictionary&lt;string, object&gt; with a "Bundle" entry before Create runs.
        /// Any other value makes Create log an error and return without wiring anything.
        /// </summary>
        public object Context { get; set; }
        
        #endregion

        #region Constructors __________________________________________________________________________

        public IxnMonitor(IUnityContainer container, ILogger log, IIxnMonitorViewModel Model)
        {
            this.log = log.CreateChildLogger("ActiveRecording");
            this.log.Debug("IIxnMonitorViewModel()");

            this.Model = Model;
            this.container = container;
            // InitializeComponent creates the named elements, such as StatusImage and
            // splitButtonRecordingScreen, that the later methods use.
            InitializeComponent();

            // Initial visibility follows the screen-control option alone; Create, SetStatus and
            // model notifications refine it later.
            this.Visibility = ActiveRecordingOptions.Default.ActiveRecordingScreenCanControl ? Visibility.Visible : Visibility.Collapsed;
        }

        #endregion

        #region Private Methods __________________________________________________________________________

        private delegate void RefreshControlsDelegate(object i);
        /// <summary>
        /// Makes the split button re-read its tooltip from its binding source. A call from another
        /// thread is queued with BeginInvoke at Send priority and returns at once, so the refresh
        /// happens later on the UI thread. With no running application it does nothing.
        /// </summary>
        public void RefreshControls(object state)
        {
            if (null == Application.Current)
            {
                return;
            }

            if (null != Application.Current.Dispatcher && !Application.Current.Dispatcher.CheckAccess())
            {
                //////  Another thread, easy to return to control thread
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new RefreshControlsDelegate(RefreshControls), state);
                return;
            }

            //////  We are in control thread
            //////  Standart RefreshControls code
            splitButtonRecordingScreen.GetBindingExpression(InteractionToolBarButton.ToolTipProperty).UpdateTarget();
        }

        /// <summary>
        /// Maps the recording state to the image for the next action: started shows Pause and
        /// paused shows Resume. None, or any other value such as the -1 the model reports without
        /// an interaction, shows Start. The tooltip is then refreshed to match.
        /// </summary>
        private void UpdateStatusImage()
        {
            string imageName = "";

            switch (Model.RecordingStateScreen)
            {
                case ActiveRecordingViewState.started:
                    imageName =  "ActiveRecording.Images.Screen.Pause" ;
                    break;

                case ActiveRecordingViewState.none:
                    imageName = "ActiveRecording.Images.Screen.Start";
                    break;

                case ActiveRecordingViewState.paused:
                    imageName = "ActiveRecording.Images.Screen.Resume";
                    break;

                default:
                    imageName = "ActiveRecording.Images.Screen.Start";
                    break;
            }

            StatusImage.Source = imageName;
            UpdateToolTip();
        }

        /// <summary>
        /// Picks the translated tooltip for the same three states as the image. Any other state,
        /// such as -1, leaves the tooltip as an empty string.
        /// </summary>
        private void UpdateToolTip()
        {
            string toolTipString = "";

            switch (Model.RecordingStateScreen)
            {
                case ActiveRecordingViewState.started:
                    toolTipString = LanguageDictionary.Current.Translate<string>("ActiveRecording.ToolbarRecordingView.ScrMenuPause", "Text");
                    break;

                case ActiveRecordingViewState.none:
                    toolTipString = LanguageDictionary.Current.Translate<string>("ActiveRecording.ToolbarRecordingView.ScrMenuStart", "Text");
                    break;

                case ActiveRecordingViewState.paused:
                    toolTipString = LanguageDictionary.Current.Translate<string>("ActiveRecording.ToolbarRecordingView.ScrMenuResume", "Text");
                    break;
            }

            StatusImage.ToolTip = toolTipString;
        }

        /// <summary>
        /// Handles every notification the model raises, including those it relays from the
        /// interaction, and re-raises each one on this control's own PropertyChanged. Unlike the
        /// other dispatch checks, this one uses Invoke, so the handler finishes on the UI thread
        /// before the raising thread continues. Names without a case are only re-raised.
        /// </summary>
        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (null == Application.Current)
            {
                return;
            }

            if (null != Application.Current.Dispatcher && !Application.Current.Dispatcher.CheckAccess())
            {
                //////  Anather thread, easy to return to control thread
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new PropertyChangedEventHandler(Model_PropertyChanged), sender, e);
                return;
            }

            //////  We are in control thread
            if (null != e && null != e.PropertyName)
            {
                //////  Standart Model_PropertyChange code

                string what = e.PropertyName;

                switch (what)
                {

                    // The model raises this name when either the SIP or the IXN recording state
                    // changes. All three steps re-read the current state.
                    case @"RecordingStateScreen":
                        {
                            SetStatus(Model.RecordingStateScreen);
                            UpdateStatusImage();

                            RefreshControls(this);
                        }
                        break;

                    // Once the interaction can be marked done, the control hides; this handler
                    // never shows it again on a later change of this property.
                    case @"IsItPossibleToMarkDone":
                        log.Debug("Finally mark done possibe");
                        if (Model.Interaction.IsItPossibleToMarkDone)
                        {
                            this.Visibility = Visibility.Collapsed;
                        }
                        break;

                    case @"IsCallRecordingSessionActive":
                        // SetStatus runs first and may collapse the control for the none state.
                        // The next line then sets Visible, so an active call recording session
                        // always shows the control when screen control is on. The else branch also
                        // covers non-voice interactions and the option being off.
                        if (ActiveRecordingOptions.Default.ActiveRecordingScreenCanControl && Model.Interaction is IInteractionVoice && ((IInteractionVoice)Model.Interaction).IsCallRecordingSessionActive)
                        {
                            SetStatus(Model.RecordingStateScreen);
                            this.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            this.Visibility = Visibility.Collapsed;
                        }
                        break;
                }

                OnPropertyChanged(e.PropertyName);
            }
            else
            {
                log.Debug("ActiveRecording: ModelPropertyChanged has \"null\" argument");
            }
        }

        private delegate void SetStatusDelegate(int i);
        /// <summary>
        /// Sets visibility and the interaction's IsScreenRecording flag from a state. Started gives
        /// visible and true, paused gives visible and false, and none gives collapsed and false;
        /// other values change nothing. A call from another thread is queued with BeginInvoke. With
        /// the screen-control option off, the method returns before touching anything.
        /// </summary>
        public void SetStatus(int state)
        {
            if (null == Application.Current)
            {
                return;
            }

            if (null != Application.Current.Dispatcher && !Application.Current.Dispatcher.CheckAccess())
            {
                //////  Another thread, easy to return to control thread
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new SetStatusDelegate(SetStatus), state);
                return;
            }

            //////  We are in control thread

            if (false == ActiveRecordingOptions.Default.ActiveRecordingScreenCanControl)
            {
                return;
            }

            switch (state)
            {
                case ActiveRecordingViewState.started:
                    this.Visibility = Visibility.Visible;
                    Model.Interaction.IsScreenRecording = true;
                    break;

                case ActiveRecordingViewState.none:
                    this.Visibility = Visibility.Collapsed;
                    Model.Interaction.IsScreenRecording = false;
                    break;

                case ActiveRecordingViewState.paused:
                    this.Visibility = Visibility.Visible;
                    Model.Interaction.IsScreenRecording = false;
                    break;
            }
        }

        #endregion

        #region Events Handler __________________________________________________________________________

        /// <summary>
        /// Binds the control to the interaction found in Context and decides whether it shows. A
        /// missing Context leaves visibility as it is; every other early return collapses the
        /// control, and all of them skip subscribing. Setting Model.Interaction must come before
        /// Model.Load, because Load subscribes to events on that interaction.
        /// </summary>
        public void Create()
        {
            log.Debug("Creating IIxnMonitorViewModel");

            var parameters = Context as System.Collections.Generic.IDictionary<string, object>;

            IInteraction interaction = null;

            if (parameters == null)
            {
                log.Error("ActiveRecording: ERROR: Context is Null in monitor creation");
                return;
            }

            // Passes the host's button-style settings from the parameters to the model through its
            // IButtonStyle interface.
            HelperToolbarFramework.SetButtonStyle(parameters, (IButtonStyle)this.Model);

            {
                IInteractionsBundle _bundle = parameters.TryGetValue(@"Bundle") as IInteractionsBundle;

                if (_bundle != null)
                {
                    this.Model.Bundle = _bundle;

                    // A voice main interaction is taken as IInteractionVoice and any other as
                    // IInteractionOpenMedia. One that is neither leaves interaction null, so the
                    // control hides below.
                    if (_bundle.MainInteraction.Type == "InteractionVoice")
                    {
                        interaction = _bundle.MainInteraction as IInteractionVoice;
                    }
                    else
                    {
                        interaction = _bundle.MainInteraction as IInteractionOpenMedia;
                    }
                }
                else
                {
                    this.Visibility = Visibility.Collapsed; //  We did not find bundle, hide and return
                    return;
                }
            }

            //////////  Check interaction type
            if (null == interaction)
            {
                this.Visibility = Visibility.Collapsed; //  We did not find interaction, hide and return
                return;
            }

            if (interaction.Type == "InteractionVoice")
            {
                IInteractionVoice voice = interaction as IInteractionVoice;
                // Only SIP voice calls get screen controls here; other voice calls hide the
                // control and stop.
                if (interaction.Media.IsSIPMedia && voice != null)
                {
                    if (ActiveRecordingOptions.Default.ActiveRecordingAttachExternalData)
                    {

                        Torravan.Desktop.Modules.Voice.Model.Agents.IMediaVoice mediaVoice = voice.Media as Torravan.Desktop.Modules.Voice.Model.Agents.IMediaVoice;
                        if (mediaVoice != null)
                        {
                            // A Target party stores the agent's login id under the outbound key,
                            // and a Connected party stores it under the inbound key. Each is
                            // written only if the call's user data lacks that key, so existing
                            // values are kept.
                            foreach (Torravan.Desktop.Modules.Voice.Model.Interactions.Party item in voice.Parties)
                            {
                                if (item.PartyInfoType == Torravan.Enterprise.Model.Interaction.PartyInfoType.Target &&
                                    false == voice.UserData.ContainsKey(ActiveRecordingOptions.Default.ActiveRecordingAttachToOutbound))
                                {
                                    voice.SetAttachedData(ActiveRecordingOptions.Default.ActiveRecordingAttachToOutbound, mediaVoice.LoginId);
                                }

                                if (item.PartyInfoType == Torravan.Enterprise.Model.Interaction.PartyInfoType.Connected &&
                                    false == voice.UserData.ContainsKey(ActiveRecordingOptions.Default.ActiveRecordingAttachToInbound))
                                {
                                    voice.SetAttachedData(ActiveRecordingOptions.Default.ActiveRecordingAttachToInbound, mediaVoice.LoginId);
                                }
                            }
                        }
                    }

                    // Shows the control only while some voice recording runs and screen control is
                    // on; SetStatus further down can still change this.
                    if (Model.RecordingControl.IsSomeVoiceRecording && ActiveRecordingOptions.Default.ActiveRecordingScreenCanControl)
                    {
                        this.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        this.Visibility = Visibility.Collapsed;
                    }

                    if (null == voice || true == voice.IsConsultCall)
                    {
                        this.Visibility = Visibility.Collapsed;
                        return; //  Too late for consult calls, too just close the frame and stay silent
                    }
                }
                else
                {
                    this.Visibility = Visibility.Collapsed;
                    return; //  Too late to show video/screen commands, so just close the frame and stay silent
                }
            }

            // Open-media interactions show only when the IXN recording option is on.
            if (interaction is IInteractionOpenMedia && !ActiveRecordingOptions.Default.IXNActiveRecordingSupported)
            {
                this.Visibility = Visibility.Collapsed;
                return;
            }

            // IDictionary.Add throws if the key already exists, so the parameters must not yet
            // hold "InteractionOpenMedia". The entry is added for both voice and open-media
            // interactions.
            parameters.Add(@"InteractionOpenMedia", interaction);
            Model.Interaction = interaction;

            //////////  Listen to model changes
            ((INotifyPropertyChanged)Model).PropertyChanged += Model_PropertyChanged;
            // Runs after the interaction is set, so the state comes from the SIP or IXN source
            // that matches its type, not the -1 of an empty model. With screen control on, it
            // overrides the visibility chosen above.
            SetStatus(Model.RecordingStateScreen);

            //////////  We will use this DataContext later to access all monitor properties
            this.DataContext = Model;
            Model.Load();
        }

        /// <summary>
        /// Stops a screen recording this control started, then detaches from the model. The stop
        /// must come before Model.Unload, because UseSIP and the command parameter read
        /// Model.Interaction, which Unload sets to null. The SIP state is reset to none whatever
        /// the interaction type. Removing a handler that was never added, as after an early return
        /// from Create, has no effect.
        /// </summary>
        public void Destroy()
        {
            if (IsScreenRecordingStartedByMySelf)
            {
                ExecutedStopRecordingScreenCallCommand(splitButtonRecordingScreen, null);
                this.Model.RecordingControl.RecordingStateScreenSIP = ActiveRecordingViewState.none;
            }

            ((INotifyPropertyChanged)Model).PropertyChanged -= Model_PropertyChanged;
            Model.Unload();
        }

        /// <summary>
        /// INotify PropertyChanged implementation
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };
        /// <summary>
        /// PropertyChanged starts as an empty delegate, so raising it needs no null check.
        /// </summary>
        protected void OnPropertyChanged(string info)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(info));
        }
        #endregion

        #region Commands Handler __________________________________________________________________________

        //////  Interface for commands, use different commands for IXN and SIP interactions
        private bool UseSIP()
        {
            // Voice interactions use the SIP command chains and all others use the IXN chains,
            // matching how the model picks its SIP or IXN recording state.
            if (Model.Interaction.Type == "InteractionVoice")
            {
                return true;
            }

            return false;
        }

        // Start Call recording command
        public void ExecutedStartRecordingScreenCallCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // Each command handler runs one chain with a dictionary whose "CommandParameter" is
            // the current interaction, passing the sender if it is a Button. The routed event
            // arguments are unused, so the click handlers pass null.
            if (!UseSIP()) { Utils.ExecuteAsynchronousCommand(Model.StartRecordingIxnScreenCommand, new System.Collections.Generic.Dictionary<string, object> { { "CommandParameter", Model.Interaction } }, sender as ctrl.Button); return; }
            Utils.ExecuteAsynchronousCommand(Model.StartRecordingSipScreenCommand, new System.Collections.Generic.Dictionary<string, object> { { "CommandParameter", Model.Interaction } }, sender as ctrl.Button);
        }

        // Stop call recording
        public void ExecutedStopRecordingScreenCallCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (!UseSIP()) { Utils.ExecuteAsynchronousCommand(Model.StopRecordingIxnScreenCommand, new System.Collections.Generic.Dictionary<string, object> { { "CommandParameter", Model.Interaction } }, sender as ctrl.Button); return ; }
            Utils.ExecuteAsynchronousCommand(Model.StopRecordingSipScreenCommand, new System.Collections.Generic.Dictionary<string, object> { { "CommandParameter", Model.Interaction } }, sender as ctrl.Button);
        }

        // Pause Recording
        public void ExecutedPauseRecordingScreenCallCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (!UseSIP()) { Utils.ExecuteAsynchronousCommand(Model.PauseRecordingIxnScreenCommand, new System.Collections.Generic.Dictionary<string, object> { { "CommandParameter", Model.Interaction } }, sender as ctrl.Button) ; return ;}
            Utils.ExecuteAsynchronousCommand(Model.PauseRecordingSipScreenCommand, new System.Collections.Generic.Dictionary<string, object> { { "CommandParameter", Model.Interaction } }, sender as ctrl.Button);
        }

        // Resume Recording
        public void ExecutedResumeRecordingScreenCallCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (!UseSIP()) { Utils.ExecuteAsynchronousCommand(Model.ResumeRecordingIxnScreenCommand, new System.Collections.Generic.Dictionary<string, object> { { "CommandParameter", Model.Interaction } }, sender as ctrl.Button); return; }
            Utils.ExecuteAsynchronousCommand(Model.ResumeRecordingSipScreenCommand, new System.Collections.Generic.Dictionary<string, object> { { "CommandParameter", Model.Interaction } }, sender as ctrl.Button);
        }

        /// <summary>
        /// The flag is set right after the start command is issued, without checking the outcome.
        /// </summary>
        private void StartRecordScreen_Click(object sender, RoutedEventArgs e)
        {
            ExecutedStartRecordingScreenCallCommand(sender, null);
            IsScreenRecordingStartedByMySelf = true;
        }

        private void PauseRecordScreen_Click(object sender, RoutedEventArgs e)
        {
            ExecutedPauseRecordingScreenCallCommand(sender, null);
        }

        private void ResumeRecordScreen_Click(object sender, RoutedEventArgs e)
        {
            ExecutedResumeRecordingScreenCallCommand(sender, null);
        }

        private void StopRecordScreen_Click(object sender, RoutedEventArgs e)
        {
            ExecutedStopRecordingScreenCallCommand(sender, null);
        }

        /// <summary>
        /// The split button's main part does the action its image shows: started pauses, paused
        /// resumes, and none starts and marks the recording as this control's own. Any other state,
        /// such as -1, does nothing.
        /// </summary>
        private void splitButtonRecordingScreen_Click(object sender, RoutedEventArgs e)
        {
            switch (Model.RecordingStateScreen)
            {
                case ActiveRecordingViewState.started:
                    ExecutedPauseRecordingScreenCallCommand(sender, null);
                    break;

                case ActiveRecordingViewState.none:
                    ExecutedStartRecordingScreenCallCommand(sender, null);
                    IsScreenRecordingStartedByMySelf = true;
                    break;

                case ActiveRecordingViewState.paused:
                    ExecutedResumeRecordingScreenCallCommand(sender, null);
                    break;
            }
        }

        #endregion

    }
}
