/*
 * Represents a statistic request built from a statistic object, an extended metric, two extension
 * names, a key-value collection and a user tag. Every field is kept in a name-keyed dictionary
 * described by a static attribute table. Values come from the constructors, typed setters or
 * indexer, or are parsed on demand. Only the Extensions getter and the indexer call the lazy
 * parser; the other typed getters read only the dictionary and fall back to NullValues defaults.
 * Interface members let outside code set the endpoint, protocol description and protocol id held
 * by the base class, and ReferenceId is read and written through IReferenceable.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Specialized;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Reporting.Protocols.Internal;

#endregion Using Directives

namespace Torravan.Platform.Reporting.Protocols.StatServer.Requests
{
	[Serializable()]
	sealed class RequestGetStatisticExData : RequestGetStatisticEx, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
      #region Statics
      /// <summary>
      /// Filled once per type by the static constructor. Its keys match the strings used by the
      /// typed properties, the constructors and the indexer.
      /// </summary>
      private static readonly Hashtable attrsInfo = new Hashtable();
      static RequestGetStatisticExData()
      {
        attrsInfo["ReferenceId"] = new AttributeInfo(typeof(Int32), "REQ_ID", "2", false, false, true, false);
        attrsInfo["StatisticExtension"] = new AttributeInfo(typeof(String), "XAS_EXTENSION_NAME", "45", false, false, true, false);
        attrsInfo["StatisticExtensionSubcategory"] = new AttributeInfo(typeof(String), "XAS_JAVA_SUBCATEGORY", "46", false, false, true, false);
        // Unlike the scalar entries, Extensions is described with StatKeyValueCodec as its codec
        // type, matching the KeyValueCollection it holds.
        attrsInfo["Extensions"] = new CodecAttributeInfo<StatKeyValueCodec>(typeof(KeyValueCollection), "VOID_VALUE", "27", false, false, true, false);
        attrsInfo["Tag"] = new AttributeInfo(typeof(Int32), "USER_REQ_ID", "3", false, false, true, false);
        // These two entries use the shorter AttributeInfo constructor with an empty key string.
        // Neither has a case in the indexer setter, so they can be assigned only through the
        // constructors, the typed setters or the Properties dictionary.
        attrsInfo["StatisticObject"] = new AttributeInfo(typeof(StatisticObject), "StatisticObject", "", false, true);
        attrsInfo["StatisticMetricEx"] = new AttributeInfo(typeof(StatisticMetricEx), "StatisticMetricEx", "", false, true);

      }
      #endregion Statics

      #region Lazy parser
      /// <summary>
      /// Every constructor creates it with this instance. Both Extensions and the indexer read
      /// properties right after calling Parse, so Parse is expected to store its result there.
      /// </summary>
      private readonly CodecLazyParser lazyParser;
      public CodecLazyParser LazyParser
      {
        get
        {
          return lazyParser;
        }
      }
      #endregion
      #region Properties
      public string GetEnumDescription(Type enumType, int val)
      {
        return StatServerEnumDescription.GetDescription(enumType, val);
      }
      #endregion Properties


      /// <summary>
      /// Holds only the fields that have been set or parsed. An absent key makes typed getters
      /// return NullValues defaults, and makes RetrieveReference return null.
      /// </summary>
      readonly IDictionary properties = new HybridDictionary();

        public RequestGetStatisticExData()
        {
          lazyParser = new CodecLazyParser(this);;

        }


        /// <summary>
        /// Stores all six values, including nulls, so each counts as present. A null Extensions
        /// stored here is returned as null and never replaced by parsing, because the getter parses
        /// only while the key is absent.
        /// </summary>
        public RequestGetStatisticExData(StatisticObject statisticObject, StatisticMetricEx statisticMetricEx, String statisticExtension, String statisticExtensionSubcategory, KeyValueCollection extensions, Int32 tag)
        {
          lazyParser = new CodecLazyParser(this);;

          properties["StatisticObject"] = statisticObject;
          properties["StatisticMetricEx"] = statisticMetricEx;
          properties["StatisticExtension"] = statisticExtension;
          properties["StatisticExtensionSubcategory"] = statisticExtensionSubcategory;
          properties["Extensions"] = extensions;
          properties["Tag"] = tag;

        }

        




        /// <summary>
        /// Example: new RequestGetStatisticExData(obj, metric) stores just those two values.
        /// StatisticExtension then reads as the String default, Tag reads as the Int32 default, and
        /// RetrieveReference returns null.
        /// </summary>
        public RequestGetStatisticExData(StatisticObject statisticObject, StatisticMetricEx statisticMetricEx)
        {
          lazyParser = new CodecLazyParser(this);;

          properties["StatisticObject"] = statisticObject;
          properties["StatisticMetricEx"] = statisticMetricEx;

        }

        
      

      public override Int32 ReferenceId
      {
        get
        {
            // Reads only the dictionary, so a ReferenceId still held by the parser reads as the
            // default until the indexer parses it.
            if (properties.Contains("ReferenceId"))
            {
              return (Int32)properties["ReferenceId"];
            }


            return (Int32)NullValues.GetDefault(typeof(Int32));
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


            return (StatisticObject)NullValues.GetDefault(typeof(StatisticObject));
        }
        set
        {
          properties["StatisticObject"] = value;
        }
      }

	  public override StatisticMetricEx StatisticMetricEx
      {
        get
        {
            if (properties.Contains("StatisticMetricEx"))
            {
              return (StatisticMetricEx)properties["StatisticMetricEx"];
            }


            return (StatisticMetricEx)NullValues.GetDefault(typeof(StatisticMetricEx));
        }
        set
        {
          properties["StatisticMetricEx"] = value;
        }
      }

      public override String StatisticExtension
      {
        get
        {
            if (properties.Contains("StatisticExtension"))
            {
                return (String)properties["StatisticExtension"];
            }


            return (String)NullValues.GetDefault(typeof(String));
        }
        set
        {
          properties["StatisticExtension"] = value;
        }
      }

      public override String StatisticExtensionSubcategory
      {
        get
        {
            if (properties.Contains("StatisticExtensionSubcategory"))
            {
                return (String)properties["StatisticExtensionSubcategory"];
            }


            return (String)NullValues.GetDefault(typeof(String));
        }
        set
        {
          properties["StatisticExtensionSubcategory"] = value;
        }
      }

      public override KeyValueCollection Extensions
      {
        get
        {
          // Parses only while the key is absent, so once a parse or setter has stored a value,
          // later reads skip the parser. If nothing is stored, the NullValues default is returned
          // and the next read tries the parser again.
          if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
          {
            lazyParser.Parse("Extensions");
          }

            if (properties.Contains("Extensions"))
            {
              return (KeyValueCollection)properties["Extensions"];
            }


            return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
        }
        set
        {
          properties["Extensions"] = value;
        }
      }

      public override Int32 Tag
      {
        get
        {
            if (properties.Contains("Tag"))
            {
              return (Int32)properties["Tag"];
            }


            return (Int32)NullValues.GetDefault(typeof(Int32));
        }
        set
        {
          properties["Tag"] = value;
        }
      }
      
      #region IDataSupport implementationEx

		public IDictionary Properties
		{
			get	{ return properties; }
		}

        public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

        /// <summary>
        /// Explicit implementation, so it is reachable only through IEndpointSupport. The setter
        /// writes the base field end_point, while the getter reads the base Endpoint property.
        /// </summary>
        Endpoint IEndpointSupport.Endpoint
		{
			set
			{
				base.end_point = value;
			}
			get { return base.Endpoint; }
		}

		/// <summary>
		/// Overwrites the base field protocolDescr with the given description. A null is stored as
		/// is.
		/// </summary>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		/// <summary>
		/// Overwrites the base field protId with the given id, with no range check.
		/// </summary>
		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}

        /// <summary>
        /// Not serialized, so after deserialization it is null and CustomPackagers creates a new
        /// empty list on first access.
        /// </summary>
        [NonSerialized]
        ArrayList packagers = null;

        public IList CustomPackagers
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

        #region IReferenceable
        /// <summary>
        /// Gives null when ReferenceId was never stored, and a boxed int otherwise, even when that
        /// int is zero.
        /// </summary>
        public object RetrieveReference()
        {
          if (!properties.Contains("ReferenceId"))
          {
            return null;
          }

          return this.ReferenceId;
        }

        /// <summary>
        /// A null argument leaves the current ReferenceId untouched. A non-int argument makes the
        /// unboxing cast throw.
        /// </summary>
        public void UpdateReference(object reference)
        {
          if (reference == null)
          {
            return;
          }

          ReferenceId = (int)reference;
        }
        #endregion



        #endregion

    
       /// <summary>
       /// Returns a stored value first, otherwise tries one parse when the parser knows the name. A
       /// name that is still missing yields null from HybridDictionary instead of an exception.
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
          }

          return properties[name];
        }
        // Accepts five names, each cast to its declared type before storing, so a wrong type
        // throws and stores nothing. StatisticObject, StatisticMetricEx and unknown names fall
        // through and are ignored without error.
        set
        {
          if (String.Compare(name, "ReferenceId") == 0)
          {
            properties[name] = (Int32)value;
            return;
          }
          if (String.Compare(name, "StatisticExtension") == 0)
          {
            properties[name] = (String)value;
            return;
          }
          if (String.Compare(name, "StatisticExtensionSubcategory") == 0)
          {
            properties[name] = (String)value;
            return;
          }
          if (String.Compare(name, "Extensions") == 0)
          {
            properties[name] = (KeyValueCollection)value;
            return;
          }
          if (String.Compare(name, "Tag") == 0)
          {
            properties[name] = (Int32)value;
            return;
          }
        }


      }

      /// <summary>
      /// True when the name is stored or when the parser can still supply it, whichever holds.
      /// </summary>
      public override bool Contains(string name)
      {
        return properties.Contains(name) || lazyParser.HasAttribute(name);
      }
      public override String ToString(bool hide, bool truncate)
      {
        return ToStringHelper.ToString(this, hide, truncate);
      }

		
	}

}
