/*
 * Stores the attributes of an EventCampaignLoaded message in one HybridDictionary keyed by
 * property name. The typed overrides and the string indexer all read and write that same
 * dictionary. A static attrsInfo table gives each key its CLR type, wire name and identifier
 * string. RequestProperties is the only attribute decoded on demand, through the CodecLazyParser
 * that the parameterless constructor creates and the other constructor runs first. A missing key
 * never throws in a typed getter: it yields the NullValues default for the property's type.
 */
using System;
using System.Collections;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Outbound.Protocols.OutboundServer.Events
{
	/// <summary>
	/// Because of Serializable, the instance fields travel with the object. The static attrsInfo
	/// table does not; the static constructor rebuilds it in each process.
	/// </summary>
	[Serializable]
	internal sealed class EventCampaignLoadedData : EventCampaignLoaded, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Exposes the single parser owned by this instance. RequestProperties, the indexer and
		/// Contains all consult that same object.
		/// </summary>
		public Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser => lazyParser;

	    /// <summary>
	    /// Passes the enum type and its integer value straight to OutboundServerEnumDescription and
	    /// returns its text unchanged.
	    /// </summary>
	    public string GetEnumDescription(System.Type enumType, int val)
		{
			return OutboundServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// Shared by all instances and filled once by the static constructor. Its keys must match
		/// the strings used by the properties, the indexer and the constructor.
		/// </summary>
		static readonly Hashtable attrsInfo;

		/// <summary>
		/// Created in the parameterless constructor with this instance as its owner. The other
		/// constructor chains to it, so the field is set after any construction.
		/// </summary>
		readonly Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser lazyParser;

		/// <summary>
		/// Single store for every attribute value. A key exists only once it has been set or
		/// parsed, which is how getters and RetrieveReference tell a stored value from an unset
		/// one.
		/// </summary>
		readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

		ArrayList packagers;

		public EventCampaignLoadedData()
		{
			lazyParser = new Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser(this);
		}

		/// <summary>
		/// Stores every attribute except ReferenceId, so a new event reports no reference until
		/// UpdateReference or a setter adds one. A null requestProperties or errorMessage still
		/// creates the key, holding null.
		/// </summary>
		public EventCampaignLoadedData(int           requestId, int campaignId, int groupId, DialMode dialMode, int         optimizeGoal, GroupCampaignStatus groupCampaignStatus, OptimizationMethod optimizeBy, KeyValueCollection requestProperties   , string                errorMessage, int         errorCode , int scheduleScriptId)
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
		/// Each entry pairs a property name with its type, a wire name and an identifier string.
		/// RequestProperties alone uses CodecAttributeInfo with KeyValueCodec, and it is also the
		/// only typed getter that asks the lazy parser.
		/// </summary>
		static EventCampaignLoadedData()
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
				// An absent key returns the NullValues default for int instead of throwing. Call
				// RetrieveReference to tell "never set" apart from that default.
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
                // Decodes on first read only. If the parser holds the attribute and nothing is
                // stored yet, Parse runs. The next check then returns whatever was stored, or the
                // KeyValueCollection default if parsing stored nothing.
                if (lazyParser.HasAttribute("RequestProperties") && !properties.Contains("RequestProperties"))
					lazyParser.Parse("RequestProperties");
				if (properties.Contains("RequestProperties"))
					return (KeyValueCollection)properties["RequestProperties"];
				else
					return (KeyValueCollection)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(KeyValueCollection));
			}
			// Once set, the key is present, so later reads skip the parser entirely.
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
		/// Returns the live dictionary, not a copy. Entries added or removed through it are seen by
		/// every typed property.
		/// </summary>
		public IDictionary Properties => properties;

	    public IDictionary AttrsInfo => attrsInfo;

		/// <summary>
		/// Explicit implementation: reads go through the base Endpoint property, while writes
		/// assign the inherited end_point field directly.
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
	    /// Returns null rather than the int default when ReferenceId was never stored. For example,
	    /// right after the eleven-argument constructor this returns null; after UpdateReference(42)
	    /// it returns a boxed 42.
	    /// </summary>
	    public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceId"))
				return null;
			return ReferenceId;
		}

		/// <summary>
		/// A null argument leaves any stored reference as it is. Any other value must be a boxed
		/// int, or the unboxing cast throws InvalidCastException.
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
				// A stored value is returned first. Otherwise the parser is asked to decode the
				// name, and the final lookup returns null if nothing was stored, because
				// HybridDictionary returns null for a missing key.
				if (properties.Contains(name))
					return properties[name];
				if (lazyParser.HasAttribute(name))
					lazyParser.Parse(name);
				return properties[name];
			}

			set
			{
				// Only the twelve names below are accepted, matched case-sensitively. Any other
				// name is dropped without error. The casts enforce each type: this["RequestId"] =
				// 5L throws InvalidCastException, and null throws for the value-type entries,
				// while RequestProperties and ErrorMessage accept null.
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

		public override bool Contains(string name)
		{
			// Also true for an attribute the parser still holds undecoded. So Contains can report
			// true while Properties lacks the key, until RequestProperties or the indexer triggers
			// parsing.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		/// <summary>
		/// ToStringHelper does all formatting, receiving this instance with the hide and truncate
		/// flags passed through.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
