using System;
using System.Security.Authentication;

namespace Torravan.Platform.Commons.Connection.Configuration
{
    /// <summary>
    /// Named string options of a connection, read as text, boolean or integer.
    /// </summary>
    public interface IConnectionConfiguration : ICloneable
    {
        string GetOption(string name);
        string GetOption(string name, string defaultValue);
        void SetOption(string name, string strValue);
        bool GetBoolean(string name);
        bool GetBoolean(string name, bool defaultValue);
        int GetInteger(string name);
        int GetInteger(string name, int defaultValue);
        void SetBoolean(string name, bool boolValue);
        void SetInteger(string name, int intValue);
    }

    /// <summary>
    /// A configuration that tells subscribers about its changes, before and after each value is set.
    /// </summary>
    public interface IManagedConnectionConfiguration : IConnectionConfiguration
    {
        ChangePropertyHandler OnChange { get; }
        ChangePropertyHandler this[string key] { get; }
    }

    /// <summary>
    /// Local binding and address options of a client connection.
    /// </summary>
    public interface IClientConnectionOptions
    {
        string LocalBindingHost { get; set; }
        string BackupLocalBindingHost { get; set; }
        int? LocalBindingPort { get; set; }
        int? BackupLocalBindingPort { get; set; }
        bool IPv6Enabled { get; set; }
        string IPVersion { get; set; }
        bool BlockingMode { get; set; }
        bool WrapUtfString { get; set; }
    }

    /// <summary>
    /// ADDP (keep-alive polling) options of a client connection.
    /// </summary>
    public interface IClientADDPOptions
    {
        bool UseAddp { get; set; }
        int? AddpClientTimeout { get; set; }
        int? AddpServerTimeout { get; set; }
        AddpTraceMode AddpTraceMode { get; set; }
    }

    /// <summary>
    /// TLS options of a connection.
    /// </summary>
    public interface IConnectionTlsOptions
    {
        bool TlsEnabled { get; set; }
        bool TlsMutual { get; set; }
        bool TlsTargetNameCheckEnabled { get; set; }
        bool TlsCheckCertificateRevocation { get; set; }
        string TlsCertificate { get; set; }
        string TlsCertificatePswd { get; set; }
        string CertificateName { get; set; }
        SslProtocols? TlsProtocols { get; set; }
        SslProtocols? TlsVersion { get; set; }
    }

    /// <summary>
    /// Which side traces the ADDP packets: bit 1 the local side, bit 2 the remote side.
    /// </summary>
    public enum AddpTraceMode
    {
        None = 0,
        Local = 1,
        Remote = 2,
        Both = 3
    }

    /// <summary>
    /// Reads the value of a property; null when the reader has none.
    /// </summary>
    public interface IPropertyReader : ICloneable
    {
        string GetProperty(string key);
    }

    /// <summary>
    /// Stores the value of a property; false when the writer declines it.
    /// </summary>
    public interface IPropertyWriter : ICloneable
    {
        bool SetProperty(string key, string value);
    }

    /// <summary>
    /// Gives the secret behind a stored property value, or null when the value is not encrypted.
    /// </summary>
    public interface IPropertyDecryptor : ICloneable
    {
        char[] Decrypt(string key, string value);
    }

    /// <summary>
    /// Property bag shared by a channel and its connections.
    /// </summary>
    public interface ConnectionContext
    {
        object SetAttribute(string key, object attribute);
        object GetAttribute(string key);
        T GetServerContext<T>() where T : class, ServerContext;
    }

    /// <summary>
    /// What a server reported about itself when a channel registered with it.
    /// </summary>
    public interface ServerContext
    {
    }
}
