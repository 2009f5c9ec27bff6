/*
 * Static helpers for message handling: a per-type cache of filter collections, a namespace
 * proximity test, and readers and writers for IMessage properties by key. The numeric readers
 * return -1 when the message itself is null and 0 when the property is missing, so callers can
 * tell those two cases apart. The string and object readers return null for both cases.
 */
using System;
using System.Collections;
using System.Collections.Generic;


using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.ApplicationBlocks.Commons.Broker;
using Torravan.Enterprise.Commons;

namespace Torravan.Enterprise.Model.ComponentModel
{
    public static class Helper
    {
        /// <summary>
        /// Returns the SafeICollection&lt;T&gt; stored under typeof(T), creating and storing an
        /// empty one on first request. Example: two calls with T = string on the same dictionary
        /// return the same instance. A null list gives null, and so does an existing entry that is
        /// not an ICollection&lt;T&gt;, because of the as casts.
        /// </summary>
        public static ICollection<T> GetFilterCollection<T>(IDictionary<Type, object> list)
        {
            Type listType = typeof(SafeICollection<>);
            if (list != null)
            {
                if (list.ContainsKey(typeof(T)) == false)
                {
                    Type itemListType = listType.MakeGenericType(typeof(T));
                    if (itemListType != null)
                    {
                        object obj = Activator.CreateInstance(itemListType);
                        if (obj != null)
                        {
                            list.Add(typeof(T), obj);
                            return list[typeof(T)] as ICollection<T>;
                        }
                    }
                }
                else
                {
                    return list[typeof(T)] as ICollection<T>;
                }
            }
            return null;
        }

        /// <summary>
        /// True when the namespace of data's type and targetNamespace share their first two
        /// dot-separated segments. Example: Torravan.Enterprise.Model against
        /// Torravan.Enterprise.Commons gives true; Torravan.Platform.Commons against
        /// Torravan.Enterprise gives false. A namespace with a single segment on either side gives
        /// false, null data gives false, and an empty target throws.
        /// </summary>
        public static bool IsNameSpaceInternal(string targetNamespace, object data)
        {
            bool isInternal = false;
            if (String.IsNullOrEmpty(targetNamespace))
            {
                throw new ArgumentNullException("targetNamespace", @"No NameSpace specified");
            }
            if (data != null)
            {
                String sourceNameSpace = data.GetType().Namespace;
                string[] sourceArray = sourceNameSpace.Split('.');
                string[] targetArray = targetNamespace.Split('.');
                if ((sourceArray.GetLength(0) > 1) 
                    && (targetArray.GetLength(0) > 1)
                    && (sourceArray[0].Equals(targetArray[0])) 
                    && (sourceArray[1].Equals(targetArray[1])))
                {
                    isInternal = true;
                }
            }

            return isInternal;
        }

        /// <summary>
        /// Makes sure request[key] holds a KeyValueCollection, creating one when the slot is null,
        /// and then adds each entry of info to it. Each key must be a string, or the cast throws
        /// InvalidCastException. If the slot already holds another type, nothing is copied. A null
        /// info or null request returns request unchanged, and an empty key throws.
        /// </summary>
        public static IMessage SetInfo(IMessage request, string key, IDictionary info)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException(@"key", @"Cannot be null when refering to IMessage");
            }
            else
            {
                if (info != null)
                {
                    if (request != null)
                    {
                        if (request[key] == null)
                        {
                            request[key] = new KeyValueCollection();
                        }
                        KeyValueCollection value = request[key] as KeyValueCollection;
                        if (value != null)
                        {
                            IDictionary dict = info;
                            if (dict != null)
                            {
                                foreach (DictionaryEntry item in dict)
                                {
                                    value.Add((string)item.Key, item.Value);
                                }
                            }
                        }
                    }
                }
            }
            return request;
        }

        public static string GetPropertyAsString(string attribute, IMessage msg)
        {
            if (msg != null)
            {
                return msg[attribute] == null ? null : msg[attribute].ToString();
            }
            return null;
        }

        public static int GetPropertyAsIntValue(string attribute, IMessage msg)
        {
            if (msg != null)
            {
                // The stored value is unboxed, so it must be a boxed int exactly; a boxed long or
                // short throws InvalidCastException.
                return msg[attribute] == null ? 0 : (int)msg[attribute];
            }
            return -1;
        }

        public static long GetPropertyAsLongValue(string attribute, IMessage msg)
        {
            if (msg != null)
            {
                // Same rules as the int reader, except the value must be a boxed long.
                return msg[attribute] == null ? 0L : (long)msg[attribute];
            }
            return -1L;
        }

        public static object GetPropertyAsObject(string attribute, IMessage msg)
        {
            if (msg != null)
            {
                return msg[attribute] == null ? null : msg[attribute];
            }
            return null;
        }

        /// <summary>
        /// Uses IReferenceable.RetrieveReference when the message implements it, giving 0 when that
        /// returns null. Otherwise it unboxes msg["ReferenceID"], which throws
        /// NullReferenceException if that property is missing. A null msg gives -1.
        /// </summary>
        public static int GetReferenceId(IMessage msg)
        {
            if (msg != null)
            {
                int toReturn = 0;
                var im = msg as IReferenceable;
                if (im != null)
                {
                    object idt = im.RetrieveReference();
                    if (idt != null)
                    {
                        toReturn = (int) idt;
                    }
                }
                else
                {
                    toReturn = (int) msg["ReferenceID"];
                }

                return toReturn;
            }
            return -1;
        }
    }
}
