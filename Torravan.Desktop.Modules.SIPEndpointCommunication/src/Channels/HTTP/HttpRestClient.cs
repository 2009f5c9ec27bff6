/*
 * Keeps one persistent TCP connection, optionally wrapped in TLS, to a single host and port, and
 * sends serialized HTTP requests over it one at a time. Start only stores settings: the first
 * Request opens the socket, the TLS handshake runs once per connection, and any failure during a
 * request releases the connection so the next call reconnects. The security level sets how
 * strictly the server certificate is checked and whether a client certificate is taken from the
 * current user's store. Level 3 and above also match the server subject against the current user's
 * directory attributes.
 */
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

using Torravan.Platform.Commons.Logging;
using ILogger = Torravan.Platform.Commons.Logging.ILogger;

namespace Torravan.Desktop.Modules.SIPEndpointCommunication.Channels.HTTP
{
    public class HttpRestClient : IHttpRestClient, IDisposable
    {
        private IUnityContainer _container;
        private ILogger _logger;
        private string _host;
        private int _port;
        private bool _isHttps;
        private bool _isIpV6;
        /// <summary>
        /// 0 accepts any server certificate; above 0, TLS policy errors are rejected; above 1, a
        /// client certificate is offered; above 2, the server subject is checked too. Exactly 2
        /// also allows a client certificate search by issuer name.
        /// </summary>
        private int   _securityLevel;
        private string _certificateSearchValue;
        private string _agentEmailAddress;
        private string _subjectCriteria;
        /// <summary>
        /// Comma-separated list paired by position with _subjectCriteria; each entry is a user
        /// property name, optionally followed by ".field".
        /// </summary>
        private string _subjectMatchingProperties;
        /// <summary>
        /// Built by CheckSecurityCriteria as lower-cased (subject label, property spec) pairs and
        /// read in order by ServerCertificateSubjectValid.
        /// </summary>
        private List<KeyValuePair<string, string>> _subjectCriteriaList;

        /// <summary>
        /// Static, so a certificate found by any instance is shared by all instances and kept
        /// across connections.
        /// </summary>
        private static X509Certificate2 _clientCert;

        private bool _started;
        private TcpClient _tcpClient;
        private Stream _stream;
        /// <summary>
        /// Set after a completed TLS handshake on the current connection and cleared when the
        /// connection is released, so a new connection handshakes again.
        /// </summary>
        private bool _handshakeDone;
        /// <summary>
        /// Serializes Request calls, which share one socket and stream and read each response until
        /// it is complete.
        /// </summary>
        private object _requestLock = new object();

        public HttpRestClient(IUnityContainer container, ILogger logger)
        {
            _logger = logger.CreateChildLogger("HttpRestClient");
            _logger.Debug("HttpRestClient()");
            _container = container;
        }

        /// <summary>
        /// Releases the connection only when Start has been called and Stop has not.
        /// </summary>
        public void Dispose()
        {
            if (_started)
                Stop();
        }

        public string Host
        {
            get { return _host; }
        }

        public int Port
        {
            get { return _port; }
        }

        /// <summary>
        /// Searches the current user's personal store with validOnly set to true, so only
        /// certificates that pass validation are returned. The first match that holds a private key
        /// becomes the shared client certificate. Returns false for empty text, no match, or
        /// matches without a private key.
        /// </summary>
        private bool FindCertificate(X509FindType type, string text)
        {
            if (string.IsNullOrEmpty(text))
                return false;
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            _logger.InfoFormat("FindCertificate in store: {0} -- location: {1} -- type: {2} -- text: {3}",
                store.Name, store.Location.ToString(), type.ToString(), text);
            X509Certificate2Collection foundCerts = store.Certificates.Find(type, text, true);
            if (foundCerts == null || foundCerts.Count == 0)
            {
                store.Close();
                _logger.Debug("FindCertificate() -- Certificate not found!!!");
                return false;
            }
            foreach (X509Certificate2 cert in foundCerts)
            {
                _logger.Info("FindCertificate() -- Certificate found");
                _logger.InfoFormat("    Certificate thumbprint: {0}", cert.Thumbprint);
                _logger.InfoFormat("    Certificate issuer name: {0}", cert.Issuer);
                _logger.InfoFormat("    Certificate serial number: {0}", cert.SerialNumber);
                if (cert.HasPrivateKey)
                {
                    store.Close();
                    _clientCert = cert;
                    return true;
                }
                else
                    _logger.Info("FindCertificate() -- Certificate found without Private Key (Rejected)!!!");
            }
            return false;
        }

