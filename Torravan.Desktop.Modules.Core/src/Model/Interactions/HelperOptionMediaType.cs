/*
 * Maps an interaction to the media-type key used for looking up options. It follows the same rules
 * as HelperInteractionBarMediaType except for push preview interactions, which get the distinct
 * key "outbound.push-preview" instead of "voice". Pull preview and callback preview still count as
 * voice. The enterprise interaction's IdType decides the key when present; without it only
 * "InteractionIM" maps to "im". A null interaction gives an empty string.
 */
using System;


namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
    public static class HelperOptionMediaType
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
                if (interaction.Type == "InteractionPullPreview")
                {
                    return "voice";
                }

                // Push preview is checked separately so options can be looked up under their own
                // key instead of the generic voice options.
                if (interaction.Type == "InteractionPushPreview")
                {
                    return "outbound.push-preview";
                }

                if (interaction.Type == "InteractionGMECallbackPreview")
                {
                    return "voice";
                }

                // Enterprise 
                if (interaction.EntrepriseInteractionCurrent != null)
                {
                    // A missing IdType leaves mediaType empty.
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
                            mediaType = interaction.EntrepriseInteractionCurrent.IdType.SubMediaType;

                            // "smssession" and "mms" both map to "sms"; other sub-media types are
                            // returned as given.
                            if (mediaType == "smssession" || mediaType == "mms")
                                mediaType = "sms";
                        }
                    }

                }
                else if (interaction.Type == "InteractionIM")
                {
                    // Unlike the interaction-bar helper, there is no explicit else branch, so
                    // other types without an enterprise interaction fall through to the empty
                    // string.
                    mediaType = "im";
                }
            }

            return mediaType;
        }
    
    }
}
