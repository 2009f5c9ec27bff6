using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Torravan.Platform.Commons.Connection.Configuration;

namespace Torravan.Platform.Commons.Connection
{
  /// <summary>
  /// Network level server TLS support.    
  /// </summary>
  public class TlsServerSupport : TlsSupport
  {
    public const string TlsServerConfigurationKey = "tls-server-settings";

    /// <summary>
    /// X509 server certificate.
    /// </summary>
    private X509Certificate serverCert;
    /// <summary>
    /// Indicates if the client certificate is required.
    /// </summary>
    private bool clientCertificateRequired;
    /// <summary>
    /// Indicates if the CRL checking be performed.
    /// </summary>
    private bool checkCertificateRevocation;
    /// <summary>
    /// The connection acceptor to which this TLS support belongs.
    /// </summary>
    private ConnectionAcceptor server;

    protected override bool IsServerSideConnection
    {
      // Always server side, so the base class treats every connection using this object as an
      // accepting end.
      get { return true;  }
    } 

      protected override string ConnInfo
    {
      get 
      {
        ConnectionAcceptor srv = server;
        if (srv == null)
        {
          return "<null>";
        }
        EndPoint ep = srv.LocalEndPoint;
        if (ep == null)
        {
          return "<null>";
        }
        return ep.ToString();
      }
    }

    internal override string CertificateName
    {
      get
      {
        if (serverCert != null)
        {
          // The certificate subject is used as the name when a server certificate is set,
          // otherwise the base value.
          return serverCert.Subject ?? string.Empty;
        }
        return base.CertificateName;
      }
    }

    /// <summary>
    /// The protocol version to use
    /// </summary>
    private SslProtocols sslProtocols = (SslProtocols)Torravan.Configuration.PsdkCustomization.TLSServerVersion;

    /// <summary>
    /// Default netwotk level server TLS support constructor.
    /// </summary>
    public TlsServerSupport()
    {
    }

    /// <summary>
    /// Sets the server object to which this TLS support belongs to.
    /// </summary>
    /// <param name="srv">Connection acceptor object.</param>
    public void SetAcceptor(ConnectionAcceptor srv)
    {
      server = srv;
    }

    internal override bool CanChangeTLSValue()
    {
      // Settings are locked only while the acceptor is accepting; with no acceptor they can always
      // change.
      if (server != null && server.IsAccepting)
      {
        return false;
      }
      return true;
    }

    internal override bool RemoteCertificateRequired()
    {
      // The client is required to send a certificate only when tls-mutual or
      // ClientCertificateRequired is set.
      return clientCertificateRequired;
    }

    /// <summary>
    /// X509 server certificate. The public key object is a part of this certificate.
    /// </summary>
    public X509Certificate ServerCertificate
    {
      get { return serverCert; }
      set
      {
        if (!CanChangeTLSValue())
        {
          throw new ConnectionSSLException("ServerCertificate can be changed in Closed state only");
        }
        serverCert = value;
      }
    }

    /// <summary>
    /// Indicates if client must login as trusted as a part of login conversation.
    /// </summary>
    public bool ClientCertificateRequired
    {
      get { return clientCertificateRequired; }
      set
      {
        if (!CanChangeTLSValue())
        {
          throw new ConnectionSSLException("ClientCertificateRequired can be changed in Closed state only");
        }
        clientCertificateRequired = value;
      }
    }

    /// <summary>
    /// Allows to specify specific SSL/TLS protocol to be used for TLS secured connection.
    /// </summary>
    public SslProtocols EnabledSslProtocols
    {
      get { return sslProtocols; }
      set
      {
        if (!CanChangeTLSValue())
        {
          throw new ConnectionSSLException("SslProtocols can be changed in Closed state only");
        }
        sslProtocols = value;
      }
    }

    /// <summary>
    /// Indicates if CRL for the remote server X509 certificate must be checked.
    /// </summary>
    public bool CheckCertificateRevocation
    {
      get { return checkCertificateRevocation; }
      set
      {
        if (!CanChangeTLSValue())
        {
          throw new ConnectionSSLException("CheckCertificateRevocation can be changed in Closed state only");
        }
        checkCertificateRevocation = value;
      }
    }

