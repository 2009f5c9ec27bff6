/*
 * Holds the fields of a transaction-monitoring subscription request (reference ID, subscription
 * operation, subscription ID and Extensions) in one name-keyed dictionary. The typed properties,
 * the string indexer and the codec layer all read and write that dictionary, and a static table
 * gives each name its type, attribute name and id. Only Extensions is decoded lazily by the
 * CodecLazyParser; the other getters read the dictionary alone and fall back to NullValues
 * defaults.
 */
using System;
using System.Collections;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using Torravan.Platform.Voice.Protocols.TServer;


namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Iscc
{
    [System.Serializable]
    sealed class RequestTransactionMonitoringData : RequestTransactionMonitoring, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        /// <summary>
        /// Shared by all instances and exposed unchanged through AttrsInfo.
        /// </summary>
        static readonly Hashtable attrsInfo;
        readonly CodecLazyParser lazyParser;
        ArrayList packagers;

        public CodecLazyParser LazyParser
        {
            get { return lazyParser; }
        }
       
        public string GetEnumDescription(Type enumType, int val)
        {
            return TServerEnumDescription.GetDescription(enumType, val);
        }
        
        /// <summary>
        /// HybridDictionary stores null values, so a name set to null counts as present.
        /// </summary>
        readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

        public RequestTransactionMonitoringData() 
        {
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Chains to the default constructor first so lazyParser is set; null arguments are stored
        /// as present keys.
        /// </summary>
        public RequestTransactionMonitoringData(SubscriptionOperationType subscriptionOperation, string subscriptionID, KeyValueCollection extensions) :this()
        {
            properties["SubscriptionOperation"] = subscriptionOperation;
            properties["SubscriptionID"] = subscriptionID;
            properties["Extensions"] = extensions;
        }
        
        static RequestTransactionMonitoringData()
        {
            attrsInfo = new Hashtable();
            attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
            attrsInfo["SubscriptionOperation"] = new AttributeInfo(typeof(SubscriptionOperationType), "AttributeSubscriptionOperation", "149", false, false, true, false);
            attrsInfo["SubscriptionID"] = new AttributeInfo(typeof(string), "AttributeSubscriptionID", "150", false, false, true, false);
            attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
        }
        /// <summary>
        /// Leaves SubscriptionID and Extensions unset, so SubscriptionID reads as the NullValues
        /// default for string until assigned.
        /// </summary>
        public RequestTransactionMonitoringData(SubscriptionOperationType subscriptionOperation) :this()
        {
            properties["SubscriptionOperation"] = subscriptionOperation;
        }
            /// <summary>
        /// <font color="red"><b>Warning!</b></font> <i>This is system property and generally should not be changed by the user</i>.
        /// Property contains a reference ID used to track the response of the server to the corresponding request.
        /// </summary>
        public override int ReferenceID
        {
            get { return properties.Contains("ReferenceID") ? (int)properties["ReferenceID"] : (int)NullValues.GetDefault(typeof(int)); }
            set { properties["ReferenceID"] = value; }
        }

        public override SubscriptionOperationType SubscriptionOperation
        {
            // Absent key gives the NullValues default for the type, not a value taken from the
            // parser.
            get { return properties.Contains("SubscriptionOperation") ? (SubscriptionOperationType)properties["SubscriptionOperation"] : (SubscriptionOperationType)NullValues.GetDefault(typeof(SubscriptionOperationType)); }
            set { properties["SubscriptionOperation"] = value; }
        }

        public override string SubscriptionID
        {
            // A stored null and an absent key both yield a null-or-default string here, but
            // Contains tells them apart.
            get { return properties.Contains("SubscriptionID") ? (string)properties["SubscriptionID"] : (string)NullValues.GetDefault(typeof(string)); }
            set { properties["SubscriptionID"] = value; }
        }

        /// <summary>
        /// Property contains attributes for future extensions. Use of these attributes is optional.
        /// </summary>
        public override KeyValueCollection Extensions
        {
            get
            {
                // Decodes only when the parser holds Extensions and nothing is stored yet; an
                // explicit set, even to null, takes precedence. The return relies on Parse having
                // stored the result.
                if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
                {
                    lazyParser.Parse("Extensions");
                }
                return properties.Contains("Extensions") ? (KeyValueCollection)properties["Extensions"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            }
            set { properties["Extensions"] = value; }
        }

        /// <summary>
        /// Returns the live dictionary, so writes through it skip the casts done by the indexer
        /// setter.
        /// </summary>
        public IDictionary Properties
        {
            get { return properties; }
        }

        public IDictionary AttrsInfo
        {
            get { return attrsInfo; }
        }
    
        Endpoint IEndpointSupport.Endpoint
        {
            get { return this.Endpoint;  }
            set { end_point = value;  }
        }

        public void SetProtocolDescription(ProtocolDescription pd)
        {
            protocolDescr = pd;
        }

        public void SetProtocolId(int prot_id)
        {
            protId = prot_id;
        }
        public IList CustomPackagers
        {
            get { return packagers; }
        }

        public object RetrieveReference()
        {
            // Example: built with the one-argument constructor, no ReferenceID key exists and this
            // returns null; after UpdateReference(12) it returns 12.
            if(!properties.Contains("ReferenceID")) return null;
            return ReferenceID;
        }

        public void UpdateReference(object reference)
        {
            // Null keeps the current ID; a non-int object throws on the cast.
            if (reference == null) return;
            ReferenceID = (int)reference;
        }

        public override object this[string name]
        {
            get
            {
                // A stored value is returned first; after a possible parse, a missing name yields
                // null from HybridDictionary.
                if (properties.Contains(name)) return properties[name];
                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                return properties[name];
            }
            
            set
            {
                // Case-sensitive match on four names; any other name, including null, is ignored.
                // Null for ReferenceID throws on the cast to int, while null passes for
                // SubscriptionID and Extensions.
                if (string.Compare(name, "ReferenceID") == 0)
                {
                    properties[name] = (int)value;
                }
                else
                if (string.Compare(name, "SubscriptionOperation") == 0)
                {
                    properties[name] = (SubscriptionOperationType)value;
                }
                else
                if (string.Compare(name, "SubscriptionID") == 0)
                {
                    properties[name] = (string)value;
                }
                else
                if (string.Compare(name, "Extensions") == 0)
                {
                    properties[name] = (KeyValueCollection)value;
                }
            }
        }

        public override bool Contains(string name)
        {
            // True when the value is stored or still held by the parser, so Contains can be true
            // while the dictionary lacks the key.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }
}
