/*
 * Serves one accepted TCP client as a small HTTP/1.1 JSON endpoint and forwards each request to an
 * IHttpServiceSIPEndpoint. Run can first wrap the socket in a server-side TLS stream, whose
 * client-certificate callback applies the security level and the subject criteria. It then loops:
 * ReadMessage pulls a request, HTTPRequest.Parse splits it, the body is topped up from
 * Content-Length, and the Origin is checked when CORS is on. ProcessPostMessage or
 * ProcessGetMessage maps the slash-trimmed URI to a service call, and the JSON result goes out
 * through the Send builders and SendMessage. CORS settings come from static HTTPRestServer
 * members, while ConnectionEvent and the session are static and shared by every connection. The
 * loop ends when a read yields nothing or an exception escapes; the connection is then closed and
 * ConnectionEvent is raised with null arguments.
 */
using System;
using System.Net;
using System.IO;
using System.Net.Sockets;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using Torravan.Platform.Commons.Logging;
using System.Web.Script.Serialization;
using Torravan.Desktop.Modules.SIPEndpointCommunication.Channels.HTTP;

namespace SIPEndpointSDKApplication.Channels.HTTP
{
    /// <summary>
    /// Each instance owns one accepted connection and is driven by a single call to Run. Run blocks
    /// until the peer disconnects, so the caller is expected to give each connection its own thread
    /// or task.
    /// </summary>
    public class HTTPConnection
    {
        /// <summary>
        /// Static, so every connection raises the same delegate. Run invokes it with this
        /// connection and the client certificate after the first request has been handled, and with
        /// a null sender and null args when the connection closes. Subscribers must therefore
        /// accept null arguments.
        /// </summary>
        public static System.EventHandler<HTTPConnectionEventArgs> ConnectionEvent;
        private ILogger _logger;

        /// <summary>
        /// Refers to the same connection as _tcpClient. The socket supplies the remote endpoint and
        /// is shut down in Run's finally block, while _tcpClient supplies the network stream.
        /// </summary>
        private Socket _clientSocket;
        private TcpClient _tcpClient;

        // SipEndpoint HTTP Service instance.
        private IHttpServiceSIPEndpoint _service;

        // Http Session
        private static HTTPSession _session = null;

        //
        // session
        //
        private bool _isHttps;
        /// <summary>
        /// 0 accepts any client certificate, 1 also rejects TLS policy errors except
        /// revocation-unknown chains, and 2 or more also requires ClientCertificateSubjectValid to
        /// pass.
        /// </summary>
        private int _securityLevel;
        private X509Certificate2 _certificate;
        /// <summary>
        /// Set by ClientValidationCallback during the handshake and passed to ConnectionEvent
        /// subscribers. It stays null for plain HTTP or when no certificate was offered.
        /// </summary>
        private X509Certificate2 _clientCertificate = null;
        /// <summary>
        /// Ensures the TLS stream is created and authenticated only once per connection; later loop
        /// passes reuse the same stream.
        /// </summary>
        private bool _handshakeDone = false;
        /// <summary>
        /// Ensures the per-connection ConnectionEvent fires only after the first request has been
        /// processed.
        /// </summary>
        private bool _connectionDone = false;

        //
        // for certificate validation
        //
        private IList<KeyValuePair<string, string>> _subjectCriteria;

        #region construction
        /// <summary>
        /// Only stores the arguments; no I/O happens until Run. The subject criteria are an ordered
        /// list because ClientCertificateSubjectValid matches them in that order against the
        /// subject fields.
        /// </summary>
        public HTTPConnection(ILogger logger, TcpClient tcpClient, IHttpServiceSIPEndpoint service, bool isHttps, X509Certificate2 cert, int securityLevel, IList<KeyValuePair<string, string>> subjectCriteria)
        {
            _logger = logger.CreateChildLogger("HTTPConnection");

            _logger.Info("HTTPConnection()");

            _tcpClient = tcpClient;
            _clientSocket = tcpClient.Client;
            _service = service;
            _isHttps = isHttps;
            _certificate = cert;
            _securityLevel = securityLevel;
            _subjectCriteria  = subjectCriteria;
        }
        #endregion construction

        #region Request processing

