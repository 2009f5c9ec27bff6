/*
 * Makes process environment variables available to formatting under the key "Env", turning unset
 * variables and read errors into empty strings.
 */
using System;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
    internal class FormattedEnv : FormattedObject, IFormattedEnv
    {
        public FormattedEnv(IConfigManager configManager, ILogger log)
            : base(configManager)
        {
            this.log = log.CreateChildLogger("FormattedEnv");
        }

        /// <summary>
        /// The name under which this formatter is looked up.
        /// </summary>
        public override string Key
        {
            get
            {
                return "Env";
            }
        }

        public string GetPropertyValue(string propertyName)
        {
            try
            {
                // A variable that is not set yields null, which is turned into an empty string. A
                // null name makes this call throw, which is logged before an empty string is
                // returned.
                string value = Environment.GetEnvironmentVariable(propertyName);
                if (value == null)
                {
                    value = "";
                }

                return value;
            }
            catch (Exception e)
            {
                log.Error("GetPropertyValue '" + propertyName + "' , Exception", e);
            }

            return "";
        }
    }
}
