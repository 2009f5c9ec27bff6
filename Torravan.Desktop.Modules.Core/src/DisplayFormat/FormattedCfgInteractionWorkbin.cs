/*
 * Formats an interaction workbin for display by DisplayName, with Name used as the key for
 * dictionary lookups. The default format and option id come from CoreOptions.Default under the Key
 * "Workbin". FormattedString falls back to DisplayName when the base result is empty. AnnexValue
 * holds only what was assigned, with no helper lookup, and the tenant name is captured once per
 * type.
 */
using System.Collections.Generic;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;


namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
    public class FormattedCfgInteractionWorkbin : FormattedObject, IFormattedCfgInteractionWorkbin
    {
        public FormattedCfgInteractionWorkbin(IConfigManager configManager, ILogger log)
             : base(configManager)
        {
            DefaultOptionFormat = CoreOptions.Default.FormatWorkbinDefaultOptionFormat;
            OptionId = CoreOptions.Default.FormatWorkbin;
            this.log = log.CreateChildLogger("FormattedCfgInteractionWorkbin");
        }

        private static string workingTenantName;
        /// <summary>
        /// Runs once per type on first use; a resolution failure here makes the type unusable.
        /// </summary>
        static FormattedCfgInteractionWorkbin()
        {
            if (workingTenantName == null)
            {
                var cfgService = Torravan.Desktop.Infrastructure.DependencyInjection.ContainerAccessPoint.Container.Resolve<IConfigurationService>();
                workingTenantName = cfgService.WorkingTenantName;
            }
        }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        /// <summary>
        /// Formatting key ".Key"
        /// </summary>
        public override string Key { get { return "Workbin"; } }

        /// <summary>
        /// Formatted string
        /// </summary>
        public override string FormattedString
        {
            get
            {
                string retVal = base.FormattedString;
                if (string.IsNullOrEmpty(retVal))
                {
                    return DisplayName;
                }
                return retVal;
            }
        }

        /// <summary>
        /// Interaction Workbin Dictionary Value
        /// </summary>
        public string DictionaryValue
        {
            get
            {
                // Keyed by Name, while the display fallback in FormattedString uses DisplayName.
                return base.GetCustomDictionaryValue(Key, Name, workingTenantName, null);
            }
        }

        private string annexValue = null;
        /// <summary>
        /// Interaction Workbin Annex Value
        /// </summary>
        public string AnnexValue
        {
            get
            {
                // An unset or null value reads as empty, never null.
                if (annexValue != null)
                {
                    return annexValue;
                }
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                annexValue = value;
            }
        }
    }
}
