/*
 * Reports the push-preview open media channels: each identity is one of the outbound service's
 * push-preview media types, and every identity is gated by the same fixed task name, whatever
 * identity is passed.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;

namespace Torravan.Desktop.Modules.Outbound.Model.Agents
{
    internal class OutboundPreviewChannelDefinition : IPredefinedMediaOpenMedia
    {
        private readonly IUnityContainer container;

        public OutboundPreviewChannelDefinition(IUnityContainer container)
        {
            this.container = container;
        }

        public string GetTask(string identity)
        {
            return "InteractionWorkspace.Outbound.canUsePushPreview";
        }

        IList<string> IPredefinedMediaOpenMedia.Identity
        {
            get
            {
                // Resolved on every read, so the list reflects the service's media types at the
                // time of the call.
                var service = container.Resolve<IIWOutboundService>();

                // ToList makes a new list, so callers that change it leave the service's
                // collection as it is.
                IList<string> identityOpenMedia = service.PushPreviewMediaTypes.ToList();

                return identityOpenMedia;
            }
        }
    }
}
