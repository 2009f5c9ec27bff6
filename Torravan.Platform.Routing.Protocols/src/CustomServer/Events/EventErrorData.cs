/*
 * Keeps an error event's reference id, client number and error code in a per-instance
 * HybridDictionary, read through typed properties and a name-keyed indexer. A read of a name that
 * is missing from the dictionary but known to the lazy parser first calls Parse for that name,
 * then reads the dictionary again. The static attribute table describes the three fields for the
 * codec. The endpoint, protocol description and protocol id are set from outside through explicit
 * interface members and setter methods.
 */
namespace Torravan.Platform.Routing.Protocols.CustomServer.Events
{
	using System;
	using System.Collections;
	using System.Collections.Specialized;

	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	[System.Serializable]
	internal sealed class EventErrorData : 
			EventError,
			IDataSupport, 
			IEndpointSupport, 
			IProtocolDescriptionSupport,
			IUpdatableProtocolId,
			IReferenceable
	{

		/// <summary>
		/// Static and built once; its keys are the same strings the typed properties and the
		/// indexer use, so renaming one without the other splits them apart.
		/// </summary>
		static readonly Hashtable attrsInfo;
		
		readonly CodecLazyParser lazyParser;

		private ArrayList packagers;
	
		public CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}
		
		public string GetEnumDescription(System.Type enumType, int val)
		{
			return CustomServerEnumDescription.GetDescription(enumType, val);
		}
		
		readonly private IDictionary properties = new HybridDictionary();

		public EventErrorData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Chaining to this() creates the lazy parser before the two values go in. ReferenceId is
		/// not set here, so RetrieveReference returns null until it is assigned.
		/// </summary>
		public EventErrorData(int clientNumber, ErrorCode errorCode)
			: this()
		{
			properties["ClientNumber"] = clientNumber;
			properties["ErrorCode"] = errorCode;
		}

		static EventErrorData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "C_refID", "1", false, false, true, false);
			attrsInfo["ClientNumber"] = new AttributeInfo(typeof(int), "C_client_number", "6", false, false, true, false);
			attrsInfo["ErrorCode"] = new AttributeInfo(typeof(ErrorCode), "C_ErrorCode", "3", false, false, true, false);
		}

		public override int ReferenceId
		{
			get
			{
				if(properties.Contains("ReferenceId")) 
					return (int)properties["ReferenceId"];
				return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["ReferenceId"] = value; }
		}

		public override int ClientNumber
		{
			get
			{
				// If ClientNumber is absent this returns the NullValues default for int, so an
				// unset field reads the same as one that holds that value. Use Contains to tell
				// them apart.
				if(properties.Contains("ClientNumber")) 
					return (int)properties["ClientNumber"];
				return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["ClientNumber"] = value; }
		}

		public override ErrorCode ErrorCode
		{
			get
			{
				if(properties.Contains("ErrorCode")) 
					return (ErrorCode)properties["ErrorCode"];
				return (ErrorCode)NullValues.GetDefault(typeof(ErrorCode));
			}
			set { properties["ErrorCode"] = value; }
		}

		public IDictionary Properties
		{
			get { return properties; }
		}
		
		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		/// <summary>
		/// The base class exposes Endpoint as read-only, so this explicit setter is the way
		/// end_point gets filled here.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			get { return Endpoint; }
			set { end_point = value; }
		}

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}
		
		public IList CustomPackagers
		{
			// packagers is never assigned in this class, so this returns null.
			get { return packagers;}
		}

		public Object RetrieveReference()
		{
			if (!properties.Contains("ReferenceId"))
			{
				return null;
			}
			return ReferenceId;
		}

		public void UpdateReference(Object reference)
		{
			if(reference == null)
				return;
			// Unboxes to int: a boxed long or any other type throws InvalidCastException.
			ReferenceId = (int) reference;
		}

		/// <summary>
		/// Indexer
		/// </summary>
		public override object this[string name]
		{
			get
			{
				if(properties.Contains(name))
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
				if(String.Compare(name, "ReferenceId") == 0)
				{
					// Unboxing throws on null or on a value of another type, so a bad value fails
					// here instead of being stored.
					properties[name] = (int)value;
					return ;
				}
				if(String.Compare(name, "ClientNumber") == 0)
				{
					properties[name] = (int)value;
					return ;
				}
				if(String.Compare(name, "ErrorCode") == 0)
				{
					properties[name] = (ErrorCode)value;
				}
			}
		}

		///<summary>
		///Function Contains.
		///</summary>
		public override bool Contains(string name)
		{
			return (properties.Contains(name) || lazyParser.HasAttribute(name));
		}

		///<summary>
		///For internal purpose.
		///</summary>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
