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
    /// Define format to display for a sms interaction
    /// </summary>
    class FormattedInteractionSms : FormattedInteraction, IFormattedInteractionSms
    {
        /// <summary>
        /// This class is a result object used to store the computer format for an interaction
        /// it store the optionnal interaction format linked to an OptionFormat
        /// </summary>
        /// <param name="configManager"></param>
        /// <param name="log"></param>
        public FormattedInteractionSms(IConfigManager configManager, ILogger log)
            : base(configManager)
        {
            // This is the same template as the email format. The pipe separates the contact's full
            // name from the main party, kept as an alternative label. It only applies when the SMS
            // option has no configured value.
            DefaultOptionFormat = "$Interaction.Type$ ($Contact.FirstName$ $Contact.LastName$|$Interaction.MainParty$)";
            // The SMS option is read separately from the email option, so the two labels can be
            // configured independently even though their defaults match.
            OptionId = OpenMediaOptions.Default.FormatInteractionSms;
            this.log = log.CreateChildLogger("FormattedInteractionSms");
        }
    }
}
