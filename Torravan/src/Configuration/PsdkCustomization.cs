using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Authentication;
using System.Text;
using Torravan.Diagnostics;

namespace Torravan.Configuration
{ 
    /// <summary>
    /// A generic type that allows to work with different configuration options.
    /// </summary>
    public sealed class PSDKOption<T> : IReloadableConfigOption, IRestoreDefaultValueSupport
    {
        private string _configValue;                // Value assigned in the application configuration  
        private readonly bool _readOnly;            // Controls acceptable of runtime value changes 
        private bool _reloadEnabled;                // Controls reload possibility from the application configuration 
        
        private readonly string _key;               // Option key 
        private T _value;                           // Runtime value of the option
        private readonly T _defValue;               // Default value 
        private bool _isModified;                   // Indicates if the option value was changed in the runtime.
        private readonly ConvertPropertyValueFunction<T> _convertPropertyValueFunction;     // Function to convert a string value to the option value during dynamic configuration reload 
        private readonly ConvertToStringFunction<T> _toString;      // Function to convert option value to a string 
        #region Constructors
        internal PSDKOption(string key, T defValue, bool readOnly)
            : this(key, defValue, readOnly, true)
        { }

        internal PSDKOption(string key, T defValue, bool readOnly, bool reloadEnabled)
            : this(key, defValue, readOnly, reloadEnabled, null, null)
        { }

        internal PSDKOption(string key, T defValue, bool readOnly, bool reloadEnabled, ConvertPropertyValueFunction<T> function, ConvertToStringFunction<T> toString)
        {
            _defValue = defValue;

            _key = key;
            _readOnly = readOnly;
            // Assigned through the property so that a read-only option keeps _reloadEnabled false;
            // the setter ignores writes when _readOnly is set.
            ReloadEnabled = reloadEnabled;

            _convertPropertyValueFunction = function;
            _toString = toString;

            // The settings value must be read before GetValue, because GetValue converts
            // _configValue and falls back to the default when it is null.
            _configValue = TryLoadConfigurationValue(_key);
            // A missing key or a value that fails conversion leaves the option at its default, and
            // construction never throws on a bad setting.
            _value = GetValue(defValue);
        }
        #endregion

        #region Public members
        /// <summary>
        /// Has no effect on read-only options. Resets only the runtime value; _configValue and
        /// _isModified stay as they were.
        /// </summary>
        public void RestoreToDefault()
        {
            if (!_readOnly)
                _value = _defValue;
        }

        /// <summary>
        /// Configuration option name
        /// </summary>
        public string Key
        {
            get { return _key; }
        }
        /// <summary>
        /// Whether the configuration option cannot be changed
        /// </summary>
        /// <remarks>
        /// It is not recommended to use changing option values in the runtime.
        /// </remarks>
        public bool ReadOnly
        {
            get { return _readOnly; }
        }
        /// <summary>
        /// Whether the configuration option can be reloaded from the application configuration
        /// </summary>
        public bool ReloadEnabled
        {
            // Reports false for a read-only option even if reload was requested at construction.
            get { return _reloadEnabled && !_readOnly; }
            set
            {
                if (!_readOnly)
                    _reloadEnabled = value;
            }
        }
        /// <summary>
        /// The current value of the configuration option
        /// </summary>
        public T Value
        {
            get { return _value; }
            // Writes to a read-only option are dropped silently rather than rejected with an
            // exception.
            set
            {
                if (!_readOnly)
                {
                    _value = value;
                    _isModified = true;
                }
            }
        }

        /// <summary>
        /// Converts the options object to an applicable object. 
        /// </summary>
        /// <param name="option">The option to be converted to a new type</param>
        public static implicit operator T(PSDKOption<T> option)
        {
            return option._value;
        }
        #endregion

        #region Private members
        /// <summary>
        /// Any exception from reading appSettings, such as a malformed settings file, is treated as
        /// "key not present".
        /// </summary>
        private string TryLoadConfigurationValue(string key)
        {
            try
            {
                return ConfigurationManager.AppSettings[key];
            }
            catch (Exception)
            {
                return null;
            }
        }
        
        /// <summary>
        /// On a failed conversion the fallback is the argument passed in: the built-in default at
        /// construction, and the current value on reload.
        /// </summary>
        private T GetValue(T defValue)
        {
            try
            {
                if (_configValue != null)
                {
                    if (_convertPropertyValueFunction != null)
                        return _convertPropertyValueFunction(_configValue);
                    return (T)Convert.ChangeType(_configValue, typeof(T));
                }
            }
            catch (Exception)
            {
                return defValue;
            }
            return defValue;
        }

        /// <summary>
        /// success is false only when conversion throws; a null source returns defValue with
        /// success still true.
        /// </summary>
        private T GetValue(string sourceValue, T defValue, out bool success)
        {
            try
            {
                success = true;
                if (sourceValue != null)
                {
                    if (_convertPropertyValueFunction != null)
                        return _convertPropertyValueFunction(sourceValue);
                    else
                        return (T)Convert.ChangeType(sourceValue, typeof(T));
                }
            }
            catch (Exception)
            {
                success = false;
                return defValue;
            }
            return defValue;
        }

