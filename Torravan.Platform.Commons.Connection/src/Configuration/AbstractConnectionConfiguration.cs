using System;
using System.Security.Authentication;

using Torravan.Platform.Commons.Logging;

namespace Torravan.Platform.Commons.Connection.Configuration
{
    using Utils = Torravan.Configuration.PsdkCustomization.Utils;

    /// <summary>
    /// Default implementation of IConfiguration interface.
    /// </summary>
    public abstract class AbstractConnectionConfiguration : AbstractLogEnabled, IConnectionConfiguration, ICloneable, IClientConnectionOptions, IClientADDPOptions, IConnectionTlsOptions
    {
        /// <summary>
        /// Sets a option name in this configuration.
        /// </summary>
        /// <param name="name">The name of option to set.</param>
        /// <param name="strValue">The option value.</param>
        public abstract void SetOption(string name, string strValue);

        /// <summary>
        /// Retrieves value of the named option from the configuration.
        /// </summary>
        /// <param name="name">The name of option to retrieve.</param>
        /// <param name="defaultValue">The default value setting if custom option name dose not exist.</param>
        /// <returns>The value of the named option in the configuration, or <c>null</c> if no such option introduced.</returns>
        public abstract string GetOption(string name, string defaultValue);

        /// <summary>
        /// Clones this object.
        /// </summary>
        /// <returns>The cloned new object.</returns>
        public abstract object Clone();

#region IConfiguration Members

        /// <summary>
        /// Retrieves value of the named option from the configuration.
        /// </summary>
        /// <param name="name">The name of option to retrieve.</param>
        /// <returns>The value of the named option in the configuration, or <c>null</c> if no such option introduced.</returns>
        public virtual string GetOption(string name)
        {
            return GetOption(name, null);
        }

        /// <summary>
        /// Retrieves named boolean option from the configuration.
        /// </summary>
        /// <param name="name">The name of option to retrieve.</param>
        /// <returns>Value of named option as boolean value, or <c>false</c>
        /// if no such option is defined, or can not be represented as an boolean value.</returns>
        public virtual bool GetBoolean(string name)
        {
            return GetBoolean(name, false);

        }

        /// <summary>
        /// Retrieves named boolean option from the configuration.
        /// </summary>
        /// <param name="name">The name of option to retrieve.</param>
        /// <param name="defaultValue">Predefined value to return if no such option name exist, 
        /// or can not be represented as an integer value.</param>
        /// <returns>Value of named option as boolean value, or <paramref name="defaultValue"/>
        /// if no such option is defined, or can not be represented as an boolean value.</returns>
        public virtual bool GetBoolean(string name, bool defaultValue)
        {
            return GetAsBoolean(GetOption(name), defaultValue);
        }

        /// <summary>
        /// Retrieves named integer option from the configuration.
        /// </summary>
        /// <param name="name">The name of option to retrieve.</param>
        /// <returns>Value of named option as integer value, or <c>0</c>
        /// if no such option is defined, or can not be represented as an integer value.</returns>
        public virtual int GetInteger(string name)
        {
            return GetInteger(name, 0);
        }

        /// <summary>
        /// Retrieves named integer option from the configuration.
        /// </summary>
        /// <param name="name">The name of option to retrieve.</param>
        /// <param name="defaultValue">Predefined value to return if no such option name exist,
        /// or can not be represented as an integer value.</param>
        /// <returns>Value of named option as integer value, or <paramref name="defaultValue"/>
        /// if no such option is defined, or can not be represented as an integer value.</returns>
        public virtual int GetInteger(string name, int defaultValue)
        {
            // A missing or unparsable option falls back to the default, so GetInteger("x", 5)
            // returns 5 when "x" holds "abc".
            int? val = GetIntegerOrNull(name);

            return val ?? defaultValue;
        }

