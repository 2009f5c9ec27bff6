/*
 * Holds the two string attributes of a last remote party, LastTransferHomeLocation and
 * LastTransferOrigDN, in a per-instance HybridDictionary keyed by attribute name. A static
 * AttributeInfo table, built once per type, describes them to code working through IDataSupport.
 * The typed properties use only the dictionary, falling back to NullValues defaults. The name
 * indexer and Contains also consult a CodecLazyParser created for each instance, and the indexer
 * getter calls Parse for names the dictionary lacks but the parser reports.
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
	internal sealed class LastRemotePartyData : LastRemoteParty, IDataSupport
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
		public LastRemotePartyData() {
			// The readonly parser is created only here, which is why the two-string constructor
			// must chain with :this().
			lazyParser = new CodecLazyParser(this);
		}

		public LastRemotePartyData(
			string lastTransferHomeLocation,
			string lastTransferOrigDN
		) :this() {
			// Stores both keys even for null arguments, so the typed getters then return null
			// rather than the NullValues default.
			properties["LastTransferHomeLocation"] = lastTransferHomeLocation;
			properties["LastTransferOrigDN"] = lastTransferOrigDN;
		}
		
		/// <summary>
		/// Class initializer
		/// </summary>
		static LastRemotePartyData() {
			attrsInfo = new Hashtable();
			attrsInfo["LastTransferHomeLocation"] =
				new AttributeInfo(typeof(string), "AttributeLastTransferHomeLocation", "79", false, false, true, false);
			attrsInfo["LastTransferOrigDN"] =
				new AttributeInfo(typeof(string), "AttributeLastTransferOrigDN", "80", false, false, true, false);
		}
    #region LastRemoteParty Members

    public override string LastTransferHomeLocation
    {
        get
        {
            // Never consults lazyParser, so a value only the parser knows yields the default here
            // while the indexer would parse it.
            if ((properties.Contains("LastTransferHomeLocation")))
            {
                return (string)properties["LastTransferHomeLocation"];
            }
            return (string)NullValues.GetDefault(typeof(string));
        }
        set
        {
            properties["LastTransferHomeLocation"] = value;
        }
    }

    public override string LastTransferOrigDN
    {
        get
        {
            if ((properties.Contains("LastTransferOrigDN")))
            {
                return (string)properties["LastTransferOrigDN"];
            }
            return (string)NullValues.GetDefault(typeof(string));
        }
        set
        {
            properties["LastTransferOrigDN"] = value;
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
		    // Example: reading this["LastTransferOrigDN"] with no stored key but a parser that has
		    // it runs Parse, then returns whatever properties holds under that name.
		    if (lazyParser.HasAttribute(name))
		    {
		        lazyParser.Parse(name);
		    }
		    return properties[ name ];
        }
		set
		{
			// Only the two exact, case-sensitive names are written; any other name is silently
			// ignored. A non-string value fails at the cast with InvalidCastException.
			if( string.Compare( name, "LastTransferHomeLocation" ) == 0 ) {
				properties[ name ] = (string)value;
			}
			else if( string.Compare( name, "LastTransferOrigDN" ) == 0 ) {
				properties[ name ] = (string)value;
			}
		}
	}

	override public bool Contains(string name) {
		// Also true for names only the parser reports, before the indexer has called Parse.
		return properties.Contains(name)
			|| lazyParser.HasAttribute(name);
	}
    #endregion // LastRemoteParty

	/// <summary>
	/// String representation
	/// </summary>
	override public string ToString(bool hide, bool truncate) {
		return ToStringHelper.ToString(this, hide, truncate);
	}
	}
}
