/*
 * Maps an interaction to a lowercase media name such as "voice", "im" or "sms". Three preview
 * interaction types are matched by their Type string and return at once. Otherwise the media type
 * of the current enterprise interaction decides, and the "InteractionIM" Type check applies only
 * when no enterprise interaction is attached. A null interaction or an unmatched case yields an
 * empty string.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Enterprise.Model.Interaction;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;

namespace Torravan.Desktop.Modules.InteractionBar.Views
{
    public static class HelperOptionMediaName
    {
        /// <summary>
        /// Gets the type of the media.
        /// </summary>
        /// <param name="interaction">The interaction.</param>
        /// <returns></returns>
        public static string GetMediaType(IInteraction interaction)
        {
            string mediaName = "";

            if (interaction != null)
            {
                if (interaction.Type == "InteractionPullPreview")
                {
                    return "voice";
                }

                if (interaction.Type == "InteractionGMECallbackPreview")
                {
                    return "voice";
                }

                if (interaction.Type == "InteractionPushPreview")
                {
                    // The flag defaults to true, so without configuration push previews count as
                    // "voice"; only an explicit false gives "outboundpreview".
                    if (ContainerAccessPoint.Container.Resolve<IConfigManager>().GetValueAsBoolean("outbound.push-preview.use-combined-channel", true))
                        return "voice";
                    return "outboundpreview";
                }

                // Once an enterprise interaction is present, its IdType alone decides, and a null
                // IdType leaves the empty string.
                if (interaction.EntrepriseInteractionCurrent != null)
                {
                    if (interaction.EntrepriseInteractionCurrent.IdType != null)
                    {
                        if (interaction.EntrepriseInteractionCurrent.IdType.MediaType == MediaContentType.ContactphoneVoice)
                        {
                            mediaName = "voice";
                        }
                        else if (interaction.EntrepriseInteractionCurrent.IdType.MediaType == MediaContentType.ContactimTextImmediate)
                        {
                            mediaName = "im";
                        }
                        else
                        {
                            // Other media fall back to the submedia name as given, null included.
                            mediaName = interaction.EntrepriseInteractionCurrent.IdType.SubMediaType;
                            // Session SMS and MMS share one name, so for example "mms" gives
                            // "sms".
                            if (mediaName == "smssession" || mediaName == "mms") mediaName = "sms";
                        }
                    }
                }
                else if (interaction.Type == "InteractionIM")
                {
                    mediaName = "im";
                }
            }
            return mediaName;
        }
    }
}
