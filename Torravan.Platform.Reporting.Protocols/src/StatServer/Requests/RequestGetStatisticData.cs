/*
 * Holds the attributes of a request for a statistic: ReferenceId, StatisticObject,
 * StatisticMetric, Extensions and Tag, kept as boxed values in a per-instance dictionary keyed by
 * property name. StatisticMetric and Extensions are resolved lazily. Their getters, and the
 * indexer for any missing name, ask the CodecLazyParser to parse the attribute when it is not
 * stored yet. The other properties read only the dictionary. A static table maps each name to an
 * AttributeInfo, and reference, endpoint and protocol members let outside code bind and correlate
 * the request.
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
	sealed class RequestGetStatisticData : RequestGetStatistic, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Values passed to the constructors, assigned through setters, or produced by parsing all
		/// end up here under their property name.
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

		public RequestGetStatisticData()
		{
			// The two parameterized constructors chain here, so the readonly lazy parser is always
			// created first.
			lazyParser = new CodecLazyParser(this);
		}
		
		/// <summary>
		/// All four values are stored even when null or zero. A null extensions argument is then
		/// returned as null by Extensions, and the lazy parser is not consulted.
		/// </summary>
		public RequestGetStatisticData(StatisticObject statisticObject, StatisticMetric statisticMetric, KeyValueCollection extensions, System.Int32 tag)
			: this()
		{
			properties["StatisticObject"] = statisticObject;
			properties["StatisticMetric"] = statisticMetric;
			properties["Extensions"] = extensions;
			properties["Tag"] = tag;
		}


		static RequestGetStatisticData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(System.Int32), "REQ_ID", "2", false, false, true, false);
			// StatisticMetric and Extensions use CodecAttributeInfo, which carries a codec type as
			// its generic argument. These are the same two attributes whose getters parse lazily.
			attrsInfo["StatisticMetric"] = new CodecAttributeInfo<StatisticMetricCodec>(typeof(StatisticMetric), "StatisticMetric", "StatisticMetric", false, false, true, false);
			attrsInfo["Extensions"] = new CodecAttributeInfo<StatKeyValueCodec>(typeof(KeyValueCollection), "VOID_VALUE", "27", false, false, true, false);
			attrsInfo["Tag"] = new AttributeInfo(typeof(System.Int32), "USER_REQ_ID", "3", false, false, true, false);
			attrsInfo["StatisticObject"] = new AttributeInfo(typeof(StatisticObject), "StatisticObject", "", false, true);
		}

		
		/// <summary>
		/// Leaves Extensions and Tag unset. Tag then reads as the NullValues Int32 default, and
		/// Contains("Tag") is false unless the lazy parser reports it.
		/// </summary>
		public RequestGetStatisticData(StatisticObject statisticObject, StatisticMetric statisticMetric)
			: this()
		{
			properties["StatisticObject"] = statisticObject;
			properties["StatisticMetric"] = statisticMetric;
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

		/// <summary>
		/// StatisticObject is never parsed lazily; if it was not stored, the getter returns the
		/// NullValues default directly.
		/// </summary>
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
				// The parser runs only when no value is stored, so a value assigned through the
				// setter or a constructor is never replaced by parsed data.
				if ( lazyParser.HasAttribute("StatisticMetric") &&  !properties.Contains("StatisticMetric"))
				{
					lazyParser.Parse("StatisticMetric");
				}
				// The dictionary is checked again because a value appears here only if the parse
				// stored one; otherwise the type default is returned.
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

		public override KeyValueCollection Extensions
		{
			get
			{
				// Same lazy pattern as StatisticMetric. A stored Extensions value, including null,
				// wins over the parser.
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
		/// The list is created on first access, so callers always get a list they can add to, never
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
			// Returns null when ReferenceId was never stored; otherwise it returns the boxed
			// Int32, even when the value is 0.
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
			// A null reference is ignored. A non-null value that is not a boxed Int32 makes the
			// unboxing cast throw.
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
					// A name the parser does not report, such as a misspelled key, yields null
					// from the HybridDictionary lookup.
					if (lazyParser.HasAttribute(name))
					{
						lazyParser.Parse(name);
					}
					return properties[name];
				}
			}
			set
			{
				// StatisticObject is absent from this chain, so assigning it by name does nothing.
				// Each accepted name is cast to its property type, so a value of the wrong type
				// throws.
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
			// A lazily available attribute counts as present before it is parsed.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}		
		#endregion

		public override String ToString(bool hide, bool truncate)
		{
			// Formatting, including what hide and truncate do, is left to ToStringHelper.
			return ToStringHelper.ToString(this, hide, truncate);
		}

	}
}
