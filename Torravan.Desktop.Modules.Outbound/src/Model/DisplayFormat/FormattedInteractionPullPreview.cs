/*
 * Defines two formatters for outbound preview interactions, one for pull preview and one for push
 * preview. They share one default template and differ only in the configuration option id and the
 * name of their child logger. Each passes the config manager to FormattedInteraction.
 */
using System;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Outbound.Model.DisplayFormat
{
    class FormattedInteractionPullPreview : FormattedInteraction, IFormattedInteractionPullPreview
    {
        public FormattedInteractionPullPreview(IConfigManager configManager, ILogger log)
            : base(configManager)
        {
            // The $...$ tokens name interaction and contact fields; the push preview class uses
            // the identical default.
            DefaultOptionFormat = "$Interaction.Type$ ($Contact.FirstName$ $Contact.LastName$|$Interaction.MainParty$)";
            OptionId = OutboundOptions.Default.FormatInteractionPullPreview;
            // A child logger named after the class keeps these log entries apart from the push
            // preview formatter's.
            this.log = log.CreateChildLogger("FormattedInteractionPullPreview");
        }
    }
    class FormattedInteractionPushPreview : FormattedInteraction, IFormattedInteractionPushPreview
    {
        public FormattedInteractionPushPreview(IConfigManager configManager, ILogger log)
            : base(configManager)
        {
            DefaultOptionFormat = "$Interaction.Type$ ($Contact.FirstName$ $Contact.LastName$|$Interaction.MainParty$)";
            OptionId = OutboundOptions.Default.FormatInteractionPushPreview;
            this.log = log.CreateChildLogger("FormattedInteractionPushPreview");
        }
    }
}
