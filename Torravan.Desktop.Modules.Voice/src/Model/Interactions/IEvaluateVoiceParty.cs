/*
 * Resolves a call party or a name to the configured person. The switch is identified by name and
 * DBID, by name only, or through a voice media. The SIP cluster lookups return the agent
 * associated with a DN. The channel overload also reports through an out parameter how that agent
 * is logged in, as a LoginPresence.
 */
using System;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Channel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core.Model.Configuration;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Voice.DisasterRecovery;

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
    #region a) voice party evaluation
    /// <summary>
    /// Classifies the outcome of a party evaluation; NoBody is first, so it is the default value.
    /// </summary>
    public enum ResultPersonType
    {
        NoBody,
        NoEvaluation,
        Agent,
        Forbidden

    }


    public interface IEvaluateVoiceParty
    {
        /// <summary>
        /// Each overload returns a CfgPerson, so a caller gets the configured person directly
        /// rather than a ResultPersonType.
        /// </summary>
        CfgPerson EvaluteParty(IParty party, String interactionId, String esdkInteractionId, String switchName, int switchDbid);
        CfgPerson EvaluteParty(IParty party, String interactionId, String esdkInteractionId, IMediaVoice mediaVoice);
        CfgPerson EvaluteParty(String name, String interactionId, String esdkInteractionId, String switchName);

        CfgPerson GetAgentAssociatedWithDnNumberForSipCluster(String DN, IMediaVoice mediaVoice);

        CfgPerson GetAgentAssociatedWithDnNumberForSipCluster(String DN, IClientChannel channel, out LoginPresence presence);
   }
    #endregion

}
