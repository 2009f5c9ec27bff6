/*
 * Each conversion builds a new collection and copies entries in order, mapping NullableInt to the
 * target's form, passing int, string, byte[] and UtfValue values through, and recursing into
 * nested collections. A null input returns null instead of throwing. Any other value type throws
 * ArgumentException part way through, and the partly built result is discarded. The overload that
 * turns attribute data into a Platform SDK collection chains two of the other conversions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Torravan.Enterprise.Commons;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Commons.Protocols;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ComponentModel;

namespace Torravan.Enterprise.Commons.Collections
{

    /// <summary>
    /// Converts between this KeyValueCollection, the Platform SDK KeyValueCollection and
    /// IAttributeDataManager data, recursing into nested collections and keeping the same value
    /// types.
    /// </summary>
    public static class KeyValueCollectionHelper
    {
        /// <summary>
        /// For keys that occur more than once, values are read by key rather than by position. For
        /// example, with "a"=1 then "a"=2, both passes read collection["a"], so the result holds
        /// "a"=1 twice.
        /// </summary>
        public static Platform.Commons.Collections.KeyValueCollection ConvertToPSDKKeyValueCollection(KeyValueCollection collection)
        {
            // A null input returns null rather than throwing.
            try
            {
                ThrowCollectionIsNull(collection);
            }
            catch (ArgumentNullException)
            {
                return null;
            }
        
            
            Platform.Commons.Collections.KeyValueCollection result = new Platform.Commons.Collections.KeyValueCollection();

            for (int i = 0; i < collection.Count; i++)
            {
                string key = collection.AllKeys[i];
                object value = collection[key];

                NullableInt nullableInt = value as NullableInt;
                if (nullableInt != null)
                {
                    // The Platform SDK collection takes its own NullableInt type, so the value is
                    // rewrapped.
                    result.Add(key, new Platform.Commons.Collections.NullableInt((int)nullableInt));
                }
                else if (value is int || value is string || value is byte[] || value is Platform.Commons.Collections.UtfValue)
                {
                    result.Add(key, value);
                }
                else
                {
                    KeyValueCollection collection2 = value as KeyValueCollection;
                    if (collection2 != null)
                    {
                        // Nested collections are converted recursively, and the depth is limited
                        // only by the call stack.
                        result.Add(key, ConvertToPSDKKeyValueCollection(collection2));
                    }
                    else
                        throw new ArgumentException("Type " + value.GetType() + " is not supported by KeyValueCollection");
                }
            }
            return result;
        }

        /// <summary>
        /// This check is used only inside try/catch in this file, so catching its exception turns a
        /// null argument into a null result.
        /// </summary>
        private static void ThrowCollectionIsNull(object collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection", "collection is null.");
            }
        }

        /// <summary>
        /// Entries are read by enumeration rather than by key lookup, so each duplicate key keeps
        /// its own value, unlike the reverse conversion.
        /// </summary>
        public static KeyValueCollection ConvertToEnterpriseKeyValueCollection(Platform.Commons.Collections.KeyValueCollection collection)
        {
            try
            {
                ThrowCollectionIsNull(collection);
            }
            catch
            {
                return null;
            }
            // The parameterless constructor uses an ordinal comparer, so the result matches keys
            // case-sensitively whatever the source collection used.
            KeyValueCollection result = new KeyValueCollection();

            // Entries are read by enumeration as DictionaryEntry with a string key.
            IEnumerator en = collection.GetEnumerator();

            if (en != null)
            {
                while (en.MoveNext())
                {
                    DictionaryEntry entry = (DictionaryEntry)en.Current;
                    // A key that is not a string throws InvalidCastException here.
                    string key = (string)entry.Key;
                    object value = entry.Value;

                    if (value is Platform.Commons.Collections.NullableInt)
                    {
                        // Add(key, NullableInt) stores the unwrapped int, so the result never
                        // holds a NullableInt.
                        result.Add(key, new NullableInt((int)(Platform.Commons.Collections.NullableInt)value));
                    }
                    else if (value is int || value is string || value is byte[] || value is Platform.Commons.Collections.UtfValue)
                    {
                        // Add(string, object) checks the value type again and rejects nulls, so a
                        // null value from the source throws ArgumentNullException.
                        result.Add(key, value);
                    }
                    else
                    {
                        Platform.Commons.Collections.KeyValueCollection collection2 = value as Platform.Commons.Collections.KeyValueCollection;
                        if (collection2 != null)
                        {
                            // Nested Platform SDK collections are converted recursively, with
                            // depth limited only by the call stack.
                            result.Add(key, ConvertToEnterpriseKeyValueCollection(collection2));
                        }
                        else
                            throw new ArgumentException("Type " + value.GetType() + " is not supported by KeyValueCollection");
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Handles attribute data from IAttributeDataManager, where nested values can be either
        /// Platform SDK collections or nested managers.
        /// </summary>
        public static KeyValueCollection ConvertToEnterpriseKeyValueCollection(IAttributeDataManager<IDynamicAttribute> collection)
        {
            try
            {
                ThrowCollectionIsNull(collection);
            }
            catch
            {
                return null;
            }
            KeyValueCollection result = new KeyValueCollection();

            // Values are fetched by key, so if the manager holds duplicate keys each lookup may
            // return the same element.
            foreach (string key in collection.AllKeys)
            {
                // The value is fetched by key name, so lookups go through the manager's own key
                // matching, not this collection's ordinal comparer.
                var value = collection.GetElementAsObject(key);

                NullableInt nullableInt = value as NullableInt;
                if (nullableInt != null)
                {
                    result.Add(key, nullableInt);
                }
                else if (value is int || value is string || value is byte[] || value is Platform.Commons.Collections.UtfValue)
                {
                    result.Add(key, value);
                }
                else
                {
                    // A Platform SDK collection value is tested before asking the manager whether
                    // the element is a collection. If a value is null and not reported as a
                    // collection, value.GetType() throws NullReferenceException rather than
                    // ArgumentException.
                    if (value is Platform.Commons.Collections.KeyValueCollection)
                    {
                        result.Add(key, ConvertToEnterpriseKeyValueCollection((Platform.Commons.Collections.KeyValueCollection)value));
                    }
                    else if (collection.IsElementACollection(key))
                    {
                        // The recursive call here takes the IAttributeDataManager overload.
                        result.Add(key, ConvertToEnterpriseKeyValueCollection(collection.GetElementAsCollection(key)));
                    }
                    else
                        throw new ArgumentException("Type " + value.GetType().ToString() + " is not supported by KeyValueCollection");
                }
            }
            return result;
        }

        /// <summary>
        /// A null manager yields null, because each conversion in the chain returns null for null
        /// input.
        /// </summary>
        public static Torravan.Platform.Commons.Collections.KeyValueCollection ConvertToPSDKKeyValueCollection(Torravan.Enterprise.Model.Interaction.IAttributeDataManager<Torravan.Enterprise.Model.ComponentModel.IDynamicAttribute> collection)
        {
            // Goes through the Enterprise form first, so both conversions' type rules apply.
            return ConvertToPSDKKeyValueCollection(ConvertToEnterpriseKeyValueCollection(collection));
        }
    }
}
