/*
 * Parses a raw HTTP request held as bytes into its start line, method, target, version, header
 * lines and body. Parse creates an instance, which takes the next number from a shared static
 * counter as its RequestId. ParseInternal then splits the bytes at the first blank line, decodes
 * the header part as ASCII and matches the start line against a regular expression. ToString
 * rebuilds a readable form from the stored header text and a character dump of the body.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;

namespace SIPEndpointSDKApplication.Channels.HTTP
{
    public class HTTPRequest
    {
        /// <summary>
        /// ASCIIEncoding turns any header byte above 127 into '?' when decoding.
        /// </summary>
        private readonly Encoding _ascii = new ASCIIEncoding();
        private static int _numRequest;

        public HTTPRequest()
        {
            _ascii = new ASCIIEncoding();
            // The lock makes concurrent constructions each read and increment the shared counter
            // exactly once, so ids are distinct and start at 0.
            lock (typeof(HTTPRequest))
            {
                _requestId = _numRequest++;
            }
        }

        /// <summary>
        /// Parses an http request from raw bytes.
        /// </summary>
        /// <param name="bytesList">The HTTP Request as bytes</param>
        public static HTTPRequest Parse(List<byte> bytesList)
        {
            var matchRequest = new HTTPRequest();
            // Throws IOException when there is no CRLF-terminated start line or it does not match
            // the pattern; the list passed in is modified.
            matchRequest.ParseInternal(bytesList);
            return matchRequest;
        }

        private void ParseInternal(List<byte> bytesList)
        {
            // After the scan this holds the index just past the CRLFCRLF, so the header text keeps
            // the blank line; 0 means no blank line was found and the whole input is treated as
            // header.
            var endOfHeaderIndex = 0;
            for (var i = 4; i < bytesList.Count; i++)
            {
                if ((bytesList[i - 4] == '\r') && (bytesList[i - 3] == '\n') && (bytesList[i - 2] == '\r') && (bytesList[i - 1] == '\n'))
                {
                    endOfHeaderIndex = i;
                    break;
                }
            }

            FullHeader = _ascii.GetString(bytesList.ToArray(), 0, endOfHeaderIndex == 0 ? bytesList.Count : endOfHeaderIndex);

            if (endOfHeaderIndex == 0)
            {
                Payload = new byte[0];
            }
            else
            {
                // Removing the header from the caller's own list leaves that list holding only the
                // body bytes.
                bytesList.RemoveRange(0, endOfHeaderIndex);
                Payload = bytesList.ToArray();
            }

            // Get the the Start line
            var eol = FullHeader.IndexOf("\r\n");
            if (eol < 0)
            {
                throw new IOException(String.Format("Cannot get the HTTP start line: header = \r\n{0}", FullHeader));
            }
            Head = FullHeader.Substring(0, eol);

            // get the method
            const string pattern = @"^(?<method>\w+) (?<uri>(?:\*|(?:\S*)))(?: HTTP/(?<version>\d+\.\d+))?$";
            // The pattern needs a word-character method, one space, then "*" or a run of
            // non-spaces, and an optional " HTTP/d.d"; "GET /a?b=1 HTTP/1.1" yields GET, "/a?b=1"
            // and "1.1", and a line without a version leaves ProtocolVersion empty.
            Regex regex = new Regex(pattern, RegexOptions.None);
            Match match = regex.Match(Head);
            if (!match.Success)
            {
                throw new IOException(String.Format("Cannot get the HTTP start line: header = \r\n{0}", FullHeader));
            }

            Method = match.Groups["method"].ToString();
            if (Method.ToUpper() == "CONNECT")
            {        // Host and port
                Uri = new Uri("https://" + match.Groups["uri"]);
            }
            else
            {
                UriString = match.Groups["uri"].ToString();
            }

            ProtocolVersion = match.Groups["version"].ToString();

            Headers = new List<string>();

            // Each pass takes the text between i and the next CRLF; the loop stops at the empty
            // line (j equals i) or when no CRLF follows, so "GET / HTTP/1.1\r\nHost: a\r\n\r\n"
            // gives the single header "Host: a".
            for (int i = eol + 2, j=FullHeader.IndexOf("\r\n", i); j > 0 && j<FullHeader.Length && j!=i; i = j+2, j = FullHeader.IndexOf("\r\n", i))
            {
                var line = FullHeader.Substring(i, j - i);
                Headers.Add(line);
            }
        }

        public string Head { get; set; }

        public string FullHeader { get; set; }

        /// <summary>
        /// Headers (as line not parsed)
        /// </summary>
        public IList<string> Headers { get; set; }

        /// <summary>
        /// Returns the method ie: GET or POST
        /// </summary>
        public string Method { get; set; }

        public byte[] Payload { get; set; }

        /// <summary>
        /// Returns the protocol version ie: 1.0, 1.1, 2.0
        /// </summary>
        public string ProtocolVersion { get; set; }

        private int _requestId;
        public int RequestId
        {
            get { return _requestId; }
            set { _requestId = value; }
        }

        /// <summary>
        /// Gets the URI.
        /// </summary>
        /// <value>The URI.</value>
        public Uri Uri { get; set; }

        public string UriString { get; set; }

        /// <summary>
        /// Returns a string representation of this object.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append(FullHeader);
            // The body is appended as a dump with offsets and 16 characters per line, not as raw
            // text.
            if (Payload.Length > 0)
            {
                sb.Append(HTTPHelper.BinaryToString(Payload, BinaryToStringType.Ascii));
            }

            return sb.ToString();
        }
    }
}
