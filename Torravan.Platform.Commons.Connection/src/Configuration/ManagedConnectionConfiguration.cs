using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Security.Authentication;

using Torravan.Platform.Commons.Logging;

namespace Torravan.Platform.Commons.Connection.Configuration
{
    /// <summary>
    /// Instances the class is designed to be gateway to set/get options 
    /// for <see cref="IConnectionConfiguration"/> object.
    /// </summary>
    public class ManagedConnectionConfiguration : AbstractConnectionConfiguration, IManagedConnectionConfiguration, Logging.ILogEnabled
    {
        private IConnectionConfiguration _configuration;
        private readonly Hashtable _handlersHashtable;
        private ChangePropertyHandler _defaultHandler;
        private readonly HashSet<string> _keys = new HashSet<string>();
        private readonly object _lockObject = new object();

        /// <summary>
        /// Creates Client connection configuration.
        /// </summary>
        public ManagedConnectionConfiguration()
        {
            SetConfiguration(null);
            _handlersHashtable = new Hashtable();
        }

        /// <summary>
        /// Creates Client connection configuration.
        /// </summary>
        /// <param name="configuration">The <see cref="IConnectionConfiguration"/> object to wrap.</param>
        public ManagedConnectionConfiguration(IConnectionConfiguration configuration)
        {
            SetConfiguration(configuration);
            _handlersHashtable = new Hashtable();
        }

        /// <summary>
        /// Intermediate handler to handle all options changed assignment,
        /// if defined it be called before parameter's Handler for all changed options.
        /// </summary>
        public ChangePropertyHandler OnChange
        {
            get
            {
                // Checked first without the lock so repeated reads after creation do not contend;
                // the second check inside the lock keeps two threads from creating two handlers.
                if (_defaultHandler != null) return _defaultHandler;
                lock (_lockObject)
                {
                    if (_defaultHandler == null)
                    {
                        _defaultHandler = new ChangePropertyHandler();
                        if (Logger != null) _defaultHandler.EnableLogging(Logger);
                    }

                    return _defaultHandler;
                }
            }
        }

        /// <summary>
        /// Write into log current state information about a handler.
        /// </summary>
        /// <param name="logger">The logger object.</param>
        /// <param name="key">The option name.</param>
        public void LogHandler(ILogger logger, string key)
        {
            if (logger == null) return;
            if (!logger.IsDebugEnabled) return;

            // The indexer creates and registers an empty handler when none exists, so logging a
            // key leaves a handler behind for it.
            ChangePropertyHandler propertyHandler = this[key];

            if (propertyHandler != null) propertyHandler.LogCurrentState(logger, key, new StringBuilder());
        }

        /// <summary>
        /// Write into log current state information about all handlers in this object.
        /// </summary>
        /// <param name="logger">The logger object.</param>
        public void LogAllHandlers(ILogger logger)
        {
            if (logger == null) return;
            if (!logger.IsDebugEnabled) return;

            var stateStr = ToString(true);
            if (!string.IsNullOrEmpty(stateStr)) logger.Debug(stateStr);
        }

