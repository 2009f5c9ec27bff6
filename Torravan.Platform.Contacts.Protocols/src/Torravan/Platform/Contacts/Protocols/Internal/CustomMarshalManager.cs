/*
 * Keeps two registries that map a key name to a list of ICustomMarshaling handlers, one registry
 * per direction, and uses them to convert a KeyValueCollection between its internal and external
 * layouts. Handlers must be registered with AddMarshaler or AddUnMarshaler before Marshal or
 * UnMarshal runs. Both conversions walk the input entry by entry and offer each entry to the
 * handlers for its key. The entry is copied through unless a handler reports ProcessedCompletelly.
 * Handlers receive the output collection itself, so they can merge several input entries into one
 * output entry.
 */
using System;
using System.Collections;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Contacts.Protocols.Internal
{
    internal class CustomMarshalManager
    {
        /// <summary>
        /// Each key maps to a list, so several handlers can be registered under one key name.
        /// </summary>
        private MapOfArrays marshalers = new MapOfArrays();
        private MapOfArrays unMarshalers = new MapOfArrays();
                
        public void AddMarshaler(Object key, ICustomMarshaling marshaler)
        {
            if (key is string)
            {
                marshalers.Add((string)key, marshaler);
                return;
            }
            else if (key is Type)
            {
                Type type = (Type)key;
                // For an enum type, the handler is registered under the name of every enum value,
                // because an enum value's ToString gives its member name.
                if (type.IsEnum)
                {
                    Array enums = Enum.GetValues(type);
                    for (int i = 0; i < enums.Length; i++)
                    {
                        marshalers.Add(enums.GetValue(i).ToString(), marshaler);
                    }
                    return;
                }
            }
            else
            {
                // A string array registers the handler under each element; a key that is neither a
                // string, a Type nor a string array throws.
                if (key is string[])
                {
                    string[] array = (string[])key;
                    for (int i = 0; i < array.Length; i++)
                    {
                        marshalers.Add(array[i], marshaler);
                    }
                    return;
                }
                throw new Exception("type of key is not supported");
            }
        }

        /// <summary>
        /// Works like AddMarshaler, but fills the registry that UnMarshal consults.
        /// </summary>
        public void AddUnMarshaler(Object key, ICustomMarshaling marshaler)
        {
            if (key is string)
            {
                unMarshalers.Add((string)key, marshaler);
                return;
            }
            else if (key is Type)
            {
                Type type = (Type)key;
                if (type.IsEnum)
                {
                    Array enums = Enum.GetValues(type);
                    for (int i = 0; i < enums.Length; i++)
                    {
                        unMarshalers.Add(enums.GetValue(i).ToString(), marshaler);
                    }
                    return;
                }
            }
            else
            {
                if (key is string[])
                {
                    string[] array = (string[])key;
                    for (int i = 0; i < array.Length; i++)
                    {
                        unMarshalers.Add(array[i], marshaler);
                    }
                    return;
                }
                throw new Exception("type of key is not supported");
            }
        }

        /// <summary>
        /// Only top-level keys are matched here; nested collections are copied unchanged, unlike
        /// UnMarshal, which recurses.
        /// </summary>
        public KeyValueCollection Marshal(KeyValueCollection internalFormat)
        {
            KeyValueCollection externalFormat = new KeyValueCollection();
            foreach (DictionaryEntry entry in internalFormat)
            {
                string key = (string)entry.Key;
                object val = entry.Value;
                MarshalingResult ret = MarshalingResult.NotProcessed;

                ArrayList marshalerList = marshalers.Get(key);
                if (marshalerList != null)
                {
                    // Handlers are tried in list order until one returns something other than
                    // NotProcessed; the first handler to claim the entry ends the search.
                    foreach (ICustomMarshaling marshaler in marshalerList)
                    {
                        // The output is passed as outKV and the whole input as inKV, so a handler
                        // can read sibling entries or extend an output entry created by an earlier
                        // call.
                        ret = marshaler.Marshal(externalFormat, key, val, internalFormat);
                        if (ret != MarshalingResult.NotProcessed)
                        {
                            break;
                        }
                    }
                }
                // Unless a handler consumed the entry completely, the original key and value are
                // copied, so a key with no handler passes through as it is.
                if(ret != MarshalingResult.ProcessedCompletelly)
                    externalFormat.Add(key, val);
            }
            return externalFormat;
        }

        public KeyValueCollection UnMarshal(KeyValueCollection externalFormat)
        {
            KeyValueCollection internalFormat = new KeyValueCollection();
            foreach (DictionaryEntry entry in externalFormat)
            {
                string key = (string)entry.Key;
                object val = entry.Value;
                MarshalingResult ret = MarshalingResult.NotProcessed;

                ArrayList marshalerList = unMarshalers.Get(key);
                if (marshalerList != null)
                {
                    foreach (ICustomMarshaling marshaler in marshalerList)
                    {
                        ret = marshaler.UnMarshal(internalFormat, key, val, externalFormat);
                        if (ret != MarshalingResult.NotProcessed)
                        {
                            break;
                        }
                    }
                }
                if (ret != MarshalingResult.ProcessedCompletelly)
                {
                    // An entry that was not completely handled is still copied, but a nested
                    // KeyValueCollection is first unmarshaled recursively with the same registry,
                    // so handlers also match keys at deeper levels.
                    if (val is KeyValueCollection)
                        internalFormat.Add(key, UnMarshal((KeyValueCollection)val));
                    else
                        internalFormat.Add(key, val);
                }
            }
            return internalFormat;
        }
    }
}
