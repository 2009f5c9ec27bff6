/*
 * Stores the five workbin identifiers as strings in one name-keyed HybridDictionary, exposed with
 * its attribute metadata through IDataSupport. Constructors, typed properties and the string
 * indexer all write the same dictionary under the property name. Each instance constructor creates
 * a CodecLazyParser over this object, which the indexer and Contains fall back on for values not
 * yet stored. The static attrsInfo table is shared by every instance.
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
	sealed class WorkbinInfoData: WorkbinInfo, IDataSupport
	{
		#region Static fields

		/// <summary>
		/// Created by the static constructor and shared by all instances, keyed by the same
		/// property names as properties.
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
		/// Holds every value, and its initializer runs before any constructor body, so it exists
		/// before the lazy parser is given this.
		/// </summary>
		readonly IDictionary properties = new HybridDictionary();

		#endregion

		#region .ctor

		public WorkbinInfoData()
			: base() 
		{
            lazyParser = new CodecLazyParser(this);
		}


		/// <summary>
		/// Chains to the parameterless constructor so the lazy parser is ready, then stores all
		/// five keys, including null arguments.
		/// </summary>
		public WorkbinInfoData(string workbinTypeId, string workbinAgentId, string workbinGroupId, string workbinPlaceId, string workbinPlaceGroupId)
			: this ()
		{
			properties["WorkbinTypeId"] = workbinTypeId;
			properties["WorkbinAgentId"] = workbinAgentId;
			properties["WorkbinGroupId"] = workbinGroupId;
			properties["WorkbinPlaceId"] = workbinPlaceId;
			properties["WorkbinPlaceGroupId"] = workbinPlaceGroupId;
		}
        static WorkbinInfoData()
		{
			attrsInfo = new Hashtable();
			// Each entry gives AttributeInfo the property's CLR type, an attr_ name, a numeric
			// string and four flags, unchanged.
			attrsInfo["WorkbinTypeId"] = new AttributeInfo(typeof(string), "attr_workbin_type_id", "19",
				false, false, true, false);
			attrsInfo["WorkbinAgentId"] = new AttributeInfo(typeof(string), "attr_workbin_agent_id", "20",
				false, false, true, false);
			attrsInfo["WorkbinGroupId"] = new AttributeInfo(typeof(string), "attr_workbin_group_id", "21",
				false, false, true, false);
			attrsInfo["WorkbinPlaceId"] = new AttributeInfo(typeof(string), "attr_workbin_place_id", "62",
				false, false, true, false);
			attrsInfo["WorkbinPlaceGroupId"] = new AttributeInfo(typeof(string), "attr_workbin_place_group_id", "63",
				false, false, true, false);
		}

		/// <summary>
		/// Sets only WorkbinTypeId and leaves the other four keys absent. Their typed getters
		/// therefore return the NullValues default, and Contains answers for them from the lazy
		/// parser.
		/// </summary>
		public WorkbinInfoData(string workbinTypeId)
			: this ()
		{
			properties["WorkbinTypeId"] = workbinTypeId;
		}
		#endregion

		#region Typed Properties
		/// <summary>
		/// Reads the dictionary only, never the lazy parser, and falls back to
		/// NullValues.GetDefault(typeof(string)) when the key is missing.
		/// </summary>
		public override string WorkbinTypeId
		{
			get
			{
				if (properties.Contains("WorkbinTypeId"))
				{
					return (string)properties["WorkbinTypeId"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["WorkbinTypeId"] = value;
			}
		}

		public override string WorkbinAgentId
		{
			get
			{
				if (properties.Contains("WorkbinAgentId"))
				{
					return (string)properties["WorkbinAgentId"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["WorkbinAgentId"] = value;
			}
		}

		public override string WorkbinGroupId
		{
			get
			{
				if (properties.Contains("WorkbinGroupId"))
				{
					return (string)properties["WorkbinGroupId"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["WorkbinGroupId"] = value;
			}
		}

		public override string WorkbinPlaceId
		{
			get
			{
				if (properties.Contains("WorkbinPlaceId"))
				{
					return (string)properties["WorkbinPlaceId"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["WorkbinPlaceId"] = value;
			}
		}

		public override string WorkbinPlaceGroupId
		{
			get
			{
				if (properties.Contains("WorkbinPlaceGroupId"))
				{
					return (string)properties["WorkbinPlaceGroupId"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["WorkbinPlaceGroupId"] = value;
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
				return WorkbinInfoData.attrsInfo;
			}
		}

		public IList CustomPackagers
		{
			get
			{
				return packagers;
			}
		}

		public override object this[string name]
		{
			get
			{
				if (properties.Contains(name))
				{
					return properties[name];
				}
				// On a miss, the lazy parser decodes the named value if it holds it, and the
				// dictionary is read again. A name unknown to both yields null.
				if (this.lazyParser.HasAttribute(name))
				{
					this.lazyParser.Parse(name);
				}
				return properties[name];
			}
			set
			{
				// Only the five known names are stored, matched case-sensitively. Other names,
				// null included, are ignored, and a non-string value throws InvalidCastException.
				if (string.Compare(name, "WorkbinTypeId") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "WorkbinAgentId") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "WorkbinGroupId") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "WorkbinPlaceId") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "WorkbinPlaceGroupId") == 0)
				{
					properties[name] = (string)value;
					return;
				}
			}
		}

		#endregion

		#region ToString()

		/// <summary>
		/// Reports stored keys, even with null values, and keys the lazy parser can still supply.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || this.lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
            return ToStringHelper.ToString(this, hide, truncate);
		}
		#endregion
	}

}
