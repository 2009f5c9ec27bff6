/*
 * Holds the attributes of a request that opens a data stream: ReferenceId, Tag and StreamInfo,
 * stored as boxed values in one per-instance dictionary keyed by property name. The typed
 * properties and the string indexer all read and write that dictionary. When a name is absent, the
 * indexer asks the CodecLazyParser built in the constructor whether it can supply the value, and
 * parses it on demand. A static table, built once for the type, maps each property name to its
 * AttributeInfo. Infrastructure members let outside code set the endpoint, protocol description
 * and protocol id, and read or update the reference id.
 */
using Torravan.Platform.Commons.Protocols;
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Reporting.Protocols.StatServer.Requests.Datastream;
using Torravan.Platform.Reporting.Protocols.Internal;
using Torravan.Platform.Reporting.Protocols.StatServer.Events.Datastream;
namespace Torravan.Platform.Reporting.Protocols.StatServer.Requests.Datastream
{
	[Serializable]
	sealed class RequestDataStreamOpenData : RequestDataStreamOpen, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// An absent key means the attribute was never set or has not been parsed yet; the getters
		/// then return NullValues defaults instead of throwing.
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

		public RequestDataStreamOpenData()
		{
			// The parameterized constructor chains here through this(), so the readonly parser
			// exists before any attribute can be read.
			lazyParser = new CodecLazyParser(this);
		}
		
		/// <summary>
		/// Both values are stored even when they are zero or null, so after this constructor
		/// Contains("Tag") is true for a tag of 0.
		/// </summary>
		public RequestDataStreamOpenData(System.Int32 tag, DataStreamInfo streamInfo)
			: this()
		{
			properties["Tag"] = tag;
			properties["StreamInfo"] = streamInfo;
		}


		static RequestDataStreamOpenData()
		{
			attrsInfo = new Hashtable();
			// The keys here are the same strings the properties and indexer use as dictionary
			// keys.
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(System.Int32), "REQ_ID", "2", false, false, true, false);
			attrsInfo["Tag"] = new AttributeInfo(typeof(System.Int32), "USER_REQ_ID", "3", false, false, true, false);
			attrsInfo["StreamInfo"] = new AttributeInfo(typeof(DataStreamInfo), "StreamInfo", "", false, true);
		}

		
		#endregion


		#region Attributes

		public override System.Int32 ReferenceId
		{
			// An unset ReferenceId reads as the NullValues Int32 default, which looks the same as
			// a stored equal value; RetrieveReference checks presence instead.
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

		public override DataStreamInfo StreamInfo
		{
			get
			{
				if (properties.Contains("StreamInfo"))
				{
					return (DataStreamInfo)properties["StreamInfo"];
				}
				else
				{
					return (DataStreamInfo)NullValues.GetDefault(typeof(DataStreamInfo));
				}
			}
			set
			{
				properties["StreamInfo"] = value;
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
			// Returns null rather than a default when no reference id was ever stored, so callers
			// can tell unset from zero.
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
			// A null reference leaves any stored ReferenceId unchanged. Any non-null value must be
			// a boxed Int32, or the unboxing cast throws.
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
					// Only names the lazy parser reports are parsed. For any other missing name,
					// the HybridDictionary lookup below returns null.
					if (lazyParser.HasAttribute(name))
					{
						lazyParser.Parse(name);
					}
					return properties[name];
				}
			}
			set
			{
				// Only ReferenceId and Tag are accepted; any other name, including StreamInfo, is
				// silently ignored. StreamInfo can only be set through its property or the
				// constructor.
				if (String.Compare(name, "ReferenceId") == 0)
				{
					properties[name] = (System.Int32)value;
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
			// An attribute still held by the lazy parser counts as present, even though nothing is
			// stored in the dictionary yet.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}		
		#endregion

		public override String ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}

	}
}
