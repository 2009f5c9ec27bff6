/*
 * Holds the fields of a start-call-monitoring request in a name-keyed dictionary that the typed
 * properties, the string indexer and the codec layer all share. A static table describes each
 * field's type, attribute name and id. A CodecLazyParser built over this instance decodes
 * Extensions only when it is first read. Typed getters fall back to NullValues defaults for absent
 * keys, while the indexer returns null.
 */
using System;
using System.Collections;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using Torravan.Platform.Voice.Protocols.TServer;


namespace Torravan.Platform.Voice.Protocols.TServer.Requests.CallMonitoring
{
    [System.Serializable]
    sealed class RequestStartCallMonitoringData : RequestStartCallMonitoring, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        /// <summary>
        /// Built once by the static constructor and shared by every instance; AttrsInfo returns
        /// this same table, so a change to it affects all requests of this type.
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
        /// HybridDictionary accepts null values, so a key can be present with a null value;
        /// Contains then reports true and the lazy parser is skipped for that name.
        /// </summary>
        readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

        /// <summary>
        /// The other constructors chain here, so lazyParser exists before any field is stored.
        /// </summary>
        public RequestStartCallMonitoringData() 
        {
            lazyParser = new CodecLazyParser(this);
        }

                    
        public RequestStartCallMonitoringData(RegModeMask regModeMask, KeyValueCollection extensions) :this()
        {
            properties["RegModeMask"] = regModeMask;
            properties["Extensions"] = extensions;
        }
        
        static RequestStartCallMonitoringData()
        {
            attrsInfo = new Hashtable();
            attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
            attrsInfo["RegModeMask"] = new AttributeInfo(typeof(RegModeMask), "AttributeRegisterMode", "49", false, false, true, false);
            // Extensions is the only entry here with a codec, KeyValueCodec, and it is the only
            // property below that goes through the lazy parser.
            attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
        }
        public RequestStartCallMonitoringData(RegModeMask regModeMask) :this()
        {
            properties["RegModeMask"] = regModeMask;
        }
            /// <summary>
        /// <font color="red"><b>Warning!</b></font> <i>This is system property and generally should not be changed by the user</i>.
        /// Property contains a reference ID used to track the response of the server to the corresponding request.
        /// </summary>
        public override int ReferenceID
        {
            // Reads only the dictionary: with no stored ReferenceID it returns the NullValues
            // default for int, while RetrieveReference returns null for the same state.
            get { return properties.Contains("ReferenceID") ? (int)properties["ReferenceID"] : (int)NullValues.GetDefault(typeof(int)); }
            set { properties["ReferenceID"] = value; }
        }

        public override RegModeMask RegModeMask
        {
            get { return properties.Contains("RegModeMask") ? (RegModeMask)properties["RegModeMask"] : (RegModeMask)NullValues.GetDefault(typeof(RegModeMask)); }
            set { properties["RegModeMask"] = value; }
        }

        /// <summary>
        /// Property contains attributes for future extensions. Use of these attributes is optional.
        /// </summary>
        public override KeyValueCollection Extensions
        {
            get
            {
                // Decodes on first read only if nothing is stored yet; a value set earlier, even
                // null, wins. The return below relies on Parse having put the result into
                // properties.
                if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
                {
                    lazyParser.Parse("Extensions");
                }
                return properties.Contains("Extensions") ? (KeyValueCollection)properties["Extensions"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            }
            set { properties["Extensions"] = value; }
        }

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
            // Example: after new RequestStartCallMonitoringData(mask) there is no ReferenceID key,
            // so this returns null; after UpdateReference(7) it returns 7 boxed.
            if(!properties.Contains("ReferenceID")) return null;
            return ReferenceID;
        }

        public void UpdateReference(object reference)
        {
            // Null keeps the current ID; a non-int object makes the cast throw.
            if (reference == null) return;
            ReferenceID = (int)reference;
        }

        public override object this[string name]
        {
            get
            {
                // A stored value wins; for a name still absent after parsing, HybridDictionary
                // yields null instead of throwing.
                if (properties.Contains(name)) return properties[name];
                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                return properties[name];
            }
            
            set
            {
                // Names are matched case-sensitively; any other name, null included, is dropped
                // without error. The casts throw for a value of the wrong type, and for null where
                // the target type is int.
                if (string.Compare(name, "ReferenceID") == 0)
                {
                    properties[name] = (int)value;
                }
                else
                if (string.Compare(name, "RegModeMask") == 0)
                {
                    properties[name] = (RegModeMask)value;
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
            // True for values stored or still waiting in the parser, so true does not mean the
            // value has been decoded.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }
}
