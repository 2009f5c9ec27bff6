#region Using Directives

using System;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.Internal;



#endregion

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Party
{
    /// <summary>
    /// The internal implementation of <c>RequestAlternateCall</c> interface.
    /// </summary>
    [Serializable]
    internal sealed class RequestAlternateCallData: RequestAlternateCall, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
         #region Auto-generated section

         /// <summary>
         /// Filled once by the static constructor and shared across instances. Keys must equal
         /// those used in properties, including "PreviousConnID".
         /// </summary>
         private static readonly System.Collections.Hashtable attrsInfo = new System.Collections.Hashtable();

         /// <summary>
         /// Only the parameterless constructor assigns this readonly field, so every other
         /// constructor chains to it.
         /// </summary>
         private readonly CodecLazyParser lazyParser;
         public CodecLazyParser LazyParser { get { return lazyParser; } }

         /// <summary>
         /// Lets enum-typed fields print by their TServer description.
         /// </summary>
         public string GetEnumDescription(Type enumType, int val)
         {
            return TServerEnumDescription.GetDescription(enumType, val);
         }
        #endregion

        #region Internal data

        /// <summary>
        /// Decoded and set values share this dictionary. A key holding null still counts as
        /// present.
        /// </summary>
        private readonly System.Collections.IDictionary properties = new HybridDictionary();
        #endregion



        /// <summary>
        /// Initializes a new empty instance of the <c>RequestAlternateCallData</c> class.
        /// </summary>
        public RequestAlternateCallData()
        {
            // Must run before any property is stored, which the chaining constructors guarantee.
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Initializes a new instance of the <c>RequestAlternateCallData</c> class with the specified parameters.
        /// </summary>
        /// <param name="thisDN">A directory number for which the operation is applicable.</param>
        /// <param name="connID">A connection ID of the original call. This is the value
        /// of the <c>ConnID</c> key sent to the client in the <c>EventEstablished</c> event,
        /// or similarly named key in other events.</param>
        /// <param name="previousConnID">A connection ID of the consultation call. This is the value
        /// of the <c>ConnID</c> key sent to the client in the <c>EventRinging</c> event,
        /// or similarly named key in other events.</param>
        /// <param name="reasons">&lt;b&gt;Optional.&lt;/b&gt; Reason codes for the operation. (<seealso cref="Torravan.Platform.Commons.Collections.KeyValueCollection"/>)</param>
        /// <param name="extensions">&lt;b&gt;Optional.&lt;/b&gt; Extension attributes, if any, to be used for this request.</param>
        public RequestAlternateCallData(System.String thisDN, ConnectionId connID, ConnectionId previousConnID, Torravan.Platform.Commons.Collections.KeyValueCollection reasons, Torravan.Platform.Commons.Collections.KeyValueCollection extensions) : this()
        {
            // Unlike the other two requests, ConnID here is the original call and PreviousConnID
            // the consultation call. Reasons and Extensions are stored even when null, which makes
            // them "present".
            properties["ThisDN"] = thisDN;
            properties["ConnID"] = connID;
            properties["PreviousConnID"] = previousConnID;
            properties["Reasons"] = reasons;
            properties["Extensions"] = extensions;
        }


        /// <summary>
        /// Runs once per type. PreviousConnID has its own wire id but uses the same connection-id
        /// codec as ConnID, so both are decoded lazily.
        /// </summary>
        static RequestAlternateCallData()
        {
            
            attrsInfo["ReferenceID"] = new AttributeInfo(typeof(System.Int32), "AttributeReferenceID", "2", false, false, true, false);
            attrsInfo["ThisDN"] = new AttributeInfo(typeof(System.String), "AttributeThisDN", "20", false, false, true, false);
            attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
            attrsInfo["PreviousConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributePreviousConnID", "10", false, false, true, false);
            attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
            attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
        }

        /// <summary>
        /// Initializes a new instance of the <c>RequestAlternateCallData</c> class with the mandatory parameters.
        /// </summary>
        /// <param name="thisDN">A directory number for which the operation is applicable.</param>
        /// <param name="connID">A connection ID of the original call.</param>
        /// <param name="previousConnID">A connection ID of the consultation call.</param>
        public RequestAlternateCallData(System.String thisDN, ConnectionId connID, ConnectionId previousConnID) : this()
        {
            // Only the three mandatory fields are stored. The optional ones stay absent and remain
            // available for lazy decoding.
            properties["ThisDN"] = thisDN;
            properties["ConnID"] = connID;
            properties["PreviousConnID"] = previousConnID;
        }



        /// <summary>
        /// The reference ID, used on client side.
        /// </summary>
        public override int ReferenceID
        {
            get
            {
                // Read from properties only. An encoded ReferenceID in a received message is not
                // decoded by this getter.
                if(properties.Contains("ReferenceID"))
                {
                    return (System.Int32)properties["ReferenceID"];
                }

                // Returns the Int32 default when unset. RetrieveReference checks the key so that
                // null can mean "not set".
                return (System.Int32)NullValues.GetDefault(typeof(System.Int32));;
            }
            set
            {
                properties["ReferenceID"] = value;
            }
        }


        /// <summary>
        /// A directory number for which the operation is applicable.
        /// </summary>
        public override System.String ThisDN
        {
            get
            {
                // Also reads properties only, so ThisDN has no lazy path.
                if(properties.Contains("ThisDN"))
                {
                    return (System.String)properties["ThisDN"];
                }

                return (System.String)NullValues.GetDefault(typeof(System.String));;
            }
            set
            {
                properties["ThisDN"] = value;
            }
        }


        /// <summary>
        /// A connection ID of the original call. This is the value
        /// of the <c>ConnID</c> key sent to the client in the <c>EventEstablished</c> event,
        /// or similarly named key in other events.
        /// </summary>
        public override ConnectionId ConnID
        {
            get
            {
                // The first read decodes the encoded value into properties. Later reads, or any
                // read after a set, skip the parser.
                if(lazyParser.HasAttribute("ConnID") && ! properties.Contains("ConnID"))
                {
                    lazyParser.Parse("ConnID");
                }

                if(properties.Contains("ConnID"))
                {
                    return (ConnectionId)properties["ConnID"];
                }

                return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));;
            }
            set
            {
                properties["ConnID"] = value;
            }
        }


        /// <summary>
        /// A connection ID of the consultation call. This is the value
        /// of the <c>ConnID</c> key sent to the client in the <c>EventRinging</c> event,
        /// or similarly named key in other events.
        /// </summary>
        public override ConnectionId PreviousConnID
        {
            get
            {
                // Same lazy rule as ConnID. Assigning PreviousConnID first stops the encoded value
                // from being decoded.
                if(lazyParser.HasAttribute("PreviousConnID") && ! properties.Contains("PreviousConnID"))
                {
                    lazyParser.Parse("PreviousConnID");
                }

                if(properties.Contains("PreviousConnID"))
                {
                    return (ConnectionId)properties["PreviousConnID"];
                }

                return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));;
            }
            set
            {
                properties["PreviousConnID"] = value;
            }
        }


        /// <summary>
        /// &lt;b&gt;Optional.&lt;/b&gt; Reason codes for the operation.
        /// </summary>
        public override Torravan.Platform.Commons.Collections.KeyValueCollection Reasons
        {
            get
            {
                // Optional field. Absent and not encoded gives the null default.
                if(lazyParser.HasAttribute("Reasons") && ! properties.Contains("Reasons"))
                {
                    lazyParser.Parse("Reasons");
                }

                if(properties.Contains("Reasons"))
                {
                    return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["Reasons"];
                }

                return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));;
            }
            set
            {
                properties["Reasons"] = value;
            }
        }


        /// <summary>
        /// &lt;b&gt;Optional.&lt;/b&gt; Extension attributes, if any, to be used for this request.
        /// </summary>
        public override Torravan.Platform.Commons.Collections.KeyValueCollection Extensions
        {
            get
            {
                // Decoded at most once, and only when not already stored.
                if(lazyParser.HasAttribute("Extensions") && ! properties.Contains("Extensions"))
                {
                    lazyParser.Parse("Extensions");
                }

                if(properties.Contains("Extensions"))
                {
                    return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["Extensions"];
                }

                return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));;
            }
            set
            {
                properties["Extensions"] = value;
            }
        }




        #region IDataSupport members

        /// <summary>
        /// Gets the properties collection used to identify attributes of an object.
        /// </summary>
        /// <value>A collection of attribute-value pairs.</value>
        public System.Collections.IDictionary Properties { get { return properties; } }



        /// <summary>
        /// Gets a hashtable of attribute names to their info (type, codec etc).
        /// </summary>
        /// <value>Mapping between attribute names and their info.</value>
        public System.Collections.IDictionary AttrsInfo { get { return attrsInfo; } }
        #endregion


        #region IEndpointSupport members

        /// <summary>
        /// Gets or sets endpoint for the message. The setter has been introduced for backward compatibility.
        /// It shouldn't be used in conjunction with the getter, because getter always
        /// returns immutable Endpoint object, while setter is actually setting
        /// external endpoint property.
        /// </summary>
        Endpoint IEndpointSupport.Endpoint
        {
            // The getter returns the base endpoint and the setter writes end_point, so the two
            // need not agree.
            get { return base.Endpoint; }
            set { end_point = value; }
        }
        #endregion

        #region IProtocolDescriptionSupport members

        /// <summary>
        /// Sets protocol description.
        /// </summary>
        /// <param name="pd">The protocol description to set.</param>
        public void SetProtocolDescription(ProtocolDescription pd)
        {
            // Saved on the base message for code outside this class.
            protocolDescr = pd;
        }
        #endregion

        #region IUpdatableProtocolId members

        /// <summary>
        /// Sets protocol ID.
        /// </summary>
        /// <param name="prot_id">The protocol description identifier to set.</param>
        public void SetProtocolId(int prot_id)
        {
            protId = prot_id;
        }
        #endregion

        #region Custom packagers support.

        /// <summary>
        /// Gets list with custom packagers.
        /// </summary>
        /// <returns>List with custom packagers.</returns>
        public System.Collections.IList CustomPackagers { get { return packagers; } }
        System.Collections.ArrayList packagers;
        #endregion

        #region IReferenceable members

        /// <summary>
        /// Gets message reference.
        /// </summary>
        /// <returns>The message reference.</returns>
        public object RetrieveReference()
        {
           // Null rather than 0 marks a missing reference, so callers can distinguish it from a
           // reference of 0.
           if ( !properties.Contains("ReferenceID"))
              return null;
           return ReferenceID;
        }


        /// <summary>
        /// Updates message reference.
        /// </summary>
        /// <param name="reference">The message reference.</param>
        public void UpdateReference(object reference)
        {
            // Null leaves the current ReferenceID unchanged. A non-int object throws on the cast.
            if(reference == null ) return;
            ReferenceID = (int)reference;
        }
        #endregion


        /// <summary>
        /// Gets or sets the custom attribute.
        /// </summary>
        /// <value>The <c>System.Object</c> instance.</value>
        /// <param name="name">The name of custom attribute.</param>
        public override object this[string name]
        {
            get
            {
                // A stored value is returned first, so a set overrides the encoded copy without
                // decoding it.
                if ( properties.Contains( name ))
                {
                    return properties[name];
                }

                if(lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }

                // Unknown names yield null from the dictionary rather than an exception.
                return properties[name];

            }
            set
            {
                
// Names are compared case-sensitively. The casts throw for a wrong type, and for null where Int32
// is expected.
if(String.Compare(name, "ReferenceID", false) == 0){
                properties[name] = (System.Int32)value;
                
                return;
                }
if(String.Compare(name, "ThisDN", false) == 0){
                properties[name] = (System.String)value;
                
                return;
                }
if(String.Compare(name, "ConnID", false) == 0){
                properties[name] = (ConnectionId)value;
                
                return;
                }
if(String.Compare(name, "PreviousConnID", false) == 0){
                properties[name] = (ConnectionId)value;
                
                return;
                }
if(String.Compare(name, "Reasons", false) == 0){
                properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
                
                return;
                }
// Final branch, with no return. Any later branch needs one. Names matching nothing are silently
// not stored.
if(String.Compare(name, "Extensions", false) == 0){
                properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
                
                }


            }


        }

        /// <summary>
        /// Determines whether it contains attribute with specified name
        /// in its collection of attributes.
        /// </summary>
        /// <param name="name">Attribute name.</param>
        /// <returns>
        /// <b>True</b> if the attribute is present, <b>false</b> otherwise.
        /// </returns>
        public override bool Contains(string name)
        {
            // Counts attributes that are still encoded without decoding them.
            return properties.Contains(name) ||
                lazyParser.HasAttribute(name);
        }
#region ToString() redifinition.

        /// <summary>
        /// Creates a string representation of the RequestAlternateCallData instance, based on
        /// its inner properties values
        /// </summary>
        /// <returns>A string representation of the RequestAlternateCallData instance.</returns>

        public override string ToString(bool hide, bool truncate)
        {
        // The string is built from properties and attrsInfo; hide and truncate are forwarded as
        // given.
        return ToStringHelper.ToString(this, hide, truncate);                
        }
#endregion
    }
}
