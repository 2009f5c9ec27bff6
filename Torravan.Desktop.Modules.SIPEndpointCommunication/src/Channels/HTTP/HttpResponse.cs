/*
 * Splits one raw HTTP response string into its header block and body, parses the status line and
 * header fields, and decodes a JSON body into a dictionary. HttpRestClient resolves an instance
 * for each response and calls Parse once, and the caller then reads the public properties. Any
 * error is logged as a warning and swallowed, so properties set before the failure keep their
 * values and later ones stay unset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using Torravan.Platform.Commons.Logging;
using ILogger = Torravan.Platform.Commons.Logging.ILogger;

namespace Torravan.Desktop.Modules.SIPEndpointCommunication.Channels.HTTP
{
    public class HttpResponse : IHttpResponse
    {
        private ILogger _logger;
        public string FullHeader { get; set; }
        public string Payload { get; set; }
        public string ProtocolVersion { get; set; }
        public string StatusCode { get; set; }
        public string Status { get; set; }
        public Dictionary<string, string> Headers { get; set; }
        public Dictionary<string, object> Result { get; set; }

        public HttpResponse(ILogger logger)
        {
            _logger = logger.CreateChildLogger("HttpResponse");
        }

        public void Parse(string response)
        {
            try
            {
                // With no blank line (nPos is -1), the whole text counts as header and Payload is
                // empty; for "HTTP/1.1 204 No Content\r\n\r\n", nPos + 4 equals the length, so
                // Payload is also empty.
                int nPos = response.IndexOf("\r\n\r\n");
                FullHeader = response.Substring(0, nPos > 0 ? nPos + 4 : response.Length);
                Payload = nPos > 0 && nPos + 4 < response.Length ? response.Substring(nPos + 4) : string.Empty;

                nPos = FullHeader.IndexOf("\r\n");
                if (nPos < 0)
                {
                    throw new IOException("Cannot get the HTTP start line");
                }

                string firstLine = FullHeader.Substring(0, nPos);
                // Matches "HTTP/1.1 200 OK" into version "1.1", code "200" and status "OK"; the
                // status group is optional, but the space after the code is still required.
                var regex = new Regex(@"(?:HTTP/(?<version>\d+\.\d+)) (?<code>[0-9]+) (?<status>.+)?$");
                Match match = regex.Match(firstLine);
                if (!match.Success)
                {
                    throw new IOException("Cannot get the HTTP start line");
                }
                ProtocolVersion = match.Groups["version"].ToString();
                StatusCode = match.Groups["code"].ToString();
                Status = match.Groups["status"].ToString();
                Headers = new Dictionary<string, string>();
                // Header lines start after the status line's CRLF, and the loop ends at the first
                // empty line (lineEnd == lineStart), which is the blank line before the body, or
                // when no further CRLF is found.
                int lineStart = nPos + 2;
                for (int lineEnd = FullHeader.IndexOf("\r\n", lineStart);
                    lineEnd > 0 && lineEnd < FullHeader.Length && lineEnd != lineStart;
                    lineStart = lineEnd + 2, lineEnd = FullHeader.IndexOf("\r\n", lineStart))
                {
                    string headerLine = FullHeader.Substring(lineStart, lineEnd - lineStart);
                    int length = headerLine.IndexOf(':');
                    if (length > 0)
                    {
                        string key = headerLine.Substring(0, length);
                        // Skips the colon and exactly one following character, which fits the
                        // "Name: value" form; for a repeated header name only the first value is
                        // kept.
                        string headerValue = headerLine.Substring(length + 2);
                        if (!Headers.ContainsKey(key))
                            Headers.Add(key, headerValue);
                    }
                    else
                        throw new IOException("Cannot get the HTTP headers");
                }
                if (!string.IsNullOrEmpty(Payload))
                {
                    JavaScriptSerializer json_serializer = new JavaScriptSerializer();
                    // A body that does not deserialize into a JSON object throws, is logged below,
                    // and leaves Result as it was.
                    Result = json_serializer.Deserialize<Dictionary<string, object>>(Payload);
                }
            }
            catch (Exception e)
            {
                _logger.Warn("Parse() -- Exception: " + e.Message);
            }
        }
    }
}