    /// <summary>
    /// Authenticate ssl connection as server side.
    /// </summary>
    internal override void Authenticate(SslStream ssl, TimeSpan timeOut)
    {
        // Authenticate remote client as a server
        if (Logger.IsDebugEnabled)
        {
            string certHash = serverCert == null ? "null" : serverCert.GetCertHashString();
            Logger.Debug(string.Format("TLS authentication as server has started... <TLS Version='{3}'>.<ServerCert={0}>.<CheckRevocation={1}>.<Mutual={2}>",
                                                        certHash, checkCertificateRevocation,
                                                        clientCertificateRequired, Torravan.Configuration.PsdkCustomization.Utils.GetSslProtocolsStr(sslProtocols, true)));
    }

      // Passing false only warns about a missing or out-of-date certificate before the handshake;
      // Configure passes true, which makes a missing one fatal.
      CheckServerCertificateExpiration(false);

      Exception sslException = null;

      // Starts as true and is cleared only by the callback, so it stays true if Wait returns after
      // timeOut.
      bool timeout = true;
      object lockObject = new object();
      // Holding the lock across the Begin call keeps the callback's Pulse from arriving before
      // Wait and being lost.
      lock(lockObject)
      {
          ssl.BeginAuthenticateAsServer(serverCert, clientCertificateRequired, sslProtocols, checkCertificateRevocation
                              , (IAsyncResult ar) =>
          {
              try
              {
                  ssl.EndAuthenticateAsServer(ar);
              }
              catch(Exception ex)
              {
                  if (Logger.IsDebugEnabled)
                  {
                      Logger.DebugFormat("TLS authentication as server has failed with reason: {0}. Description: '{1}'", ex.GetType().FullName, ex.Message);
                  }
                  // Stored so the failure is rethrown on the calling thread instead of being lost
                  // in the callback.
                  sslException = ex;
              }
             
              lock(lockObject)
              {
                  timeout = false;
                  Monitor.Pulse(lockObject);
              }
          }, null);
          Monitor.Wait(lockObject, timeOut);
      }

      if(sslException != null)
      {
          // Unlike the client side, the stack trace is not preserved before rethrowing, and
          // IOException is not wrapped.
          throw sslException;
      }

      if (timeout == true)
      {
          // Checked after sslException, so a real handshake error is reported in place of a
          // timeout.
          throw new ConnectionSSLException(string.Format("TLS server authentication failed due to timeout [{0}] ms", timeOut.TotalMilliseconds));
      }

      if (Logger != null && Logger.IsDebugEnabled)
      {
          Logger.DebugFormat(
              "TLS authentication as server has finished...\n[<Authenticated={0}>,<Mutual={1}><Encrypted={2}>" +
              ",<Protocol={3}>,<Hash={4}, shtrength={5}>,<Cipher={6}, strength={7}>,<KeyExcahnge={8}, strength={9}>]",
              ssl.IsAuthenticated,
              ssl.IsMutuallyAuthenticated,
              ssl.IsEncrypted,
              Torravan.Configuration.PsdkCustomization.Utils.GetSslProtocolsStr(ssl.SslProtocol, true),
              ssl.HashAlgorithm.ToString("F"),
              ssl.HashStrength,
              ssl.CipherAlgorithm,
              ssl.CipherStrength,
              ssl.KeyExchangeAlgorithm.ToString("F"),
              ssl.KeyExchangeStrength,
              ssl.ToString());
      }
    }

