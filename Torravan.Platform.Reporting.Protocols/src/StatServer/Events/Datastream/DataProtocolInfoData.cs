/*
 * Holds the fields of a data-stream protocol descriptor in a per-instance dictionary keyed by
 * property name. A static table maps each name to its type, protocol attribute name and key string
 * for the codec layer. The typed properties and the string indexer read and write that same
 * dictionary, and a read of a missing key returns the type's default from NullValues instead of
 * throwing. A CodecLazyParser bound to the instance lets Options and the indexer fill a value on
 * first read, and Contains counts such unparsed attributes as present. The other constructors
 * chain to the parameterless one, so the parser exists before any value is stored.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Reporting.Protocols.StatServer;

namespace Torravan.Platform.Reporting.Protocols.StatServer.Events.Datastream
{
	[Serializable]
	internal sealed class DataProtocolInfoData : DataProtocolInfo, IDataSupport
	{
		#region IDataSupport interface implementation
		/// <summary>
		/// Filled once by the static constructor and shared by every instance; AttrsInfo returns
		/// this same table.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Absent keys make the typed getters fall back to NullValues defaults.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();
		private readonly CodecLazyParser lazyParser;
		private ArrayList packagers;

		public CodecLazyParser LazyParser
		{
			get { return this.lazyParser; }
		}

		public string GetEnumDescription(System.Type enumType, int val)
		{
			return StatServerEnumDescription.GetDescription(enumType, val);
		}
		#endregion


		public DataProtocolInfoData():base ()
		{
			// Every other constructor chains through this one, so each of them has a parser before
			// it stores values.
			this.lazyParser = new CodecLazyParser(this);

		}
		/// <summary>
		/// Example: (1, 2, name, type, opts) stores all five keys, so Contains is true for each and
		/// no getter needs the parser.
		/// </summary>
		public DataProtocolInfoData(int versionMajor, int versionMinor, string dataStreamProtocolName, string protocolDatasourceType, KeyValueCollection options):this ()
		{
			this.properties["VersionMajor"] = versionMajor;
			this.properties["VersionMinor"] = versionMinor;
			this.properties["DataStreamProtocolName"] = dataStreamProtocolName;
			this.properties["ProtocolDatasourceType"] = protocolDatasourceType;
			this.properties["Options"] = options;
		}
		static DataProtocolInfoData()
		{
			attrsInfo = new Hashtable();
			// Each entry gives the CLR type, protocol attribute name and key string for one
			// property; the four plain entries share the same flag values.
			attrsInfo["VersionMajor"] = new AttributeInfo(typeof (int), "XAL_DS_PROTOCOL_VERSION_MAJOR", "49", false, false, true, false);
			attrsInfo["VersionMinor"] = new AttributeInfo(typeof (int), "XAL_DS_PROTOCOL_VERSION_MINOR", "50", false, false, true, false);
			attrsInfo["DataStreamProtocolName"] = new AttributeInfo(typeof (string), "XAS_DS_PROTOCOL_NAME", "47", false, false, true, false);
			attrsInfo["ProtocolDatasourceType"] = new AttributeInfo(typeof (string), "XAS_DS_PROTOCOL_DATASOURCE_TYPE", "48", false, false, true, false);
			// Options alone is registered with a codec type, StatKeyValueCodec, for its
			// KeyValueCollection.
			attrsInfo["Options"] = new CodecAttributeInfo<Torravan.Platform.Reporting.Protocols.Internal.StatKeyValueCodec>(typeof (KeyValueCollection), "XAB_DS_PROTOCOL_OPTIONS", "51", false, false, true, false);

		}
		
		/// <summary>
		/// Leaves Options unset, so a later read of Options depends on the lazy parser or yields
		/// the KeyValueCollection default.
		/// </summary>
		public DataProtocolInfoData(int versionMajor, int versionMinor, string dataStreamProtocolName, string protocolDatasourceType):this()
		{
		
			this.properties["VersionMajor"] = versionMajor;
			this.properties["VersionMinor"] = versionMinor;
			this.properties["DataStreamProtocolName"] = dataStreamProtocolName;
			this.properties["ProtocolDatasourceType"] = protocolDatasourceType;
		}
		public override int VersionMajor
		{
			get
			{
				if(this.properties.Contains("VersionMajor"))
				{
					return (int)this.properties["VersionMajor"];
				}
				// VersionMajor and the other scalar getters never consult the lazy parser; a
				// missing key gives the int default from NullValues.
				return (int)NullValues.GetDefault(typeof (int));
			}
			set
			{
				this.properties["VersionMajor"] = value;
			}
		}
		public override int VersionMinor
		{
			get
			{
				if(this.properties.Contains("VersionMinor"))
				{
					return (int)this.properties["VersionMinor"];
				}
				return (int)NullValues.GetDefault(typeof (int));
			}
			set
			{
				this.properties["VersionMinor"] = value;
			}
		}
		public override string DataStreamProtocolName
		{
			get
			{
				if(this.properties.Contains("DataStreamProtocolName"))
				{
					return (string)this.properties["DataStreamProtocolName"];
				}
				return (string)NullValues.GetDefault(typeof (string));
			}
			set
			{
				this.properties["DataStreamProtocolName"] = value;
			}
		}
		public override string ProtocolDatasourceType
		{
			get
			{
				if(this.properties.Contains("ProtocolDatasourceType"))
				{
					return (string)this.properties["ProtocolDatasourceType"];
				}
				return (string)NullValues.GetDefault(typeof (string));
			}
			set
			{
				this.properties["ProtocolDatasourceType"] = value;
			}
		}
		public override KeyValueCollection Options
		{
			get
			{
				// The parser is asked only when the key is absent, so a value already set is never
				// replaced by parsing.
				if(this.lazyParser.HasAttribute("Options") && !this.properties.Contains("Options"))
				{
					this.lazyParser.Parse("Options");
				}
				// Checked again after Parse; if the key is still absent, the KeyValueCollection
				// default is returned.
				if(this.properties.Contains("Options"))
				{
					return (KeyValueCollection)this.properties["Options"];
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof (KeyValueCollection));
			}
			set
			{
				this.properties["Options"] = value;
			}
		}

		public IDictionary Properties
		{
			get { return this.properties; }
		}

		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		public IList CustomPackagers
		{
			get
			{
				// Created on first access; later calls return the same list.
				if (this.packagers == null)
				{
					this.packagers = new ArrayList();
				}
				return this.packagers;
			}
		}

		public override object this[string name]
		{
			get
			{
				// Stored values take precedence over the parser, in the same order Options uses.
				if(this.properties.Contains(name))
				{
					return this.properties[name];
				}
				if(this.lazyParser.HasAttribute(name))
				{
					this.lazyParser.Parse(name);
				}
				// For a name that is neither stored nor known to the parser, the dictionary lookup
				// yields null instead of a typed default.
				return this.properties[name];
			}
			set
			{
				// string.Compare here is case-sensitive, so "versionmajor" matches nothing; a name
				// that matches none of the five branches is ignored without error.
				if(string.Compare(name, "VersionMajor") == 0)
				{
					// The casts reject a value of the wrong type with an exception before the
					// dictionary is touched, and a null value for an int field fails on unboxing.
					this.properties[name] = (int)(value);
				}
				else 
				if(string.Compare(name, "VersionMinor") == 0)
				{
					this.properties[name] = (int)(value);
				}
				else 
				if(string.Compare(name, "DataStreamProtocolName") == 0)
				{
					this.properties[name] = (string)(value);
				}
				else 
				if(string.Compare(name, "ProtocolDatasourceType") == 0)
				{
					this.properties[name] = (string)(value);
				}
				else 
				if(string.Compare(name, "Options") == 0)
				{
					this.properties[name] = (KeyValueCollection)(value);
				}
			}
		}
		public override bool Contains(string name)
		{
			// Also true for an attribute the parser has not yet parsed, so a true result does not
			// mean the value is already in Properties.
			return(this.properties.Contains(name) || this.lazyParser.HasAttribute(name));
		}
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
