using System;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.ServiceModel;

namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
    /// <summary>
    /// Defines an extension of the interaction manager for a media type.
    /// </summary>
    public interface IInteractionManagerMediaExtension
    {
        /// <summary>
        /// Registers the specified media.
        /// </summary>
        /// <param name="media">The media.</param>
        /// <param name="entrepriseService">The enterprise service provider.</param>
        /// <param name="eSDKInteractionEvent">The interaction event handler.</param>
        void Register(Agents.IMedia media, IEnterpriseServiceProvider entrepriseService, Action<IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction>> eSDKInteractionEvent);

        /// <summary>
        /// Unregisters the specified media.
        /// </summary>
        /// <param name="media">The media.</param>
        /// <param name="entrepriseService">The enterprise service provider.</param>
        /// <param name="eSDKInteractionEvent">The interaction event handler.</param>
        void Unregister(Agents.IMedia media, IEnterpriseServiceProvider entrepriseService, Action<IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction>> eSDKInteractionEvent);

        /// <summary>
        /// Gets the media type.
        /// </summary>
        string Type { get; }
    }
}
