using Torravan.Enterprise.Model.Envelope;

namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
    /// <summary>
    /// Defines an extension of the interaction manager able to create interactions.
    /// </summary>
    public interface IInteractionManagerInteractionExtension
    {
        /// <summary>
        /// Creates an interaction from an enterprise interaction envelope.
        /// </summary>
        /// <param name="tsp">The interaction envelope.</param>
        /// <returns></returns>
        IInteraction CreateInteraction(IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction> tsp);

        /// <summary>
        /// Creates an interaction of the specified type.
        /// </summary>
        /// <param name="interactionType">Type of the interaction.</param>
        /// <returns></returns>
        IInteraction CreateInteraction(Torravan.Enterprise.Model.Interaction.IInteractionType interactionType);

        /// <summary>
        /// Creates an interaction of the specified type with a context.
        /// </summary>
        /// <param name="interactionType">Type of the interaction.</param>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        IInteraction CreateInteraction(Torravan.Enterprise.Model.Interaction.IInteractionType interactionType, object context);
    }
}
