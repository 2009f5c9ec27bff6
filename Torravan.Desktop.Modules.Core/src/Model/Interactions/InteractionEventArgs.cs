/*
 * Event arguments that carry one enveloped enterprise interaction, set in the constructor and
 * read-only to subscribers because the setter is private.
 */
using System;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
    public class InteractionEventArgs : EventArgs
    {
        public InteractionEventArgs(IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction> interaction)
        {
            ESDKInteraction = interaction;
        }
        public IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction> ESDKInteraction { get; private set; }
    }
}
