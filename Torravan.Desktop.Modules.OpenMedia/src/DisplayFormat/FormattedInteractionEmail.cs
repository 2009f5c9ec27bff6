using System;
using System.Windows;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.OpenMedia.DisplayFormat
{
    /// <summary>
    /// Define format to display for an email interaction
    /// </summary>
    class FormattedInteractionEmail : FormattedInteraction, IFormattedInteractionEmail
    {
        /// <summary>
        /// This class is a result object used to store the computer format for an interaction
        /// it store the optionnal interaction format linked to an OptionFormat
        /// </summary>
        /// <param name="configManager"></param>
        /// <param name="log"></param>
        public FormattedInteractionEmail(IConfigManager configManager, ILogger log)
            : base(configManager)
        {
            // Template tokens are wrapped in dollar signs, and the pipe separates the contact's
            // name from the main party, kept as an alternative label. This text is only the
            // default for when the option named by OptionId has no value.
            DefaultOptionFormat = "$Interaction.Type$ ($Contact.FirstName$ $Contact.LastName$|$Interaction.MainParty$)";
            // OptionId selects the email-specific configuration option, so the email label can be
            // set apart from the SMS label.
            OptionId = OpenMediaOptions.Default.FormatInteractionEmail;
            this.log = log.CreateChildLogger("FormattedInteractionEmail");
        }
    }
}
