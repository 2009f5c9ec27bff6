/*
 * Lets the interaction manager create push preview interactions. Both CreateInteraction overloads
 * accept only multimedia interaction types whose sub-media type is in the outbound service's push
 * preview media type list. In that case they resolve a push preview interaction from the
 * container; otherwise they return null. The outbound service is resolved once in the constructor
 * and reused by every call. SilentWorkflowEvent returns false for every envelope.
 */
using System;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.Outbound.Model.Interactions;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Outbound.Windows.Interactions.PushPreview
{
    class InteractionManagerInteractionPushPreviewExtension : IInteractionManagerInteractionOpenMediaExtension
    {
        private const string OUTBOUND_PREVIEW_MEDIA_TYPE = "outboundpreview";

        private readonly IObjectContainer _container;
        private readonly ILogger _log;
        private IIWOutboundService _outboundService;

        public InteractionManagerInteractionPushPreviewExtension(IObjectContainer container, ILogger logger)
        {
            _container = container;
            _log = logger.CreateChildLogger("InteractionManagerInteractionPushPreviewExtension");

            // Resolved once here, and every later CreateInteraction call reads the media type list
            // from this instance.
            _outboundService = container.Resolve<IWOutboundService>();
            _log.Debug("InteractionManagerInteractionPushPreviewExtension");

        }

        public IInteractionOpenMedia CreateInteraction(IInteractionType interactionType)
        {
           IInteractionOpenMedia interaction = null;
           // OpenMedia
           if (interactionType.MediaType == MediaContentType.Multimedia)
           {
               // Any exception from the service or the container is swallowed, so the caller just
               // gets null.
               try
               {
                   if (_outboundService.PushPreviewMediaTypes.Contains(interactionType.SubMediaType))
                   {
                       interaction = _container.Resolve<IInteractionPushPreview>();
                   }
               }
               catch { }
           }
           return interaction;
        }
        /// <summary>
        /// Applies the same test as the overload above but without a try block, so a failing lookup
        /// reaches the caller. The context argument is not used.
        /// </summary>
        public IInteractionOpenMedia CreateInteraction(IInteractionType interactionType, object context)
        {
            // OpenMedia
            if (interactionType.MediaType == MediaContentType.Multimedia && _outboundService.PushPreviewMediaTypes.Contains(interactionType.SubMediaType))
            {
                var interaction = _container.Resolve<IInteractionPushPreview>();

                return interaction;
            }

            return null;
        }

        public bool SilentWorkflowEvent(IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction> tsp)
        {
            return false;
        }
    }
}
