/*
 * Holds the fourteen routing and target fields of an interaction-server party in one name-keyed
 * HybridDictionary, and exposes it through IDataSupport to shared codec and formatting helpers.
 * The fields mix strings, one int and three enum types. Values enter through the constructors, the
 * typed properties or the string indexer, and all of them write into the same dictionary under the
 * property name. A CodecLazyParser created in every instance constructor lets the indexer and
 * Contains reach values not yet decoded. The static attrsInfo table maps each property name to the
 * AttributeInfo describing its type and attr_ name.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer
{
	/// <exclude/>
	[Serializable]
	sealed class PartyInfoData: PartyInfo, IDataSupport
	{
		#region Static fields

		/// <summary>
		/// Filled once by the static constructor and shared by all instances. AttrsInfo returns
		/// this same table to callers.
		/// </summary>
		static readonly Hashtable attrsInfo;

		#endregion

		#region Fields

		readonly CodecLazyParser lazyParser;
		ArrayList packagers;

		#endregion

		#region IDataSupport members

		public CodecLazyParser LazyParser
		{
			get
			{
				return lazyParser;
			}
		}

		public string GetEnumDescription(Type enumType, int val)
		{
			return InteractionServerEnumDescription.GetDescription(enumType, val);
		}
		/// <summary>
		/// Only storage for the fourteen values. Enum and int values are kept boxed, and its
		/// initializer runs before any constructor body, so it exists when the lazy parser receives
		/// this.
		/// </summary>
		readonly IDictionary properties = new HybridDictionary();

		#endregion

		#region .ctor

		public PartyInfoData()
			: base() 
		{
            lazyParser = new CodecLazyParser(this);
		}


		/// <summary>
		/// Runs the parameterless constructor first so the lazy parser exists, then stores all
		/// fourteen keys. Because every key is then present, even null strings are returned as null
		/// by the typed getters rather than replaced by the NullValues default, and Contains
		/// reports true for them.
		/// </summary>
		public PartyInfoData(PartyType partyType, int tenantId, string strategyId, string routerId, string placeId, string agentId, TargetType targetType, string targetQueue, string targetWorkbin, string targetPlace, string targetAgent, string targetPlaceGroup, string targetAgentGroup, VisibilityMode visibilityMode)
			: this ()
		{
			properties["PartyType"] = partyType;
			properties["TenantId"] = tenantId;
			properties["StrategyId"] = strategyId;
			properties["RouterId"] = routerId;
			properties["PlaceId"] = placeId;
			properties["AgentId"] = agentId;
			properties["TargetType"] = targetType;
			properties["TargetQueue"] = targetQueue;
			properties["TargetWorkbin"] = targetWorkbin;
			properties["TargetPlace"] = targetPlace;
			properties["TargetAgent"] = targetAgent;
			properties["TargetPlaceGroup"] = targetPlaceGroup;
			properties["TargetAgentGroup"] = targetAgentGroup;
			properties["VisibilityMode"] = visibilityMode;
		}
        /// <summary>
        /// Builds the metadata table once per type, before first use. Each AttributeInfo gets the
        /// property's CLR type, so the enum-valued entries name PartyType, TargetType and
        /// VisibilityMode rather than int. It also gets an attr_ name, a numeric string and four
        /// flags passed through unchanged.
        /// </summary>
        static PartyInfoData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["PartyType"] = new AttributeInfo(typeof(PartyType), "attr_party_type", "54",
				false, false, true, false);
			attrsInfo["TenantId"] = new AttributeInfo(typeof(int), "attr_tenant_id", "12",
				false, false, true, false);
			attrsInfo["StrategyId"] = new AttributeInfo(typeof(string), "attr_strategy_id", "15",
				false, false, true, false);
			attrsInfo["RouterId"] = new AttributeInfo(typeof(string), "attr_router_id", "14",
				false, false, true, false);
			attrsInfo["PlaceId"] = new AttributeInfo(typeof(string), "attr_place_id", "11",
				false, false, true, false);
			attrsInfo["AgentId"] = new AttributeInfo(typeof(string), "attr_agent_id", "13",
				false, false, true, false);
			attrsInfo["TargetType"] = new AttributeInfo(typeof(TargetType), "attr_target_type", "122",
				false, false, true, false);
			attrsInfo["TargetQueue"] = new AttributeInfo(typeof(string), "attr_target_queue", "123",
				false, false, true, false);
			attrsInfo["TargetWorkbin"] = new AttributeInfo(typeof(string), "attr_target_workbin", "124",
				false, false, true, false);
			attrsInfo["TargetPlace"] = new AttributeInfo(typeof(string), "attr_target_place", "125",
				false, false, true, false);
			attrsInfo["TargetAgent"] = new AttributeInfo(typeof(string), "attr_target_agent", "126",
				false, false, true, false);
			attrsInfo["TargetPlaceGroup"] = new AttributeInfo(typeof(string), "attr_target_place_group", "127",
				false, false, true, false);
			attrsInfo["TargetAgentGroup"] = new AttributeInfo(typeof(string), "attr_target_agent_group", "128",
				false, false, true, false);
			attrsInfo["VisibilityMode"] = new AttributeInfo(typeof(VisibilityMode), "attr_visibility_mode", "46",
				false, false, true, false);
		}
		#endregion

		#region Typed Properties
		/// <summary>
		/// The enum getters unbox the stored object straight to the enum. A missing key falls back
		/// to NullValues.GetDefault for that enum type, and the lazy parser is not consulted.
		/// </summary>
		public override PartyType PartyType
		{
			get
			{
				if (properties.Contains("PartyType"))
				{
					return (PartyType)properties["PartyType"];
				}
				return (PartyType)NullValues.GetDefault(typeof(PartyType));
			}
			set
			{
				properties["PartyType"] = value;
			}
		}

		public override int TenantId
		{
			get
			{
				if (properties.Contains("TenantId"))
				{
					return (int)properties["TenantId"];
				}
				// With no TenantId stored, the result is whatever
				// NullValues.GetDefault(typeof(int)) returns, cast to int. A stored value must be
				// a boxed int, which the setter and constructor both guarantee.
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["TenantId"] = value;
			}
		}

		public override string StrategyId
		{
			get
			{
				if (properties.Contains("StrategyId"))
				{
					return (string)properties["StrategyId"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["StrategyId"] = value;
			}
		}

		public override string RouterId
		{
			get
			{
				if (properties.Contains("RouterId"))
				{
					return (string)properties["RouterId"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["RouterId"] = value;
			}
		}

		public override string PlaceId
		{
			get
			{
				if (properties.Contains("PlaceId"))
				{
					return (string)properties["PlaceId"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["PlaceId"] = value;
			}
		}

		public override string AgentId
		{
			get
			{
				if (properties.Contains("AgentId"))
				{
					return (string)properties["AgentId"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["AgentId"] = value;
			}
		}

		public override TargetType TargetType
		{
			get
			{
				if (properties.Contains("TargetType"))
				{
					return (TargetType)properties["TargetType"];
				}
				return (TargetType)NullValues.GetDefault(typeof(TargetType));
			}
			set
			{
				properties["TargetType"] = value;
			}
		}

		public override string TargetQueue
		{
			get
			{
				if (properties.Contains("TargetQueue"))
				{
					return (string)properties["TargetQueue"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["TargetQueue"] = value;
			}
		}

		public override string TargetWorkbin
		{
			get
			{
				if (properties.Contains("TargetWorkbin"))
				{
					return (string)properties["TargetWorkbin"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["TargetWorkbin"] = value;
			}
		}

		public override string TargetPlace
		{
			get
			{
				if (properties.Contains("TargetPlace"))
				{
					return (string)properties["TargetPlace"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["TargetPlace"] = value;
			}
		}

		public override string TargetAgent
		{
			get
			{
				if (properties.Contains("TargetAgent"))
				{
					return (string)properties["TargetAgent"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["TargetAgent"] = value;
			}
		}

		public override string TargetPlaceGroup
		{
			get
			{
				if (properties.Contains("TargetPlaceGroup"))
				{
					return (string)properties["TargetPlaceGroup"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["TargetPlaceGroup"] = value;
			}
		}

		public override string TargetAgentGroup
		{
			get
			{
				if (properties.Contains("TargetAgentGroup"))
				{
					return (string)properties["TargetAgentGroup"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["TargetAgentGroup"] = value;
			}
		}

		public override VisibilityMode VisibilityMode
		{
			get
			{
				if (properties.Contains("VisibilityMode"))
				{
					return (VisibilityMode)properties["VisibilityMode"];
				}
				return (VisibilityMode)NullValues.GetDefault(typeof(VisibilityMode));
			}
			set
			{
				properties["VisibilityMode"] = value;
			}
		}

		#endregion

		#region Indexer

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
				return PartyInfoData.attrsInfo;
			}
		}

		public IList CustomPackagers
		{
			get
			{
				return packagers;
			}
		}

		/// <summary>
		/// Read path shared by generic callers. A stored value is returned at once, and it may be
		/// null.
		/// </summary>
		public override object this[string name]
		{
			get
			{
				if (properties.Contains(name))
				{
					return properties[name];
				}
				// When the name is missing but the lazy parser knows it, Parse runs and the
				// dictionary is read again. The result depends on Parse having stored the value
				// there, and a name known to neither yields null.
				if (this.lazyParser.HasAttribute(name))
				{
					this.lazyParser.Parse(name);
				}
				return properties[name];
			}
			set
			{
				// Names are matched case-sensitively and in declaration order. An unknown name, or
				// a null one, matches nothing, and the value is silently discarded.
				if (string.Compare(name, "PartyType") == 0)
				{
					properties[name] = (PartyType)value;
					return;
				}
				if (string.Compare(name, "TenantId") == 0)
				{
					// Unboxing requires an exact boxed int. For example, this["TenantId"] = 5
					// stores 5, while 5L throws InvalidCastException and null throws
					// NullReferenceException.
					properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "StrategyId") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "RouterId") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "PlaceId") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "AgentId") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "TargetType") == 0)
				{
					// Enum entries are unboxed to their enum type, so a null value throws here as
					// well, while string entries accept null.
					properties[name] = (TargetType)value;
					return;
				}
				if (string.Compare(name, "TargetQueue") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "TargetWorkbin") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "TargetPlace") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "TargetAgent") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "TargetPlaceGroup") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "TargetAgentGroup") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "VisibilityMode") == 0)
				{
					properties[name] = (VisibilityMode)value;
					return;
				}
			}
		}

		#endregion

		#region ToString()

		/// <summary>
		/// True for keys already stored, null values included, or for keys the lazy parser has not
		/// yet decoded.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || this.lazyParser.HasAttribute(name);
		}

		/// <summary>
		/// Formatting is delegated to ToStringHelper, which receives this object and can read it
		/// through IDataSupport.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
            return ToStringHelper.ToString(this, hide, truncate);
		}
		#endregion
	}

}
