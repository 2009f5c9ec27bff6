/*
 * Holds the fields of an Outbound server error event in a name-keyed property dictionary. Values
 * arrive through the typed constructor and setters, or on demand through a CodecLazyParser that
 * parses named attributes not yet stored. The static attrsInfo table describes each attribute's
 * type and codec metadata under the same names the properties use. Typed getters read the
 * dictionary through GetProperty, which falls back to NullValues defaults for unset names; only
 * RequestProperties and the string indexer invoke the lazy parser. ReferenceId backs the
 * IReferenceable methods, so a reference exists only once it has been set.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Outbound.Protocols.OutboundServer.Events
{
	[Serializable]
	internal sealed class EventErrorData : EventError, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Static and shared by every instance: maps each property name to its attribute metadata.
		/// It is filled once by the static constructor and exposed through AttrsInfo.
		/// </summary>
		private static readonly Hashtable attrsInfo;

		/// <summary>
		/// Created in the parameterless constructor with this instance, so every constructor path
		/// has a parser; it decides which names can still be parsed on demand.
		/// </summary>
		private readonly CodecLazyParser lazyParser;

		private ArrayList packagers;

		/// <summary>
		/// Holds only values that were set or already parsed; a missing key makes getters fall back
		/// to defaults and lets the lazy parser run.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();

		public CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}

		public string GetEnumDescription(Type enumType, int val)
		{
			return OutboundServerEnumDescription.GetDescription(enumType, val);
		}

		public EventErrorData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Chains to the parameterless constructor first so lazyParser exists, then stores each
		/// argument under its property name. ReferenceId is left unset, so RetrieveReference
		/// returns null until it is assigned.
		/// </summary>
		public EventErrorData(int requestId, int campaignId, int groupId, DialMode dialMode, int optimizeGoal,
			GroupCampaignStatus groupCampaignStatus, OptimizationMethod optimizeBy, KeyValueCollection requestProperties,
			string errorMessage, int errorCode, int scheduleScriptId) : this()
		{
			properties["RequestId"] = requestId;
			properties["CampaignId"] = campaignId;
			properties["GroupId"] = groupId;
			properties["DialMode"] = dialMode;
			properties["OptimizeGoal"] = optimizeGoal;
			properties["GroupCampaignStatus"] = groupCampaignStatus;
			properties["OptimizeBy"] = optimizeBy;
			properties["RequestProperties"] = requestProperties;
			properties["ErrorMessage"] = errorMessage;
			properties["ErrorCode"] = errorCode;
			properties["ScheduleScriptId"] = scheduleScriptId;
		}

		/// <summary>
		/// Keys here match the property dictionary keys and the indexer's setter cases.
		/// RequestProperties alone uses CodecAttributeInfo with KeyValueCodec, since its value is a
		/// collection rather than a scalar.
		/// </summary>
		static EventErrorData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "CM_AttrReferenceID", "7", false, false, true, false);
			attrsInfo["RequestId"] = new AttributeInfo(typeof(int), "IATRCFG_REQUESTID", "2", false, false, true, false);
			attrsInfo["CampaignId"] = new AttributeInfo(typeof(int), "CM_AttrCampaignID", "8", false, false, true, false);
			attrsInfo["GroupId"] = new AttributeInfo(typeof(int), "CM_AttrGroupID", "9", false, false, true, false);
			attrsInfo["DialMode"] = new AttributeInfo(typeof(DialMode), "CM_AttrDialMode", "11", false, false, true, false);
			attrsInfo["OptimizeGoal"] = new AttributeInfo(typeof(int), "CM_AttrOptimizeGoal", "13", false, false, true, false);
			attrsInfo["GroupCampaignStatus"] = new AttributeInfo(typeof(GroupCampaignStatus), "CM_AttrGroupCampStatus", "10", false, false, true, false);
			attrsInfo["OptimizeBy"] = new AttributeInfo(typeof(OptimizationMethod), "CM_AttrOptimizeBy", "12", false, false, true, false);
			attrsInfo["RequestProperties"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "CM_AttrProperties", "6", false, false, true, false);
			attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(string), "CM_AttrErrorMessage", "4", false, false, true, false);
			attrsInfo["ErrorCode"] = new AttributeInfo(typeof(int), "CM_AttrError", "5", false, false, true, false);
			attrsInfo["ScheduleScriptId"] = new AttributeInfo(typeof(int), "GSW_CM_AttrSchedScriptID", "17", false, false, true, false);
		}

		/// <summary>
		/// Returns the stored value cast to T, or NullValues.GetDefault for T when the name is
		/// absent; a stored value of another type throws InvalidCastException on the cast.
		/// </summary>
		private T GetProperty<T>(string name)
		{
			if (properties.Contains(name))
				return (T)properties[name];
			return (T)NullValues.GetDefault(typeof(T));
		}

		public override int ReferenceId
		{
			get { return GetProperty<int>("ReferenceId"); }
			set { properties["ReferenceId"] = value; }
		}

		public override int RequestId
		{
			get { return GetProperty<int>("RequestId"); }
			set { properties["RequestId"] = value; }
		}

		public override int CampaignId
		{
			get { return GetProperty<int>("CampaignId"); }
			set { properties["CampaignId"] = value; }
		}

		public override int GroupId
		{
			get { return GetProperty<int>("GroupId"); }
			set { properties["GroupId"] = value; }
		}

		public override DialMode DialMode
		{
			get { return GetProperty<DialMode>("DialMode"); }
			set { properties["DialMode"] = value; }
		}

		public override int OptimizeGoal
		{
			get { return GetProperty<int>("OptimizeGoal"); }
			set { properties["OptimizeGoal"] = value; }
		}

		public override GroupCampaignStatus GroupCampaignStatus
		{
			get { return GetProperty<GroupCampaignStatus>("GroupCampaignStatus"); }
			set { properties["GroupCampaignStatus"] = value; }
		}

		public override OptimizationMethod OptimizeBy
		{
			get { return GetProperty<OptimizationMethod>("OptimizeBy"); }
			set { properties["OptimizeBy"] = value; }
		}

		public override KeyValueCollection RequestProperties
		{
			get
			{
				// Parses on first read only when the parser knows the attribute and no value is
				// stored yet, so a value assigned through the setter is never replaced by parsing.
				if (lazyParser.HasAttribute("RequestProperties") && !properties.Contains("RequestProperties"))
					lazyParser.Parse("RequestProperties");
				return GetProperty<KeyValueCollection>("RequestProperties");
			}
			set { properties["RequestProperties"] = value; }
		}

		public override string ErrorMessage
		{
			get { return GetProperty<string>("ErrorMessage"); }
			set { properties["ErrorMessage"] = value; }
		}

		public override int ErrorCode
		{
			get { return GetProperty<int>("ErrorCode"); }
			set { properties["ErrorCode"] = value; }
		}

		public override int ScheduleScriptId
		{
			get { return GetProperty<int>("ScheduleScriptId"); }
			set { properties["ScheduleScriptId"] = value; }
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
		/// Reads the endpoint through the base class but writes the base end_point field directly.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			get { return base.Endpoint; }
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
			get { return packagers; }
		}

		public object RetrieveReference()
		{
			// Returns null rather than 0 when ReferenceId was never stored, so callers can tell an
			// unset reference from zero.
			if (!properties.Contains("ReferenceId"))
				return null;
			return ReferenceId;
		}

		public void UpdateReference(object reference)
		{
			// A null reference leaves the current ReferenceId unchanged; any non-null value must
			// unbox to int or the cast throws.
			if (reference == null)
				return;
			ReferenceId = (int)reference;
		}

		public override object this[string name]
		{
			get
			{
				// Stored values win. Otherwise the parser is asked for the name, and the final
				// lookup returns null if neither source has it, because the dictionary yields null
				// for missing keys.
				if (properties.Contains(name))
					return properties[name];
				if (lazyParser.HasAttribute(name))
					lazyParser.Parse(name);
				return properties[name];
			}
			set
			{
				// Casts value to the property's type before storing, so a wrong type throws
				// InvalidCastException; names outside these cases are ignored and nothing is
				// stored.
				switch (name)
				{
					case "ReferenceId":
					case "RequestId":
					case "CampaignId":
					case "GroupId":
					case "OptimizeGoal":
					case "ErrorCode":
					case "ScheduleScriptId":
						properties[name] = (int)value;
						break;
					case "DialMode":
						properties[name] = (DialMode)value;
						break;
					case "GroupCampaignStatus":
						properties[name] = (GroupCampaignStatus)value;
						break;
					case "OptimizeBy":
						properties[name] = (OptimizationMethod)value;
						break;
					case "RequestProperties":
						properties[name] = (KeyValueCollection)value;
						break;
					case "ErrorMessage":
						properties[name] = (string)value;
						break;
				}
			}
		}

		public override bool Contains(string name)
		{
			// True if the name is stored or still parsable, so it can be true before any value has
			// actually been parsed.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		/// <summary>
		/// Formatting is delegated to ToStringHelper with the hide and truncate flags passed
		/// through.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
