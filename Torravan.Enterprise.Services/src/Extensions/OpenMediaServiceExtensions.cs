using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;

namespace Torravan.Enterprise.Extensions
{
    /// <summary>
    /// Open media requests named by the interaction server's own workbin description.
    /// </summary>
    public static class OpenMediaServiceExtensions
    {
        /// <summary>
        /// Places the interaction in the workbin and waits, up to the timeout in milliseconds,
        /// for the server's answer.
        /// </summary>
        public static IEnvelope<IOpenMediaInteraction> PlaceInWorkbin(this OpenMediaService service, IClientChannel channel, IOpenMediaInteraction interaction, WorkbinInfo workbin,
            KeyValueCollection reasons, KeyValueCollection extensions, string correlatorData, int timeout)
        {
            return service.PlaceInWorkbin(channel, interaction, workbin, reasons, extensions, correlatorData, timeout);
        }
    }
}
