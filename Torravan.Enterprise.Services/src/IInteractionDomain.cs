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
    /// This is the base contract for interaction storage. Mutating calls return either the domain
    /// or the interaction so calls can be chained. Attached data is changed key by key or as a
    /// whole collection with SetAttachedData and RemoveAttachedData. It is then persisted with
    /// SaveAttachedData, kept apart from SaveInteraction, which writes the interaction itself.
    /// Interactions can be looked up by id alone, by agent, or by DN. The id-only lookup returns an
    /// array, so one id may match several interactions, while the agent and DN overloads return a
    /// single interaction. The CreateInteraction overload that takes currentInteraction derives the
    /// new interaction from an existing one, as consultation and transfer flows need. The overload
    /// with only a device list starts a fresh one. DeleteInteractions takes no argument and so
    /// applies to every interaction the domain holds.
    /// </summary>
    public interface IInteractionDomain : IStrategyManager<IInteraction>
    {
        /// <summary>
        /// Creates the interaction.
        /// </summary>
        /// <param name="deviceList">The device list.</param>
        /// <returns></returns>
        IInteraction CreateInteraction(IEnumerable<IDevice> deviceList);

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
