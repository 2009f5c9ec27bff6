using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Configuration.Protocols.Internal.Codecs;

namespace Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Connectivity
{
	/// <summary>
	/// This message is a request to ConfServer to restore the last known session
	/// of an application with the specified identifier. This request is sent by
	/// ConfServer Proxy to master ConfServer when it loses connection with master
	/// and then reopens it.
	/// </summary>
    [Serializable]
    internal sealed class RequestRestoreSessionData : RequestRestoreSession, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        /// <summary>
        /// The static constructor replaces this table before any instance exists, so this
        /// initializer never supplies the attribute map seen at run time.
        /// </summary>
        private static readonly Hashtable attrsInfo = new Hashtable();
        private readonly CodecLazyParser lazyParser;

        /// <summary>
        /// LazyParser
        /// </summary>
        public CodecLazyParser LazyParser
        {
            get { return lazyParser; }
        }

        /// <summary>
        /// Gets the description specified for the enum.
        /// </summary>
        /// <param name="enumType">The enum type to gets description for it.</param>
        /// <param name="val">Value to find the description for.</param>
        /// <returns>
        /// The description, defined for the value(s).
        /// </returns>
        public string GetEnumDescription(Type enumType, int val)
        {
            return ConfServerEnumDescription.GetDescription(enumType, val);
        }

        /// <summary>
        /// Properties
        /// </summary>
        private readonly IDictionary properties = new HybridDictionary();

        /// <summary>
		/// Initializes a new instance of the <see cref="RequestRestoreSessionData"/> class.
        /// </summary>
        public RequestRestoreSessionData() : base()
        {
            // The parser is handed this instance so that parsing a received attribute can fill the
            // properties table on demand.
            lazyParser = new CodecLazyParser(this);
        }
		
		/// <summary>
		/// Initializes a new instance of the <see cref="RequestRestoreSessionData"/> class
		/// with all mandatory parameters.
		/// </summary>
		/// <param name="clientType">The new client part type.</param>
		/// <param name="clientName">The client name.</param>
		/// <param name="userName">The name of the user which is a partyownr of the new client part.</param>
		/// <param name="userPassword">Encrypted password of the user.</param>
		/// <param name="protocolVersion">Version of the Configuration Protocol that client will use
		/// to communicate with ConfServer.</param>
		/// <param name="sessionId">The identifier of session that should be restored</param>
		/// <param name="oldProtocolVersion">The version of the Old Configuration Protocol that client will use
		/// to communicate with ConfServer.</param>

		/// <param name="clientPassword">Encrypted client password used for client authentication
		/// (if configured).</param>
        public RequestRestoreSessionData(int clientType, string clientName, string userName, 
			string userPassword, string protocolVersion, int sessionId, string oldProtocolVersion,
			string clientPassword) : this()
        {
            // Stores all eight attributes, including null strings as explicit entries, so Contains
            // reports them as present even when null.
            properties["ClientType"] = clientType;
            properties["ClientName"] = clientName;
            properties["UserName"] = userName;
            properties["UserPassword"] = userPassword;
            properties["ProtocolVersion"] = protocolVersion;
            properties["SessionId"] = sessionId;
            properties["OldProtocolVersion"] = oldProtocolVersion;
            properties["ClientPassword"] = clientPassword;
        }

