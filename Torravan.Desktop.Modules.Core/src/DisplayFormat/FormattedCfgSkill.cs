/*
 * Formats a skill for display by Name, exposing a dictionary value keyed by Name and a locally
 * assigned annex value. FormattedString returns the base result, or Name when that is empty. Clone
 * resolves a new instance through IFormattedfgSkill and copies the format settings and Name. The
 * tenant name for dictionary lookups is captured once per type by the static constructor.
 */
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;


namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
    class FormattedCfgSkill : FormattedObject, IFormattedfgSkill
    {
        public FormattedCfgSkill(IConfigManager configManager, ILogger log)
            : base(configManager)
        {
            DefaultOptionFormat = CoreOptions.Default.FormatSkillDefaultOptionFormat;
            OptionId = CoreOptions.Default.FormatSkill;
            this.log = log.CreateChildLogger("FormattedCfgSkill");
        }

        private static string workingTenantName;
        /// <summary>
        /// Runs on first use of the type only; later changes to the tenant name are not seen by
        /// this class.
        /// </summary>
        static FormattedCfgSkill()
        {
            if (workingTenantName == null)
            {
                var cfgService = Torravan.Desktop.Infrastructure.DependencyInjection.ContainerAccessPoint.Container.Resolve<IConfigurationService>();
                workingTenantName = cfgService.WorkingTenantName;
            }
        }

        /// <summary>
        /// Copies the format settings and Name into a container-resolved instance. The annex value
        /// stays unset on the copy and reads as empty.
        /// </summary>
        public IFormattedObject Clone()
        {
            var retVal = Torravan.Desktop.Infrastructure.DependencyInjection.ContainerAccessPoint.Container.Resolve<IFormattedfgSkill>();

            ((IFormattedObject)retVal).DefaultOptionFormat = ((IFormattedObject)this).DefaultOptionFormat;
            ((IFormattedObject)retVal).OptionId = ((IFormattedObject)this).OptionId;
            retVal.Name = Name;
            return retVal;
        }

        /// <summary>
        /// Formatting key ".Key"
        /// </summary>
        public override string Key { get { return "Skill"; } }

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
        /// Skill Dictionary Value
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
        /// Skill Annex Value
        /// </summary>
        public string AnnexValue
        {
            get
            {
                // Null reads as an empty string, so callers never get null.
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
