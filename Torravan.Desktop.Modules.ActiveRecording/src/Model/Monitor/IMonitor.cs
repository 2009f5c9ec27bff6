/*
 * Defines the view and view model contracts for the per-call SIP recording monitor. The view model
 * carries a voice interaction and separate voice and screen recording states. It exposes
 * permission flags that gate what is shown, plus command chains for normal, up-front explicit and
 * screen recording. SIPMonitorViewModel implements the model, deriving RecordingState from
 * GSIP_RECORD data and pushing it into the shared IActiveRecordingControl.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.Agents;
using System.ComponentModel;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Torravan.Enterprise.Commons;
using Torravan.Desktop.Modules.ActiveRecording.Model.Control;

namespace Torravan.Desktop.Modules.ActiveRecording.Model.Monitor
{
    internal interface ISIPMonitor : IView
    {
        /// <summary>
        /// The view is handed its model through this property rather than creating it.
        /// </summary>
        ISIPMonitorViewModel Model { get; set; }
    }



    public interface ISIPMonitorViewModel : INotifyPropertyChanged,IButtonStyle
    {
        IActiveRecordingControl RecordingControl { get; }


        bool IsScreenRecordingPermitted { get; }
        bool IsConsultRecordingPermitted { get; }
        bool IsVoiceRecordingPermitted { get; }
        /// <summary>
        /// True when the call's current enterprise interaction profile is Primary.
        /// </summary>
        bool IsPrimaryInteraction { get; }

        /// <summary>
        /// SIPMonitorViewModel uses 0 for recording, 1 for off and 2 for paused; every change
        /// raises PropertyChanged.
        /// </summary>
        int RecordingState { get; set; }
        /// <summary>
        /// we need another for screenrecording
        /// </summary>
        int RecordingStateScreen { get; set; }

        IInteractionVoice Interaction { get; set; }
        IAgent Agent { get; }


        IChainOfCommand StartRecordingVoiceCallCommand { get; }
        IChainOfCommand StopRecordingVoiceCallCommand { get; }
        IChainOfCommand PauseRecordingVoiceCallCommand { get; }
        IChainOfCommand ResumeRecordingVoiceCallCommand { get; }


        /// <summary>
        /// Pause and resume chains kept apart from the ordinary voice record chains, each bound to
        /// its own named command.
        /// </summary>
        IChainOfCommand UpFrontExplicitPauseRecordingVoiceCallCommand { get; }
        IChainOfCommand UpFrontExplicitResumeRecordingVoiceCallCommand { get; }


        IChainOfCommand StartRecordingScreenSIPCallCommand { get; }
        IChainOfCommand StopRecordingScreenSIPCallCommand { get; }
        IChainOfCommand PauseRecordingScreenSIPCallCommand { get; }
        IChainOfCommand ResumeRecordingScreenSIPCallCommand { get; }

        /// <summary>
        /// Load subscribes to the interaction's events and Unload removes them, so Interaction must
        /// be set before Load.
        /// </summary>
        void Load();
        void Unload();
    }
}
