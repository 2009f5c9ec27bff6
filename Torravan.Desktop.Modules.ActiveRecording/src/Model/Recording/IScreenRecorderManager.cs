/*
 * Declares a screen recorder manager with parameterless Initialize and Close.
 */
using Torravan.Desktop.Modules.Core.Model.Agents;

namespace Torravan.Desktop.Modules.ActiveRecording.Model.Recording
{
    internal interface IScreenRecorderManager
    {
        void Initialize();

        void Close();
    }
}
