/*
 * Holds the callback feature's configuration keys, allowed values and typed readers over the
 * configuration manager kept by the Options base. A static Default is set through CreateInstance
 * for application-level settings. GetContextualInstance builds a fresh instance over an
 * interaction's contextual configuration instead. Each value property asks the manager on every
 * access and passes its built-in fallback along.
 */
using System.Windows;
using System.Windows.Media;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.GMECallback
{
    public class GMECallbackOptions : Options
    {
        /// <summary>
        /// A template with dollar-delimited placeholders; this class exposes it only as a constant
        /// and never reads it from configuration.
        /// </summary>
        public const string DefaultFormatInteractionGMECallbackPreview = "$Interaction.Type$ ($Contact.FirstName$ $Contact.LastName$|$Interaction.MainParty$)";

        public const string gmeCallbackPreviewInformation_1 = "1";
        public const string gmeCallbackPreviewInformation_2 = "2";
        public const string gmeCallbackPreviewInformation_3 = "3";
        public const string gmeCallbackPreviewInformation_4 = "4";
        public const string gmeCallbackPreviewInformation_5 = "5";
        public static readonly string GMECallbackPreviewInformationContentKey = "callback.callback-preview-information.content";

        /// <summary>
        /// Lists every value allowed for the preview-information option; the
        /// GMECallbackPreviewInformationContent getter builds its own array of the same five values
        /// as its default rather than returning this one.
        /// </summary>
        public static string[] AllPossibleGMECallbackPreviewInformationToDisplay =
           new[] { gmeCallbackPreviewInformation_1, gmeCallbackPreviewInformation_2, gmeCallbackPreviewInformation_3, gmeCallbackPreviewInformation_4, gmeCallbackPreviewInformation_5 };

        public const string gmeCallbackInformation_DesiredTime = "DesiredTime";
        public const string gmeCallbackInformation_Type = "Type";
        public const string gmeCallbackInformation_Number = "Number";
        public const string gmeCallbackInformation_Instructions = "Instructions";
        public static readonly string GMECallbackInformationContentKey = "callback.callback-information.content";

        /// <summary>
        /// Allowed values for the information-content option, repeated as a fresh array in the
        /// GMECallbackInformationContent default.
        /// </summary>
        public static string[] AllPossibleGMECallbackInformationToDisplay =
            new[] { gmeCallbackInformation_DesiredTime, gmeCallbackInformation_Type, gmeCallbackInformation_Number, gmeCallbackInformation_Instructions };

        public const string GMECallbackCallbackTypesBusinessAttributeOptionKey = "callback.callback-types-business-attribute";

        /// <summary>
        /// Global instance of Options representing
        /// the options defined at the application level.
        /// </summary>
        public static GMECallbackOptions Default { get; private set; }

        /// <summary>
        /// Private, so instances come only from CreateInstance and CreateNewInstance.
        /// </summary>
        private GMECallbackOptions(IConfigManager configManager)
            : base(configManager)
        {

        }

        /// <summary>
        /// Replaces Default on every call; until the first call Default is null.
        /// </summary>
        public static void CreateInstance(IConfigManager theConfigManager)
        {
            Default = new GMECallbackOptions(theConfigManager);
        }

        public static GMECallbackOptions CreateNewInstance(IConfigManager theConfigManager)
        {
            return new GMECallbackOptions(theConfigManager);
        }

        /// <summary>
        /// A null interaction yields the shared Default, which is null if CreateInstance has not
        /// run; otherwise a new instance bound to interaction.ContextualConfigManager is built on
        /// each call, never cached.
        /// </summary>
        public static GMECallbackOptions GetContextualInstance(IInteraction interaction)
        {
            GMECallbackOptions options = Default;
            if (interaction != null)
            {
                options = GMECallbackOptions.CreateNewInstance(interaction.ContextualConfigManager);
            }

            return options;
        }

        public string FormatInteractionGMECallbackPreview
        {
            // Returns the option key itself, not a configured value.
            get { return "display-format.interaction-gme-callback-preview-name"; }
        }

        public string GMECallbackRingingBell
        {
            get { return configManager.GetValueAsString("callback.ringing-bell", @"Sounds\Ring.mp3|10|-1|primary"); }
        }

        public string[] GMECallbackPreviewInformationContent
        {
            get { return configManager.GetValueAsStringArray(GMECallbackPreviewInformationContentKey, new[] { gmeCallbackPreviewInformation_1, gmeCallbackPreviewInformation_2, gmeCallbackPreviewInformation_3, gmeCallbackPreviewInformation_4, gmeCallbackPreviewInformation_5 }); }
        }

        public string[] GMECallbackInformationContent
        {
            get { return configManager.GetValueAsStringArray(GMECallbackInformationContentKey, new[] { gmeCallbackInformation_DesiredTime, gmeCallbackInformation_Type, gmeCallbackInformation_Number, gmeCallbackInformation_Instructions }); }
        }

        public SolidColorBrush GMECallbackInformationFrameColor
        {
            // Reads through the key exposed by GMECallbackInformationFrameColorOptionId, so the
            // key string is written once; the fallback is an ARGB hex colour string.
            get { return configManager.GetValueAsSolidColorBrush(GMECallbackInformationFrameColorOptionId, "#FF17849D"); }
        }

        public string GMECallbackInformationFrameColorOptionId
        {
            get { return "callback.callback-information.frame-color"; }
        }

        public SolidColorBrush GMECallbackInformationHeaderForegroundColor
        {
            get { return configManager.GetValueAsSolidColorBrush(GMECallbackInformationHeaderForegroundColorOptionId, "#FFFFFFFF"); }
        }

        public string GMECallbackInformationHeaderForegroundColorOptionId
        {
            get { return "callback.callback-information.header-foreground-color"; }
        }

        public string GMECallbackCallResultAutomaticallySelected
        {
            get { return configManager.GetValueAsString("callback.call-result-automatically-selected", ""); }
        }

        public bool GMECallbackCallResultIsMandatory
        {
            get { return configManager.GetValueAsBoolean("callback.call-result-is-mandatory", false); }
        }

        public string GMECallbackGMSUrl
        {
            get { return configManager.GetValueAsString("callback.gms-url", ""); }
        }

        public string GMECallbackCallbackTypesBusinessAttribute
        {
            get { return configManager.GetValueAsString(GMECallbackCallbackTypesBusinessAttributeOptionKey, ""); }
        }
    }
}
