/*
 * Carries the fields of a stop-processing request as values in a name-keyed dictionary, so that
 * codec code can read and fill them by name. A static table maps each field name to an
 * AttributeInfo. Each instance keeps its values in one HybridDictionary, and the typed properties,
 * the string indexer and the reference methods all share it. Extension can instead come from a
 * CodecLazyParser that every constructor creates; it is parsed only when first read while still
 * absent from the dictionary. A field that was never set reads back as a NullValues default, but
 * RetrieveReference reports a missing ReferenceId as null.
 */
namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Xml.Serialization;    
    
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal;
    using Torravan.Platform.Commons.Collections;
    
    /// <summary>
    /// <br>Required permission: None.</br>
    /// 
    /// <p>Sent by IRE or ICA clients.</p>
    /// 
    /// <p>Stops the Interaction (unconditionally terminates the Interaction 
    /// processing), deletes all Interaction data, and causes it to no longer exist.</p> 
    /// </summary>
    [Serializable]
    internal sealed class RequestStopProcessingData : RequestStopProcessing, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        #region Inner message attributes and initialization
        /// <summary>
        /// One table shared by every instance. The static constructor fills it once, and AttrsInfo
        /// hands out this same object rather than a copy.
        /// </summary>
        private static readonly System.Collections.Hashtable attrsInfo = new System.Collections.Hashtable();

        static RequestStopProcessingData()
        {   
            // Each entry pairs a property name with its CLR type, a string name and a string code,
            // plus the flags that AttributeInfo defines. The keys here must match the keys used in
            // properties and in the indexer setter.
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(System.Int32), "attr_ref_id", "2", false, false, true, false);
            attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(System.Int32), "attr_prxy_client_id", "51", false, false, true, false);
            // Extension is the only entry built as CodecAttributeInfo with KeyValueCodec, and it
            // is the only property whose getter consults the lazy parser.
            attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "attr_extension", "89", false, false, true, false);
            attrsInfo["InteractionId"] = new AttributeInfo(typeof(System.String), "attr_itx_id", "3", false, false, true, false);
            // Reason is registered through the shorter AttributeInfo constructor, unlike the other
            // four entries.
            attrsInfo["Reason"] = new AttributeInfo(typeof(ReasonInfo), "Reason", "", false, true);
        }

        #endregion

        #region Constructors
        
        public RequestStopProcessingData() : base()
        {
            // The parser is bound to this instance. Both other constructors chain here first, so
            // lazyParser is never null once any constructor has finished.
            lazyParser = new CodecLazyParser(this);
        }

 
        /// <summary>
        /// Stores every argument, including null references, so Contains reports these keys as
        /// present. ReferenceId stays absent until it is set or UpdateReference is called.
        /// </summary>
        public RequestStopProcessingData(
            System.Int32 proxyClientId, 
            Torravan.Platform.Commons.Collections.KeyValueCollection extension, 
            System.String interactionId, 
            ReasonInfo reason) : this()
        {       
            properties["ProxyClientId"] = proxyClientId;
            // If null is stored here, properties.Contains("Extension") becomes true, so the
            // Extension getter returns null without asking the parser.
            this.properties["Extension"] = extension; 
            properties["InteractionId"] = interactionId;
            properties["Reason"] = reason;
        }


        /// <summary>
        /// Leaves ProxyClientId and Extension unset; their getters then fall back to the NullValues
        /// default.
        /// </summary>
        public RequestStopProcessingData(
            System.String interactionId, 
            ReasonInfo reason) : this()
        {       
            properties["InteractionId"] = interactionId;
            properties["Reason"] = reason;
        }
        #endregion
        
        #region Properties

        public override System.Int32 ReferenceId
        {
            get 
            {
                // Only the dictionary is checked: an unset ReferenceId reads as the NullValues
                // default for Int32 and cannot be told apart from a stored value equal to it.
                // RetrieveReference makes that distinction.
                if(properties.Contains("ReferenceId"))
                {
                    return (System.Int32)properties["ReferenceId"];
                }
                    return (System.Int32) NullValues.GetDefault(typeof(System.Int32));
            }
            set 
            {
                properties["ReferenceId"] = value;
            }
        }

        public override System.Int32 ProxyClientId
        {
            get 
            {
                if(properties.Contains("ProxyClientId"))
                {
                    return (System.Int32)properties["ProxyClientId"];
                }
                    return (System.Int32) NullValues.GetDefault(typeof(System.Int32));
            }
            set 
            {
                properties["ProxyClientId"] = value;
            }
        }

        public override Torravan.Platform.Commons.Collections.KeyValueCollection Extension
        {
            get
            {
                // Parse runs only while the key is missing from properties, so a value assigned
                // through the setter, even null, is returned as it is and the parser is not
                // consulted.
                if(lazyParser.HasAttribute("Extension")
                    && !properties.Contains("Extension"))
                {
                lazyParser.Parse("Extension");
                }

                if(properties.Contains("Extension"))
                {
                    return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["Extension"];
                }
                return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));            
            }
            
            set 
            {
                properties["Extension"] = value;
            }
        }

        public override System.String InteractionId
        {
            get 
            {
                if(properties.Contains("InteractionId"))
                {
                    return (System.String)properties["InteractionId"];
                }
                    return (System.String) NullValues.GetDefault(typeof(System.String));
            }
            set 
            {
                properties["InteractionId"] = value;
            }
        }

        public override ReasonInfo Reason
        {
            get 
            {
                if(properties.Contains("Reason"))
                {
                    return (ReasonInfo)properties["Reason"];
                }
                    return (ReasonInfo) NullValues.GetDefault(typeof(ReasonInfo));
            }
            set 
            {
                properties["Reason"] = value;
            }
        }

        /// <summary>
        /// Returns the live dictionary. Writes made through it skip the type casts that the indexer
        /// setter applies.
        /// </summary>
        public System.Collections.IDictionary Properties
        {
            get { return properties; }
        }  
        
        /// Dynamic list of attributes
        public System.Collections.IDictionary AttrsInfo
        {
            get { return RequestStopProcessingData.attrsInfo; }
        }
        #endregion 

        #region Private Members
        private readonly CodecLazyParser lazyParser;
        /// <summary>
        /// Created by a field initializer, so it exists before any constructor body runs and stores
        /// values.
        /// </summary>
        private readonly System.Collections.IDictionary properties = new System.Collections.Specialized.HybridDictionary();
        private System.Collections.ArrayList packagers;        
        #endregion        

        #region IDataSupport interface Mambers

        public CodecLazyParser LazyParser
        {
            get { return lazyParser; }
        }

        public string GetEnumDescription(System.Type enumType, int val)
        {
            return InteractionServerEnumDescription.GetDescription(enumType, val);
        }

        Endpoint IEndpointSupport.Endpoint
        {
            // The getter reads base.Endpoint, while the setter writes the base field end_point
            // directly.
            get { return base.Endpoint; }
            set { end_point = value; }
        }

        public void SetProtocolDescription(ProtocolDescription pd)
        {
            // Stores into a field inherited from the base class; this class does not read it back.
            protocolDescr = pd;
        }

        public void SetProtocolId(int prot_id)
        {
            protId = prot_id;
        }
                
        /// Dynamic list of custom packagers
        public System.Collections.IList CustomPackagers { get { return packagers; }}

        public object RetrieveReference()
        {  
            // Returns null when ReferenceId was never stored, and otherwise the boxed Int32, so a
            // stored value is distinguishable from an absent one.
            if (!properties.Contains("ReferenceId"))
            {
                return null;
            }

            return this.ReferenceId;
        }

        public void UpdateReference(object reference)
        {
            // A null reference leaves any stored ReferenceId unchanged.
            if (reference == null)
            {
                return;
            }
            // This is an unboxing cast: a boxed long such as 5L throws InvalidCastException here
            // rather than being converted.
            properties["ReferenceId"] = (System.Int32)reference;
        }
        #endregion
    
        #region Class Interface

        /// <summary>
        /// The getter returns a stored value first. Otherwise it lets the parser parse the name,
        /// then reads the dictionary again; a name that is in neither place yields null from
        /// HybridDictionary.
        /// </summary>
        public override object this[string name]
        {
            get
            {
                // Check whether it is already parsed
                if (properties.Contains(name))
                {
                    return properties[name];
                }
                
                // Check whether it is lazy parsed             
                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }

                return properties[name];
            }
            set
            {
                
                // String.Compare is case-sensitive here, so "referenceid" matches no branch. A
                // name that matches no branch leaves properties unchanged.
                if (String.Compare(name, "ReferenceId") == 0)
                {
                    // Unboxing null or a value of another type, such as a boxed long, throws
                    // before anything is stored.
                    properties[name] = (System.Int32)value;
                }
                

                if (String.Compare(name, "ProxyClientId") == 0)
                {
                    properties[name] = (System.Int32)value;
                }
                

                if (String.Compare(name, "Extension") == 0)
                {
                    properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
                }
                

                if (String.Compare(name, "InteractionId") == 0)
                {
                    properties[name] = (System.String)value;
                }
                            }
        }

        public override bool Contains(string name)
        {
            // True for a key that is stored with a null value, and for one that the parser only
            // reports as available but has not yet parsed.
            return properties.Contains(name)
                || lazyParser.HasAttribute(name);
        }

        #endregion 
        /// <summary>
        /// Returns string that represents the instance
        /// Surpasses Object.ToString method
        /// </summary>
        /// <param name="hide">Indicates whether to hide senitive information</param>
        /// <param name="truncate">Indicates whether to hide truncate string</param>
        /// <returns>String that represents the instance</returns>
        public override string ToString(bool hide, bool truncate)
        {
            // The hide and truncate flags are passed through unchanged, and the formatting itself
            // happens in ToStringHelper.
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }
}
