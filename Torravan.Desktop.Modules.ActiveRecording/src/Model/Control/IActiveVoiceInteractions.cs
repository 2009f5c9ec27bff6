/*
 * Registry of voice interactions, resolved as "ActiveInteractions"; SIP monitors Add each call
 * when the T-Server recording option is enabled.
 */
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Platform.Commons.Collections;


namespace Torravan.Desktop.Modules.ActiveRecording.Model.Control
{
    public interface IActiveVoiceInteractions
    {
        void Dispose();

        void Add(IInteraction i);
        
        int GetState(IInteraction i);
    }
}
