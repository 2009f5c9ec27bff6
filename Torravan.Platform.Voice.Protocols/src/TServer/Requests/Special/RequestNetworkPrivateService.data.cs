/*
 * Holds the fields of a network private-service request (message ID, DN, connection ID, home
 * location, Reasons and Extensions plus a reference ID) in one name-keyed dictionary that the
 * typed properties, the string indexer and the codec layer share. A static table gives every name
 * its type, attribute name and id. ConnID, Reasons and Extensions carry codecs and are decoded by
 * the CodecLazyParser only when first read. The plain getters read the dictionary alone and fall
 * back to NullValues defaults.
 */
using System;
using System.Collections;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using Torravan.Platform.Voice.Protocols.TServer;


namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Special
{
    [System.Serializable]
    sealed class RequestNetworkPrivateServiceData : RequestNetworkPrivateService, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        /// <summary>
        /// Built once per type by the static constructor; every instance and every AttrsInfo caller
        /// sees this same table.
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
        /// HybridDictionary keeps null values, so a name set to null counts as present and blocks
        /// lazy decoding of that name.
        /// </summary>
        readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

        public RequestNetworkPrivateServiceData() 
        {
            // Both other constructors chain here, so the parser exists before the dictionary is
            // first written.
            lazyParser = new CodecLazyParser(this);
        }

                    
        /// <summary>
        /// Every argument is stored even when null; a null reasons or extensions then reads back as
        /// null without consulting the parser.
        /// </summary>
        public RequestNetworkPrivateServiceData(int privateMsgID, string thisDN, ConnectionId connID, string homeLocation, KeyValueCollection reasons, KeyValueCollection extensions) :this()
        {
            properties["PrivateMsgID"] = privateMsgID;
            properties["ThisDN"] = thisDN;
            properties["ConnID"] = connID;
            properties["HomeLocation"] = homeLocation;
            properties["Reasons"] = reasons;
            properties["Extensions"] = extensions;
        }
        
        static RequestNetworkPrivateServiceData()
        {
            attrsInfo = new Hashtable();
            attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
            attrsInfo["PrivateMsgID"] = new AttributeInfo(typeof(int), "AttributePrivateMsgID", "105", false, false, true, false);
            attrsInfo["ThisDN"] = new AttributeInfo(typeof(string), "AttributeThisDN", "20", false, false, true, false);
            // ConnID, Reasons and Extensions are the only entries with codecs, ConnectionIdCodec
            // and KeyValueCodec, and they are the only getters below that call the parser.
            attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
            attrsInfo["HomeLocation"] = new AttributeInfo(typeof(string), "AttributeHomeLocation", "75", false, false, true, false);
            attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
            attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
        }
        /// <summary>
        /// Leaves HomeLocation, Reasons and Extensions unset, so HomeLocation reads as the
        /// NullValues default for string and the two collections are looked up in the parser.
        /// </summary>
        public RequestNetworkPrivateServiceData(int privateMsgID, string thisDN, ConnectionId connID) :this()
        {
            properties["PrivateMsgID"] = privateMsgID;
            properties["ThisDN"] = thisDN;
            properties["ConnID"] = connID;
        }
            /// <summary>
        /// <font color="red"><b>Warning!</b></font> <i>This is system property and generally should not be changed by the user</i>.
        /// Property contains a reference ID used to track the response of the server to the corresponding request.
        /// </summary>
        public override int ReferenceID
        {
            // Reads only the dictionary; without a stored key it returns the NullValues default
            // for int, which RetrieveReference reports as null instead.
            get { return properties.Contains("ReferenceID") ? (int)properties["ReferenceID"] : (int)NullValues.GetDefault(typeof(int)); }
            set { properties["ReferenceID"] = value; }
        }

        /// <summary>
        /// Property contains ID of the network message being sent.
        /// </summary>
        public override int PrivateMsgID
        {
            // Same fallback as ReferenceID: an absent key gives the NullValues default for int.
            get { return properties.Contains("PrivateMsgID") ? (int)properties["PrivateMsgID"] : (int)NullValues.GetDefault(typeof(int)); }
            set { properties["PrivateMsgID"] = value; }
        }

        /// <summary>
        /// Property contains directory number associated with the message being sent.
        /// </summary>
        public override string ThisDN
        {
            get { return properties.Contains("ThisDN") ? (string)properties["ThisDN"] : (string)NullValues.GetDefault(typeof(string)); }
            set { properties["ThisDN"] = value; }
        }

        /// <summary>
        /// Property contains connection ID associated with the message being sent.
        /// </summary>
        public override ConnectionId ConnID
        {
            get
            {
                // Parses ConnID only while the parser holds it and nothing is stored; a value set
                // earlier, including null, wins. The return relies on Parse having stored the
                // decoded value in properties.
                if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
                {
                    lazyParser.Parse("ConnID");
                }
                return properties.Contains("ConnID") ? (ConnectionId)properties["ConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
            }
            set { properties["ConnID"] = value; }
        }

        /// <summary>
        /// Property contains the number of Configuration Server that is to receive the message.
        /// </summary>
        public override string HomeLocation
        {
            // No parser lookup here: only a stored value or the NullValues default for string is
            // returned.
            get { return properties.Contains("HomeLocation") ? (string)properties["HomeLocation"] : (string)NullValues.GetDefault(typeof(string)); }
            set { properties["HomeLocation"] = value; }
        }

        /// <summary>
        /// Property contains a reason attribute with the period character (.) as the key-value separator, and the value itself as host names. Use of this attribute is optional.
        /// </summary>
        public override KeyValueCollection Reasons
        {
            get
            {
                // Same rule as ConnID: the first read may decode, later reads find the stored
                // collection and skip the parser.
                if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
                {
                    lazyParser.Parse("Reasons");
                }
                return properties.Contains("Reasons") ? (KeyValueCollection)properties["Reasons"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            }
            set { properties["Reasons"] = value; }
        }

        /// <summary>
        /// Property contains attributes for future extensions. Use of these attributes is optional.
        /// </summary>
        public override KeyValueCollection Extensions
        {
            get
            {
                // Decoded on demand like Reasons; assigning a value first means the parser's copy
                // is never read.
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
            // Example: built with the three-argument constructor there is no ReferenceID key, so
            // this returns null; after UpdateReference(42) it returns 42.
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
                // A stored value is returned at once; otherwise the parser may decode it, and a
                // name that is still missing yields null from HybridDictionary.
                if (properties.Contains(name)) return properties[name];
                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                return properties[name];
            }
            
            set
            {
                // Seven names are matched case-sensitively; any other name, including null, is
                // dropped silently. Null for ReferenceID or PrivateMsgID throws on the cast to
                // int, a wrong type throws for any name, and null is accepted for the string and
                // collection fields.
                if (string.Compare(name, "ReferenceID") == 0)
                {
                    properties[name] = (int)value;
                }
                else
                if (string.Compare(name, "PrivateMsgID") == 0)
                {
                    properties[name] = (int)value;
                }
                else
                if (string.Compare(name, "ThisDN") == 0)
                {
                    properties[name] = (string)value;
                }
                else
                if (string.Compare(name, "ConnID") == 0)
                {
                    properties[name] = (ConnectionId)value;
                }
                else
                if (string.Compare(name, "HomeLocation") == 0)
                {
                    properties[name] = (string)value;
                }
                else
                if (string.Compare(name, "Reasons") == 0)
                {
                    properties[name] = (KeyValueCollection)value;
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
            // True once a value is stored or still waiting in the parser, so it can be true before
            // the dictionary holds the key.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        public override string ToString(bool hide, bool truncate)
        {
            // All formatting is delegated to ToStringHelper, which receives this instance and the
            // two flags unchanged.
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }
}