        void IReloadableConfigOption.Reload()
        {
            // Read-only options, and options with reload turned off, keep the value they had at
            // construction.
            if (_readOnly || !_reloadEnabled) return;

            string cfgValue = TryLoadConfigurationValue(_key);
            // An unchanged raw string skips conversion, so a value set at runtime through Value
            // survives edits to unrelated keys in the file.
            if (string.Equals(cfgValue, _configValue)) return;

            _configValue = cfgValue;
            // Passing the current value as the fallback means an unparsable new entry, or one
            // removed from the file, keeps the last good value rather than reverting to the
            // default.
            _value = GetValue(_value);
        }

        /// <summary>
        /// Applies a value supplied at runtime. _configValue is not updated, so a later file reload
        /// compares against the file's own value.
        /// </summary>
        void IReloadableConfigOption.SetCustomValue(string newCfgValue)
        {
            if (_readOnly || !_reloadEnabled) return;

            // Passing null when the file also has no entry restores the default; a value equal to
            // the file's is otherwise ignored.
            if (string.Equals(newCfgValue, _configValue))
            {
                if (_configValue == null)
                    _value = _defValue;
                return;
            }

            bool success;
            T newVal = GetValue(newCfgValue, _defValue, out success);
            // A value that fails to convert leaves the current value unchanged; a null that
            // differs from the file entry yields the default.
            if (success)
                _value = newVal;
        }

        private string ConvertValueToString()
        {
            // Without a formatter a null value, as for a string option left at its null default,
            // is shown as an empty string.
            if (_toString == null)
                return _value == null ? string.Empty : _value.ToString();
            try
            {
                return _toString(_value);
            }
            catch (Exception)
            {
                return "<Error converting value to string>";
            }
        }
        #endregion
        /// <summary>
        /// Returns information about configuration option: its name, value, type and etc.
        /// </summary>
        /// <returns>A string that represents current option.</returns>
        public override string ToString()
        {
            return string.Format("[PSDKOption<{0}>] {1}  = {2}", typeof(T).Name, _key, ConvertValueToString());
        }
    }

    /// <summary>
    /// The PsdkCustomization class provides access to the custom application settings.
    /// </summary>
    public static class PsdkCustomization
    {
        static readonly object SyncObject = new object();
        /// <summary>
        /// The list is built during type initialisation, so the watcher starts the first time any
        /// PsdkCustomization member is touched. A null list means no watcher, and options are then
        /// never registered for reload.
        /// </summary>
        static readonly List<object> OptionsList = CreateOptionsList();
        
