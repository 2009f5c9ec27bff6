/*
 * Holds the call-history attribute of a TServer message as two nested values, FirstParty and
 * LastParty, stored in a per-instance HybridDictionary keyed by attribute name. A static
 * AttributeInfo table describes both attributes to code that works through IDataSupport. The typed
 * getters read only the dictionary. The name indexer and Contains also ask a CodecLazyParser bound
 * to this instance about names the dictionary lacks.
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
	internal sealed class CallHistoryInfoData : CallHistoryInfo, IDataSupport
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
		public CallHistoryInfoData() {
			// The field is readonly and set only here, so any other constructor must chain through
			// this one with :this(), or the indexer and Contains would dereference null.
			lazyParser = new CodecLazyParser(this);
		}

		public CallHistoryInfoData(
			FirstRemoteParty firstParty,
			LastRemoteParty lastParty
		) :this() {
			// Both keys are stored even for null arguments, so Contains reports them and the typed
			// getters return null.
			properties["FirstParty"] = firstParty;
			properties["LastParty"] = lastParty;
		}
		
		/// <summary>
		/// Class initializer
		/// </summary>
		static CallHistoryInfoData() {
			attrsInfo = new Hashtable();
			attrsInfo["FirstParty"] =
				new AttributeInfo(typeof(FirstRemoteParty), "FirstParty", "", false, true);
			attrsInfo["LastParty"] =
				new AttributeInfo(typeof(LastRemoteParty), "LastParty", "", false, true);
		}
    #region CallHistoryInfo Members

    public override FirstRemoteParty FirstParty
    {
        get
        {
            // Unlike the indexer, this never calls lazyParser, so a name known only to the parser
            // yields the NullValues default here.
            if ((properties.Contains("FirstParty")))
            {
                return (FirstRemoteParty)properties["FirstParty"];
            }
            return (FirstRemoteParty)NullValues.GetDefault(typeof(FirstRemoteParty));
        }
        set
        {
            properties["FirstParty"] = value;
        }
    }

    public override LastRemoteParty LastParty
    {
        get
        {
            if ((properties.Contains("LastParty")))
            {
                return (LastRemoteParty)properties["LastParty"];
            }
            return (LastRemoteParty)NullValues.GetDefault(typeof(LastRemoteParty));
        }
        set
        {
            properties["LastParty"] = value;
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
		    // Example: "FirstParty" absent from properties but known to lazyParser runs Parse,
		    // then is read from properties; a name known to neither returns null, as
		    // HybridDictionary does for a missing key.
		    if (properties.Contains(name))
		    {
		        return properties[name];
		    }
		    if (lazyParser.HasAttribute(name))
		    {
		        lazyParser.Parse(name);
		    }
		    return properties[ name ];
        }
		set
		{
		}
	}

	override public bool Contains(string name) {
		// Can be true while properties still lacks the key; only the indexer getter calls Parse.
		return properties.Contains(name)
			|| lazyParser.HasAttribute(name);
	}
    #endregion // CallHistoryInfo

	/// <summary>
	/// String representation
	/// </summary>
	override public string ToString(bool hide, bool truncate) {
		return ToStringHelper.ToString(this, hide, truncate);
	}
	}
}
