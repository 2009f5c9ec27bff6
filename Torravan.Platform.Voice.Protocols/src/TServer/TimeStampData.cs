/*
 * Holds a TServer time stamp as two int attributes, TimeinSecs and TimeinuSecs, boxed in a
 * per-instance HybridDictionary keyed by attribute name. A static AttributeInfo table describes
 * them to code using IDataSupport. A CodecLazyParser bound to the instance serves name-based reads
 * and Contains for names the dictionary lacks. The typed getters and the indexer setter unbox the
 * stored values.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.TServer;

namespace Torravan.Platform.Voice.Protocols.TServer
{
	[Serializable]
	internal sealed class TimeStampData : TimeStamp, IDataSupport
	{
		/// <summary>
		/// Attribute info table
		/// </summary>
		private static readonly Hashtable attrsInfo;
		private readonly CodecLazyParser lazyParser;
		private ArrayList packagers = null;
		public CodecLazyParser LazyParser { get { return lazyParser; } }
		public string GetEnumDescription(Type enumType, int val) {
			return TServerEnumDescription.GetDescription(enumType, val);
		}
		
		/// <summary>
		/// Attributes map
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();

		/// <summary>
		/// Default constructor
		/// </summary>
		public TimeStampData() {
			// The two-int constructor chains here with :this(), so the readonly parser is set
			// before values are stored.
			lazyParser = new CodecLazyParser(this);
		}

		public TimeStampData(
			int timeinSecs,
			int timeinuSecs
		) :this() {
			// Example: new TimeStampData(12, 500) stores boxed 12 and 500, so TimeinSecs returns
			// 12 and TimeinuSecs returns 500 without touching the parser.
			properties["TimeinSecs"] = timeinSecs;
			properties["TimeinuSecs"] = timeinuSecs;
		}
		
		/// <summary>
		/// Class initializer
		/// </summary>
		static TimeStampData() {
			attrsInfo = new Hashtable();
			attrsInfo["TimeinSecs"] =
				new AttributeInfo(typeof(int), "AttributeTimeinSecs", "86", false, false, true, false);
			attrsInfo["TimeinuSecs"] =
				new AttributeInfo(typeof(int), "AttributeTimeinuSecs", "87", false, false, true, false);
		}
    #region TimeStamp Members

    public override int TimeinSecs
    {
        get
        {
            if ((properties.Contains("TimeinSecs")))
            {
                return (int)properties["TimeinSecs"];
            }
            // An absent key gives whatever NullValues.GetDefault supplies for int, not an
            // exception; the parser is not asked.
            return (int)NullValues.GetDefault(typeof(int));
        }
        set
        {
            properties["TimeinSecs"] = value;
        }
    }

    public override int TimeinuSecs
    {
        get
        {
            if ((properties.Contains("TimeinuSecs")))
            {
                return (int)properties["TimeinuSecs"];
            }
            return (int)NullValues.GetDefault(typeof(int));
        }
        set
        {
            properties["TimeinuSecs"] = value;
        }
    }

	public IDictionary Properties {
		get { return properties; }
	}

	public IDictionary AttrsInfo {
		get { return attrsInfo; }
	}
		
	/// <summary>
	/// CustomPackagers
	/// </summary>
	public IList CustomPackagers {
		get { return packagers; }
	}

	override public object this[string name] {
		get
		{
		    if (properties.Contains(name))
		    {
		        return properties[name];
		    }
		    // Parse is called only for a name the parser reports; the value is then read from
		    // properties, and an unknown name returns null.
		    if (lazyParser.HasAttribute(name))
		    {
		        lazyParser.Parse(name);
		    }
		    return properties[ name ];
        }
		set
		{
			// The unboxing cast needs a boxed int: a boxed long or short throws
			// InvalidCastException and null throws NullReferenceException. Names other than the
			// two exact, case-sensitive keys are ignored.
			if( string.Compare( name, "TimeinSecs" ) == 0 ) {
				properties[ name ] = (int)value;
			}
			else if( string.Compare( name, "TimeinuSecs" ) == 0 ) {
				properties[ name ] = (int)value;
			}
		}
	}

	override public bool Contains(string name) {
		// Can be true before the value sits in properties; reading it through the indexer triggers
		// Parse.
		return properties.Contains(name)
			|| lazyParser.HasAttribute(name);
	}
    #endregion // TimeStamp

	/// <summary>
	/// String representation
	/// </summary>
	override public string ToString(bool hide, bool truncate) {
		return ToStringHelper.ToString(this, hide, truncate);
	}
	}
}
