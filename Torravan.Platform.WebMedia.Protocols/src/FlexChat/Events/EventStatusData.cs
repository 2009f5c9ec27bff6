/*
 * Holds the fields of a FlexChat status event in a name-keyed dictionary instead of backing
 * fields, so a field counts as present only once it is set or lazily parsed. Typed properties read
 * and write that dictionary directly and return NullValues.GetDefault for their type when the key
 * is absent. The string indexer goes further and asks the CodecLazyParser to parse a missing name
 * first. The static attrsInfo table describes each attribute for the codec, and the interface
 * members let callers set the endpoint, protocol description, protocol id and reference id after
 * construction.
 */
using System;
using System.Collections;
using Torravan.Platform.WebMedia.Protocols.FlexChat;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.WebMedia.Protocols.FlexChat.Events
{
	[Serializable]
	sealed internal class EventStatusData: EventStatus, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region Public properties

		public CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}

		#endregion
		#region IProtocolDescriptionSupport Members

		public string GetEnumDescription( Type enumType, int val )
		{
			return FlexChatEnumDescription.GetDescription( enumType, val );
		}

		#endregion

		#region Private fields
		private readonly CodecLazyParser lazyParser;
		/// <summary>
		/// This dictionary is the only store for every property value. Contains, RetrieveReference
		/// and the typed getters test whether a key is present, not what it holds, so a property
		/// set to null still counts as present.
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		#endregion

		#region Construction

		/// <summary>
		/// PartyId is stored as 0 up front, so a new event already reports PartyId as present:
		/// Contains("PartyId") is true and the indexer returns 0 without asking the lazy parser.
		/// </summary>
		public EventStatusData()
		:base()
		{
			lazyParser = new CodecLazyParser( this );

			properties[ "PartyId" ] = 0;
		}

		/// <summary>
		/// Each argument is stored even when null, so all seven names become present, while
		/// ReferenceId and ServerVersion stay absent.
		/// </summary>
		public EventStatusData( String userId, String secureKey, String occurredAt, Int32 partyId, RequestResult requestResult, FlexTranscript flexTranscript, Description description )
			: this()
		{
			properties[ "UserId" ] = userId;
			properties[ "SecureKey" ] = secureKey;
			properties[ "OccurredAt" ] = occurredAt;
			properties[ "PartyId" ] = partyId;
			properties[ "RequestResult" ] = requestResult;
			properties[ "FlexTranscript" ] = flexTranscript;
			properties[ "Description" ] = description;
		}

		#endregion

		#region IDataSupport Members and attributes

		static readonly private Hashtable attrsInfo = new Hashtable();
		/// <summary>
		/// This static table is shared by all instances and keyed by the same names as properties.
		/// Each entry pairs a name with its CLR type and a second name that differs for several
		/// fields, for example Description with "error" and OccurredAt with "occurAt".
		/// </summary>
		static EventStatusData()
		{
			attrsInfo[ "ReferenceId" ] = new AttributeInfo(typeof(Int32), "ReferenceId", "refId", false, false, true, false);
			attrsInfo[ "UserId" ] = new AttributeInfo(typeof(String), "UserId", "userId", false, false, true, false);
			attrsInfo[ "SecureKey" ] = new AttributeInfo(typeof(String), "SecureKey", "secureKey", true, false, true, true);
			attrsInfo[ "OccurredAt" ] = new AttributeInfo(typeof(String), "OccurredAt", "occurAt", false, false, true, false);
			attrsInfo[ "PartyId" ] = new AttributeInfo(typeof(Int32), "PartyId", "partyId", false, false, true, false);
			attrsInfo[ "RequestResult" ] = new AttributeInfo(typeof(RequestResult), "RequestResult", "requestResult", false, false, true, false);
			attrsInfo[ "ServerVersion" ] = new AttributeInfo(typeof(String), "ServerVersion", "serverVersion", false, false, false, false);
			attrsInfo[ "FlexTranscript" ] = new AttributeInfo(typeof(FlexTranscript), "FlexTranscript", "flexTranscript", false, true);
			attrsInfo[ "Description" ] = new AttributeInfo(typeof(Description), "Description", "error", false, true);
		}

		public override int ReferenceId
		{
			get
			{
				// Typed getters look only in the dictionary and never start lazy parsing. An
				// attribute still waiting in the parser reads as the NullValues default until the
				// indexer or a setter stores it.
				if (!properties.Contains( "ReferenceId" ))
					return (Int32) NullValues.GetDefault( typeof(Int32) );

				return (Int32) properties[ "ReferenceId" ];
			}
			set
			{
				properties[ "ReferenceId" ] = value;
			}
		}

		public override String UserId
		{
			get
			{
				if (!properties.Contains( "UserId" ))
					return (String) NullValues.GetDefault( typeof(String) );

				return (String) properties[ "UserId" ];
			}
			set
			{
				properties[ "UserId" ] = value;
			}
		}

		public override String SecureKey
		{
			get
			{
				if (!properties.Contains( "SecureKey" ))
					return (String) NullValues.GetDefault( typeof(String) );

				return (String) properties[ "SecureKey" ];
			}
			set
			{
				properties[ "SecureKey" ] = value;
			}
		}

		public override String OccurredAt
		{
			get
			{
				if (!properties.Contains( "OccurredAt" ))
					return (String) NullValues.GetDefault( typeof(String) );

				return (String) properties[ "OccurredAt" ];
			}
			set
			{
				properties[ "OccurredAt" ] = value;
			}
		}

		public override Int32 PartyId
		{
			get
			{
				if (!properties.Contains( "PartyId" ))
					return (Int32) NullValues.GetDefault( typeof(Int32) );

				return (Int32) properties[ "PartyId" ];
			}
			set
			{
				properties[ "PartyId" ] = value;
			}
		}

		public override RequestResult RequestResult
		{
			get
			{
				if (!properties.Contains( "RequestResult" ))
					return (RequestResult) NullValues.GetDefault( typeof(RequestResult) );

				return (RequestResult) properties[ "RequestResult" ];
			}
			set
			{
				properties[ "RequestResult" ] = value;
			}
		}

		protected override String ServerVersion
		{
			get
			{
				if (!properties.Contains( "ServerVersion" ))
					return (String) NullValues.GetDefault( typeof(String) );

				return (String) properties[ "ServerVersion" ];
			}
			set
			{
				properties[ "ServerVersion" ] = value;
			}
		}

		public override FlexTranscript FlexTranscript
		{
			get
			{
				if (!properties.Contains( "FlexTranscript" ))
					return (FlexTranscript) NullValues.GetDefault( typeof(FlexTranscript) );

				return (FlexTranscript) properties[ "FlexTranscript" ];
			}
			set
			{
				properties[ "FlexTranscript" ] = value;
			}
		}

		public override Description Description
		{
			get
			{
				if (!properties.Contains( "Description" ))
					return (Description) NullValues.GetDefault( typeof(Description) );

				return (Description) properties[ "Description" ];
			}
			set
			{
				properties[ "Description" ] = value;
			}
		}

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

		#region IEndpointSupport Members

		Endpoint IEndpointSupport.Endpoint
		{
			get { return base.Endpoint; }
			// This explicit implementation reads the inherited Endpoint property but writes the
			// inherited end_point field.
			set { end_point = value; }
		}

		#endregion

		#region IProtocolDescriptionSupport members

		public void SetProtocolDescription( ProtocolDescription pd )
		{
			protocolDescr = pd;
		}

		#endregion

		#region IUpdatableProtocolId Members

		public void SetProtocolId( Int32 prot_id )
		{
			protId = prot_id;
		}

		#endregion

		#region Custom packagers holder and accessor

		private ArrayList packagers;

		public IList CustomPackagers
		{
			get { return packagers; }
		}

		#endregion

		#region IReferenceable Members

		/// <summary>
		/// Returns null when no ReferenceId has been stored, which separates a value that was never
		/// set from a stored 0; otherwise it returns the boxed Int32.
		/// </summary>
		public object RetrieveReference()
		{
			if (!properties.Contains( "ReferenceId" ))
				return null;

			return this.ReferenceId;
		}

		public void UpdateReference(object reference)
		{
			// A null reference leaves ReferenceId unchanged. Any other value must be a boxed
			// Int32, or the unboxing cast throws InvalidCastException.
			if (reference == null)
				return;

			this.ReferenceId = (Int32)reference;
		}

		#endregion

		#region Facade methods

		public override object this[ string name ]
		{
			get
			{
				// A stored value is returned first. Otherwise, if the lazy parser knows the name,
				// it is parsed and the dictionary is read again. A name that is neither stored nor
				// parseable returns null, because HybridDictionary yields null for a missing key.
				if(properties.Contains( name ))
					return properties[ name ];

				if(lazyParser.HasAttribute( name ))
					lazyParser.Parse( name );

				return properties[ name ];
			}
			set
			{
				// Only these six names are accepted, and each value is cast to the property's
				// type. A value of the wrong type throws InvalidCastException, and null for an
				// Int32 name throws NullReferenceException. Any other name, including
				// FlexTranscript, Description and ServerVersion, returns without storing anything.
				if (String.Compare( name, "ReferenceId" ) == 0)
				{
					properties[ name ] = (Int32)value;
					return;
				}
				if (String.Compare( name, "UserId" ) == 0)
				{
					properties[ name ] = (String)value;
					return;
				}
				if (String.Compare( name, "SecureKey" ) == 0)
				{
					properties[ name ] = (String)value;
					return;
				}
				if (String.Compare( name, "OccurredAt" ) == 0)
				{
					properties[ name ] = (String)value;
					return;
				}
				if (String.Compare( name, "PartyId" ) == 0)
				{
					properties[ name ] = (Int32)value;
					return;
				}
				if (String.Compare( name, "RequestResult" ) == 0)
				{
					properties[ name ] = (RequestResult)value;
					return;
				}

			}
		}

		public override bool Contains( string name )
		{
			// Returns true for names that are stored or still parseable. It does not parse, so a
			// later indexer read may still start parsing.
			return properties.Contains( name ) || lazyParser.HasAttribute( name );
		}

		#endregion

		#region ToString

		public override string ToString( bool hide, bool truncate )
		{
			return ToStringHelper.ToString( this, hide, truncate );
		}

		#endregion
	}
}
