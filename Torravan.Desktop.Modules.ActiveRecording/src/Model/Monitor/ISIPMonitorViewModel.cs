/*
 * Declares what a SIP monitor view model exposes: the agent, a settable voice interaction, and
 * command chains to start, pause, resume and stop recording for both screen and voice. It also
 * exposes permission flags for screen, consult and voice recording, and separate integer recording
 * states for voice and screen. It raises property-change notifications, carries a button style,
 * and declares parameterless Load and Unload.
 */
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Torravan.Desktop.Modules.Voice.Model.Interactions;

namespace Torravan.Desktop.Modules.ActiveRecording.Model.Monitor
{
    public interface ISIPMonitorViewModel : System.ComponentModel.INotifyPropertyChanged, IButtonStyle
    {
        IAgent Agent { get; }

        IInteractionVoice Interaction { get; set; }

        IChainOfCommand StartRecordingScreenSIPCallCommand { get; }

        IChainOfCommand StopRecordingScreenSIPCallCommand { get; }

        IChainOfCommand PauseRecordingScreenSIPCallCommand { get; }

        IChainOfCommand ResumeRecordingScreenSIPCallCommand { get; }        

        IChainOfCommand StartRecordingVoiceCallCommand { get; }

        IChainOfCommand PauseRecordingVoiceCallCommand { get; }

        IChainOfCommand ResumeRecordingVoiceCallCommand { get; }

        /// <summary>
        /// The up-front explicit pause and resume commands are declared apart from the ordinary
        /// voice pause and resume commands.
        /// </summary>
        IChainOfCommand UpFrontExplicitPauseRecordingVoiceCallCommand { get; }

        IChainOfCommand UpFrontExplicitResumeRecordingVoiceCallCommand { get; }

        IChainOfCommand StopRecordingVoiceCallCommand { get; }
        bool IsScreenRecordingPermitted { get; }
        bool IsConsultRecordingPermitted { get; }
        bool IsVoiceRecordingPermitted { get; }
        int RecordingState { get; }
        int RecordingStateScreen { get; }

        void Load();

        void Unload();
    }
}
