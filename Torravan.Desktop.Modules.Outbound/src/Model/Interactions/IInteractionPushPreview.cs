using Torravan.Desktop.Modules.Core.Model.Alerts;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Platform.Commons.Threading;

namespace Torravan.Desktop.Modules.Outbound.Model.Interactions
{
    /// <summary>
    /// Both an open-media item and an outbound preview, which lets the open-media toaster serve
    /// push previews.
    /// </summary>
    public interface IInteractionPushPreview : IInteractionOpenMedia, IInteractionPreview
    {
        /// <summary>
        /// Gets the enterprise outbound channel of type "outboundpreview" and subtype "outboundpreviewcall".
        /// </summary>
        Torravan.Enterprise.Model.Interaction.IOutboundPreviewInteraction EntrepriseOutboundPushPreviewInteractionCurrent { get; }
    }
}
