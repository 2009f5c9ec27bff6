/*
 * Offers the same lookups as IEvaluateVoiceParty, except that the three party evaluations return a
 * ResultPerson instead of a CfgPerson. The two SIP cluster lookups keep the CfgPerson result and
 * the LoginPresence out parameter.
 */
using System;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Enterprise.Model.Channel;
using Torravan.Desktop.Modules.Voice.DisasterRecovery;

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
    public interface IEvaluateVoiceParty2
    {
        ResultPerson EvaluteParty(IParty party, String interactionId, String esdkInteractionId, String switchName, int switchDbid);
        ResultPerson EvaluteParty(IParty party, String interactionId, String esdkInteractionId, IMediaVoice mediaVoice);
        ResultPerson EvaluteParty(String name, String interactionId, String esdkInteractionId, String switchName);

        CfgPerson GetAgentAssociatedWithDnNumberForSipCluster(String DN, IMediaVoice mediaVoice);

        CfgPerson GetAgentAssociatedWithDnNumberForSipCluster(String DN, IClientChannel channel, out LoginPresence presence);
    }


}
