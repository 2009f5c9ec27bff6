using System;
using System.IO;
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Platform.Commons.Connection
{
  /// <summary>
  /// Class contains client specific TLS support functionality.
  /// <pre>
  ///    Methods:
  ///          - Configure() methods - get TLS configuration values from ConnectionConfiguration object.
  /// </pre>
  ///    <pre> 
  ///       Properties:
  ///          - ClientCertificates - certificates used for client  SSL authentication. If the pcertificate is not specified then
  ///          client will omit authentication step.
  ///          - ServerCertificateName - name of the server certificate which is expected during SSL handshake. If the remote server
  ///          certificate name doesn't much the value of ServerCertificateName property, the authentication exception will be
  ///          thrown.
  ///          - CheckCertificateRevocation - if the remote certificate must be checked during TLS handshake to assure that
  ///          certificate has not been revoked by the CA or not.
  ///          - EnabledSslProtocols - allows to specify specific SSL/TLS protocol to be used for TLS secured connection.
  /// </pre>
  /// </summary>
  public class TlsClientSupport : TlsSupport
  {
    public const string TlsClientConfigurationKey = "tls-client-settings";
    internal override string CertificateName
    {
      get
      {
        // A null name is reported as empty, so callers of CertificateName never see null.
        if (certName == null)
          return string.Empty;
        return certName;
      }
    } 

    /// <summary>
    /// The connection object to which this TLS support belongs.
    /// </summary>
    private CommonConnection conn;
    /// <summary>
    /// The collection Of client X509 certificates.
    /// </summary>
    private X509CertificateCollection certs = null;
    /// <summary>
    /// Full server certificate name.
    /// </summary>
    private string certName = "";
    /// <summary>
    /// Set when the host name check was configured before a connection was attached; the name is
    /// then taken from the host of the connection when it is attached.
    /// </summary>
    private bool certNameFromHost = false;
    /// <summary>
    /// Indicates if the CRL checking be performed.
    /// </summary>
    private bool checkCertificateRevocation = false;
    /// <summary>
    /// The protocol version to use
    /// </summary>
    private SslProtocols sslProtocols = (SslProtocols)Torravan.Configuration.PsdkCustomization.TLSClientVersion;

    /// <summary>
    /// Default netwotk level client TLS support constructor.
    /// </summary>
    public TlsClientSupport()
    {     
    }

    /// <summary>
    /// Newtwork level client TLS support constructor that takes CommonConnection object.
    /// </summary>
    /// <param name="pConn">the connection object to which this TLS support belongs.</param> 
    internal TlsClientSupport(CommonConnection pConn)
    {
      conn = pConn;
    }

    /// <summary>
    /// Set connection object to this TLS support.
    /// </summary>
    /// <param name="pConn">the connection object to which this TLS support belongs.</param>      
    internal void SetConnection(CommonConnection pConn)
    {
      conn = pConn;
      if (certNameFromHost)
      {
        certName = conn.Host;
        certNameFromHost = false;
      }
    }

    /// <summary>
    /// Indicates if client is a server side connection.
    /// </summary>
    protected override bool IsServerSideConnection
    {
         get
         {
            // A support object with no connection attached is treated as client side.
            if (conn == null)
            {
               return false;
            }
            return conn.IsServerConnection;
         }
    }

    // **************************** Internal Functionality ********************

    protected override string ConnInfo
    {
      get 
      {
        if (conn == null)
        {
          return "<null>";
        }
        return conn.LogObject;
      }
    }

    internal override bool CanChangeTLSValue()
    {
      // Settings are locked while the connection is in any state other than Closed; with no
      // connection they can always change.
      if (conn != null && conn.State != ConnectionState.Closed)
      {
        return false;
      }
      return true;
    }

    internal override bool RemoteCertificateRequired()
    {
      // On the client side the server must always present a certificate.
      return true;
    }

    /// <summary>
    /// The collection Of client X509 certificates.
    /// </summary>
    public X509CertificateCollection ClientCertificates
    {
      get { return certs; }
      set
      {
        if (!CanChangeTLSValue())
        {
          throw new ConnectionSSLException("ClientCertificates can be changed in Closed state only");
        }
        // Null clears the client certificate; a non-null collection must hold exactly one non-null
        // certificate.
        if (value != null)
        {
          if (value.Count == 0)
          {
            throw new ArgumentException("Collection of certificates cannot be empty");
          }
          if (value.Count > 1)
          {
            throw new ArgumentException("Collection of certificates cannot contain more than one element");
          }
          if (value[0] == null)
          {
            throw new ArgumentNullException("ClientCertificates");
          }
        }

        certs = value;
      }
    }

    /// <summary>
    /// Server X509 certificate distinguished name.
    /// </summary>
    public string ServerCertificateName
    {
      get 
      { 
        return certName;
      }

      set 
      {
        if (!CanChangeTLSValue())
        {
          throw new ConnectionSSLException("ServerCertificateName can be changed in Closed state only");
        }
        certName = value;
        certNameFromHost = false;
      }
    }

    internal override bool ShouldCheckCN()
    {
      // An empty or null expected name turns off the server name check.
      if (string.IsNullOrEmpty(certName))
        return false;
      else
        return true;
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
    /// Get TLS specific configuration values from the ConnectionConfiguration object.
    /// </summary> 
    /// <param name="config">
    /// Reference to IConnectionConfiguration object
    /// </param>
    public override void Configure(IConnectionConfiguration config)
    {
      // Server-side connections take their TLS settings from TlsServerSupport, so this client
      // configuration is skipped.
      if (IsServerSideConnection)
      {
        return;
      }

      // When skipCheckForOpenedConnection is true, the Closed-state check is bypassed and settings
      // are applied to a live connection.
      if(!config.GetBoolean("skipCheckForOpenedConnection", false))
      if (!CanChangeTLSValue())
      {
          // Unlike the server side, a client in the wrong state only logs a warning and keeps its
          // old settings.
          Logger.WarnFormat("new TLS configuration can not be applied in {0} state", conn.State);
          return;
      }

      base.Configure(config);

      // The protocol default comes from the field initializer and is only replaced if the
      // configuration supplies a version.
      SetSslProtocolVertion(config, ref sslProtocols);

      // An explicit certificate_name takes priority; otherwise tls-target-name-check set to true
      // or "host" makes the host name the expected server name.
      if (config.GetOption("certificate_name") != null)
      {
        certName = config.GetOption("certificate_name");
        certNameFromHost = false;
      }
      else
      {
        if (config.GetBoolean("tls-target-name-check", false)
          || config.GetOption("tls-target-name-check") != null && config.GetOption("tls-target-name-check").ToLower() == "host")
        {
          // Without a connection attached yet, the host is taken when one is attached.
          certNameFromHost = conn == null;
          if (conn != null)
          {
            certName = conn.Host;
          }
        }
      }

      // The 'tls-cert' overrides the 'certificate'
      string certPath = config.GetOption("tls-cert");
      // An empty tls-cert counts as absent, so the certificate option is used instead.
      if (certPath == null || certPath.Length == 0)
      {
        certPath = config.GetOption("certificate");
      }

      if (certPath != null)
      {
        // A path to an existing file is loaded as a certificate file; any other value is looked up
        // in the certificate store.
        if (File.Exists(certPath))
        {
          // load X509 certificate from the file
          string certPass = config.GetOption("certificate_pwd");
          certs = new X509CertificateCollection();
          X509Certificate2 cert = null;
          if (certPass != null)
          {
            cert = new X509Certificate2(certPath, certPass);
          }
          else
          {
            cert = new X509Certificate2(certPath);
          }
          // The certificate is validated before it is added, so an expired or not yet valid file
          // certificate never reaches certs when TLS is on.
          CheckClientCertificate(cert, certPath);
          certs.Add(cert);

          if (Logger.IsDebugEnabled)
          {
              Logger.DebugFormat("Client certificate '{0}' has been loaded successfully.", certPath);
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
          // load X509 certificate from the store
          X509Certificate2 cert = FindCertificate(certPath);
          // A store lookup that finds nothing throws here when TLS is on; with TLS off, certs
          // keeps its previous value.
          CheckClientCertificate(cert, certPath);
          if (cert != null)
          {
            certs = new X509CertificateCollection();
            certs.Add(cert);
          }
        }
      }

      // Keeps certName non-null so ShouldCheckCN and the handshake can read its Length.
      if (certName == null)
      {
        certName = "";
      }
      else if (Logger.IsDebugEnabled)
      {
          Logger.DebugFormat("Server certificate name='{0}'", certName);
      }

      // tls-crl only changes revocation checking when present; otherwise the current value stays.
      if (config.GetOption("tls-crl") != null)
      {
        checkCertificateRevocation = config.GetBoolean("tls-crl", checkCertificateRevocation);
      }
    }

    private void CheckClientCertificate(System.Security.Cryptography.X509Certificates.X509Certificate cert, string thumbprint)
    {
      // With TLS off, a missing or out-of-date certificate is accepted without error.
      if (!tlsEnabled) return;

      if (cert == null)
      {
        if (Logger.IsWarnEnabled)
        {
            Logger.Warn(string.Format("Can't find certificate with thumbprint [{0}]. ", thumbprint));
        }

        throw new ConnectionSSLException("Client certificate is not available. ");
      }

      //to prevent cases when the certificates didn't contain dates and method GetExpirationDateString() returns empty string
      //this case previously caused System.FormatExeption
      try
      {
        // A certificate whose date string cannot be parsed is logged and allowed, not rejected.
        DateTime expDate = Convert.ToDateTime(cert.GetExpirationDateString());
        if (expDate.ToUniversalTime() < DateTime.UtcNow )
        {
          if (Logger.IsWarnEnabled)
          {
              Logger.Warn(string.Format("TLS Warning: Client certificate is expired. Last valid date was [{0}].",
                                                cert.GetExpirationDateString()));
              }
          throw new ConnectionSSLException("Client certificate is expired.");
        }
      }
      catch (FormatException)
      {
        if (Logger.IsWarnEnabled)
        {
            Logger.Warn(string.Format("TLS Warning: Client certificate has no valid expiration date string: {0}.",
                                                  cert.GetExpirationDateString()));
        }
      }

      //to prevent cases when the certificates didn't contain dates and method GetEffectiveDateString() returns empty string
      //this case previously caused System.FormatExeption
      try
      {
        // A certificate whose start date is still ahead is rejected, the same as an expired one.
        if (Convert.ToDateTime(cert.GetEffectiveDateString()).ToUniversalTime() > DateTime.UtcNow)
        {
          if (Logger.IsWarnEnabled)
          {
              Logger.Warn(string.Format("TLS Warning: Client certificate is not valid yet. It will be valid from [{0}]. ",
                                                cert.GetEffectiveDateString()));
          }
          throw new ConnectionSSLException("Client certificate is not valid yet.");
        }
      }
      catch (FormatException)
      {
        if (Logger.IsWarnEnabled)
        {
            Logger.Warn(string.Format("TLS Warning: Client certificate has no valid effective date string: {0}. ",
                                                cert.GetEffectiveDateString()));
        }
      }
    }

    /// <summary>
    /// Authenticate ssl connection as client side.
    /// </summary>
    internal override void Authenticate(SslStream ssl, TimeSpan timeOut)
    {
      if (Logger.IsDebugEnabled)
      {
          Logger.Debug(string.Format("TLS version enabled : {0}", Torravan.Configuration.PsdkCustomization.Utils.GetSslProtocolsStr(sslProtocols, true)));
          Logger.Debug(string.Format("TLS authentication as client has started... <TLS Version='{2}'>.<TargetHost={0}>.<CheckRevocation={1}>",
                                string.IsNullOrEmpty(certName) ? "null" : certName, checkCertificateRevocation, Torravan.Configuration.PsdkCustomization.Utils.GetSslProtocolsStr(sslProtocols, true)));
    }
     
      try
      {
        // Starts as true and is cleared only by the completion callback, so Wait returning after
        // timeOut leaves it true.
        bool timeout = true;
        object lockObject = new object();
        Exception sslException = null;
          
        // The lock is taken before the handshake begins, so the callback cannot Pulse before Wait
        // is waiting and the signal is not lost.
        lock(lockObject)
        {
            ssl.BeginAuthenticateAsClient(certName, certs, sslProtocols, checkCertificateRevocation, (IAsyncResult ar) =>
            {
                try
                {
                    ssl.EndAuthenticateAsClient(ar);
                }
                catch(Exception ex)
                {
                    if (Logger.IsDebugEnabled)
                    {
                        Logger.DebugFormat("TLS authentication as client has failed with reason: {0}. Description: '{1}'", ex.GetType().FullName, ex.Message);
                    }

                    // The exception is stored here and rethrown on the calling thread, because an
                    // exception thrown in the callback would not reach the caller.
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

        if (sslException != null)
        {
            // Keeps the callback's stack trace when the exception is rethrown on this thread.
            ExceptionExtention.PreserveStackTrace(sslException);
            throw sslException;
        }


        // The timeout is checked after sslException, so a handshake that failed in time reports
        // its real error.
        if (timeout == true)
        {
            throw new ConnectionSSLException
               (string.Format("TLS client authentication failed due to timeout [{0}] ms", timeOut.TotalMilliseconds));
        }

        if (Logger.IsDebugEnabled)
        {
            Logger.DebugFormat(
              "TLS authentication as client has finished... \n[<Authenticated={0}>,<Mutual={1}>" +
              "<Encrypted={2}>,<Protocol={3}>,<Hash={4}, shtrength={5}>,<Cipher={6}, strength={7}>,<KeyExcahnge={8}, strength={9}>]",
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
      catch (IOException ioe)
      {
        if (Logger.IsDebugEnabled)
        {
            Logger.Debug(string.Format("TLS authentication as client is failed with error:{0}", ioe));
        }

        // I/O failures during the handshake reach callers as ConnectionSSLException, with the
        // original as inner exception.
        throw new ConnectionSSLException(ioe.Message, ioe);
      }
      catch (Exception ex)
      {
        if (Logger.IsDebugEnabled)
        {
            Logger.Debug(string.Format("TLS authentication as client is failed with error:{0}{1}",
              ex, ex.InnerException == null ? "" : string.Format("\nInnner exeption: {0}", ex.InnerException)));
        }
        throw;
      }
    }

    /// <summary>
    /// Dispose TLS support object.
    /// </summary>
    public override void Dispose()
    {
      // Clears the client certificate collection and detaches the connection; the certificates are
      // not disposed here.
      conn = null;
      if (certs != null)
      {
        certs.Clear();
      }
      certs = null;
    }
  }
}
