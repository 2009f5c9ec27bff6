/*
 * Maps an interaction to the short media-type key used by the interaction bar. Pull, push and
 * callback preview interactions are all reported as "voice" before anything else is checked.
 * Otherwise the enterprise-side interaction's IdType decides: voice and IM media map to "voice"
 * and "im", and any other media uses its sub-media type, with "smssession" and "mms" folded into
 * "sms". Without an enterprise interaction only the "InteractionIM" type gives "im"; everything
 * else, including a null interaction, yields an empty string.
 */
using System;


namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
    public static class HelperInteractionBarMediaType
    {
        /// <summary>
        /// Gets the type of the media.
        /// </summary>
        /// <param name="interaction">The interaction.</param>
        /// <returns></returns>
        static public string GetMediaType(IInteraction interaction)
        {
            string mediaType = String.Empty;
            if (interaction != null)
            {

                // All three preview types count as voice here, unlike HelperOptionMediaType, which
                // gives push preview a separate key.
                if ((interaction.Type == "InteractionPullPreview") || (interaction.Type == "InteractionPushPreview") || (interaction.Type == "InteractionGMECallbackPreview"))
                {
                    return "voice";
                }

                // Enterprise 
                if (interaction.EntrepriseInteractionCurrent != null)
                {
                    // When IdType is null, nothing is assigned and the method returns the empty
                    // string.
                    if (interaction.EntrepriseInteractionCurrent.IdType != null)
                    {
                        if (interaction.EntrepriseInteractionCurrent.IdType.MediaType == Torravan.Enterprise.Model.Interaction.MediaContentType.MediaVoice)
                        {
                            mediaType = "voice";
                        }
                        else if (interaction.EntrepriseInteractionCurrent.IdType.MediaType ==
                            Torravan.Enterprise.Model.Interaction.MediaContentType.MediaIM)
                        {
                            mediaType = "im";
                        }
                        else
                        {
                            // Sub-media types other than the SMS variants pass through unchanged.
                            mediaType = interaction.EntrepriseInteractionCurrent.IdType.SubMediaType;

                            // For example "mms" becomes "sms", so both SMS session flavours share
                            // one key.
                            if (mediaType == "smssession" || mediaType == "mms")
                                mediaType = "sms";
                        }
                    }

                }
                else if (interaction.Type == "InteractionIM")
                {
                    mediaType = "im";
                }
                else
                {
                    // Returns the same empty string that falling through would give.
                    return String.Empty;
                }
            }

            return mediaType;
        }
    }
}
