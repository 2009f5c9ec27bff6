/*
 * Holds one call-monitoring record in a single dictionary keyed by property name, so the typed
 * properties, the string indexer and the IDataSupport members all read and write the same store. A
 * static table gives each name its AttributeInfo. The two ConnectionId entries use a codec, and
 * the CodecLazyParser bound to this instance decodes them on demand. Getters return the stored
 * value when present, otherwise a NullValues default. Only the ConnectionId getters and the
 * indexer consult the parser first, while setters only write to the dictionary.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer
{
	[Serializable]
	sealed internal class CallMonitoringPropertiesData : CallMonitoringProperties, IDataSupport
	{
		/// <summary>
		/// Built once by the static constructor and shared by every instance; its keys must match
		/// the keys used in properties.
		/// </summary>
		static readonly private IDictionary attrsInfo;
		/// <summary>
		/// Created around this instance in the parameterless constructor, which every constructor
		/// reaches.
		/// </summary>
		readonly private CodecLazyParser lazyParser;
		private ArrayList packagers;

		public CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}

		/// <summary>
		/// Delegates to the TServer enum table, so the caller must pass the enum type as well as
		/// the raw value.
		/// </summary>
		public String GetEnumDescription(Type enumType, int val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// A HybridDictionary returns null for a missing key rather than throwing, which the
		/// indexer getter relies on.
		/// </summary>
		readonly private IDictionary properties = new HybridDictionary();

		/// <summary>
		/// Leaves the dictionary empty, so each getter returns its default until a value is set or
		/// parsed.
		/// </summary>
		public CallMonitoringPropertiesData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Chains to this() so the lazy parser exists, then stores every argument, nulls included.
		/// All eleven keys therefore count as present, and a null dN is returned as null by DN
		/// rather than as the NullValues default.
		/// </summary>
		public CallMonitoringPropertiesData(string dN, long cMTimeStamp, System.Int32 partyType, System.Int32 partyState, System.Int32 dbid, byte[] iSLinkList, string refParty, string ctrlParty, string dialedNumber, ConnectionId originConnID, ConnectionId refConnID)
			: this() 
		{
			properties["DN"] = dN;
			properties["CMTimeStamp"] = cMTimeStamp;
			properties["PartyType"] = partyType;
			properties["PartyState"] = partyState;
			properties["Dbid"] = dbid;
			properties["ISLinkList"] = iSLinkList;
			properties["RefParty"] = refParty;
			properties["CtrlParty"] = ctrlParty;
			properties["DialedNumber"] = dialedNumber;
			properties["OriginConnID"] = originConnID;
			properties["RefConnID"] = refConnID;
		}

		/// <summary>
		/// The two ConnectionId entries use CodecAttributeInfo with ConnectionIdCodec, while every
		/// other entry uses a plain AttributeInfo.
		/// </summary>
		static CallMonitoringPropertiesData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["DN"] = new AttributeInfo(typeof(string), "AttributeDN", "115", false, false, true, false);
			attrsInfo["CMTimeStamp"] = new AttributeInfo(typeof(long), "AttributeTimeStamp", "120", false, false, true, false);
			attrsInfo["PartyType"] = new AttributeInfo(typeof(System.Int32), "AttributePartyType", "123", false, false, true, false);
			attrsInfo["PartyState"] = new AttributeInfo(typeof(System.Int32), "AttributePartyState", "124", false, false, true, false);
			attrsInfo["Dbid"] = new AttributeInfo(typeof(System.Int32), "AttributeDBID", "111", false, false, true, false);
			attrsInfo["ISLinkList"] = new AttributeInfo(typeof(byte[]), "AttributeISLinkList", "146", false, false, true, false);
			attrsInfo["RefParty"] = new AttributeInfo(typeof(string), "AttributeRefParty", "125", false, false, true, false);
			attrsInfo["CtrlParty"] = new AttributeInfo(typeof(string), "AttributeCtrlParty", "126", false, false, true, false);
			attrsInfo["DialedNumber"] = new AttributeInfo(typeof(string), "AttributeDialedNumber", "116", false, false, true, false);
			attrsInfo["OriginConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeOriginConnID", "117", false, false, true, false);
			attrsInfo["RefConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeRefConnID", "118", false, false, true, false);
		}

		override public string DN
		{
			get
			{
				return properties.Contains("DN")
					? (string)properties["DN"]
					: (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["DN"] = value;
			}
		}

		override public long CMTimeStamp
		{
			get
			{
				// Unboxing needs an exact long. The indexer setter casts before storing, so
				// this["CMTimeStamp"] = 5 (a boxed int) throws InvalidCastException there, not
				// here.
				return properties.Contains("CMTimeStamp")
					? (long)properties["CMTimeStamp"]
					: (long)NullValues.GetDefault(typeof(long));
			}
			set
			{
				properties["CMTimeStamp"] = value;
			}
		}

		override public System.Int32 PartyType
		{
			get
			{
				return properties.Contains("PartyType")
					? (System.Int32)properties["PartyType"]
					: (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				properties["PartyType"] = value;
			}
		}

		override public System.Int32 PartyState
		{
			get
			{
				return properties.Contains("PartyState")
					? (System.Int32)properties["PartyState"]
					: (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				properties["PartyState"] = value;
			}
		}

		override public System.Int32 Dbid
		{
			get
			{
				return properties.Contains("Dbid")
					? (System.Int32)properties["Dbid"]
					: (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				properties["Dbid"] = value;
			}
		}

		override public byte[] ISLinkList
		{
			get
			{
				return properties.Contains("ISLinkList")
					? (byte[])properties["ISLinkList"]
					: (byte[])NullValues.GetDefault(typeof(byte[]));
			}
			set
			{
				properties["ISLinkList"] = value;
			}
		}

		override public string RefParty
		{
			get
			{
				return properties.Contains("RefParty")
					? (string)properties["RefParty"]
					: (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["RefParty"] = value;
			}
		}

		override public string CtrlParty
		{
			get
			{
				return properties.Contains("CtrlParty")
					? (string)properties["CtrlParty"]
					: (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["CtrlParty"] = value;
			}
		}

		override public string DialedNumber
		{
			get
			{
				return properties.Contains("DialedNumber")
					? (string)properties["DialedNumber"]
					: (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["DialedNumber"] = value;
			}
		}

		override public ConnectionId OriginConnID
		{
			get
			{

				// Parses only while the value is still absent, so a value set before the first
				// read is never replaced by the parsed one. The getter then rereads the
				// dictionary, relying on Parse to store the decoded value there.
				if (lazyParser.HasAttribute("OriginConnID") && !properties.Contains("OriginConnID"))
				{
					lazyParser.Parse("OriginConnID");
				}

				return properties.Contains("OriginConnID")
					? (ConnectionId)properties["OriginConnID"]
					: (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set
			{
				properties["OriginConnID"] = value;
			}
		}

		override public ConnectionId RefConnID
		{
			get
			{

				// Same once-only lazy decode as OriginConnID, keyed by "RefConnID".
				if (lazyParser.HasAttribute("RefConnID") && !properties.Contains("RefConnID"))
				{
					lazyParser.Parse("RefConnID");
				}

				return properties.Contains("RefConnID")
					? (ConnectionId)properties["RefConnID"]
					: (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set
			{
				properties["RefConnID"] = value;
			}
		}

		/// <summary>
		/// Returns the live dictionary, so writes through it skip the type casts that the setters
		/// and indexer apply.
		/// </summary>
		public IDictionary Properties
		{
			get { return properties; }
		}

		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		public IList CustomPackagers
		{
			get { return packagers; }
		}

		override public Object this[string name]
		{
			get
			{
				// A stored value wins. Otherwise the parser may decode the name, and a name still
				// absent yields null. So on an empty object this["Dbid"] is null while Dbid
				// returns the NullValues default.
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
			set
			{
				// Uses culture-sensitive, case-sensitive comparison. A name matching none of the
				// eleven branches is silently ignored, and a wrong value type throws
				// InvalidCastException before anything is stored.
				if (System.String.Compare(name, "DN") == 0)
				{
					properties[name] = (string)value;
					return;
				}

				if (System.String.Compare(name, "CMTimeStamp") == 0)
				{
					properties[name] = (long)value;
					return;
				}

				if (System.String.Compare(name, "PartyType") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}

				if (System.String.Compare(name, "PartyState") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}

				if (System.String.Compare(name, "Dbid") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}

				if (System.String.Compare(name, "ISLinkList") == 0)
				{
					properties[name] = (byte[])value;
					return;
				}

				if (System.String.Compare(name, "RefParty") == 0)
				{
					properties[name] = (string)value;
					return;
				}

				if (System.String.Compare(name, "CtrlParty") == 0)
				{
					properties[name] = (string)value;
					return;
				}

				if (System.String.Compare(name, "DialedNumber") == 0)
				{
					properties[name] = (string)value;
					return;
				}

				if (System.String.Compare(name, "OriginConnID") == 0)
				{
					properties[name] = (ConnectionId)value;
					return;
				}

				if (System.String.Compare(name, "RefConnID") == 0)
				{
					properties[name] = (ConnectionId)value;
				}
			}
		}

		public override bool Contains(string name)
		{
			// True when the value is stored or the parser still holds it undecoded, so it can be
			// true before the value has been parsed.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			// Formatting is delegated entirely, and hide and truncate are passed through
			// unchanged.
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
