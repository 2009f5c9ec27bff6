using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.ActiveRecording.Model.Control;


namespace Torravan.Desktop.Modules.ActiveRecording.Model.Monitor
{
    /// <summary>
    /// Interface exposed by the main toolbar monitor
    /// </summary>
    interface IMainToolbarMonitorView : IView
    {
        /// <summary>
        /// The view pairs read-only permission flags with settable recording flags. The view model
        /// below exposes the same permissions, but its recording state is read-only.
        /// </summary>
        bool IsScreenRecordingMonitorPermitted { get; }
        bool IsVoiceRecordingMonitorPermitted { get; }

        bool IsScreenRecording { get; set; }
        bool IsVoiceRecording { get; set; }
    }

    /// <summary>
    /// Interafce exposed by the main toolbar monitor view model
    /// </summary>
    public interface IMainToolbarMonitorViewModel
    {
        bool IsScreenRecordingMonitorPermitted { get; }
        bool IsVoiceRecordingMonitorPermitted { get; }

        /// <summary>
        /// Settable here, unlike the read-only RecordingControl on the per-interaction monitors.
        /// </summary>
        IActiveRecordingControl RecordingControl { get; set; }

        bool ScreenIsCurrentlyRecording { get; }
        bool VoiceIsCurrentlyRecording { get; }

        void Load();
        void Unload();


    }
}
