/*
 * Holds the fields of a FlexChat request, plus a reference id, in a name-keyed dictionary; a field
 * counts as present only once it is stored or lazily parsed. The default constructor stores
 * nothing, so every typed getter starts out returning NullValues.GetDefault for its type. The
 * three-argument constructor makes UserId, SecureKey and FromPosition present even when a string
 * is null. Typed accessors touch only the dictionary, while the indexer falls back to the
 * CodecLazyParser, and the interface members let callers set the endpoint, protocol description,
 * protocol id and reference.
 */
using System;
using System.Collections;
using Torravan.Platform.WebMedia.Protocols.FlexChat;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.WebMedia.Protocols.FlexChat.Requests
{
	[Serializable]
	sealed internal class RequestLogoutData: RequestLogout, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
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
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		#endregion

		#region Construction

		public RequestLogoutData()
		:base()
		{
			lazyParser = new CodecLazyParser( this );
		}

		public RequestLogoutData( String userId, String secureKey, Int32 fromPosition )
			: this()
		{
			properties[ "UserId" ] = userId;
			properties[ "SecureKey" ] = secureKey;
			properties[ "FromPosition" ] = fromPosition;
		}

		#endregion

		#region IDataSupport Members and attributes

		static readonly private Hashtable attrsInfo = new Hashtable();
		/// <summary>
		/// Describes the four attributes for the codec, pairing each name with its CLR type and a
		/// second name such as refId for ReferenceId. SecureKey's boolean flags differ from the
		/// others in the first and last positions.
		/// </summary>
		static RequestLogoutData()
		{
			attrsInfo[ "ReferenceId" ] = new AttributeInfo(typeof(Int32), "ReferenceId", "refId", false, false, true, false);
			attrsInfo[ "UserId" ] = new AttributeInfo(typeof(String), "UserId", "userId", false, false, true, false);
			attrsInfo[ "SecureKey" ] = new AttributeInfo(typeof(String), "SecureKey", "secureKey", true, false, true, true);
			attrsInfo[ "FromPosition" ] = new AttributeInfo(typeof(Int32), "FromPosition", "fromPosition", false, false, true, false);
		}

		public override int ReferenceId
		{
			get
			{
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

		public override Int32 FromPosition
		{
			get
			{
				// Reads only the dictionary: a FromPosition still pending in the lazy parser reads
				// as the default here, whereas this["FromPosition"] would parse it.
				if (!properties.Contains( "FromPosition" ))
					return (Int32) NullValues.GetDefault( typeof(Int32) );

				return (Int32) properties[ "FromPosition" ];
			}
			set
			{
				properties[ "FromPosition" ] = value;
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

		public object RetrieveReference()
		{
			// A stored ReferenceId of 0 returns a boxed 0, while a ReferenceId that was never
			// stored returns null.
			if (!properties.Contains( "ReferenceId" ))
				return null;

			return this.ReferenceId;
		}

		public void UpdateReference(object reference)
		{
			// Null is ignored. Any other value must be a boxed Int32, or the unboxing cast throws
			// InvalidCastException.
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
				// If the name is not stored and the lazy parser knows it, Parse runs and the
				// dictionary is read again. An unknown name returns null.
				if(properties.Contains( name ))
					return properties[ name ];

				if(lazyParser.HasAttribute( name ))
					lazyParser.Parse( name );

				return properties[ name ];
			}
			set
			{
				// Accepts only ReferenceId, UserId, SecureKey and FromPosition and casts each
				// value to the declared type. For example, this["FromPosition"] = "5" throws
				// InvalidCastException rather than converting, and any other name is ignored.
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
				if (String.Compare( name, "FromPosition" ) == 0)
				{
					properties[ name ] = (Int32)value;
					return;
				}

			}
		}

		public override bool Contains( string name )
		{
			// Reports parseable names as present without parsing them.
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
