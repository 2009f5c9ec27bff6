/*
 * Holds the values of a request that carries three attributes: a control object type, which the
 * constructors fix to Solution, a control object id and a reference id. The values sit in a
 * per-instance dictionary keyed by attribute name. A static table describes each attribute under
 * both its numeric string id and its name. A lazy parser, created on the first read of LazyParser,
 * may still hold undecoded attributes. The indexer getter and Contains consult that parser, and
 * serialization makes it parse everything first.
 */
using System;
using System.Runtime.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Management.Protocols.SolutionControlServer;

namespace Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Solutions
{
	[Serializable]
	sealed class RequestGetSolutionInfoData : RequestGetSolutionInfo, IDataSupport, ILazyParsingActionAvailabilitySupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IUpdatableDescription, IReferenceable
	{
		#region SimpleAttributeAccessorGroup
		public CodecLazyParser LazyParser
		{
			get
			{
				// Fast path without a lock; because the field is volatile, a parser published by
				// another thread is visible here.
				if( lazyParser != null )
						return lazyParser;
					lock( this )
					{
						// Rechecked under the lock because another thread may have created the
						// parser while this one waited.
						if( lazyParser != null )
							return lazyParser;
						lazyParser = new CodecLazyParser( this );
					return lazyParser;
					}
			}
		}
		#endregion

		#region Attributes related parts
		/// <summary>
		/// An absent key means the attribute is unset, and the typed getters map that case to a
		/// default.
		/// </summary>
		private readonly IDictionary properties = new OrderedHashtable(7);

