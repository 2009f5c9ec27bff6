/*
 * Formats an interaction queue for display by Name or DisplayName, with dictionary and annex
 * values for the configured format. The default format lists the annex value, the dictionary value
 * and DisplayName as alternatives, with tokens prefixed by Key. FormattedString returns
 * DisplayName when there is no Id; otherwise it returns the base result, with Name as the
 * fallback. AnnexValue uses AnnexValuesHelper with the per-type tenant name until a value is
 * assigned.
 */
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Microsoft.Practices.Unity;


namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
    class FormattedCfgInteractionQueue : FormattedObject, IFormattedCfgInteractionQueue
    {
        public FormattedCfgInteractionQueue(IConfigManager configManager, ILogger log)
             : base(configManager)
        {
            DefaultOptionFormat = "$InteractionQueue.AnnexValue$|$InteractionQueue.DictionaryValue$|$InteractionQueue.DisplayName$";
            OptionId = CoreOptions.Default.FormatInteractionQueue;
            this.log = log.CreateChildLogger("FormattedCfgInteractionQueue");
        }

        private static string workingTenantName;
        /// <summary>
        /// Reads the tenant name once, when the type is first used; all instances share it
        /// afterwards.
        /// </summary>
        static FormattedCfgInteractionQueue()
        {
            if (workingTenantName == null)
            {
                var cfgService = Torravan.Desktop.Infrastructure.DependencyInjection.ContainerAccessPoint.Container.Resolve<IConfigurationService>();
                workingTenantName = cfgService.WorkingTenantName;
            }
        }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string Media { get; set; }

        /// <summary>
        /// Formatting key ".Key"
        /// </summary>
        public override string Key { get { return "InteractionQueue"; } }

        /// <summary>
        /// Formatted string
        /// </summary>
        public override string FormattedString
        {
            get
            {
                #region Bug #126567
                // The two fallbacks differ: without an Id, DisplayName is returned, but an empty
                // base result falls back to Name.
                if (string.IsNullOrEmpty(Id))
                {
                    return DisplayName;
                }
                #endregion
                string retVal = base.FormattedString;
                return string.IsNullOrEmpty(retVal) ? Name : retVal;
            }
        }

        /// <summary>
        /// Interaction Queue Dictionary Value
        /// </summary>
        public string DictionaryValue
        {
            get 
            {
                // Dictionary lookups are keyed by Name, not DisplayName.
                return base.GetCustomDictionaryValue(Key, Name, workingTenantName, null);
            }
        }

        private string annexValue = null;
        /// <summary>
        /// Becomes true on the first assignment and stays true, so AnnexValuesHelper is no longer
        /// consulted.
        /// </summary>
        private bool useLocalAnnexValue = false;

        /// <summary>
        /// Interaction Queue Annex Value
        /// </summary>
        public string AnnexValue
        {

            get
            {
                if (useLocalAnnexValue)
                {
                    if (annexValue != null)
                    {
                        return annexValue;
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
                else
                {
                    // Evaluated on each read with the tenant name captured by the static
                    // constructor.
                    return AnnexValuesHelper.GetAnnexValue(this as IFormattedCfgInteractionQueue, workingTenantName);
                }
            }
            set
            {
                annexValue = value;
                useLocalAnnexValue = true;
            }
        }
    }
}
