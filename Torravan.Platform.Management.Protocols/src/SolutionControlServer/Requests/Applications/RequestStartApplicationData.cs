/*
 * Stores the attributes of a start-application request: a client, a control object id, an object
 * status and a reference id, plus a ControlObjectType that construction presets to Application.
 * Values live in an ordered dictionary keyed by property name. Typed properties read that
 * dictionary with a NullValues fallback. The string indexer asks the lazy parser, if one exists,
 * before reading, and writes only the four int attributes. A static attribute table, built once
 * per type, describes each attribute for the codec. ParseAll is run on the parser before
 * serialization.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ILazyPackage = Torravan.Platform.Commons.Protocols.Internal.ILazyParsingActionAvailabilitySupport;
using IDataHolder = Torravan.Platform.Commons.Protocols.Internal.IDataSupport;
using CodecLazyParser = Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser;

namespace Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Applications
{
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;


	[Serializable]
	internal sealed class RequestStartApplicationData : RequestStartApplication, IDataSupport, ILazyPackage, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IUpdatableDescription, IReferenceable
	{
		/// <summary>
		/// Shared by all instances. Each attribute is stored twice, under its numeric string key
		/// and under its property name, so lookups by either form find it. The two entries differ
		/// only in the ninth constructor argument.
		/// </summary>
		private static readonly Hashtable attrsInfo;
	
		[NonSerialized] private volatile CodecLazyParser lazyParser;
		[NonSerialized] private ArrayList packagers;
		/// <summary>
		/// Backing store for every attribute value. A missing key means the attribute was never set
		/// or parsed, which the getters and RetrieveReference handle differently.
		/// </summary>
		private readonly IDictionary properties = new Commons.Collections.Internal.OrderedHashtable(7);
		
		/// <summary>
		/// Used by deserialization. Unlike the public constructors, it does not preset
		/// ControlObjectType.
		/// </summary>
		protected RequestStartApplicationData( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
		}

		public CodecLazyParser LazyParser
		{
			get
			{
				if( lazyParser != null )
					return lazyParser;

                lock (this)
                {
                    if (lazyParser != null)
                        return lazyParser;
                    lazyParser = new CodecLazyParser( this );
                }
				return lazyParser;
			}
		
		}

		[OnSerializing]
		private void OnSerializing( StreamingContext context )
		{
			CodecLazyParser lp = lazyParser;
			if( lp != null )
				lp.ParseAll();
		}

		#region Implementation of ILazyPackage
		
		bool ILazyPackage.HasLazyActions
		{
			get
			{ 
				return lazyParser != null && lazyParser.HasActions;
			}
		}

		#endregion Implementation of ILazyPackage

		public string GetEnumDescription(Type enumType, int val) 
		{
			return SolutionControlServerEnumDescription.GetDescription(enumType, val);
		}

		public RequestStartApplicationData()
		{
			properties[ @"ControlObjectType" ] = ControlObjectType.Application;
		}

		/// <summary>
		/// Example: new RequestStartApplicationData(3, 42, 1) first runs this(), then stores Client
		/// = 3, ControlObjectId = 42 and ObjectStatus = 1. That gives four keys, with ReferenceId
		/// still absent.
		/// </summary>
		public RequestStartApplicationData(int client, int controlObjectId, int objectStatus) : this()
		{
			properties[ @"Client" ] = client;
			properties[ @"ControlObjectId" ] = controlObjectId;
			properties[ @"ObjectStatus" ] = objectStatus;
		}

		static RequestStartApplicationData()
		{
			attrsInfo = new Hashtable();

			// Of the five pairs, only the ControlObjectType pair passes true as the tenth argument
			// and false as the sixth.
			var ai0 = new AttributeInfo( typeof( ControlObjectType ), @"attr_cfg_obj_type", "1", false, false, false, false, @"ControlObjectType", true, true, false );
			attrsInfo[ @"1" ] = ai0;
			ai0 = new AttributeInfo( typeof( ControlObjectType ), @"attr_cfg_obj_type", "1", false, false, false, false, @"ControlObjectType", false, true, false );
			attrsInfo[ @"ControlObjectType" ] = ai0;

			var ai1 = new AttributeInfo( typeof( int ), @"attr_ref_id", "0", false, false, true, false, @"ReferenceId", true, false, false );
			attrsInfo[ @"0" ] = ai1;
			ai1 = new AttributeInfo( typeof( int ), @"attr_ref_id", "0", false, false, true, false, @"ReferenceId", false, false, false );
			attrsInfo[ @"ReferenceId" ] = ai1;

			var ai2 = new AttributeInfo( typeof( int ), @"attr_client", "7", false, false, true, false, @"Client", true, false, false );
			attrsInfo[ @"7" ] = ai2;
			ai2 = new AttributeInfo( typeof( int ), @"attr_client", "7", false, false, true, false, @"Client", false, false, false );
			attrsInfo[ @"Client" ] = ai2;

			var ai3 = new AttributeInfo( typeof( int ), @"attr_cfg_obj_id", "2", false, false, true, false, @"ControlObjectId", true, false, false );
			attrsInfo[ @"2" ] = ai3;
			ai3 = new AttributeInfo( typeof( int ), @"attr_cfg_obj_id", "2", false, false, true, false, @"ControlObjectId", false, false, false );
			attrsInfo[ @"ControlObjectId" ] = ai3;

			var ai4 = new AttributeInfo( typeof( int ), @"attr_live_status_second", "16", false, false, true, false, @"ObjectStatus", true, false, false );
			attrsInfo[ @"16" ] = ai4;
			ai4 = new AttributeInfo( typeof( int ), @"attr_live_status_second", "16", false, false, true, false, @"ObjectStatus", false, false, false );
			attrsInfo[ @"ObjectStatus" ] = ai4;

		}
		/// <summary>
		/// Sets only ControlObjectId on top of the preset type. Client and ObjectStatus stay absent
		/// and read back as NullValues defaults.
		/// </summary>
		public RequestStartApplicationData(int controlObjectId) : this()
		{
			properties[ @"ControlObjectId" ] = controlObjectId;
		}
		
		protected override ControlObjectType ControlObjectType
		{
			get
			{
				if( properties.Contains( @"ControlObjectType" ) )
					return (ControlObjectType) properties[ @"ControlObjectType" ];
				return (ControlObjectType)NullValues.GetDefault(typeof(ControlObjectType));
			}
			set
			{
				properties[ @"ControlObjectType" ] = value;
			}
		}
		
		public override int ReferenceId
		{
			get
			{
				if( properties.Contains( @"ReferenceId" ) )
					return (int) properties[ @"ReferenceId" ];
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties[ @"ReferenceId" ] = value;
			}
		}

		/// <summary>
		/// Same pattern as the other typed properties: present key gives the stored int, absent key
		/// gives the NullValues default. The setter stores without checks.
		/// </summary>
		public override int Client
		{
			get
			{
				if( properties.Contains( @"Client" ) )
					return (int) properties[ @"Client" ];
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties[ @"Client" ] = value;
			}
		}

		public override int ControlObjectId
		{
			get
			{
				if( properties.Contains( @"ControlObjectId" ) )
					return (int) properties[ @"ControlObjectId" ];
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties[ @"ControlObjectId" ] = value;
			}
		}

		public override int ObjectStatus
		{
			get
			{
				if( properties.Contains( @"ObjectStatus" ) )
					return (int) properties[ @"ObjectStatus" ];
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties[ @"ObjectStatus" ] = value;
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
		
		#region Implementation of IEndPointSupport
		
		/// <summary>
		/// The getter reads the base Endpoint property, while the setter writes the base end_point
		/// field directly.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			get
			{
				return Endpoint;
			}
			set
			{
				end_point = value;
			}
		}

		#endregion Implementation of IEndPointSupport

		#region Implementation of IProtocolDescriptionSupport

		public void SetProtocolDescription( ProtocolDescription pd )
		{
			protocolDescr = pd;
		}

		#endregion Implementation of IProtocolDescriptionSupport
		
		public void SetProtocolId( int prot_id )
		{
			protId = prot_id;
		}

		public IList CustomPackagers
		{
			get
			{
				return packagers;
			}
		}

		#region Implementation of IReferenceable
		/// <summary>
		/// Returns null rather than a default when ReferenceId was never stored, so callers can
		/// tell an unset reference from a stored one.
		/// </summary>
		public object RetrieveReference()
		{
			return properties.Contains( @"ReferenceId" ) ? (object)ReferenceId : null;
		}

		/// <summary>
		/// A null reference leaves ReferenceId unchanged. Any value that is not a boxed int throws
		/// InvalidCastException.
		/// </summary>
		public void UpdateReference( object reference )
		{
			if( reference == null )
				return;
			ReferenceId = (int)reference;
		}
		#endregion Implementation of IReferenceable
		
		public override object this[string name]
		{
			get
			{
				// Gives the parser a chance to supply name before the dictionary is read. With no
				// parser, the dictionary is read directly.
				if( lazyParser != null )
					lazyParser.Parse( name );
				return properties[ name ];
			}
			// Accepts only ReferenceId, Client, ControlObjectId and ObjectStatus. For example,
			// this["ObjectStatus"] = 5 stores 5, while this["ControlObjectType"] = x is silently
			// ignored. A value that is not a boxed int throws on the cast.
			set
			{
				// Attributes are mutable
				if( String.Compare( name, @"ReferenceId" ) == 0 )
					properties[ name ] = (int)value;
				else if( String.Compare( name, @"Client" ) == 0 )
					properties[ name ] = (int)value;
				else if( String.Compare( name, @"ControlObjectId" ) == 0 )
					properties[ name ] = (int)value;
				else if( String.Compare( name, @"ObjectStatus" ) == 0 )
					properties[ name ] = (int)value;
			}
		}
		
		/// <summary>
		/// True when the value is stored or the parser says it can supply it.
		/// </summary>
		public override bool Contains( string name )
		{
			return properties.Contains( name ) || ( lazyParser != null && lazyParser.HasAttribute( name ) );
		}

        public override string ToString( bool hide, bool truncate )
        {
            return Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
        }
    }
}
