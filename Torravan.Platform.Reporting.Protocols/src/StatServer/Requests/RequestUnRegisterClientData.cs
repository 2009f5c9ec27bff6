/*
 * Holds the attributes of a request that unregisters a client: ProtocolName,
 * LibraryInternalVersion and ClientName, kept as boxed values in a per-instance dictionary keyed
 * by property name. The typed getters read only that dictionary and return NullValues defaults for
 * unset names. The indexer also asks the CodecLazyParser to parse a missing name it knows about. A
 * static table maps each name to its AttributeInfo, and endpoint and protocol members let outside
 * code bind the request. This class does not implement IReferenceable, so it has no reference id.
 */
using Torravan.Platform.Commons.Protocols;
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Reporting.Protocols.StatServer.Requests.Datastream;
using Torravan.Platform.Reporting.Protocols.Internal;
using Torravan.Platform.Reporting.Protocols.StatServer.Requests;
namespace Torravan.Platform.Reporting.Protocols.StatServer.Requests
{
	[Serializable]
	sealed class RequestUnRegisterClientData : RequestUnRegisterClient, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId
	{
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Each of the three attributes lives here under its property name once it is set or
		/// parsed.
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

		public RequestUnRegisterClientData()
		{
			// The three-argument constructor chains here, so the readonly lazy parser is always
			// created first.
			lazyParser = new CodecLazyParser(this);
		}
		
		/// <summary>
		/// Null strings are stored as entries too, so Contains("ClientName") is true even when
		/// clientName is null.
		/// </summary>
		public RequestUnRegisterClientData(String protocolName, System.Int32 libraryInternalVersion, String clientName)
			: this()
		{
			properties["ProtocolName"] = protocolName;
			properties["LibraryInternalVersion"] = libraryInternalVersion;
			properties["ClientName"] = clientName;
		}


		static RequestUnRegisterClientData()
		{
			attrsInfo = new Hashtable();
			// Each key matches the dictionary key used by the property of the same name.
			attrsInfo["ProtocolName"] = new AttributeInfo(typeof(String), "PROTOCOL", "0", false, false, true, false);
			attrsInfo["LibraryInternalVersion"] = new AttributeInfo(typeof(System.Int32), "LIB_INTERNAL_VERSION", "33", false, false, true, false);
			attrsInfo["ClientName"] = new AttributeInfo(typeof(String), "CLIENT_NAME", "1", false, false, true, false);
		}

		
		#endregion


		#region Attributes

		/// <summary>
		/// An unset name returns the NullValues default for String instead of throwing.
		/// </summary>
		public override String ProtocolName
		{
			get
			{
				if (properties.Contains("ProtocolName"))
				{
					return (String)properties["ProtocolName"];
				}
				else
				{
					return (String)NullValues.GetDefault(typeof(String));
				}
			}
			set
			{
				properties["ProtocolName"] = value;
			}
		}

		/// <summary>
		/// An unset version returns the NullValues Int32 default, which looks the same as a stored
		/// equal value.
		/// </summary>
		public override System.Int32 LibraryInternalVersion
		{
			get
			{
				if (properties.Contains("LibraryInternalVersion"))
				{
					return (System.Int32)properties["LibraryInternalVersion"];
				}
				else
				{
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["LibraryInternalVersion"] = value;
			}
		}

		public override String ClientName
		{
			get
			{
				if (properties.Contains("ClientName"))
				{
					return (String)properties["ClientName"];
				}
				else
				{
					return (String)NullValues.GetDefault(typeof(String));
				}
			}
			set
			{
				properties["ClientName"] = value;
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
		/// <summary>
		/// Created on first access, so the list returned is never null.
		/// </summary>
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
					// Parses only names the lazy parser reports. For an unknown name, the
					// HybridDictionary lookup below returns null.
					if (lazyParser.HasAttribute(name))
					{
						lazyParser.Parse(name);
					}
					return properties[name];
				}
			}
			set
			{
				// All three attributes can be set by name here, and other names are ignored. A
				// null passes the String casts but makes the Int32 unboxing for
				// LibraryInternalVersion throw.
				if (String.Compare(name, "ProtocolName") == 0)
				{
					properties[name] = (String)value;
				}
				else if (String.Compare(name, "LibraryInternalVersion") == 0)
				{
					properties[name] = (System.Int32)value;
				}
				else if (String.Compare(name, "ClientName") == 0)
				{
					properties[name] = (String)value;
				}
			}
		}

        /// <summary>
        /// Determines whether the message contains an attribute.
        /// </summary>
        override public bool Contains(string name)
		{
			// A name the lazy parser can still supply counts as present before it is parsed.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}		
		#endregion

		public override String ToString(bool hide, bool truncate)
		{
			// Formatting, including what hide and truncate control, is left to ToStringHelper.
			return ToStringHelper.ToString(this, hide, truncate);
		}

	}
}
