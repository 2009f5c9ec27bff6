/*
 * Stores the five old-workbin identifiers as string values in one name-keyed dictionary, and
 * exposes that dictionary and its attribute metadata through IDataSupport for shared codec and
 * formatting helpers. The constructors, the typed properties and the string indexer all write into
 * the same HybridDictionary, with the property name as key. Every instance constructor creates a
 * CodecLazyParser over this object. The indexer and Contains consult it for values not yet in the
 * dictionary. The static attrsInfo table is shared by all instances.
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
	sealed class OldWorkbinInfoData: OldWorkbinInfo, IDataSupport
	{
		#region Static fields

		/// <summary>
		/// Built once by the static constructor and shared by every instance. Its keys are the same
		/// property names used in properties, and AttrsInfo hands the table out as is.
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
		/// Single store for all five values, keyed by property name. It has a field initializer, so
		/// it already exists before any constructor body runs, including the point where the lazy
		/// parser is handed this.
		/// </summary>
		readonly IDictionary properties = new HybridDictionary();

		#endregion

		#region .ctor

		public OldWorkbinInfoData()
			: base() 
		{
            lazyParser = new CodecLazyParser(this);
		}


		/// <summary>
		/// Chains to the parameterless constructor first so the lazy parser exists. It then stores
		/// all five keys even when an argument is null, so afterwards each typed getter returns the
		/// stored value rather than the NullValues default.
		/// </summary>
		public OldWorkbinInfoData(string oldWorkbinTypeId, string oldWorkbinAgentId, string oldWorkbinGroupId, string oldWorkbinPlaceId, string oldWorkbinPlaceGroupId)
			: this ()
		{
			properties["OldWorkbinTypeId"] = oldWorkbinTypeId;
			properties["OldWorkbinAgentId"] = oldWorkbinAgentId;
			properties["OldWorkbinGroupId"] = oldWorkbinGroupId;
			properties["OldWorkbinPlaceId"] = oldWorkbinPlaceId;
			properties["OldWorkbinPlaceGroupId"] = oldWorkbinPlaceGroupId;
		}
        static OldWorkbinInfoData()
		{
			attrsInfo = new Hashtable();
			// Each entry pairs the property's CLR type with an attr_ name, a numeric string and
			// four flags, all passed to AttributeInfo exactly as given.
			attrsInfo["OldWorkbinTypeId"] = new AttributeInfo(typeof(string), "attr_old_workbin_type_id", "139",
				false, false, true, false);
			attrsInfo["OldWorkbinAgentId"] = new AttributeInfo(typeof(string), "attr_old_workbin_agent_id", "140",
				false, false, true, false);
			attrsInfo["OldWorkbinGroupId"] = new AttributeInfo(typeof(string), "attr_old_workbin_group_id", "141",
				false, false, true, false);
			attrsInfo["OldWorkbinPlaceId"] = new AttributeInfo(typeof(string), "attr_old_workbin_place_id", "142",
				false, false, true, false);
			attrsInfo["OldWorkbinPlaceGroupId"] = new AttributeInfo(typeof(string), "attr_old_workbin_place_group_id", "143",
				false, false, true, false);
		}
		#endregion

		#region Typed Properties
		/// <summary>
		/// Like the other typed properties, it reads only the dictionary and never calls the lazy
		/// parser. A missing key yields NullValues.GetDefault(typeof(string)) instead.
		/// </summary>
		public override string OldWorkbinTypeId
		{
			get
			{
				if (properties.Contains("OldWorkbinTypeId"))
				{
					return (string)properties["OldWorkbinTypeId"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["OldWorkbinTypeId"] = value;
			}
		}

		public override string OldWorkbinAgentId
		{
			get
			{
				if (properties.Contains("OldWorkbinAgentId"))
				{
					return (string)properties["OldWorkbinAgentId"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["OldWorkbinAgentId"] = value;
			}
		}

		public override string OldWorkbinGroupId
		{
			get
			{
				if (properties.Contains("OldWorkbinGroupId"))
				{
					return (string)properties["OldWorkbinGroupId"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["OldWorkbinGroupId"] = value;
			}
		}

		public override string OldWorkbinPlaceId
		{
			get
			{
				if (properties.Contains("OldWorkbinPlaceId"))
				{
					return (string)properties["OldWorkbinPlaceId"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["OldWorkbinPlaceId"] = value;
			}
		}

		public override string OldWorkbinPlaceGroupId
		{
			get
			{
				if (properties.Contains("OldWorkbinPlaceGroupId"))
				{
					return (string)properties["OldWorkbinPlaceGroupId"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["OldWorkbinPlaceGroupId"] = value;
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
				return OldWorkbinInfoData.attrsInfo;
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
				// On a miss, a value the lazy parser still holds is parsed on demand and the
				// dictionary is read again. A name known to neither gives null from the
				// HybridDictionary indexer.
				if (this.lazyParser.HasAttribute(name))
				{
					this.lazyParser.Parse(name);
				}
				return properties[name];
			}
			set
			{
				// Only the five known names are stored, matched case-sensitively. Any other name,
				// null included, falls through and is dropped without error, and a non-string,
				// non-null value throws InvalidCastException.
				if (string.Compare(name, "OldWorkbinTypeId") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "OldWorkbinAgentId") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "OldWorkbinGroupId") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "OldWorkbinPlaceId") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "OldWorkbinPlaceGroupId") == 0)
				{
					properties[name] = (string)value;
					return;
				}
			}
		}

		#endregion

		#region ToString()

		/// <summary>
		/// True for values already stored, even null ones, and also for values the lazy parser can
		/// still supply.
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
