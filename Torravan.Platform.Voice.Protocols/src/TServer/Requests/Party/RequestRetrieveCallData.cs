/*
 * Holds the fields of a request to retrieve a call: the party, connection, reasons and extensions.
 * They live in a dictionary keyed by attribute name, which the constructors and setters fill
 * directly. A CodecLazyParser bound to the instance decodes encoded attributes into the dictionary
 * when a getter or the indexer first asks for them. The shared static attrsInfo table describes
 * each key's type and codec. The remaining members expose that data to generic protocol code and
 * let it set the endpoint, protocol id and ReferenceID.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using System.Collections;
using Torravan.Platform.Voice.Protocols.Internal;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Party
{
	#region Request

	[Serializable]
	sealed class RequestRetrieveCallData : RequestRetrieveCall, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport,	IUpdatableProtocolId, IReferenceable
	{
		#region Fields

		/// <summary>
		/// Constructed with this instance in the parameterless constructor, which the other two
		/// constructors call first.
		/// </summary>
		readonly CodecLazyParser lazyParser;
	    /// <summary>
	    /// Presence of a key, not a non-null value, is what the getters test, so a stored null is
	    /// returned as null.
	    /// </summary>
	    private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

		#endregion

		#region Constructors

		public RequestRetrieveCallData ()
		{
			lazyParser  = new CodecLazyParser(this);
		}	
	
		/// <summary>
		/// All four arguments are stored even when null, so each of these keys is present from the
		/// start.
		/// </summary>
		public RequestRetrieveCallData (string thisDN, ConnectionId connID, KeyValueCollection reasons, KeyValueCollection extensions):this()
		{
			properties["ThisDN"] = thisDN;
			properties["ConnID"] = connID;
			properties["Reasons"] = reasons;
			properties["Extensions"] = extensions;
		}


		#endregion
		#region Attributes Info

		/// <summary>
		/// Created once and shared across instances; the CodecAttributeInfo entries (ConnID,
		/// Reasons, Extensions) mark exactly the properties whose getters go through the lazy
		/// parser.
		/// </summary>
		static readonly Hashtable attrsInfo;
		static RequestRetrieveCallData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
			attrsInfo["ThisDN"] = new AttributeInfo(typeof(string), "AttributeThisDN", "20", false, false, true, false);
			attrsInfo["ConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
			attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
			attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
		}
		#endregion
	
		/// <summary>
		/// Reasons and Extensions remain absent, so reading them goes to the parser or to the
		/// NullValues default.
		/// </summary>
		public RequestRetrieveCallData (string thisDN, ConnectionId connID):this()
		{
			properties["ThisDN"] = thisDN;
			properties["ConnID"] = connID;
		}


	    public CodecLazyParser LazyParser
	    {
            get { return lazyParser; }
	    }

		#region Public Properties
					
		public override int ReferenceID {
			get
            {
                if (properties.Contains("ReferenceID"))
                {
                    // Only this property holds a value type; its default comes from NullValues
                    // when nothing has been stored.
                    return (int) properties["ReferenceID"];
                }
                return (int)NullValues.GetDefault(typeof(int));

			}
			set {
                properties["ReferenceID"] = value;
			}
		}
		#endregion
		#region Public Properties
					
		public override string ThisDN {
			get
            {
                if (properties.Contains("ThisDN"))
                {
                    return (string) properties["ThisDN"];
                }
                return (string)NullValues.GetDefault(typeof(string));

			}
			set {
                properties["ThisDN"] = value;
			}
		}
		#endregion
		#region Public Properties
					
		public override ConnectionId ConnID {
			get
            {
                // A stored value always wins over raw data, and parsing runs only while the key is
                // missing; the recheck below returns what Parse stored, or the default if it
                // stored nothing.
                if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
                {
                    lazyParser.Parse("ConnID");
                }
                if (properties.Contains("ConnID"))
                {
                    return (ConnectionId) properties["ConnID"];
                }
                return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));

			}
			set {
                properties["ConnID"] = value;
			}
		}
		#endregion
		#region Public Properties
					
		public override KeyValueCollection Reasons {
			get
            {
                if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
                {
                    lazyParser.Parse("Reasons");
                }
                if (properties.Contains("Reasons"))
                {
                    return (KeyValueCollection) properties["Reasons"];
                }
                return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));

			}
			set {
                properties["Reasons"] = value;
			}
		}
		#endregion
		#region Public Properties
					
		public override KeyValueCollection Extensions {
			get
            {
                if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
                {
                    lazyParser.Parse("Extensions");
                }
                if (properties.Contains("Extensions"))
                {
                    return (KeyValueCollection) properties["Extensions"];
                }
                return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));

			}
			set {
                properties["Extensions"] = value;
			}
		}
		#endregion


		#region IDataSupport Members
		/// <summary>
		/// The live dictionary is returned, so writes through it bypass the indexer's type casts.
		/// </summary>
		public System.Collections.IDictionary Properties
		{
			get { return properties; }
		}
		public System.Collections.IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		public  string GetEnumDescription(System.Type enumType, int val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
		}

		#endregion

		#region IEndpointSupport Members

		/// <summary>
		/// Explicit implementation; the setter writes the inherited end_point field and is
		/// reachable only through IEndpointSupport.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			get { return base.Endpoint; }
			set { end_point = value; }
		}

		#endregion

		#region IProtocolDescriptionSupport Members

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		#endregion

		#region IUpdatableProtocolId Members

		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}

		#endregion

		#region Custom Packagers

        private ArrayList packagers;

	    public IList CustomPackagers
	    {
	        get { return packagers; }
	    }

	    #endregion

		#region IReferenceable
		/// <summary>
		/// Returns null rather than the getter's default when no ReferenceID was ever stored.
		/// </summary>
		public object RetrieveReference()
		{
            if (!properties.Contains("ReferenceID")) return null;
            return ReferenceID;
		}

		/// <summary>
		/// Ignores null; a non-int value makes the cast throw InvalidCastException.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null) return;
			ReferenceID = (int) reference;
		}
		#endregion
		
		#region Public Implementation

        /// <summary>
        /// Stored value first, then a parse attempt for any name the parser has raw data for, then
        /// a second read that gives null for missing names.
        /// </summary>
        public override object this[string name]
        {
            get
            {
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
                // Five names are recognised case-sensitively, each cast to its declared type
                // before storing; other names are ignored.
                if (string.Compare(name, "ReferenceID") == 0)
                {
                    properties[name] = (int) value;
                }
                else if (string.Compare(name, "ThisDN") == 0)
                {
                    properties[name] = (string) value;
                }
                else if (string.Compare(name, "ConnID") == 0)
                {
                    properties[name] = (ConnectionId) value;
                }
                else if (string.Compare(name, "Reasons") == 0)
                {
                    properties[name] = (KeyValueCollection) value;
                }
                else if (string.Compare(name, "Extensions") == 0)
                {
                    properties[name] = (KeyValueCollection) value;
                }
            }
        }

        /// <summary>
        /// Counts undecoded raw attributes too, so true can come before any value is in the
        /// dictionary.
        /// </summary>
        public override bool Contains(string name)
        {
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }
		#endregion
    }
	#endregion
}
