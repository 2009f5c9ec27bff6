/*
 * Holds the fields of a request to stop one application gracefully, keeping the control object
 * type, the application id and an optional ReferenceId in a per-instance dictionary. Typed
 * properties read that dictionary, falling back to NullValues defaults for missing keys. A static
 * AttributeInfo table, shared by every instance, tells the codec each attribute's type and wire
 * name. After LazyParser has created a CodecLazyParser, the indexer and Contains consult it, and
 * serialization parses everything still pending before it proceeds.
 */
using System;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Applications
{
	[ SuppressMessage( "Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible",
					   Justification = "Intitedly designed as nested in root structure" ) ]
	[ Serializable ]
	/// <summary>
	/// Stops an application gracefully.
	/// </summary>
	internal sealed class RequestStopApplicationGracefullyData : RequestStopApplicationGracefully, IDataSupport,
																 ILazyParsingActionAvailabilitySupport, IEndpointSupport,
																 IProtocolDescriptionSupport, IUpdatableProtocolId,
																 IUpdatableDescription, IReferenceable
	{
		/// <summary>
		/// Per-instance value store keyed by property name, with an initial capacity of 7; typed
		/// properties, the indexer and the codec all work on it.
		/// </summary>
		private readonly IDictionary properties = new OrderedHashtable(7);

		/// <summary>
		/// Creates a new instance of RequestStopApplicationGracefully and initializes it with specific parameters.
		/// Additional parameters can be set using properties.
		/// </summary>
		public RequestStopApplicationGracefullyData()
		{
			// Presets ControlObjectType to Application, because the indexer setter never writes
			// that name.
			properties["ControlObjectType"] = Management.Protocols.SolutionControlServer.ControlObjectType.Application;
		}

		/// <summary>
		/// Creates a new instance of RequestStopApplicationGracefully and initializes it with specific parameters.
		/// Additional parameters can be set using properties.
		/// </summary>
		/// <param name="controlObjectId">Application dbid.</param>
		public RequestStopApplicationGracefullyData( int controlObjectId )
			: this()
		{
			// The this() chain runs first, so new RequestStopApplicationGracefullyData(7) leaves
			// ControlObjectType Application and ControlObjectId 7 in the table, with ReferenceId
			// absent.
			this.properties["ControlObjectId"] = controlObjectId;
		}

		/// <summary>
		/// Runs once for the type, after the static attrsInfo initializer further down has created
		/// the table these lines fill.
		/// </summary>
		static RequestStopApplicationGracefullyData()
		{
			// Every attribute is entered under its numeric-string key and again under its property
			// name, both with the same type and wire name.
			attrsInfo["0"] = new AttributeInfo( typeof( int ), "attr_ref_id", "0", false, false, true, false,
												"ReferenceId", true, false, false );
			attrsInfo["ReferenceId"] = new AttributeInfo( typeof( int ), "attr_ref_id", "0", false, false, true, false,
														  "ReferenceId", false, false, false );
			attrsInfo["1"] = new AttributeInfo( typeof( ControlObjectType ), "attr_cfg_obj_type", "1", false, false, false,
												false, "ControlObjectType", true, true, false );
			attrsInfo["ControlObjectType"] = new AttributeInfo( typeof( ControlObjectType ), "attr_cfg_obj_type", "1", false,
																false, false, false, "ControlObjectType", false, true, false );
			attrsInfo["2"] = new AttributeInfo( typeof( int ), "attr_cfg_obj_id", "2", false, false, true, false,
												"ControlObjectId", true, false, false );
			attrsInfo["ControlObjectId"] = new AttributeInfo( typeof( int ), "attr_cfg_obj_id", "2", false, false, true, false,
															  "ControlObjectId", false, false, false );
		}

		#region Class Implementation

		public override int ReferenceId
		{
			get
			{
				// A missing key yields the NullValues default for int; RetrieveReference checks
				// the table itself to tell this apart from a stored value.
				return properties.Contains( "ReferenceId" )
					? (int)properties[ "ReferenceId" ]
					: (int)NullValues.GetDefault( typeof( int ) );
			}
			set { properties[ "ReferenceId" ] = value; }
		}

#pragma warning disable 649

		/// <summary>
		/// Not writable through the indexer, so only this setter, the constructors or Properties
		/// change it.
		/// </summary>
		protected override ControlObjectType ControlObjectType
		{
			get
			{
				return properties.Contains( "ControlObjectType" )
					? (ControlObjectType)properties[ "ControlObjectType" ]
					: (ControlObjectType)NullValues.GetDefault( typeof( ControlObjectType ) );
			}
			set { properties[ "ControlObjectType" ] = value; }
		}

		public override int ControlObjectId
		{
			get
			{
				// Without a stored id, this returns the NullValues default for int rather than
				// failing on the cast.
				return properties.Contains( "ControlObjectId" )
					? (int)properties[ "ControlObjectId" ]
					: (int)NullValues.GetDefault( typeof( int ) );
			}
			set { properties[ "ControlObjectId" ] = value; }
		}

		#region Codec

		/// <summary>
		/// Returns the live dictionary, so codec changes through it show up in the typed getters.
		/// </summary>
		public IDictionary Properties
		{
			get { return properties; }
		}

		/// <summary>
		/// Static and shared by every instance; only the static constructor writes to it.
		/// </summary>
		private static readonly Hashtable attrsInfo = new Hashtable();
		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		[NonSerialized]
		private volatile CodecLazyParser lazyParser;
		public CodecLazyParser LazyParser
		{
			[ SuppressMessage( "Microsoft.Performance", "CA1804:RemoveUnusedLocals",
							   MessageId = "packagers", Justification = "Intitedly designed" ),
			  SuppressMessage( "Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "mask",
							   Justification = "Intitedly designed" ) ]
			get
			{
				// Use double-check locking.
				if (lazyParser != null)
				{
					return lazyParser;
				}

				lock (this)
				{
					// The repeated check under the lock keeps a second thread from replacing a
					// parser the first one already assigned. Volatile makes that assignment
					// visible to the first, unlocked check.
					if (lazyParser != null)
					{
						return lazyParser;
					}
					lazyParser = new CodecLazyParser(this);
				}
				return lazyParser;
			}
		}

		/// <summary>
		/// Reads come from the inherited Endpoint; writes go straight to the inherited end_point
		/// field.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint { get { return Endpoint; } set { end_point = value; } }

		public void SetProtocolDescription( ProtocolDescription pd ) { protocolDescr = pd; }
		public void SetProtocolId( int protocolId ) { protId = protocolId; }

		[NonSerialized]
		private ArrayList packagers;

		public IList CustomPackagers { get { return packagers; } }

		/// <summary>
		/// False while no parser has been created by the LazyParser getter.
		/// </summary>
		bool ILazyParsingActionAvailabilitySupport.HasLazyActions
		{
			get { return lazyParser != null ? lazyParser.HasActions : false; }
		}

		#region IReferenceable Members

		/// <summary>
		/// Null means no ReferenceId was ever stored; otherwise this returns the boxed int.
		/// </summary>
		public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceId"))
			{
				return null;
			}
			return ReferenceId;
		}

		/// <summary>
		/// Ignores null; a non-null value that is not a boxed int throws at the cast.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if ( reference != null )
			{
				ReferenceId = (int)reference;
			}
		}

		#endregion

