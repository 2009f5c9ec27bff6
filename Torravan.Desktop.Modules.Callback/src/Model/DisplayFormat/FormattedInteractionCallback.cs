using System;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Core.DisplayFormat;

namespace Torravan.Desktop.Modules.Callback.Model.DisplayFormat
{
    /// <summary>
    /// This is the class to define :
    /// - how to translate an interaction media in a human readable string representation.
    /// - how to group together 2 different interactions in the same media in one human readable string representation.
    /// 
    /// <para>
    /// Usefull information :
    /// 
    /// $...$ is replaced by the attribute or evaluated method named between ones.
    /// 
    /// | in a block $...$ is the separator to remove empty char in human readable string.
    /// 
    /// E.g.: $Interaction.FullyDescribingName$ default value is $Interaction.Type$ $Interaction.ID$|$Interaction.Owner$| ($Interaction.MainParty$).
    /// If $Interaction.Owner$ is empty, it will be removed. If $Interaction.ID$ is not defined an empty string will be displayed.
    /// In the case the interaction is associated to a customer, this $Interaction.MainParty$ is also replaced by the current customer identity.
    /// </para>
    /// </summary>
    class FormattedInteractionCallback : FormattedInteraction, IFormattedInteractionCallback
    {
        /// <summary>
        /// Initializes the current object with the specified configManager.
        /// </summary>
        /// <param name="configManager">Gets Workspace Configuration Manager (A Workspace Configuration Manager is a TConfiguration of Centralized Configuration</param>
        /// <param name="log">Get Torravan.Desktop Logger</param>
        public FormattedInteractionCallback(IConfigManager configManager, ILogger log)
            : base(configManager)
        {
            // The contact name is shown when available; otherwise the "|" separator falls back to
            // the main party, e.g. "Callback (Ann Lee)" or "Callback (+15550100)".
            DefaultOptionFormat = "$Interaction.Type$ ($Contact.FirstName$ $Contact.LastName$|$Interaction.MainParty$)";
            // A configured format option replaces the default format.
            OptionId = CallbackOptions.Default.FormatInteractionCallback;
            this.log = log.CreateChildLogger("FormattedInteractionCallback");
        }
    }
}
