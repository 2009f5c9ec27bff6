/*
 * Builds the raw text of one HTTP/1.1 request, which HttpRestClient encodes as UTF-8 and writes
 * straight to its socket or TLS stream. Initialize stores the target, verb and body, and ToString
 * assembles the start line, a fixed JSON content type, the Host header and, for POST only,
 * Content-Length, the 100-continue expectation, Keep-Alive and the body.
 */
using System;
using System.Text;

using Torravan.Platform.Commons.Logging;
using ILogger = Torravan.Platform.Commons.Logging.ILogger;

namespace Torravan.Desktop.Modules.SIPEndpointCommunication.Channels.HTTP
{
    public class HttpRequest : IHttpRequest
    {
        private ILogger _logger;
        private string _host;
        private int _port;
        private string _method;
        private string _service;
        private string _reqMethod;
        private string _content;

        public HttpRequest(ILogger logger)
        {
            _logger = logger.CreateChildLogger("HttpRequest");
        }

        public void Initialize(string host, int port, string method, string service, string reqMethod, string content)
        {
            _host = host;
            _port = port;
            _method = method;
            _service = service;
            _reqMethod = reqMethod;
            _content = content;
        }

        /// <summary>
        /// Declared with new, so a call through an object-typed reference gets the default ToString
        /// instead of this text.
        /// </summary>
        public new string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(string.Format("{0} {1} HTTP/1.1", _method, _service));
            sb.AppendLine("Content-Type: application/json; charset=utf-8");
            sb.AppendLine(string.Format("Host: {0}:{1}", _host, _port.ToString()));
            if (_method == "POST")
            {
                // Counts UTF-8 bytes, not characters, to match how Request encodes the text; "é"
                // is one char but two bytes.
                sb.AppendLine(string.Format("Content-Length: {0}", Encoding.UTF8.GetByteCount(_content)));
                sb.AppendLine("Expect: 100-continue");
            }
            sb.AppendLine("Accept-Encoding: gzip, deflate");
            if (_method == "POST")
            {
                sb.AppendLine("Connection: Keep-Alive");
            }
            // The empty line ends the header block, and the body follows it.
            sb.AppendLine();
            if (_method == "POST")
            {
                sb.Append(_content);
            }
            return sb.ToString();
        }
    }
}