        /// <summary>
        /// Retrieves named integer option from the configuration.
        /// </summary>
        /// <param name="name">The name of option to retrieve.</param>
        /// <returns>Value of named option as integer value, or <c>null</c>
        /// if no such option is defined, or can not be represented as an integer value.</returns>
        private int? GetIntegerOrNull(string name)
        {
            return GetAsInteger(GetOption(name));
        }

        /// <summary>
        /// Sets boolean value of the named configuration option.
        /// </summary>
        /// <param name="name">The name of option to set.</param>
        /// <param name="boolValue">The value of option to set.</param>
        public virtual void SetBoolean(string name, bool boolValue)
        {
            // Written as "True" or "False", which GetAsBoolean reads back because it ignores case.
            SetOption(name, boolValue.ToString());
        }

        /// <summary>
        /// Sets boolean value of the named configuration option.
        /// </summary>
        /// <param name="name">The name of option to set.</param>
        /// <param name="intValue">The value of option to set.</param>
        public virtual void SetInteger(string name, int intValue)
        {
            SetOption(name, intValue.ToString());
        }
#endregion


#region IClientADDPOptions Members

        /// <summary>
        /// Specifies whether the client application is actively participating in the Advanced Disconnect Detection Protocol (ADDP).
        /// </summary>
        public bool UseAddp
        {
            get
            {
                string val = GetOption(ADDP_PROTOCOL);
                // The comparison ignores case, so "ADDP" or "Addp" also enable it; a missing
                // option compares unequal and yields false.
                return (string.Compare("addp", val, true) == 0 ? true : false);
            }
            set
            {
                // Clearing passes null rather than another word, so the option is removed instead
                // of being stored with a non-addp value.
                SetOption(ADDP_PROTOCOL, value ? "addp" : null);
            }
        }

        /// <summary>
        /// Specifies the number of seconds between heartbeat-check attempts when a client connects to the server.
        /// </summary>
        public int? AddpClientTimeout
        {
            get
            {
                // Unparsable text reads as null, the same as an absent option, so a bad value
                // cannot be told apart from an unset one.
                return GetIntegerOrNull(ADDP_TIMEOUT);
            }
            set
            {
                // Null removes the option instead of storing an empty string.
                string val = value == null ? null : value.Value.ToString();
                SetOption(ADDP_TIMEOUT, val);
            }
        }

        /// <summary>
        /// Specifies the number of seconds between heartbeat-check attempts from the server 
        /// on the connection to a client that supports ADDP.
        /// </summary>
        public int? AddpServerTimeout
        {
            get
            {
                return GetIntegerOrNull(ADDP_REMOTE_TIMEOUT);
            }
            set
            {
                string val = value == null ? null : value.Value.ToString();
                SetOption(ADDP_REMOTE_TIMEOUT, val);
            }
        }

        ///<summary>
        /// Obsolete property. Use <see cref="AddpTraceMode">AddpTraceMode</see> instead.
        /// </summary>
        [Obsolete("AddpTrace is obsolete. Use AddpTraceMode property.")]
        public string AddpTrace { get { return GetOption(ADDP_TRACE); } set { SetOption(ADDP_TRACE, value); } }

        /// <summary>
        /// Specifies the <see cref="AddpTraceMode">AddpTraceMode</see>
        /// </summary>
        public AddpTraceMode AddpTraceMode
        {
            get
            {
                // Bit 1 records local tracing and bit 2 remote tracing, so both on gives 3; the
                // enum values are assumed to follow that layout.
                int mode = AddpInterceptor.GetLocalTrace(GetOption(ADDP_TRACE)) ? 1 : 0;
                mode += AddpInterceptor.GetRemoteTrace(GetOption(ADDP_TRACE)) ? 2 : 0;
                return (AddpTraceMode)mode;
            }
            set
            {
                // Stores the enum member's name text, which the trace parsers must be able to read
                // back.
                SetOption(ADDP_TRACE, System.Convert.ToString(value));
            }
        }

#endregion

#region IClientTlsOptions Members