		#region Serialization
		protected RequestGetSolutionInfoData(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
		
		private static readonly Hashtable attrsInfo;

		[NonSerialized]
		private volatile CodecLazyParser lazyParser = null;

		//All attributes still held by the lazy parser are parsed before serialization.
		[OnSerializing]
		void OnSerializing( StreamingContext context )
		{
			// Reads the volatile field once so that the null check and ParseAll act on the same
			// instance.
			CodecLazyParser lp = lazyParser;
			if( lp != null )
			{
				lp.ParseAll();
			}
		}

		bool ILazyParsingActionAvailabilitySupport.HasLazyActions
		{
			get
			{
				return lazyParser != null && lazyParser.HasActions;
			}
		}
		#endregion

		#region String Enum Description
		public string GetEnumDescription( Type enumType, int val )
		{
			return SolutionControlServerEnumDescription.GetDescription( enumType, val);
		}
		#endregion

		#region Constructor
		public RequestGetSolutionInfoData() 
		{
			// Instances built by either constructor start with ControlObjectType set to Solution.
			properties["ControlObjectType"] = Torravan.Platform.Management.Protocols.SolutionControlServer.ControlObjectType.Solution;
		}

		public RequestGetSolutionInfoData(int controlObjectId)
			: this() 
		{
			properties["ControlObjectId"] = controlObjectId;
		}
		#endregion

		#region Protocol Attributes
		static RequestGetSolutionInfoData()
		{
			// Each attribute is registered twice, once under its numeric string id and once under
			// its name, so either key finds its metadata; the two entries differ only in the ninth
			// argument.
			attrsInfo = new System.Collections.Hashtable();
			AttributeInfo controlObjectTypeAttributeInfo = new AttributeInfo(typeof( ControlObjectType ), "attr_cfg_obj_type", "1", false, false, false, false, "ControlObjectType", true, true, false);
			attrsInfo["1"] = controlObjectTypeAttributeInfo;
			controlObjectTypeAttributeInfo = new AttributeInfo(typeof( ControlObjectType ), "attr_cfg_obj_type", "1", false, false, false, false, "ControlObjectType", false, true, false);
			attrsInfo["ControlObjectType"] = controlObjectTypeAttributeInfo;
			AttributeInfo referenceIdAttributeInfo = new AttributeInfo(typeof( int ), "attr_ref_id", "0", false, false, true, false, "ReferenceId", true, false, false);
			attrsInfo["0"] = referenceIdAttributeInfo;
			referenceIdAttributeInfo = new AttributeInfo(typeof( int ), "attr_ref_id", "0", false, false, true, false, "ReferenceId", false, false, false);
			attrsInfo["ReferenceId"] = referenceIdAttributeInfo;
			AttributeInfo controlObjectIdAttributeInfo = new AttributeInfo(typeof( int ), "attr_cfg_obj_id", "2", false, false, true, false, "ControlObjectId", true, false, false);
			attrsInfo["2"] = controlObjectIdAttributeInfo;
			controlObjectIdAttributeInfo = new AttributeInfo(typeof( int ), "attr_cfg_obj_id", "2", false, false, true, false, "ControlObjectId", false, false, false);
			attrsInfo["ControlObjectId"] = controlObjectIdAttributeInfo;
		}

		protected override ControlObjectType ControlObjectType
		{
			get 
			{
				// Reads the dictionary directly, so a value still held only by the lazy parser is
				// not seen here; the indexer getter is what triggers parsing.
				if(properties.Contains("ControlObjectType"))
				{
					return (ControlObjectType)properties["ControlObjectType"];
				}
				return (ControlObjectType)NullValues.GetDefault(typeof(ControlObjectType));
			}
			set { properties["ControlObjectType"] = value; }
		}
		public override int ReferenceId
		{
			get 
			{
				if(properties.Contains("ReferenceId"))
				{
					return (int)properties["ReferenceId"];
				}
				// An unset id reads the same as a stored default value; RetrieveReference or
				// Contains tells the two cases apart.
				return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["ReferenceId"] = value; }
		}
		public override int ControlObjectId
		{
			get 
			{
				if(properties.Contains("ControlObjectId"))
				{
					return (int)properties["ControlObjectId"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["ControlObjectId"] = value; }
		}
		#endregion

		#region IDataSupport & IEndpointSupport
		/// <summary>
		/// Gets the collection of properties
		/// </summary>
		public IDictionary Properties
		{
			get { return properties; }
		}
		/// <summary>
		/// Gets the collection of attributes informations
		/// </summary>
		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		Endpoint IEndpointSupport.Endpoint
		{
			get { return Endpoint; }
			// The getter returns the inherited Endpoint property, while the setter writes the
			// end_point field.
			set { end_point = value; }
		}
		#endregion

		#region IProtocolDescriptionSupport
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}
		#endregion

		#region IUpdatableProtocolId
		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}
		#endregion
		
		#region IDataSupport & ICustomPackagers
		[NonSerialized]
		ArrayList packagers;
		public IList CustomPackagers
		{
			get { return packagers; }
		}
		#endregion

		#region IReferenceableSupport
		public object RetrieveReference()
		{
			// Returns null, not a default, to mark an unset reference id.
			if(!properties.Contains("ReferenceId"))
			{
				return null;
			}
			return ReferenceId;

		}

		public void UpdateReference(object reference)
		{
			// A null argument leaves the stored id unchanged; a non-int value makes the unboxing
			// cast throw InvalidCastException.
			if(reference == null)
				return;
			ReferenceId = (int)reference;
		}
		#endregion

		public override object this[string name]
		{
			get
			{
				if (lazyParser != null)
				{
					// Lets the lazy parser decode the requested attribute before the dictionary is
					// read.
					lazyParser.Parse(name);
				}
				return properties[name];
			}
			set
			{
				// Only ReferenceId and ControlObjectId can be written here, each unboxed to int;
				// any other name, ControlObjectType included, is ignored without error.
				if(string.Compare(name, "ReferenceId")==0)
				{
					properties[name] = (int)value;
				}
				else
					if(string.Compare(name, "ControlObjectId")==0)
					{
						properties[name] = (int)value;
					}
			}
		}

		public override bool Contains(string name)
		{
			// True for an attribute already stored or, when a parser exists, for one the parser
			// reports having.
			return this.properties.Contains(name) || (lazyParser != null && lazyParser.HasAttribute(name));
		}

		public override string ToString( bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
		#endregion
	}
}
