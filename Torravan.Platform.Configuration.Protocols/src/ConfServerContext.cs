using System;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Connectivity;
using Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Objects;
using Torravan.Platform.Configuration.Protocols.Metadata;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.Configuration.Protocols.Utilities.Extensions;

using XElement=System.Xml.Linq.XElement;

namespace Torravan.Platform.Configuration.Protocols
{
	public class ConfServerContext
	{
		internal const string ProtocolPrefix = "CfgProtocol 5.1.";

		internal const string SchemaFileName = "cfglibschema.xml";

		internal const string ServerOptionsSchemaFileName = "cfgservermetadata.xml";

        internal const string CfgLibSchema
            = "Torravan.Platform.Configuration.Protocols.Internal.Schemas.cfglibschema.xml";

        internal const string CfgLibXsl
            = "Torravan.Platform.Configuration.Protocols.Internal.Schemas.confschema.xsl";

		/// <summary>
		/// This is the default bound version, restored when the channel closes.
		/// </summary>
		internal string boundProtocolVersion = "CfgProtocol 5.1.3.80";

		private ConfServerProtocol channel;

		internal string serverProtocolVersion;

		internal volatile string serverVersion;

		internal volatile string description;

		internal volatile int sessionId;

		internal volatile int lastUpdateId;

		internal volatile bool isSessionRestored;

		internal volatile int dbid;

		internal volatile int backupDbid;

		private XElement serverOptionsDescription;

		private CfgMetadata metadata;

		internal volatile KeyValueCollection lastLoginInfo;

		internal volatile XDocument cfgLastLogin;

		private int? externalAuthentication;

		private int? serverEncoding;

		private string localeVersion;

		internal ConfServerContext(ConfServerProtocol channel)
		{
			this.channel = channel;
		}

		/// <summary>
		/// Gets Configuration Server version. May block synchronously.
		/// </summary>
		public string ServerVersion
		{
			get
			{
				// Fetched lazily with a blocking request, and only while the channel is open;
				// otherwise the cached value, possibly null, is returned.
				if (serverVersion == null && channel.State == ChannelState.Opened)
				{
					IMessage req = RequestReadSchemaInfo.Create();
					IMessage response = channel.Request(req);

					// If the response is not EventSchemaInfoRead, evt is null and a
					// ProtocolException is thrown.
					var evt = response as Torravan.Platform.Configuration.Protocols.ConfServer.Events.EventSchemaInfoRead;
					if (evt == null)
					{
						throw new ProtocolException("Unexpected response to schema info request: " + response);
					}

					XDocument schemaInfo = evt.SchemaInfo;
					serverVersion = schemaInfo.Element("ConfData".GetXName()).Element("cfglib_schema".GetXName()).Element(
						"CfgServerVersion".GetXName()).Element("szVersion".GetXName()).Attribute("value").Value;
				}

				return serverVersion;
			}
		}

		/// <summary>
		/// Gets Configuration Server version to elaborate required string with functionalities.
		/// </summary>
		/// <value>
		/// It return an integer number which represent for example 800 for CS version 8.0.0
		/// </value>
		/// <remarks>
		/// ProtocolVersion is pull from string ServerProtocolVersion which is configuration
		/// server version. Depends on the the protocol version which is requested to open,
		/// it returns the equivalent protocol version. For example, ServerVersion returns 
		/// CfgProtocol 8.1.200.36 and protocol 8.2.100.60 is requested, then protocol version
		/// 820 will be returned.
		/// 
		/// To get the further configuration serer version, the <see cref="CfgMetadata.ProtocolVersion"/>
		/// will be helpful.
		/// </remarks>
		public string ProtocolVersion
		{
			get { return boundProtocolVersion; }
		}

		/// <summary>
		/// Gets configuration server schema.
		/// </summary>
		public XmlSchema Schema
		{
			get { return CfgMetadata.Schema; }
		}

		/// <summary>
		/// Gets value indicating whether session is restored. It is used as alternative
		/// of the <c>ConfServerProtocol.IsSessionRestored</c> method that is kept for
		/// backward compatibility.
		/// </summary>
		public bool IsSessionRestored
		{
			get { return isSessionRestored; }
		}

		/// <summary>
		/// Gets value indicating the server-defined session id. It is used as alternative
		/// of the <c>ConfServerProtocol.SessionId</c> method that is kept for
		/// backward compatibility.
		/// </summary>
		public int SessionId
		{
			get { return sessionId; }
		}

		/// <summary>
		/// Gets value indicating the last configuration update id
		/// (see <see cref="Events.EventInfo"/> with <see cref="TrackOption.LastUpdate"/>).
		/// </summary>
		public int LastUpdateId
		{
			get { return lastUpdateId; }
		}

		/// <summary>
		/// Gets value indicating the description passed by start server in the RegisterClient
		/// </summary>
		public string Description
		{
			get { return description; }
		}

