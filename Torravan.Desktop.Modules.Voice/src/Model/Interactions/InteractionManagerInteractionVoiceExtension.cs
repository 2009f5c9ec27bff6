/*
 * Decides, for the voice module, whether an interaction should be built as a voice interaction,
 * and supplies deferred close actions for voice calls. Creation resolves an IInteractionVoice from
 * the container only for the Classic media type and returns null otherwise. The close methods
 * return lambdas that look up a named command chain when they run and execute it on the voice
 * interaction. Consult calls and non-consult calls are sent to separate chains.
 */
using System;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
    internal class InteractionManagerInteractionVoiceExtension : IInteractionManagerInteractionExtension , IInteractionManagerInteractionForceToCloseConsultExtension
    {
        private readonly IObjectContainer container;

        public InteractionManagerInteractionVoiceExtension(IObjectContainer container)
        {
            this.container = container;
        }

        /// <summary>
        /// Delegates to the type-based overload using the envelope body's IdType, so a null
        /// envelope or body throws.
        /// </summary>
        public IInteraction CreateInteraction(IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction> tsp)
        {
            return CreateInteraction(tsp.Body.IdType);
        }

        public IInteraction CreateInteraction(IInteractionType interactionType)
        {
            // Any media type other than Classic yields null rather than a voice interaction.
            return interactionType.MediaType == MediaContentType.Classic ? container.Resolve<IInteractionVoice>() : null;
        }

        public IInteraction CreateInteraction(IInteractionType interactionType, object context)
        {
            // Uses the same Classic check as the single-argument overload, but two preview
            // subtypes also return null; context is not read.
            if (interactionType.MediaType == MediaContentType.Classic)
            {
                if (interactionType.Subtype == "OutboundRecordPreview")
                {
                    return null;
                }
                if (interactionType.Subtype == "GMECallbackPreview")
                {
                    return null;
                }

                return container.Resolve<IInteractionVoice>();
            }
            return null;
        }

        /// <summary>
        /// Returns an action only for a voice interaction whose current enterprise interaction is a
        /// consult call; otherwise it returns null, so callers must check before invoking.
        /// </summary>
        public Action ForceToCloseConsultInteraction(IInteraction interaction)
        {
            System.Action action = null;

            var interactionVoice = interaction as IInteractionVoice;

            if (interactionVoice != null && interactionVoice.EntrepriseInteractionCurrent != null
               && interactionVoice.EntrepriseInteractionCurrent.IsConsultCall())
            {
                if (action == null)
                {
                    action = () =>
                    {
                        // The chain is looked up when the action runs, not when it is built; if no
                        // chain has that name then, the action does nothing.
                        var chainOfCommandCaseAnswer = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionVoiceAutoCloseConsult");
                        if (chainOfCommandCaseAnswer != null)
                        {
                            // Set to false before the auto-close chain executes, so the chain sees
                            // it cleared.
                            interactionVoice.IsItPossibleToCleanUpESDKContext = false;
                            chainOfCommandCaseAnswer.Execute(interactionVoice);
                        }
                    };
                }

                return action;
            }

            return null ;          
        }


        /// <summary>
        /// Mirrors the consult case: only non-consult calls get an action, which runs the
        /// InteractionVoiceClose chain and leaves the cleanup flag alone.
        /// </summary>
        public Action ForceToClosePreviousInteraction(IInteraction interaction)
        {
            System.Action action = null;

            var interactionVoice = interaction as IInteractionVoice;

            if (interactionVoice != null && interactionVoice.EntrepriseInteractionCurrent != null
               && !interactionVoice.EntrepriseInteractionCurrent.IsConsultCall())
            {
                if (action == null)
                {
                    action = () =>
                    {
                        var chainOfCommandCaseAnswer = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionVoiceClose");
                        if (chainOfCommandCaseAnswer != null)
                        {
                            chainOfCommandCaseAnswer.Execute(interactionVoice);
                        }
                    };
                }

                return action;
            }

            return null;
        }
    }
}
