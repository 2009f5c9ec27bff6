/*
 * Formats an action code for display by its Name, giving the configured format access to a
 * dictionary value and an annex value. The format and option id come from CoreOptions.Default, and
 * FormattedString falls back to Name when the base formatting yields nothing. Until something is
 * assigned, AnnexValue is looked up through AnnexValuesHelper with the tenant name; after an
 * assignment only the assigned value is returned. The tenant name is captured once per type by the
 * static constructor.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Tomers.WPF.Localization;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;


namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
    public class FormattedCfgActionCode : FormattedObject, IFormattedCfgActionCode
    {
        public FormattedCfgActionCode(IConfigManager configManager, ILogger log)
            : base(configManager)
        {
            DefaultOptionFormat = CoreOptions.Default.FormatActionCodeDefaultOptionFormat;
            OptionId = CoreOptions.Default.FormatActionCode;
            this.log = log.CreateChildLogger("FormattedCfgActionCode");
        }

        private static string workingTenantName;
        /// <summary>
        /// Executes once per type on first use, so all instances share the tenant name read then. A
        /// failure to resolve IConfigurationService here makes the type unusable.
        /// </summary>
        static FormattedCfgActionCode()
        {
            if (workingTenantName == null)
            {
                var cfgService = Torravan.Desktop.Infrastructure.DependencyInjection.ContainerAccessPoint.Container.Resolve<IConfigurationService>();
                workingTenantName = cfgService.WorkingTenantName;
            }
        }

        /// <summary>
        /// Formatting key ".Key"
        /// </summary>
        public override string Key { get { return "ActionCode"; } }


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
        /// Action Code Dictionary Value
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
        /// Turns true on the first assignment and is never reset, so the helper lookup stops for
        /// the rest of the instance's life.
        /// </summary>
        private bool useLocalAnnexValue = false;

        /// <summary>
        /// Action Code Annex Value
        /// </summary>
        public string AnnexValue
        {

            get
            {
                if(useLocalAnnexValue)
                {
                    // Assigning null still switches to local mode, after which this getter returns
                    // an empty string.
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
                    return AnnexValuesHelper.GetAnnexValue(this as IFormattedCfgActionCode, workingTenantName);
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
