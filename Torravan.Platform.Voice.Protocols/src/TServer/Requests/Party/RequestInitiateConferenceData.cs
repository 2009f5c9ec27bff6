/*
 * Holds the fields of a request to initiate a conference: the party, connection, other party,
 * location, user data, reasons and extensions. They are kept in one dictionary keyed by attribute
 * name. The constructors and setters write to it directly, and a CodecLazyParser bound to the
 * instance decodes codec-encoded attributes into it the first time they are read. The static
 * attrsInfo table pairs each key with its type and codec. The interface members expose the
 * dictionary and table, take endpoint, protocol description and protocol id from outside, and
 * carry the ReferenceID used to match the request.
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
	sealed class RequestInitiateConferenceData : RequestInitiateConference, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport,	IUpdatableProtocolId, IReferenceable
	{
		#region Fields

		/// <summary>
		/// Bound to this instance in the parameterless constructor; since every other constructor
		/// chains there, the parser exists before any field is assigned.
		/// </summary>
		readonly CodecLazyParser lazyParser;
	    /// <summary>
	    /// A key stored with a null value counts as present, so Contains returns true and the typed
	    /// getter returns null rather than falling back to NullValues.
	    /// </summary>
	    private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

		#endregion

		#region Constructors

		public RequestInitiateConferenceData ()
		{
			lazyParser  = new CodecLazyParser(this);
		}	
	
		/// <summary>
		/// Writes all seven values, nulls included, so no later getter for these names reaches the
		/// parser or the default.
		/// </summary>
		public RequestInitiateConferenceData (string thisDN, ConnectionId connID, string otherDN, string location, KeyValueCollection userData, KeyValueCollection reasons, KeyValueCollection extensions):this()
		{
			properties["ThisDN"] = thisDN;
			properties["ConnID"] = connID;
			properties["OtherDN"] = otherDN;
			properties["Location"] = location;
			properties["UserData"] = userData;
			properties["Reasons"] = reasons;
			properties["Extensions"] = extensions;
		}


		#endregion
		#region Attributes Info

		/// <summary>
		/// Built once for the type and shared by every instance. ConnID, UserData, Reasons and
		/// Extensions are declared with a codec, and they are the only properties whose getters
		/// consult the lazy parser. ReferenceID, ThisDN, OtherDN and Location are plain
		/// AttributeInfo entries read straight from the dictionary.
		/// </summary>
		static readonly Hashtable attrsInfo;
		static RequestInitiateConferenceData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
			attrsInfo["ThisDN"] = new AttributeInfo(typeof(string), "AttributeThisDN", "20", false, false, true, false);
			attrsInfo["ConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
			attrsInfo["OtherDN"] = new AttributeInfo(typeof(string), "AttributeOtherDN", "24", false, false, true, false);
			attrsInfo["Location"] = new AttributeInfo(typeof(string), "AttributeLocation", "69", false, false, true, false);
			attrsInfo["UserData"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeUserData", "51", false, false, true, false);
			attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
			attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
		}
		#endregion
	
		/// <summary>
		/// Sets just the three identifying fields; Location, UserData, Reasons and Extensions stay
		/// absent until set or parsed.
		/// </summary>
		public RequestInitiateConferenceData (string thisDN, ConnectionId connID, string otherDN):this()
		{
			properties["ThisDN"] = thisDN;
			properties["ConnID"] = connID;
			properties["OtherDN"] = otherDN;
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
                    // The unboxing cast needs an int in the dictionary; the setter and the indexer
                    // both store one.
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
                // Parses only when raw data exists and nothing is stored yet, so a value from a
                // setter or constructor always takes priority and decoding happens at most once
                // per stored value.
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
					
		public override string OtherDN {
			get
            {
                // A plain string attribute: the getter never triggers parsing, and a missing key
                // yields NullValues' string default.
                if (properties.Contains("OtherDN"))
                {
                    return (string) properties["OtherDN"];
                }
                return (string)NullValues.GetDefault(typeof(string));

			}
			set {
                properties["OtherDN"] = value;
			}
		}
		#endregion
		#region Public Properties
					
		public override string Location {
			get
            {
                if (properties.Contains("Location"))
                {
                    return (string) properties["Location"];
                }
                return (string)NullValues.GetDefault(typeof(string));

			}
			set {
                properties["Location"] = value;
			}
		}
		#endregion
		#region Public Properties
					
		public override KeyValueCollection UserData {
			get
            {
                // Same parse-on-first-read rule as ConnID: if Parse stores nothing, the getter
                // falls through to the KeyValueCollection default.
                if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
                {
                    lazyParser.Parse("UserData");
                }
                if (properties.Contains("UserData"))
                {
                    return (KeyValueCollection) properties["UserData"];
                }
                return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));

			}
			set {
                properties["UserData"] = value;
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
		/// Returns the live dictionary rather than a copy, so callers that write to it change what
		/// every getter returns.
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
		/// Explicit implementation: the setter assigns the inherited end_point field and is
		/// available only through an IEndpointSupport reference.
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
		/// Null means no ReferenceID was stored; the getter's default is used only when the key
		/// exists.
		/// </summary>
		public object RetrieveReference()
		{
            if (!properties.Contains("ReferenceID")) return null;
            return ReferenceID;
		}

		/// <summary>
		/// Null leaves the current ReferenceID unchanged; any other value must be a boxed int, or
		/// the cast throws.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null) return;
			ReferenceID = (int) reference;
		}
		#endregion
		
		#region Public Implementation

        /// <summary>
        /// Checks the dictionary first, then lets the parser decode the named attribute if it has
        /// raw data for it, and reads the dictionary again. The indexer parses any name the parser
        /// knows, not only the codec-typed ones, and returns null for names never stored.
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
                // The eight recognised names are matched case-sensitively and cast to their
                // declared types; a mismatched value throws before storing, and an unrecognised
                // name is ignored.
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
                else if (string.Compare(name, "OtherDN") == 0)
                {
                    properties[name] = (string) value;
                }
                else if (string.Compare(name, "Location") == 0)
                {
                    properties[name] = (string) value;
                }
                else if (string.Compare(name, "UserData") == 0)
                {
                    properties[name] = (KeyValueCollection) value;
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
        /// Also true for attributes that are still undecoded in the parser, so a true result does
        /// not mean the dictionary already holds the key.
        /// </summary>
        public override bool Contains(string name)
        {
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        /// <summary>
        /// The hide and truncate flags pass unchanged to ToStringHelper, which receives this
        /// instance.
        /// </summary>
        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }
		#endregion
    }
	#endregion
}
