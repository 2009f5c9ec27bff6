/*
 * Holds the attributes of a request that opens a statistic subscription: ReferenceId,
 * StatisticObject, StatisticMetric, Notification, Extensions and Tag, as boxed values in a
 * per-instance dictionary keyed by property name. StatisticMetric and Extensions are parsed on
 * demand by the CodecLazyParser when first read, and so is any missing name requested through the
 * indexer. StatisticObject and Notification come only from constructors or setters. A static table
 * maps each name to its AttributeInfo. Reference, endpoint and protocol members let outside code
 * set the request's id, endpoint and protocol binding.
 */
using Torravan.Platform.Commons.Protocols;
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Reporting.Protocols.StatServer.Requests.Datastream;
using Torravan.Platform.Reporting.Protocols.Internal;
using Torravan.Platform.Reporting.Protocols.StatServer.Requests;
namespace Torravan.Platform.Reporting.Protocols.StatServer.Requests
{
	[Serializable]
	sealed class RequestOpenStatisticData : RequestOpenStatistic, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Constructor arguments, setter values and parsed attributes share this dictionary; a
		/// missing key makes the getters fall back to NullValues defaults.
		/// </summary>
		readonly IDictionary properties = new HybridDictionary();
		private readonly CodecLazyParser lazyParser;

		public CodecLazyParser LazyParser
		{
			get
			{
				return lazyParser;
			}
		}

		public String GetEnumDescription(Type enumType, System.Int32 val)
		{
			return StatServerEnumDescription.GetDescription(enumType, val);
		}



		#region Constructors

		public RequestOpenStatisticData()
		{
			// Both parameterized constructors chain here, so the readonly parser exists before any
			// attribute is stored or read.
			lazyParser = new CodecLazyParser(this);
		}
		
		/// <summary>
		/// Every argument is stored, even a null or zero. For example, passing tag 0 makes
		/// Contains("Tag") true, and Tag returns the stored 0.
		/// </summary>
		public RequestOpenStatisticData(StatisticObject statisticObject, StatisticMetric statisticMetric, Notification notification, KeyValueCollection extensions, System.Int32 tag)
			: this()
		{
			properties["StatisticObject"] = statisticObject;
			properties["StatisticMetric"] = statisticMetric;
			properties["Notification"] = notification;
			properties["Extensions"] = extensions;
			properties["Tag"] = tag;
		}