        ///<summary>
        /// Specifies whether the client application uses TLS encrypted connection.
        /// Obsolete propert.
        ///</summary>
        [Obsolete("Use property TlsEnabled")]
        public bool TLSEnabled { get { return GetBoolean(TLS_ENABLED); } set { SetBoolean(TLS_ENABLED, value); } }

        ///<summary>
        /// Specifies whether the client application uses TLS encrypted connection.
        ///</summary>
        public bool TlsEnabled { get { return GetBoolean(TLS_ENABLED); } set { SetBoolean(TLS_ENABLED, value); } }

        /// <summary>
        /// Specifies whether the client application expects mutual TLS authentication.
        /// </summary>
        public bool TlsMutual { get { return GetBoolean(TLS_MUTUAL); } set { SetBoolean(TLS_MUTUAL, value); } }

        ///<summary>
        /// Specifies whether the client application expects that the server's name recorded in the server's certificate should coincide with its real DNS name.
        ///</summary>
        public bool TlsTargetNameCheckEnabled { get { return GetBoolean(TLS_TARGET_NAME_CHECK); } set { SetBoolean(TLS_TARGET_NAME_CHECK, value); } }

        ///<summary>
        /// Specifies whether the client application expects that a certificate revocation list (CRL) should exist and should be retrieved from the location specified in 
        /// the CRL Distribution Point (CDP) extension of the server's certificate. If this property is true and CRL is absent, the TLS connection fails.
        ///</summary>
        public bool TlsCheckCertificateRevocation { get { return GetBoolean(TLS_CHECK_CERTIFICATE_REVOCATION); } set { SetBoolean(TLS_CHECK_CERTIFICATE_REVOCATION, value); } }

        ///<summary>
        /// Specifies the path to the file with the client application's certificate.
        ///</summary>
        public string TlsCertificate { get { return GetOption(TLS_CERTIFICATE); } set { SetOption(TLS_CERTIFICATE, value); } }

        ///<summary>
        /// Specifies the password required to access the information in the certificate.
        ///</summary>
        public string TlsCertificatePswd { get { return GetOption(CERTIFICATE_PSWD); } set { SetOption(CERTIFICATE_PSWD, value); } }

        /// <summary>
        /// Specifies the name of certificate in local certificate store to be used for authentication as a client.
        /// </summary>
        public string CertificateName { get { return GetOption(TLS_CERTIFICATE_NAME); } set { SetOption(TLS_CERTIFICATE_NAME, value); } }

        /// <summary>
        /// Define TLS protocols to apply and checked for the connection.
        /// </summary>
        public SslProtocols? TlsProtocols
        {
            get
            {
                var protocols = GetOption(TLS_PROTOCOL_LIST);
                // An absent option means no protocol restriction, and no parsing is attempted.
                if (protocols == null) return null;
                try
                {
                    return Utils.GetSslProtocols(protocols, true, false);
                }
                catch (Exception ecs_ex)
                {
                    // Any parse failure surfaces as a connection TLS error, which keeps the bad
                    // text for the message.
                    throw new ConnectionSSLException(string.Format("Unknown TLS version: '{0}'", protocols), ecs_ex);
                }
            }
            set
            {
                if (value == null)
                {
                    SetOption(TLS_PROTOCOL_LIST, null);
                }
                else
                {
                    var protocols = Utils.GetSslProtocolsStr(value.Value, true);
                    SetOption(TLS_PROTOCOL_LIST, protocols);
                }
            }
        }

