/*
 * Carries a do-not-disturb-on request's attributes in a single dictionary keyed by attribute name,
 * used alike by the typed properties, the string indexer and the reference methods. The
 * parameterless constructor, which the others chain to, creates a CodecLazyParser. Extension, the
 * indexer and Contains consult it, so decoding waits until an attribute is first read. A static
 * table describes the four attributes, and unset ones read as NullValues defaults.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.AgentManagement
{
    /// <summary>
    /// Generated from &lt;RequestDoNotDisturbOn&gt;.
    /// </summary>
    [Serializable]
    internal sealed class RequestDoNotDisturbOnData : RequestDoNotDisturbOn, IDataSupport, IEndpointSupport,
        IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        /// <summary>
        /// One table for the whole type, filled by the static constructor and returned by
        /// AttrsInfo.
        /// </summary>
        private static readonly Hashtable attrsInfo;
        /// <summary>
        /// Created in the parameterless constructor; the other constructors run it through this()
        /// before storing values, so it is never missing afterwards.
        /// </summary>
        private readonly CodecLazyParser lazyParser;

        public CodecLazyParser LazyParser
        {
            get { return lazyParser; }
        }

        #region IMessage support
        public string GetEnumDescription(Type enumType, int val)
        {
            return InteractionServerEnumDescription.GetDescription(enumType, val);
        }
        #endregion

        /// <summary>
        /// Holds each attribute value under its attrsInfo name; a missing key stands for unset or
        /// not yet parsed.
        /// </summary>
        private readonly IDictionary properties = new HybridDictionary();
      
        public RequestDoNotDisturbOnData()
        {
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// All three arguments are stored even when null, so their keys exist: Contains reports
        /// them and Extension is not parsed lazily.
        /// </summary>
        public RequestDoNotDisturbOnData(int proxyClientId, KeyValueCollection extension, ReasonInfo reason) : this()
        {
            properties["ProxyClientId"] = proxyClientId;
            properties["Extension"] = extension;
            properties["Reason"] = reason;
        }

        static RequestDoNotDisturbOnData()
        {
            // Runs once for the type. Each entry gives a CLR type, a wire name and an id string;
            // Reason has an empty id and the shorter form, and only Extension uses KeyValueCodec.
            attrsInfo = new Hashtable();
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "attr_ref_id", "2", false, false, true, false);
            attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int), "attr_prxy_client_id", "51", false, false, true, false);
            attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
            attrsInfo["Reason"] = new AttributeInfo(typeof(ReasonInfo), "Reason", "", false, true);
        }

        /// <summary>
        /// Stores Reason alone; ReferenceId, ProxyClientId and Extension are absent and return
        /// NullValues defaults until set.
        /// </summary>
        public RequestDoNotDisturbOnData(ReasonInfo reason) : this()
        {
            properties["Reason"] = reason;
        }

        #region Properties

        public override int ReferenceId
        {
            get
            {
                // Testing presence first avoids unboxing the null a missing key returns, which
                // would throw; unset ids give the NullValues default.
                if (properties.Contains("ReferenceId"))
                {
                    return (int)properties["ReferenceId"];
                }
                
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["ReferenceId"] = value;
            }
        }

        
        public override int ProxyClientId
        {
            get
            {
                if (properties.Contains("ProxyClientId"))
                {
                    return (int)properties["ProxyClientId"];
                }
                
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["ProxyClientId"] = value;
            }
        }

        
        public override KeyValueCollection Extension
        {
            get
            {
                // Parsing happens only when the parser knows Extension and no value is stored, so
                // a value from a constructor or the setter is kept; the other typed properties do
                // not parse.
                if (lazyParser.HasAttribute("Extension") && !properties.Contains("Extension"))
                {
                    lazyParser.Parse("Extension");
                }

                if (properties.Contains("Extension"))
                {
                    return (KeyValueCollection)properties["Extension"];
                }
                
                return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            }
            set
            {
                properties["Extension"] = value;
            }
        }

        
        public override ReasonInfo Reason
        {
            get
            {
                if (properties.Contains("Reason"))
                {
                    return (ReasonInfo)properties["Reason"];
                }
                
                return (ReasonInfo)NullValues.GetDefault(typeof(ReasonInfo));
            }
            set
            {
                properties["Reason"] = value;
            }
        }

        
        /// <summary>
        /// Exposes the live dictionary itself, so changes through it reach every getter and the
        /// indexer.
        /// </summary>
        public IDictionary Properties
        {
            get
            {
                return properties;
            }
        }
        

        public IDictionary AttrsInfo
        {
            get
            {
                return attrsInfo;
            }
        }
        #endregion
        #region IMessage Members

        /// <summary>
        /// Reads go through the base Endpoint property; writes set the inherited end_point field
        /// directly.
        /// </summary>
        Endpoint IEndpointSupport.Endpoint
        {
            get { return base.Endpoint; }
            set { end_point = value; }
        }

        public void SetProtocolDescription(ProtocolDescription pd)
        {
            this.protocolDescr = pd;
        }
      
        public void SetProtocolId(int prot_id)
        {
            this.protId = prot_id;
        }

        public IList CustomPackagers
        {
            get { return packagers; }
        }
        #endregion

        #region IReferenceable Members

        public object RetrieveReference()
        {
            // Null means no id was ever stored, which the NullValues default could not express;
            // otherwise the boxed ReferenceId.
            if (!properties.Contains("ReferenceId"))
            {
                return null;
            }

            return ReferenceId;
        }

        public void UpdateReference(object reference)
        {
            // Null is ignored and the current id kept; a non-int value throws InvalidCastException
            // on unboxing. Example: UpdateReference(8) makes RetrieveReference() return 8.
            if (reference == null)
            {
                return;
            }

            ReferenceId = (int)reference;
        }
        #endregion

        #region IDataSupport Members

        public override object this[string name]
        {
            get
            {
                // A stored value is returned at once; failing that, a name the parser knows is
                // parsed and looked up again. A name that is neither stored nor known to the
                // parser returns null, as HybridDictionary returns null for missing keys.
                if (properties.Contains(name))
                {
                    return properties[name];
                }
        
                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
        
                return properties[name];
            }
            set 
            {
                // Three names are recognised, case-sensitively, each with a cast to its type, so a
                // wrong type throws InvalidCastException. Reason and any other name store nothing:
                // this["ReferenceId"] = 9 stores 9, while this["Reason"] = r leaves the dictionary
                // as it was.
                if (string.Compare(name, "ReferenceId") == 0)
                {
                    properties[name] = (int)value;
                }
                else if (string.Compare(name, "ProxyClientId") == 0)
                {
                    properties[name] = (int)value;
                }
                else if (string.Compare(name, "Extension") == 0)
                {
                    properties[name] = (KeyValueCollection)value;
                }
            }
        }

        public override bool Contains(string name)
        {
            // True when the name is stored or the parser knows it; this check never parses.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }
        #endregion

        #region IProtocolDescriptionSupport && IUpdatableProtocolId Members
        private System.Collections.ArrayList packagers;
        #endregion

        #region ToString() methods

        /// <summary>
        /// This function behaves like ToString() method except the fact that
        /// it supports means to hide user data and to truncate a string representation
        /// if ever it's too long.
        /// </summary>
        /// <param name="hide">A boolean indicating whether or not to hide user data
        /// that could be present in message attributes.</param>
        /// <param name="truncate">A boolean indicating whether to truncate a string
        /// representation of the message if ever it's too long.</param>
        /// <returns>A string representing a message with potentially
        /// some user data hidden and truncated.</returns>
        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }
        #endregion
    }
}
