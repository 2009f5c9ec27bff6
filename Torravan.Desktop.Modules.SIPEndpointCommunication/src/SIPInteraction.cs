/*
 * Wraps one voice interaction so it can be passed wherever an ISIPInteraction is expected; the
 * wrapped object is fixed at construction and exposed read-only through InteractionVoice.
 */
using Torravan.Desktop.Modules.Voice.Model.Interactions;

namespace Torravan.Desktop.Modules.SIPEndpointCommunication
{
    public class SIPInteraction : ISIPInteraction
    {
        private IInteractionVoice _interaction;

        public SIPInteraction(IInteractionVoice interaction)
        {
            _interaction = interaction;
        }

        public IInteractionVoice InteractionVoice
        {
            get
            {
                return _interaction;
            }
        }
    }
}
