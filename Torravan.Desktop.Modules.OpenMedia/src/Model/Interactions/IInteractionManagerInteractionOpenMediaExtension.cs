/*
 * Factory contract for open media interactions. CreateInteraction builds one from an interaction
 * type, with an optional untyped context. SilentWorkflowEvent takes an enveloped enterprise
 * interaction and returns a bool.
 */
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions
{
    public interface IInteractionManagerInteractionOpenMediaExtension
    {
        #region 'Create' methods

        IInteractionOpenMedia CreateInteraction(IInteractionType interactionType);

        IInteractionOpenMedia CreateInteraction(IInteractionType interactionType, object context);

        bool SilentWorkflowEvent(IEnvelope<IInteraction> tsp);

        #endregion
    }
}
