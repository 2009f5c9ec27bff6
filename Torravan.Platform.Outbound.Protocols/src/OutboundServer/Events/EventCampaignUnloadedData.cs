/*
 * Keeps the attributes of an EventCampaignUnloaded message in one HybridDictionary keyed by
 * property name. Typed property overrides and a string indexer share that dictionary, so a value
 * written either way is read back either way. A static attrsInfo table records each attribute's
 * type, wire name and identifier string. Only RequestProperties is decoded lazily, through a
 * CodecLazyParser built by the parameterless constructor that the full constructor chains to.
 * Typed getters never throw for a missing key; they fall back to the NullValues default for the
 * property's type.
 */
using System;
using System.Collections;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Outbound.Protocols.OutboundServer.Events
{
	/// <summary>
	/// Serializable covers the instance fields. The static attrsInfo table is excluded and is
	/// rebuilt by the static constructor.
	/// </summary>
	[Serializable]
	internal sealed class EventCampaignUnloadedData : EventCampaignUnloaded, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// The parser returned here is the same one RequestProperties, the indexer and Contains
		/// consult, so decoding through it affects all three.
		/// </summary>
		public Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser => lazyParser;

	    /// <summary>
	    /// Forwards the enum type and integer value to OutboundServerEnumDescription and returns
	    /// its result unchanged.
	    /// </summary>
	    public string GetEnumDescription(System.Type enumType, int val)
		{
			return OutboundServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// One table for all instances, built once in the static constructor. Its keys have to
		/// equal the strings used as dictionary keys elsewhere in the class.
		/// </summary>
		static readonly Hashtable attrsInfo;

		/// <summary>
		/// Assigned only in the parameterless constructor, which both instance constructors run, so
		/// the field is set after any construction.
		/// </summary>
		readonly Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser lazyParser;

		/// <summary>
		/// Holds every attribute value. The presence of a key, not its value, decides whether a
		/// getter returns the stored value or a default.
		/// </summary>
		readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

		ArrayList packagers;

		public EventCampaignUnloadedData()
		{
			lazyParser = new Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser(this);
		}

		/// <summary>
		/// Fills every attribute except ReferenceId. Until UpdateReference or a setter stores one,
		/// RetrieveReference returns null. Null arguments for requestProperties or errorMessage are
		/// still stored as present keys.
		/// </summary>
		public EventCampaignUnloadedData(int           requestId, int campaignId, int groupId, DialMode dialMode, int         optimizeGoal, GroupCampaignStatus groupCampaignStatus, OptimizationMethod optimizeBy, KeyValueCollection requestProperties   , string                errorMessage, int         errorCode , int scheduleScriptId)
		  : this()
		{
			properties["RequestId"]           = requestId;
			properties["CampaignId"]          = campaignId;
			properties["GroupId"]             = groupId;
			properties["DialMode"]            = dialMode;
			properties["OptimizeGoal"]        = optimizeGoal;
			properties["GroupCampaignStatus"] = groupCampaignStatus;
			properties["OptimizeBy"]          = optimizeBy;
			properties["RequestProperties"]   = requestProperties;
			properties["ErrorMessage"]        = errorMessage;
			properties["ErrorCode"]           = errorCode;
			properties["ScheduleScriptId"]    = scheduleScriptId;
		}

		/// <summary>
		/// Pairs each property name with its type, wire name and identifier string.
		/// RequestProperties is the one entry built as CodecAttributeInfo with KeyValueCodec, and
		/// its getter is the one typed getter that asks the lazy parser.
		/// </summary>
		static EventCampaignUnloadedData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"]           = new AttributeInfo(typeof(int), "CM_AttrReferenceID", "7", false, false, true, false);
			attrsInfo["RequestId"]             = new AttributeInfo(typeof(int), "IATRCFG_REQUESTID", "2", false, false, true, false);
			attrsInfo["CampaignId"]            = new AttributeInfo(typeof(int), "CM_AttrCampaignID", "8", false, false, true, false);
			attrsInfo["GroupId"]               = new AttributeInfo(typeof(int), "CM_AttrGroupID", "9", false, false, true, false);
			attrsInfo["DialMode"]              = new AttributeInfo(typeof(DialMode), "CM_AttrDialMode", "11", false, false, true, false);
			attrsInfo["OptimizeGoal"]          = new AttributeInfo(typeof(int), "CM_AttrOptimizeGoal", "13", false, false, true, false);
			attrsInfo["GroupCampaignStatus"]   = new AttributeInfo(typeof(GroupCampaignStatus), "CM_AttrGroupCampStatus", "10", false, false, true, false);
			attrsInfo["OptimizeBy"]            = new AttributeInfo(typeof(OptimizationMethod), "CM_AttrOptimizeBy", "12", false, false, true, false);
			attrsInfo["RequestProperties"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "CM_AttrProperties", "6", false, false, true, false);
			attrsInfo["ErrorMessage"]          = new AttributeInfo(typeof(string), "CM_AttrErrorMessage", "4", false, false, true, false);
			attrsInfo["ErrorCode"]             = new AttributeInfo(typeof(int), "CM_AttrError", "5", false, false, true, false);
			attrsInfo["ScheduleScriptId"]      = new AttributeInfo(typeof(int), "GSW_CM_AttrSchedScriptID", "17", false, false, true, false);
		}

		public override int ReferenceId
		{
			get
			{
				// With no stored key, this yields the NullValues default for int. A stored value
				// equal to that default looks the same here, so use RetrieveReference to
				// distinguish them.
				if (properties.Contains("ReferenceId"))
					return (int)properties["ReferenceId"];
				else
					return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ReferenceId"] = value;
			}
		}
		public override int RequestId
		{
			get
			{
				if (properties.Contains("RequestId"))
					return (int)properties["RequestId"];
				else
					return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["RequestId"] = value;
			}
		}
		public override int CampaignId
		{
			get
			{
				if (properties.Contains("CampaignId"))
					return (int)properties["CampaignId"];
				else
					return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["CampaignId"] = value;
			}
		}
		public override int GroupId
		{
			get
			{
				if (properties.Contains("GroupId"))
					return (int)properties["GroupId"];
				else
					return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["GroupId"] = value;
			}
		}
		public override DialMode DialMode
		{
			get
			{
				if (properties.Contains("DialMode"))
					return (DialMode)properties["DialMode"];
				else
					return (DialMode)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(DialMode));
			}
			set
			{
				properties["DialMode"] = value;
			}
		}
		public override int OptimizeGoal
		{
			get
			{
				if (properties.Contains("OptimizeGoal"))
					return (int)properties["OptimizeGoal"];
				else
					return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["OptimizeGoal"] = value;
			}
		}
		public override GroupCampaignStatus GroupCampaignStatus
		{
			get
			{
				if (properties.Contains("GroupCampaignStatus"))
					return (GroupCampaignStatus)properties["GroupCampaignStatus"];
				else
					return (GroupCampaignStatus)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(GroupCampaignStatus));
			}
			set
			{
				properties["GroupCampaignStatus"] = value;
			}
		}
		public override OptimizationMethod OptimizeBy
		{
			get
			{
				if (properties.Contains("OptimizeBy"))
					return (OptimizationMethod)properties["OptimizeBy"];
				else
					return (OptimizationMethod)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(OptimizationMethod));
			}
			set
			{
				properties["OptimizeBy"] = value;
			}
		}
		public override KeyValueCollection RequestProperties
		{
			get
			{
                // Parsing happens at most on the first read while the key is absent. If Parse
                // stores nothing, the following check falls through to the KeyValueCollection
                // default.
                if (lazyParser.HasAttribute("RequestProperties") && !properties.Contains("RequestProperties"))
					lazyParser.Parse("RequestProperties");
				if (properties.Contains("RequestProperties"))
					return (KeyValueCollection)properties["RequestProperties"];
				else
					return (KeyValueCollection)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(KeyValueCollection));
			}
			// Storing a value, even null, makes the key present, so the parser is no longer asked.
			set
			{
				properties["RequestProperties"] = value;
			}
		}
		public override string ErrorMessage
		{
			get
			{
				if (properties.Contains("ErrorMessage"))
					return (string)properties["ErrorMessage"];
				else
					return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ErrorMessage"] = value;
			}
		}
		public override int ErrorCode
		{
			get
			{
				if (properties.Contains("ErrorCode"))
					return (int)properties["ErrorCode"];
				else
					return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ErrorCode"] = value;
			}
		}
		public override int ScheduleScriptId
		{
			get
			{
				if (properties.Contains("ScheduleScriptId"))
					return (int)properties["ScheduleScriptId"];
				else
					return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ScheduleScriptId"] = value;
			}
		}
		/// <summary>
		/// Exposes the backing dictionary itself. Changes made through it show up in the typed
		/// properties and the indexer.
		/// </summary>
		public IDictionary Properties => properties;

	    public IDictionary AttrsInfo => attrsInfo;

		/// <summary>
		/// Reads use base.Endpoint; writes bypass it and assign the inherited end_point field.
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

		public IList CustomPackagers => packagers;

	    /// <summary>
	    /// Gives null, not a default int, when no ReferenceId key exists. A stored 7, for example,
	    /// comes back as a boxed 7.
	    /// </summary>
	    public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceId"))
				return null;
			return ReferenceId;
		}

		/// <summary>
		/// A null argument is a no-op. Otherwise the value is unboxed to int and stored through the
		/// ReferenceId setter, so any non-int value throws InvalidCastException.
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
				// Lookup order: the stored value, then a parse attempt for that name, then a plain
				// dictionary read. The last step yields null for a name nothing has stored.
				if (properties.Contains(name))
					return properties[name];
				if (lazyParser.HasAttribute(name))
					lazyParser.Parse(name);
				return properties[name];
			}

			set
			{
				// Exactly twelve names are recognised, compared case-sensitively. An unknown name
				// returns silently without storing anything. Each branch casts to the declared
				// type, so passing 3.0 for "GroupId" throws, and null throws for every value-type
				// branch.
				if (string.Compare(name, "ReferenceId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "RequestId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "CampaignId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "GroupId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "DialMode") == 0)
				{
					properties[name] = (DialMode)value;
					return;
				}
				if (string.Compare(name, "OptimizeGoal") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "GroupCampaignStatus") == 0)
				{
					properties[name] = (GroupCampaignStatus)value;
					return;
				}
				if (string.Compare(name, "OptimizeBy") == 0)
				{
					properties[name] = (OptimizationMethod)value;
					return;
				}
				if (string.Compare(name, "RequestProperties") == 0)
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}
				if (string.Compare(name, "ErrorMessage") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "ErrorCode") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "ScheduleScriptId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
			}
		}

		/// <summary>
		/// Counts attributes the parser still holds undecoded, so this can be true before
		/// Properties has the key.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		/// <summary>
		/// Hands this instance and both flags, unchanged, to ToStringHelper, which builds the text.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
