/*
 * Sets up the inherited interaction formatter for work items, differing from the chat formatter
 * only in its option id and logger name; base construction with the config manager runs first.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.OpenMedia.DisplayFormat
{
    class FormattedInteractionWorkItem : FormattedInteraction, IFormattedInteractionWorkItem
    {
        public FormattedInteractionWorkItem(IConfigManager configManager, ILogger log)
            : base(configManager)
        {
            DefaultOptionFormat = "$Interaction.Type$ ($Contact.FirstName$ $Contact.LastName$|$Interaction.MainParty$)";
            OptionId = OpenMediaOptions.Default.FormatInteractionWorkItem;
            // The inherited log field is assigned only after the base constructor has finished.
            this.log = log.CreateChildLogger("FormattedInteractionWorkitem");
        }
    }
}
