/*
 * Holds the fields of a stop-call-monitoring request, only a reference ID and Extensions, in a
 * name-keyed dictionary shared by the typed properties, the indexer and the codec layer.
 * Extensions is decoded by the CodecLazyParser on first read; the reference ID is read and
 * replaced through RetrieveReference and UpdateReference.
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
    sealed class RequestStopCallMonitoringData : RequestStopCallMonitoring, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        /// <summary>
        /// Filled once by the static constructor and shared by all instances through AttrsInfo.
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
        
        readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

        /// <summary>
        /// The constructor taking extensions chains here so the parser is ready before the
        /// dictionary is written.
        /// </summary>
        public RequestStopCallMonitoringData() 
        {
            lazyParser = new CodecLazyParser(this);
        }

        public RequestStopCallMonitoringData(KeyValueCollection extensions) :this()
        {
            // Passing null still creates the key, so the Extensions getter returns null without
            // asking the parser.
            properties["Extensions"] = extensions;
        }
        
        static RequestStopCallMonitoringData()
        {
            attrsInfo = new Hashtable();
            attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
            // Only two names are described, matching the two names the indexer setter accepts.
            attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
        }
        /// <summary>
        /// <font color="red"><b>Warning!</b></font> <i>This is system property and generally should not be changed by the user</i>.
        /// Property contains a reference ID used to track the response of the server to the corresponding request.
        /// </summary>
        public override int ReferenceID
        {
            // With no stored key this returns the NullValues default for int, never the parser's
            // copy.
            get { return properties.Contains("ReferenceID") ? (int)properties["ReferenceID"] : (int)NullValues.GetDefault(typeof(int)); }
            set { properties["ReferenceID"] = value; }
        }

        /// <summary>
        /// Property contains attributes for future extensions. Use of these attributes is optional.
        /// </summary>
        public override KeyValueCollection Extensions
        {
            get
            {
                // The parser is consulted only while the dictionary lacks the key, so a decode is
                // attempted at most until something is stored; the return relies on Parse writing
                // into properties.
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
            // Returns null rather than a default, so a caller can tell an unset ID from a stored
            // one.
            if(!properties.Contains("ReferenceID")) return null;
            return ReferenceID;
        }

        public void UpdateReference(object reference)
        {
            // A null reference is ignored; a non-int object throws on the cast.
            if (reference == null) return;
            ReferenceID = (int)reference;
        }

        public override object this[string name]
        {
            get
            {
                // Falls through to null for an unknown name, because HybridDictionary returns null
                // for missing keys.
                if (properties.Contains(name)) return properties[name];
                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                return properties[name];
            }
            
            set
            {
                // Any name other than these two is silently ignored, and null for ReferenceID
                // throws on the cast to int.
                if (string.Compare(name, "ReferenceID") == 0)
                {
                    properties[name] = (int)value;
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
            // Reports a field as present even before the parser has decoded it.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }
}
