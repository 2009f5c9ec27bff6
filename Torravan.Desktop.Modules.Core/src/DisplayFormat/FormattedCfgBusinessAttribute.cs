/*
 * Formats a business attribute value for display and supplies localized dictionary, description
 * and annex values for it. When the attribute has a Parent, dictionary and description lookups use
 * the identifier "Parent.Name" instead of Name alone. Description prefers the localized dictionary
 * description and falls back to the value that was set only when that lookup is empty.
 * FormattedString returns the base result, or DisplayName when that is empty. Every lookup uses
 * the tenant name read once per type by the static constructor.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
    class FormattedCfgBusinessAttribute : FormattedObject, IFormattedCfgBusinessAttribute
    {
        public FormattedCfgBusinessAttribute(IConfigManager configManager, ILogger log)
             : base(configManager)
        {
            DefaultOptionFormat = CoreOptions.Default.FormatBusinessAttributeDefaultOptionFormat;
            OptionId = CoreOptions.Default.FormatBusinessAttribute;
            this.log = log.CreateChildLogger("FormattedCfgBusinessAttribute");
        }

        private static string workingTenantName;
        /// <summary>
        /// Runs once per type on first use; the tenant name it reads is shared by all instances and
        /// never refreshed.
        /// </summary>
        static FormattedCfgBusinessAttribute()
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
        public override string Key { get { return "BusinessAttribute"; } }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        private string description = null;
        public string Description
        {
            get
            {
                // Queries the dictionary on every read. A non-empty translation hides the assigned
                // description, and a null or empty translation lets the assigned description show
                // through.
                var item = DictionaryDescriptionValue;
                return string.IsNullOrEmpty(item) ? description : item;
            }
            set { description = value; }
        }

        public string Parent { get; set; }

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
        /// Business Attribute Dictionary Value
        /// </summary>
        public string DictionaryValue
        {
            get
            {
                // Example: Parent "Reason" and Name "Late" look up "Reason.Late"; with no Parent
                // the lookup is just "Late".
                if (string.IsNullOrEmpty(Parent))
                {
                    return base.GetCustomDictionaryValue(Key, Name, workingTenantName, null);
                }
                else
                {
                    return base.GetCustomDictionaryValue(Key, Parent + "." + Name, workingTenantName, null);
                }
            }
        }

        private string annexValue = null;
        /// <summary>
        /// Switched on by the first assignment and never reset, after which only the assigned value
        /// is used.
        /// </summary>
        private bool useLocalAnnexValue = false;

        /// <summary>
        /// Business Attribute Annex Value
        /// </summary>
        public string AnnexValue
        {
            set
            {
                annexValue = value;
                useLocalAnnexValue = true;
            }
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
                    return AnnexValuesHelper.GetAnnexValue(this as IFormattedCfgBusinessAttribute, workingTenantName);
                }
            }
        }

        public string DictionaryDescriptionValue
        {
            get
            {
                if (string.IsNullOrEmpty(Parent))
                {
                    // Follows the same Parent-or-Name rule as DictionaryValue, so the description
                    // and the display value come from matching entries.
                    return GetCustomDictionaryToolTipValue(Key, Name, workingTenantName);
                }
                else
                {
                    return GetCustomDictionaryToolTipValue(Key, Parent + "." + Name, workingTenantName);
                }
            }
        }

        /// <summary>
        /// Builds a key of the form tenant.type.identifier and asks the current language dictionary
        /// for its "Description" text. When the tenant-specific entry is empty, it retries without
        /// the tenant prefix. An empty type or identifier returns an empty string without any
        /// lookup, and the result is never null.
        /// </summary>
        protected string GetCustomDictionaryToolTipValue(string objectType, string objectIdentifier, string tenantName)
        {
            string retVal = null;

            if (string.IsNullOrEmpty(objectType))
            {
                return string.Empty;
            }
            objectType += ".";

            if (string.IsNullOrEmpty(objectIdentifier))
            {
                return string.Empty;
            }

            if (string.IsNullOrEmpty(tenantName))
            {
                tenantName = string.Empty;
            }
            else
            {
                // Example: tenant "Env", type "BusinessAttribute" and identifier "Reason.Late"
                // give "Env.BusinessAttribute.Reason.Late". With no tenant the prefix is empty,
                // and the key is "BusinessAttribute.Reason.Late".
                tenantName += ".";
            }

            retVal = Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>(string.Format("{0}{1}{2}", tenantName, objectType, objectIdentifier), "Description");
            // The retry only happens when a tenant prefix was used, because without one the first
            // key was already the plain form.
            if (string.IsNullOrEmpty(retVal) && (!string.IsNullOrEmpty(tenantName)))
            {
                retVal = Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>(string.Format("{0}{1}", objectType, objectIdentifier), "Description");
            }

            return (string.IsNullOrEmpty(retVal)) ? string.Empty : retVal;
        }

    }
}