        ///<summary>
        /// Sets/gets the TLS version.
        ///</summary>
        public SslProtocols? TlsVersion
        {
            get
            {
                var version = GetOption(TLS_SEC_PROTOCOL);
                if (version == null) return null;
                try
                {
                    return Utils.GetSslProtocols(version, true, true);
                }
                catch (Exception exc_not_supported)
                {
                    // These two names are recognised but failed to parse, so the error names the
                    // running runtime version instead of calling the version unknown.
                    if (version == "TLSv11" || version == "TLSv12")
                    {
                        throw new ConnectionSSLException(string.Format(".NET {0} does not support TLS version: '{1}'",
                                                                       Environment.Version, version), exc_not_supported);
                    }
                    throw new ConnectionSSLException(string.Format("Unknown TLS version: '{0}'", version), exc_not_supported);
                }
            }
            set
            {
                if (value == null)
                {
                    SetOption(TLS_SEC_PROTOCOL, null);
                }
                else
                {
                    var version = Utils.GetSslProtocolsStr(value.Value, true);
                    SetOption(TLS_SEC_PROTOCOL, version);
                }
            }
        }

#endregion
#region IConfigurationClientTrace Members

        ///<summary>
        /// Determines which encoding should be used to encode/decode message's string attributes.
        ///</summary>
        public string StringsEncoding
        {
            get { return GetOption(STRING_ATTRIBUTE_ENCODING); }
            set { SetOption(STRING_ATTRIBUTE_ENCODING, value); }
        }

#endregion

#region IClientConnectionOptions Members

        ///<summary>
        /// Specifies the IP address or host name of the local interface how the client connection to the server should be established.
        ///</summary>
        public string LocalBindingHost
        {
            get
            {
                return GetOption(TransportAddress);
            }
            set
            {
                // An empty string is stored as null, so the option is removed and the getter
                // returns null, never an empty string.
                SetOption(TransportAddress, string.IsNullOrEmpty(value) ? null : value);
            }
        }

        ///<summary>
        /// Specifies the IP address or host name of the backup local interface how the client connection to the server should be established.
        ///</summary>
        public string BackupLocalBindingHost
        {
            get
            {
                return GetOption(TransportAddressBackup);
            }
            set
            {
                SetOption(TransportAddressBackup, string.IsNullOrEmpty(value) ? null : value);
            }
        }

        ///<summary>
        /// Specifies the TCP/IP port for the local interface how the client connection from
        /// the server should be accepted and is used exclusively by TServerProxy objects.
        ///</summary>
        public int? LocalBindingPort
        {
            get
            {
                return GetIntegerOrNull(TransportPort);
            }
            set
            {
                // Null removes the port; only values from 0 to 65535 inclusive are stored,
                // anything else throws before the configuration changes.
                if (value == null) SetOption(TransportPort, null);
                else
                    if (value < 0 || value > 65535)
                        throw new ArgumentOutOfRangeException("value", "must be >=0 and <=65535", value.Value.ToString());
                    else
                        SetInteger(TransportPort, value.Value);
            }
        }

        ///<summary>
        /// Specifies the TCP/IP port for the backup local interface how the client connection from
        /// the server should be accepted and is used exclusively by TServerProxy objects.
        ///</summary>
        public int? BackupLocalBindingPort
        {
            get
            {
                return GetIntegerOrNull(TransportPortBackup);
            }
            set
            {
                // Same rule as the primary port: null clears it, out-of-range values throw without
                // changing anything.
                if (value == null) SetOption(TransportPortBackup, null);
                else
                    if (value < 0 || value > 65535)
                        throw new ArgumentOutOfRangeException("value", "must be >=0 and <=65535", value.Value.ToString());
                    else
                        SetInteger(TransportPortBackup, value.Value);
            }
        }

        ///<summary>
        /// Specifies whether IPV6 protocol version enabled or not.
        ///</summary>
        public bool IPv6Enabled
        {
            get
            {
                return GetBoolean(EnableIPv6);
            }
            set
            {
                SetBoolean(EnableIPv6, value);
            }
        }

        public string IPVersion
        {
            get
            {
                return GetOption(EndPointIPVersion);
            }
            set
            {
                SetOption(EndPointIPVersion, value);
            }
        }

