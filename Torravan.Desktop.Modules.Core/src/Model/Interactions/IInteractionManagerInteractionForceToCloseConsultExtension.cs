using System;

namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
    /// <summary>
    /// Defines an extension giving the actions to force the closing of related interactions.
    /// </summary>
    public interface IInteractionManagerInteractionForceToCloseConsultExtension
    {
        /// <summary>
        /// Gets the action forcing the consult interaction to close.
        /// </summary>
        /// <param name="interaction">The interaction.</param>
        /// <returns></returns>
        Action ForceToCloseConsultInteraction(IInteraction interaction);

        /// <summary>
        /// Gets the action forcing the previous interaction to close.
        /// </summary>
        /// <param name="interaction">The interaction.</param>
        /// <returns></returns>
        Action ForceToClosePreviousInteraction(IInteraction interaction);
    }
}
