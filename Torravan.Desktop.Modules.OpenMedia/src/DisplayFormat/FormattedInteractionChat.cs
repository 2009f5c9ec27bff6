/*
 * Sets up the inherited interaction formatter for chat: once the base constructor has taken the
 * config manager, it supplies a default template, the chat format option id and a named child
 * logger.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.OpenMedia.DisplayFormat
{
    class FormattedInteractionChat:FormattedInteraction, IFormattedInteractionChat
    {
        public FormattedInteractionChat(IConfigManager configManager, ILogger log)
            : base(configManager)
        {
            // The dollar-delimited placeholders name interaction and contact fields, and the work
            // item formatter uses this same template.
            DefaultOptionFormat = "$Interaction.Type$ ($Contact.FirstName$ $Contact.LastName$|$Interaction.MainParty$)";
            OptionId = OpenMediaOptions.Default.FormatInteractionChat;
            this.log = log.CreateChildLogger("FormattedInteractionChat");
        }
    }
}
