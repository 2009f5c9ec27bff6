using System;
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using Torravan.Configuration;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Platform.Commons.Connection
{
  /// <summary>
  /// TLS settings and handshake shared by the client and server sides of a connection.
  /// </summary>
  public abstract class TlsSupport : AbstractLogEnabled, IDisposable
  {
    protected bool tlsEnabled;

    /// <summary>
    /// Whether the connection runs over TLS.
    /// </summary>
    public bool Enabled
    {
      get { return tlsEnabled; }
      set { tlsEnabled = value; }
    }

    internal void SetEnabled(bool enabled)
    {
      tlsEnabled = enabled;
    }

    protected abstract bool IsServerSideConnection { get; }

    /// <summary>
    /// Connection description for the log.
    /// </summary>
    protected abstract string ConnInfo { get; }

    /// <summary>
    /// Name of the certificate in use.
    /// </summary>
    internal virtual string CertificateName
    {
      get { return string.Empty; }
    }

    internal abstract bool CanChangeTLSValue();

    internal abstract bool RemoteCertificateRequired();

    /// <summary>
    /// Whether the name in the remote certificate must match the expected one.
    /// </summary>
    internal virtual bool ShouldCheckCN()
    {
      return false;
    }

    internal abstract void Authenticate(SslStream ssl, TimeSpan timeOut);

    /// <summary>
    /// Reads the 'tls' option; when it is absent the current setting is kept.
    /// </summary>
    public virtual void Configure(IConnectionConfiguration config)
    {
      tlsEnabled = config.GetBoolean("tls", tlsEnabled);
    }

    /// <summary>
    /// Takes the TLS version from 'sec-protocol', or else the versions listed in 'protocol-list';
    /// with neither the given value is kept.
    /// </summary>
    protected void SetSslProtocolVertion(IConnectionConfiguration config, ref SslProtocols protocols)
    {
      string version = config.GetOption("sec-protocol");
      if (!string.IsNullOrEmpty(version))
      {
        protocols = PsdkCustomization.Utils.GetSslProtocols(version, true, true);
        return;
      }
      string list = config.GetOption("protocol-list");
      if (!string.IsNullOrEmpty(list))
      {
        protocols = PsdkCustomization.Utils.GetSslProtocols(list, true, false);
      }
    }

    /// <summary>
    /// Finds a certificate by thumbprint in the personal store of the user, then of the machine.
    /// </summary>
    protected X509Certificate2 FindCertificate(string thumbprint)
    {
      string print = thumbprint.Replace(" ", string.Empty);
      foreach (StoreLocation location in new[] { StoreLocation.CurrentUser, StoreLocation.LocalMachine })
      {
        X509Store store = new X509Store(StoreName.My, location);
        try
        {
          store.Open(OpenFlags.ReadOnly);
          X509Certificate2Collection found = store.Certificates.Find(X509FindType.FindByThumbprint, print, false);
          if (found.Count > 0)
          {
            return found[0];
          }
        }
        catch (Exception e)
        {
          if (Logger.IsDebugEnabled)
          {
            Logger.DebugFormat("Certificate store {0} can not be read: {1}", location, e.Message);
          }
        }
        finally
        {
          store.Close();
        }
      }
      return null;
    }

    /// <summary>
    /// Accepts the remote certificate unless its chain is invalid, it is missing while required,
    /// or its name does not match while the name is checked.
    /// </summary>
    internal bool CertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
    {
      if (!RemoteCertificateRequired())
      {
        errors &= ~SslPolicyErrors.RemoteCertificateNotAvailable;
      }
      if (!ShouldCheckCN())
      {
        errors &= ~SslPolicyErrors.RemoteCertificateNameMismatch;
      }
      if (errors != SslPolicyErrors.None && Logger.IsWarnEnabled)
      {
        Logger.WarnFormat("Remote certificate of {0} is rejected: {1}", ConnInfo, errors);
      }
      return errors == SslPolicyErrors.None;
    }

    public abstract void Dispose();
  }
}
