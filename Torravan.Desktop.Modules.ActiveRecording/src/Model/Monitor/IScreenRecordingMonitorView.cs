/*
 * Declares a view that holds a settable screen recording monitor view model.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.ActiveRecording.Model.Monitor
{
    internal interface IScreenRecordingMonitorView : IView
    {
        IScreenRecordingMonitorViewModel Model { get; set; }
    }
}
