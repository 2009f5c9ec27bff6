/*
 * Holds the fields of a campaign-unregistered event as named entries in a per-instance dictionary,
 * alongside a static table that gives each field's type, an external attribute name and a numeric
 * string. The typed properties read and write that dictionary and fall back to NullValues defaults
 * when a key is absent. RequestProperties, the string indexer and Contains also consult the lazy
 * parser for fields still held in raw form. Through its interfaces the protocol layer reaches the
 * dictionary, the attribute table, the endpoint, the protocol description and id, and the
 * ReferenceId value.
 */
namespace Torravan.Platform.Outbound.Protocols.OutboundServer.Events
{
	using System;
	using System.Collections;

	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;

	/// <summary>
	/// A class that stores event data for the EventCampaignUnregistered events.
	/// </summary>
	/// 
	[Serializable]
	internal sealed class EventCampaignUnregisteredData : EventCampaignUnregistered, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Built once by the static constructor and shared by every instance. It is keyed by the
		/// same names used in properties, so a key added here without a matching indexer branch can
		/// be described but not set through the indexer.
		/// </summary>
		private static readonly Hashtable attrsInfo;

		/// <summary>
		/// Created with this instance so it can decode attributes into it. RequestProperties, the
		/// indexer and Contains consult its HasAttribute and Parse.
		/// </summary>
		readonly CodecLazyParser lazyParser;
		public CodecLazyParser LazyParser
		{
			get
			{
				return lazyParser;
			}
		}

		/// <summary>
		/// Delegates to the outbound server's enum description lookup, where val is the integer
		/// value of a member of enumType.
		/// </summary>
		public string GetEnumDescription(Type enumType, int val)
		{
			return OutboundServerEnumDescription.GetDescription(enumType, val);
		}

		// Actual data stored in event object
		#region EventDataFields

		readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

		/// <summary>
		/// The full constructor chains here, so lazyParser exists before any property is read.
		/// Because properties starts empty, each typed getter returns its NullValues default until
		/// a value is set.
		/// </summary>
		public EventCampaignUnregisteredData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Stores all eleven arguments under their property names but never ReferenceId, so
		/// RetrieveReference returns null until a reference is assigned. A null requestProperties
		/// or errorMessage is still stored as an entry, so those getters return that null without
		/// consulting NullValues.
		/// </summary>
		public EventCampaignUnregisteredData(int requestId, int campaignId, int groupId, DialMode dialMode, int optimizeGoal, GroupCampaignStatus groupCampaignStatus, OptimizationMethod optimizeBy, KeyValueCollection requestProperties, string errorMessage, int errorCode, int scheduleScriptId)
			: this()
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

		#endregion

		/// <summary>
		/// Fills attrsInfo once per type before first use. RequestProperties is the only entry
		/// built as CodecAttributeInfo with KeyValueCodec. It is also the only typed property whose
		/// getter calls the lazy parser.
		/// </summary>
		static EventCampaignUnregisteredData()
		{
			attrsInfo = new Hashtable();

			// ReferenceId is described here although neither constructor sets it. It gets stored
			// through its setter, the indexer or UpdateReference.
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(Int32), "CM_AttrReferenceID", "7", false, false, true, false);

			attrsInfo["RequestId"] = new AttributeInfo(typeof(Int32), "IATRCFG_REQUESTID", "2", false, false, true, false);

			attrsInfo["CampaignId"] = new AttributeInfo(typeof(Int32), "CM_AttrCampaignID", "8", false, false, true, false);

			attrsInfo["GroupId"] = new AttributeInfo(typeof(Int32), "CM_AttrGroupID", "9", false, false, true, false);

			attrsInfo["DialMode"] = new AttributeInfo(typeof(DialMode), "CM_AttrDialMode", "11", false, false, true, false);

			attrsInfo["OptimizeGoal"] = new AttributeInfo(typeof(Int32), "CM_AttrOptimizeGoal", "13", false, false, true, false);

