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
    /// The internal implementation of <c>RequestMergeCalls</c> interface.
    /// </summary>
    [Serializable]
    internal sealed class RequestMergeCallsData: RequestMergeCalls, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
         #region Auto-generated section

         /// <summary>
         /// Shared by every instance and filled once by the static constructor. Each key must equal
         /// the string used in properties and in the indexer, including "MergeType", or the
         /// attribute is not matched.
         /// </summary>
         private static readonly System.Collections.Hashtable attrsInfo = new System.Collections.Hashtable();

         /// <summary>
         /// Set only by the parameterless constructor. All other constructors chain through this()
         /// so the parser is never null.
         /// </summary>
         private readonly CodecLazyParser lazyParser;
         public CodecLazyParser LazyParser { get { return lazyParser; } }

         /// <summary>
         /// Resolves enum values such as MergeType to their TServer description for display.
         /// </summary>
         public string GetEnumDescription(Type enumType, int val)
         {
            return TServerEnumDescription.GetDescription(enumType, val);
         }
        #endregion

        #region Internal data

        /// <summary>
        /// One dictionary for both decoded and set fields. A key stored with a null value is still
        /// "present" for Contains and the getters.
        /// </summary>
        private readonly System.Collections.IDictionary properties = new HybridDictionary();
        #endregion



        /// <summary>
        /// Initializes a new empty instance of the <c>RequestMergeCallsData</c> class.
        /// </summary>
        public RequestMergeCallsData()
        {
            // Created before any field assignment because the chaining constructors rely on it for
            // later lazy reads.
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Initializes a new instance of the <c>RequestMergeCallsData</c> class with the specified parameters.
        /// </summary>
        /// <param name="thisDN">A directory number for which the operation is applicable.</param>
        /// <param name="connID">A connection ID of the consultation call. This is the value
        /// of the <c>ConnID</c> key sent to the client in the <c>EventRinging</c> event,
        /// or similarly named key in other events.</param>
        /// <param name="transferConnID">A connection ID of the original call. This is the value
        /// of the <c>ConnID</c> key sent to the client in the <c>EventEstablished</c> event,
        /// or similarly named key in other events.</param>
        /// <param name="mergeType">The type of merge to perform on the two calls.</param>
        /// <param name="reasons">&lt;b&gt;Optional.&lt;/b&gt; Reason codes for the operation. (<seealso cref="Torravan.Platform.Commons.Collections.KeyValueCollection"/>)</param>
        /// <param name="extensions">&lt;b&gt;Optional.&lt;/b&gt; Extension attributes, if any, to be used for this request.</param>
        public RequestMergeCallsData(System.String thisDN, ConnectionId connID, ConnectionId transferConnID, MergeType mergeType, Torravan.Platform.Commons.Collections.KeyValueCollection reasons, Torravan.Platform.Commons.Collections.KeyValueCollection extensions) : this()
        {
            // Reasons and Extensions are stored even when null, so Contains returns true for them
            // and the parser is never consulted for those names.
            properties["ThisDN"] = thisDN;
            properties["ConnID"] = connID;
            properties["TransferConnID"] = transferConnID;
            properties["MergeType"] = mergeType;
            properties["Reasons"] = reasons;
            properties["Extensions"] = extensions;
        }


        /// <summary>
        /// Runs once per type. MergeType is registered with a plain AttributeInfo rather than a
        /// codec entry; like ReferenceID and ThisDN, its getter reads properties only.
        /// </summary>
        static RequestMergeCallsData()
        {
            
            // The third argument is the wire attribute id. The same id per name is registered in
            // the other request types, so shared fields encode identically.
            attrsInfo["ReferenceID"] = new AttributeInfo(typeof(System.Int32), "AttributeReferenceID", "2", false, false, true, false);
            attrsInfo["ThisDN"] = new AttributeInfo(typeof(System.String), "AttributeThisDN", "20", false, false, true, false);
            attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
            attrsInfo["TransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeTransferConnID", "11", false, false, true, false);
            attrsInfo["MergeType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.MergeType), "AttributeMergeType", "66", false, false, true, false);
            attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
            attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
        }

        /// <summary>
        /// Initializes a new instance of the <c>RequestMergeCallsData</c> class with the mandatory parameters.
        /// </summary>
        /// <param name="thisDN">A directory number for which the operation is applicable.</param>
        /// <param name="connID">A connection ID of the consultation call.</param>
        /// <param name="transferConnID">A connection ID of the original call.</param>
        /// <param name="mergeType">The type of merge to perform on the two calls.</param>
        public RequestMergeCallsData(System.String thisDN, ConnectionId connID, ConnectionId transferConnID, MergeType mergeType) : this()
        {
            // The four mandatory fields, MergeType included, are stored. Reasons and Extensions
            // are left absent so their getters can decode them or fall back to null.
            properties["ThisDN"] = thisDN;
            properties["ConnID"] = connID;
            properties["TransferConnID"] = transferConnID;
            properties["MergeType"] = mergeType;
        }



        /// <summary>
        /// The reference ID, used on client side.
        /// </summary>
        public override int ReferenceID
        {
            get
            {
                // Not lazily decoded. The value is seen only once it is stored in properties.
                if(properties.Contains("ReferenceID"))
                {
                    return (System.Int32)properties["ReferenceID"];
                }

                // The default returned when absent cannot be told apart from an explicit 0; use
                // RetrieveReference for that distinction.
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
            get
            {
                // Decodes only when the encoded attribute exists and nothing is stored yet. A
                // prior set suppresses decoding for good.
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
        /// A connection ID of the original call. This is the value
        /// of the <c>ConnID</c> key sent to the client in the <c>EventEstablished</c> event,
        /// or similarly named key in other events.
        /// </summary>
        public override ConnectionId TransferConnID
        {
            get
            {
                // Same first-read decoding as ConnID. The parsed value lands in properties and
                // later reads skip the parser.
                if(lazyParser.HasAttribute("TransferConnID") && ! properties.Contains("TransferConnID"))
                {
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
        /// The type of merge to perform on the two calls.
        /// </summary>
        public override Torravan.Platform.Voice.Protocols.TServer.MergeType MergeType
        {
            get
            {
                // MergeType never goes through the parser. A received message exposes it here only
                // after it has been stored in properties.
                if(properties.Contains("MergeType"))
                {
                    return (Torravan.Platform.Voice.Protocols.TServer.MergeType)properties["MergeType"];
                }

                // When absent, this returns the enum default supplied by NullValues rather than
                // throwing.
                return (Torravan.Platform.Voice.Protocols.TServer.MergeType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.MergeType));;
            }
            set
            {
                properties["MergeType"] = value;
            }
        }


        /// <summary>
        /// &lt;b&gt;Optional.&lt;/b&gt; Reason codes for the operation.
        /// </summary>
        public override Torravan.Platform.Commons.Collections.KeyValueCollection Reasons
        {
            get
            {
                // Optional field. With nothing encoded and nothing stored, the result is the null
                // default, not an empty collection.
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
                // Same lazy rule as Reasons: parse at most once, and only if not already stored.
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
            // The interface getter returns the base endpoint while the setter writes end_point. A
            // value just set may not be what the getter returns.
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
            // Saved on the base message for use by code outside this class.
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
           // Null signals "no reference assigned", which the ReferenceID getter alone cannot
           // express because it defaults to 0.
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
            // A null reference changes nothing. A non-int object throws InvalidCastException on
            // the unboxing cast.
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
                // An explicitly stored value shadows the encoded one, so the parser is skipped.
                if ( properties.Contains( name ))
                {
                    return properties[name];
                }

                if(lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }

                // A name neither stored nor encoded returns null here, with no exception.
                return properties[name];

            }
            set
            {
                
// Matching is case-sensitive. Each cast throws on a mismatched type, and a null value throws when
// unboxed into Int32 or MergeType.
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
if(String.Compare(name, "MergeType", false) == 0){
                properties[name] = (Torravan.Platform.Voice.Protocols.TServer.MergeType)value;
                
                return;
                }
if(String.Compare(name, "Reasons", false) == 0){
                properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
                
                return;
                }
// Last branch, with no return. A name added below it needs one, as the others have. Unrecognised
// names are neither stored nor reported.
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
            // True when the attribute is either stored or still encoded. Nothing is decoded by
            // this call.
            return properties.Contains(name) ||
                lazyParser.HasAttribute(name);
        }
#region ToString() redifinition.

        /// <summary>
        /// Creates a string representation of the RequestMergeCallsData instance, based on
        /// its inner properties values
        /// </summary>
        /// <returns>A string representation of the RequestMergeCallsData instance.</returns>

        public override string ToString(bool hide, bool truncate)
        {
        // Relies on properties and attrsInfo through IDataSupport; hide and truncate are forwarded
        // as given.
        return ToStringHelper.ToString(this, hide, truncate);                
        }
#endregion
    }
}
