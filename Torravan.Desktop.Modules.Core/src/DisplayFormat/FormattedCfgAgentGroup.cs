/*
 * Formats an agent group for display by Name, exposing a dictionary value and an annex value to
 * the configured format. FormattedString returns the base result, or Name when that is empty.
 * Clone makes a container-resolved copy that carries the format settings and Name. AnnexValue
 * comes from AnnexValuesHelper with the per-type tenant name until a value is assigned, and from
 * the assigned value afterwards.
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
    class FormattedCfgAgentGroup : FormattedObject, IFormattedCfgAgentGroup
    {
        public FormattedCfgAgentGroup(IConfigManager configManager, ILogger log)
             : base(configManager)
        {
            DefaultOptionFormat = CoreOptions.Default.FormatAgentGroupDefaultOptionFormat;
            OptionId = CoreOptions.Default.FormatAgentGroup;
            this.log = log.CreateChildLogger("FormattedCfgAgentGroup");
        }
        private static string workingTenantName;
        /// <summary>
        /// Runs once when the type is first used, so the tenant name stays as read then for every
        /// instance. IConfigurationService must be resolvable by that time.
        /// </summary>
        static FormattedCfgAgentGroup()
        {
            if (workingTenantName == null)
            {
                var cfgService = Torravan.Desktop.Infrastructure.DependencyInjection.ContainerAccessPoint.Container.Resolve<IConfigurationService>();
                workingTenantName = cfgService.WorkingTenantName;
            }
        }

        /// <summary>
        /// Copies only the format settings and Name. An annex value assigned on this instance is
        /// not copied, so the copy still reads its annex value through AnnexValuesHelper.
        /// </summary>
        public IFormattedObject Clone()
        {
            var retVal = Torravan.Desktop.Infrastructure.DependencyInjection.ContainerAccessPoint.Container.Resolve<IFormattedCfgAgentGroup>();

            ((IFormattedObject)retVal).DefaultOptionFormat = ((IFormattedObject)this).DefaultOptionFormat;
            ((IFormattedObject)retVal).OptionId = ((IFormattedObject)this).OptionId;
            retVal.Name = Name;
        
            return retVal;
        }

        /// <summary>
        /// Formatting key ".Key"
        /// </summary>
        public override string Key { get { return "AgentGroup"; } }

        public string Name { get; set; }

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
                    return Name;
                }
                return retVal;
            }
        }

        /// <summary>
        /// Agent Group Dictionary Value
        /// </summary>
        public string DictionaryValue
        {
            get
            {
                // Name is the lookup identifier, and no location is passed.
                return base.GetCustomDictionaryValue(Key, Name, workingTenantName, null);
            }
        }

        private string annexValue = null;
        /// <summary>
        /// Set on the first assignment and never cleared, which ends helper lookups for this
        /// instance.
        /// </summary>
        private bool useLocalAnnexValue = false;

        /// <summary>
        /// Agent Group Annex Value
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
                    // Evaluated on every read; nothing is cached on this path.
                    return AnnexValuesHelper.GetAnnexValue(this as IFormattedCfgAgentGroup, workingTenantName);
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
