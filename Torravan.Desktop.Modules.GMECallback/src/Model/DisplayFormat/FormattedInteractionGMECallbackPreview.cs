/*
 * Display formatter for a callback preview interaction. It supplies the base formatter with a
 * default pattern and a module option id, and gives itself a child logger.
 */
using System;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure.Configuration;

namespace Torravan.Desktop.Modules.GMECallback.Model.DisplayFormat
{
    internal class FormattedInteractionGMECallbackPreview : FormattedInteraction, IFormattedInteractionGMECallbackPreview
    {
        public FormattedInteractionGMECallbackPreview(IConfigManager configManager, ILogger log)
            : base(configManager)
        {
            // Default pattern, made of interaction and contact field tokens between dollar signs,
            // to use when OptionId does not supply one.
            DefaultOptionFormat = "$Interaction.Type$ ($Contact.FirstName$ $Contact.LastName$|$Interaction.MainParty$)";
            OptionId = GMECallbackOptions.Default.FormatInteractionGMECallbackPreview;
            this.log = log.CreateChildLogger("FormattedInteractionGMECallbackPreview");
        }
    }
}
