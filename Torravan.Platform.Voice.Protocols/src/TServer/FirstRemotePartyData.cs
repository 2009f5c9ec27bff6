/*
 * Holds the two string attributes of a first remote party, FirstTransferHomeLocation and
 * FirstTransferOrigDN, in a per-instance HybridDictionary keyed by attribute name. A static
 * AttributeInfo table, shared by all instances, describes each attribute to code using
 * IDataSupport. The typed properties read and write the dictionary directly. The name indexer and
 * Contains also consult a CodecLazyParser bound to the instance, and a read of a missing name
 * calls Parse before looking in the dictionary again.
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
	internal sealed class FirstRemotePartyData : FirstRemoteParty, IDataSupport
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
		public FirstRemotePartyData() {
			// The two-string constructor chains here with :this(), so the readonly parser exists
			// before any key is stored.
			lazyParser = new CodecLazyParser(this);
		}

		public FirstRemotePartyData(
			string firstTransferHomeLocation,
			string firstTransferOrigDN
		) :this() {
			properties["FirstTransferHomeLocation"] = firstTransferHomeLocation;
			properties["FirstTransferOrigDN"] = firstTransferOrigDN;
		}
		
		/// <summary>
		/// Class initializer
		/// </summary>
		static FirstRemotePartyData() {
			attrsInfo = new Hashtable();
			attrsInfo["FirstTransferHomeLocation"] =
				new AttributeInfo(typeof(string), "AttributeFirstTransferHomeLocation", "77", false, false, true, false);
			attrsInfo["FirstTransferOrigDN"] =
				new AttributeInfo(typeof(string), "AttributeFirstTransferOrigDN", "78", false, false, true, false);
		}
    #region FirstRemoteParty Members

    public override string FirstTransferHomeLocation
    {
        get
        {
            // A missing key gives the NullValues default for string; a stored null is returned as
            // null because the key is present.
            if ((properties.Contains("FirstTransferHomeLocation")))
            {
                return (string)properties["FirstTransferHomeLocation"];
            }
            return (string)NullValues.GetDefault(typeof(string));
        }
        set
        {
            properties["FirstTransferHomeLocation"] = value;
        }
    }

    public override string FirstTransferOrigDN
    {
        get
        {
            if ((properties.Contains("FirstTransferOrigDN")))
            {
                return (string)properties["FirstTransferOrigDN"];
            }
            return (string)NullValues.GetDefault(typeof(string));
        }
        set
        {
            properties["FirstTransferOrigDN"] = value;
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
		    if (lazyParser.HasAttribute(name))
		    {
		        // The result is read back from properties after Parse; a name known to neither
		        // source comes back null.
		        lazyParser.Parse(name);
		    }
		    return properties[ name ];
        }
		set
		{
			// string.Compare is case-sensitive here, so "firsttransferorigdn" matches neither
			// branch and the write is dropped without error, as is any unknown name. A non-string
			// value throws InvalidCastException at the cast, while null is stored.
			if( string.Compare( name, "FirstTransferHomeLocation" ) == 0 ) {
				properties[ name ] = (string)value;
			}
			else if( string.Compare( name, "FirstTransferOrigDN" ) == 0 ) {
				properties[ name ] = (string)value;
			}
		}
	}

	override public bool Contains(string name) {
		// A true result does not mean properties holds the key yet; only the indexer getter
		// triggers Parse.
		return properties.Contains(name)
			|| lazyParser.HasAttribute(name);
	}
    #endregion // FirstRemoteParty

	/// <summary>
	/// String representation
	/// </summary>
	override public string ToString(bool hide, bool truncate) {
		return ToStringHelper.ToString(this, hide, truncate);
	}
	}
}