        /// <summary>
        /// Reads into one 8192-byte buffer, appending at offset bytes, until at least minLength
        /// bytes have arrived or a read returns 0. For example, with minLength 20 and a first read
        /// of 512 bytes, the loop stops at once and 512 bytes are returned. The read window shrinks
        /// as bytes accumulate, so a single call never returns more than 8192 bytes.
        /// </summary>
        static private List<byte> ReadMessage(Stream stream, int minLength, ILogger logger)
        {
            logger.Debug("ReadMessage()");

            byte[] buffer = new byte[8192];
            List<byte> messageBytes = new List<byte>();
            int bytes = 0;
            try
            {
                // Any exception from Read, such as a timeout or a reset, is swallowed. Whatever
                // arrived before it is still returned, and an empty result is treated by Run as
                // end of connection.
                while (true)
                {
                    int count = stream.Read(buffer, bytes, buffer.Length - bytes);
                    logger.DebugFormat("stream.Read() -- count = {0} bytes", count);
                    bytes += count;
                    if ((count == 0) || (bytes >= minLength))
                    {
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
            // The whole buffer is copied and the unused tail is then cut off, so the list length
            // always equals the number of bytes actually read.
            messageBytes.AddRange(buffer);
            if (messageBytes.Count > bytes)
            {
                messageBytes.RemoveRange(bytes, messageBytes.Count - bytes);
            }
            return messageBytes;
        }

        /// <summary>
        /// Returns true only when every entry of _subjectCriteria finds a matching subject field.
        /// An empty criteria list, an empty subject, or missing current-user properties all give
        /// false.
        /// </summary>
        private bool ClientCertificateSubjectValid(string subject)
        {
            _logger.Info("ClientCertificateSubjectValid() -- subject: " + subject);

            bool isOk = false;
            if (!string.IsNullOrEmpty(subject))
            {
                Dictionary<string, string> currentUserProperties = SIPEndpointUtils.GetCurrentUserProperties(_logger);
                if (currentUserProperties != null)
                {
                    List<KeyValuePair<string, string>> subjectDecomposition = new List<KeyValuePair<string, string>>();
                    // Splits a subject such as "CN=user1, OU=Sales" into the ordered pairs (cn,
                    // user1) and (ou, sales). Keys and values are lower-cased and trimmed, and
                    // parts without an '=' after the first character are skipped.
                    string[] keyValuePairs = subject.Split(new char[] { ',' });
                    foreach (string keyValuePair in keyValuePairs)
                    {
                        int ix = keyValuePair.IndexOf('=');
                        if (ix > 0)
                        {
                            string key = keyValuePair.Substring(0, ix).ToLower().Trim();
                            string value = keyValuePair.Substring(ix + 1, keyValuePair.Length - (ix + 1));
                            subjectDecomposition.Add(new KeyValuePair<string, string>(key, value.ToLower().Trim()));
                        }
                    }

                    //
                    // check that the provided subject includes at least the expected key/value pairs
                    //

                    if (subjectDecomposition.Count == 0)
                    {
                        _logger.Info("ClientCertificateSubjectValid() -- No fields to validate found in subject!!!");
                    }
                    else
                    {
                        int i = 0;
                        // Criteria are matched in order. Each search starts just after the subject
                        // field that satisfied the previous criterion, so the subject must list
                        // the matching fields in the same order as the criteria.
                        foreach (KeyValuePair<string, string> certificateProperty in _subjectCriteria)
                        {
                            isOk = false;
                            string fieldNameToValidate = certificateProperty.Key;
                            for (int c = i; c < subjectDecomposition.Count; c++)
                            {
                                // The comparison is exact, so criterion keys must already be
                                // lower-case to match the lower-cased subject keys.
                                if (fieldNameToValidate == subjectDecomposition[c].Key)
                                {
                                    string expectedValue = certificateProperty.Value;
                                    string subFieldName = string.Empty;
                                    // The criterion value names a current-user property,
                                    // optionally followed by a dot and a sub-field. For example,
                                    // "Dn.ou" looks up the property "Dn" and searches it for the
                                    // text "ou=sales".
                                    int dotix = expectedValue.IndexOf('.');
                                    if (dotix > 0)
                                    {
                                        subFieldName = expectedValue.Substring(dotix + 1);
                                        expectedValue = expectedValue.Substring(0, dotix);
                                    }
                                    if (currentUserProperties.ContainsKey(expectedValue))
                                    {
                                        string effectiveValue = subjectDecomposition[c].Value;
                                        string currentUserValue = currentUserProperties[expectedValue];
                                        if (string.IsNullOrEmpty(subFieldName))
                                        {
                                            // The plain form needs the user property to equal the
                                            // lower-cased subject value exactly. The user value
                                            // itself is not lower-cased, so a property such as
                                            // "User1" never matches "user1".
                                            if (currentUserValue != effectiveValue)
                                            {
                                                continue;
                                            }
                                            else
                                            {
                                                i = c + 1;
                                                isOk = true;
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            // The sub-field form rebuilds "name=value" from the
                                            // subject value and accepts any occurrence of it
                                            // inside the user property string.
                                            effectiveValue = string.Format("{0}={1}", subFieldName, effectiveValue);
                                            if (currentUserValue.IndexOf(effectiveValue) >= 0)
                                            {
                                                i = c + 1;
                                                isOk = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            // Stops at the first unmatched criterion, so isOk is false on return.
                            if (!isOk)
                            {
                                _logger.InfoFormat("ClientCertificateSubjectValid() -- no matching value for subject field '{0}'!!!", fieldNameToValidate);
                                break;
                            }
                        }
                    }
                }
            }
            return isOk;
        }

        /// <summary>
        /// Runs inside AuthenticateAsServer. Returning false makes the handshake throw an
        /// AuthenticationException, which Run catches and logs before it closes the connection.
        /// </summary>
        private bool ClientValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // The certificate is copied before any check, so the ConnectionEvent raised later
            // carries it whatever the security level.
            _clientCertificate = null;
            if (certificate != null)
            {
                _clientCertificate = new X509Certificate2(certificate);
            }
            if (_securityLevel > 0)
            {
                if (sslPolicyErrors != SslPolicyErrors.None)
                {
                    _logger.Info(String.Format("ServerValidationCallback: {0}", sslPolicyErrors));
                    if (((sslPolicyErrors & SslPolicyErrors.RemoteCertificateNotAvailable) != 0) ||
                        (certificate == null))
                    {
                        _logger.Warn("Client's certificate not available. End communication ...\n");
                        return false;
                    }
                    if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateChainErrors) != 0)
                    {
                        // The chain is accepted only when every status is RevocationStatusUnknown;
                        // any other status rejects it. An empty ChainStatus leaves the flag true,
                        // so such a chain error passes.
                        bool revocationUnknown = true;
                        foreach (X509ChainStatus status in chain.ChainStatus)
                        {
                            if (status.Status != X509ChainStatusFlags.RevocationStatusUnknown)
                            {
                                revocationUnknown = false;
                            }
                            _logger.Warn("\t" + status.Status);
                            _logger.Info("\tStatus information: " + status.StatusInformation);
                        }
                        if (!revocationUnknown)
                        {
                            _logger.Warn("Client's certificate validation failed. End communication ...\n");
                            return false;
                        }
                    }
                    if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateNameMismatch) != 0)
                    {
                        _logger.Warn("Client's name mismatch. End communication ...\n");
                        return false;
                    }
                }
                if (_securityLevel > 1)
                {
                    // Subject criteria are checked only at level 2 and above, and only after the
                    // TLS policy checks have passed.
                    if ((certificate != null) && (!ClientCertificateSubjectValid(certificate.Subject)))
                    {
                        _logger.Warn("Client's certificate subject validation failed. End communication ...\n");
                        return false;
                    }
                }
            }
            _logger.InfoFormat("Client's authentication succeeded ...\n");
            return true;
        }

        /// <summary>
        /// Runs the TLS handshake as server with _certificate. It always asks for a client
        /// certificate and checks revocation, and its result is then judged by
        /// ClientValidationCallback.
        /// </summary>
        private void ServerSideHandshake(SslStream sslStream)
        {
            bool clientCertificateRequired = true;
            // TLS 1.1 (768) and TLS 1.2 (3072); these members are not declared in the .NET Framework 4.0 enum
            SslProtocols enabledSslProtocols = (SslProtocols)768 | (SslProtocols)3072;
            bool checkCertificateRevocation = true;

            // Server identity is validated client-side not sever-side
            sslStream.AuthenticateAsServer(_certificate, clientCertificateRequired, enabledSslProtocols, checkCertificateRevocation);
        }

        /// <summary>
        /// Serves requests on this connection until the peer closes it or an exception escapes.
        /// Only one response is written per request, and requests are handled strictly in sequence.
        /// </summary>
        public void Run()
        {
            _logger.Debug("HTTPConnection.Run()");

            IPEndPoint endPoint = _clientSocket.RemoteEndPoint as IPEndPoint;
            // Nothing is read or closed when the remote endpoint is not an IPEndPoint.
            if (endPoint != null)
            {
                Stream stream = null;
                try
                {
                    while (true)
                    {
                        if (_isHttps && !_handshakeDone)
                        {
                            // The SslStream leaves the network stream open when it is closed. The
                            // socket is therefore closed separately in the finally block.
                            bool leaveInnerStreamOpen = true;
                            RemoteCertificateValidationCallback clientValidationCallback = new RemoteCertificateValidationCallback(ClientValidationCallback);

                            SslStream sslStream = new SslStream(_tcpClient.GetStream(), leaveInnerStreamOpen, clientValidationCallback);
                            ServerSideHandshake(sslStream);
                            _handshakeDone = true;

                            stream = sslStream;
                        }
                        else if (!_isHttps)
                        {
                            stream = _tcpClient.GetStream();
                        }

                        // A minimum of 20 bytes stops the read after the first chunk that holds at
                        // least that much. The body may still be incomplete, and the
                        // Content-Length handling below tops it up.
                        List<byte> messageBytes = ReadMessage(stream, 20, _logger);
                        if (messageBytes.Count == 0)
                        {
                            // terminate connection
                            break;
                        }
                        HTTPRequest request = HTTPRequest.Parse(messageBytes);
                        _logger.InfoFormat("Request (RQ{0}) received from the client: \r\n{1}", request.RequestId, request.Head);

                        string corsOrigin = "";
                        foreach (string header in request.Headers)
                        {
                            if (header.ToLower().StartsWith("content-length:"))
                            {
                                // 15 is the length of "content-length:", so s is the text after
                                // the colon. int.Parse accepts the leading space.
                                string s = header.Substring(15);
                                try
                                {
                                    int length = int.Parse(s);
                                    // Reads only the missing bytes. For example, Content-Length
                                    // 300 with 120 body bytes already received asks ReadMessage
                                    // for 180 more and rebuilds the payload from both parts. A
                                    // parse failure leaves the payload as it was.
                                    if (length > request.Payload.Length)
                                    {
                                        int l = length - request.Payload.Length;
                                        messageBytes.Clear();
                                        messageBytes.AddRange(request.Payload);
                                        messageBytes.AddRange(ReadMessage(stream, l, _logger));
                                        request.Payload = messageBytes.ToArray();
                                    }
                                }
                                catch
                                {
                                }
                            }
                            else if (header.ToLower().StartsWith("cookie: "))
                            {
                                string s = header.Substring(8);
                            }
                            else if (header.ToLower().StartsWith("origin: "))
                            {
                                // 8 is the length of "origin: ", so the header value is kept for
                                // the CORS check and for the preflight reply.
                                corsOrigin = header.Substring(8);
                            }
                        }

                        bool isCorsOk = true;
                        if (HTTPRestServer.CorsEnabled)
                        {
                            // With CORS enabled, a request without an Origin header also fails and
                            // gets a 403. The loop still continues and waits for the next request.
                            if (!IsValidOriginHeader(corsOrigin))
                            {
                                SendCorsErroPage(stream, 403, "Forbiden", "Cors \"Origin\" denied");
                                isCorsOk = false;
                            }
                        }
                        if (isCorsOk)
                        {
                            if (request.Method == "POST")
                            {
                                // process request
                                string response = ProcessPostMessage(request.UriString, request.Payload);

                                // send-back response
                                SendPostOKResponse(stream, response);
                            }
                            else if (request.Method == "GET")
                            {
                                // process request
                                string response = ProcessGetMessage(request.UriString);

                                // send-back response
                                SendGetOKResponse(stream, response);
                            }
                            else if ((request.Method == "OPTIONS") && (HTTPRestServer.CorsEnabled))
                            {
                                //
                                // reply to cors pre-flight OPTIONS
                                //
                                SendOptionsNoContentResponse(stream, corsOrigin);
                            }
                            else
                            {
                                _logger.Warn("Run() -- Method not supported: " + request.Method);
                                SendErrorPage(stream, 405, "Method not supported: " + request.Method);
                            }
                        }
                        // Fires after the first request has been answered, or refused for CORS, so
                        // subscribers learn about the connection only once a request has actually
                        // arrived.
                        if (!_connectionDone)
                        {
                            if (ConnectionEvent != null)
                            {
                                ConnectionEvent(this, new HTTPConnectionEventArgs(_clientCertificate));
                            }
                            _connectionDone = true;
                        }
                    }
                }
                catch (AuthenticationException ex)
                {
                    _logger.InfoFormat("AuthenticationException: {0}", ex.Message);
                    _logger.InfoFormat("Authentication failed - closing the connection.");
                }
                catch (FileNotFoundException ex)
                {
                    _logger.Warn("Run() -- FileNotFoundException: " + ex.Message);
                    // This is the only caller of the four-argument SendErrorPage. That reply has
                    // no Content-Length, so the client sees the end of the body when the finally
                    // block closes the connection.
                    SendErrorPage(stream, 404, "File Not Found", ex.Message);
                }
                catch (IOException ex)
                {
                    _logger.Warn("Run() -- IOException: " + ex.Message);
                }
                catch (Exception ex)
                {
                    _logger.Warn("Run() -- Exception: " + ex.StackTrace);
                    _logger.Warn("Run() -- Exception: " + ex.Message);
                }
                finally
                {
                    if (stream != null)
                    {
                        stream.Close();
                    }
                    // For HTTPS, closing the SslStream leaves the socket open, so the socket is
                    // shut down and closed here in both modes.
                    if (_clientSocket.Connected)
                    {
                        _clientSocket.Shutdown(SocketShutdown.Both);
                        _clientSocket.Close();
                    }
                    if (ConnectionEvent != null)
                    {
                        // The null sender and null args are the close signal for ConnectionEvent
                        // subscribers.
                        ConnectionEvent(null, null);
                    }
                    _logger.Info("HTTPConnection() -- closed");
                }
            }
        }

        #endregion Request processing

        #region Response construction

        /// <summary>
        /// A policy of "*" accepts any non-empty origin. Any other policy needs an exact,
        /// case-sensitive match with the Origin header. An empty origin always fails.
        /// </summary>
        private bool IsValidOriginHeader(string origin)
        {
            bool isOk = false;
            if (!string.IsNullOrEmpty(origin))
            {
                if (HTTPRestServer.CorsPolicy == "*")
                {
                    isOk = true;
                }
                else
                {
                    isOk = (HTTPRestServer.CorsPolicy == origin);
                }
            }
            return isOk;
        }

        /// <summary>
        /// Answers a CORS preflight with 204 and copies every configured CORS header, not just the
        /// Origin ones that the OK responses carry.
        /// </summary>
        private void SendOptionsNoContentResponse(Stream stream, string origin)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("HTTP/1.1 204 No Content");
            
            foreach(KeyValuePair<string, string> pair in HTTPRestServer.CorsHeaders)
            {
                stringBuilder.AppendLine(string.Format("{0}: {1}", pair.Key, pair.Value));
            }

            DateTime now = DateTime.Now;
            // The Date header is formatted from DateTime.Now using this pattern.
            string date = string.Format("{0:ddd, d MMM yyyy, HH:mm:ss} GMT", now);
            stringBuilder.AppendLine("Date: " + date);

            stringBuilder.AppendLine("Server: Microsoft-HTTPAPI/2.0");

            SendMessage(stream, stringBuilder);
        }

        /// <summary>
        /// Content-Length is the UTF-8 byte count, not the character count, so it matches what
        /// SendMessage writes even for non-ASCII JSON. For example, a JSON string of 10 characters
        /// with one two-byte character gives 11.
        /// </summary>
        private void SendPostOKResponse(Stream stream, string json)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("HTTP/1.1 200 OK");
            stringBuilder.AppendLine("Content-Length: " + Encoding.UTF8.GetByteCount(json));
            stringBuilder.AppendLine("Content-Type: application/json; charset=utf-8");
            if (HTTPRestServer.CorsEnabled)
            {
                // Only CORS headers whose name contains "Origin" go into normal responses. The
                // rest are sent only in the preflight reply.
                foreach (KeyValuePair<string, string> pair in HTTPRestServer.CorsHeaders)
                {
                    if (pair.Key.Contains("Origin"))
                    {
                        stringBuilder.AppendLine(string.Format("{0}: {1}", pair.Key, pair.Value));
                    }
                }
            }
            if (_session != null)
            {
                stringBuilder.AppendLine("Set-Cookie: " + _session.Cookie);
            }
            DateTime now = DateTime.Now;
            string date = string.Format("{0:ddd, d MMM yyyy, HH:mm:ss} GMT", now);
            stringBuilder.AppendLine("Date: " + date);

            stringBuilder.AppendLine("Server: Microsoft-HTTPAPI/2.0");
            // The empty line ends the header block, and the JSON body follows it directly.
            stringBuilder.AppendLine();
            stringBuilder.Append(json);

            SendMessage(stream, stringBuilder);
        }

        /// <summary>
        /// Builds the same response as SendPostOKResponse. An empty result from an unknown GET
        /// route is sent as 200 with Content-Length 0.
        /// </summary>
        private void SendGetOKResponse(Stream stream, string json)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("HTTP/1.1 200 OK");
            stringBuilder.AppendLine("Content-Length: " + Encoding.UTF8.GetByteCount(json));
            stringBuilder.AppendLine("Content-Type: application/json; charset=utf-8");
            if (HTTPRestServer.CorsEnabled)
            {
                foreach (KeyValuePair<string, string> pair in HTTPRestServer.CorsHeaders)
                {
                    if (pair.Key.Contains("Origin"))
                    {
                        stringBuilder.AppendLine(string.Format("{0}: {1}", pair.Key, pair.Value));
                    }
                }
            }
            if (_session != null)
            {
                stringBuilder.AppendLine("Set-Cookie: " + _session.Cookie);
            }
            DateTime now = DateTime.Now;
            string date = string.Format("{0:ddd, d MMM yyyy, HH:mm:ss} GMT", now);
            stringBuilder.AppendLine("Date: " + date);

            stringBuilder.AppendLine("Server: Microsoft-HTTPAPI/2.0");
            stringBuilder.AppendLine();
            stringBuilder.Append(json);

            SendMessage(stream, stringBuilder);
        }

        /// <summary>
        /// Encodes the whole response as UTF-8 and writes it in one call. ASCIIEncoding.UTF8 is the
        /// inherited Encoding.UTF8. Write failures are swallowed, so a broken connection shows up
        /// at the next read in Run.
        /// </summary>
        private void SendMessage(Stream stream, StringBuilder sb)
        {
            try
            {
                string s = sb.ToString();
                byte[] data = ASCIIEncoding.UTF8.GetBytes(sb.ToString());
                stream.Write(data, 0, data.Length);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sends the given status and reason with a JSON body of the form {"Message": text}.
        /// Content-Length is the body's UTF-8 byte count.
        /// </summary>
        private void SendCorsErroPage(Stream stream, int status, string reason, string text)
        {
            StringBuilder stringBuilder = new StringBuilder();

            Dictionary<string, object> erRes = new Dictionary<string, object>();
            JavaScriptSerializer js = new JavaScriptSerializer();

            stringBuilder.AppendLine(string.Format("HTTP/1.1 {0} {1}", status, reason));

            erRes.Add("Message", text);
            var jsErrRes = js.Serialize(erRes);

            DateTime now = DateTime.Now;
            string date = string.Format("{0:ddd, d MMM yyyy, HH:mm:ss} GMT", now);

            stringBuilder.AppendLine("Server: SIP Endpoint HTTPRestServer");
            stringBuilder.AppendLine("Date: " + date);
            stringBuilder.AppendLine("Content-Length: " + Encoding.UTF8.GetByteCount(jsErrRes));
            stringBuilder.AppendLine("Content-Type: application/json; charset=utf-8");

            stringBuilder.AppendLine();
            stringBuilder.Append(jsErrRes);

            SendMessage(stream, stringBuilder);
        }

        /// <summary>
        /// The reason serves both as the status-line text and as the only field of the JSON body
        /// {"Reason": reason}.
        /// </summary>
        private void SendErrorPage(Stream stream, int status, string reason)
        {
            StringBuilder stringBuilder = new StringBuilder();

            Dictionary<string, object> erRes = new Dictionary<string, object>();
            JavaScriptSerializer js = new JavaScriptSerializer();

            stringBuilder.AppendLine(string.Format("HTTP/1.1 {0} {1}", status, reason));

            erRes.Add("Reason", reason);
            var jsErrRes = js.Serialize(erRes);

            DateTime now = DateTime.Now;
            string date = string.Format("{0:ddd, d MMM yyyy, HH:mm:ss} GMT", now);
            stringBuilder.AppendLine("Date: " + date);

            stringBuilder.AppendLine("Server: Microsoft-HTTPAPI/2.0");
            stringBuilder.AppendLine("Content-Length: " + Encoding.UTF8.GetByteCount(jsErrRes));
            stringBuilder.AppendLine("Content-Type: application/json; charset=utf-8");
            stringBuilder.AppendLine();
            stringBuilder.Append(jsErrRes);

            SendMessage(stream, stringBuilder);
        }

        /// <summary>
        /// The body carries both the reason and the exception message. It is written without
        /// Content-Length, so its end is marked only by the connection closing.
        /// </summary>
        private void SendErrorPage(Stream stream, int status, string reason, string exception)
        {
            StringBuilder stringBuilder = new StringBuilder();

            Dictionary<string, object> erRes = new Dictionary<string, object>();
            JavaScriptSerializer js = new JavaScriptSerializer();

            stringBuilder.AppendLine(string.Format("HTTP/1.1 {0} {1}", status, reason));

            stringBuilder.AppendLine("Content-Type: application/json; charset=utf-8");
            stringBuilder.AppendLine("Proxy-Connection: close\r\n");
            stringBuilder.AppendLine("\r\n");

            erRes.Add("Reason", reason);
            erRes.Add("Exception", exception);
            var jsErrRes = js.Serialize(erRes);

            stringBuilder.AppendLine(jsErrRes);

            SendMessage(stream, stringBuilder);
        }

        #endregion Rsponse construction

        /// <summary>
        /// Returns the JSON to send back. Commands without a result, and unknown routes, keep the
        /// default "{}". The route is the URI with leading and trailing slashes trimmed, so
        /// "/MuteMicrophone/" selects "MuteMicrophone".
        /// </summary>
        private string ProcessPostMessage(string uri, byte[] payload)
        {
            string sout = "{}";
            StringBuilder sb = new StringBuilder();

            // Get the MessageBody
            sb.Append(HTTPHelper.BinaryToString(payload, BinaryToStringType.AsciiNoWrap));
            string myData = sb.ToString();
            JavaScriptSerializer js = new JavaScriptSerializer();
            // JavaScriptSerializer turns JSON objects into Dictionary<string, object>, arrays into
            // ArrayList, and small integers into int. The casts and lookups below rely on these
            // shapes.
            Dictionary<string, object> value = js.Deserialize<Dictionary<string, object>>(myData);

            Dictionary<string, object> resOfPost = new Dictionary<string, object>();
            string postType = uri.Trim(new char[] { '/' });
            switch (postType)
            {
                case "Dispose":
                    _service.Dispose();
                    break;
                case "MuteMicrophone":
                    {
                        bool MuteMicrophoneResult = _service.MuteMicrophone();
                        resOfPost.Add("MuteMicrophoneResult", MuteMicrophoneResult);
                        sout = js.Serialize(resOfPost);
                        break;
                    }
                case "UnmuteMicrophone":
                    {
                        bool UnmuteMicrophoneResult = _service.UnmuteMicrophone();
                        resOfPost.Add("UnmuteMicrophoneResult", UnmuteMicrophoneResult);
                        sout = js.Serialize(resOfPost);
                        break;
                    }
                case "MuteSpeaker":
                    {
                        bool MuteSpeakerResult = _service.MuteSpeaker();
                        resOfPost.Add("MuteSpeakerResult", MuteSpeakerResult);
                        sout = js.Serialize(resOfPost);
                        break;
                    }
                case "UnmuteSpeaker":
                    {
                        bool UnmuteSpeakerResult = _service.UnmuteSpeaker();
                        resOfPost.Add("UnmuteSpeakerResult", UnmuteSpeakerResult);
                        sout = js.Serialize(resOfPost);
                        break;
                    }
                case "SetOptions":
                    {
                        if ((value != null) && (value.Count > 0))
                        {
                            // Expects {"value":[{"Key":"k","Value":"v"}, ...]}. A non-string Value
                            // becomes null. A duplicate key throws inside the try, so the entries
                            // before it are kept, the rest are dropped, and the partial dictionary
                            // is still assigned.
                            ArrayList optionList = value["value"] as ArrayList;
                            Dictionary<string, string> options = new Dictionary<string, string>();
                            try
                            {
                                for (int i = 0; i < optionList.Count; i++)
                                {
                                    Dictionary<string, object> pair = optionList[i] as Dictionary<string, object>;
                                    if (pair != null)
                                    {
                                        string key = pair["Key"] as string;
                                        string optionValue = pair["Value"] as string;
                                        options.Add(key, optionValue);
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                            _service.Options = options;
                        }
                        break;
                    }
                case "SetPingPeriod":
                    {
                        // Unboxes value["value"] directly. A missing key, a null body or a
                        // non-integer number throws here, and Run then closes the connection
                        // without a reply.
                        int strPingPeriod = (int)(value["value"]);
                        _service.PingPeriod = strPingPeriod;
                        break;
                    }
                case "SetSIPEndpointParameters":
                    {
                        if ((value != null) && (value.Count > 0))
                        {
                            // Same shape as SetOptions, but values keep their deserialized types.
                            // A duplicate key also stops the copy at that entry.
                            ArrayList parameterList = value["value"] as ArrayList;
                            Dictionary<string, object> parameters = new Dictionary<string, object>();
                            try
                            {
                                for (int i = 0; i < parameterList.Count; i++)
                                {
                                    Dictionary<string, object> pair = parameterList[i] as Dictionary<string, object>;
                                    if (pair != null)
                                    {
                                        string key = pair["Key"] as string;
                                        object parameterValue = pair["Value"];
                                        parameters.Add(key, parameterValue);
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                            _service.SIPEndpointParameters = parameters;
                        }
                        break;
                    }
                case "SetSpeakerVolume":
                    {
                        int speakerVolume = (int)(value["value"]);
                        _service.SpeakerVolume = speakerVolume;
                        break;
                    }
                case "SetMicrophoneVolume":
                    {
                        int microphoneVolume = (int)(value["value"]);
                        _service.MicrophoneVolume = microphoneVolume;
                        break;
                    }
                case "RegisterDn":
                    {
                        // Expects {"addresses":[...],"users":[...]} with string items. The lists
                        // are copied to arrays in order, and a non-string item fails the cast and
                        // ends the connection.
                        ArrayList addressList = value["addresses"] as ArrayList;
                        ArrayList userList = value["users"] as ArrayList;
                        string[] addresses = new string[addressList.Count];
                        for (int i = 0; i < addressList.Count; i++)
                        {
                            addresses[i] = (string)addressList[i];
                        }
                        string[] users = new string[userList.Count];
                        for (int i = 0; i < userList.Count; i++)
                        {
                            users[i] = (string)userList[i];
                        }
                        bool RegisterDnResult = _service.RegisterDn(addresses, users);
                        resOfPost.Add("RegisterDnResult", RegisterDnResult);
                        sout = js.Serialize(resOfPost);
                        break;
                    }
                case "UnregisterDn":
                    {
                        bool UnregisterDnResult = _service.UnregisterDn();
                        resOfPost.Add("UnregisterDnResult", UnregisterDnResult);
                        sout = js.Serialize(resOfPost);
                        break;
                    }
                case "Stream":
                    {
                        // An empty or missing body leaves operationContent null, and that null is
                        // still passed to Stream.
                        OperationContent operationContent = null;
                        if ((value != null) && (value.Count > 0))
                        {
                            operationContent = new OperationContent();
                            // The operation object is read from the "operation" key. Parameters is
                            // set only when the whole list copies; a duplicate key leaves it
                            // unset.
                            Dictionary<string, object> operation = value["operation"] as Dictionary<string, object>;
                            operationContent.Operation = operation["Operation"] as string;
                            operationContent.Id = operation["Id"] as string;
                            operationContent.Parameter = operation["Parameter"] as string;
                            ArrayList parameterList = operation["Parameters"] as ArrayList;
                            if (parameterList != null)
                            {
                                Dictionary<string, object> parameters = new Dictionary<string, object>();
                                try
                                {
                                    for (int i = 0; i < parameterList.Count; i++)
                                    {
                                        Dictionary<string, object> pair = parameterList[i] as Dictionary<string, object>;
                                        if (pair != null)
                                        {
                                            string key = pair["Key"] as string;
                                            object parameterValue = pair["Value"];
                                            parameters.Add(key, parameterValue);
                                        }
                                    }
                                    operationContent.Parameters = parameters;
                                }
                                catch (Exception)
                                {
                                }
                            }
                            object fileContent = operation["FileContent"];
                        }
                        bool StreamResult = _service.Stream(operationContent);
                        resOfPost.Add("StreamResult", StreamResult);
                        sout = js.Serialize(resOfPost);
                        break;
                    }
                case "SetResult":
                    {
                        // Same parsing as Stream, but it reads the "value" key and stores the
                        // result in _service.Result, which GetResult later returns. The reply
                        // stays "{}".
                        OperationContent operationContent = null;
                        if ((value != null) && (value.Count > 0))
                        {
                            operationContent = new OperationContent();
                            Dictionary<string, object> result = value["value"] as Dictionary<string, object>;
                            operationContent.Operation = result["Operation"] as string;
                            operationContent.Id = result["Id"] as string;
                            operationContent.Parameter = result["Parameter"] as string;
                            ArrayList parameterList = result["Parameters"] as ArrayList;
                            if (parameterList != null)
                            {
                                Dictionary<string, object> parameters = new Dictionary<string, object>();
                                try
                                {
                                    for (int i = 0; i < parameterList.Count; i++)
                                    {
                                        Dictionary<string, object> pair = parameterList[i] as Dictionary<string, object>;
                                        if (pair != null)
                                        {
                                            string key = pair["Key"] as string;
                                            object parameterValue = pair["Value"];
                                            parameters.Add(key, parameterValue);
                                        }
                                    }
                                    operationContent.Parameters = parameters;
                                }
                                catch (Exception)
                                {
                                }
                            }
                            object fileContent = result["FileContent"];
                        }
                        _service.Result = operationContent;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            return sout;
        }


        /// <summary>
        /// Maps the slash-trimmed URI to a service getter and wraps its value under a fixed
        /// response key such as "get_PingPeriodResult". Unknown routes return an empty string.
        /// </summary>
        private string ProcessGetMessage(string uri)
        {
            string resultOfGet = string.Empty;
            JavaScriptSerializer js = new JavaScriptSerializer();

            Dictionary<string, object> resOfGet = new Dictionary<string, object>();
            string getType = uri.Trim(new char[] { '/' });
            switch (getType)
            {
                case "Ping":
                    {
                        var tmp = _service.Ping();
                        // The ping result is copied into an ArrayList so that it serializes as a
                        // JSON array. A null result is kept as null.
                        ArrayList PingResult = tmp == null ? null : new ArrayList(tmp);
                        resOfGet.Add("PingResult", PingResult);
                        resultOfGet = js.Serialize(resOfGet);
                        break;
                    }
                case "GetDnSIP":
                    {
                        string get_DnSIPResult = _service.DnSIP;
                        resOfGet.Add("get_DnSIPResult", get_DnSIPResult);
                        resultOfGet = js.Serialize(resOfGet);
                        break;
                    }
                case "GetServerSIP":
                    {
                        string get_ServerSIPResult = _service.ServerSIP;
                        resOfGet.Add("get_ServerSIPResult", get_ServerSIPResult);
                        resultOfGet = js.Serialize(resOfGet);
                        break;
                    }
                case "GetOptions":
                    {
                        var dict = _service.Options;
                        // Copying the dictionary into an ArrayList makes each entry serialize as
                        // {"Key":...,"Value":...}, the same shape that SetOptions accepts.
                        ArrayList get_OptionsResult = dict == null ? null : new ArrayList(dict);
                        resOfGet.Add("get_OptionsResult", get_OptionsResult);
                        resultOfGet = js.Serialize(resOfGet);
                        break;
                    }
                case "GetPingPeriod":
                    {
                        int get_PingPeriodResult = _service.PingPeriod;
                        resOfGet.Add("get_PingPeriodResult", get_PingPeriodResult);
                        resultOfGet = js.Serialize(resOfGet);
                        break;
                    }
                case "GetVersionNumber":
                    {
                        string get_VersionNumberResult = _service.VersionNumber;
                        resOfGet.Add("get_VersionNumberResult", get_VersionNumberResult);
                        resultOfGet = js.Serialize(resOfGet);
                        break;
                    }
                case "GetSIPEndpointParameters":
                    {
                        var dict = _service.SIPEndpointParameters;
                        // Uses the same Key/Value list shape as SetSIPEndpointParameters, so a GET
                        // result can be posted back unchanged.
                        ArrayList get_SIPEndpointParametersResult = dict == null ? null : new ArrayList(dict);
                        resOfGet.Add("get_SIPEndpointParametersResult", get_SIPEndpointParametersResult);
                        resultOfGet = js.Serialize(resOfGet);
                        break;
                    }
                case "GetIsHeadsetAvailable":
                    {
                        bool get_IsHeadsetAvailableResult = _service.IsHeadsetAvailable;
                        resOfGet.Add("get_IsHeadsetAvailableResult", get_IsHeadsetAvailableResult);
                        resultOfGet = js.Serialize(resOfGet);
                        break;
                    }
                case "GetIsMicrophoneMuted":
                    {
                        bool get_IsMicrophoneMutedResult = _service.IsMicrophoneMuted;
                        resOfGet.Add("get_IsMicrophoneMutedResult", get_IsMicrophoneMutedResult);
                        resultOfGet = js.Serialize(resOfGet);
                        break;
                    }
                case "GetSpeakerVolume":
                    {
                        int get_SpeakerVolumeResult = _service.SpeakerVolume;
                        resOfGet.Add("get_SpeakerVolumeResult", get_SpeakerVolumeResult);
                        resultOfGet = js.Serialize(resOfGet);
                        break;
                    }
                case "GetMicrophoneVolume":
                    {
                        int get_MicrophoneVolumeResult = _service.MicrophoneVolume;
                        resOfGet.Add("get_MicrophoneVolumeResult", get_MicrophoneVolumeResult);
                        resultOfGet = js.Serialize(resOfGet);
                        break;
                    }
                case "GetIsSpeakerMuted":
                    {
                        bool get_IsSpeakerMutedResult = _service.IsSpeakerMuted;
                        resOfGet.Add("get_IsSpeakerMutedResult", get_IsSpeakerMutedResult);
                        resultOfGet = js.Serialize(resOfGet);
                        break;
                    }
                case "GetNbActiveCalls":
                    {
                        int get_NbActiveCallsResult = _service.NbActiveCalls;
                        resOfGet.Add("get_NbActiveCallsResult", get_NbActiveCallsResult);
                        resultOfGet = js.Serialize(resOfGet);
                        break;
                    }
                case "GetIsEndpointActive":
                    {
                        bool get_IsEndpointActiveResult = _service.IsEndpointActive;
                        resOfGet.Add("get_IsEndpointActiveResult", get_IsEndpointActiveResult);
                        resultOfGet = js.Serialize(resOfGet);
                        break;
                    }
                case "GetSpeakerName":
                    {
                        string get_SpeakerNameResult = _service.SpeakerName;
                        resOfGet.Add("get_SpeakerNameResult", get_SpeakerNameResult);
                        resultOfGet = js.Serialize(resOfGet);
                        break;
                    }
                case "GetMicrophoneName":
                    {
                        string get_MicrophoneNameResult = _service.MicrophoneName;
                        resOfGet.Add("get_MicrophoneNameResult", get_MicrophoneNameResult);
                        resultOfGet = js.Serialize(resOfGet);
                        break;
                    }
                case "GetResult":
                    {
                        OperationContent operationContent = _service.Result;
                        OperationContent4Json get_ResultResult = null;
                        if (operationContent != null)
                        {
                            // The stored OperationContent is wrapped in OperationContent4Json
                            // before serializing. A missing result is sent as null.
                            get_ResultResult = new OperationContent4Json(operationContent);
                        }
                        resOfGet.Add("get_ResultResult", get_ResultResult);
                        resultOfGet = js.Serialize(resOfGet);
                        break;
                    }
                default:
                    break;
            }
            return resultOfGet;
        }
    }
}
