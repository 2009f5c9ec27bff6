/*
 * Holds the fields of a request to complete a conference in a name-keyed dictionary. The
 * dictionary is filled by the constructors and setters, or on demand by a CodecLazyParser bound to
 * this instance. The typed getters and the string indexer both read that dictionary, but first ask
 * the parser to decode an attribute that has raw data and no stored value yet. The static
 * attrsInfo table describes each attribute under the same key strings. The IDataSupport, endpoint,
 * protocol-id and reference members let the surrounding protocol code inspect and stamp the
 * object.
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
	sealed class RequestCompleteConferenceData : RequestCompleteConference, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport,	IUpdatableProtocolId, IReferenceable
	{
		#region Fields

		/// <summary>
		/// Created in the parameterless constructor, which every other constructor chains to, so it
		/// exists before any property is read or written.
		/// </summary>
		readonly CodecLazyParser lazyParser;
	    /// <summary>
	    /// The only store for field values, keyed by the same names as attrsInfo; a key present
	    /// with a null value counts as set, so a getter then returns null rather than the
	    /// NullValues default.
	    /// </summary>
	    private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

		#endregion

		#region Constructors

		public RequestCompleteConferenceData ()
		{
			lazyParser  = new CodecLazyParser(this);
		}	
	
		/// <summary>
		/// Stores all five arguments, nulls included, so each of these keys is present afterwards
		/// and Contains reports true for every one of them.
		/// </summary>
		public RequestCompleteConferenceData (string thisDN, ConnectionId connID, ConnectionId conferenceConnID, KeyValueCollection reasons, KeyValueCollection extensions):this()
		{
			properties["ThisDN"] = thisDN;
			properties["ConnID"] = connID;
			properties["ConferenceConnID"] = conferenceConnID;
			properties["Reasons"] = reasons;
			properties["Extensions"] = extensions;
		}


		#endregion
		#region Attributes Info

		/// <summary>
		/// Built once per type and shared by all instances; ConnID, ConferenceConnID, Reasons and
		/// Extensions use CodecAttributeInfo, and these are exactly the properties whose getters
		/// call the lazy parser.
		/// </summary>
		static readonly Hashtable attrsInfo;
		static RequestCompleteConferenceData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
			attrsInfo["ThisDN"] = new AttributeInfo(typeof(string), "AttributeThisDN", "20", false, false, true, false);
			attrsInfo["ConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
			attrsInfo["ConferenceConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeConferenceConnID", "12", false, false, true, false);
			attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
			attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
		}
		#endregion
	
		/// <summary>
		/// Leaves Reasons and Extensions unset, so their getters fall back to the parser or to
		/// NullValues.GetDefault.
		/// </summary>
		public RequestCompleteConferenceData (string thisDN, ConnectionId connID, ConnectionId conferenceConnID):this()
		{
			properties["ThisDN"] = thisDN;
			properties["ConnID"] = connID;
			properties["ConferenceConnID"] = conferenceConnID;
		}


	    public CodecLazyParser LazyParser
	    {
            get { return lazyParser; }
	    }

		#region Public Properties
					
		public override int ReferenceID {
			get
            {
                // Reads only the dictionary; until a value is stored, the getter returns the int
                // default from NullValues instead of failing on a missing key.
                if (properties.Contains("ReferenceID"))
                {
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
                // Decodes only on the first read: once ConnID is in the dictionary, later reads
                // skip the parser, and a value stored by the setter is never replaced by parsing.
                // The second check then returns whatever Parse stored, or the default if it stored
                // nothing.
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
					
		public override ConnectionId ConferenceConnID {
			get
            {
                if (lazyParser.HasAttribute("ConferenceConnID") && !properties.Contains("ConferenceConnID"))
                {
                    lazyParser.Parse("ConferenceConnID");
                }
                if (properties.Contains("ConferenceConnID"))
                {
                    return (ConnectionId) properties["ConferenceConnID"];
                }
                return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));

			}
			set {
                properties["ConferenceConnID"] = value;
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
		/// Implemented explicitly, so this setter is reachable only through an IEndpointSupport
		/// reference; it writes the inherited end_point field, while the getter reads
		/// base.Endpoint.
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
		/// Returns null when no ReferenceID was ever stored, so callers can tell an unset reference
		/// from one that equals the default; otherwise it returns the boxed int.
		/// </summary>
		public object RetrieveReference()
		{
            if (!properties.Contains("ReferenceID")) return null;
            return ReferenceID;
		}

		/// <summary>
		/// A null reference is ignored and leaves any existing ReferenceID; a non-int object makes
		/// the unboxing cast throw InvalidCastException.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null) return;
			ReferenceID = (int) reference;
		}
		#endregion
		
		#region Public Implementation

        /// <summary>
        /// Lookup order: a stored value wins; otherwise the parser decodes the attribute if it
        /// holds raw data for it, and the dictionary is read again. An unknown name yields null,
        /// because HybridDictionary returns null for a missing key.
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
                // Only the six known names are stored, compared case-sensitively, and each value
                // is cast to its declared type, so a wrong type throws before anything is written;
                // any other name is dropped without effect.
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
                else if (string.Compare(name, "ConferenceConnID") == 0)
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
        /// True as soon as the parser holds raw data for the name, even before that data has been
        /// decoded into the dictionary.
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