		static RequestOpenStatisticData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(System.Int32), "REQ_ID", "2", false, false, true, false);
			// The codec-based entries belong to the two attributes whose getters parse lazily.
			attrsInfo["StatisticMetric"] = new CodecAttributeInfo<StatisticMetricCodec>(typeof(StatisticMetric), "StatisticMetric", "StatisticMetric", false, false, true, false);
			attrsInfo["Extensions"] = new CodecAttributeInfo<StatKeyValueCodec>(typeof(KeyValueCollection), "VOID_VALUE", "27", false, false, true, false);
			attrsInfo["Tag"] = new AttributeInfo(typeof(System.Int32), "USER_REQ_ID", "3", false, false, true, false);
			attrsInfo["StatisticObject"] = new AttributeInfo(typeof(StatisticObject), "StatisticObject", "", false, true);
			// Notification uses a plain AttributeInfo, and its getter does not consult the lazy
			// parser.
			attrsInfo["Notification"] = new AttributeInfo(typeof(Notification), "Notification", "", false, true);
		}

		
		/// <summary>
		/// Extensions and Tag stay unset here. Extensions can still come from the lazy parser,
		/// while Tag reads as the NullValues Int32 default.
		/// </summary>
		public RequestOpenStatisticData(StatisticObject statisticObject, StatisticMetric statisticMetric, Notification notification)
			: this()
		{
			properties["StatisticObject"] = statisticObject;
			properties["StatisticMetric"] = statisticMetric;
			properties["Notification"] = notification;
		}
		#endregion


		#region Attributes

		public override System.Int32 ReferenceId
		{
			get
			{
				if (properties.Contains("ReferenceId"))
				{
					return (System.Int32)properties["ReferenceId"];
				}
				else
				{
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["ReferenceId"] = value;
			}
		}

		public override StatisticObject StatisticObject
		{
			get
			{
				if (properties.Contains("StatisticObject"))
				{
					return (StatisticObject)properties["StatisticObject"];
				}
				else
				{
					return (StatisticObject)NullValues.GetDefault(typeof(StatisticObject));
				}
			}
			set
			{
				properties["StatisticObject"] = value;
			}
		}

		public override StatisticMetric StatisticMetric
		{
			get
			{
				// The parse is skipped when a value is already stored, so an assigned
				// StatisticMetric is never overwritten by parsed data.
				if ( lazyParser.HasAttribute("StatisticMetric") &&  !properties.Contains("StatisticMetric"))
				{
					lazyParser.Parse("StatisticMetric");
				}
				// The value is only present here if the parse stored it; otherwise the getter
				// returns the type default.
				if (properties.Contains("StatisticMetric"))
				{
					return (StatisticMetric)properties["StatisticMetric"];
				}
				else
				{
					return (StatisticMetric)NullValues.GetDefault(typeof(StatisticMetric));
				}
			}
			set
			{
				properties["StatisticMetric"] = value;
			}
		}

		/// <summary>
		/// Reads the dictionary only; an unset Notification returns the NullValues default without
		/// any parse.
		/// </summary>
		public override Notification Notification
		{
			get
			{
				if (properties.Contains("Notification"))
				{
					return (Notification)properties["Notification"];
				}
				else
				{
					return (Notification)NullValues.GetDefault(typeof(Notification));
				}
			}
			set
			{
				properties["Notification"] = value;
			}
		}

		public override KeyValueCollection Extensions
		{
			get
			{
				// Same lazy pattern as StatisticMetric. A stored Extensions entry, even null,
				// takes precedence over the parser.
				if ( lazyParser.HasAttribute("Extensions") &&  !properties.Contains("Extensions"))
				{
					lazyParser.Parse("Extensions");
				}
				if (properties.Contains("Extensions"))
				{
					return (KeyValueCollection)properties["Extensions"];
				}
				else
				{
					return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
				}
			}
			set
			{
				properties["Extensions"] = value;
			}
		}

		public override System.Int32 Tag
		{
			get
			{
				if (properties.Contains("Tag"))
				{
					return (System.Int32)properties["Tag"];
				}
				else
				{
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["Tag"] = value;
			}
		}

		#endregion
		#region Infrastructure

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

		Endpoint IEndpointSupport.Endpoint
		{
			set
			{
				// The setter writes the inherited end_point field directly, while the getter reads
				// through base.Endpoint.
				end_point = value;
			}
			get
			{
				return base.Endpoint;
			}
		}

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}


		public void SetProtocolId(System.Int32 prot_id)
		{
			protId = prot_id;
		}
		private ArrayList packagers;
		/// <summary>
		/// The list is created on first access and reused on later reads, so callers never receive
		/// null.
		/// </summary>
		public System.Collections.IList CustomPackagers
		{
			get
			{
				if (packagers == null)
				{
					packagers = new ArrayList();
				}
				return packagers;
			}
		}
		public Object RetrieveReference()
		{
			// Returns null when no ReferenceId was stored, which lets callers tell unset apart
			// from a stored 0.
			if (!properties.Contains("ReferenceId"))
			{
				return null;
			}
			else
			{
				return ReferenceId;
			}
		}

		public void UpdateReference(Object reference)
		{
			// A null reference keeps the current ReferenceId. A non-null reference must unbox to
			// Int32, or the cast throws.
			if (reference == null)
			{
				return ;
			}
			ReferenceId = (System.Int32)reference;
		}

		#endregion
		#region Key/Value Members

        /// <summary>
        /// Gets or sets the named attribute.
        /// </summary>
        /// <value>
        /// Named attribute.
        /// </value>
        public override object this[string name]
		{
			get
			{
				if (properties.Contains(name))
				{
					return properties[name];
				}
				else
				{
					// When the parser does not know the name, the lookup below returns null
					// instead of throwing.
					if (lazyParser.HasAttribute(name))
					{
						lazyParser.Parse(name);
					}
					return properties[name];
				}
			}
			set
			{
				// StatisticObject and Notification are not in this chain, so setting them by name
				// is silently ignored; use their properties instead. A value of the wrong type
				// makes the cast throw.
				if (String.Compare(name, "ReferenceId") == 0)
				{
					properties[name] = (System.Int32)value;
				}
				else if (String.Compare(name, "StatisticMetric") == 0)
				{
					properties[name] = (StatisticMetric)value;
				}
				else if (String.Compare(name, "Extensions") == 0)
				{
					properties[name] = (KeyValueCollection)value;
				}
				else if (String.Compare(name, "Tag") == 0)
				{
					properties[name] = (System.Int32)value;
				}
			}
		}

        /// <summary>
        /// Determines whether the message contains an attribute.
        /// </summary>
        override public bool Contains(string name)
		{
			// True for attributes still waiting in the lazy parser, as well as for stored ones.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}		
		#endregion

		public override String ToString(bool hide, bool truncate)
		{
			// Formatting is left to ToStringHelper.
			return ToStringHelper.ToString(this, hide, truncate);
		}

	}
}
