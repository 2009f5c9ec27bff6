/*
 * Gives protocol messages value equality, a matching hash and custom binary serialization, all
 * based on the IDataSupport property dictionary when the concrete class implements it; otherwise
 * equality and hashing fall back to identity. Serialization writes each property under an indexed
 * key, then the endpoint. Deserialization stores the SerializationInfo in the constructor and
 * replays it in OnDeserialization once the whole object graph is available. Equals and GetHashCode
 * consider only properties that IsComparableProperty accepts and whose values are not null.
 */
using System;
using System.Collections;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Torravan.Configuration;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Commons.Protocols.Internal.Custom
{
    [Serializable]
    public abstract class AbstractMessageBase : MarshalByRefObject, ISerializable, IDeserializationCallback
    {
        /// <summary>
        /// Every property key written by GetObjectData starts with this header; the full form
        /// supplies the prefix length, which is the same for any four-digit index.
        /// </summary>
        private const string SerializationKeyHeader = "IDataSupport.";
        private const string SerializationKeyFull = "IDataSupport.0000.";
        private const string SerializationKeyFormat = "IDataSupport.{0}.";
        private const string EndpointKey = "EndpointValue";

        /// <summary>
        /// Kept only between the deserialization constructor and OnDeserialization, which clears
        /// it.
        /// </summary>
        private SerializationInfo _serializationInfo;

        public AbstractMessageBase()
        {
        }

        /// <summary>
        /// The serializer calls this constructor before the rest of the graph is complete, so the
        /// data is only stored here and applied later in OnDeserialization.
        /// </summary>
        protected AbstractMessageBase(SerializationInfo info, StreamingContext context)
        {
            _serializationInfo = info;
        }

        public override int GetHashCode()
        {
            // Seeding with the hash of the runtime type mirrors Equals, which rejects objects of
            // different types.
            int hashCode = GetType().GetHashCode();
            IDataSupport ds = this as IDataSupport;
            if (ds == null)
                return hashCode ^ base.GetHashCode();
            foreach (DictionaryEntry e in ds.Properties)
                if (IsComparableProperty(ds, e.Key as string) && e.Value != null)
                {
                    // Key hashes and value hashes are combined by XOR, so the result does not
                    // depend on the dictionary's enumeration order.
                    hashCode ^= e.Key.GetHashCode();
                    if (e.Value is byte[])
                    {
                        byte[] binArray = (byte[])e.Value;
                        // Byte arrays are hashed by content rather than by reference, matching
                        // BinIsSame in Equals; because XOR is used, the order of the bytes does
                        // not affect the result.
                        for (int index = 0; index < binArray.Length; index++)
                            hashCode ^= binArray[index].GetHashCode();
                    }
                    else if (e.Value is XDocument)
                    {
                        // XML values are hashed with the same configured declaration and namespace
                        // options that Equals passes to XDocumentUtils.Compare.
                        hashCode ^= 31 * 
                            XDocumentUtils.CalcHash(
                                e.Value as XDocument,
                                PsdkCustomization.IMessage.XDocumentProperties.CompareDeclarations,
                                PsdkCustomization.IMessage.XDocumentProperties.DeclarationsCaseSensitive,
                                PsdkCustomization.IMessage.XDocumentProperties.CompareNamespaces
                            );
                    }
                    else hashCode ^= e.Value.GetHashCode();
                }
            return hashCode;
        }

        #region Implementation of IDeserializationCallback

        public void OnDeserialization(object sender)
        {
            // The stored info is cleared before the replay, so a second callback finds nothing and
            // does not add the properties again.
            SerializationInfo info = _serializationInfo;
            _serializationInfo = null;
            if (info == null)
                return;
            SerializationInfoEnumerator enumerator = info.GetEnumerator();
            // When no sender is given, the message itself acts as the sender, so its own endpoint
            // gets restored.
            while (enumerator.MoveNext())
                OnDeserialization(sender ?? this, enumerator);
        }

        #endregion

        protected virtual void OnDeserialization(object sender, SerializationInfoEnumerator enumerator)
        {
            // Keys without the header are left to the endpoint check or to subclasses that
            // override this method.
            if (enumerator.Name.StartsWith(SerializationKeyHeader))
            {
                IDataSupport ds = this as IDataSupport;
                if (ds == null)
                    return;
                // For example "IDataSupport.0003.Status" becomes the key "Status"; the index is
                // dropped.
                ds.Properties.Add(enumerator.Name.Substring(SerializationKeyFull.Length), Deserialize(enumerator.Value));
            }

            if (enumerator.Name.Equals(EndpointKey))
            {
                // The endpoint goes to the sender, which is this message unless the caller
                // supplied another object.
                IEndpointSupport es = sender as IEndpointSupport;
                if (es != null)
                {
                    es.Endpoint = enumerator.Value as Endpoint;
                }
            }
        }

        #region Implementation of ISerializable

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            IDataSupport ds = this as IDataSupport;

            if (ds != null)
            {
                ILazyParsingActionAvailabilitySupport portionCheckSupport = this as ILazyParsingActionAvailabilitySupport;
                // Objects that cannot report pending lazy actions are always parsed in full; the
                // others only while actions remain, so properties not yet decoded still reach the
                // serialized output.
                if (portionCheckSupport == null || portionCheckSupport.HasLazyActions)
                {
                    // parse only if partial content succeeded; within partial content parsing lazy actions are filled only
                    CodecLazyParser lazyParser = ds.LazyParser;
                    // A message without a lazy parser is serialized with whatever properties are
                    // already present.
                    if (lazyParser != null)
                    {
                        lazyParser.ParseAll();
                    }
                }
                    int idx = 0;
                    foreach (DictionaryEntry entry in ds.Properties)
                    {
                        string strKey = entry.Key as string;
		                // Only non-empty string keys are written, and idx advances only for
		                // written entries, so indices run 0000, 0001 and on without gaps.
		                if (string.IsNullOrEmpty(strKey))
		                {
			                continue;
		                }
                        // XDocument values pass through Serialize because XDocument itself is not
                        // marked serializable.
                        info.AddValue(string.Format(SerializationKeyFormat, (idx++).ToString("0000")) + strKey, Serialize(entry.Value));
                    }
            }

            IEndpointSupport ep = this as IEndpointSupport;
            if (ep != null)
            {
                // The endpoint is written even when it is null, and OnDeserialization hands it
                // back to the sender.
                info.AddValue(EndpointKey, ep.Endpoint);
            }
        }

        #endregion

        /// <summary>
        /// Wraps XML as its JSON text so the serializer can store it; Deserialize reverses this and
        /// passes every other value through unchanged.
        /// </summary>
        private object Serialize(object value)
        {
            XDocument xDoc = value as XDocument;
            if (xDoc != null)
            {
                return new XDocumentWrapper(xDoc);
            }

            return value;
        }

        private object Deserialize(object value)
        {
            XDocumentWrapper xDoc = value as XDocumentWrapper;
            if (xDoc != null)
            {
                return xDoc.Value;
            }

            return value;
        }

        /// <summary>
        /// Known protocol properties are compared, custom are considered to be system-wide
        /// </summary>
        private bool IsComparableProperty(IDataSupport ds, string strKey)
        {
            // Null or empty keys are never compared. A key without attribute metadata is always
            // compared. A known attribute counts only when it has a type, is not internal, is
            // public and is not hidden from serialization.
            if (String.IsNullOrEmpty(strKey)) { return false; }
            AttributeInfo ai = ds.AttrsInfo[strKey] as AttributeInfo;
            if (ai == null) { return true; }
            if (ai.Type == null || ai.IsInternalUsage) { return false; }
            if (!ai.IsPublic || ai.IsSerializationHidden)
                return false;
            return true;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            // The exact runtime types must match, so a subclass instance never equals an instance
            // of its base class.
            if (GetType() != obj.GetType()) { return false; }
            IDataSupport msg = obj as IDataSupport;
            IDataSupport _this = this as IDataSupport;
            // Unless both sides have a property dictionary, equality falls back to reference
            // identity, as GetHashCode does.
            if (msg == null || _this == null) { return object.ReferenceEquals(this, obj); }
            int otherCount = msg.Properties.Cast<DictionaryEntry>().Count(entry => IsComparableProperty(msg, entry.Key as string) && (entry.Value != null));
            int thisCount = _this.Properties.Cast<DictionaryEntry>().Count(entry => IsComparableProperty(_this, entry.Key as string) && (entry.Value != null));
            // The side with more comparable non-null properties becomes msg and is iterated, so a
            // non-null key present only on that side is found missing on the other side and fails.
            if (otherCount < thisCount)
            {
                IDataSupport tmp;
                tmp = _this;
                _this = msg;
                msg = tmp;
            }
            foreach (DictionaryEntry entry in msg.Properties)
            {
                if (IsComparableProperty(msg, entry.Key as string))
                {
                    // A null value matches only when the lookup on the other side also yields
                    // null.
                    if (entry.Value == null)
                    {
                        if (_this.Properties[entry.Key] == null)
                        { continue; }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (_this.Properties[entry.Key] == null)
                        { 
                            return false; 
                        }
                        // Byte arrays are compared by content; a value of another type on the
                        // other side reads as null here and fails.
                        if (entry.Value is byte[])
                        {
                            if (BinIsSame((byte[])entry.Value, _this.Properties[entry.Key] as byte[])) { continue; }
                            else
                            {
                                return false;
                            }
                        }
                        else if (entry.Value is NullableDateTime)
                        {
                            NullableDateTime thisV = (NullableDateTime)entry.Value;
                            NullableDateTime thatV = _this.Properties[entry.Key] as NullableDateTime;
                            // When both sides hold a time, they match if they differ by at most
                            // 9999 ticks, just under one millisecond; otherwise
                            // NullableDateTime.Equals decides, which covers the null states.
                            if (thatV != null && !thisV.IsNull && !thatV.IsNull)
                            {
                                var thisTimeStamp = thisV.Value.ToUniversalTime();
                                if (Math.Abs(thisTimeStamp.Ticks - thatV.Value.ToUniversalTime().Ticks) <= 9999L)
                                {
                                    continue;
                                }
                                return false;
                            }
                            else
                            {
                                if (thisV.Equals(thatV))
                                {
                                    continue;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        }
                        else if (entry.Value is DateTime)
                        {
                            if (!(_this.Properties[entry.Key] is DateTime))
                            {
                                return false;
                            }
                            var attrInfo = AbstractMessage.GetAttributeInfo(_this, entry.Key as string);
                            // DateTime attributes backed by a codec use the same sub-millisecond
                            // tolerance as NullableDateTime.
                            if (attrInfo != null && attrInfo.HasCodec)
                            {
                                var thisTimestamp = ((DateTime)entry.Value).ToUniversalTime();
                                if (Math.Abs(thisTimestamp.Ticks - ((DateTime)_this.Properties[entry.Key]).ToUniversalTime().Ticks) <= 9999L)
                                {
                                    continue;
                                }
                                return false;
                            }
                            else
                            {
                                // Other DateTime values are compared in whole seconds after
                                // truncation: 10:00:00.1 and 10:00:00.9 fall in the same second
                                // and match, while 10:00:00.9 and 10:00:01.1 fall in different
                                // seconds and do not.
                                long thisV = ((DateTime)entry.Value).ToUniversalTime().Ticks / 10000000;
                                long thatV = ((DateTime)_this.Properties[entry.Key]).ToUniversalTime().Ticks / 10000000;
                                if (thisV == thatV)
                                {
                                    continue;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        }
                        else if (entry.Value is XDocument)
                        {
                            if (XDocumentUtils.Compare(
                                entry.Value as XDocument, _this.Properties[entry.Key] as XDocument,
                                PsdkCustomization.IMessage.XDocumentProperties.CompareDeclarations,
                                PsdkCustomization.IMessage.XDocumentProperties.DeclarationsCaseSensitive,
                                PsdkCustomization.IMessage.XDocumentProperties.CompareNamespaces
                                ))
                            {
                                continue;
                            }

                            return false;
                        }
                        else if (entry.Value is Array)
                        {
                            // Other arrays must have the same runtime type and length, and their
                            // elements must be equal pair by pair.
                            if (ArraysTheSame(_this.Properties[entry.Key] as Array, entry.Value as Array))
                            {
                                continue;
                            }

                            return false;
                        }
                        else
                        {
                            if (_this.Properties[entry.Key] == null && entry.Value == null) { continue; }
                            else if (_this.Properties[entry.Key] == null || entry.Value == null) { return false; }
                            else if (!_this.Properties[entry.Key].Equals(entry.Value))
                            {
                                if (entry.Value is string)
                                {
                                    var ai = msg.AttrsInfo[entry.Key] as AttributeInfo;
                                    if ((ai != null) && (ai.Type != null) && (!ai.IsInternalUsage) && (!ai.IsPublic || ai.IsSerializationHidden))
                                    {
                                        continue;
                                    }
                                }
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }

        private static bool BinIsSame(byte[] buf1, byte[] buf2)
        {
            // The same reference, including both being null, counts as equal.
            if (buf1 == buf2)
                return true;
            if (buf1 == null || buf2 == null || buf1.Length != buf2.Length)
                return false;
            for (int i = 0; i < buf1.Length; i++)
            {
                if (buf1[i] != buf2[i])
                {
                    return false;
                }
            }
            return true;
        }

        private static bool ArraysTheSame(Array arr1, Array arr2)
        {
            if (arr1 == null && arr2 == null)
            {
                return true;
            }
            if (arr1 == null || arr2 == null)
            {
                return false;
            }
            // Different array types, for example int[] against long[], never match, even when the
            // numbers are equal.
            if (arr1.GetType() != arr2.GetType())
            {
                return false;
            }
            if (arr1.LongLength != arr2.LongLength)
            {
                return false;
            }
            for (long i = 0; i < arr1.LongLength; ++i)
            {
                if (!arr1.GetValue(i).Equals(arr2.GetValue(i)))
                {
                    return false;
                }
            }
            return true;
        }

        [Serializable]
        private class XDocumentWrapper
        {
            /// <summary>
            /// Holds the JSON text of the document; null or empty text decodes back to a null
            /// document.
            /// </summary>
            internal string XDocumentContent;

            internal XDocumentWrapper(XDocument doc)
            {
                XDocumentContent = XDocument2JsonSerializer.ToJson(doc);
            }

            internal XDocument Value
            {
                get
                {
                    if (!String.IsNullOrEmpty(XDocumentContent))
                    {
                        return XDocument2JsonSerializer.FromJson(XDocumentContent);
                    }
                    return null;
                }
            }
        }
    }
}
