/*
 * Holds a data-stream descriptor in a per-instance dictionary keyed by property name: its type,
 * data source name, consumer URL and a nested DataProtocolInfo. A static table maps each name to
 * its type, protocol attribute name and key string for the codec layer. The typed getters and the
 * indexer read that same dictionary and fall back to NullValues defaults for absent keys. Only the
 * indexer and Contains involve the CodecLazyParser created in the parameterless constructor.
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
	internal sealed class DataStreamInfoData : DataStreamInfo, IDataSupport
	{
		#region IDataSupport interface implementation
		/// <summary>
		/// Filled once by the static constructor and shared by every instance through AttrsInfo.
		/// </summary>
		private static readonly Hashtable attrsInfo;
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


		public DataStreamInfoData():base ()
		{
			this.lazyParser = new CodecLazyParser(this);

		}
		/// <summary>
		/// Example: this overload stores four keys, while the three-argument overload below omits
		/// DataconsumerUrl, whose getter then returns the string default.
		/// </summary>
		public DataStreamInfoData(DataStreamType dataStreamType, string datasourceName, string dataconsumerUrl, DataProtocolInfo protocolInfo):this ()
		{
			this.properties["DataStreamType"] = dataStreamType;
			this.properties["DatasourceName"] = datasourceName;
			this.properties["DataconsumerUrl"] = dataconsumerUrl;
			this.properties["ProtocolInfo"] = protocolInfo;
		}
		static DataStreamInfoData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["DataStreamType"] = new AttributeInfo(typeof (DataStreamType), "XAL_DS_DATASTREAM_TYPE", "52", false, false, true, false);
			attrsInfo["DatasourceName"] = new AttributeInfo(typeof (string), "XAS_DS_DATASTREAM_DATASOURCE_NAME", "53", false, false, true, false);
			attrsInfo["DataconsumerUrl"] = new AttributeInfo(typeof (string), "XAS_DS_DATASTREAM_DATACONSUMER_URL", "54", false, false, true, false);
			// ProtocolInfo is registered with its own name as the attribute name, an empty key
			// string and a shorter argument list than the other three entries.
			attrsInfo["ProtocolInfo"] = new AttributeInfo(typeof (DataProtocolInfo), "ProtocolInfo", "", false, true);

		}
		
		public DataStreamInfoData(DataStreamType dataStreamType, string datasourceName, DataProtocolInfo protocolInfo):this()
		{
		
			this.properties["DataStreamType"] = dataStreamType;
			this.properties["DatasourceName"] = datasourceName;
			this.properties["ProtocolInfo"] = protocolInfo;
		}
		public override DataStreamType DataStreamType
		{
			get
			{
				if(this.properties.Contains("DataStreamType"))
				{
					return (DataStreamType)this.properties["DataStreamType"];
				}
				// None of the typed getters calls the lazy parser, so an attribute the parser
				// holds but has not parsed reads as the default here, while the indexer would
				// parse it.
				return (DataStreamType)NullValues.GetDefault(typeof (DataStreamType));
			}
			set
			{
				this.properties["DataStreamType"] = value;
			}
		}
		public override string DatasourceName
		{
			get
			{
				if(this.properties.Contains("DatasourceName"))
				{
					return (string)this.properties["DatasourceName"];
				}
				return (string)NullValues.GetDefault(typeof (string));
			}
			set
			{
				this.properties["DatasourceName"] = value;
			}
		}
		public override string DataconsumerUrl
		{
			get
			{
				if(this.properties.Contains("DataconsumerUrl"))
				{
					return (string)this.properties["DataconsumerUrl"];
				}
				return (string)NullValues.GetDefault(typeof (string));
			}
			set
			{
				this.properties["DataconsumerUrl"] = value;
			}
		}
		public override DataProtocolInfo ProtocolInfo
		{
			get
			{
				if(this.properties.Contains("ProtocolInfo"))
				{
					return (DataProtocolInfo)this.properties["ProtocolInfo"];
				}
				return (DataProtocolInfo)NullValues.GetDefault(typeof (DataProtocolInfo));
			}
			set
			{
				this.properties["ProtocolInfo"] = value;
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
				if(this.properties.Contains(name))
				{
					return this.properties[name];
				}
				// The parser runs only for names it reports; the dictionary is then read again,
				// giving null if nothing was stored.
				if(this.lazyParser.HasAttribute(name))
				{
					this.lazyParser.Parse(name);
				}
				return this.properties[name];
			}
			set
			{
				// Only three names are accepted, compared case-sensitively; any other name,
				// ProtocolInfo included, leaves the dictionary unchanged, so the nested descriptor
				// is set through the ProtocolInfo property or a constructor.
				if(string.Compare(name, "DataStreamType") == 0)
				{
					// A value that is not a DataStreamType, including null, throws at this cast.
					this.properties[name] = (DataStreamType)(value);
				}
				else 
				if(string.Compare(name, "DatasourceName") == 0)
				{
					this.properties[name] = (string)(value);
				}
				else 
				if(string.Compare(name, "DataconsumerUrl") == 0)
				{
					this.properties[name] = (string)(value);
				}
			}
		}
		public override bool Contains(string name)
		{
			// Reports attributes known to the parser even before they are parsed.
			return(this.properties.Contains(name) || this.lazyParser.HasAttribute(name));
		}
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
