/*
 * Declares a screen recording monitor view model with a settable core interaction, its own
 * property-change event, and parameterless Load and Unload.
 */
using System.ComponentModel;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.ActiveRecording.Model.Monitor
{
    public interface IScreenRecordingMonitorViewModel
    {
        event PropertyChangedEventHandler PropertyChanged;

        IInteraction Interaction { get; set; }

        void Load();
        void Unload();
    }
}