    /// <summary>
    /// Get TLS specific configuration values from the ConnectionConfiguration object.
    /// </summary> 
    /// <param name="config">
    /// Reference to IConnectionConfiguration object
    /// </param>
    public override void Configure(IConnectionConfiguration config)
    {
      // Unlike the client, an accepting server given new settings throws rather than ignoring
      // them.
      if (!config.GetBoolean("skipCheckForOpenedConnection", false))
      if (!CanChangeTLSValue())
      {
          Logger.ErrorFormat("TLS Configuration can be changed in Closed state only");
        throw new ConnectionSSLException("TLS Configuration can be changed in Closed state only");
      }
      base.Configure(config);

      SetSslProtocolVertion(config, ref sslProtocols);

      // The 'tls-cert' overrides the 'certificate'
      string certPath = config.GetOption("tls-cert");
      // An empty tls-cert counts as absent, so the certificate option is used instead.
      if (certPath == null || certPath.Length == 0)
      {
        certPath = config.GetOption("certificate");
      }

      // try to load the certificate from the file
      if (certPath != null)
      {
        // An existing file path is loaded from disk; any other value is looked up in the
        // certificate store.
        if (File.Exists(certPath))
        {
          // load certificate from the file
          string certPass = config.GetOption("certificate_pwd");
          if (certPass != null)
          {
            serverCert = new X509Certificate2(certPath, certPass);
            }
            else
            {
              serverCert = new X509Certificate2(certPath);
            }
            if (Logger.IsWarnEnabled)
            {
                Logger.Warn("\n-------------------------------------------------------------\n" +
                            "| Loading certificate with using path of file is deprecated.|\n" +
                            "|      This function will not used in further versions.     |\n" +
                            "|   You must load your certificate with using thumbprint.   |\n" +
                            "-------------------------------------------------------------");
            }
        }
        else
        {        
            //load certificate from the store
            serverCert = FindCertificate(certPath);
        }
      }
      // Mutual authentication is reset to off on each Configure unless tls-mutual is set.
      clientCertificateRequired = config.GetBoolean("tls-mutual", false);

      // Attention: tls-crl has different semantic than server TLS support!
      // On CfgServer side it indicates if the server CERT will be checked
      // during ClientHello. On PSDK side it instructs server to check
      // clients CRL
      if (config.GetOption("tls-crl") != null)
      {
        checkCertificateRevocation = config.GetBoolean("tls-crl", checkCertificateRevocation);
      }
      // Runs last so it checks the certificate just loaded; with TLS on and no certificate,
      // configuration fails.
      CheckServerCertificateExpiration(true);
    }

    /// <summary>
    /// Dispose TLS support instance and release the resources.
    /// </summary>
    public override void Dispose()
    {
      serverCert = null;
      server = null;
    }

    private void CheckServerCertificateExpiration(bool isServerSideConnection)
    {
      // With TLS off, no certificate checks are done.
      if (!tlsEnabled) return;

      if (serverCert == null)
      {
        if (isServerSideConnection)
        {
          string errorDescr = "TLS Configuration error: Server certificate is not found. Secure channel cannot be initiated.";
            if (Logger.IsErrorEnabled)
            {
                Logger.Error(errorDescr);
            }
          throw new ConnectionSSLException(errorDescr);
        }
        else
        {
          if (Logger.IsWarnEnabled)
          {
              Logger.Warn(
            string.Format("TLS Warning: {0}Server hasn't certificate. {0}Possible exception during client connection. ",
              "\n                    "));
          }
        }
      }
      else
      {
        //to prevent cases when the certificates didn't contain dates and method GetExpirationDateString() returns empty string
        //this case previously caused System.FormatExeption
        try
        {
          DateTime expDate = Convert.ToDateTime(serverCert.GetExpirationDateString());
          // On the server an expired or not yet valid certificate is only logged; the handshake is
          // still attempted.
          if (expDate.ToUniversalTime() < DateTime.UtcNow)
          {
              if (Logger.IsWarnEnabled)
              {
                  Logger.Warn(string.Format(
                "TLS Warning: {1}Server certificate is expired. Last valid date was [{0}]. {1}Possible exception during client connection.",
                serverCert.GetExpirationDateString(), "\n                    "));
              }
          }
        }
        catch (FormatException)
        {
          if (Logger.IsWarnEnabled)
          {
              Logger.Warn("TLS Warning: server certificate expiration can't be validated. ");
          }
        }

        //to prevent cases when the certificates didn't contain dates and method GetEffectiveDateString() returns empty string
        //this case previously caused System.FormatExeption
        try
        {
          if (Convert.ToDateTime(serverCert.GetEffectiveDateString()).ToUniversalTime() > DateTime.UtcNow)
          {
              if (Logger.IsWarnEnabled)
              {
                  Logger.Warn(string.Format(
                "TLS Warning: {1}Server certificate is not valid yet. It will be valid from [{0}]. {1}Possible exception during client connection.",
                serverCert.GetEffectiveDateString(), "\n                    "));
              }
          }
        }
        catch (FormatException)
        {
          if (Logger.IsWarnEnabled)
          {

              Logger.Warn("TLS Warning: effective date of the server certificate can't be validated. ");
          }
        }
      }
    }
  }
}
