/*
 * Holds the fields of a statistic event value in a name-keyed dictionary. Values come from the
 * constructors, the typed setters or the indexer, and the lazy parser can also supply them on
 * demand through the indexer. A static attribute table maps each property name to its type, wire
 * name and key string, and AttrsInfo exposes it to IDataSupport consumers. Typed getters read only
 * the dictionary and fall back to NullValues defaults when a key is absent. Through them an unset
 * field looks the same as a stored default, while Contains and RetrieveReference tell the two
 * apart.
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

namespace Torravan.Platform.Reporting.Protocols.StatServer.Events
{
	[Serializable()]
	sealed class SEventInfoData : SEventInfo, IDataSupport, IReferenceable
	{
      #region Statics
      /// <summary>
      /// Shared by every instance and filled once by the static constructor. Its keys are the same
      /// strings used as keys in properties and in the indexer.
      /// </summary>
      private static readonly Hashtable attrsInfo = new Hashtable();
      static SEventInfoData()
      {
        attrsInfo["ReferenceId"] = new AttributeInfo(typeof(Int32), "REQ_ID", "2", false, false, true, false);
        attrsInfo["Tag"] = new AttributeInfo(typeof(Int32), "USER_REQ_ID", "3", false, false, true, false);
        attrsInfo["Timestamp"] = new AttributeInfo(typeof(Int32), "TM_SERVER", "24", false, false, true, false);
        attrsInfo["IntervalLength"] = new AttributeInfo(typeof(Int32), "TM_LENGTH", "12", false, false, true, false);
        attrsInfo["IntValue"] = new AttributeInfo(typeof(Int32), "LONG_VALUE", "25", false, false, true, false);
        attrsInfo["StringValue"] = new AttributeInfo(typeof(String), "STRING_VALUE", "26", false, false, true, false);

        // This entry differs from those above in one constructor flag. It also has no case in the
        // indexer setter, so assigning VoidValueEx by name through this[...] does nothing.
        attrsInfo["VoidValueEx"] = new AttributeInfo(typeof(Byte[]), "XAB_VOID_VALUE_EX", "65", false, false, false, false);

      }
      #endregion Statics

      #region Lazy parser
      /// <summary>
      /// Every constructor creates it with this instance. The indexer expects Parse to store its
      /// result in properties, because it reads properties again right after parsing.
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
      /// Backing store for all field values. A key exists only once a constructor, setter, indexer
      /// or parse has stored it, and Contains reports a stored key even when its value is zero or
      /// null.
      /// </summary>
      readonly IDictionary properties = new HybridDictionary();

        public SEventInfoData()
        {
          lazyParser = new CodecLazyParser(this);;

        }


        /// <summary>
        /// Stores all five values, so each counts as present even when zero or null. ReferenceId is
        /// not set, so RetrieveReference returns null until it is assigned.
        /// </summary>
        public SEventInfoData(Int32 tag, Int32 timestamp, Int32 intervalLength, Int32 intValue, String stringValue)
        {
          lazyParser = new CodecLazyParser(this);;

          properties["Tag"] = tag;
          properties["Timestamp"] = timestamp;
          properties["IntervalLength"] = intervalLength;
          properties["IntValue"] = intValue;
          properties["StringValue"] = stringValue;

        }

        



        /// <summary>
        /// Example: new SEventInfoData(100, 30, 5) stores Timestamp 100, IntervalLength 30 and
        /// IntValue 5. Tag is absent, so the Tag getter returns the NullValues default for Int32,
        /// and Contains("Tag") then depends only on the lazy parser.
        /// </summary>
        public SEventInfoData(Int32 timestamp, Int32 intervalLength, Int32 intValue)
        {
          lazyParser = new CodecLazyParser(this);;

          properties["Timestamp"] = timestamp;
          properties["IntervalLength"] = intervalLength;
          properties["IntValue"] = intValue;

        }

      public override Int32 ReferenceId
      {
        get
        {
            // Reads only the dictionary and never the lazy parser. A ReferenceId that has not been
            // parsed reads as the default until the indexer parses it.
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

      public override Int32 Timestamp
      {
        get
        {
            if (properties.Contains("Timestamp"))
            {
              return (Int32)properties["Timestamp"];
            }


            return (Int32)NullValues.GetDefault(typeof(Int32));
        }
        set
        {
          properties["Timestamp"] = value;
        }
      }

      public override Int32 IntervalLength
      {
        get
        {
            if (properties.Contains("IntervalLength"))
            {
              return (Int32)properties["IntervalLength"];
            }


            return (Int32)NullValues.GetDefault(typeof(Int32));
        }
        set
        {
          properties["IntervalLength"] = value;
        }
      }

      public override Int32 IntValue
      {
        get
        {
            if (properties.Contains("IntValue"))
            {
              return (Int32)properties["IntValue"];
            }


            return (Int32)NullValues.GetDefault(typeof(Int32));
        }
        set
        {
          properties["IntValue"] = value;
        }
      }

      public override String StringValue
      {
        get
        {
            if (properties.Contains("StringValue"))
            {
              return (String)properties["StringValue"];
            }


            return (String)NullValues.GetDefault(typeof(String));
        }
        set
        {
          properties["StringValue"] = value;
        }
      }

	  protected override Byte[] VoidValueEx
      {
        get
        {
            if (properties.Contains("VoidValueEx"))
            {
              return (Byte[])properties["VoidValueEx"];
            }


            return (Byte[])NullValues.GetDefault(typeof(Byte[]));
        }
        set
        {
          properties["VoidValueEx"] = value;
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
        /// Excluded from serialization, so after deserialization it is null and CustomPackagers
        /// builds a new empty list on first access.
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
        /// Returns null rather than the Int32 default when no ReferenceId is stored. This lets
        /// callers tell a never-assigned reference apart from an assigned zero.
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
        /// A null reference is ignored and leaves any stored ReferenceId unchanged. Any other value
        /// must be a boxed int, or the cast throws InvalidCastException.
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
       /// Lookup order is the stored value first, then one parse attempt if the parser knows the
       /// name. If nothing gets stored, or the name is unknown, the HybridDictionary indexer
       /// returns null rather than throwing.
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
        // Only the six names below are accepted, and each value is cast to its declared type
        // before storing. A wrong type throws, and a null for an Int32 name throws on unboxing.
        // Any other name is ignored without error.
        set
        {
          if (String.Compare(name, "ReferenceId") == 0)
          {
            properties[name] = (Int32)value;
            return;
          }
          if (String.Compare(name, "Tag") == 0)
          {
            properties[name] = (Int32)value;
            return;
          }
          if (String.Compare(name, "Timestamp") == 0)
          {
            properties[name] = (Int32)value;
            return;
          }
          if (String.Compare(name, "IntervalLength") == 0)
          {
            properties[name] = (Int32)value;
            return;
          }
          if (String.Compare(name, "IntValue") == 0)
          {
            properties[name] = (Int32)value;
            return;
          }
          if (String.Compare(name, "StringValue") == 0)
          {
            properties[name] = (String)value;
            return;
          }
        }


      }

      /// <summary>
      /// True for a name that is either stored or still parseable. It can therefore be true while a
      /// typed getter, which ignores the parser, still returns a default.
      /// </summary>
      public override bool Contains(string name)
      {
        return properties.Contains(name) || lazyParser.HasAttribute(name);
      }
      /// <summary>
      /// Formatting is delegated to ToStringHelper, with the hide and truncate flags passed through
      /// unchanged.
      /// </summary>
      public override String ToString(bool hide, bool truncate)
      {
        return ToStringHelper.ToString(this, hide, truncate);
      }

		
	}

}