        ///<summary>
        /// Specifies whether the channel works in a blocking mode or not when sending outgoing messages - each message is fully sent or SendMessage operation fails.
        ///</summary>
        public bool BlockingMode
        {
            get
            {
                return GetBoolean(BLOCKING_MODE);
            }
            set
            {
                SetBoolean(BLOCKING_MODE, value);
            }
        }

        ///<summary>
        /// Limit the number of utf-8 octets inside string protocol attributes using <code>MaxOctetsLength</code> boundary values.
        ///</summary>
        public bool WrapUtfString
        {
            get
            {
                return GetBoolean(WRAP_UTF_STRING);
            }
            set
            {
                SetBoolean(WRAP_UTF_STRING, value);
            }
        }
#endregion

        /// <summary>
        /// Allows to receive a value of boolean type from the string value.
        /// </summary>
        /// <param name="val">The string option value to parse and convert.</param>
        /// <param name="defaultValue">The default value is reaturn value if parsing failed.</param>
        /// <returns></returns>
        public static bool GetAsBoolean(string val, bool defaultValue)
        {
            // Null or empty text skips both tests and returns the default. Matching ignores case,
            // so "TRUE", "Yes" and "ON" are true; text such as "2" or "maybe" also falls back to
            // the default.
            if (!string.IsNullOrEmpty(val))  
                if (string.Compare("true", val, true) == 0 || string.Compare("yes", val, true) == 0
                  || string.Compare("on", val, true) == 0 || string.Compare("1", val, true) == 0)
                    return true;
                else if (string.Compare("false", val, true) == 0 || string.Compare("no", val, true) == 0
                  || string.Compare("off", val, true) == 0 || string.Compare("0", val, true) == 0)
                    return false;

            return defaultValue;
        }

        /// <summary>
        /// Allows to receive an value of int type from the string value.
        /// </summary>
        /// <param name="val">The string option value to parse and convert.</param>
        /// <returns></returns>
        public static int? GetAsInteger(string val)
        {
            int outVal;
            // Parsing uses the current culture; text outside the int range, such as "99999999999",
            // fails and yields null.
            if (!string.IsNullOrEmpty(val) && int.TryParse(val, out outVal))
                return outVal;

            return null;
        }

        #region Constants, copied from "ChannelConstants.cs"

        ///Protocol Constants:
        private const string ADDP_PROTOCOL = "protocol";
        private const string ADDP_TIMEOUT = "addp-timeout";
        private const string ADDP_REMOTE_TIMEOUT = "addp-remote-timeout";
        private const string ADDP_TRACE = "addp-trace";

        ///TLS Constants:
        private const string TLS_ENABLED = "tls";
        private const string TLS_MUTUAL = "tls-mutual";
        private const string TLS_TARGET_NAME_CHECK = "tls-target-name-check";
        private const string TLS_CHECK_CERTIFICATE_REVOCATION = "tls-crl";
        private const string TLS_CERTIFICATE = "tls-cert";
        private const string CERTIFICATE_PSWD = "certificate_pwd";
        private const string TLS_CERTIFICATE_NAME = "certificate_name";
        private const string TLS_PROTOCOL_LIST = "protocol-list";
        private const string TLS_SEC_PROTOCOL = "sec-protocol";

        ///Tcp/Ip Constants
        private const string TransportAddress = "transport-address";
        private const string TransportAddressBackup = "backup-transport-address";
        private const string TransportPort = "transport-port";
        private const string TransportPortBackup = "backup-transport-port";

        ///Channel Constants:
        private const string EnableIPv6 = "enable-ipv6";
        private const string EndPointIPVersion = "ip-version";
        private const string BLOCKING_MODE = "blocking-mode";
        private const string WRAP_UTF_STRING = "wrap-utf-string";

        // Inernal keys for Torravan.Platform.Commons
        private const string STRING_ATTRIBUTE_ENCODING = "string-attribute-encoding";

        #endregion

    }
}
