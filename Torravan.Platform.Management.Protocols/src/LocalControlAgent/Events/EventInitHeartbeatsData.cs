/*
 * Keeps one event's ReferenceId, HeartbeatPeriod and HeartbeatPort in a per-instance dictionary
 * keyed by property name, read and written by the typed properties, the string indexer, Contains
 * and the reference methods. A static table built once describes these three int attributes under
 * both their property names and numeric string keys. A parser made on first request may hold
 * values not yet stored. The indexer getter and Contains consult it, and all its values are parsed
 * before serialization.
 */
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Runtime.Serialization;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Management.Protocols.LocalControlAgent.Events 
{
	[Serializable]
	internal sealed class EventInitHeartbeatsData : EventInitHeartbeats, Torravan.Platform.Commons.Protocols.Internal.IDataSupport, Torravan.Platform.Commons.Protocols.Internal.ILazyParsingActionAvailabilitySupport, 
		 Torravan.Platform.Commons.Protocols.IEndpointSupport, 
		 Torravan.Platform.Commons.Protocols.IProtocolDescriptionSupport, 
		 Torravan.Platform.Commons.Protocols.IUpdatableProtocolId, 
		 Torravan.Platform.Commons.Protocols.IUpdatableDescription, 
		 Torravan.Platform.Commons.Protocols.IReferenceable
	{

		#region lazy parser
		/// <summary>
		/// Not serialized, so a deserialized event has no parser until LazyParser is read again.
		/// </summary>
		[NonSerialized]
		private volatile CodecLazyParser lazyParser;

		/// <summary>
		/// Double-checked creation: a fast unlocked read, then a second test under the lock, so
		/// only one parser is built per instance.
		/// </summary>
		public CodecLazyParser LazyParser 
		{ 
			get 
			{ 
				if (lazyParser != null) 
					return lazyParser;

				lock (this) 
				{
					if (lazyParser != null) 
						return lazyParser;

					lazyParser = new CodecLazyParser(this);
					return lazyParser;
				}		
			} 
		}

		/// <summary>
		/// Makes an existing parser parse all of its values just before the object is written,
		/// since the parser does not travel with it.
		/// </summary>
		[OnSerializing()]
		void OnSerializing(StreamingContext context)
		{
			CodecLazyParser lazyParserTmp = lazyParser;
			if (lazyParserTmp != null)
				lazyParserTmp.ParseAll();
		}
		#endregion

		bool ILazyParsingActionAvailabilitySupport.HasLazyActions 
		{ 
			get 
			{ 
				return lazyParser != null && lazyParser.HasActions; 
			} 
		}

		public string GetEnumDescription (Type enumType, int val) 
		{
			return LocalControlAgentEnumDescription.GetDescription (enumType, val);
		}
		
		private static readonly Hashtable attrsInfo = new Hashtable ();

		/// <summary>
		/// Holds only values that were set or parsed, so an absent key marks an unset attribute.
		/// </summary>
		private readonly System.Collections.IDictionary properties = new Torravan.Platform.Commons.Collections.Internal.OrderedHashtable(7);

		#region ctors

		public EventInitHeartbeatsData() : base()
		{
		}

		protected EventInitHeartbeatsData(SerializationInfo info, StreamingContext context) : base(info, context)
		{			
		}

		/// <summary>
		/// Stores both values as given. ReferenceId stays absent, so RetrieveReference returns null
		/// until it is assigned.
		/// </summary>
		public EventInitHeartbeatsData(int heartbeatPeriod,
			int heartbeatPort)
			: this()
		{
			properties["HeartbeatPeriod"] = heartbeatPeriod;
			properties["HeartbeatPort"] = heartbeatPort;
		}

		#endregion

		#region AttrsInfo

		static EventInitHeartbeatsData()
		{
			AttributeInfo info;
			info = new AttributeInfo(typeof(int), "attr_ref_id", "0", false, false, true, false, "ReferenceId", true, false, false);
			attrsInfo["0"] = info;
			info = new AttributeInfo(typeof(int), "attr_ref_id", "0", false, false, true, false, "ReferenceId", false, false, false);
			attrsInfo["ReferenceId"] = info;
			// Registered twice: under "36" with the ninth argument true and under
			// "HeartbeatPeriod" with it false. HeartbeatPort follows the same pattern with "37".
			info = new AttributeInfo(typeof(int), "attr_heartbeat_period", "36", false, false, true, false, "HeartbeatPeriod", true, false, false);
			attrsInfo["36"] = info;
			info = new AttributeInfo(typeof(int), "attr_heartbeat_period", "36", false, false, true, false, "HeartbeatPeriod", false, false, false);
			attrsInfo["HeartbeatPeriod"] = info;
			info = new AttributeInfo(typeof(int), "attr_heartbeat_port", "37", false, false, true, false, "HeartbeatPort", true, false, false);
			attrsInfo["37"] = info;
			info = new AttributeInfo(typeof(int), "attr_heartbeat_port", "37", false, false, true, false, "HeartbeatPort", false, false, false);
			attrsInfo["HeartbeatPort"] = info;
		}

		#endregion
		#region Properties

		public override System.Int32 ReferenceId 
		{
			[System.Diagnostics.DebuggerStepThrough]
			get 
			{ 
				if (properties.Contains("ReferenceId"))
					return (System.Int32)properties["ReferenceId"]; 
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			[System.Diagnostics.DebuggerStepThrough]
			set { properties["ReferenceId"] = value; }
		}

		
		public override System.Int32 HeartbeatPeriod 
		{
			[System.Diagnostics.DebuggerStepThrough]
			get 
			{ 
				// Reads the dictionary directly, without the parser. When the key is absent, it
				// returns NullValues.GetDefault for int.
				if (properties.Contains("HeartbeatPeriod"))
					return (System.Int32)properties["HeartbeatPeriod"]; 
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			[System.Diagnostics.DebuggerStepThrough]
			set { properties["HeartbeatPeriod"] = value; }
		}

		
		public override System.Int32 HeartbeatPort 
		{
			[System.Diagnostics.DebuggerStepThrough]
			get 
			{ 
				if (properties.Contains("HeartbeatPort"))
					return (System.Int32)properties["HeartbeatPort"]; 
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			[System.Diagnostics.DebuggerStepThrough]
			set { properties["HeartbeatPort"] = value; }
		}

		public System.Collections.IDictionary Properties
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return properties;
			}
		}

		/// <summary>
		/// Returns the static table, so every instance hands out the same object.
		/// </summary>
		public System.Collections.IDictionary AttrsInfo
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return attrsInfo;
			}
		}
		#endregion

		#region True members

		Endpoint IEndpointSupport.Endpoint 
		{ 
			[System.Diagnostics.DebuggerStepThrough]
			get { return base.Endpoint; } 
			[System.Diagnostics.DebuggerStepThrough]
			set { base.end_point = value; } 
		}

		[System.Diagnostics.DebuggerStepThrough]
		public void SetProtocolDescription (ProtocolDescription pd)
		{
			base.protocolDescr = pd;
		}

		[System.Diagnostics.DebuggerStepThrough]
		public void SetProtocolId (int prot_id)
		{
			base.protId = prot_id;
		}

		#endregion
		#region CustomPackagers
		[NonSerialized]
		private System.Collections.ArrayList packagers;
		public IList CustomPackagers 
		{
			[System.Diagnostics.DebuggerStepThrough]
			get 
			{
				return packagers;
			}
		}
		#endregion

		#region Reference functions
		[System.Diagnostics.DebuggerStepThrough]
		public object RetrieveReference()
		{
			// Null when no ReferenceId is in the dictionary, otherwise the boxed int.
			if (!properties.Contains("ReferenceId"))
				return null;
			else
				return ReferenceId;
		}

		[System.Diagnostics.DebuggerStepThrough]
		public void UpdateReference(object reference)
		{
			// Null is ignored. A non-null value must be a boxed int, or the cast throws
			// InvalidCastException.
			if (reference == null)
				return;
			ReferenceId=(Int32)reference;
		}
		#endregion

		#region Indexer
		public override object this [string name] 
		{ 
			[System.Diagnostics.DebuggerStepThrough]
			get { 
				// An existing parser parses this name before the dictionary lookup. No parser is
				// created here.
				if (lazyParser != null) 
					lazyParser.Parse(name);
				return properties[name]; 
			} 
			[System.Diagnostics.DebuggerStepThrough]
			set 
			{ 				
				// Only these three names are stored, each unboxed to int. Other names and a null
				// name are ignored, while a wrong-typed or null value throws on unboxing.
				if (String.Compare(name, "ReferenceId") == 0)
					properties[name] = (System.Int32)value;
				else
				if (String.Compare(name, "HeartbeatPeriod") == 0)
					properties[name] = (System.Int32)value;
				else
				if (String.Compare(name, "HeartbeatPort") == 0)
					properties[name] = (System.Int32)value;
			}
		}
		#endregion

		#region Contains
		[System.Diagnostics.DebuggerStepThrough]
		public override bool Contains(string name)
		{
			// True if the value is stored or an existing parser reports it through HasAttribute.
			return properties.Contains(name) || (lazyParser != null && lazyParser.HasAttribute(name));
		}
		#endregion
		#region ToString(hide, truncate)
		override public string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString (this, hide, truncate);
		}
		#endregion
	}

}
