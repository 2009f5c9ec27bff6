/*
 * Holds the fields of a request to stop all managed applications: just a control object type,
 * preset to Application, and an optional ReferenceId, both stored in a per-instance dictionary. A
 * static table, shared by all instances, describes these two attributes to the codec under
 * numeric-string keys and property names. Once LazyParser has created a CodecLazyParser, reads
 * through the indexer and Contains go through it, and serialization parses everything pending
 * first.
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
	/// Asks Solution Control Server stop all managed applications.
	/// </summary>
	internal sealed class RequestStopAllApplicationsData : RequestStopAllApplications, IDataSupport,
														   ILazyParsingActionAvailabilitySupport, IEndpointSupport,
														   IProtocolDescriptionSupport, IUpdatableProtocolId,
														   IUpdatableDescription, IReferenceable
	{
		/// <summary>
		/// Single store for attribute values, keyed by property name, with an initial capacity of
		/// 7. The typed properties, the indexer and Properties all share it.
		/// </summary>
		private readonly IDictionary properties = new OrderedHashtable(7);

		/// <summary>
		/// Creates a new instance of RequestStopAllApplications and initializes it with specific parameters.
		/// Additional parameters can be set using properties.
		/// </summary>
		public RequestStopAllApplicationsData()
		{
			// The only constructor besides deserialization, so every request built in code starts
			// with ControlObjectType Application and nothing else in the table.
			properties["ControlObjectType"] = Management.Protocols.SolutionControlServer.ControlObjectType.Application;
		}

		static RequestStopAllApplicationsData()
		{
			// Each attribute appears twice, under its numeric-string key and under its property
			// name, with the same type and wire name. The static attrsInfo initializer runs before
			// this body, so the table already exists.
			attrsInfo["1"] = new AttributeInfo( typeof( ControlObjectType ), "attr_cfg_obj_type", "1", false, false, false,
												false, "ControlObjectType", true, true, false );
			attrsInfo["ControlObjectType"] = new AttributeInfo( typeof( ControlObjectType ), "attr_cfg_obj_type", "1", false,
																false, false, false, "ControlObjectType", false, true, false );
			attrsInfo["0"] = new AttributeInfo( typeof( int ), "attr_ref_id", "0", false, false, true, false,
												"ReferenceId", true, false, false );
			attrsInfo["ReferenceId"] = new AttributeInfo( typeof( int ), "attr_ref_id", "0", false, false, true, false,
														  "ReferenceId", false, false, false );
		}

		#region Class Implementation

#pragma warning disable 649

		/// <summary>
		/// The indexer setter does not accept this name, so it changes only through this setter,
		/// the constructor, or Properties.
		/// </summary>
		protected override ControlObjectType ControlObjectType
		{
			get
			{
				// An absent key falls back to the NullValues default for the type instead of
				// casting a missing entry.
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

		#region Codec

		/// <summary>
		/// Returns the live table, so codec writes through it are what the typed getters later
		/// read.
		/// </summary>
		public IDictionary Properties
		{
			get { return properties; }
		}

		/// <summary>
		/// Static, so all instances share it; it is filled once, by the static constructor.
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
					// Repeats the null check under the lock, so two racing threads end up with the
					// same parser. Volatile lets the unlocked check see the assignment.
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
		/// The getter reads the inherited Endpoint; the setter assigns the inherited end_point
		/// field.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint { get { return Endpoint; } set { end_point = value; } }

		public void SetProtocolDescription( ProtocolDescription pd ) { protocolDescr = pd; }
		public void SetProtocolId( int protocolId ) { protId = protocolId; }

		[NonSerialized]
		private ArrayList packagers;

		public IList CustomPackagers { get { return packagers; } }

		/// <summary>
		/// Stays false until the LazyParser getter has created a parser.
		/// </summary>
		bool ILazyParsingActionAvailabilitySupport.HasLazyActions
		{
			get { return lazyParser != null ? lazyParser.HasActions : false; }
		}

		#region IReferenceable Members

		/// <summary>
		/// Null means ReferenceId was never stored, as opposed to one that reads as the NullValues
		/// default.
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
		/// Null input is ignored; anything other than a boxed int throws at the cast.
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
				// Gives an attached parser the chance to fill the named entry before the plain
				// table lookup.
				if (lazyParser != null)
				{
					lazyParser.Parse(name);
				}
				return properties[ name ];
			}
			set
			{
				// ReferenceId is the only name this setter stores; every other name is ignored
				// without an error.
				if (0 == string.Compare(name, "ReferenceId"))
				{
					properties[ name ] = (int) value;
				}
			}
		}

		/// <summary>
		/// Also true for an attribute the parser reports but has not yet placed in Properties.
		/// </summary>
		public override bool Contains( string name )
		{
			return properties.Contains( name ) || (lazyParser != null && lazyParser.HasAttribute( name ));
		}


		public string GetEnumDescription( System.Type enumType, int val )
		{
			return SolutionControlServerEnumDescription.GetDescription( enumType, val );
		}
		#endregion
		#endregion

		public override string ToString( bool hide, bool truncate )
		{
			// Formatting and the meaning of both flags are delegated to ToStringHelper.
			return ToStringHelper.ToString( this, hide, truncate );
		}

		/// <summary>
		/// The parser is not serialized, so pending attributes are parsed into the table first.
		/// </summary>
		[OnSerializing]
		void OnSerializing( StreamingContext context )
		{
			if ( lazyParser != null ) lazyParser.ParseAll();
		}

		#region Constructor for deserialization

		/// <summary>
		/// Skips the parameterless constructor, so no ControlObjectType is preset here; the base
		/// constructor handles restoring state.
		/// </summary>
		[ SuppressMessage( "Microsoft.Usage", "CA2236:CallBaseClassMethodsOnISerializableTypes",
						   Justification = "Intitedly designed" ) ]
		protected RequestStopAllApplicationsData( SerializationInfo info, StreamingContext context ) : base(info, context) { }

		#endregion
	}
}
