/*
 * Runs an HTTP or HTTPS listener that serves one client at a time. Initialize loads the
 * application settings and, for HTTPS, selects a server certificate and subject criteria; Start
 * then opens a dual-stack TCP listener and arms an asynchronous accept. Each accepted client has
 * its address converted from IPv4-in-IPv6 form, is checked against the local-host or CIDR rules,
 * and is handed with the settings to an HTTPConnection that runs on a background thread. The
 * _hasConnection flag makes later accepts back off while a client is served, and HTTPConnection's
 * static ConnectionEvent either stops the listener or restarts the server. The CORS settings are
 * static and shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.SIPEndpointCommunication.Channels.HTTP;

namespace SIPEndpointSDKApplication.Channels.HTTP
{
    public class HTTPRestServer : IHTTPRestServer, IDisposable
    {
        /// <summary>
        /// Raised after Start succeeds, after Start fails with a socket or IO error, and after
        /// Stop, so subscribers can read Started and ErrorMessage.
        /// </summary>
        private event EventHandler _stateChanged;

        /// <summary>
        /// The event raised when state has changed
        /// </summary>
        public event EventHandler StateChanged
        {
            add { _stateChanged = (EventHandler)Delegate.Combine(_stateChanged, value); }
            remove { _stateChanged = (EventHandler)Delegate.Remove(_stateChanged, value); }
        }

        private enum CertificateFindType
        {
            Thumprint,
            Issuer,
            Subject
        }

        /// <summary>
        /// Static, so one instance's Initialize changes what CorsHeaders returns for every
        /// instance; the "*" origin is replaced by the configured policy.
        /// </summary>
        private static IDictionary<string, string> _corsHeaders = new Dictionary<string, string>()
            {
                {"Access-Control-Allow-Origin", "*"},
                {"Access-Control-Allow-Method", "POST,GET,OPTIONS"},
                {"Access-Control-Allow-Headers", "accept, content-type"}};
        private ILogger _logger;
        private bool _started;
        /// <summary>
        /// True from the moment a client is accepted until it is rejected or an error occurs; while
        /// it is true, accept callbacks do nothing.
        /// </summary>
        private bool _hasConnection;
        private string _errorMessage;
        private IHttpServiceSIPEndpoint _service;
        private bool _isHttps;
        private int _port;
        private bool _restrictedLocalHost;
        private string _ipV4AddressRange;
        private string _ipV6AddressRange;
        private string _certificateSearchValue;
        /// <summary>
        /// Above 0, the certificate search returns only certificates the store considers valid;
        /// above 1, subject criteria are required. The value is also passed to each connection.
        /// </summary>
        private int _securityLevel;
        private static string _corsPolicy;
        private TcpListener _tcpListener;
        private AsyncCallback _onAcceptConnection;
        private X509Certificate2 _serverCert;
        /// <summary>
        /// Built only when the security level is above 1, and passed to each HTTPConnection.
        /// </summary>
        private IList<KeyValuePair<string, string>> _subjectCriteria;

        public HTTPRestServer(ILogger logger)
        {
            this._logger = logger.CreateChildLogger("HTTPRestServer");
            this._logger.Info("HTTPRestServer()");
            _onAcceptConnection = new AsyncCallback(OnAcceptConnection);
            // Subscribing to a static event keeps this instance reachable until Dispose removes
            // the handler.
            HTTPConnection.ConnectionEvent += OnHttpConnection;
        }

        public static bool CorsEnabled
        {
            get { return !string.IsNullOrEmpty(_corsPolicy); }
        }

        public static string CorsPolicy
        {
            get { return _corsPolicy; }
        }

        public static IDictionary<string, string> CorsHeaders
        {
            get
            {
                // Returns null rather than an empty map when no policy is set, so callers can skip
                // the headers entirely.
                return !String.IsNullOrEmpty(_corsPolicy) ? _corsHeaders : null;
            }
        }

        /// <summary>
        /// <c>true</c> if REST API http from sip connector is now listening
        /// </summary>
        public bool Started
        {
            get
            {
                return _started;
            }
        }

        /// <summary>
        /// Error message returned when starting http failed
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
        }

        /// <summary>
        /// Finds a server certificate with a private key.
        /// </summary>
        /// <param name="type">The search type</param>
        /// <param name="text">The search value</param>
        private bool FindCertificate(X509FindType type, string text)
        {
            // Searches the current user's personal store; an empty search value returns false
            // without opening the store. The first match that has a private key is stored in
            // _serverCert and ends the search.
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);

            _logger.InfoFormat("FindCertificate in store: {0} -- location: {1} -- type: {2} -- text: {3}", store.Name,
                               store.Location.ToString(), type.ToString(), text);
            // The last argument is validOnly, so with a security level above 0 the store drops
            // certificates that fail validation.
            X509Certificate2Collection coll = store.Certificates.Find(type, text, _securityLevel > 0);

            if (coll == null || coll.Count == 0)
            {
                store.Close();
                _logger.Debug("FindCertificate() -- Certificate not found!!!");
                return false;
            }

            foreach (X509Certificate2 cert in coll)
            {
                _logger.Info("FindCertificate() -- Certificate found");
                _logger.InfoFormat("    Certificate thumbprint: {0}", cert.Thumbprint);
                _logger.InfoFormat("    Certificate issuer name: {0}", cert.Issuer);
                _logger.InfoFormat("    Certificate serial number: {0}", cert.SerialNumber);
                // A certificate without a private key cannot serve TLS, so it is logged and the
                // next match is tried.
                if (cert.HasPrivateKey)
                {
                    store.Close();
                    _serverCert = cert;
                    return true;
                }
                _logger.Info("FindCertificate() -- Certificate found without Private Key (Rejected)!!!");
            }
            store.Close();
            return false;
        }

        /// <summary>
        /// Diagnostic search: it scans every certificate with no validity filter, matching by exact
        /// thumbprint or by substring of issuer or subject. It logs verification and chain errors
        /// for the first match, never sets _serverCert, and returns true only to report that
        /// something was found.
        /// </summary>
        private bool FindInvalidCertificate(X509FindType type, string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            X509Certificate2 foundInvalidCert = null;
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);

            _logger.InfoFormat("FindInvalidCertificate in store: {0} -- location: {1} -- type: {2} -- text: {3}", store.Name,
                               store.Location.ToString(), type.ToString(), text);
            X509Certificate2Enumerator enumerator = store.Certificates.GetEnumerator();
            while (enumerator.MoveNext())
            {
                X509Certificate2 x509 = enumerator.Current;
                if (type == X509FindType.FindByThumbprint)
                {
                    if (x509.Thumbprint != text)
                    {
                        continue;
                    }
                    foundInvalidCert = x509;
                    break;
                }

                if (type == X509FindType.FindByIssuerName)
                {
                    if (x509.Issuer.IndexOf(text) <= 0)
                    {
                        continue;
                    }

                    foundInvalidCert = x509;
                    break;
                }

                if (type == X509FindType.FindBySubjectName)
                {
                    if (x509.Subject.IndexOf(text) > 0)
                    {
                        foundInvalidCert = x509;
                        break;
                    }
                }
            }

            if (foundInvalidCert != null)
            {
                _logger.Info("FindInvalidCertificate() -- Invalide certificate found");
                _logger.InfoFormat("    Certificate verified: {0}", foundInvalidCert.Verify().ToString());
                try
                {
                    // Chain building runs inside try/catch, so a failure here is only logged and
                    // the diagnostics never abort the caller.
                    X509Chain chain = new X509Chain();
                    bool chainBuild = chain.Build(foundInvalidCert);
                    _logger.InfoFormat("    Certificate chain.Build(): {0}", chainBuild);
                    if (!chainBuild)
                    {
                        foreach (X509ChainStatus chainStatus in chain.ChainStatus)
                        {
                            _logger.InfoFormat("        Chain error: {0} -- {1}", chainStatus.Status, chainStatus.StatusInformation);
                        }
                    }
                }
                catch (Exception e)
                {
                    _logger.Info("FindInvalidCertificate() -- chain.Build() Exception: " + e.Message);
                }

                _logger.InfoFormat("    Certificate thumbprint: {0}", foundInvalidCert.Thumbprint);
                _logger.InfoFormat("    Certificate issuer name: {0}", foundInvalidCert.Issuer);
                _logger.InfoFormat("    Certificate subject: {0}", foundInvalidCert.Subject);
                _logger.InfoFormat("    Certificate serial number: {0}", foundInvalidCert.SerialNumber);
                _logger.InfoFormat("    Certificate has private key: {0}", foundInvalidCert.HasPrivateKey.ToString());
                _logger.InfoFormat("    Certificate not before: {0}", foundInvalidCert.NotBefore.ToString());
                _logger.InfoFormat("    Certificate not after: {0}", foundInvalidCert.NotAfter.ToString());
                return true;
            }

            return false;
        }

        private void FindValidCertificate()
        {
            // Tried in the order thumbprint, issuer, subject; the first success leaves _serverCert
            // set and skips the rest.
            bool found = FindCertificate(X509FindType.FindByThumbprint, _certificateSearchValue);
            if (!found)
            {
                found = FindCertificate(X509FindType.FindByIssuerName, _certificateSearchValue);
                if (!found)
                {
                    found = FindCertificate(X509FindType.FindBySubjectName, _certificateSearchValue);
                }
            }

            if (!found)
            {
                // These calls only log details about a non-qualifying certificate; whatever they
                // find, the exception below is thrown whenever no valid certificate was found.
                found = FindInvalidCertificate(X509FindType.FindByThumbprint, _certificateSearchValue);
                if (!found)
                {
                    found = FindInvalidCertificate(X509FindType.FindByIssuerName, _certificateSearchValue);
                    if (!found)
                    {
                        found = FindInvalidCertificate(X509FindType.FindBySubjectName, _certificateSearchValue);
                    }
                }

                throw new Exception("No valid certificate found!!!");
            }
        }

        /// <summary>
        /// At level 1 or below nothing is checked and nothing is thrown. Above 1, both comma lists
        /// must be non-empty and equal in length and are paired by position, lowercased and
        /// trimmed: "CN, O" with "Host ,Org" gives (cn, host) and (o, org). Unequal counts throw.
        /// </summary>
        private void CheckSecurityCriteria(string subjectCriteria, string subjectMatchingProperties)
        {
            _logger.InfoFormat("CheckSecurityCriteria() -- securityLevel: {0}", _securityLevel.ToString());
            bool found = true;

            if (_securityLevel > 1)
            {
                _logger.InfoFormat("CheckSecurityCriteria() -- subjectCriteria: {0}, subjectMatchingProperties: {1}", subjectCriteria, subjectMatchingProperties);
                found = !string.IsNullOrEmpty(subjectCriteria) && !string.IsNullOrEmpty(subjectMatchingProperties);

                if (found)
                {
                    string[] arrCriterias = subjectCriteria.Split(',');
                    string[] arrProperties = subjectMatchingProperties.Split(',');
                    found = arrCriterias.Length == arrProperties.Length;

                    if (found)
                    {
                        _subjectCriteria = new List<KeyValuePair<string, string>>();

                        for (int i = 0; i < arrCriterias.Length; i++)
                        {
                            KeyValuePair<string, string> item = new KeyValuePair<string, string>(arrCriterias[i].ToLower().Trim(), arrProperties[i].ToLower().Trim());
                            _subjectCriteria.Add(item);
                        }
                    }
                }
            }

            if (!found)
            {
                throw new Exception("Invalid certificate subject validation criteria!!!");
            }
        }

        /// <summary>
        /// Initializes REST API http for sip connector
        /// </summary>
        /// <param name="service">service request</param>
        /// <param name="protocol">http or https</param>
        /// <param name="port">the listen port</param>
        public bool Initialize(IHttpServiceSIPEndpoint service, string protocol, int port)
        {
            _logger.InfoFormat("Initialize(protocol: {0}, port: {1}", protocol, port.ToString());
            bool result = true;

            _service = service;
            // Any protocol other than "https", ignoring case, gives plain HTTP.
            _isHttps = protocol.ToLower().Equals("https");
            _port = port;

            string subjectCriteria;
            string subjectMatchingProperties;
            // Fills the static CORS policy and the instance settings in one call; this must come
            // before the certificate search, which needs the search value and security level.
            SIPEndpointUtils.GetApplicationHttpSettings(out _corsPolicy, out _restrictedLocalHost, out _ipV4AddressRange, out _ipV6AddressRange, out _certificateSearchValue, out _securityLevel, out subjectCriteria, out subjectMatchingProperties);
            // For HTTPS, a missing certificate or bad criteria throws out of Initialize instead of
            // returning false.
            if (_isHttps)
            {
                FindValidCertificate();
                CheckSecurityCriteria(subjectCriteria, subjectMatchingProperties);
            }

            if (result && !string.IsNullOrEmpty(_corsPolicy))
            {
                // Writes into the shared static dictionary, replacing the default "*" origin for
                // all instances.
                _corsHeaders["Access-Control-Allow-Origin"] = _corsPolicy;
                _logger.Info("CORS enabled -- Headers:");
                foreach (KeyValuePair<string, string> item in _corsHeaders)
                {
                    _logger.InfoFormat("    {0} : {1}", item.Key, item.Value);
                }
            }

            return result;
        }

        /// <summary>
        /// Starts REST API http for sip connector.
        /// </summary>
        public void Start()
        {
            _logger.Info(string.Format("Start()"));
            // A second Start without an intervening Stop throws; Stop clears the flag.
            if (_started)
            {
                throw new InvalidOperationException("Already started...");
            }

            try
            {
                if (Socket.OSSupportsIPv6)
                {
                    // An existing listener is kept; Stop and OnHttpConnection set the field to
                    // null so the next Start creates a fresh one.
                    if (_tcpListener == null)
                    {
                        IPEndPoint anip = new IPEndPoint(IPAddress.IPv6Any, _port);

                        _logger.InfoFormat("Started listening on {0}", anip);
                        _hasConnection = false;
                        _tcpListener = new TcpListener(anip);
                        // Turning IPv6Only off lets the IPv6Any socket accept IPv4 clients too;
                        // they arrive as ::ffff: mapped addresses, which OnAcceptConnection
                        // converts.
                        _tcpListener.Server.SetSocketOption(SocketOptionLevel.IPv6, SocketOptionName.IPv6Only, false);

                        _tcpListener.Start();
                        // The listener is passed as async state so the callback ends the accept on
                        // the listener that started it, even after the field is replaced.
                        _tcpListener.BeginAcceptTcpClient(_onAcceptConnection, _tcpListener);
                    }
                }
                
                _started = true;
                if (_stateChanged != null)
                {
                    _stateChanged(this, new EventArgs());
                }
                _logger.Info("starting: Waiting connections...");
            }
            catch (IOException e)
            {
                // Only IO and socket errors are caught; they are stored in ErrorMessage and
                // reported through StateChanged, while other exceptions reach the caller.
                _started = false;
                if (_stateChanged != null)
                {
                    _stateChanged(this, new EventArgs());
                }
                _errorMessage = e.Message;
                _logger.Warn("Start -- IOException: " + e.Message);
            }
            catch (SocketException e)
            {
                _started = false;
                if (_stateChanged != null)
                {
                    _stateChanged(this, new EventArgs());
                }
                _errorMessage = e.Message;
                _logger.Warn("Start -- SocketException: " + e.Message);
            }
        }

        private static bool IsLocalIpAddress(string host)
        {
            // Resolves the host (an address string resolves to itself) and returns true for a
            // loopback address or any address of this machine's host name; any resolution error
            // yields false, so the client is rejected.
            try
            {
                // get host IP addresses
                IPAddress[] hostIPs = Dns.GetHostAddresses(host);
                // get local IP addresses
                IPAddress[] localIPs = Dns.GetHostAddresses(Dns.GetHostName());

                // test if any host IP equals to any local IP or to localhost
                foreach (IPAddress hostIP in hostIPs)
                {
                    // is localhost
                    if (IPAddress.IsLoopback(hostIP)) return true;
                    // is local address
                    foreach (IPAddress localIP in localIPs)
                    {
                        if (hostIP.Equals(localIP))
                        {
                            return true;
                        }
                    }
                }
            }
            catch { }

            return false;
        }

        private static ulong[] ConvertIPAddressToUInt64Array(string ipAddress)
        {
            byte[] bytes = null;

            try
            {
                bytes = IPAddress.Parse(ipAddress).GetAddressBytes();
            }
            catch (Exception e)
            {
                throw new Exception(String.Format("ConvertIPAddressToUInt64Array(ipAddress: {0}) -- {1}", ipAddress, e.Message));
            }

            if (BitConverter.IsLittleEndian)
            {
                // flip big-endian(network order) to little-endian
                List<byte> bytesList = new List<byte>(bytes);
                bytesList.Reverse();
                bytes = bytesList.ToArray();
            }
            ulong[] result = new ulong[2];

            // After the reversal, bytes 8 to 15 hold the most significant half of an IPv6 address.
            if (bytes.Length > 8)
            {
                // Ipv6 address
                result[0] = BitConverter.ToUInt64(bytes, 8);
                result[1] = BitConverter.ToUInt64(bytes, 0);
            }
            else
            {
                // Ipv4 address
                result[0] = 0;
                result[1] = BitConverter.ToUInt32(bytes, 0);
            }

            return result;
        }

        private ulong[] ApplyMaskToGetMinMaxIPAddress(ulong[] ipAddress, int bits, bool isIPv6)
        {
            ulong[] result = new ulong[4];
            ulong[] mask = new ulong[2];

            if (isIPv6)
            {
                // C# reduces a ulong shift count modulo 64, so prefixes of 64 or more bits need
                // the explicit 0 branches; /48 gives a high mask of 0xFFFF and an all-ones low
                // mask.
                mask[0] = bits < 64 ? 0xFFFFFFFFFFFFFFFF >> bits : 0;
                mask[1] = bits < 128 ? 0xFFFFFFFFFFFFFFFF >> (bits > 64 ? bits - 64 : 0) : 0;
            }
            else
            {
                mask[0] = 0;
                // /0 gives a mask of 0xFFFFFFFF, so every IPv4 address is in range, and /32 gives
                // 0, an exact match.
                mask[1] = bits < 32 ? 0xFFFFFFFF >> bits : 0;
            }

            // Apply the mask to get the lowest IP in the IP-Range
            result[0] = ipAddress[0] & (~mask[0]);
            result[1] = ipAddress[1] & (~mask[1]);

            // Apply the mask to get the highest IP in the IP-Range.
            result[2] = ipAddress[0] | mask[0];
            result[3] = ipAddress[1] | mask[1];

            return result;
        }

        private bool IsIpAddressInCidrRange(string ipAddress, string ipAddressRange, bool isIPv6)
        {
            _logger.InfoFormat("IsIpAddressInCidrRange() -- ipAddress: {0}, ipAddressRange: {1}", ipAddress, ipAddressRange);
            // An empty range list admits every address. Otherwise the first matching entry returns
            // true, an entry without exactly one "/" returns false at once, and a non-numeric
            // prefix or a bad address throws.
            bool result = true;

            if (!string.IsNullOrEmpty(ipAddressRange))
            {
                ulong[] ip = ConvertIPAddressToUInt64Array(ipAddress);

                string[] arrNetworks = ipAddressRange.Split(',');
                foreach (string network in arrNetworks)
                {
                    string[] arrCidr = network.Trim().Split('/');
                    if (arrCidr.Length != 2)
                    {
                        _logger.WarnFormat("IsIpAddressInRange() -- Invalid CIDR format: {0}", network);
                        return false;
                    }

                    ulong[] parsedNetwork = ConvertIPAddressToUInt64Array(arrCidr[0]);
                    int bits = int.Parse(arrCidr[1]);

                    ulong[] minMax = ApplyMaskToGetMinMaxIPAddress(parsedNetwork, bits, isIPv6);
                    // Compares the two halves as one 128-bit number, high halves first and low
                    // halves only when the high halves are equal; both bounds are inclusive.
                    result = (((ip[0] > minMax[0] || (ip[0] == minMax[0] && ip[1] >= minMax[1]))) && ((ip[0] < minMax[2] || (ip[0] == minMax[2] && ip[1] <= minMax[3]))));
                    if (result)
                    {
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Return <c>true</c> if the address is an IPv4 mapped to IPv6
        /// </summary>
        /// <param name="address"></param>
        public static bool IsIPv4MappedToIPv6(IPAddress address)
        {
            // The mapped form is ten zero bytes, then 0xFF 0xFF, then the four IPv4 bytes.
            if (address.AddressFamily != AddressFamily.InterNetworkV6)
            {
                return false;
            }

            byte[] bytes = address.GetAddressBytes();
            for (int i = 0; i < 10; i++)
            {
                if (bytes[i] != 0) return false;
            }
            return (bytes[10] == 255 && bytes[11] == 255);
        }

        /// <summary>
        /// Converts an IPv4 mapped to IPv6 to IPv4
        /// </summary>
        /// <param name="address"></param>
        public static IPAddress MapToIPv4(IPAddress address)
        {
            if (address.AddressFamily == AddressFamily.InterNetwork) return address;

            byte[] bytes = address.GetAddressBytes();
            long ip = (uint)((bytes[12] & 0xFF) | ((bytes[13] & 0xFF) << 8) | ((bytes[14] & 0xFF) << 16) | ((bytes[15] & 0xFF) << 24));
            return new IPAddress(ip);
        }

        private void OnAcceptConnection(IAsyncResult result)
        {
            _logger.Debug("OnAcceptConnection()");
            TcpListener listener = result.AsyncState as TcpListener;
            // While a connection is flagged, the callback returns without ending the accept or
            // arming a new one.
            if (!_hasConnection && listener != null)
            {
                TcpClient client = null;

                try
                {
                    if (_started)
                    {
                        // The next accept is armed before this client is handled so new clients
                        // keep being queued; once the server is stopped, nothing is re-armed.
                        listener.BeginAcceptTcpClient(_onAcceptConnection, listener);
                    }
                    else
                    {
                        return;
                    }

                    // The flag is set before EndAcceptTcpClient so that later callbacks back off;
                    // each rejection and error path below clears it again.
                    _hasConnection = true;
                    client = listener.EndAcceptTcpClient(result);

                    IPEndPoint ipEndPoint = (IPEndPoint)client.Client.RemoteEndPoint;

                    IPAddress address = ipEndPoint.Address;
                    if (IsIPv4MappedToIPv6(address))
                    {
                        address = MapToIPv4(address);
                    }

                    // When the local-host restriction is on, it replaces the CIDR check and the
                    // range settings are ignored.
                    if (_restrictedLocalHost)
                    {
                        if (!IsLocalIpAddress(address.ToString()))
                        {
                            _hasConnection = false;
                            string log = string.Format("Failed : Request Source '{0}' is not allowed", address.ToString());
                            _logger.Debug(log);
                            client.Close();
                            return; // not allow other than local host
                        }
                    }
                    else
                    {
                        bool isIPv6 = address.AddressFamily == AddressFamily.InterNetworkV6;
                        // The address family after mapping decides which range list applies, so
                        // mapped IPv4 clients are checked against the IPv4 list.
                        string ipAddressRange = isIPv6 ? _ipV6AddressRange : _ipV4AddressRange;
                        if (!string.IsNullOrEmpty(ipAddressRange) && !IsIpAddressInCidrRange(address.ToString(), ipAddressRange, isIPv6))
                        {
                            _hasConnection = false;
                            string log = string.Format("Failed : Request Source '{0}' is not in range: {1}", address.ToString(), ipAddressRange);
                            _logger.Info(log);
                            client.Close();
                            return;
                        }
                    }

                    // The client is handed over together with the current scheme, certificate,
                    // security level and subject criteria.
                    HTTPConnection httpcon = new HTTPConnection(this._logger, client, this._service, _isHttps, _serverCert, _securityLevel, _subjectCriteria);

                    // A background thread does not keep the process alive when the application
                    // exits.
                    var thread = new Thread(httpcon.Run) { IsBackground = true };
                    thread.Start();
                }
                catch (Exception e)
                {
                    // Any failure after the accept closes the client and clears the flag so the
                    // next client can be served.
                    _hasConnection = false;
                    if (client != null)
                    {
                        client.Close();
                    }
                    _logger.Warn("OnAcceptConnection() -- Exception: " + e.Message);
                }
            }
        }

        /// <summary>
        /// An event with a sender stops and discards the listener while _started stays true; a null
        /// sender while started restarts the server.
        /// </summary>
        private void OnHttpConnection(object sender, HTTPConnectionEventArgs e)
        {
            this._logger.Info("OnHttpConnection() -- Stop Listening on sockets");
            if (_started)
            {
                if (sender != null)
                {
                    if (_tcpListener != null)
                    {
                        _tcpListener.Stop();
                        _tcpListener = null;
                    }
                }
                else
                {
                    //restart server
                    Stop();
                    // Stop followed by Start creates a new listener and raises StateChanged twice.
                    Start();
                }
            }
        }

        /// <summary>
        /// Stops http REST API for choosen server
        /// </summary>
        public void Stop()
        {
            _logger.Info("Stop()");
            if (_started)
            {
                _started = false;
                _hasConnection = false;
                if (_tcpListener != null)
                {
                    _tcpListener.Stop();
                    _tcpListener = null;
                }
                // _started is already false at this point, so this call takes neither branch and
                // no restart happens.
                OnHttpConnection(null, null);
                if (_stateChanged != null)
                {
                    _stateChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Disposes this instance release native instance.
        /// </summary>
        public void Dispose()
        {
            if (_started)
            {
                Stop();
            }
            // Removing the handler from the static event releases this instance and stops restarts
            // triggered by later connection events.
            HTTPConnection.ConnectionEvent -= OnHttpConnection;
        }
    }
}
