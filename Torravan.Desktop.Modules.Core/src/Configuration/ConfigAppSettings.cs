/*
 * Reads the process's appSettings once, at construction, into a private dictionary and then serves
 * them read-only through the ConfigDictionary overrides. Lookups go through GetValueImpl.
 * SetValueImpl and RemoveImpl always return false, so the loaded values cannot change afterwards.
 * Three log-filter keys default to "hide" when appSettings lacks them.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using Torravan.Desktop.Infrastructure.Configuration;

namespace Torravan.Desktop.Modules.Core.Configuration
{
    /// <summary>
    /// Read-only implementation of config settings
    /// loaded from the application's appSettings
    /// </summary>
    class ConfigAppSettings : ConfigDictionary
    {
        public static string OwnName { get { return "ConfigAppSettings"; } }

        public ConfigAppSettings()
        {
            config = new Dictionary<string, object>();

            NameValueCollection appSettings = ConfigurationManager.AppSettings;
            for (int i = 0; i < appSettings.Count; i++)
            {
                // NameValueCollection.Get(i) joins every value stored under the same key with
                // commas, so each key lands here once.
                config[appSettings.GetKey(i)] = appSettings.Get(i);
            }

            // Set default values if necessary.
            if (!config.ContainsKey(CoreOptions.LogDataFilterDataPasswordConst))
                config[CoreOptions.LogDataFilterDataPasswordConst] = "hide";

            // Defaults are applied only after loading, so a value from appSettings always wins.
            if (!config.ContainsKey(CoreOptions.LogDataFilterDataMmsContentConst))
                config[CoreOptions.LogDataFilterDataMmsContentConst] = "hide";

            if (!config.ContainsKey(CoreOptions.LogDataFilterDataContentConst))
                config[CoreOptions.LogDataFilterDataContentConst] = "hide";
        }


        public override string Name { get { return OwnName; } }

        public override bool GetValueImpl(string key, out object value)
        {
            return config.TryGetValue(key, out value);
        }

        public override bool SetValueImpl(string key, object value)
        {
            // Returning false reports that nothing was stored; the snapshot taken in the
            // constructor stays as loaded.
            return false;
        }

        public override bool RemoveImpl(string key)
        {
            return false;
        }

        public override string[] AllKeys
        {
            get
            {
                // The keys are copied into a new array, so the caller can modify the result
                // without touching the dictionary.
                var array = new string[config.Count];
                config.Keys.CopyTo(array,0);
                return array;
            }
        }

        public override void Register()
        {

        }

        public override void Unregister()
        {

        }

        IDictionary<string, object> config;

    }
}
