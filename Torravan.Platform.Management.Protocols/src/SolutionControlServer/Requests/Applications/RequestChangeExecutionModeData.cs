/*
 * Holds the fields of a request that changes an application's execution mode, keeping every value
 * in a per-instance dictionary keyed by property name, with typed property overrides that read and
 * write entries in it. A static table describes each attribute to the codec. It is keyed both by a
 * numeric string and by the property name, and every instance shares it through AttrsInfo. Once a
 * CodecLazyParser has been created through LazyParser, the indexer and Contains consult it, so
 * attributes are parsed only when asked for. Serialization forces a full parse first. Values that
 * were never set read back as the NullValues default for their type rather than throwing.
 */
using System;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Torravan.Platform.Management.Protocols.SolutionControlServer;

namespace Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Applications
{
	[ SuppressMessage( "Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible",
					   Justification = "Intitedly designed as nested in root structure" ) ]
	[ Serializable ]
	/// <summary>
	/// Asks Solution Control Server to local change the execution mode of an application.
	/// </summary>
	internal sealed class RequestChangeExecutionModeData : RequestChangeExecutionMode, IDataSupport,
														   ILazyParsingActionAvailabilitySupport, IEndpointSupport,
														   IProtocolDescriptionSupport, IUpdatableProtocolId,
														   IUpdatableDescription, IReferenceable
	{
		/// <summary>
		/// Per-instance store for every attribute value, keyed by property name, with an initial
		/// capacity of 7. The typed properties, the indexer and the codec (through Properties) all
		/// read and write this same table.
		/// </summary>
		private readonly IDictionary properties = new OrderedHashtable(7);

		/// <summary>
		/// Creates a new instance of RequestChangeExecutionMode and initializes it with specific parameters.
		/// Additional parameters can be set using properties.
		/// </summary>
		public RequestChangeExecutionModeData()
		{
			// Presets the control object type to Application, so a request built by either
			// constructor carries it even though the indexer setter never accepts this name.
			properties["ControlObjectType"] = Management.Protocols.SolutionControlServer.ControlObjectType.Application;
		}

		/// <summary>
		/// Creates a new instance of RequestChangeExecutionMode and initializes it with specific parameters.
		/// Additional parameters can be set using properties.
		/// </summary>
		/// <param name="controlObjectId">Application dbid.</param>
		/// <param name="executionMode">Application execution mode.</param>
		public RequestChangeExecutionModeData( int controlObjectId, ApplicationExecutionMode executionMode )
			: this()
		{
			// The this() chain runs first. After new RequestChangeExecutionModeData(42, mode), the
			// table holds ControlObjectType Application, ControlObjectId 42 and ExecutionMode
			// mode, while ReferenceId stays absent until it is set.
			this.properties["ControlObjectId"] = controlObjectId;
			this.properties["ExecutionMode"] = executionMode;
		}

		/// <summary>
		/// Runs once for the type, before its first use. The static attrsInfo initializer has
		/// already run by then even though it is declared further down, so these writes land in the
		/// shared table.
		/// </summary>
		static RequestChangeExecutionModeData()
		{
			// Each attribute is registered twice: under a numeric-string key equal to the third
			// argument, and under its property name. Both entries carry the same type and wire
			// name.
			attrsInfo["1"] = new AttributeInfo( typeof( ControlObjectType ), "attr_cfg_obj_type", "1", false, false, false,
												false, "ControlObjectType", true, true, false );
			attrsInfo["ControlObjectType"] = new AttributeInfo( typeof( ControlObjectType ), "attr_cfg_obj_type", "1", false,
																false, false, false, "ControlObjectType", false, true, false );
			attrsInfo["0"] = new AttributeInfo( typeof( int ), "attr_ref_id", "0", false, false, true, false,
												"ReferenceId", true, false, false );
			attrsInfo["ReferenceId"] = new AttributeInfo( typeof( int ), "attr_ref_id", "0", false, false, true, false,
														  "ReferenceId", false, false, false );
			attrsInfo["2"] = new AttributeInfo( typeof( int ), "attr_cfg_obj_id", "2", false, false, true, false,
												"ControlObjectId", true, false, false );
			attrsInfo["ControlObjectId"] = new AttributeInfo( typeof( int ), "attr_cfg_obj_id", "2", false, false, true, false,
															  "ControlObjectId", false, false, false );
			attrsInfo["3"] = new AttributeInfo( typeof( ApplicationExecutionMode ), "attr_app_work_mode", "3", false, false,
												true, false, "ExecutionMode", true, false, false );
			attrsInfo["ExecutionMode"] = new AttributeInfo( typeof( ApplicationExecutionMode ), "attr_app_work_mode", "3",
															false, false, true, false, "ExecutionMode", false, false, false );
		}

		#region Class Implementation

#pragma warning disable 649

		/// <summary>
		/// The indexer setter ignores this name. Besides the constructors and direct writes through
		/// Properties, this protected setter is the only way to change the value.
		/// </summary>
		protected override ControlObjectType ControlObjectType
		{
			get
			{
				// A key that was never stored yields the NullValues default for the type instead
				// of a failed cast on a missing entry. The same fallback is used by the other
				// typed getters below.
				return properties.Contains( "ControlObjectType" )
					? (ControlObjectType)properties[ "ControlObjectType" ]
					: (ControlObjectType)NullValues.GetDefault( typeof( ControlObjectType ) );
			}
			set { properties[ "ControlObjectType" ] = value; }
		}

		public override int ReferenceId
		{
			get
			{
				return properties.Contains( "ReferenceId" )
					? (int)properties[ "ReferenceId" ]
					: (int)NullValues.GetDefault( typeof( int ) );
			}
			set { properties[ "ReferenceId" ] = value; }
		}

		public override int ControlObjectId
		{
			get
			{
				return properties.Contains( "ControlObjectId" )
					? (int)properties[ "ControlObjectId" ]
					: (int)NullValues.GetDefault( typeof( int ) );
			}
			set { properties[ "ControlObjectId" ] = value; }
		}

		public override ApplicationExecutionMode ExecutionMode
		{
			get
			{
				return properties.Contains( "ExecutionMode" )
					? (ApplicationExecutionMode)properties[ "ExecutionMode" ]
					: (ApplicationExecutionMode)NullValues.GetDefault( typeof( ApplicationExecutionMode ) );
			}
			set { properties[ "ExecutionMode" ] = value; }
		}

		#region Codec

		/// <summary>
		/// Hands out the live table, not a copy, so codec writes through it change what the typed
		/// properties return.
		/// </summary>
		public IDictionary Properties
		{
			get { return properties; }
		}

		/// <summary>
		/// Shared by all instances and filled only by the static constructor; AttrsInfo exposes it
		/// as the codec's attribute metadata.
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
					// This second check under the lock makes a thread that lost the race return
					// the parser the winner created instead of replacing it. Marking the field
					// volatile makes that reference visible to the unlocked first check.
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
		/// The explicit getter returns the inherited Endpoint, while the setter writes the
		/// inherited end_point field directly.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint { get { return Endpoint; } set { end_point = value; } }

		public void SetProtocolDescription( ProtocolDescription pd ) { protocolDescr = pd; }
		public void SetProtocolId( int protocolId ) { protId = protocolId; }

		[NonSerialized]
		private ArrayList packagers;

		public IList CustomPackagers { get { return packagers; } }

		/// <summary>
		/// False until LazyParser has been read at least once, since only that getter creates the
		/// parser.
		/// </summary>
		bool ILazyParsingActionAvailabilitySupport.HasLazyActions
		{
			get { return lazyParser != null ? lazyParser.HasActions : false; }
		}

		#region IReferenceable Members

		/// <summary>
		/// Returns null when ReferenceId was never stored, so callers can tell an unset id from one
		/// that merely reads as the NullValues default; otherwise it returns the boxed int.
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
		/// A null reference leaves the stored id unchanged. A non-null value that is not a boxed
		/// int makes the cast throw.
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
				// With a parser attached, the requested attribute is parsed into the table before
				// it is read. Without one, only values already stored are returned.
				if (lazyParser != null)
				{
					lazyParser.Parse(name);
				}
				return properties[ name ];
			}
			set
			{
				// Only ReferenceId, ControlObjectId and ExecutionMode are accepted, compared
				// case-sensitively. Any other name, ControlObjectType included, is dropped without
				// an error.
				if (0 == string.Compare(name, "ReferenceId"))
				{
					properties[ name ] = (int) value;
				}
				else if (0 == string.Compare(name, "ControlObjectId"))
				{
					properties[ name ] = (int) value;
				}
				else if (0 == string.Compare(name, "ExecutionMode"))
				{
					// The value is unboxed to the enum type, so null throws here rather than being
					// stored.
					properties[ name ] = (ApplicationExecutionMode) value;
				}
			}
		}

		/// <summary>
		/// True for a stored value, or, once a parser exists, for an attribute the parser reports.
		/// That means Contains can be true while Properties still lacks the key.
		/// </summary>
		public override bool Contains( string name )
		{
			return properties.Contains( name ) || (lazyParser != null && lazyParser.HasAttribute( name ));
		}


		/// <summary>
		/// Delegates to SolutionControlServerEnumDescription with the enum type and the raw integer
		/// value.
		/// </summary>
		public string GetEnumDescription( System.Type enumType, int val )
		{
			return SolutionControlServerEnumDescription.GetDescription( enumType, val );
		}
		#endregion
		#endregion

		/// <summary>
		/// All formatting, including the effect of hide and truncate, is left to ToStringHelper.
		/// </summary>
		public override string ToString( bool hide, bool truncate )
		{
			return ToStringHelper.ToString( this, hide, truncate );
		}

		/// <summary>
		/// The parser field is not serialized, so any attributes it still holds are parsed into the
		/// table before serialization proceeds.
		/// </summary>
		[OnSerializing]
		void OnSerializing( StreamingContext context )
		{
			if ( lazyParser != null ) lazyParser.ParseAll();
		}

		#region Constructor for deserialization

		/// <summary>
		/// Does not chain to the parameterless constructor, so ControlObjectType is not preset
		/// here. Properties starts as an empty table, and restoring state is left to the base
		/// constructor.
		/// </summary>
		[ SuppressMessage( "Microsoft.Usage", "CA2236:CallBaseClassMethodsOnISerializableTypes",
						   Justification = "Intitedly designed" ) ]
		protected RequestChangeExecutionModeData( SerializationInfo info, StreamingContext context ) : base(info, context) { }

		#endregion
	}
}