        /// <summary>
        /// Scans the same store without any validity filter to locate a certificate that the strict
        /// search skipped, then logs its verification result, chain errors and details. It returns
        /// true when one is found but never assigns _clientCert, so it does not change which
        /// certificate is offered.
        /// </summary>
        private bool FindInvalidCertificate(X509FindType type, string text)
        {
            if (string.IsNullOrEmpty(text))
                return false;
            X509Certificate2 cert = null;
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);

            _logger.InfoFormat("FindInvalidCertificate in store: {0} -- location: {1} -- type: {2} -- text: {3}",
                store.Name, store.Location.ToString(), type.ToString(), text);

            foreach (X509Certificate2 c in store.Certificates)
            {
                if (type == X509FindType.FindByThumbprint)
                {
                    if (c.Thumbprint == text)
                    {
                        cert = c;
                        break;
                    }
                }
                else if (type == X509FindType.FindByIssuerName)
                {
                    if (c.Issuer.IndexOf(text) > 0)
                    {
                        cert = c;
                        break;
                    }
                }
                else if (type == X509FindType.FindBySubjectName)
                {
                    if (c.Subject.IndexOf(text) > 0)
                    {
                        cert = c;
                        break;
                    }
                }
            }
            if (cert != null)
            {
                _logger.Info("FindInvalidCertificate() -- Invalide certificate found");
                _logger.InfoFormat("    Certificate verified: {0}", cert.Verify().ToString());
                try
                {
                    var chain = new X509Chain();
                    // Build runs chain validation only so that its result and each chain status
                    // can be logged; a throw here is logged and does not stop the details below.
                    bool valid = chain.Build(cert);
                    _logger.InfoFormat("    Certificate chain.Build(): {0}", valid);
                    if (!valid)
                    {
                        foreach (X509ChainStatus status in chain.ChainStatus)
                        {
                            _logger.InfoFormat("        Chain error: {0} -- {1}", status.Status, status.StatusInformation);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    _logger.Info("FindInvalidCertificate() -- chain.Build() Exception: " + ex.Message);
                }
                _logger.InfoFormat("    Certificate thumbprint: {0}", cert.Thumbprint);
                _logger.InfoFormat("    Certificate issuer name: {0}", cert.Issuer);
                _logger.InfoFormat("    Certificate subject: {0}", cert.Subject);
                _logger.InfoFormat("    Certificate serial number: {0}", cert.SerialNumber);
                _logger.InfoFormat("    Certificate has private key: {0}", cert.HasPrivateKey.ToString());
                _logger.InfoFormat("    Certificate not before: {0}", cert.NotBefore.ToString());
                _logger.InfoFormat("    Certificate not after: {0}", cert.NotAfter.ToString());                return true;
            }
            return false;
        }

        /// <summary>
        /// Records the settings and marks the client started without connecting, since Request
        /// opens the connection on first use. Calling it again does not close an existing
        /// connection, but it does clear the handshake flag.
        /// </summary>
        public void Start(string host
                        , int port
                        , string protocol
                        , bool isIpV6
                        , int securityLevel
                        , string certificateSearchValue
                        , string agentEmailAddress
                        , string subjectCriteria
                        , string subjectMatchingProperties)
        {
            _logger.InfoFormat("Start() -- protocol: {0}", protocol);
            _host = host;
            _port = port;
            // Only the exact lower-case string "https" selects TLS; any other value means plain
            // TCP.
            _isHttps = protocol == "https";
            _isIpV6 = isIpV6;
            _securityLevel = securityLevel;
            _certificateSearchValue = certificateSearchValue;
            _agentEmailAddress = agentEmailAddress;
            _subjectCriteria = subjectCriteria;
            _subjectMatchingProperties = subjectMatchingProperties;
            _handshakeDone = false;
            _started = true;
        }

        public void Stop()
        {
            _logger.InfoFormat("Stop()");
            _started = false;
            ReleaseTcpClient();
        }

        /// <summary>
        /// Resolves the host and connects synchronously; on a socket error _tcpClient stays null,
        /// and the exception is logged and rethrown to Request.
        /// </summary>
        private void CreateTcpClient()
        {
            try
            {
                _tcpClient = new TcpClient(_host, _port); 
            }
            catch (SocketException sockEx)
            {
                _tcpClient = null;
                _logger.InfoFormat("CreateTcpClient() -- SocketException: {0}", sockEx);
                throw;
            }
        }

        /// <summary>
        /// Shuts down and closes the socket, the plain or TLS stream and the client, then clears
        /// the handshake flag so the next request opens a fresh connection. Does nothing when no
        /// client exists.
        /// </summary>
        private void ReleaseTcpClient()
        {
            if (_tcpClient != null)
            {
                if (_tcpClient.Client.Connected)
                {
                    _tcpClient.Client.Shutdown(SocketShutdown.Both);
                    _tcpClient.Client.Disconnect(false);
                    _tcpClient.Client.Close();
                }
                if (_stream != null)
                    _stream.Close();
                _stream = null;
                _tcpClient.Close();
                _tcpClient = null;
                _handshakeDone = false;
            }
        }

        /// <summary>
        /// Looks up the logged-on user in the current domain and returns each non-COM directory
        /// attribute as a lower-cased, trimmed name/value pair, with multiple values joined by ";".
        /// Returns null when the user or its directory entry is not found.
        /// </summary>
        public static Dictionary<string, string> GetCurrentUserProperties(ILogger logger)
        {
            logger.Info("GetCurrentUserProperties()");
            Dictionary<string, string> properties = null;
            PrincipalContext pct = new PrincipalContext(ContextType.Domain);
            UserPrincipal up = UserPrincipal.FindByIdentity(pct, System.Environment.UserName);
            if (up != null && up.GetUnderlyingObjectType() == typeof(DirectoryEntry))
            {
                DirectoryEntry de = up.GetUnderlyingObject() as DirectoryEntry;
                if (de != null)
                {
                    properties = new Dictionary<string, string>();
                    PropertyCollection pc = de.Properties;
                    StringBuilder sb = new StringBuilder("UserPrincipal Properties:\n");
                    foreach (string name in pc.PropertyNames)
                    {
                        string val = "";
                        PropertyValueCollection attribute = pc[name];
                        Type t = attribute.Value.GetType();
                        if (t.IsCOMObject == false)
                        {
                            foreach (object value in attribute)
                            {
                                val += (Convert.ToString(value) + ";");
                            }
                            // Drops the ";" added after the last value, so values "a" and "b" give
                            // "a;b".
                            val = val.Substring(0, val.Length - 1);
                            // Lower-casing names and values lets later comparisons with the
                            // lower-cased certificate fields ignore case.
                            properties.Add(name.ToLower().Trim(), val.ToLower().Trim());
                            sb.AppendLine("    " + name + ": " + val);
                        }
                    }
                    logger.Info(sb.ToString());
                }
            }
            if (properties == null || properties.Count == 0)
                logger.Warn("GetCurrentUserProperties() -- no properties found!!!");
            return properties;
        }

        /// <summary>
        /// Above level 1, both comma lists must be non-empty and have the same number of entries,
        /// and they are paired by position: "CN, O" with "mail, company" gives (cn, mail) and (o,
        /// company). At level 1 or below it returns true without building the list.
        /// </summary>
        private bool CheckSecurityCriteria()
        {
            _logger.InfoFormat("CheckSecurityCriteria() -- securityLevel: {0}", _securityLevel.ToString());
            bool valid = true;
            if (_securityLevel > 1)
            {
                _logger.InfoFormat("CheckSecurityCriteria() -- subjectCriteria: {0}, subjectMatchingProperties: {1}",
                                    _subjectCriteria, _subjectMatchingProperties);
                valid = !string.IsNullOrEmpty(_subjectCriteria) && !string.IsNullOrEmpty(_subjectMatchingProperties);
                if (valid)
                {
                    string[] criteria = _subjectCriteria.Split(',');
                    string[] matchingProperties = _subjectMatchingProperties.Split(',');
                    valid = criteria.Length == matchingProperties.Length;
                    if (valid)
                    {
                        _subjectCriteriaList = new List<KeyValuePair<string, string>>();
                        for (int nI = 0; nI < criteria.Length; nI++)
                        {
                            KeyValuePair<string, string> valuePair = new KeyValuePair<string, string>(
                                criteria[nI].ToLower().Trim(), matchingProperties[nI].ToLower().Trim());
                            _subjectCriteriaList.Add(valuePair);
                        }
                    }
                }
            }
            if (!valid)
                _logger.Warn("Invalid certificate subject validation criteria!!!");
            return valid;
        }

        /// <summary>
        /// Splits the subject distinguished name into lower-cased (label, value) pairs, then
        /// requires each criteria pair, in order, to match a field. A plain property spec must
        /// equal the field value exactly, while "property.field" looks for "field=value" inside the
        /// property text. Returns false for an empty subject, missing user properties, no parsable
        /// fields, or the first criterion without a match.
        /// </summary>
        private bool ServerCertificateSubjectValid(string subject)
        {
            _logger.Info("ServerCertificateSubjectValid() -- subject: " + subject);
            bool valid = false;
            if (!string.IsNullOrEmpty(subject))
            {
                Dictionary<string, string> properties = GetCurrentUserProperties(_logger);
                if (properties != null)
                {
                    #region fill list of subject fieldname and values (label, value)
                    List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
                    // Pieces without "=" (or starting with it) are ignored; values are lower-cased
                    // but labels are kept in subject order.
                    string[] values = subject.Split(',');
                    foreach (string value in values)
                    {
                        int pos = value.IndexOf('=');
                        if (pos > 0)
                        {
                            string label = value.Substring(0, pos).ToLower().Trim();
                            string val = value.Substring(pos + 1, value.Length - (pos + 1));
                            fields.Add(new KeyValuePair<string, string>(label, val.ToLower().Trim()));
                        }
                    }
                    #endregion fill list of subject fieldname and values (label, value)

                    if (fields.Count == 0)
                        _logger.Info("ServerCertificateSubjectValid() -- No fields to validate found in subject!!!");
                    else
                    {
                        // Each criterion is searched only among fields after the one matched by
                        // the previous criterion, so the criteria must appear in the same order as
                        // in the subject.
                        int startSearch = 0;
                        foreach (KeyValuePair<string, string> criteriaPair in _subjectCriteriaList)
                        {
                            valid = false;
                            string criteriaLabel = criteriaPair.Key;
                            for (int nI = startSearch; nI < fields.Count; nI++)
                            {
                                if (criteriaLabel == fields[nI].Key)
                                {
                                    string criteriaMatch = criteriaPair.Value;
                                    string fieldMatch = string.Empty;
                                    // For the spec "memberof.cn" and subject field cn=sales, the
                                    // user property "memberof" is searched for the text
                                    // "cn=sales".
                                    int dotPos = criteriaMatch.IndexOf('.');
                                    if (dotPos > 0)
                                    {
                                        fieldMatch = criteriaMatch.Substring(dotPos + 1);
                                        criteriaMatch = criteriaMatch.Substring(0, dotPos);
                                    }
                                    if (properties.ContainsKey(criteriaMatch))
                                    {
                                        string valueMatch = fields[nI].Value;
                                        string propertyMatch = properties[criteriaMatch];
                                        if (string.IsNullOrEmpty(fieldMatch))
                                        {
                                            if (propertyMatch == valueMatch)
                                            {
                                                startSearch = nI + 1;
                                                valid = true;
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            valueMatch = string.Format("{0}={1}", fieldMatch, valueMatch);
                                            if (propertyMatch.IndexOf(valueMatch) >= 0)
                                            {
                                                startSearch = nI + 1;
                                                valid = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            // The first criterion with no match ends the search and leaves the
                            // result false.
                            if (!valid)
                            {
                                _logger.InfoFormat("ClientCertificateSubjectValid() -- no matching value for subject field '{0}'!!!", criteriaLabel);
                                break;
                            }
                        }
                    }
                }
            }
            return valid;
        }

        /// <summary>
        /// Level 0 accepts any server certificate. Above 0, a missing certificate or a name
        /// mismatch fails, and chain errors fail unless every chain status is
        /// RevocationStatusUnknown, so an unreachable revocation check alone does not block the
        /// connection. Above level 2, the subject must also pass the configured criteria.
        /// </summary>
        private bool ServerValidationCallback(object sender, X509Certificate certificate, X509Chain chain,
                                SslPolicyErrors sslPolicyErrors)
        {
            if (_securityLevel > 0)
            {
                if (sslPolicyErrors != SslPolicyErrors.None)
                {
                    _logger.Info(string.Format("ServerValidationCallback: {0}", sslPolicyErrors));
                    if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateNotAvailable) != 0
                        || certificate == null)
                    {
                        _logger.Warn("Server's certificate not available. End communication ...\n");
                        return false;
                    }
                    if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateChainErrors) != 0)
                    {
                        // Stays true only when every chain status is RevocationStatusUnknown, or
                        // when the status list is empty.
                        bool unknown = true;
                        foreach (X509ChainStatus status in chain.ChainStatus)
                        {
                            if (status.Status != X509ChainStatusFlags.RevocationStatusUnknown)
                                unknown = false;
                            _logger.Info("\t" + status.Status);
                            _logger.Info("\tStatus information: " + status.StatusInformation);
                        }
                        if (!unknown)
                        {
                            _logger.InfoFormat("Server's certificate validation failed. End communication ...\n");
                            return false;
                        }
                    }
                    if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateNameMismatch) != 0)
                    {
                        _logger.InfoFormat("Server's name mismatch. End communication ...\n");
                        return false;
                    }
                }
                // The criteria lists are parsed again on each handshake, right before they are
                // used for matching.
                if (_securityLevel > 2 && certificate != null)
                {
                    if (!CheckSecurityCriteria())
                        return false;
                    if (!ServerCertificateSubjectValid(certificate.Subject))
                    {
                        _logger.Warn("Server's certificate subject validation failed. End communication ...\n");
                        return false;
                    }
                }
            }
            _logger.InfoFormat("Server's authentication succeeded ...\n");
            return true;
        }

        /// <summary>
        /// Registered as a callback only above level 1. It tries the thumbprint, then the subject
        /// name, then the agent e-mail address as a subject, and at exactly level 2 the issuer
        /// name. The later scans only log diagnostics. The return value is always the static
        /// _clientCert, which can be null or a certificate found on an earlier call.
        /// </summary>
        public X509Certificate SelectLocalCertificate(object sender, string targetHost,
                                        X509CertificateCollection localCertificates, X509Certificate remoteCertificate,
                                        string[] acceptableIssuers)
        {
            bool certificateFound = false;
            if (_securityLevel > 1)   // look firstly for the certificate thumbprint
                certificateFound = FindCertificate(X509FindType.FindByThumbprint, _certificateSearchValue);
            if (!certificateFound)
            {
                if (_securityLevel > 1)
                {
                    certificateFound = FindCertificate(X509FindType.FindBySubjectName, _certificateSearchValue);
                    if (!certificateFound && !string.IsNullOrEmpty(_agentEmailAddress))
                        certificateFound = FindCertificate(X509FindType.FindBySubjectName, _agentEmailAddress);
                }
                if (!certificateFound && _securityLevel == 2)
                    certificateFound = FindCertificate(X509FindType.FindByIssuerName, _certificateSearchValue);
                if (!certificateFound && _securityLevel > 1)
                {
                    certificateFound = FindInvalidCertificate(X509FindType.FindByThumbprint, _certificateSearchValue);
                    if (!certificateFound)
                    {
                        certificateFound = FindInvalidCertificate(X509FindType.FindBySubjectName, _certificateSearchValue);
                        if (!certificateFound)
                            certificateFound = FindInvalidCertificate(X509FindType.FindBySubjectName, _agentEmailAddress);
                        if (!certificateFound)
                            certificateFound = FindInvalidCertificate(X509FindType.FindByIssuerName, _certificateSearchValue);
                    }
                }
            }
            return _clientCert;
        }

        /// <summary>
        /// Returns false until the blank line after the headers has arrived, then true once the
        /// body holds Content-Length bytes. If headers end at index 100, bodyStart is 104, and with
        /// Content-Length 20 at least 124 bytes are needed. Without a parsable Content-Length it
        /// returns true as soon as the headers end.
        /// </summary>
        private static bool IsResponseComplete(byte[] data, int length)
        {
            // ASCII decoding gives one char per byte, so string positions equal byte counts and
            // can be compared directly with Content-Length.
            string text = Encoding.ASCII.GetString(data, 0, length);
            int headerEnd = text.IndexOf("\r\n\r\n");
            if (headerEnd < 0)
                return false;
            string headers = text.Substring(0, headerEnd).ToLower();
            int bodyStart = headerEnd + 4;
            // The leading CRLF skips the status line and matches only at the start of a header
            // line; lower-casing the headers makes the name match ignore case.
            int pos = headers.IndexOf("\r\ncontent-length:");
            if (pos >= 0)
            {
                int valueStart = pos + "\r\ncontent-length:".Length;
                int lineEnd = headers.IndexOf("\r\n", valueStart);
                string value = lineEnd < 0 ? headers.Substring(valueStart) : headers.Substring(valueStart, lineEnd - valueStart);
                int contentLength;
                if (int.TryParse(value.Trim(), out contentLength))
                    return length - bodyStart >= contentLength;
            }
            return true;
        }

        /// <summary>
        /// Negotiates TLS 1.0, 1.1 or 1.2, checks the server certificate name against host, and
        /// requests revocation checking. No client certificate collection is passed, so any client
        /// certificate comes from the selection callback.
        /// </summary>
        private static void ClientSideHandshake(SslStream sslStream, string host)
        {
            SslProtocols sslProtocols = SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12;
            bool checkforRevocation = true;
            sslStream.AuthenticateAsClient(host,
                                null,
                                sslProtocols,
                                checkforRevocation);
        }

        /// <summary>
        /// Sends one request over the shared connection and returns the parsed reply, or null when
        /// nothing was read. It connects on demand, completes the TLS handshake once per
        /// connection, reads until IsResponseComplete, the peer closes, or a read error occurs, and
        /// drops the connection on any failure before rethrowing.
        /// </summary>
        public IHttpResponse Request(IHttpRequest request)
        {
            try
            {
                // The lock is held for the whole exchange so concurrent callers cannot interleave
                // writes and reads on the shared stream.
                System.Threading.Monitor.Enter(_requestLock);
                IHttpResponse response = null;
                try
                {
                    if (_tcpClient == null)
                        CreateTcpClient();
                    if (_isHttps && !_handshakeDone)
                    {
                        // leaveInnerStreamOpen is true, so the network stream stays open and
                        // ReleaseTcpClient closes it along with the client; server validation
                        // always runs in ServerValidationCallback.
                        var sslStream = new SslStream(_tcpClient.GetStream(),
                            true,
                            // Validate Server certificate
                            new RemoteCertificateValidationCallback(ServerValidationCallback),
                            // Select Client Certificate
                            _securityLevel > 1 ? new LocalCertificateSelectionCallback(SelectLocalCertificate) : null
                            );

                        ClientSideHandshake(sslStream, _host);
                        _handshakeDone = true;
                        _stream = sslStream;
                    }
                    else if (!_isHttps)
                        _stream = _tcpClient.GetStream();

                    #region send request
                    // Five-second timeouts; a read that times out inside the receive loop ends
                    // reading with whatever has arrived.
                    _stream.WriteTimeout = 5000;
                    _stream.ReadTimeout = 5000;
                    byte[] byteData = Encoding.UTF8.GetBytes(request.ToString()); // to byte
                    _stream.Write(byteData, 0, byteData.Length);
                    #endregion send request

                    #region receive response

                    // Starts at the socket's receive buffer size and doubles each time it fills,
                    // so 8192 bytes grow to 16384 and a longer response still fits.
                    byte[] data = new byte[_tcpClient.ReceiveBufferSize];
                    int numBytesRead = 0;

                    while (true)
                    {
                        try
                        {
                            if (numBytesRead == data.Length)
                                Array.Resize(ref data, data.Length * 2);
                            int bytes = _stream.Read(data, numBytesRead, data.Length - numBytesRead);
                            numBytesRead += bytes;
                            // A zero read means the server closed the connection; otherwise
                            // reading stops once the headers and the declared body length are in.
                            if (bytes == 0 || IsResponseComplete(data, numBytesRead))
                                break;
                        }
                        catch (Exception)
                        {
                            // Any read error, including a timeout, ends the loop, and the bytes
                            // read so far are still parsed.
                            break;
                        }
                    }
                    // The full buffer is decoded as UTF-8 here, while completeness was judged on
                    // an ASCII view of the same bytes.
                    string responseData = Encoding.UTF8.GetString(data, 0, numBytesRead);

                    // An empty reply produces a null response instead of a parsed object.
                    if (!string.IsNullOrEmpty(responseData))
                    {
                        response = _container.Resolve<IHttpResponse>();
                        response.Parse(responseData);
                    }
                    #endregion receive response
                }
                catch (Exception)
                {
                    // Any failure while connecting, handshaking, writing or resolving the response
                    // drops the connection so the next call starts fresh, and the exception is
                    // then rethrown.
                    ReleaseTcpClient();
                    throw;
                }
                return response;
            }
            finally
            {
                // Released in finally so an exception from the exchange does not leave the lock
                // held.
                System.Threading.Monitor.Exit(_requestLock);
            }
        }
    }

}
