/*
 * Holds the fields of a request to stop every application of one solution gracefully: a control
 * object type preset to Solution, the solution id and an optional ReferenceId, all kept in a
 * per-instance dictionary. Typed properties read that dictionary and fall back to NullValues
 * defaults for absent keys. A static AttributeInfo table, shared by all instances, gives the codec
 * each attribute's type and wire name. Once LazyParser has built a CodecLazyParser, the indexer
 * and Contains ask it first, and serialization parses anything still pending.
 */
using System;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Solutions
{
	[ SuppressMessage( "Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible",
					   Justification = "Intitedly designed as nested in root structure" ) ]
	[ Serializable ]
	/// <summary>
	/// Stops all applications of this solution gracefully.
	/// </summary>
	internal sealed class RequestStopSolutionGracefullyData : RequestStopSolutionGracefully, IDataSupport,
															  ILazyParsingActionAvailabilitySupport, IEndpointSupport,
															  IProtocolDescriptionSupport, IUpdatableProtocolId,
															  IUpdatableDescription, IReferenceable
	{
		/// <summary>
		/// Per-instance store keyed by property name, with an initial capacity of 7; the typed
		/// properties, the indexer and the codec all share it.
		/// </summary>
		private readonly IDictionary properties = new OrderedHashtable(7);

		/// <summary>
		/// Creates a new instance of RequestStopSolutionGracefully and initializes it with specific parameters.
		/// Additional parameters can be set using properties.
		/// </summary>
		public RequestStopSolutionGracefullyData()
		{
			// Sets ControlObjectType to Solution, unlike the application requests, which preset
			// Application; the indexer setter cannot write this name.
			properties["ControlObjectType"] = Management.Protocols.SolutionControlServer.ControlObjectType.Solution;
		}

		/// <summary>
		/// Creates a new instance of RequestStopSolutionGracefully and initializes it with specific parameters.
		/// Additional parameters can be set using properties.
		/// </summary>
		/// <param name="controlObjectId">Solution dbid.</param>
		public RequestStopSolutionGracefullyData(int controlObjectId)
			: this()
		{
			// The this() chain runs first, so new RequestStopSolutionGracefullyData(12) holds
			// ControlObjectType Solution and ControlObjectId 12, with ReferenceId absent until it
			// is set.
			this.properties["ControlObjectId"] = controlObjectId;
		}

		/// <summary>
		/// Runs once for the type; the static attrsInfo initializer declared further down has
		/// already created the table by then.
		/// </summary>
		static RequestStopSolutionGracefullyData()
		{
			// Each attribute is entered under its numeric-string key and under its property name,
			// with the same type and wire name in both entries.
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

#pragma warning disable 649

		public override int ReferenceId
		{
			get
			{
				// A missing key returns the NullValues default for int instead of attempting a
				// cast on an absent entry.
				return properties.Contains( "ReferenceId" )
					? (int)properties[ "ReferenceId" ]
					: (int)NullValues.GetDefault( typeof( int ) );
			}
			set { properties[ "ReferenceId" ] = value; }
		}

		/// <summary>
		/// Not accepted by the indexer setter, so only this setter, the constructors or Properties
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
				// Falls back to the NullValues default when no solution id was stored.
				return properties.Contains( "ControlObjectId" )
					? (int)properties[ "ControlObjectId" ]
					: (int)NullValues.GetDefault( typeof( int ) );
			}
			set { properties[ "ControlObjectId" ] = value; }
		}

		#region Codec

		/// <summary>
		/// Returns the live dictionary, so codec writes are seen by the typed getters.
		/// </summary>
		public IDictionary Properties
		{
			get { return properties; }
		}

		/// <summary>
		/// Shared by all instances and filled once by the static constructor.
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
					// Checking again under the lock keeps a racing thread from overwriting a
					// parser already assigned; volatile makes the assignment visible to the
					// unlocked check.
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
		/// The getter returns the inherited Endpoint; the setter writes the inherited end_point
		/// field.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint { get { return Endpoint; } set { end_point = value; } }

		public void SetProtocolDescription( ProtocolDescription pd ) { protocolDescr = pd; }
		public void SetProtocolId( int protocolId ) { protId = protocolId; }

		[NonSerialized]
		private ArrayList packagers;

		public IList CustomPackagers { get { return packagers; } }

		/// <summary>
		/// Remains false until the LazyParser getter has created a parser.
		/// </summary>
		bool ILazyParsingActionAvailabilitySupport.HasLazyActions
		{
			get { return lazyParser != null ? lazyParser.HasActions : false; }
		}

		#region IReferenceable Members

		/// <summary>
		/// Returns null if no ReferenceId was stored, distinguishing that from a stored value;
		/// otherwise it returns the boxed int.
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
		/// Null leaves the id untouched; a value that is not a boxed int throws at the cast.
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
				// An attached parser fills in the named attribute before the table is read.
				if (lazyParser != null)
				{
					lazyParser.Parse(name);
				}
				return properties[ name ];
			}
			set
			{
				// Only ReferenceId and ControlObjectId are stored, matched case-sensitively; any
				// other name is ignored without an error.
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
		/// True also for an attribute the parser reports before it has been parsed into Properties.
		/// </summary>
		public override bool Contains( string name )
		{
			return properties.Contains( name ) || (lazyParser != null && lazyParser.HasAttribute( name ));
		}


		/// <summary>
		/// Delegates to SolutionControlServerEnumDescription with the enum type and the integer
		/// value.
		/// </summary>
		public string GetEnumDescription( System.Type enumType, int val )
		{
			return SolutionControlServerEnumDescription.GetDescription( enumType, val );
		}
		#endregion
		#endregion

		/// <summary>
		/// Output and the effect of both flags are decided by ToStringHelper.
		/// </summary>
		public override string ToString( bool hide, bool truncate )
		{
			return ToStringHelper.ToString( this, hide, truncate );
		}

		/// <summary>
		/// The parser is not serialized, so anything it still holds is parsed into the table first.
		/// </summary>
		[OnSerializing]
		void OnSerializing( StreamingContext context )
		{
			if ( lazyParser != null ) lazyParser.ParseAll();
		}

		#region Constructor for deserialization

		/// <summary>
		/// Does not chain to the parameterless constructor, so ControlObjectType is not preset
		/// here; the base constructor is left to restore state.
		/// </summary>
		[ SuppressMessage( "Microsoft.Usage", "CA2236:CallBaseClassMethodsOnISerializableTypes",
						   Justification = "Intitedly designed" ) ]
		protected RequestStopSolutionGracefullyData( SerializationInfo info, StreamingContext context )
			: base(info, context)
		{}

		#endregion
	}
}
