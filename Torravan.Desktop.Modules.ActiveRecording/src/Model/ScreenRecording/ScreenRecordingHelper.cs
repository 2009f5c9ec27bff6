/*
 * Builds a JSON text of name/value pairs describing a server, a place and its devices. It also
 * tests a version response against a minimum version. Both methods catch any exception, log its
 * message and return their starting value, an empty string or false.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.ActiveRecording.Model.ScreenRecording
{
    class ScreenRecordingHelper : IScreenRecordingHelper
    {
        private ILogger log;
        private IUnityContainer container;
        #region Constructors

        public ScreenRecordingHelper(IUnityContainer container, ILogger log)
        {
            this.container = container;
            // The child logger tags this helper's error messages with its own name.
            this.log = log.CreateChildLogger("ScreenRecordingHelper");
        }

        #endregion

        public string GetApiV2MeRequestContent(string htccUri, string place, IDictionary<string, string> devices)
        {
            // Entries nest: no URI gives the empty string, a URI alone gives one pair, and a place
            // adds a second. Devices are added only when a place is also given.
            string retval = string.Empty;
            try
            {
                if (!String.IsNullOrEmpty(htccUri))
                {
                    // For server "h", place "p" and device 1000 on switch "s", the result is
                    // [{"name":"server", "value":"h"},{"name":"place",
                    // "value":"p"},{"name":"devices", "value":[{"dn":"1000", "switch":"s"}]}].
                    retval = "[{\"name\":\"server\", \"value\":\"" + htccUri + "\"}";
                    if (!String.IsNullOrEmpty(place))
                    {
                        retval += ",{\"name\":\"place\", \"value\":\"" + place + "\"}";
                        if ((devices != null) && (devices.Count > 0))
                        {
                            string devstr = null;
                            foreach (string dn in devices.Keys)
                            {
                                // devstr stays null until the first device, so commas appear only
                                // between entries.
                                if (devstr == null)
                                    devstr = "{\"dn\":\"" + dn + "\", \"switch\":\"" + devices[dn]+"\"}";
                                else
                                    devstr += ",{\"dn\":\"" + dn + "\", \"switch\":\"" + devices[dn] + "\"}";
                            }
                            retval += ",{\"name\":\"devices\", \"value\":[" + devstr + "]}";
                        }
                    }
                    // The closing bracket is added whenever the URI is present, so the array is
                    // closed at every level of nesting.
                    retval += "]";
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("GetApiV2MeRequstContent() -- Exception: {0}", ex.Message);
            }
            return retval;
        }

        public bool IsHotSeatingVersion(string response)
        {
            bool retval = false;
            try
            {
                if (!String.IsNullOrEmpty(response))
                {
                    /* Normally, the response shoud be like the following:
                     * {"version":"MCP_version.Build_Number.Grid_Friendly_SVN_Rev_Number"}
                    * Here, MCP_version should be release version and we only support it for release branch.
                    */
                    var versionMatches = Regex.Match(response, @".*?\{""version"":\s*""(\d\.\d\.\d\d\d\.\d\d)""\}.*",
                        RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant);
                    if (versionMatches.Success)
                    {
                        var minversion = new Version("8.5.310.27");
                        var version = new Version(versionMatches.Groups[1].Value);
                        if (version >= minversion)
                            retval = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure here is only logged, and the method still returns false.
                log.ErrorFormat("IsHotSeatingVersion() -- Exception: {0}", ex.Message);
                
            }
            return retval;
        }
    }
}
