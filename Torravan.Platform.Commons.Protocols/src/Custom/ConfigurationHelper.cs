/*
 * Reads a named custom option as a boolean, and falls back to the caller's default whenever the
 * value is missing or empty, cannot be parsed, or the configuration itself cannot be read.
 */
using System;
using System.Configuration;
using Torravan.Configuration;

namespace Torravan.Platform.Commons.Protocols.Custom
{
    [Obsolete("Use PsdkCustomization.CustomOption overloaded methods")]
    public static class ConfigurationHelper
    {
        public static bool GetBooleanValue(string key, bool defValue)
        {
            try
            {
                bool res;
                string value = PsdkCustomization.CustomOption(key);
                if (string.IsNullOrEmpty(value))
                {
                    return defValue;
                }
                // Boolean.TryParse accepts only "true" or "false" in any letter case, so values
                // such as "1" or "yes" give defValue.
                if (Boolean.TryParse(value, out res))
                {
                    return res;
                }
                else
                {
                    return defValue;
                }
            }
            catch (ConfigurationErrorsException)
            {
                return defValue;
            }
        }
    }
}