		/// <summary>
		/// Gets Configuration Server provided dbid (for Master/Slave configuration).
		/// </summary>
		public int Dbid
		{
			get { return dbid; }
		}

		/// <summary>
		/// Gets Configuration Server backup provided dbid (for Master/Slave configuration).
		/// This dbid should be passed to the backup Configuration Server in order to
		/// identify two servers as the same logical application (similar to instance dbid).
		/// </summary>
		public int BackupDbid
		{
			get { return backupDbid; }
		}

		/// <summary>
		/// Gets Configuration Server options metadata (description). If metadata was not
		/// loaded previously default server options metadata (cfgservermetadata.xml) is
		/// read and cached by this method.
		/// </summary>
		public XElement ServerOptionsDescription
		{
			get
			{
				// A missing or empty schema response leaves the field null, so the request is sent
				// again on the next read.
				if (serverOptionsDescription == null && channel.State == ChannelState.Opened)
				{
					IMessage req = RequestSchemaFile.Create(ServerOptionsSchemaFileName);
					IMessage response = channel.Request(req);

					var evt
						=
						response as Torravan.Platform.Configuration.Protocols.ConfServer.Events.EventSchemaFile;
					serverOptionsDescription = evt != null && evt.SchemaFileContent != null
					                          	? XElement.Parse(evt.SchemaFileContent)
					                          	: null;
				}

				return serverOptionsDescription;
			}
		}

		/// <summary>
		/// Gets configuration objects metadata depending of Configuration Server version.
		/// </summary>
		public CfgMetadata CfgMetadata
		{
			// Created on first use and then reused; it is not reset in OnChannelClosed.
			get { return metadata ?? (metadata = new CfgMetadata()); }
		}

		/// <summary>
		/// Gets value indicating who is logged in and what is the last login time (if exist).
        /// This information is available after the session is successfully opened.
		/// This method provides information in easy to use way. To get this information in XML you
		/// may use CfgLastLogin property (<see cref="CfgLastLogin"/>).
		/// </summary>
		/// <seealso cref="CfgLastLogin"/>
		public KeyValueCollection LastLoginInfo
		{
			get { return lastLoginInfo; }
			internal set { lastLoginInfo = value; }
		}

	    /// <summary>
	    /// Gets value indicating who is logged in and what is the last login time (if exist).
	    /// This information is available after the session is successfully opened.
        /// The method returns XML <code>ConfData</code> object. To get this information in easy to
        /// use way you may use <see cref="LastLoginInfo"/> property.
	    /// </summary>
	    /// <seealso cref="LastLoginInfo"/>
	    [Obsolete("The property has been deprecated.")]
	    public XDocument CfgLastLogin
		{
			get
			{
				// Built once from lastLoginInfo and cached until the channel closes.
				if (cfgLastLogin != null)
				{
					return cfgLastLogin;
				}

				if (lastLoginInfo == null)
				{
					return null;
				}

				cfgLastLogin = new XDocument(new XDeclaration("1.0", "UTF-8", string.Empty));
				var confdata = new XElement("ConfData".GetXName());

				cfgLastLogin.Add(confdata);

				CfgDescriptionObject cdo =
					CfgMetadata.GetClass<CfgDescriptionObject, CfgObjectType>(
						CfgObjectType.CFGPersonLastLogin);
				var obj = new XElement(cdo.XName);

				foreach (var attr in cdo.Attributes)
				{
					// Only the person DBID and the last login time are copied from the key-value
					// info into the XML.
					if ((attr.Name == "personDBID") || (attr.Name == "lastLoginTime"))
					{
						var a = new XElement(attr.XName);
						if(attr.Name == "personDBID")
                            a.SetAttributeValue("value", lastLoginInfo.Get("LAST_LOGIN_PERSON"));
                        else if (attr.Name == "lastLoginTime")
                            a.SetAttributeValue("value", lastLoginInfo.Get("LAST_LOGIN_TIME"));
						obj.Add(a);
					}
				}

				confdata.Add(obj);
				return cfgLastLogin;
			}
		}

		/// <summary>
		/// Gets Configuration Server external authentication (e.g., LDAP, Chap based authentication) status.
		/// </summary>
		/// <remarks>It is available only when protocol version is equal or greater than 810.
		/// This method never causes request. Instead it returns value provided by <c>RegisterEvent</c>.</remarks>
		public int? ExternalAuthentication
		{
			get { return externalAuthentication; }
			internal set { externalAuthentication = value; }
		}

		/// <summary>
		/// Gets Configuration Server encoding.
		/// </summary>
		/// <remarks>
		/// Configuration Server of version earlier than 7.6 use UTF-8; since version 8.0. It may use UCS2 or UTF-8.
		/// This method never causes request. Instead it returns value provided by <c>RegisterEvent</c> or <c>OpenConnectionConfirmation</c>.
		/// </remarks>
		public int? ServerEncoding
		{
			get { return serverEncoding; }
			internal set { serverEncoding = value; }
		}