        private static FileSystemWatcher _watcher;
        /// <summary>
        /// Runs on a FileSystemWatcher thread. Exceptions are swallowed, because an unhandled one
        /// on that thread would end the process.
        /// </summary>
        private static void OnChanged(object source, FileSystemEventArgs args)
        {
            try
            {
                if (OptionsList == null) return;
                // Clears the cached appSettings so the options reread the file rather than the
                // values loaded earlier.
                ConfigurationManager.RefreshSection("appSettings");

                // The same lock guards additions to OptionsList while reload runs over it.
                lock (SyncObject)
                {
                    foreach (var option in OptionsList)
                    {
                        var reloadableConfigOption = option as IReloadableConfigOption;
                        if (reloadableConfigOption != null)
                            reloadableConfigOption.Reload();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        static readonly Hashtable CustomOptions = new Hashtable();

        /// <summary>
        /// The initialiser hooks ProcessExit and DomainUnload once and then returns false; after
        /// either event the flag reads true.
        /// </summary>
        private static bool _isProcessExiting = InitProcessExit();

        private static bool InitProcessExit()
        {
            AppDomain.CurrentDomain.ProcessExit += delegate
            {
                _isProcessExiting = true;
            };

            AppDomain.CurrentDomain.DomainUnload += delegate
            {
                _isProcessExiting = true;
            };

            return false;  // Not exiting yet
        }

        private static List<object> CreateOptionsList()
        {
            try
            {
                // OpenExeConfiguration fails in some hosts; every failure turns reloading and
                // registration off.
                String configFilePath = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).FilePath;
                _watcher = new FileSystemWatcher(Path.GetDirectoryName(configFilePath) ?? ".",
                                                Path.GetFileName(configFilePath));
                _watcher.Changed += OnChanged;
                _watcher.EnableRaisingEvents = true;
            }
            catch(Exception)
            {
                return null;
            }

            return new List<object>();
        }

        #region GetConfigurationOption()
        private static PSDKOption<T> GetConfigurationOption<T>(string key, T defValue, bool readOnly)
        {
            // Without an explicit flag, a writable option can be reloaded and a read-only option
            // cannot.
            return GetConfigurationOption(key, defValue, readOnly, !readOnly);
        }
        
        private static PSDKOption<T> GetConfigurationOption<T>(string key, T defValue, bool readOnly, bool reloadEnabled)
        {
            return GetConfigurationOption(key, defValue, readOnly, reloadEnabled, null, null);
        }

        private static PSDKOption<T> GetConfigurationOption<T>(string key, T defValue, bool readOnly, bool reloadEnabled, ConvertPropertyValueFunction<T> function, ConvertToStringFunction<T> toString)
        {
            var option = new PSDKOption<T>(key, defValue, readOnly, reloadEnabled, function, toString);
            // With no list the option still works, but it is never reloaded, reset or reached by
            // SetCustomOption.
            if (OptionsList != null)
            {
                lock (SyncObject)
                {
                    OptionsList.Add(option);
                }
            }
            return option;
        }
        #endregion

        /// <summary>
        /// Returns true if process is being exits.
        /// </summary>
        /// <returns>True if process is being exits.</returns>
        public static bool ProcessExitFlag { get { return _isProcessExiting; } }

        /// <summary>
        /// Sets a custom configuration option value.
        /// The value assigned with this method applies to all options not assigned in the client application configuration, used with lowest priority.
        /// </summary>
        /// <param name="key">Option key</param>
        /// <param name="value">Option value</param>
        public static void SetCustomOption(string key, string value)
        {
            // Enumerates OptionsList without SyncObject. A matching registered option receives the
            // value and stops; otherwise the value goes into CustomOptions, and a null value
            // removes the key.
            if (string.IsNullOrEmpty(key))
                return;

            if (OptionsList != null)
            {
                foreach (var item in OptionsList)
                {
                    var reloadableConfigOption = item as IReloadableConfigOption;
                    // Key matching for registered options ignores case, while the CustomOptions
                    // Hashtable is case-sensitive.
                    if (reloadableConfigOption != null && reloadableConfigOption.Key.Equals(key, StringComparison.InvariantCultureIgnoreCase))
                    {
                        reloadableConfigOption.SetCustomValue(value);
                        return;
                    }
                }
            }

            if (value == null)
                CustomOptions.Remove(key);
            else
                CustomOptions[key] = value;
        }

        /// <summary>
        /// Returns a custom configuration option value.
        /// </summary>
        /// <param name="key">Option key</param>
        /// <returns>Option value</returns>
        public static string CustomOption(string key)
        {
            return CustomOption(key, (string)null);
        }

        /// <summary>
        /// Returns a custom configuration option value.
        /// </summary>
        /// <param name="key">Option key</param>
        /// <param name="defaultValue">Default value</param>
        /// <returns>Option value</returns>
        public static string CustomOption(string key, string defaultValue)
        {
            try
            {
                // The settings file wins over values set through SetCustomOption.
                string value = ConfigurationManager.AppSettings[key];
                if (value == null && key != null)
                    value = CustomOptions[key] as string;
                return value ?? defaultValue;
            }
            catch (ConfigurationErrorsException)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Returns a custom configuration option value converted to boolean type.
        /// </summary>
        /// <param name="key">Option key</param>
        /// <param name="defaultValue">Default value</param>
        /// <returns>Option value</returns>
        public static bool CustomOption(string key, bool defaultValue)
        {
            try
            {
                string value = CustomOption(key);
                if (string.IsNullOrEmpty(value))
                    return defaultValue;

                bool result;
                // Text that is not "true" or "false" in any case yields the default rather than an
                // error.
                if (bool.TryParse(value, out result))
                    return result;
            }
            catch (Exception)
            {
                return defaultValue;
            }

            return defaultValue;
        } 

        /// <summary>
        /// Returns a custom configuration option value converted to integer type.
        /// </summary>
        /// <param name="key">Option key</param>
        /// <param name="defaultValue">Default value</param>
        /// <returns>Option value</returns>
        public static int CustomOption(string key, int defaultValue)
        {
            try
            {
                string value = CustomOption(key);
                if (string.IsNullOrEmpty(value))
                    return defaultValue;

                int result;
                if (int.TryParse(value, out result))
                    return result;
            }
            catch (Exception)
            {
                return defaultValue;
            }

            return defaultValue;
        } 

        /// <summary>
        /// Restores all the configuration options to the default values.
        /// </summary>
        public static void RestoreDefaultValues()
        {
            // Does nothing when OptionsList is null because the watcher could not be created.
            if (OptionsList == null) return;
            foreach (var option in OptionsList)
            {
                var restoreableConfigOption = option as IRestoreDefaultValueSupport;
                if (restoreableConfigOption != null)
                    restoreableConfigOption.RestoreToDefault();                
            }
        }

        /// <summary>
        /// Helper class 
        /// </summary>
        public static class Utils
        {
            static readonly Hashtable SslReplacements = new Hashtable
            {
                {"sslv2",    "Ssl2"},        
                {"sslv3",    "Ssl3"},        
                {"sslv23",   "Ssl2, Ssl3"},        
                {"tlsv1",    "Tls"},                
                {"tlsv1.0",  "Tls"},                
                {"tlsv11",   "Tls11"},         
                {"tlsv1.1",  "Tls11"},      
                {"tlsv12",   "Tls12"},
                {"tlsv1.2",  "Tls12"},
            };

            static readonly Hashtable SslReplacementsCaseSensitive = new Hashtable
            {
                {"SSLv2",    "Ssl2"},        
                {"SSLv3",    "Ssl3"},        
                {"SSLv23",   "Ssl2, Ssl3"},        
                {"TLSv1",    "Tls"},                
                {"TLSv1.0",  "Tls"},                
                {"TLSv11",   "Tls11"},         
                {"TLSv1.1",  "Tls11"},      
                {"TLSv12",   "Tls12"},
                {"TLSv1.2",  "Tls12"},
            };

            private static readonly Hashtable SslReverseReplacements = new Hashtable
            {
                {"ssl2",   "SSLv2"},        
                {"ssl3",   "SSLv3"},        
                {"default", "SSLv3, TLSv1"},  
                {"tls",    "TLSv1"},                
                {"tls11",  "TLSv11"},         
                {"tls12",  "TLSv12"},
            };

            private static readonly HashSet<SslProtocols> InvalidProtocolVersion = new HashSet<SslProtocols>()
            {
                SslProtocols.Ssl2
            };

            public static SslProtocols GetSslProtocols(string value, bool throwError, bool enableOnlyOneVersion)
            {
                var result = SslProtocols.None; 

                // value must not be null. In single-version mode a list is rejected before any
                // parsing is done.
                if (enableOnlyOneVersion && value.Contains(","))
                {
                    throw new ArgumentException(string.Format("TLS version is not valid: {0}", value));
                }

                foreach (var chunk in value.Split(','))
                {
                    var tlsVersion = chunk.Trim();
                    // In case-sensitive mode only the exact spellings in the second table are
                    // mapped. For example "TLSv1.2" becomes "Tls12", while "tlsv1.2" passes
                    // through unmapped.
                    tlsVersion = (PsdkCustomization.TLSVersionCaseSensitive)
                                     ? SslReplacementsCaseSensitive[tlsVersion] as string ?? tlsVersion
                                     : SslReplacements[tlsVersion.ToLower()] as string ?? tlsVersion;
                    try
                    {
                        // Enum.Parse also accepts the enum names and numbers directly, and an
                        // unmapped chunk such as "sslv23" expands to two flags.
                        var flag = (SslProtocols)Enum.Parse(typeof(SslProtocols), tlsVersion, true);        
                        result |= flag;
                    }
                    catch (Exception)
                    {   
                        // With throwError false, chunks that fail to parse are skipped, and an
                        // all-bad string yields None.
                        if (throwError)
                            throw;
                    }
                }

                // Only the exact value Ssl2 is rejected; single-version mode never sees a
                // combination, because lists are refused earlier.
                if (enableOnlyOneVersion && InvalidProtocolVersion.Contains(result))
                {
                    throw new ArgumentException(string.Format("TLS version is not valid: {0}", value));
                }
                
                return result;
            }


            public static string GetSslProtocolsStr(SslProtocols value, bool selrebexFormat)
            {
                var sb = new StringBuilder();

                foreach (SslProtocols protocol in Enum.GetValues(typeof(SslProtocols)))
                {
                    // Default is skipped because it is a combined value of Ssl3 and Tls; without
                    // this it would be listed too.
                    if (protocol == SslProtocols.Default) continue;

                    if ((protocol & value) != 0)
                    {
                        var tlsVersion = protocol.ToString("F");
                        if (selrebexFormat)
                        {
                            tlsVersion = SslReverseReplacements[tlsVersion.ToLower()] as string ?? tlsVersion;    
                        }
                        
                        if (sb.Length > 0) sb.Append(", ");
                        sb.Append(tlsVersion);
                    }
                }

                if (sb.Length == 0)
                    sb.Append("None");
                
                // Joins the pair produced by Ssl2 and Ssl3 back into one token, for example
                // "SSLv2, SSLv3, TLSv1" becomes "SSLv23, TLSv1".
                return sb.ToString().Replace("SSLv2, SSLv3", "SSLv23");
            }

            private static string GetSslProtocolsStrI(SslProtocols value, bool selrebexFormat)
            {
                var sb = new StringBuilder();
                if (!selrebexFormat)
                {
                    return value.ToString("F");
                }
                
                // The "F" format splits a combined value into flag names, so each name can be
                // mapped back to the settings-file spelling.
                var tlsVersions = value.ToString("F");
                foreach (var protocol in tlsVersions.Split(','))
                {
                    var version = protocol.Trim();
                    version = SslReverseReplacements[version.ToLower()] as string ?? version;
                    if (sb.Length > 0) sb.Append(", ");
                    sb.Append(version);
                }

                return sb.ToString().Replace("SSLv2, SSLv3", "SSLv23");
            }
        }

        /// <summary>
        /// Contains options to modify standard protocol behavior.
        /// </summary>
        public static class KVList
        {
            /// <summary>
            /// Forces PSDK to use *new* way of ToString() KVList's implementation.
            /// The default value is false.
            /// </summary>
            public static readonly PSDKOption<bool> UsingUpdatedPrinter =
               PsdkCustomization.GetConfigurationOption("KVList.UsingUpdatedPrinter", false, false, true);
        }

        /// <summary>
        /// Document printer options
        /// </summary>
        public static class DocumentPrinter
        {
            /// <summary>
            ///          Forces PSDK to share KVList printer filters between Attributes and ChainedAttributes
            ///       <remarks>
            ///          This option does not affect the standard DocumentPrinter.
            ///          <para>
            ///              Use the option only in developer's debug builds
            ///          </para>
            ///       </remarks>
            ///    </summary>
            public static readonly PSDKOption<bool> ShareKvPrinterFilters =
               PsdkCustomization.GetConfigurationOption("DocumentPrinter.ShareKvPrinterFilters", false, false, true);
        }

        /// <summary>
        /// UCS protocol options
        /// </summary>
        public static class UcsProtocol
        {
            /// <summary>
            /// Allows total protection of obfuscated data by hiding it from Card attributes in EspDelete and EspServiceAvailable messages.
            /// The option has no effect for the messages that PSDK doesn't generate (including deserialized messages).
            /// </summary>
            public static readonly PSDKOption<bool> AllowHideAttributesInEspMessages =
                PsdkCustomization.GetConfigurationOption("UCSProtocol.AllowHideAttributesInEspMessages", false, false, true);

            /// <summary>
            /// Method PSDK uses to prepare the IdAttributes attribute for EspDelete message.
            /// </summary>
            public static class DeleteAttributesList
            {
                /// <summary>
                /// Allows an ability to send Delete request for the attribute pair with the same key to delete all the attributes with this key.
                /// </summary>
                public static readonly PSDKOption<bool> AllowDuplicateKeys =
                    PsdkCustomization.GetConfigurationOption("UCSProtocol.DeleteAttributesList.AllowDuplicateKeys", true, false, true);

                /// <summary>
                /// Allows to send single Delete request for the Attribute lists which is delivered to multiple sites in the VG infrastructure.
                /// All the duplicate keys will be concatenated to the coma separated string for the inner site identifier.
                /// 
                /// This option is only applied for Java VG Provider in multi-site environment. 
                /// The option has no effect when AllowDuplicateKeys option is turned off. 
                /// The option has no effect for the messages that PSDK doesn't generate (including deserialized messages).
                /// </summary>
                public static readonly PSDKOption<bool> JoinDuplicateKeys =
                    PsdkCustomization.GetConfigurationOption("UCSProtocol.DeleteAttributesList.JoinDuplicateKeys", true, false, true);
            }
        }

        /// <summary>
        /// Logger factory options
        /// </summary>
        public static class LogFactory
        {
            /// <summary>
            /// LogFactory assembly location
            /// </summary>
            public static readonly PSDKOption<string> AssemblyLocation =
                PsdkCustomization.GetConfigurationOption<string>("Logger.AssemblyLocation", null, false);

            /// <summary>
            /// LogFactory name
            /// </summary>
            public static readonly PSDKOption<string> FactoryName =
                PsdkCustomization.GetConfigurationOption<string>("Logger.FactoryName", null, false);
        }

        /// <summary>
        /// XML transport options
        /// </summary>
        public static class XmlTransport
        {
            /// <summary>
            /// Force to read and write XML elements without value by following the standard way.
            /// </summary>
            public static readonly PSDKOption<bool> AllowEmptyStringForEmptyNonSelfClosingTags =
                GetConfigurationOption("WebMediaProtocols.XmlTransport.AllowEmptyStringForEmptyNonSelfClosingTags", false, false, true);

            /// <summary>
            /// Changes the XML encoding way to the standard one.
            /// If this option is set to false, the old way is used.
            /// </summary>
            public static readonly PSDKOption<bool> WriteStringAttributeNameInKvLists =
                GetConfigurationOption("WebMediaProtocols.XmlTransport.WriteStringAttributeNameInKvLists", false, false, true);
        }

        /// <summary>
        /// Web media options
        /// </summary>
        public static class WebMedia
        {
            /// <summary>
            /// Specifies whether an attachment, if it is empty, should be reported to the server.
            /// If an empty attachment is included, the server could report an error that
            /// some object does not have content.
            /// </summary>
            public static readonly PSDKOption<bool> AllowEmptyAttachments =
                GetConfigurationOption("WebMediaProtocols.EmailProtocol.AllowEmptyAttachments", false, false, true);
        }

        /// <summary>
        /// IMessage options
        /// </summary>
        public static class IMessage
        {
            /// <summary>
            /// XDocument options
            /// </summary>
            public static class XDocumentProperties
            {
                /// <summary>
                /// ConformsTo
                /// If true, PSDK compares XML declarations.
                /// </summary>
                public static readonly PSDKOption<bool> CompareDeclarations =
                    GetConfigurationOption("IMessage.XDocument.CompareDeclarations", false, false, true);

                /// <summary>
                /// ConformsTo
                /// If True, PSDK converts declaration name to lower case.
                /// </summary>
                public static readonly PSDKOption<bool> DeclarationsCaseSensitive =
                    GetConfigurationOption("IMessage.XDocument.DeclarationsCaseSensitive", false, false, true);
                
                /// <summary>
                /// ConformsTo
                /// If true, PSDK compares namespaces in XDocument compare
                /// </summary>
                public static readonly PSDKOption<bool> CompareNamespaces =
                    GetConfigurationOption("IMessage.XDocument.CompareNamespaces", false, false, true);
            }
        }

        /// <summary>
        /// Socket address resolver options
        /// </summary>
        public static class PsdkSocketAddressResolver
        {
            /// <summary>
            /// Full typename for a custom resolver class.
            /// </summary>
            public static readonly PSDKOption<string> ClassFullName
                = GetConfigurationOption("SocketAddressResolver.ClassFullName", (string)null, false);

            /// <summary>
            /// Semicolon separated list of IP addresses of DNS servers.
            /// </summary>
            /// <remarks>
            /// Used in LoadBalancedEndpoint. To specify addresses of DNS servers, the default DNS resolver uses additional DNS API that is not supported by Windows XP and Windows 2003.
            /// To resolve endpoint addresses, you can use a custom resolver, for example, a resolver that uses the nslookup utility.
            /// </remarks>
            public static readonly PSDKOption<string> DnsAddresses
                = GetConfigurationOption("SocketAddressResolver.DnsAddresses", (string)null, false);

            /// <summary>
            /// Specifies whether the endpoint should use the thread pool thread to execute DNS address lookup task.
            /// </summary>
            /// <remarks>
            /// All Protocols use asynchronious version of DNS address lookup.
            /// </remarks>
            public static readonly PSDKOption<bool> UseThreadPool
                = GetConfigurationOption("SocketAddressResolver.UseThreadPool", false, false, true);
        }

        /// <summary>
        /// Specifies the time that thread of PSDK will wait for an event. 
        /// </summary>
        public static readonly PSDKOption<int> SelectorWaitInterval =
            GetConfigurationOption("SelectorWaitInterval", 1, false);

        /// <summary>
        /// Specifies the maximum capacity of the queue.
        /// </summary>
        public static readonly PSDKOption<int> QueueSupportMaxCapacity =
            GetConfigurationOption("QueueSupportMaxCapacity", 4096, false);

        /// <summary>
        /// Whether the managed receiver is enabled.
        /// </summary>
        public static readonly PSDKOption<bool> EnableManagedReceiver =
            GetConfigurationOption("EnableManagedReceiver", true, false);

        /// <summary>
        /// Peak limit when PSDK warns about buffer overflow in the receiving message queue
        /// </summary>
        public static readonly PSDKOption<int> ReceiveQueuePeakLimit =
            GetConfigurationOption("ReceiveQueuePeakLimit", (64 * 1024), false);

        /// <summary>
        /// Time limit when PSDK warns about idle time of timer
        /// </summary>
        public static readonly PSDKOption<int> ReceiveQueueTimeLimit =
            GetConfigurationOption("ReceiveQueueTimeLimit", (5 * 1000), false);

        /// <summary>
        /// Specifies the default size of buffer that is used to compose the message.
        /// </summary>
        public static readonly PSDKOption<int> DefaultParseBufferSize =
           GetConfigurationOption("DefaultParseBufferSize", 65536, false);

        /// <summary>
        /// Specifies the default size of buffer that is used to read the data from the endpoint socket stream and place it into the protocol message queue
        /// </summary>
        public static readonly PSDKOption<int> DefaultReceiveBufferSize =
            GetConfigurationOption("DefaultReceiveBufferSize", 16384, false);

        /// <summary>
        /// Specifies the default capacity of the channel's output buffer 
        /// </summary>
        public static readonly PSDKOption<int> DefaultSendBufferSize =
            GetConfigurationOption("DefaultSendBufferSize", 16384, false);

        /// <summary>
        /// Whether watermarks of sending buffer should be activated to restrict sending back-pressure
        /// </summary>
        public static readonly PSDKOption<bool> OutputBufferEnableWatermark =
           GetConfigurationOption("OutputBufferEnableWatermark", true, false);

        /// <summary>
        /// Specifies the low watermark of the sending buffer to restrict an application which is sending requests very fast. 
        /// </summary>
        public static readonly PSDKOption<int> OutputBufferLowWatermark =
           GetConfigurationOption("OutputBufferLowWatermark", 6 * 1024 * 1024, false);

        /// <summary>
        /// Specifies the high watermark of the sending buffer to restrict an application which is sending requests very fast.
        /// </summary>
        public static readonly PSDKOption<int> OutputBufferHighWatermark =
           GetConfigurationOption("OutputBufferHighWatermark", 8 * 1024 * 1024, false);

        /// <summary>
        /// Specifies the time that an application will wait before issuing new attempt to send data through the channel after user buffer overrun.
        /// </summary>
        public static readonly PSDKOption<int> OutputBufferWaitInterval =
           GetConfigurationOption("OutputBufferWaitInterval", 1, false);

        /// <summary>
        /// The maximum value to allow buffering data received by the client in an unsecured mode before its adaptation.
        /// </summary>
        public static readonly PSDKOption<int> MaxTlsPacketSize =
            GetConfigurationOption("MaxTlsPacketSize", 8 * 1024, false);

        /// <summary>
        /// Whether profiling is enabled.
        /// </summary>
        public static readonly PSDKOption<bool> ProfilingEnabled =
            GetConfigurationOption("ProfilingEnabled", false, true, false);

        /// <summary>
        /// CN target name case sensitive on the client side
        /// true: service custom host verification and target name case sensitive
        /// false: don't do service custom host verification and target name is not case sensitive
        ///   
        /// </summary>
        public static readonly PSDKOption<bool> TLSTargetNameCaseSensitive  =
            GetConfigurationOption("TLSTargetNameCaseSensitive", true, false, true);

        /// <summary>
        /// CN target name with Wildcards on the client side
        /// true: server certificate validation starts from more excluding position based on Wildcards 
        /// false: CA certificate got which has full matched server name
        ///   
        /// </summary>
        public static readonly PSDKOption<bool> TLSTargetNameWildcardEnabled =
            GetConfigurationOption("TLSTargetNameWildcardEnabled", false, false, true);

        /// <summary>
        /// TLS version is case sensitive
        /// true: PSDK conform TLS version string with the right case
        /// false: PSDK convert everything to lowercase to parse TLS versions (as 8.5.0)
        ///   
        /// </summary>
        public static readonly PSDKOption<bool> TLSVersionCaseSensitive =
            GetConfigurationOption("TLSVersionCaseSensitive", true, false, true);

        /// <summary>
        /// List of target server names. The client will skip the server certificate validation for defined target server names.
        /// </summary>
        [Obsolete("This option has no effect since the 8.5.301 version and will be removed further.")]
        public static readonly PSDKOption<List<string>> TLSSkippedVerificationOfTargetNames =
            GetConfigurationOption<List<string>>("TLSSkippedVerificationOfTargetNames", new List<string>(), false, true
            , value =>
                  {
                      // The parser treats an empty setting as an empty list; ';' and ',' both
                      // split, and empty entries are dropped.
                      List<string> targetnames = new List<string>();
                      if (string.IsNullOrEmpty(value))
                      {
                          return targetnames;
                      }

                      var names = value.Split(new char[] {';', ','});
                      targetnames.AddRange(names.Where(s => !string.IsNullOrEmpty(s)));
                      return targetnames;
                  }
            , value =>
                  {
                      // Output is quoted and comma-joined, for example ["a","b"] becomes
                      // "\"a,b\"".
                      var result = new StringBuilder("\"");
                      foreach (var value1 in value)
                      {
                          if (result.Length > 1) result.Append(",");
                          if (!string.IsNullOrEmpty(value1))
                              result.Append(value1);
                      }
                      return result.Append("\"").ToString();
                  } );

        /// <summary>
        /// Set Client TLS version to TLS handshake as needed
        /// The default value is empty: PSDK set "SSLv3 | TLS" by default
        /// eg.<add key="DefaultClientTLSVersion" value="TLSv1.2, TLSv1.1, TLSv1, SSLv3, SSLv2"/>
        ///   
        /// </summary>
        public static readonly PSDKOption<SslProtocols> TLSClientVersion =
            GetConfigurationOption<SslProtocols>("DefaultClientTLSVersion", SslProtocols.Default, false, true
                                                 , value => PsdkCustomization.Utils.GetSslProtocols(value, true, false)
                                                 , value => value.ToString("F") );

        /// <summary>
        /// Set Server TLS version to TLS handshake as needed
        /// The default value is empty: PSDK set "SSLv3 | TLS" by default
        /// eg.<add key="DefaultServerTLSVersion" value="TLSv1.2, TLSv1.1, TLSv1, SSLv3, SSLv2"/>
        ///   
        /// </summary>

        public static readonly PSDKOption<SslProtocols> TLSServerVersion =
            GetConfigurationOption<SslProtocols>("DefaultServerTLSVersion", SslProtocols.Default, false, true
                                                 , value => PsdkCustomization.Utils.GetSslProtocols(value, true, false)
                                                 , value => value.ToString("F")); 

        /// <summary>
        /// Returns true if headers of protocol will be processed as a unknown messages
        /// </summary>
        public static readonly PSDKOption<bool> ProtocolUnknownMessageEnabled =
            GetConfigurationOption("ProtocolUnknownMessageEnabled", true, true, false);

        /// <summary>
        /// Set a flag to TLS via TLS Stream Builder with the endpoint
		/// true: service custom host verification
        /// false: don't do service custom host verification
        ///   
        /// </summary>
        public static readonly PSDKOption<bool> EndpointCustomHostVerification =
            GetConfigurationOption("EndpointCustomHostVerification", true, false, true);

        /// <summary>
        /// Short and long spellings both map to one flag, for example "in" and "input" both give
        /// Input.
        /// </summary>
        private static readonly Dictionary<string, Configuration.LogNetworkTraffic> LogNetworkTrafficEnabledValues =
           new Dictionary<string, Configuration.LogNetworkTraffic>
                {
                    {"none", Configuration.LogNetworkTraffic.None},
                    {"in", Configuration.LogNetworkTraffic.Input},
                    {"input", Configuration.LogNetworkTraffic.Input},
                    {"out", Configuration.LogNetworkTraffic.Output},
                    {"output", Configuration.LogNetworkTraffic.Output},
                    {"all", Configuration.LogNetworkTraffic.All},
                    {"both", Configuration.LogNetworkTraffic.All}
                };

        /// <summary>
        /// Specifies which network traffic is logged by the connection.
        /// </summary>
        public static readonly PSDKOption<LogNetworkTraffic> LogNetworkTraffic =
               GetConfigurationOption<LogNetworkTraffic>("Connection.LogNetworkTraffic",
               Configuration.LogNetworkTraffic.None, false, true, PsdkCustomization.GetLogNetworkTraffic, PsdkCustomization.GetLogNetworkTrafficAsString);

        private static LogNetworkTraffic GetLogNetworkTraffic(string value)
        {
            bool isOk = true;

            try
            {
                // The enum names are tried first; the alias table handles other spellings and
                // comma-joined mixtures such as "in, out".
                return (LogNetworkTraffic)Enum.Parse(typeof(LogNetworkTraffic), value, true);
            }
            catch(Exception)
            {
                // isOk becomes true again if any single chunk matches, so "in, bogus" gives Input
                // without an error.
                isOk = false;
            }

            LogNetworkTraffic result = Configuration.LogNetworkTraffic.None;
            var traffic = value.Split(',');
            foreach (var chunk in traffic)
            {
                foreach (var defValue in LogNetworkTrafficEnabledValues)
                {
                    if (defValue.Key.Trim().Equals(chunk.Trim(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        result |= defValue.Value;
                        isOk = true;
                    }
                }
            }

            if (!isOk)
            {
                // This exception is caught by GetValue, so the option keeps its previous value or
                // its default.
                throw new ConfigurationErrorsException(string.Format("Option 'LogNetworkTraffic' can not be assigned with value '{0}'", value));
            }

            return result;
        }

        private static string GetLogNetworkTrafficAsString(LogNetworkTraffic value)
        {
            return value.ToString();
        }
    }

    /// <summary>
    /// Custom assembly loader
    /// </summary>
    public static class AssemblyLoader
    {
        private static readonly String AssemblyPath = SearchPsdkDlls();

        /// <summary>
        /// Searches for PSDK assemblies
        /// </summary>
        /// <returns></returns>
        private static string SearchPsdkDlls()
        {
            String path = Path.GetDirectoryName(typeof (AssemblyLoader).Assembly.Location);
            return path;
        }

        /// <summary>
        /// Loads an assembly by specific name.
        /// </summary>
        /// <param name="name">Assembly filename</param>
        /// <returns>Assembly instance or null if error occured</returns>
        public static Assembly LoadAssembly(string name)
        {
            try
            {
                var lookupPath = new List<string>();

                // DllSearchPath holds comma-separated directories, which are searched after the
                // directory of the given name.
                var customPaths = PsdkCustomization.CustomOption("DllSearchPath", "");

                // A bare file name has no directory of its own, so nothing is added for it here.
                var dir = string.IsNullOrEmpty(Path.GetDirectoryName(name)) ? null : Path.GetDirectoryName(Path.GetFullPath(name));
                if (!string.IsNullOrEmpty(dir))
                {
                    lookupPath.Add(dir);
                }

                if (!string.IsNullOrEmpty(customPaths))
                {
                    lookupPath.AddRange(customPaths.Split(',').ToList());
                }

                var currentDir = Directory.GetCurrentDirectory();
                if (!AssemblyPath.Equals(currentDir, StringComparison.InvariantCultureIgnoreCase))
                {
                    lookupPath.Add(currentDir);
                }

                lookupPath.Add(AssemblyPath);

                if (!AssemblyPath.Equals(Environment.SystemDirectory, StringComparison.InvariantCultureIgnoreCase))
                {
                    lookupPath.Add(Environment.SystemDirectory);
                }

                // Distinct ignores case only as far as string equality does; directories in a
                // different case may be scanned twice.
                foreach (var path in lookupPath.Distinct())
                {
                    if (!string.IsNullOrEmpty(path))
                    {
                        var files = Directory.GetFiles(path);
                        foreach (var file in files)
                        {
                            var filename = Path.GetFileName(file);
                            if (!string.IsNullOrEmpty(filename) && (filename.Equals(name, StringComparison.InvariantCultureIgnoreCase) || file.Equals(name, StringComparison.InvariantCultureIgnoreCase)))
                            {
                                // An assembly already loaded from the same path is returned rather
                                // than loaded a second time.
                                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                                {
                                    if (asm.Location.Equals(file, StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        return asm;
                                    }
                                }

                                var assemblyName = AssemblyName.GetAssemblyName(file);
                                if (assemblyName != null)
                                {
                                    return AppDomain.CurrentDomain.Load(assemblyName);
                                }

                                // GetAssemblyName either returns a name or throws, so this line
                                // does not run in practice; a throw ends the search and returns
                                // null.
                                return Assembly.LoadFrom(file);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
            return null;
        }
    }
}