        /// <summary>
        /// static constructor
        /// </summary>
        static RequestRestoreSessionData()
        {
            // Both password entries carry the same flag pattern, different from the other
            // attributes; UserPassword is also bound to AesCodec, while ClientPassword uses a
            // plain AttributeInfo.
            attrsInfo = new Hashtable();
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int),
                "IATRCFG_REQUESTID",
                "2",
                false,
                false,
                true,
                false);
            attrsInfo["ClientType"] = new AttributeInfo(typeof(int),
                "IATRCFG_APPTYPE",
                "13",
                false,
                false,
                true,
                false);
            attrsInfo["ClientName"] = new AttributeInfo(typeof(string),
                "SATRCFG_APPNAME",
                "5",
                false,
                false,
                true,
                false);
            attrsInfo["UserName"] = new AttributeInfo(typeof(string),
                "SATRCFG_USERNAME",
                "3",
                false,
                false,
                true,
                false);
            // UserPassword goes through the AES codec, so its received form is decoded only when
            // the value is parsed.
            attrsInfo["UserPassword"] = new CodecAttributeInfo<AesCodec>(typeof(string),
                "SATRCFG_USERPASS",
                "4",
                true,
                false,
                true,
                true);
            attrsInfo["ProtocolVersion"] = new AttributeInfo(typeof(string),
                "SATRCFG_PROTOCOLEX",
                "41",
                false,
                false,
                true,
                false);
            attrsInfo["SessionId"] = new AttributeInfo(typeof(int),
                "IATRCFG_SESSIONNUMBER",
                "22",
                false,
                false,
                true,
                false);
            // OldProtocolVersion and ClientPassword are set only by the eight-argument
            // constructor; the six-argument one leaves them absent.
            attrsInfo["OldProtocolVersion"] = new AttributeInfo(typeof(string),
                "SATRCFG_PROTOCOL",
                "1",
                false,
                false,
                true,
                false);
            attrsInfo["ClientPassword"] = new AttributeInfo(typeof(string),
                "SATRCFG_APPPASS",
                "6",
                true,
                false,
                true,
                true);
        }
		
		/// <summary>
		/// Initializes a new instance of the <see cref="RequestRestoreSessionData"/> class
		/// with all mandatory parameters.
		/// </summary>
		/// <param name="clientType">The new client part type.</param>
		/// <param name="clientName">The client name.</param>
		/// <param name="userName">The name of the user which is a partyownr of the new client part.</param>
		/// <param name="userPassword">Encrypted password of the user.</param>
		/// <param name="protocolVersion">Version of the Configuration Protocol that client will use
		/// to communicate with ConfServer.</param>
		/// <param name="sessionId">The identifier of session that should be restored</param>
		public RequestRestoreSessionData(int clientType, string clientName, string userName, 
			string userPassword, string protocolVersion, int sessionId) : this()
		{
			// OldProtocolVersion and ClientPassword are not set here, so they read as null
			// defaults unless assigned later.
			properties["ClientType"] = clientType;
			properties["ClientName"] = clientName;
			properties["UserName"] = userName;
			properties["UserPassword"] = userPassword;
			properties["ProtocolVersion"] = protocolVersion;
			properties["SessionId"] = sessionId;
		}

        /// <summary>
        /// Gets or sets the value of the 'ReferenceId' attribute.
        /// </summary>
        public override int ReferenceId
        {
            get
            {
                if (properties.Contains("ReferenceId"))
                {
                    return (int)properties["ReferenceId"];
                }
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["ReferenceId"] = value;
            }
        }
        /// <summary>
        /// Gets or sets the value of the 'ClientType' attribute.
        /// </summary>
        public override int ClientType
        {
            get
            {
                if (properties.Contains("ClientType"))
                {
                    return (int)properties["ClientType"];
                }
                // Absent int attributes read as the int null default, so an unset ClientType or
                // SessionId is indistinguishable from that value.
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["ClientType"] = value;
            }
        }
        /// <summary>
        /// Gets or sets the value of the 'ClientName' attribute.
        /// </summary>
        public override string ClientName
        {
            get
            {
                if (properties.Contains("ClientName"))
                {
                    return (string)properties["ClientName"];
                }
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ClientName"] = value;
            }
        }
        /// <summary>
        /// Gets or sets the value of the 'UserName' attribute.
        /// </summary>
        public override string UserName
        {
            get
            {
                if (properties.Contains("UserName"))
                {
                    return (string)properties["UserName"];
                }
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["UserName"] = value;
            }
        }
        /// <summary>
        /// Gets or sets the value of the 'UserPassword' attribute.
        /// </summary>
        public override string UserPassword
        {
            get
            {
                // Unlike the other getters, this one forces a lazy parse first, so a received
                // password is decoded before it is read; the Contains check keeps a locally set
                // value from being overwritten.
                if (lazyParser.HasAttribute("UserPassword") && !properties.Contains("UserPassword"))
                {
                    lazyParser.Parse("UserPassword");
                }

                if (properties.Contains("UserPassword"))
                {
                    return (string)properties["UserPassword"];
                }
                // Falls back to the string null default when no password was stored or received.
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["UserPassword"] = value;
            }
        }
        /// <summary>
        /// Gets or sets the value of the 'ProtocolVersion' attribute.
        /// </summary>
        public override string ProtocolVersion
        {
            get
            {
                if (properties.Contains("ProtocolVersion"))
                {
                    return (string)properties["ProtocolVersion"];
                }
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ProtocolVersion"] = value;
            }
        }
        /// <summary>
        /// Gets or sets the value of the 'SessionId' attribute.
        /// </summary>
        public override int SessionId
        {
            get
            {
                if (properties.Contains("SessionId"))
                {
                    return (int)properties["SessionId"];
                }
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["SessionId"] = value;
            }
        }
        /// <summary>
        /// Gets or sets the value of the 'OldProtocolVersion' attribute.
        /// </summary>
        public override string OldProtocolVersion
        {
            get
            {
                if (properties.Contains("OldProtocolVersion"))
                {
                    return (string)properties["OldProtocolVersion"];
                }
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["OldProtocolVersion"] = value;
            }
        }
        /// <summary>
        /// Gets or sets the value of the 'ClientPassword' attribute.
        /// </summary>
        public override string ClientPassword
        {
            get
            {
                // ClientPassword does not trigger a lazy parse here; a received value appears only
                // after access through the indexer.
                if (properties.Contains("ClientPassword"))
                {
                    return (string)properties["ClientPassword"];
                }
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ClientPassword"] = value;
            }
        }

        public IDictionary Properties
        {
            get { return properties; }
        }

        public IDictionary AttrsInfo
        {
            get { return attrsInfo; }
        }

        Endpoint IEndpointSupport.Endpoint
        {
            get { return base.Endpoint; }
            // The setter writes the base field directly, while the getter reads it through the
            // base property.
            set { end_point = value; }
        }

        public void SetProtocolDescription(ProtocolDescription pd)
        {
            protocolDescr = pd;
        }

        public void SetProtocolId(Int32 prot_id)
        {
            protId = prot_id;
        }
        private ArrayList packagers;
        public IList CustomPackagers
        {
            get
            {
                // Created on first use, so messages without custom packagers never allocate the
                // list.
                if (packagers == null) packagers = new ArrayList();
                return packagers;
            }
        }
  
        /// <summary>
        /// Retrieves the key for internal use
        /// </summary>
        /// <returns></returns>
        public object RetrieveReference()
        {
            // Null, not a default, signals that no ReferenceId has been assigned yet.
            return properties.Contains("ReferenceId") ? (object)ReferenceId : null;
        }

        /// <summary>
        /// Updates the key with a real ID.
        /// </summary>
        /// <param name="reference"></param>
        public void UpdateReference(object reference)
        {
            // A null reference leaves the current ReferenceId unchanged; a non-int value throws on
            // the cast.
            if (reference == null) return;
            ReferenceId = (int)reference;
        }
        /// <summary>
        /// Sets the value of the corresponding attribute.
        /// </summary>
        public override object this[string name]
        {
            get
            {
                // Stored values take precedence, so local assignments are not replaced by received
                // data.
                if (properties.Contains(name))
                    return properties[name];

                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }

                // Returns null when the attribute is neither stored nor received.
                return properties[name];
            }
            set
            {
                // Each known name casts to its declared type, so a wrong-typed value throws;
                // unknown names are ignored.
                if (String.Compare(name, "ReferenceId") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (String.Compare(name, "ClientType") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (String.Compare(name, "ClientName") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "UserName") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "UserPassword") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "ProtocolVersion") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "SessionId") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (String.Compare(name, "OldProtocolVersion") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "ClientPassword") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
            }

        }
        /// <summary>
        /// Determines whether message contains the specified attribute.
        /// </summary>
        /// <param name="name"></param>
        /// <returns>
        /// <c>true</c> if the message contains the specified attribute; otherwise, <c>false</c>.
        /// </returns>
        public override bool Contains(string name)
        {
            // Counts received but unparsed attributes as present.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }
	}
}
