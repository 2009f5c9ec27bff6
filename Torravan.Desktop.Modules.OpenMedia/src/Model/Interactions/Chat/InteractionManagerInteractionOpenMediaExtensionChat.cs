/*
 * Decides which chat object the interaction manager gets for a new open media interaction: a plain
 * IInteractionChat, or an IInteractionChatConsult tied to a parent chat. Both CreateInteraction
 * overloads share the IsChat test and return null for any other type, leaving it to another
 * extension. The objects are resolved from the injected container.
 */
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat
{
    /// <summary>
    /// Creates the chat interactions: an open media interaction of sub-media "chat" (internal
    /// conference invites excepted, their own extension takes them), and the supervision consult
    /// chat a chat asks for with an "IsSupervisionConsult" context naming its "Parent".
    /// </summary>
    internal class InteractionManagerInteractionOpenMediaExtensionChat : IInteractionManagerInteractionOpenMediaExtension
    {
        private readonly IObjectContainer container;

        public InteractionManagerInteractionOpenMediaExtensionChat(IObjectContainer container)
        {
            this.container = container;
        }

        /// <summary>
        /// Internal is compared with true, so a null Internal counts as not internal. An invite is
        /// excluded only when Internal is true and Subtype is exactly "InternalConferenceInvite".
        /// </summary>
        private static bool IsChat(IInteractionType interactionType)
        {
            return interactionType.MediaType == Enterprise.Services.Multimedia.MediaType.OpenMedia
                && interactionType.SubMediaType == "chat"
                && !(interactionType.Internal == true && interactionType.Subtype == "InternalConferenceInvite");
        }

        public IInteractionOpenMedia CreateInteraction(IInteractionType interactionType)
        {
            return IsChat(interactionType) ? container.Resolve<IInteractionChat>() : null;
        }

        public IInteractionOpenMedia CreateInteraction(IInteractionType interactionType, object context)
        {
            if (!IsChat(interactionType))
                return null;
            var data = context as IDictionary<string, object>;
            // Only the string "true" selects a consult. A context that is not a dictionary, a bool
            // true or the string "True" all give a plain chat.
            if (data == null || (data.TryGetValue("IsSupervisionConsult") as string) != "true")
                return container.Resolve<IInteractionChat>();
            var consult = container.Resolve<IInteractionChatConsult>();
            // A Parent that is not an IInteractionChat leaves MainInteraction null, and the
            // consult is still returned.
            consult.MainInteraction = data.TryGetValue("Parent") as IInteractionChat;
            return consult;
        }

        public bool SilentWorkflowEvent(IEnvelope<IInteraction> tsp)
        {
            return false;
        }
    }
}
