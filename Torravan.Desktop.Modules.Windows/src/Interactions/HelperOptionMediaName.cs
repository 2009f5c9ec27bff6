/*
 * Maps an interaction to the short media name used as an option name, such as "voice", "im" or
 * "sms". Preview interaction types are recognized first by their Type string and return at once.
 * Other interactions are classified from the current enterprise interaction's media type, falling
 * back to its sub-media type. When nothing matches, including for a null interaction, the result
 * is an empty string.
 */
using System;

using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Desktop.Infrastructure.DependencyInjection;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
    public static class HelperOptionMediaName
    {
        //to get chanel or media name, to be used as option name
        public static string GetMediaType(Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction interaction)
        {
            // Stays empty unless a branch below sets it, so callers get "" for a null interaction,
            // a missing enterprise interaction or IdType, or a Type that is not recognized.
            string selectedInteractionMediaName = "";
            if (interaction != null)
            {
                //case for new type of preview interaction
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
                    // The option is read on every call through the global container, and it
                    // defaults to true when absent, so only an explicit false gives
                    // "outboundpreview".
                    bool usingCombinedChannel = ContainerAccessPoint.Container.Resolve<IConfigManager>().GetValueAsBoolean("outbound.push-preview.use-combined-channel", true);
                    return usingCombinedChannel ? "voice" : "outboundpreview";
                }

                // Once a current enterprise interaction exists, its media type decides the result
                // and the "InteractionIM" Type check in the else branch is never consulted.
                if (interaction.EntrepriseInteractionCurrent != null)
                {
                    if (interaction.EntrepriseInteractionCurrent.IdType != null)
                    {
                        if (interaction.EntrepriseInteractionCurrent.IdType.MediaType == MediaContentType.MediaVoice)
                        {
                            selectedInteractionMediaName = "voice";
                        }
                        else if (interaction.EntrepriseInteractionCurrent.IdType.MediaType == MediaContentType.MediaIM)
                        {
                            selectedInteractionMediaName = "im";
                        }
                        else
                        {
                            // Any other media type returns the raw sub-media type; if that
                            // property is null, null is returned rather than "".
                            selectedInteractionMediaName = interaction.EntrepriseInteractionCurrent.IdType.SubMediaType;

                            // Folds both values into "sms" so they share one option name; for
                            // example, sub-media "mms" returns "sms".
                            if (selectedInteractionMediaName == "smssession" || selectedInteractionMediaName == "mms")
                                selectedInteractionMediaName = "sms";
                        }
                    }
                }
                else
                {
                    // Without enterprise data, only the Type string can identify an IM
                    // interaction.
                    if (interaction.Type == "InteractionIM")
                    {
                        selectedInteractionMediaName = "im";
                    }
                }
            }
            return selectedInteractionMediaName;
        }
    }
}