			attrsInfo["GroupCampaignStatus"] = new AttributeInfo(typeof(GroupCampaignStatus), "CM_AttrGroupCampStatus", "10", false, false, true, false);

			attrsInfo["OptimizeBy"] = new AttributeInfo(typeof(OptimizationMethod), "CM_AttrOptimizeBy", "12", false, false, true, false);

			attrsInfo["RequestProperties"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "CM_AttrProperties", "6", false, false, true, false);

			attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(String), "CM_AttrErrorMessage", "4", false, false, true, false);

			attrsInfo["ErrorCode"] = new AttributeInfo(typeof(Int32), "CM_AttrError", "5", false, false, true, false);

			attrsInfo["ScheduleScriptId"] = new AttributeInfo(typeof(Int32), "GSW_CM_AttrSchedScriptID", "17", false, false, true, false);

		}

		/// <summary>
		/// The typed getters share one pattern: a missing key yields NullValues.GetDefault for the
		/// property type, cast back to that type. A present key is cast directly, so a value stored
		/// with another type through Properties throws InvalidCastException on read.
		/// </summary>
		public override int ReferenceId
		{
			get
			{
				if (! properties.Contains("ReferenceId"))
				{
					return (Int32)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Int32));
				}
				return (Int32)properties["ReferenceId"];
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
				if (! properties.Contains("RequestId"))
				{
					return (Int32)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Int32));
				}
				return (Int32)properties["RequestId"];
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
				if (! properties.Contains("CampaignId"))
				{
					return (Int32)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Int32));
				}
				return (Int32)properties["CampaignId"];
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
				if (! properties.Contains("GroupId"))
				{
					return (Int32)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Int32));
				}
				return (Int32)properties["GroupId"];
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
				if (! properties.Contains("DialMode"))
				{
					return (DialMode)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(DialMode));
				}
				return (DialMode)properties["DialMode"];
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
				if (! properties.Contains("OptimizeGoal"))
				{
					return (Int32)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Int32));
				}
				return (Int32)properties["OptimizeGoal"];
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
				if (! properties.Contains("GroupCampaignStatus"))
				{
					return (GroupCampaignStatus)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(GroupCampaignStatus));
				}
				return (GroupCampaignStatus)properties["GroupCampaignStatus"];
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
				if (! properties.Contains("OptimizeBy"))
				{
					return (OptimizationMethod)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(OptimizationMethod));
				}
				return (OptimizationMethod)properties["OptimizeBy"];
			}
			set
			{
				properties["OptimizeBy"] = value;
			}
		}

		/// <summary>
		/// First asks the lazy parser to decode the raw attribute, but only when one exists and
		/// nothing is stored yet. The key is then rechecked, so if parsing stores nothing the
		/// NullValues default is returned. Once the value is stored, later reads skip the parser.
		/// </summary>
		public override KeyValueCollection RequestProperties
		{
			get
			{
				if (lazyParser.HasAttribute("RequestProperties") && ! properties.Contains("RequestProperties"))
				{
					lazyParser.Parse("RequestProperties");
				}
				if (properties.Contains("RequestProperties"))
				{
					return (KeyValueCollection)properties["RequestProperties"];
				}
				return (KeyValueCollection)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				properties["RequestProperties"] = value;
			}
		}

		public override string ErrorMessage
		{
			get
			{
				if (! properties.Contains("ErrorMessage"))
				{
					return (String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(String));
				}
				return (String)properties["ErrorMessage"];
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
				if (! properties.Contains("ErrorCode"))
				{
					return (Int32)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Int32));
				}
				return (Int32)properties["ErrorCode"];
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
				if (! properties.Contains("ScheduleScriptId"))
				{
					return (Int32)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Int32));
				}
				return (Int32)properties["ScheduleScriptId"];
			}
			set
			{
				properties["ScheduleScriptId"] = value;
			}
		}

		/// <summary>
		/// Returns the live dictionary rather than a copy, so writes through it bypass the
		/// indexer's type casts.
		/// </summary>
		public IDictionary Properties
		{
			get
			{
				return properties;
			}
		}

		/// <summary>
		/// Returns the shared static table, so a change made through it affects every instance of
		/// this type.
		/// </summary>
		public IDictionary AttrsInfo
		{
			get
			{
				return attrsInfo;
			}
		}

		/// <summary>
		/// The getter reads the inherited Endpoint property, while the setter writes the inherited
		/// end_point field directly.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			get
			{
				return base.Endpoint;
			}
			set
			{
				end_point = value;
			}
		}

		/// <summary>
		/// This method and SetProtocolId write inherited fields, letting the protocol layer attach
		/// a description and id after the object is built.
		/// </summary>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}

		ArrayList packagers;
		public IList CustomPackagers
		{
			get
			{
				return packagers;
			}
		}

		/// <summary>
		/// Returns null when ReferenceId was never stored, which lets callers tell an unset
		/// reference from a stored 0. Otherwise it returns the value boxed as Int32.
		/// </summary>
		public object RetrieveReference()
		{
			if (! properties.Contains("ReferenceId"))
			{
				return null;
			}
			return ReferenceId;
		}

		/// <summary>
		/// A null reference is ignored and leaves any stored ReferenceId in place. Any other value
		/// must be a boxed Int32, or the cast throws.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
			{
				return;
			}
			ReferenceId = (Int32)reference;
		}

		/// <summary>
		/// Lookup order is the stored value first, then the lazy parser for a raw attribute, whose
		/// Parse must store the decoded value under name before it is read back. A name that is
		/// neither stored nor parsable returns null, because a missing key in this dictionary reads
		/// as null.
		/// </summary>
		public override object this[string name]
		{
			get
			{
				if (properties.Contains(name)) 
				{
					return properties[name];
				}

                if (lazyParser.HasAttribute(name)) 
				{
                    lazyParser.Parse(name);
			        return properties[name];
                }

                return properties[name]; 
			}
			// Each known name casts value to its declared type before storing, so a wrongly typed
			// value, or null for a value-type field, throws. An unrecognized name is silently
			// ignored. Matching uses String.Compare, so it is case-sensitive.
			set
			{
				if (String.Compare(name, "ReferenceId") == 0)
				{
					properties[name] = (Int32)value;
				}
				else
				if (String.Compare(name, "RequestId") == 0)
				{
					properties[name] = (Int32)value;
				}
				else
				if (String.Compare(name, "CampaignId") == 0)
				{
					properties[name] = (Int32)value;
				}
				else
				if (String.Compare(name, "GroupId") == 0)
				{
					properties[name] = (Int32)value;
				}
				else
				if (String.Compare(name, "DialMode") == 0)
				{
					properties[name] = (DialMode)value;
				}
				else
				if (String.Compare(name, "OptimizeGoal") == 0)
				{
					properties[name] = (Int32)value;
				}
				else
				if (String.Compare(name, "GroupCampaignStatus") == 0)
				{
					properties[name] = (GroupCampaignStatus)value;
				}
				else
				if (String.Compare(name, "OptimizeBy") == 0)
				{
					properties[name] = (OptimizationMethod)value;
				}
				else
				if (String.Compare(name, "RequestProperties") == 0)
				{
					properties[name] = (KeyValueCollection)value;
				}
				else
				if (String.Compare(name, "ErrorMessage") == 0)
				{
					properties[name] = (String)value;
				}
				else
				if (String.Compare(name, "ErrorCode") == 0)
				{
					properties[name] = (Int32)value;
				}
				else
				if (String.Compare(name, "ScheduleScriptId") == 0)
				{
					properties[name] = (Int32)value;
				}
			}
		}

		/// <summary>
		/// Returns true for a stored value or for one the lazy parser could still decode. It can
		/// therefore report true before the value exists in properties, and it never triggers
		/// parsing itself.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		/// <summary>
		/// Formatting is delegated to ToStringHelper, with hide and truncate passed through
		/// unchanged.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