#pragma warning restore 649


		public override object this[ string name ]
		{
			get
			{
				// With a parser present, the named attribute is parsed into the table before the
				// lookup.
				if (lazyParser != null)
				{
					lazyParser.Parse(name);
				}
				return properties[ name ];
			}
			set
			{
				// Accepts only ReferenceId and ControlObjectId, matched case-sensitively; other
				// names, ControlObjectType included, are dropped without an error.
				if (0 == string.Compare(name, "ReferenceId"))
				{
					properties[ name ] = (int) value;
				}
				else if (0 == string.Compare(name, "ControlObjectId"))
				{
					properties[ name ] = (int) value;
				}
			}
		}

		/// <summary>
		/// Can be true for an attribute the parser reports even though Properties does not hold it
		/// yet.
		/// </summary>
		public override bool Contains( string name )
		{
			return properties.Contains( name ) || (lazyParser != null && lazyParser.HasAttribute( name ));
		}


		/// <summary>
		/// Delegates to SolutionControlServerEnumDescription with the enum type and the raw value.
		/// </summary>
		public string GetEnumDescription( System.Type enumType, int val )
		{
			return SolutionControlServerEnumDescription.GetDescription( enumType, val );
		}
		#endregion
		#endregion

		/// <summary>
		/// ToStringHelper decides the output and the effect of hide and truncate.
		/// </summary>
		public override string ToString( bool hide, bool truncate )
		{
			return ToStringHelper.ToString( this, hide, truncate );
		}

		/// <summary>
		/// The parser field is not serialized, so pending attributes are moved into the table
		/// before serialization.
		/// </summary>
		[OnSerializing]
		void OnSerializing( StreamingContext context )
		{
			if ( lazyParser != null ) lazyParser.ParseAll();
		}

		#region Constructor for deserialization

		/// <summary>
		/// This constructor does not run the parameterless one, so ControlObjectType is not preset;
		/// restoring state is left to the base constructor.
		/// </summary>
		[ SuppressMessage( "Microsoft.Usage", "CA2236:CallBaseClassMethodsOnISerializableTypes",
						   Justification = "Intitedly designed" ) ]
		protected RequestStopApplicationGracefullyData( SerializationInfo info, StreamingContext context )
			: base(info, context)
		{}

		#endregion
	}
}
