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
    /// The internal implementation of <c>RequestCompleteTransfer</c> interface.
    /// </summary>
    [Serializable]
    internal sealed class RequestCompleteTransferData: RequestCompleteTransfer, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
         #region Auto-generated section

         /// <summary>
         /// Shared by every instance and filled once by the static constructor. Its keys must match
         /// the keys used in properties, or lazy parsing and ToString will not find the attribute.
         /// </summary>
         private static readonly System.Collections.Hashtable attrsInfo = new System.Collections.Hashtable();

         /// <summary>
         /// Created in the instance constructor with this object as its target. It is readonly, so
         /// the other constructors must chain to this() or it stays null and every lazy getter
         /// throws.
         /// </summary>
         private readonly CodecLazyParser lazyParser;
         public CodecLazyParser LazyParser { get { return lazyParser; } }

         /// <summary>
         /// Maps an enum value to its display text through the TServer description table, so enum
         /// fields print by name rather than as raw integers.
         /// </summary>
         public string GetEnumDescription(Type enumType, int val)
         {
            return TServerEnumDescription.GetDescription(enumType, val);
         }
        #endregion

        #region Internal data

        /// <summary>
        /// Holds every decoded or explicitly set field, keyed by the same case-sensitive names as
        /// attrsInfo. A key present with a null value counts as set, so Contains reports it and the
        /// getters return null rather than the default.
        /// </summary>
        private readonly System.Collections.IDictionary properties = new HybridDictionary();
        #endregion



        /// <summary>
        /// Initializes a new empty instance of the <c>RequestCompleteTransferData</c> class.
        /// </summary>
        public RequestCompleteTransferData()
        {
            // Every other constructor chains here, so the parser exists before any property is
            // stored or read.
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Initializes a new instance of the <c>RequestCompleteTransferData</c> class with the specified parameters.
        /// </summary>
        /// <param name="thisDN">A directory number for which the operation is applicable.</param>
        /// <param name="connID">A connection ID of the consultation call. This is the value
        /// of the <c>ConnID</c> key sent to the client in the <c>EventRinging</c> event,
        /// or similarently named key in other events.</param>
        /// <param name="transferConnID">A connection ID of the original call. This is the value
        /// of the <c>ConnID</c> key sent to the client in the <c>EventEstablished</c> event,
        /// or similarly named key in other events.</param>
        /// <param name="reasons">&lt;b&gt;Optional.&lt;/b&gt; Reason codes for the operation. (<seealso cref="Torravan.Platform.Commons.Collections.KeyValueCollection"/>)</param>
        /// <param name="extensions">&lt;b&gt;Optional.&lt;/b&gt; Extension attributes, if any, to be used for this request.</param>
        public RequestCompleteTransferData(System.String thisDN, ConnectionId connID, ConnectionId transferConnID, Torravan.Platform.Commons.Collections.KeyValueCollection reasons, Torravan.Platform.Commons.Collections.KeyValueCollection extensions) : this()
        {
            // All five keys are written even when reasons or extensions is null.
            // Contains("Reasons") is then true, and the getter returns the stored null without
            // consulting the parser.
            properties["ThisDN"] = thisDN;
            properties["ConnID"] = connID;
            properties["TransferConnID"] = transferConnID;
            properties["Reasons"] = reasons;
            properties["Extensions"] = extensions;
        }


        /// <summary>
        /// Runs once per type before first use. The string in each entry is the wire attribute id
        /// that the codec layer matches. ConnID and TransferConnID use the connection-id codec and
        /// the two collections use the key-value codec, which makes them eligible for lazy
        /// decoding.
        /// </summary>
        static RequestCompleteTransferData()
        {
            
            attrsInfo["ReferenceID"] = new AttributeInfo(typeof(System.Int32), "AttributeReferenceID", "2", false, false, true, false);
            attrsInfo["ThisDN"] = new AttributeInfo(typeof(System.String), "AttributeThisDN", "20", false, false, true, false);
            attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
            attrsInfo["TransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeTransferConnID", "11", false, false, true, false);
            attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
            attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
        }

        /// <summary>
        /// Initializes a new instance of the <c>RequestCompleteTransferData</c> class with the mandatory parameters.
        /// </summary>
        /// <param name="thisDN">A directory number for which the operation is applicable.</param>
        /// <param name="connID">A connection ID of the consultation call.</param>
        /// <param name="transferConnID">A connection ID of the original call.</param>
        public RequestCompleteTransferData(System.String thisDN, ConnectionId connID, ConnectionId transferConnID) : this()
        {
            // Only the mandatory keys are stored here. Reasons and Extensions stay absent, so
            // their getters fall back to the parser and then to the null default.
            properties["ThisDN"] = thisDN;
            properties["ConnID"] = connID;
            properties["TransferConnID"] = transferConnID;
        }



        /// <summary>
        /// The reference ID, used on client side.
        /// </summary>
        public override int ReferenceID
        {
            // Read only from properties and never from the parser. A value still encoded in a
            // received message is not visible here until something stores it.
            get
            {
                if(properties.Contains("ReferenceID"))
                {
                    return (System.Int32)properties["ReferenceID"];
                }

                // Used when the key is absent, which leaves 0 and "never set" indistinguishable
                // here. RetrieveReference tests the key itself for that reason.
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
        /// A connection ID of the consultation call. This is the value
        /// of the <c>ConnID</c> key sent to the client in the <c>EventRinging</c> event,
        /// or similarently named key in other events.
        /// </summary>
        public override ConnectionId ConnID
        {
            // Decodes on first read only. If the key is already present, an explicit set or an
            // earlier parse wins and the encoded bytes are not decoded again.
            get
            {
                if(lazyParser.HasAttribute("ConnID") && ! properties.Contains("ConnID"))
                {
                    // Parse is expected to store the decoded value under "ConnID" in properties.
                    // The check below reads it from there.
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
        /// A connection ID of the original call. This is the value
        /// of the <c>ConnID</c> key sent to the client in the <c>EventEstablished</c> event,
        /// or similarly named key in other events.
        /// </summary>
        public override ConnectionId TransferConnID
        {
            get
            {
                if(lazyParser.HasAttribute("TransferConnID") && ! properties.Contains("TransferConnID"))
                {
                    // Same first-read decoding as ConnID. Setting TransferConnID beforehand stops
                    // the encoded value from ever being decoded.
                    lazyParser.Parse("TransferConnID");
                }

                if(properties.Contains("TransferConnID"))
                {
                    return (ConnectionId)properties["TransferConnID"];
                }

                return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));;
            }
            set
            {
                properties["TransferConnID"] = value;
            }
        }


        /// <summary>
        /// &lt;b&gt;Optional.&lt;/b&gt; Reason codes for the operation.
        /// </summary>
        public override Torravan.Platform.Commons.Collections.KeyValueCollection Reasons
        {
            get
            {
                if(lazyParser.HasAttribute("Reasons") && ! properties.Contains("Reasons"))
                {
                    // Reasons is optional. If neither the parser nor properties holds it, the
                    // getter returns the null default rather than an empty collection.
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
                // Extensions follows the same rule as Reasons: decoded only if encoded and not yet
                // stored.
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
            // The getter and setter touch different state. Assigning through the interface sets
            // end_point, and reading may still return the base Endpoint value.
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
            // Stored on the base message and consumed by code outside this class.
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
           // Returns null rather than 0 when the reference was never set. Callers can then tell
           // "no reference" from a reference of 0.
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
            // A null reference leaves any existing ReferenceID in place. A non-null value that is
            // not a boxed int throws InvalidCastException.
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
                // Stored values win, so an explicit set always shadows the encoded copy.
                if ( properties.Contains( name ))
                {
                    return properties[name];
                }

                if(lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }

                // For a name that is neither stored nor encoded, this yields null from the
                // dictionary rather than throwing.
                return properties[name];

            }
            set
            {
                
// String.Compare with ignoreCase false is case-sensitive, so "thisdn" matches no branch. Each cast
// throws if the value has the wrong type, and unboxing a null into Int32 throws too.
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
if(String.Compare(name, "TransferConnID", false) == 0){
                properties[name] = (ConnectionId)value;
                
                return;
                }
if(String.Compare(name, "Reasons", false) == 0){
                properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
                
                return;
                }
// This branch is last and has no return. Any name added after it needs the return the other
// branches have. Names matching no branch are not stored and raise no error.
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
            // Reports presence without decoding. A still-encoded attribute counts, so the result
            // can be true while properties does not hold the key yet.
            return properties.Contains(name) ||
                lazyParser.HasAttribute(name);
        }
#region ToString() redifinition.

        /// <summary>
        /// Creates a string representation of the RequestCompleteTransferData instance, based on
        /// its inner properties values
        /// </summary>
        /// <returns>A string representation of the RequestCompleteTransferData instance.</returns>

        public override string ToString(bool hide, bool truncate)
        {
        // Output is built from the properties and attrsInfo exposed through IDataSupport; hide and
        // truncate are passed through unchanged.
        return ToStringHelper.ToString(this, hide, truncate);                
        }
#endregion
    }
}
