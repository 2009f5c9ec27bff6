/*
 * Formats a routing point for display from its number, alias and location, with a dictionary value
 * and a locally assigned annex value. Its default format has the same shape as the ACD queue
 * format, but with the RoutingPoint prefix. FormattedString falls back to Number when the base
 * result is empty. Clone produces a container-resolved copy carrying the format settings, Number,
 * Alias and Location, and the tenant name for dictionary lookups is read once per type.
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
    class FormattedCfgRoutingPoint : FormattedObject, IFormattedCfgRoutingPoint
    {
        public FormattedCfgRoutingPoint(IConfigManager configManager, ILogger log)
             : base(configManager)
        {
            DefaultOptionFormat = "$RoutingPoint.AnnexValue$|$RoutingPoint.DictionaryValue$|$RoutingPoint.Alias$|$RoutingPoint.Number$@$RoutingPoint.Location$";
            OptionId = CoreOptions.Default.FormatRoutingPoint;
            this.log = log.CreateChildLogger("FormattedCfgRoutingPoint");
        }  

        private static string workingTenantName;
        /// <summary>
        /// Executes once per type, so the tenant name captured here applies to every instance for
        /// the life of the process.
        /// </summary>
        static FormattedCfgRoutingPoint()
        {
            if (workingTenantName == null)
            {
                var cfgService = Torravan.Desktop.Infrastructure.DependencyInjection.ContainerAccessPoint.Container.Resolve<IConfigurationService>();
                workingTenantName = cfgService.WorkingTenantName;
            }
        }

        /// <summary>
        /// Resolves a new instance through the container and copies the format settings and the
        /// three identifying fields. The annex value is not copied, so the copy reads it as empty
        /// until it is set.
        /// </summary>
        public IFormattedObject Clone()
        {
            var retVal = Torravan.Desktop.Infrastructure.DependencyInjection.ContainerAccessPoint.Container.Resolve<IFormattedCfgRoutingPoint>();

            ((IFormattedObject)retVal).DefaultOptionFormat = ((IFormattedObject)this).DefaultOptionFormat;
            ((IFormattedObject)retVal).OptionId = ((IFormattedObject)this).OptionId;
            retVal.Number = Number;
            retVal.Alias = Alias;
            retVal.Location = Location;
            return retVal;
        }

        /// <summary>
        /// Formatting key ".Key"
        /// </summary>
        public override string Key { get { return "RoutingPoint"; } }

        public string Number { get; set; }

        public string Alias { get; set; }

        public string Location { get; set; }

        /// <summary>
        /// Formatted string
        /// </summary>
        public override string FormattedString
        {
            get
            {
                // Unlike the ACD queue, there is no Id check here, so the base formatting always
                // runs first.
                string retVal = base.FormattedString;
                if (string.IsNullOrEmpty(retVal))
                {
                    return Number;
                }
                return retVal;
            }
        }

        /// <summary>
        /// Routing Point Dictionary Value
        /// </summary>
        public string DictionaryValue
        {
            get 
            {
                // Location is passed along with Number, whereas the name-keyed formatters pass
                // null here.
                return base.GetCustomDictionaryValue(Key, Number, workingTenantName, Location);
            }
        }

        private string annexValue = null;
        /// <summary>
        /// Routing Point Annex Value
        /// </summary>
        public string AnnexValue
        {
            get
            {
                // An unset or null value reads as empty; no other source is consulted.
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