		/// <summary>
		/// Gets Configuration Server locale version.
		/// </summary>
		/// <remarks>It is available since the version 8.0. It may be useful for Configuration Utility.
		/// This method never causes request. Instead it returns value provided by <c>OpenConnectionConfirmation</c>.</remarks>
		public string LocaleVersion
		{
			get { return localeVersion; }
			internal set { localeVersion = value; }
		}

		internal void OnChannelOpened()
		{
		}

		internal void OnChannelClosed()
		{
			// Clears the per-connection state so the next session cannot show values from the
			// previous one.
			serverVersion = null;
			serverProtocolVersion = null;

			// Kept identical to the field initializer so a reopened context starts from the same
			// bound version.
			boundProtocolVersion = "CfgProtocol 5.1.3.80";

			isSessionRestored = false;
			description = null;

			dbid = 0;
			backupDbid = 0;

			serverOptionsDescription = null;
			lastLoginInfo = null;
			cfgLastLogin = null;
			externalAuthentication = null;
			serverEncoding = null;
			localeVersion = null;
		}


		private int VerifyObjectType(IMessage message)
		{
			if (!message.Contains("ObjectType"))
			{
				throw new IllegalAttributeValueException("Required attribute is missing",
				                                         message.Name,
				                                         "ObjectType");
			}

            // Fails with an invalid cast if ObjectType is present but is not an int.
            int objtype = (int) message["ObjectType"];

			// Zero is accepted; only negative values are rejected.
			if (objtype < 0)
			{
				throw new IllegalAttributeValueException("Illegal object type value (must be positive number)",
				                                         message.Name,
				                                         "ObjectType");
			}

			return objtype;
		}

		/// <summary>
		/// Should be called before actual message send.
		/// </summary>
		/// <param name="message"></param>
		internal void OnSend(IMessage message)
		{
			int objtype = 0;

			switch (message.Id)
			{
				// These request ids carry an ObjectType that must be verified; all other messages
				// skip the checks.
				case 7:
				case 8:
				case 9:
				case 10:
				case 28:
					objtype = VerifyObjectType(message);
					break;

				case 83:
					objtype = VerifyObjectType(message);

					// A null expression skips the cross-check, but an empty string is rejected.
					string xpath = ((RequestReadObjects2) message).XPathExpression;

					// No Xapth? No verification!
					if (xpath == null)
						break;

					if (string.IsNullOrEmpty(xpath))
					{
						throw new IllegalAttributeValueException("Required attribute is missing",
						                                         "RequestReadObjects2",
						                                         "XPathExpression");
					}

					// Only expressions that start with a Cfg class name are compared against
					// ObjectType.
					if (!xpath.StartsWith("Cfg"))
						break;

					// For example, "CfgPerson[@dbid=1]" gives the key "CFGPerson"; without a
					// bracket, the rest of the expression is trimmed instead.
					int i = xpath.IndexOf('[');
					string key;
					if (i > 0)
					{
						key = "CFG" + xpath.Substring(3, i - 3);
					}
					else
					{
						key = "CFG" + xpath.Substring(3).Trim();
					}

					// An unknown class name skips the check rather than failing.
					if (!Enum.IsDefined(typeof (CfgObjectType), key))
						break;

					CfgObjectType ot = (CfgObjectType) Enum.Parse(typeof (CfgObjectType), key);
					if (objtype.Equals((int) ot))
						break;

					throw new IllegalAttributeValueException("Conflicting request attributes",
					                                         "RequestReadObjects2",
					                                         "XPathExpression & ObjectType");

				default:
					return;
			}

			// Special cases
			// Let's perform object type verification for specific protocol versions
			if (CfgMetadata.ProtocolVersion < 373)
			{
				// Below protocol 373, only object types 0 to 42 are allowed.
				if (objtype < 0 || objtype >= 43)
				{
					throw
						new ProtocolException(
							"Object type '" + ((CfgObjectType) objtype) +
							"' is not supported by the Configuration Server, protocol version'" +
							CfgMetadata.ProtocolVersion + "'");
				}
			}
		}

		/// <summary>
		/// Gets protocol version in numeric representation.
		/// </summary>
		/// <param name="protocolVersion">String representation of the protocol version.</param>
		/// <returns>
		/// Integer value that represents minor and major protocol version.
		/// </returns>
		internal int GetProtocolVersion(string protocolVersion)
		{
			// Versions with any other prefix map to 0.
			if (!protocolVersion.StartsWith(ProtocolPrefix))
			{
				return 0;
			}

			// The second character is removed; for example, "3.80" becomes "380".
			return Int32.Parse(protocolVersion.Substring(ProtocolPrefix.Length).Remove(1, 1));
		}
	}
}
