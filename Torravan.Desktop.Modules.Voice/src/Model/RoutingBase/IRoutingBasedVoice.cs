using System;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Desktop.Modules.Core.Model.Configuration;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Desktop.Infrastructure.ObjectFormat;

namespace Torravan.Desktop.Modules.Voice.Model.RoutingBase
{
    /// <summary>
    /// Routing-based voice: works out which number and location reach the target agent.
    /// </summary>
    public interface IRoutingBasedVoice : IRoutingBased
    {
       /// <summary>
       /// Returns false when no number could be found; the out values are then not to be used.
       /// </summary>
       Boolean GetAgentCallNumber(
            out String callNumber, out String location, out CfgPerson cfgAgent,
            IMediaVoice mediaVoice, String alertSection, String targetId, String request, String mediaCapacity,
            IFormattedObject displayObject);
    }

    /// <summary>
    /// Routing-based requests made from the voice media (make call, make IM).
    /// </summary>
    public interface IRoutingBasedMediaVoice : IRoutingBasedVoice
    {
    }

    /// <summary>
    /// Routing-based requests made from a voice interaction (transfer, conference).
    /// </summary>
    public interface IRoutingBasedInteractionVoice : IRoutingBasedVoice
    {
    }

    public enum RoutingBaseVoiceContextCommand
    {
        None,
        /// <summary>
        /// Asks for the contact party to be resolved.
        /// </summary>
        EvaluteContactParty
    }
}
