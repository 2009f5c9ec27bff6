/*
 * Base for keyed configuration collections. Subclasses supply the name, the key list, storage
 * through the Impl methods, and registration, while this class provides the string indexer and the
 * change events. Save, SetName and RefreshValue do nothing, and storing data is disallowed unless
 * a subclass overrides them.
 */
using System;
using System.Collections.Generic;

namespace Torravan.Desktop.Infrastructure.Configuration {
    /// <summary>
    /// Dynamic collection of configuration objects.
    /// </summary>
    public abstract class ConfigDictionary : IConfigDictionary, IConfigWithKeys, IConfigStoreData {

        public abstract string Name { get; }
        public virtual void SetName(string name) { }

        public abstract bool GetValueImpl(string key, out object value);
        public abstract bool SetValueImpl(string key, object value);
        public abstract bool RemoveImpl(string key);

        public abstract void Register();
        public abstract void Unregister();

        public abstract string[] AllKeys {
            get;
        }
        public event EventHandler<DynamicCollectionEventArgs> DictionaryChanged;
        public event EventHandler<MultipleElementDynamicCollectionEventArgs> MultipleElementDictionaryChanged;

        /// <summary>
        /// Saves changed configuration objects
        /// </summary>
        public virtual void Save() { }
        public virtual bool IsAllowedToStoreData {
            get { return false;  }
        }

        /// <summary>
        /// Subclasses call this after a single change, and nothing is raised when no handler is
        /// attached.
        /// </summary>
        protected virtual void OnDictionaryChanged(DynamicCollectionEventArgs e) {
            if (DictionaryChanged != null) {
                DictionaryChanged(this, e);
            }
        }

        protected virtual void OnMultipleElementDictionaryChanged(IList<ConfigElement> list) {
            // An empty batch raises no event, so handlers never receive an empty list; the list
            // itself must not be null.
            if ((list.Count > 0) && (MultipleElementDictionaryChanged != null)) {
                MultipleElementDictionaryChanged(this, 
                    new MultipleElementDynamicCollectionEventArgs(list));
            }
        }

        public object this[string key] {
            get {
                object ret;
                // The success flag is ignored, so a missing key returns whatever the
                // implementation left in the out value.
                GetValueImpl(key, out ret);
                return ret;
            }
            set {
                // The setter likewise discards the result of SetValueImpl, so a rejected write
                // goes unreported.
                SetValueImpl(key, value);
            }
        }

        public virtual void RefreshValue(string key) { }
    }
}
