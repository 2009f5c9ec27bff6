/*
 * Declares the contract of the recording controller that the monitor view models resolve from the
 * container as "ActiveRecordingControl". Per-call monitors push voice states into it by
 * interaction id. Release handling writes RecordingStateScreenSIP. The other members send
 * recording requests for voice and open media interactions and read current states back.
 */
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.ActiveRecording.Model.Monitor;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;
using System.ComponentModel;
using Torravan.Platform.Commons.Collections;




namespace Torravan.Desktop.Modules.ActiveRecording.Model.Control
{
    public interface IActiveRecordingControl
    {
        event PropertyChangedEventHandler PropertyChanged;
        int RecordingStateScreenIXN { get; set; }
        int RecordingStateScreenSIP { get; set; }
        bool IsSomeVoiceRecording { get; set; }
        void Initialize();
        void Dispose();
        /// <summary>
        /// SIPMonitorViewModel passes 0 for recording, 1 for stopped, 2 for paused, and -1 when a
        /// call's monitor unloads or a stop command is sent.
        /// </summary>
        void SetVoiceRecordingState(string interactionId, int state);
        void SendRequestUserEventForScreenRecording(IInteractionVoice iv, string cmd);
        void SendRequestPrivateServiceForVoiceRecording(IInteractionVoice iv, SIPActiveRecord cmd);
        void SendOMRequestUserEventForScreenRecording(IInteractionOpenMedia iv, string cmd);

        void SendExplicitEventNetworkPrivateInfo(IInteractionVoice iv, SIPActiveRecord cmd);

        void HandleTUserEvents(Platform.Voice.Protocols.TServer.Events.EventUserEvent eue);
        int GetCurrentVoiceRecordingState(string interactionID);
        int GetCurrentScreenRecordingState();
    }
}
