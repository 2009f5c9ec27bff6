/*
 * Converts a generic list to and from a KeyValueCollection through IBindingSupport. The explicit
 * interface methods only forward to protected virtual hooks. Marshalling walks ListForBinding and
 * hands each element to BindElement, writing into a new nested collection added under attrName, or
 * straight into the caller's collection when inline. Unmarshalling hands entries to UnbindElement.
 * Both element hooks are empty here, so a derived type must override them for any data to move.
 */
using System;
using System.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Platform.Commons.Protocols.Internal.Custom
{
    [Serializable]
    public class AbstractListBase<T> : AbstractList<T>, IBindingSupport
    {
        /// <summary>
        /// Derived types can override this to marshal a different sequence than the backing list;
        /// every item is cast to T.
        /// </summary>
        protected virtual ICollection ListForBinding
        {
            get { return list; }
        }
        #region IBindingSupport Members

        protected virtual void BindElement(KeyValueCollection source, string attrName, string keyName, T element, bool inline, ILogger logger)
        {
        }

        protected virtual void UnbindElement(object source, string attrName, string keyName, bool inline, ILogger logger)
        {
        }

        void IBindingSupport.Marshal(KeyValueCollection source, string attrName, string keyName, bool putEmpty, ILogger logger)
        {
            // An empty list writes nothing unless putEmpty asks for an empty nested collection
            // under attrName.
            if (Count == 0 && !putEmpty)
            {
                return;
            }
            MarshalImpl(source, attrName, keyName, logger);
        }

        protected virtual void MarshalImpl(KeyValueCollection source, string attrName, string keyName, ILogger logger)
        {
            KeyValueCollection kvList = new KeyValueCollection();
            foreach (object obj in ListForBinding)
            {
                BindElement(kvList, attrName, keyName, (T)obj, false, logger);
            }
            source.Add(attrName, kvList);
        }

        void IBindingSupport.MarshalInline(KeyValueCollection source, string attrName, string keyName, ILogger logger)
        {
            MarshalInlineImpl(source, attrName, keyName, logger);
        }

        protected virtual void MarshalInlineImpl(KeyValueCollection source, string attrName, string keyName, ILogger logger)
        {
            foreach (object obj in ListForBinding)
            {
                BindElement(source, attrName, keyName, (T)obj, true, logger);
            }
        }

        void IBindingSupport.Unmarshal(KeyValueCollection source, object entryValue, string entryKey, string keyName, ILogger logger)
        {
            // Reads the entry value when it is a KeyValueCollection, otherwise falls back to the
            // whole source.
            UnmarshalImpl(entryValue as KeyValueCollection ?? source, entryKey, keyName, logger);
        }

        protected virtual void UnmarshalImpl(KeyValueCollection source, string attrName, string keyName, ILogger logger)
        {
            // Null only when both the entry value and the source are null; nothing is unbound
            // then.
            if (source == null)
            {
                return;
            }
            foreach (DictionaryEntry entry in source)
            {
                UnbindElement(entry.Value, entry.Key as string, keyName, false, logger);
            }
        }

        void IBindingSupport.UnmarshalInline(KeyValueCollection source, object entryValue, string entryKey, string keyName, ILogger logger)
        {
            // The inline form unbinds the single raw entry rather than iterating a nested
            // collection.
            UnbindElement(entryValue, entryKey, keyName, true, logger);
        }

        #endregion
    }
}
