/*
 * Holds the attributes of a client registration request, including user and client credentials and
 * protocol version strings, in a per-instance dictionary keyed by property name. Most typed
 * getters read only that dictionary and fall back to NullValues' default. The two user password
 * getters first ask the lazy parser to decode their value if it is still pending. The indexer and
 * Contains also consult the parser. A static table maps each name to its attribute metadata, and
 * the two user password entries use a codec-specific metadata type parameterised by AesCodec.
 */
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using System;
using System.Collections;

namespace Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Connectivity
{
	[Serializable()]
	internal sealed class RequestRegisterClient2Data : RequestRegisterClient2, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		
		/// <summary>
		/// Built once by the static constructor; every dictionary key and indexer name below must
		/// appear here with the same spelling.
		/// </summary>
		private static readonly Hashtable attrsInfo = new Hashtable();
		
		private readonly CodecLazyParser lazyParser;
		private System.Collections.ArrayList packagers;

		public CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}

		public string GetEnumDescription(Type enumType, int val)
		{
			return ConfServerEnumDescription.GetDescription(enumType, val);
		}

		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		public RequestRegisterClient2Data()
		{
			lazyParser = new CodecLazyParser(this);
		}
		
		/// <summary>
		/// Chains to the parameterless constructor so the lazy parser exists before any attribute
		/// is stored; all nine attributes are written, and ReferenceId stays unset.
		/// </summary>
		public RequestRegisterClient2Data(int  clientType, string  clientName, string  userName, string  userPassword, string  protocolVersion, string  newUserPassword, string  oldProtocolVersion, string  clientPassword, int  clientEncoding) : this()
		{
			properties["ClientType"] = clientType;
			properties["ClientName"] = clientName;
			properties["UserName"] = userName;
			properties["UserPassword"] = userPassword;
			properties["ProtocolVersion"] = protocolVersion;
			properties["NewUserPassword"] = newUserPassword;
			properties["OldProtocolVersion"] = oldProtocolVersion;
			properties["ClientPassword"] = clientPassword;
			properties["ClientEncoding"] = clientEncoding;
		}
		
		static RequestRegisterClient2Data()
		{
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "IATRCFG_REQUESTID", "2", false, false, true, false);
			attrsInfo["ClientType"] = new AttributeInfo(typeof(int), "IATRCFG_APPTYPE", "13", false, false, true, false);
			attrsInfo["ClientName"] = new AttributeInfo(typeof(string), "SATRCFG_APPNAME", "5", false, false, true, false);
			attrsInfo["UserName"] = new AttributeInfo(typeof(string), "SATRCFG_USERNAME", "3", false, false, true, false);
			// These two entries use CodecAttributeInfo with AesCodec rather than plain
			// AttributeInfo, which ties them to that codec wherever the metadata is read.
			attrsInfo["UserPassword"] = new CodecAttributeInfo<Torravan.Platform.Configuration.Protocols.Internal.Codecs.AesCodec>(typeof(string), "SATRCFG_USERPASS", "4", true, false, true, true);
			attrsInfo["ProtocolVersion"] = new AttributeInfo(typeof(string), "SATRCFG_PROTOCOLEX", "41", false, false, true, false);
			attrsInfo["NewUserPassword"] = new CodecAttributeInfo<Torravan.Platform.Configuration.Protocols.Internal.Codecs.AesCodec>(typeof(string), "SATRCFG_NEWPASS", "46", true, false, true, true);
			attrsInfo["OldProtocolVersion"] = new AttributeInfo(typeof(string), "SATRCFG_PROTOCOL", "1", false, false, true, false);
			// Plain AttributeInfo, unlike the two user password entries, although its flag pattern
			// matches theirs.
			attrsInfo["ClientPassword"] = new AttributeInfo(typeof(string), "SATRCFG_APPPASS", "6", true, false, true, true);
			attrsInfo["ClientEncoding"] = new AttributeInfo(typeof(int), "IATRCFG_CLIENTENCODING", "73", false, false, true, false);
		}
		
		/// <summary>
		/// Leaves OldProtocolVersion, ClientPassword and ClientEncoding absent, so their getters
		/// return NullValues' defaults and Contains reports them only if the lazy parser has them.
		/// </summary>
		public RequestRegisterClient2Data(int  clientType, string  clientName, string  userName, string  userPassword, string  protocolVersion, string  newUserPassword) : this()
		{
			properties["ClientType"] = clientType;
			properties["ClientName"] = clientName;
			properties["UserName"] = userName;
			properties["UserPassword"] = userPassword;
			properties["ProtocolVersion"] = protocolVersion;
			properties["NewUserPassword"] = newUserPassword;
		}

		
		// Request attributes properties
		// Returns IATRCFG_REQUESTID
		public override int ReferenceId
		{
			get
			{
				if(((properties as System.Collections.Specialized.HybridDictionary).Contains("ReferenceId")))
				{
					return (int) properties["ReferenceId"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ReferenceId"] = value;
			}
		}
		
		// Request attributes properties
		// Returns IATRCFG_APPTYPE
		public override int ClientType
		{
			get
			{
				if(((properties as System.Collections.Specialized.HybridDictionary).Contains("ClientType")))
				{
					return (int) properties["ClientType"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ClientType"] = value;
			}
		}
		
		// Request attributes properties
		// Returns SATRCFG_APPNAME
		public override string ClientName
		{
			get
			{
				if(((properties as System.Collections.Specialized.HybridDictionary).Contains("ClientName")))
				{
					return (string) properties["ClientName"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ClientName"] = value;
			}
		}
		
		// Request attributes properties
		// Returns SATRCFG_USERNAME
		public override string UserName
		{
			get
			{
				if(((properties as System.Collections.Specialized.HybridDictionary).Contains("UserName")))
				{
					return (string) properties["UserName"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["UserName"] = value;
			}
		}
		
		// Request attributes properties
		// Returns SATRCFG_USERPASS
		public override string UserPassword
		{
			get
			{
				// Parses only when the parser holds the attribute and the dictionary does not.
				// Once parsing has put the value in the dictionary, later reads skip this step. If
				// it stores nothing, the default is returned.
				if ((lazyParser.HasAttribute("UserPassword") && !(properties as System.Collections.Specialized.HybridDictionary).Contains("UserPassword")))
				{
					lazyParser.Parse("UserPassword");
				}

				if(((properties as System.Collections.Specialized.HybridDictionary).Contains("UserPassword")))
				{
					return (string) properties["UserPassword"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["UserPassword"] = value;
			}
		}
		
		// Request attributes properties
		// Returns SATRCFG_PROTOCOLEX
		public override string ProtocolVersion
		{
			get
			{
				if(((properties as System.Collections.Specialized.HybridDictionary).Contains("ProtocolVersion")))
				{
					return (string) properties["ProtocolVersion"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ProtocolVersion"] = value;
			}
		}
		
		// Request attributes properties
		// Returns SATRCFG_NEWPASS
		public override string NewUserPassword
		{
			get
			{
				// Same lazy step as UserPassword, for the new password attribute.
				if ((lazyParser.HasAttribute("NewUserPassword") && !(properties as System.Collections.Specialized.HybridDictionary).Contains("NewUserPassword")))
				{
					lazyParser.Parse("NewUserPassword");
				}

				if(((properties as System.Collections.Specialized.HybridDictionary).Contains("NewUserPassword")))
				{
					return (string) properties["NewUserPassword"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["NewUserPassword"] = value;
			}
		}
		
		// Request attributes properties
		// Returns SATRCFG_PROTOCOL
		public override string OldProtocolVersion
		{
			get
			{
				if(((properties as System.Collections.Specialized.HybridDictionary).Contains("OldProtocolVersion")))
				{
					return (string) properties["OldProtocolVersion"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["OldProtocolVersion"] = value;
			}
		}
		
		// Request attributes properties
		// Returns SATRCFG_APPPASS
		public override string ClientPassword
		{
			get
			{
				// Unlike the two user password getters, this one reads only the dictionary, so a
				// value still pending in the lazy parser is returned here as the default.
				if(((properties as System.Collections.Specialized.HybridDictionary).Contains("ClientPassword")))
				{
					return (string) properties["ClientPassword"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ClientPassword"] = value;
			}
		}
		
		// Request attributes properties
		// Returns IATRCFG_CLIENTENCODING
		public override int ClientEncoding
		{
			get
			{
				if(((properties as System.Collections.Specialized.HybridDictionary).Contains("ClientEncoding")))
				{
					return (int) properties["ClientEncoding"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ClientEncoding"] = value;
			}
		}

		public IDictionary Properties
		{
			get {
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
			get
			{
				// The getter comes from the base class, while the setter writes the inherited
				// end_point field.
				return base.Endpoint;
			}
			set
			{
				end_point = value;
			}
		}

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}
		
		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}

		public IList CustomPackagers
		{
			get
			{
				// Created on first access and reused, so additions to the returned list persist on
				// this instance.
				if (packagers == null)
				{
					packagers = new System.Collections.ArrayList();
				}
				return packagers;
			}
		}

		public object RetrieveReference()
		{
			// Null signals that no ReferenceId was stored, which differs from a stored zero.
			if (!Properties.Contains("ReferenceId"))
			{
				return null;
			}
			return ReferenceId;
		}

		public void UpdateReference(object reference)
		{
			if (reference == null)
			{
				return;
			}

			// Null is ignored, leaving any existing ReferenceId in place; a value that is not a
			// boxed int throws InvalidCastException.
			ReferenceId = (int)reference;
		}

		public override object this[string name]
		{
			get
			{
				// Stored values win; otherwise the parser is asked to fill the dictionary, and a
				// name it does not know yields null.
				if (Properties.Contains(name))
				{
					return Properties[name];
				}
				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				return Properties[name];
			}
			set
			{
				// Each known name is matched case-sensitively and cast to its declared type: the
				// two int attributes throw on null, and the string ones accept it. Any other name
				// is silently ignored.
				if (0 == string.Compare(name, "ReferenceId"))
				{
					Properties[name] = (int)value ;
					return;
				}
				if (0 == string.Compare(name, "ClientType"))
				{
					Properties[name] = (int)value ;
					return;
				}
				if (0 == string.Compare(name, "ClientName"))
				{
					Properties[name] = (string)value ;
					return;
				}
				if (0 == string.Compare(name, "UserName"))
				{
					Properties[name] = (string)value ;
					return;
				}
				if (0 == string.Compare(name, "UserPassword"))
				{
					Properties[name] = (string)value ;
					return;
				}
				if (0 == string.Compare(name, "ProtocolVersion"))
				{
					Properties[name] = (string)value ;
					return;
				}
				if (0 == string.Compare(name, "NewUserPassword"))
				{
					Properties[name] = (string)value ;
					return;
				}
				if (0 == string.Compare(name, "OldProtocolVersion"))
				{
					Properties[name] = (string)value ;
					return;
				}
				if (0 == string.Compare(name, "ClientPassword"))
				{
					Properties[name] = (string)value ;
					return;
				}
				if (0 == string.Compare(name, "ClientEncoding"))
				{
					Properties[name] = (int)value ;
					return;
				}
			}
		}

		public override bool Contains(string name)
		{
			// True for stored values and for attributes still pending in the lazy parser.
			return Properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			// Formatting, including how the hide and truncate flags apply to each attribute, is
			// left to ToStringHelper.
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
