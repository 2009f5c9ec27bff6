/*
 * Command classes that turn a user action on an interaction screen into a recording request. Each
 * Execute logs a name and resolves the control registered as ActiveRecordingControl from the
 * container. It then casts the CommandParameter entry to an open media or voice interaction. Only
 * when that cast succeeds does it pass the interaction, with a fixed action, to one of four
 * control methods: an open media screen-recording user event, a voice screen-recording user event,
 * a private service request for call recording, or an up front network private info request. Every
 * Execute returns false.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.ActiveRecording
{
    #region Commands on Open Media Interaction Screen

    /// <summary>
    /// Declares the single parameter the command expects, under the key CommandParameter. Execute
    /// reads that exact key, so renaming one side without the other leaves the interaction null and
    /// the command silent.
    /// </summary>
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionOpenMedia")]
    class StartRecordIxnScreenCommand : ActiveRecordingCommand
    {
        public StartRecordIxnScreenCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Sends a start request for screen recording of an open media interaction. The return
        /// value is false whether or not anything was sent.
        /// </summary>
        public override bool Execute(System.Collections.Generic.IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("StartRecordIxnScreenCommand");
            // The as cast yields null when the stored value is null or is not an
            // IInteractionOpenMedia, for example a voice interaction passed by mistake. Such input
            // is ignored instead of throwing.
            var interaction = parameters.TryGetValue("CommandParameter") as IInteractionOpenMedia;
            // Resolved by name on every call rather than held in a field, and before the null
            // check. A missing ActiveRecordingControl registration therefore fails here even when
            // there is no interaction to act on.
            var activeRecordingControl = container.Resolve<Model.Control.IActiveRecordingControl>("ActiveRecordingControl");
            if (interaction != null)
            {
                // Open media interactions go through the OM user event method. The lowercase
                // action word is the only thing that tells start, stop, pause and resume apart in
                // this group.
                activeRecordingControl.SendOMRequestUserEventForScreenRecording(interaction, "start");
            }
            // The result is false on both paths, so callers cannot tell from it whether a request
            // was sent.
            return false;
        }
    }


    /// <summary>
    /// Same flow as the start command, differing only in the action word passed to the control.
    /// </summary>
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionOpenMedia")]
    class StopRecordIxnScreenCommand : ActiveRecordingCommand
    {
        public StopRecordIxnScreenCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Sends the stop action for the open media interaction. A null or wrongly typed parameter
        /// only produces the log line.
        /// </summary>
        public override bool Execute(System.Collections.Generic.IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("StopRecordIxnScreenCommand");
            var interaction = parameters.TryGetValue("CommandParameter") as IInteractionOpenMedia;
            var activeRecordingControl = container.Resolve<Model.Control.IActiveRecordingControl>("ActiveRecordingControl");
            if (interaction != null)
            {
                activeRecordingControl.SendOMRequestUserEventForScreenRecording(interaction, "stop");
            }
            return false;
        }
    }

    /// <summary>
    /// Pause variant of the open media screen group. A later resume uses its own command, and
    /// nothing here tracks whether recording was running.
    /// </summary>
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionOpenMedia")]
    class PauseRecordIxnScreenCommand : ActiveRecordingCommand
    {
        public PauseRecordIxnScreenCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Pause follows the same three steps: log, resolve the control, then send only for a
        /// non-null open media interaction.
        /// </summary>
        public override bool Execute(System.Collections.Generic.IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("PauseRecordIxnScreenCommand");
            var interaction = parameters.TryGetValue("CommandParameter") as IInteractionOpenMedia;
            var activeRecordingControl = container.Resolve<Model.Control.IActiveRecordingControl>("ActiveRecordingControl");
            if (interaction != null)
            {
                activeRecordingControl.SendOMRequestUserEventForScreenRecording(interaction, "pause");
            }
            return false;
        }
    }

    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionOpenMedia")]
    class ResumeRecordIxnScreenCommand : ActiveRecordingCommand
    {
        public ResumeRecordIxnScreenCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Resume request for open media screen recording. Like the others it keeps no state, so
        /// repeated calls each reach the control again.
        /// </summary>
        public override bool Execute(System.Collections.Generic.IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("ResumeRecordIxnScreenCommand");
            var interaction = parameters.TryGetValue("CommandParameter") as IInteractionOpenMedia;
            var activeRecordingControl = container.Resolve<Model.Control.IActiveRecordingControl>("ActiveRecordingControl");            
            if (interaction != null)
            {
                activeRecordingControl.SendOMRequestUserEventForScreenRecording(interaction, "resume");
            }
            return false;
        }
    }

    #endregion

    #region Commands on Voice Interaction Screen

    /// <summary>
    /// Voice counterpart of the open media start command: the parameter is cast to
    /// IInteractionVoice and routed to the voice user event method instead.
    /// </summary>
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionVoice")]
    class StartRecordScreenCallCommand : ActiveRecordingCommand
    {
        public StartRecordScreenCallCommand(IUnityContainer container)
            : base(container)
        {
        }

        public override bool Execute(System.Collections.Generic.IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            // The logged text is not the class name, so log searches must use this exact string.
            log.Info("StartScreenRecordCallCommand");
            var interaction = parameters.TryGetValue("CommandParameter") as IInteractionVoice;
            var activeRecordingControl = container.Resolve<Model.Control.IActiveRecordingControl>("ActiveRecordingControl");
            if (interaction != null)
            {
                // Screen recording for a voice call is requested through a user event with a
                // string action. This is separate from the call recording requests further down,
                // which use SIPActiveRecord values.
                activeRecordingControl.SendRequestUserEventForScreenRecording(interaction, "start");
            }
            return false;
        }
    }


    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionVoice")]
    class StopRecordScreenCallCommand : ActiveRecordingCommand
    {
        public StopRecordScreenCallCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Stop request for voice screen recording, sent through the same user event method with
        /// the word stop.
        /// </summary>
        public override bool Execute(System.Collections.Generic.IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            // Logged names from here to the end of this group start with a lowercase letter,
            // unlike the start command.
            log.Info("stopScreenRecordCallCommand");
            var interaction = parameters.TryGetValue("CommandParameter") as IInteractionVoice;
            var activeRecordingControl = container.Resolve<Model.Control.IActiveRecordingControl>("ActiveRecordingControl");
            if (interaction != null)
            {
                activeRecordingControl.SendRequestUserEventForScreenRecording(interaction, "stop");
            }
            return false;
        }
    }

    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionVoice")]
    class PauseRecordScreenCallCommand : ActiveRecordingCommand
    {
        public PauseRecordScreenCallCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Pause request. The parameter must be a voice interaction, since an open media one is
        /// dropped by the cast.
        /// </summary>
        public override bool Execute(System.Collections.Generic.IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("pauseScreenRecordCallCommand");
            var interaction = parameters.TryGetValue("CommandParameter") as IInteractionVoice;
            var activeRecordingControl = container.Resolve<Model.Control.IActiveRecordingControl>("ActiveRecordingControl");
            if (interaction != null)
            {
                activeRecordingControl.SendRequestUserEventForScreenRecording(interaction, "pause");
            }
            return false;
        }
    }

    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionVoice")]
    class ResumeRecordScreenCallCommand : ActiveRecordingCommand
    {
        public ResumeRecordScreenCallCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Resume request for voice screen recording; it returns false like every command in this
        /// file.
        /// </summary>
        public override bool Execute(System.Collections.Generic.IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("resumeScreenRecordCallCommand");
            var interaction = parameters.TryGetValue("CommandParameter") as IInteractionVoice;
            var activeRecordingControl = container.Resolve<Model.Control.IActiveRecordingControl>("ActiveRecordingControl");
            if (interaction != null)
            {
                activeRecordingControl.SendRequestUserEventForScreenRecording(interaction, "resume");
            }
            return false;
        }
    }
    #endregion

    #region Commands on Both Interaction Screen
    /// <summary>
    /// Controls recording of the call audio rather than the screen. The action is a SIPActiveRecord
    /// member sent through the private service request method.
    /// </summary>
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionVoice")]
    class StartRecordingVoiceCallCommand : ActiveRecordingCommand
    {
        public StartRecordingVoiceCallCommand(IUnityContainer container)
            : base(container)
        {
        }

        public override bool Execute(System.Collections.Generic.IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("RecordCallCommand");
            // Here the control is resolved before the parameter is read. The order has no effect
            // on the outcome, since both happen before the null check.
            var activeRecordingControl = container.Resolve<Model.Control.IActiveRecordingControl>("ActiveRecordingControl");
            var interaction = parameters.TryGetValue("CommandParameter") as IInteractionVoice;
            if (interaction != null)
            {
                activeRecordingControl.SendRequestPrivateServiceForVoiceRecording(interaction, SIPActiveRecord.GSIP_RECORD_START);
            }
            return false;
        }
    }

    /// <summary>
    /// Stop counterpart of the call recording start. These four can be issued in any order, since
    /// each Execute sends its request independently of the others.
    /// </summary>
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Voice.Model.Interactions.IInteractionVoice")]
    class StopRecordingVoiceCallCommand : ActiveRecordingCommand
    {
        public StopRecordingVoiceCallCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Sends GSIP_RECORD_STOP for the voice call when the parameter is an IInteractionVoice.
        /// </summary>
        public override bool Execute(System.Collections.Generic.IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("StopRecordCallCommand");
            var activeRecordingControl = container.Resolve<Model.Control.IActiveRecordingControl>("ActiveRecordingControl");
            var interaction = parameters.TryGetValue("CommandParameter") as IInteractionVoice;
            if (interaction != null)
            {
                activeRecordingControl.SendRequestPrivateServiceForVoiceRecording(interaction, SIPActiveRecord.GSIP_RECORD_STOP);
            }
            return false;
        }
    }

    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Voice.Model.Interactions.IInteractionVoice")]
    class PauseRecordingVoiceCallCommand : ActiveRecordingCommand
    {
        public PauseRecordingVoiceCallCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Pause request for call recording, sent with GSIP_RECORD_PAUSE.
        /// </summary>
        public override bool Execute(System.Collections.Generic.IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("PauseRecordCallCommand");
            var activeRecordingControl = container.Resolve<Model.Control.IActiveRecordingControl>("ActiveRecordingControl");
            var interaction = parameters.TryGetValue("CommandParameter") as IInteractionVoice;
            if (interaction != null)
            {
                activeRecordingControl.SendRequestPrivateServiceForVoiceRecording(interaction, SIPActiveRecord.GSIP_RECORD_PAUSE);
            }
            return false;
        }
    }

    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Voice.Model.Interactions.IInteractionVoice")]
    class ResumeRecordingVoiceCallCommand : ActiveRecordingCommand
    {
        public ResumeRecordingVoiceCallCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Resume request for call recording, sent with GSIP_RECORD_RESUME; nothing else differs
        /// from pause.
        /// </summary>
        public override bool Execute(System.Collections.Generic.IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("ResumeRecordCallCommand");
            var activeRecordingControl = container.Resolve<Model.Control.IActiveRecordingControl>("ActiveRecordingControl");
            var interaction = parameters.TryGetValue("CommandParameter") as IInteractionVoice;
            if (interaction != null)
            {
                activeRecordingControl.SendRequestPrivateServiceForVoiceRecording(interaction, SIPActiveRecord.GSIP_RECORD_RESUME);
            }
            return false;
        }
    }
    #endregion

    #region Up Front Commands
    /// <summary>
    /// Up front commands send network private info through SendExplicitEventNetworkPrivateInfo
    /// instead of the private service request. The explicit pause and resume use UPFRONT_EXPLICIT
    /// constants.
    /// </summary>
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Voice.Model.Interactions.IInteractionVoice")]
    class UpFrontPauseRecordingVoiceCallCommand : ActiveRecordingCommand
    {
        public UpFrontPauseRecordingVoiceCallCommand(IUnityContainer container)
            : base(container)
        {
        }

        public override bool Execute(System.Collections.Generic.IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("UpFrontPauseRecordingVoiceCallCommand");
            var activeRecordingControl = container.Resolve<Model.Control.IActiveRecordingControl>("ActiveRecordingControl");
            var interaction = parameters.TryGetValue("CommandParameter") as IInteractionVoice;
            if (interaction != null)
            {
                // Only the constant differs from the implicit pause command below; both go through
                // the same control method.
                activeRecordingControl.SendExplicitEventNetworkPrivateInfo(interaction, SIPActiveRecord.UPFRONT_EXPLICIT_GSIP_RECORD_PAUSE);
            }
            return false;
        }
    }

    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Voice.Model.Interactions.IInteractionVoice")]
    class UpFrontResumeRecordingVoiceCallCommand : ActiveRecordingCommand
    {
        public UpFrontResumeRecordingVoiceCallCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Explicit up front resume, mirroring the explicit pause above with the matching
        /// UPFRONT_EXPLICIT constant.
        /// </summary>
        public override bool Execute(System.Collections.Generic.IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("UpFrontResumeRecordingVoiceCallCommand");
            var activeRecordingControl = container.Resolve<Model.Control.IActiveRecordingControl>("ActiveRecordingControl");
            var interaction = parameters.TryGetValue("CommandParameter") as IInteractionVoice;
            if (interaction != null)
            {
                activeRecordingControl.SendExplicitEventNetworkPrivateInfo(interaction, SIPActiveRecord.UPFRONT_EXPLICIT_GSIP_RECORD_RESUME);
            }
            return false;
        }
    }

       /// <summary>
       /// Although it calls the method named for explicit events, this command passes the
       /// UPFRONT_IMPLICIT resume constant. The implicit versus explicit choice is therefore
       /// carried only by the constant.
       /// </summary>
       [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Voice.Model.Interactions.IInteractionVoice")]
    class UpFrontResumeRecordingVoiceCallCommandImplicit : ActiveRecordingCommand
    {
        public UpFrontResumeRecordingVoiceCallCommandImplicit(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Logs, resolves the control, and sends the implicit resume constant only for a non-null
        /// voice interaction.
        /// </summary>
        public override bool Execute(System.Collections.Generic.IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("UpFrontResumeRecordingVoiceCallCommandImplicit");
            var activeRecordingControl = container.Resolve<Model.Control.IActiveRecordingControl>("ActiveRecordingControl");
            var interaction = parameters.TryGetValue("CommandParameter") as IInteractionVoice;
            if (interaction != null)
            {
                activeRecordingControl.SendExplicitEventNetworkPrivateInfo(interaction, SIPActiveRecord.UPFRONT_IMPLICIT_GSIP_RECORD_RESUME);
            }
            return false;
        }
    }

    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Voice.Model.Interactions.IInteractionVoice")]
    class UpFrontPauseRecordingVoiceCallCommandImplicit : ActiveRecordingCommand
    {
        public UpFrontPauseRecordingVoiceCallCommandImplicit(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Implicit up front pause, the counterpart of the implicit resume above, using
        /// UPFRONT_IMPLICIT_GSIP_RECORD_PAUSE.
        /// </summary>
        public override bool Execute(System.Collections.Generic.IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("UpFrontPauseRecordingVoiceCallCommandImplicit");
            var activeRecordingControl = container.Resolve<Model.Control.IActiveRecordingControl>("ActiveRecordingControl");
            var interaction = parameters.TryGetValue("CommandParameter") as IInteractionVoice;
            if (interaction != null)
            {
                activeRecordingControl.SendExplicitEventNetworkPrivateInfo(interaction, SIPActiveRecord.UPFRONT_IMPLICIT_GSIP_RECORD_PAUSE);
            }
            return false;
        }
    }
    #endregion
   
}
