/*
 * Keeps settings in an in-memory KeyValueCollection that starts empty and is never persisted. A
 * single lock object guards every read, write and removal. Each successful set or remove raises
 * OnDictionaryChanged with an Added, Updated or Removed kind, and it does so while still holding
 * the lock. Name falls back to OwnName until SetName supplies one.
 */
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Core.Configurations
{
    class ConfigVolatile : ConfigDictionary
    {
        /// <summary>
        /// This is a child logger named "ConfigVolatile", created from the logger that was passed
        /// in.
        /// </summary>
        private readonly ILogger log;
        public ConfigVolatile(ILogger log)
        {
            this.log = log.CreateChildLogger("ConfigVolatile");
            this.log.Debug("ConfigVolatile()");
        }

        public static string OwnName { get { return "ConfigVolatile"; } }
        public override string Name
        {
            get {
                // With no name set, or after SetName(null), the store reports OwnName.
                if (name == null)
                    return OwnName;
                return name;                
            }
        }

        public override void SetName(string name)
        {
            this.name = name;
        }

        public override bool GetValueImpl(string key, out object value)
        {
            // Holding the lock keeps the ContainsKey check and the Get together, so a concurrent
            // removal cannot slip in between them.
            lock (lockCollection)
            {
                if (keyValueCollection != null
                    && keyValueCollection.ContainsKey(key))
                {
                    value = keyValueCollection.Get(key);
                    return true;
                }
                value = null;
                return false;
            }
        }

        public override bool SetValueImpl(string key, object value)
        {
            lock (lockCollection)
            {
                if (keyValueCollection != null)
                {
                    DynamicCollectionEventArgs args;

                    // The event kind depends on whether the key already exists. Setting "a" twice
                    // gives Added and then Updated.
                    if (keyValueCollection.ContainsKey(key))
                    {
                        args = new DynamicCollectionEventArgs(key, value, DynamicCollectionEventArgs.Kind.Updated);

                        // IsDebugEnabled is checked first, so the message string is built only
                        // when it would be logged.
                        if (log.IsDebugEnabled)
                            log.Debug("Updated (" + key + "," + value + ")\t" + Name);

                        keyValueCollection[key] = value;
                    }
                    else
                    {
                        args = new DynamicCollectionEventArgs(key, value, DynamicCollectionEventArgs.Kind.Added);

                        if (log.IsDebugEnabled)
                            log.Debug("Added (" + key + "," + value + ")\t" + Name);

                        keyValueCollection.Add(key, value);
                    }

                    // Handlers run while the lock is held. A handler on the same thread can call
                    // back into this store, because Monitor locks are reentrant.
                    OnDictionaryChanged(args);

                    return true;
                }

                return false;
            }
        }

        public override bool RemoveImpl(string key)
        {
            lock (lockCollection)
            {
                if (keyValueCollection != null
                    && keyValueCollection.ContainsKey(key))
                {
                    keyValueCollection.Remove(key);

                    if (log.IsDebugEnabled)
                        log.Debug("Remove key:" + key + "\t" + Name);

                    // A Removed event carries null as its value.
                    OnDictionaryChanged(new DynamicCollectionEventArgs(key, null, DynamicCollectionEventArgs.Kind.Removed));

                    return true;
                }

                // A missing key returns false and raises no event.
                return false;
            }
        }

        public override void Register()
        {

        }

        public override void Unregister()
        {
            
        }

        public override string[] AllKeys {
            get
            {
                // This null check runs outside the lock; only the key read below is locked.
                if (keyValueCollection == null)
                    return new string[0];

                lock (lockCollection)
                {
                    return keyValueCollection.AllKeys;
                }
            }
        }

        string name = null;
        KeyValueCollection keyValueCollection = new KeyValueCollection();
        object lockCollection = new object();
    }
}
