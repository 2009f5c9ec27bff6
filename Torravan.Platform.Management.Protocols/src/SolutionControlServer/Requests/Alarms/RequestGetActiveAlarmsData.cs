/*
 * Holds a request for the active alarms whose only field is a reference id, kept in the
 * `properties` dictionary under the name "ReferenceId". The static attrsInfo table describes that
 * attribute under both "0" and "ReferenceId". A lazily created CodecLazyParser is asked to parse
 * names before the indexer reads them, is consulted by Contains, and is made to parse everything
 * before serialization.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Alarms
{
	[Serializable]
	internal sealed class RequestGetActiveAlarmsData : RequestGetActiveAlarms, IDataSupport, ILazyParsingActionAvailabilitySupport,
		Torravan.Platform.Commons.Protocols.IEndpointSupport, Torravan.Platform.Commons.Protocols.IProtocolDescriptionSupport,
		Torravan.Platform.Commons.Protocols.IUpdatableProtocolId, Torravan.Platform.Commons.Protocols.IUpdatableDescription,
		Torravan.Platform.Commons.Protocols.IReferenceable
	{
		[NonSerialized]
		private volatile CodecLazyParser lazyParser;
		private static readonly Hashtable attrsInfo;
		[NonSerialized]
		private System.Collections.ArrayList packagers;
		private readonly IDictionary properties = new OrderedHashtable(7);

		protected RequestGetActiveAlarmsData(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		/// <summary>
		/// The second check inside the lock keeps two racing threads from each creating a parser.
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
				}

				return lazyParser;
			}
		}
		/// <summary>
		/// Forces every pending value into properties, because the parser itself is not written
		/// with the object.
		/// </summary>
		[OnSerializing]
		private void OnSerializing(StreamingContext context)
		{
			var lp = lazyParser;
			if (lp != null)
				lp.ParseAll();
		}

		bool ILazyParsingActionAvailabilitySupport.HasLazyActions
		{
			get
			{
				return lazyParser != null && lazyParser.HasActions;
			}
		}

		public string GetEnumDescription(Type enumType, int val)
		{
			return SolutionControlServerEnumDescription.GetDescription(enumType, val);
		}

		public RequestGetActiveAlarmsData() : base()
		{
		}

		/// <summary>
		/// The two entries differ only in the ninth argument, true under the numeric key and false
		/// under the name.
		/// </summary>
		static RequestGetActiveAlarmsData()
		{
			attrsInfo = new Hashtable();
			AttributeInfo attrInfo = null;
			attrInfo = new AttributeInfo(typeof(Int32), "attr_ref_id", "0", false, false, true, false, "ReferenceId", true, false, false);
			attrsInfo["0"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(Int32), "attr_ref_id", "0", false, false, true, false, "ReferenceId", false, false, false);
			attrsInfo["ReferenceId"] = attrInfo;
		}

		/// <summary>
		/// An absent key returns the NullValues default for int. The lazy parser is not consulted
		/// here.
		/// </summary>
		public override int ReferenceId
		{
			get
			{
				if (properties.Contains("ReferenceId"))
					return (int)properties["ReferenceId"];
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ReferenceId"] = value;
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
		Torravan.Platform.Commons.Protocols.Endpoint Torravan.Platform.Commons.Protocols.IEndpointSupport.Endpoint
		{
			get
			{
				return this.Endpoint;
			}
			set
			{
				this.end_point = value;
			}
		}
		public void SetProtocolDescription(Torravan.Platform.Commons.Protocols.ProtocolDescription pd)
		{
			this.protocolDescr = pd;
		}
		public void SetProtocolId(int prot_id)
		{
			this.protId = prot_id;
		}
		
		public IList CustomPackagers
		{
			get
			{
				return packagers;
			}
		}
		/// <summary>
		/// Returns null when nothing was stored, so callers can tell an unset id from a default
		/// one.
		/// </summary>
		public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceId"))
				return null;
			
			return ReferenceId;
		}
		/// <summary>
		/// Null is ignored. Any non-int value throws InvalidCastException.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
				return;
			ReferenceId = (int)reference;
		}
		public override object this[string name]
		{
			get
			{
				var lp = lazyParser;
				if (lp != null)
					lp.Parse(name);
				return properties[name];
			}
			set
			{
				// "ReferenceId" is the only name this setter stores; every other name is silently
				// dropped. Assigning null throws, because null cannot be unboxed to int.
				if (string.Compare(name, "ReferenceId") == 0)
				{ 
					properties[name] = (int)value;
					return;
				}
			}
		}

		/// <summary>
		/// Also true when the parser reports the attribute even though the dictionary does not hold
		/// it yet.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) ||
				lazyParser != null && lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
