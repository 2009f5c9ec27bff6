/*
 * Declares a manager that initializes, updates and closes a screen recording client; the first two
 * calls take the agent.
 */
using Torravan.Desktop.Modules.Core.Model.Agents;

namespace Torravan.Desktop.Modules.ActiveRecording.Model.ScreenRecording
{
    internal interface IScreenRecordingClientManager
    {
        void InitializeScreenRecordingClient(IAgent agent);
        
        void UpdateScreenRecordingClient(IAgent agent);
        
        void CloseScreenRecordingClient();
    }
}
