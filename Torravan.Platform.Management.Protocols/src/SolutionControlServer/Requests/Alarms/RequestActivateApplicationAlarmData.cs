/*
 * Holds the fields of a request to activate an alarm: a control object id, an alarm condition id
 * and a reference id. Every value lives in the `properties` dictionary, keyed by property name.
 * The typed properties and the string indexer both read and write that one dictionary, and a key
 * that is absent reads back as the NullValues default for its type. The static attrsInfo table
 * describes each attribute twice, once under its numeric key and once under its name. A
 * CodecLazyParser is created on first request; the indexer asks it to parse a name before reading,
 * Contains consults it, and serialization makes it parse everything first.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Alarms
{
	[Serializable]
	internal sealed class RequestActivateApplicationAlarmData : RequestActivateApplicationAlarm, IDataSupport, ILazyParsingActionAvailabilitySupport,
		Torravan.Platform.Commons.Protocols.IEndpointSupport, Torravan.Platform.Commons.Protocols.IProtocolDescriptionSupport,
		Torravan.Platform.Commons.Protocols.IUpdatableProtocolId, Torravan.Platform.Commons.Protocols.IUpdatableDescription,
		Torravan.Platform.Commons.Protocols.IReferenceable
	{
		[NonSerialized]
		private volatile CodecLazyParser lazyParser;
		private static readonly Hashtable attrsInfo;
		[NonSerialized]
		private System.Collections.ArrayList packagers;
		/// <summary>
		/// Single backing store for every field value, keyed by property name.
		/// </summary>
		private readonly IDictionary properties = new OrderedHashtable(7);

		protected RequestActivateApplicationAlarmData(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		/// <summary>
		/// Double-checked creation. The outer check skips the lock once a parser exists. The inner
		/// check stops two threads that both passed the outer check from each creating a parser, so
		/// all callers share one instance.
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
		/// The parser field is not serialized, so ParseAll is called first to move what it holds
		/// into properties before the object is written.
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
				// False when no parser was ever created, so a newly built request reports no
				// pending lazy work.
				return lazyParser != null && lazyParser.HasActions;
			}
		}

		public string GetEnumDescription(Type enumType, int val)
		{
			return SolutionControlServerEnumDescription.GetDescription(enumType, val);
		}

		public RequestActivateApplicationAlarmData() : base()
		{
		}
		/// <summary>
		/// Sets only the two ids and leaves ReferenceId absent, so RetrieveReference returns null
		/// until it is assigned. For example, (5, 9) leaves two entries: ControlObjectId 5 and
		/// AlarmConditionId 9.
		/// </summary>
		public RequestActivateApplicationAlarmData(int controlObjectId, int alarmConditionId) 
			: this()
		{
			properties["ControlObjectId"] = controlObjectId;
			properties["AlarmConditionId"] = alarmConditionId;
		}

		static RequestActivateApplicationAlarmData()
		{
			attrsInfo = new Hashtable();
			AttributeInfo attrInfo = null;
			// Each attribute is registered twice with the same arguments except the ninth, which
			// is true for the entry under the numeric key and false for the entry under the name,
			// so a lookup by either key finds it.
			attrInfo = new AttributeInfo(typeof(Int32), "attr_ref_id", "0", false, false, true, false, "ReferenceId", true, false, false);
			attrsInfo["0"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(Int32), "attr_ref_id", "0", false, false, true, false, "ReferenceId", false, false, false);
			attrsInfo["ReferenceId"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(Int32), "attr_cfg_obj_id", "2", false, false, true, false, "ControlObjectId", true, false, false);
			attrsInfo["2"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(Int32), "attr_cfg_obj_id", "2", false, false, true, false, "ControlObjectId", false, false, false);
			attrsInfo["ControlObjectId"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(Int32), "attr_alarm_cond_dbid", "4", false, false, true, false, "AlarmConditionId", true, false, false);
			attrsInfo["4"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(Int32), "attr_alarm_cond_dbid", "4", false, false, true, false, "AlarmConditionId", false, false, false);
			attrsInfo["AlarmConditionId"] = attrInfo;
		}

		public override int ReferenceId
		{
			get
			{
				// Reads the dictionary directly without asking the lazy parser. An absent key
				// yields the NullValues default for int instead of throwing.
				if (properties.Contains("ReferenceId"))
					return (int)properties["ReferenceId"];
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ReferenceId"] = value;
			}
		}
		public override int ControlObjectId
		{
			get
			{
				if (properties.Contains("ControlObjectId"))
					return (int)properties["ControlObjectId"];
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ControlObjectId"] = value;
			}
		}
		public override int AlarmConditionId
		{
			get
			{
				if (properties.Contains("AlarmConditionId"))
					return (int)properties["AlarmConditionId"];
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["AlarmConditionId"] = value;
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
		/// Null means no reference id has been stored, which a default int could not express.
		/// Otherwise the stored id is returned boxed.
		/// </summary>
		public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceId"))
				return null;
			
			return ReferenceId;
		}
		public void UpdateReference(object reference)
		{
			// A null reference leaves any stored id unchanged. A boxed value that is not an int
			// throws InvalidCastException on the cast.
			if (reference == null)
				return;
			ReferenceId = (int)reference;
		}
		public override object this[string name]
		{
			get
			{
				// Reads the volatile field once so that the null check and the Parse call use the
				// same parser.
				var lp = lazyParser;
				if (lp != null)
					lp.Parse(name);
				return properties[name];
			}
			set
			{
				// Only the three known names are stored; any other name is silently ignored. The
				// unboxing casts reject mismatched types: this["ControlObjectId"] = 7 stores 7,
				// but a boxed 7L throws InvalidCastException.
				if (string.Compare(name, "ReferenceId") == 0)
				{ 
					properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "ControlObjectId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "AlarmConditionId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
			}
		}

		public override bool Contains(string name)
		{
			// True both for a stored value and for one the parser reports it has, so a name can be
			// contained before the indexer has parsed it into the dictionary.
			return properties.Contains(name) ||
				lazyParser != null && lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
