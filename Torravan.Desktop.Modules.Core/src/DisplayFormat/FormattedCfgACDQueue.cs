/*
 * Formats an ACD queue for display from its number, alias and location, along with a dictionary
 * value and a locally assigned annex value. The constructor sets a default format whose tokens use
 * the same "ACDQueue" prefix that Key returns, and the base class renders FormattedString from it.
 * This class falls back to Number when there is no Id or when the base result is empty. The tenant
 * name used for dictionary lookups is read once per type by the static constructor and shared by
 * every instance.
 */
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
    class FormattedCfgACDQueue : FormattedObject, IFormattedCfgACDQueue
    {
        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="log">Reference to ILogger implementation</param>
        public FormattedCfgACDQueue(Torravan.Desktop.Infrastructure.Configuration.IConfigManager configManager, ILogger log)
            : base(configManager)
        {
            // Alternatives are separated by '|'; the Location token here has a leading '$',
            // like the routing-point format.
            DefaultOptionFormat = "$ACDQueue.AnnexValue$|$ACDQueue.DictionaryValue$|$ACDQueue.Alias$|$ACDQueue.Number$@$ACDQueue.Location$";
            // Clone copies both this option id and the default format above, so a copy formats the
            // same way.
            OptionId = CoreOptions.Default.FormatACDQueue;
            this.log = log.CreateChildLogger("FormattedCfgACDQueue");
        }

        private static string workingTenantName; 
        /// <summary>
        /// Runs once, on first use of the type, so the tenant name is captured then and never
        /// refreshed. The container must already resolve IConfigurationService at that point; if
        /// resolution throws, the type initializer fails and the class cannot be used.
        /// </summary>
        static FormattedCfgACDQueue()
        {
            if (workingTenantName == null)
            {
                var cfgService = Torravan.Desktop.Infrastructure.DependencyInjection.ContainerAccessPoint.Container.Resolve<IConfigurationService>();
                workingTenantName = cfgService.WorkingTenantName;
            }
        }

        /// <summary>
        /// Resolves a fresh instance from the container instead of using new, then copies the
        /// format settings and the three identifying fields. The annex value is not copied, so the
        /// copy's AnnexValue reads as empty until it is set.
        /// </summary>
        public IFormattedObject Clone()
        {
            var retVal = Torravan.Desktop.Infrastructure.DependencyInjection.ContainerAccessPoint.Container.Resolve<IFormattedCfgACDQueue>();

            ((IFormattedObject)retVal).DefaultOptionFormat = ((IFormattedObject)this).DefaultOptionFormat;
            ((IFormattedObject)retVal).OptionId = ((IFormattedObject)this).OptionId;
            retVal.Number = Number;
            retVal.Alias = Alias;
            retVal.Location = Location;
            return retVal;
        }

        public string Number { get; set; }

        public string Alias { get; set; }

        public string Location { get; set; }

        /// <summary>
        /// Formatting key ".Key"
        /// </summary>
        public override string Key { get { return "ACDQueue"; } }

        /// <summary>
        /// Formatted string
        /// </summary>
        public override string FormattedString
        {
            get
            {
                #region Bug #126567
                // With no Id, the raw Number is returned and the configured format is not
                // consulted.
                if (string.IsNullOrEmpty(Id))
                {
                    return Number;
                }
                #endregion
                string retVal = base.FormattedString;
                if (string.IsNullOrEmpty(retVal))
                {
                    return Number;
                }
                return retVal;
            }
        }

        /// <summary>
        /// Queue Dictionary Value
        /// </summary>
        public string DictionaryValue
        {
            get 
            {
                // Passes Location together with Number, whereas the name-keyed formatters pass
                // null in this position.
                return base.GetCustomDictionaryValue(Key, Number, workingTenantName, Location);
            }
        }

        private string annexValue = null;
        /// <summary>
        /// Queue Annex Value
        /// </summary>
        public string AnnexValue
        {
            get
            {
                // A null backing field reads as an empty string, so callers never get null, and
                // there is no fallback lookup beyond what was assigned.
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