        /// <summary>
        /// Convert the <see cref="ManagedConnectionConfiguration"/> to readable string object.
        /// 
        /// </summary>
        /// <param name="outHandlers">Out informaion about all handlers in this <see cref="ManagedConnectionConfiguration"/></param>
        /// <returns>What the <see cref="ManagedConnectionConfiguration"/> contain at the moment.</returns>
        public string ToString(bool outHandlers)
        {
            if (outHandlers == false) return ToString();

            var sb = new StringBuilder(ToString());
            lock (_lockObject)
            {
                if (_handlersHashtable.Count > 0)
                {
                    sb.AppendLine("Logging ManagedConnectionConfiguration state");
                    if (_configuration != null) sb.AppendLine(_configuration.ToString());
                }

                if (_defaultHandler != null)
                    sb = _defaultHandler.LogCurrentState(null, "Default handler for all keys", sb);

                foreach (DictionaryEntry entry in _handlersHashtable)
                {
                    // The key is already present, so the indexer returns the stored handler
                    // without adding one while the table is being enumerated.
                    ChangePropertyHandler propertyHandler = this[(string)entry.Key];

                    if (propertyHandler != null)
                        sb = propertyHandler.LogCurrentState(null, (string)entry.Key, sb);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Clones this <see cref="ManagedConnectionConfiguration"/> object.
        /// </summary>
        /// <returns>The cloned new object.</returns>
        public override object Clone()
        {
            // The clone gets a copy of the wrapped configuration but no handlers, default handler
            // or set-key record.
            return new ManagedConnectionConfiguration(_configuration);
        }

        /// <summary>
        /// Retrieves value of the named option from the configuration.
        /// </summary>
        /// <param name="name">The name of option to retrieve.</param>
        /// <param name="defaultValue">The default value setting if custom option name dose not exist.</param>
        /// <returns>The value of the named option in the configuration, or <c>null</c> if no such option introduced.</returns>
        public override string GetOption(string name, string defaultValue)
        {
            return _configuration.GetOption(name, defaultValue);
        }

        /// <summary>
        /// Sets a option name in this <see cref="ManagedConnectionConfiguration"/>.
        /// </summary>
        /// <param name="name">The name of option to set.</param>
        /// <param name="strValue">The option value.</param>
        public override void SetOption(string name, string strValue)
        {
            lock (_lockObject)
            {
                var customPropertyConfiguration = _configuration as CustomPropertyConfiguration;
                // A custom configuration's raw value is read so the old value compares as stored,
                // without running the decryption callback.
                var oldValue = customPropertyConfiguration == null ? _configuration.GetOption(name) : customPropertyConfiguration.ReadOption(name);
                var args = IsAcceptedChanges(name, oldValue, strValue);
                // Null arguments mean the value did not change, so nothing is written and no
                // after-change handlers run.
                if (args == null) return;
                if (!args.Accepted) return;
                _configuration.SetOption(name, strValue);
                // Tracks which keys hold a value so MergeConfiguration copies only those; clearing
                // a key removes it.
                if (strValue != null) _keys.Add(name);
                else _keys.Remove(name);
                OnChanged(args);
            }
        }

        private ChangeConfigurationPropertyArguments IsAcceptedChanges(string key, object oldValue, object newValue)
        {
            var args = ChangeConfigurationPropertyArguments.CreateIfChanged(key, oldValue, newValue);
            if (args == null) return null;

            var propHandler = _handlersHashtable[key] as ChangePropertyHandler;
            if (propHandler != null) propHandler.InvokeBeforeChanged(_configuration, args);
            // A rejection by the per-key handler stops here, so the default handler never sees
            // changes already vetoed.
            if (!args.Accepted) return args;

            if (_defaultHandler != null) _defaultHandler.InvokeBeforeChanged(_configuration, args);

            return args;
        }

        private void OnChanged(ChangeConfigurationPropertyArguments args)
        {
            if (args == null) return;

            var propHandler = _handlersHashtable[args.Key] as ChangePropertyHandler;
            if (propHandler != null) propHandler.InvokeAfterChanged(_configuration, args);

            if (_defaultHandler != null) _defaultHandler.InvokeAfterChanged(_configuration, args);
        }

        /// <summary>
        /// Gets the <see cref="ChangePropertyHandler"/> by key.
        /// </summary>
        /// <param name="key">The option key to get user defined handler.</param>
        /// <returns>The <see cref="ChangePropertyHandler"/> object.</returns>
        public ChangePropertyHandler this[string key]
        {
            get
            {
                lock (_lockObject)
                {
                    // Reading an unknown key registers a new handler so later subscriptions on it
                    // take effect on future changes.
                    if (_handlersHashtable[key] == null)
                    {
                        var temp = new ChangePropertyHandler();
                        temp.EnableLogging(Logger);
                        _handlersHashtable[key] = temp;
                        return temp;
                    }

                    return _handlersHashtable[key] as ChangePropertyHandler;
                }
            }
        }

        /// <summary>
        /// Gets connection configuration.
        /// </summary>
        /// <returns>The <see cref="IConnectionConfiguration"/> object if defined, 
        /// otherwise - null.</returns>
        public IConnectionConfiguration Configuration
        {
            get { return _configuration; }
        }

        /// <summary>
        /// Sets new connection import configuration.
        /// </summary>
        /// <param name="configuration">The <see cref="IConnectionConfiguration"/> object to replace with,
        /// or <c>null</c> to reset.</param>
        public void SetConfiguration(IConnectionConfiguration configuration)
        {
            // The given configuration is cloned, so later edits to the caller's object do not
            // reach this one.
            _configuration = NotifyChangeConfiguration(configuration != null? (IConnectionConfiguration) configuration.Clone() : null);
        }

        private IConnectionConfiguration NotifyChangeConfiguration(IConnectionConfiguration newConfig)
        {
            // Null is replaced by an empty custom configuration, so _configuration is never null
            // after this returns.
            if (newConfig == null) newConfig = new CustomPropertyConfiguration();

            // at the begin, called from base constructor
            // avoid the _handlersHashtable == null;
            if (_handlersHashtable == null) return newConfig;

            lock (_lockObject)
            {
                foreach (DictionaryEntry entry in _handlersHashtable)
                {
                    var key = entry.Key as string;
                    if (string.IsNullOrEmpty(key)) continue;
                    
                    var eventArgs = IsAcceptedChanges(key, (_configuration == null) ? null : _configuration.GetOption(key),
                                                      newConfig.GetOption(key));
                    if (eventArgs != null)
                    {
                        // A vetoed key is written back into the new configuration with the old
                        // value, so the swap keeps that single setting unchanged.
                        if (eventArgs.Accepted == false)
                            newConfig.SetOption(key, (_configuration == null) ? null : _configuration.GetOption(key));
                        else
                            OnChanged(eventArgs);
                    }
                }
            }
            return newConfig;
        }

        public void MergeConfiguration(ManagedConnectionConfiguration newConfig, bool useNew)
        {
            // Only keys set through the other object's SetOption are merged, not options already
            // present in its wrapped configuration.
            foreach (var key in newConfig._keys)
            {
                var newValue = newConfig.GetOption(key);
                if (newValue != null)
                {
                    // With useNew false, only keys that have no value here are filled in; existing
                    // values are kept.
                    if (_configuration.GetOption(key) == null || useNew)
                    {
                        // Goes through SetOption so handlers can still veto each merged value.
                        SetOption(key, newValue);
                    }
                }
            }
        }

        public override string ToString()
        {
            if (_configuration != null) return _configuration.ToString();
            return base.ToString();
        }

        protected override void OnEnableLogging(ILogger logger)
        {
            base.OnEnableLogging(logger);

            lock (_lockObject)
            {
                foreach (DictionaryEntry entry in _handlersHashtable)
                    if (entry.Value is ChangePropertyHandler) (entry.Value as ChangePropertyHandler).EnableLogging(Logger);
            }
        }
    }
}
