using System.Collections.Generic;
using Torravan.Enterprise.Framework.StateMachine;
using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Enterprise.Model.Identity;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Model.Device;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// IIMDomain repeats the IInteractionDomain members but does not derive from it, so the two
    /// contracts must be kept in step by hand. It is keyed on IIMInteraction for strategies. It has
    /// no device-list-only CreateInteraction, so an IM interaction is always created from an
    /// existing interaction. Delete and Save return the shared IInteractionDomain rather than
    /// IIMDomain, so chained calls after them lose the IM-specific strategy members.
    /// </summary>
    public interface IIMDomain : IStrategyManager<IIMInteraction>
    {
        /// <summary>
        /// Creates the interaction.
        /// </summary>
        /// <param name="currentInteraction">The current interaction.</param>
        /// <param name="deviceList">The device list.</param>
        /// <returns></returns>
        IInteraction CreateInteraction(IInteraction currentInteraction, IEnumerable<IDevice> deviceList);

        /// <summary>
        /// Deletes the interaction.
        /// </summary>
        /// <param name="interaction">The interaction.</param>
        /// <returns></returns>
        IInteractionDomain DeleteInteraction(IInteraction interaction);

        /// <summary>
        /// Deletes the interactions.
        /// </summary>
        /// <returns></returns>
        IInteractionDomain DeleteInteractions();

        /// <summary>
        /// Gets the interactions.
        /// </summary>
        /// <returns></returns>
        IInteraction[] GetInteractions();

        /// <summary>
        /// Gets the interactions.
        /// </summary>
        /// <param name="interactionId">The interaction id.</param>
        /// <returns></returns>
        IInteraction[] GetInteractions(string interactionId);



        /// <summary>
        /// Gets the interactions.
        /// </summary>
        /// <param name="agent">The agent.</param>
        /// <returns></returns>
        IInteraction[] GetInteractions(IAgent agent);

        /// <summary>
        /// Gets the interaction.
        /// </summary>
        /// <param name="agent">The agent.</param>
        /// <param name="interactionId">The interaction id.</param>
        /// <returns></returns>
        IInteraction GetInteraction(IAgent agent, string interactionId);

        /// <summary>
        /// Gets the interactions.
        /// </summary>
        /// <param name="dn">The dn.</param>
        /// <returns></returns>
        IInteraction[] GetInteractions(Enterprise.Core.IDN dn);

        /// <summary>
        /// Gets the interaction.
        /// </summary>
        /// <param name="dn">The dn.</param>
        /// <param name="interactionId">The interaction id.</param>
        /// <returns></returns>
        IInteraction GetInteraction(Enterprise.Core.IDN dn, string interactionId);

        /// <summary>
        /// Saves the interaction.
        /// </summary>
        /// <param name="interaction">The interaction.</param>
        /// <returns></returns>
        IInteractionDomain SaveInteraction(IInteraction interaction);

        /// <summary>
        /// Gets the attached data.
        /// </summary>
        /// <param name="interaction">The interaction.</param>
        /// <returns></returns>
        Platform.Commons.Collections.KeyValueCollection GetAttachedData(IInteraction interaction);

        /// <summary>
        /// Sets the attached data.
        /// </summary>
        /// <param name="interaction">The interaction.</param>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        IInteraction SetAttachedData(IInteraction interaction, string key, object value);

        /// <summary>
        /// Sets the attached data.
        /// </summary>
        /// <param name="interaction">The interaction.</param>
        /// <param name="data">The data.</param>
        /// <returns></returns>
        IInteraction SetAttachedData(IInteraction interaction, Platform.Commons.Collections.KeyValueCollection data);

        /// <summary>
        /// Removes the attached data.
        /// </summary>
        /// <param name="interaction">The interaction.</param>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        IInteraction RemoveAttachedData(IInteraction interaction, string key);

        /// <summary>
        /// Saves the attached data.
        /// </summary>
        /// <param name="interaction">The interaction.</param>
        /// <returns></returns>
        IInteraction SaveAttachedData(IInteraction interaction);
    }


   
}
