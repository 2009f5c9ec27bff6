/*
 * A WPF toolbar control that lets an agent start, pause, resume and stop recording of a voice
 * call, and of the screen, and keeps its own visibility in step with configuration, call state and
 * recording state. The constructor sets a first visibility from task options and the recording
 * type. Create then reads the interaction from the Context dictionary, applies further hiding
 * rules, subscribes to the interaction's and the view model's PropertyChanged events, sets the
 * DataContext and loads the model. Those event handlers show or hide the control and its inner
 * monitor view as states change, and Destroy undoes the subscriptions according to flags set in
 * Create. Click handlers pick a command from the current recording state, and each command runs
 * through Utils.ExecuteAsynchronousCommand with the interaction as "CommandParameter".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Logging;
using Tomers.WPF.Localization;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Torravan.Desktop.Modules.Voice;

namespace Torravan.Desktop.Modules.ActiveRecording.Model.Monitor
{
    /// <summary>
    /// Interaction logic for SipMonitor.xaml
    /// </summary>
    public partial class SIPMonitor : UserControl, ISIPMonitor
    {
        #region Private Fields
        private readonly IUnityContainer container;
        /// <summary>
        /// Child logger created in the constructor; every message from this control goes through
        /// it.
        /// </summary>
        private readonly ILogger log;
        private readonly IViewManager viewManager;
        /// <summary>
        /// Set to true only when Create reaches its end, just before Model.Load. Destroy reads it
        /// to decide whether to clear the button region and call Model.Unload, so a Create that
        /// returned early never triggers an Unload.
        /// </summary>
        private bool activeView;
        /// <summary>
        /// Set to true when Create attaches Interaction_PropertyChanged. Destroy detaches that
        /// handler only while this is true and then clears it, so the interaction's event is never
        /// detached when Create returned before subscribing, and Destroy detaches it at most once.
        /// </summary>
        private bool isInteractionPropertyChanged;
        #endregion

        #region Public Properties
        /// <summary>
        /// 	ViewModel of SIPMonitor.
        /// </summary>
        /// <value> ViewModel of SIPMonitor.</value>
        public ISIPMonitorViewModel Model { get; set; }

        #endregion

        #region ISIPMonitor Members and Dependencies

        /// <summary>
        /// SIPMonitor constructor.
        /// </summary>
        /// <param name="log">Log instance created at the modules level to
        /// be injected to the current component instance.</param>
        /// <param name="container">Container that is injected to the current
        /// component instance.</param>
        /// <param name="viewManager">IViewManager interface instance</param>
        /// <see cref="Torravan.Desktop.Infrastructure.IModuleLog"/>
        /// <see cref="Microsoft.Practices.Unity.IUnityContainer"/>
        /// <see cref="Torravan.Desktop.Infrastructure.ViewManager.IViewManager"/>
        public SIPMonitor(IUnityContainer container, ILogger log, ISIPMonitorViewModel Model, IViewManager viewManager)
        {
            // The child logger is created before anything else so that the debug message below and
            // all later messages carry the "ActiveRecording" logger.
            this.log = log.CreateChildLogger("ActiveRecording");
            this.log.Debug("SIPMonitor()");

            this.Model = Model;
            this.container= container;
            this.viewManager = viewManager;
            InitializeComponent();

            // Visible only when all three conditions hold: the emergency recording task, the
            // active recording task, and a recording type equal to "msml" after ToLower, so "MSML"
            // also passes. Create may collapse the control afterwards even when this sets it
            // visible.
            this.Visibility = ((Options)CoreOptions.Default).Task["InteractionWorkspace.Voice.canMakeEmergencyRecording"]
                        && ((Options)CoreOptions.Default).Task["InteractionWorkspace.ActiveRecording.canUse"]
                        && VoiceOptions.Default.ActiveVoiceRecordingType.ToLower() == "msml"
                            ? Visibility.Visible
                            : Visibility.Collapsed;
            // The IsDebugEnabled guard skips building the formatted message when debug logging is
            // off.
            if (this.log.IsDebugEnabled)
            {
                this.log.DebugFormat("[ActiveRecording] Visibility SIPMonitor() visibility {0}",Visibility);
            }

        }

        /// <summary>
        /// Handles the view model's PropertyChanged once Create has subscribed it. Only
        /// "RecordingState" is acted on, and a null argument is ignored.
        /// </summary>
        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            switch (e.PropertyName)
            {
                case "RecordingState":
                    // The recording state drives visibility only in these cases: a voice call that
                    // is not SIP, a voice call handled through T-Server, or start/stop not allowed
                    // at all. In the first two cases the media must be IMediaVoice. Otherwise the
                    // visibility set by Create stays as it is.
                    if ((this.Model.Interaction.Media is IMediaVoice && (!this.Model.Interaction.Media.IsSIPMedia || ActiveRecordingOptions.Default.ActiveRecordingUseTServer)) || !ActiveRecordingOptions.Default.AllowStartStopRecording)
                    {
                        // Recording and PauseRecording both show the control and NotRecording
                        // collapses it. This reveals a button that Create hid because no recording
                        // existed yet.
                        switch (this.Model.RecordingState)
                        {
                            case RecordingSate.Recording:
                                this.Visibility = System.Windows.Visibility.Visible;
                                break;
                            case RecordingSate.NotRecording:
                                this.Visibility = System.Windows.Visibility.Collapsed;
                                break;
                            case RecordingSate.PauseRecording:
                                this.Visibility = System.Windows.Visibility.Visible;
                                break;
                        }
                    }
                    // The tooltip is refreshed on every RecordingState change, even when the
                    // visibility rule above did not apply.
                    UpdateToolTip();
                    break;

            }
        }

        /// <summary>
        /// Runs on any change of the localization LanguageContext. It forces the StatusImage Source
        /// and ResourceKey bindings to read their source again, so the image follows the new
        /// language. Each binding is checked for null first, because either one may be unset.
        /// </summary>
        void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (StatusImage.GetBindingExpression(MagicImage.SourceProperty) != null)
            {
                StatusImage.GetBindingExpression(MagicImage.SourceProperty).UpdateTarget();
            }

            if (StatusImage.GetBindingExpression(MagicImage.ResourceKeyProperty) != null)
            {
                StatusImage.GetBindingExpression(MagicImage.ResourceKeyProperty).UpdateTarget();
            }
        }

        /// <summary>
        /// The tooltip names the action that splitButtonRecording_Click will take in the current
        /// state. Recording gives the pause text, NotRecording the start text and PauseRecording
        /// the resume text. Any other state leaves the empty string.
        /// </summary>
        private void UpdateToolTip()
        {
            string tooltip = "";
            switch (this.Model.RecordingState)
            {
                case RecordingSate.Recording:
                    tooltip = LanguageDictionary.Current.Translate<string>("ActiveRecording.ToolbarRecordingView.MenuPause", "Text");
                    break;
                case RecordingSate.NotRecording:
                    tooltip = LanguageDictionary.Current.Translate<string>("ActiveRecording.ToolbarRecordingView.MenuStart", "Text");
                    break;
                case RecordingSate.PauseRecording:
                    tooltip = LanguageDictionary.Current.Translate<string>("ActiveRecording.ToolbarRecordingView.MenuResume", "Text");
                    break;

            }
            // Only StatusImage gets the tooltip, not the whole control.
            this.StatusImage.ToolTip = tooltip;
        }
        /// <summary>
        /// Provides context for current component instance.
        /// </summary>
        /// <see cref="Torravan.Desktop.Infrastructure.IView"/>
        public object Context { get; set; }

        /// <summary>
        /// Creates the view.
        /// </summary>
        /// <see cref="Torravan.Desktop.Infrastructure.IView"/>
        public void Create()
        {
            // This subscription is made before any early return, so the unconditional unsubscribe
            // in Destroy always has a match.
            Tomers.WPF.Localization.LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;
            log.Debug("[ActiveRecording]SIPMonitor Created ....");
            // When active recording cannot be used, the control collapses and returns before any
            // model or interaction subscription, and activeView stays false.
            if (!ActiveRecordingOptions.Default.Task["InteractionWorkspace.ActiveRecording.canUse"])
            {
                this.Visibility = System.Windows.Visibility.Collapsed;
                return;
            }

            try
            {

                // Context must be a dictionary that holds the interaction under "Interaction". The
                // "as" cast gives null when the entry is of another type. The view model must also
                // implement IButtonStyle, because a failed cast throws and is handled by the catch
                // below.
                IDictionary<string, object> map = this.Context as IDictionary<string, object>;

                this.Model.Interaction = map.TryGetValue("Interaction") as IInteractionVoice;

                HelperToolbarFramework.SetButtonStyle(map, (IButtonStyle)this.Model);
            }
            catch (Exception exc)
            {
                // On any failure while reading the context, the exception is logged, the control
                // is collapsed and Create returns with no subscriptions.
                log.Error("[ActiveRecording] Create View Exception:", exc);
                this.Visibility = Visibility.Collapsed;
                return;
            }

            // With no interaction, or with media that is not voice, nothing can be recorded, so
            // the control is hidden and not wired up.
            if (this.Model.Interaction == null || !(this.Model.Interaction.Media is IMediaVoice))
            {
                this.Visibility = Visibility.Collapsed;
                return;
            }

            // A non-SIP voice call can only be recorded through T-Server. For example, a non-SIP
            // call with ActiveRecordingUseTServer false is collapsed here and returns.
            if (this.Model.Interaction.Media is IMediaVoice && !this.Model.Interaction.Media.IsSIPMedia && !ActiveRecordingOptions.Default.ActiveRecordingUseTServer)
            {
                this.Visibility = Visibility.Collapsed;
                return;
            }
            
            // When the agent cannot start a recording directly, because T-Server is used or
            // start/stop is not allowed, the button stays hidden until a recording exists. Create
            // does not return here, so Model_PropertyChanged can reveal the button later.
            if ( ActiveRecordingOptions.Default.ActiveRecordingUseTServer || !ActiveRecordingOptions.Default.AllowStartStopRecording)
            {
                if (this.Model.RecordingState == RecordingSate.NotRecording)
                {
                    this.Visibility = Visibility.Collapsed;
                }
            }
            // Both subscriptions happen only after every early return. The flag tells Destroy that
            // the interaction's handler is attached.
            this.Model.Interaction.PropertyChanged += Interaction_PropertyChanged;
            this.Model.PropertyChanged += Model_PropertyChanged;
            isInteractionPropertyChanged = true;

            // A consult call needs both the model's permission and the ActiveRecordingConsultCalls
            // option. Without either one, the whole control is collapsed, but it stays subscribed.
            if (this.Model.Interaction.EntrepriseInteractionCurrent.Profile == Enterprise.Model.Interaction.ProfileType.Consult)
            {
                if (!this.Model.IsConsultRecordingPermitted || !VoiceOptions.Default.ActiveRecordingConsultCalls)
                {
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("[ActiveRecording]SIPMonitor cannot be created for Consult call which cannot be recorded ....");
                    }
                    this.Visibility = Visibility.Collapsed;
                }
            }
            // This hides only the inner SipVoiceRecordingMonitorView, not the control itself. It
            // stays hidden while the call is not yet connected (Created, Ringing, Alerting) or
            // while a talking consult call may not be recorded. Interaction_PropertyChanged shows
            // it again when the state becomes Talking and the rules allow it.
            if (this.Model.Interaction.State == InteractionStateType.Created||
                this.Model.Interaction.State == InteractionStateType.Ringing||
                this.Model.Interaction.State == InteractionStateType.Alerting||

                (
                (this.Model.Interaction.State == InteractionStateType.Talking) && 
                (this.Model.Interaction.EntrepriseInteractionCurrent.Profile == Enterprise.Model.Interaction.ProfileType.Consult) && 
                (!VoiceOptions.Default.ActiveRecordingConsultCalls || !this.Model.IsConsultRecordingPermitted)
                )

                )
            {
                this.SipVoiceRecordingMonitorView.Visibility = System.Windows.Visibility.Collapsed;
            }
            
            if (log.IsDebugEnabled && this.Model.Interaction.EntrepriseInteractionCurrent.Profile == Enterprise.Model.Interaction.ProfileType.Consult)
            {
                log.DebugFormat("[ActiveRecording]SIPMonitor Created  Button for ConsultCall At state{0}....",this.Model.RecordingState.ToString());
            }

            // The DataContext is set only after every check passes, so the bindings always see a
            // model whose Interaction has been assigned.
            this.DataContext = this.Model; 

            // activeView is set before Load, so Destroy unloads the model even if a later step in
            // Create throws.
            activeView = true;
            this.Model.Load();
            UpdateToolTip();
        }

        /// <summary>
        /// Reacts only to the interaction's "State" changes, and only when the recording type is
        /// "msml" and the emergency recording task is granted. It sets the inner monitor view's
        /// visibility, never the control's own visibility.
        /// </summary>
        private void Interaction_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            switch (e.PropertyName)
            {
                case "State":
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("[ActiveRecording]Interaction State changed new state is \"{0}\"", this.Model.Interaction.State);
                    }
                    if (VoiceOptions.Default.ActiveVoiceRecordingType.ToLower() == "msml" && ((Options)CoreOptions.Default).Task["InteractionWorkspace.Voice.canMakeEmergencyRecording"])
                    {
                        if (this.Model.Interaction.State == InteractionStateType.Talking)
                        {
                            // The view is shown when the agent controls SIP recording directly or
                            // when a recording already exists. For example, SIP media without
                            // T-Server, with start/stop allowed and NotRecording, is shown.
                            // Non-SIP media that is Recording is shown. Non-SIP media that is
                            // NotRecording is collapsed.
                            if ((this.Model.Interaction.Media.IsSIPMedia && !ActiveRecordingOptions.Default.ActiveRecordingUseTServer && ActiveRecordingOptions.Default.AllowStartStopRecording) || this.Model.RecordingState != RecordingSate.NotRecording)
                            {
                                // A consult call is also subject to the same option and permission
                                // check that Create applies.
                                if (this.Model.Interaction.EntrepriseInteractionCurrent.Profile == Enterprise.Model.Interaction.ProfileType.Consult)
                                {
                                    if (VoiceOptions.Default.ActiveRecordingConsultCalls && this.Model.IsConsultRecordingPermitted)
                                    {
                                        this.SipVoiceRecordingMonitorView.Visibility = System.Windows.Visibility.Visible;
                                    }
                                    else
                                    {
                                        this.SipVoiceRecordingMonitorView.Visibility = System.Windows.Visibility.Collapsed; 
                                    }
                                }
                                else
                                {
                                    this.SipVoiceRecordingMonitorView.Visibility = System.Windows.Visibility.Visible;

                                }
                            }
                            else
                            {
                                this.SipVoiceRecordingMonitorView.Visibility = System.Windows.Visibility.Collapsed;
                            }
                        }
                        else if (this.Model.Interaction.State == InteractionStateType.Terminated)
                        {
                            this.SipVoiceRecordingMonitorView.Visibility = System.Windows.Visibility.Collapsed;
                        }
                    }
                    break;
            }
            
        }

        /// <summary>
        /// Destroys the view.
        /// </summary>
        /// <see cref="Torravan.Desktop.Infrastructure.IView"/>
        public void Destroy()
        {
            // Destroy first removes the localization handler that Create always attaches, and it
            // always removes the model handler as well.
            Tomers.WPF.Localization.LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;
            log.Debug("[ActiveRecording]SIPMonitor Destroyed ....");
            this.Model.PropertyChanged -= Model_PropertyChanged;
            // The interaction handler is detached only when Create attached it, and the flag is
            // cleared so that a second Destroy does not detach it again.
            if (isInteractionPropertyChanged)
            {
                this.Model.Interaction.PropertyChanged -= Interaction_PropertyChanged;
                isInteractionPropertyChanged = false;
            }
            // The button region is cleared and the model unloaded only when Create ran to
            // completion.
            if (activeView)
            {
                viewManager.RemoveAllViewsInRegion(this, "InteractionVoiceRecordingCustomButtonRegion");
                this.Model.Unload();
            }
        }
        #endregion

        #region ISIPMonitor ISIPMonitor Event Handlers
                #region PropertyChanged
        /// <summary>
        /// Provides event mechanics for notifying subscribers on property changed.
        /// </summary>
        /// <see cref="System.ComponentModel.INotifyPropertyChanged"/>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };


        /// <summary>
        /// Called when the property changed.
        /// </summary>
        /// <param name="info">Property name.</param>
        /// <see cref="System.ComponentModel.INotifyPropertyChanged"/>
        protected void OnPropertyChanged(string info)
        {
            
                // PropertyChanged starts with an empty delegate, so this call works even when
                // there are no subscribers.
                this.PropertyChanged(this, new PropertyChangedEventArgs(info));

        }
        #endregion
        /// <summary>
        /// Executed start screen recording for screen recording event handler.
        /// </summary>
        /// <param name="sender"> obj instance. </param>
        /// <param name="e"> Target Control routed arguments. </param>
        /// <see cref="System.Windows.Controls.Control"/>
        /// <see cref="System.Windows.RoutedEventArgs"/>
        public void ExecutedStartRecordingScreenCallCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // Each screen recording command receives the current interaction as
            // "CommandParameter". The sender is cast with "as", so it becomes null when it is not
            // a Button.
            Utils.ExecuteAsynchronousCommand(this.Model.StartRecordingScreenSIPCallCommand,
                                            new Dictionary<string, object>
                                            {
                                                {"CommandParameter", this.Model.Interaction}
                                            }, sender as Button);
        }

        /// <summary>
        /// Executed stop recording for screen recording event handler.
        /// </summary>
        /// <param name="sender"> obj instance. </param>
        /// <param name="e"> Target Control routed arguments. </param>
        /// <see cref="System.Windows.Controls.Control"/>
        /// <see cref="System.Windows.RoutedEventArgs"/>
        public void ExecutedStopRecordingScreenCallCommand(object sender, ExecutedRoutedEventArgs e)
        {
            Utils.ExecuteAsynchronousCommand(this.Model.StopRecordingScreenSIPCallCommand,
                                            new Dictionary<string, object>
                                            {
                                                {"CommandParameter", this.Model.Interaction}
                                            }, sender as Button);
        }

        /// <summary>
        /// Executed pause for screen recording event handler.
        /// </summary>
        /// <param name="sender"> obj instance. </param>
        /// <param name="e"> Target Control routed arguments. </param>
        /// <see cref="System.Windows.Controls.Control"/>
        /// <see cref="System.Windows.RoutedEventArgs"/>
        public void ExecutedPauseRecordingScreenCallCommand(object sender, ExecutedRoutedEventArgs e)
        {
            Utils.ExecuteAsynchronousCommand(this.Model.PauseRecordingScreenSIPCallCommand,
                                            new Dictionary<string, object>
                                            {
                                                {"CommandParameter", this.Model.Interaction}
                                            }, sender as Button);
        }

        /// <summary>
        /// Executed resume for screen recording event handler.
        /// </summary>
        /// <param name="sender"> obj instance. </param>
        /// <param name="e"> Target Control routed arguments. </param>
        /// <see cref="System.Windows.Controls.Control"/>
        /// <see cref="System.Windows.RoutedEventArgs"/>
        public void ExecutedResumeRecordingScreenCallCommand(object sender, ExecutedRoutedEventArgs e)
        {
            Utils.ExecuteAsynchronousCommand(this.Model.ResumeRecordingScreenSIPCallCommand,
                                            new Dictionary<string, object>
                                            {
                                                {"CommandParameter", this.Model.Interaction}
                                            }, sender as Button);
        }

        /// <summary>
        /// Executed start voice recording event handler.
        /// </summary>
        /// <param name="sender"> obj instance. </param>
        /// <param name="e"> Target Control routed arguments. </param>
        /// <see cref="System.Windows.Controls.Control"/>
        /// <see cref="System.Windows.RoutedEventArgs"/>
        public void ExecutedStartRecordingCallCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // The voice commands pass the sender as UIElement rather than Button, so senders that
            // are not buttons also reach the call.
            Utils.ExecuteAsynchronousCommand(this.Model.StartRecordingVoiceCallCommand,
                                            new Dictionary<string, object>
                                            {
                                                {"CommandParameter", this.Model.Interaction}
                                            }, sender as UIElement);
        }

        /// <summary>
        /// Executed stop voice recording event handler.
        /// </summary>
        /// <param name="sender"> obj instance. </param>
        /// <param name="e"> Target Control routed arguments. </param>
        /// <see cref="System.Windows.Controls.Control"/>
        /// <see cref="System.Windows.RoutedEventArgs"/>
        public void ExecutedStopRecordingCallCommand(object sender, ExecutedRoutedEventArgs e)
        {
            Utils.ExecuteAsynchronousCommand(this.Model.StopRecordingVoiceCallCommand,
                                            new Dictionary<string, object>
                                            {
                                                {"CommandParameter", this.Model.Interaction}
                                            }, sender as UIElement);
        }

        /// <summary>
        /// Executed pause voice recording event handler.
        /// </summary>
        /// <param name="sender"> obj instance. </param>
        /// <param name="e"> Target Control routed arguments. </param>
        /// <see cref="System.Windows.Controls.Control"/>
        /// <see cref="System.Windows.RoutedEventArgs"/>
        public void ExecutedPauseRecordingCallCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // SIP media without T-Server uses the direct pause command. Every other case, such as
            // non-SIP media or T-Server mode, uses the UpFrontExplicit pause command.
            if (this.Model.Interaction.Media.IsSIPMedia && !ActiveRecordingOptions.Default.ActiveRecordingUseTServer)
            {
                Utils.ExecuteAsynchronousCommand(this.Model.PauseRecordingVoiceCallCommand,
                                            new Dictionary<string, object>
                                            {
                                                {"CommandParameter", this.Model.Interaction}
                                            }, sender as UIElement);
            }
            else
            {
                Utils.ExecuteAsynchronousCommand(this.Model.UpFrontExplicitPauseRecordingVoiceCallCommand,
                                            new Dictionary<string, object>
                                            {
                                                {"CommandParameter", this.Model.Interaction}
                                            }, sender as UIElement);
            }
        }

        /// <summary>
        /// Executed resume voice recording event handler.
        /// </summary>
        /// <param name="sender"> obj instance. </param>
        /// <param name="e"> Target Control routed arguments. </param>
        /// <see cref="System.Windows.Controls.Control"/>
        /// <see cref="System.Windows.RoutedEventArgs"/>
        public void ExecutedResumeRecordingCallCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // The resume command is chosen with the same rule as pause, so a recording paused
            // through one path is resumed through the same path.
            if (this.Model.Interaction.Media.IsSIPMedia && !ActiveRecordingOptions.Default.ActiveRecordingUseTServer)
            {
                Utils.ExecuteAsynchronousCommand(this.Model.ResumeRecordingVoiceCallCommand,
                                            new Dictionary<string, object>
                                            {
                                                {"CommandParameter", this.Model.Interaction}
                                            }, sender as UIElement);
            }
            else
            {
                Utils.ExecuteAsynchronousCommand(this.Model.UpFrontExplicitResumeRecordingVoiceCallCommand,
                                            new Dictionary<string, object>
                                            {
                                                {"CommandParameter", this.Model.Interaction}
                                            }, sender as UIElement);
            }
        }
        #endregion
        #region Button Handler
        /// <summary>
        /// The split button acts on the voice RecordingState: Recording pauses, NotRecording starts
        /// and PauseRecording resumes, which matches the tooltip from UpdateToolTip. It passes null
        /// for the routed arguments, which the Executed methods never read.
        /// </summary>
        private void splitButtonRecording_Click(object sender, RoutedEventArgs e)
        {
            switch (this.Model.RecordingState)
            {
                case RecordingSate.Recording:
                    ExecutedPauseRecordingCallCommand(sender, null);
                    break;
                case RecordingSate.NotRecording:
                    ExecutedStartRecordingCallCommand(sender, null);
                    break;
                case RecordingSate.PauseRecording:
                    ExecutedResumeRecordingCallCommand(sender, null);
                    break;
            }
        }

        /// <summary>
        /// Each menu item handler below forwards its sender to the matching Executed method with
        /// null arguments, so the chosen command gets the clicked element.
        /// </summary>
        private void StartRecord_Click(object sender, RoutedEventArgs e)
        {
            ExecutedStartRecordingCallCommand(sender, null);
        }

        private void PauseRecord_Click(object sender, RoutedEventArgs e)
        {
            ExecutedPauseRecordingCallCommand(sender, null);
        }

        private void ResumeRecord_Click(object sender, RoutedEventArgs e)
        {
            ExecutedResumeRecordingCallCommand(sender, null);
        }

        private void StopRecord_Click(object sender, RoutedEventArgs e)
        {
            ExecutedStopRecordingCallCommand(sender, null);
        }

        private void StartRecordScreen_Click(object sender, RoutedEventArgs e)
        {
            ExecutedStartRecordingScreenCallCommand(sender, null);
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
        /// The screen split button uses RecordingStateScreen, which is separate from the voice
        /// RecordingState, so screen and voice recording can be in different states.
        /// </summary>
        private void splitButtonRecordingScreen_Click(object sender, RoutedEventArgs e)
        {
            switch (this.Model.RecordingStateScreen)
            {
                case RecordingSate.Recording:
                    ExecutedPauseRecordingScreenCallCommand(sender, null);
                    break;
                case RecordingSate.NotRecording:
                    ExecutedStartRecordingScreenCallCommand(sender, null);
                    break;
                case RecordingSate.PauseRecording:
                    ExecutedResumeRecordingScreenCallCommand(sender, null);
                    break;
            }
        }
        #endregion

    }
}
