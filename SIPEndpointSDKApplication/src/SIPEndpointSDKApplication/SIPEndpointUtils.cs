using System;
using System.Collections.Generic;
using System.Configuration;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using Torravan.Platform.Commons.Logging;

namespace SIPEndpointSDKApplication
{
    /// <summary>
    /// Reads the settings of the application: the command line the desktop starts it with, or the
    /// appSettings of its config file when it runs as the HTTP service.
    /// </summary>
    public static class SIPEndpointUtils
    {
        private static string Setting(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }

        public static void GetApplicationLoggingSettings(out string logDirectory, out string logLevel, out string logExpiration, out string logSegment, out string loggingSetting)
        {
            logDirectory = Setting("logDirectory");
            logLevel = Setting("logLevel");
            logExpiration = Setting("logExpire");
            logSegment = Setting("logSegment") ?? "";
            loggingSetting = string.Format("Logging settings -- directory: '{0}', level: '{1}', expire: '{2}', segment: '{3}'", logDirectory, logLevel, logExpiration, logSegment);
        }

        /// <summary>
        /// A port that is not a number throws; a missing one gives -1.
        /// </summary>
        public static void GetApplicationSetting(out string protocol, out int port, out string title, out string exit)
        {
            protocol = Setting("protocol");
            string value = Setting("port");
            port = string.IsNullOrEmpty(value) ? -1 : int.Parse(value);
            title = Setting("title") ?? "Workspace SIP Endpoint";
            exit = Setting("exit") ?? "Exit...";
        }

        public static void GetApplicationHttpSettings(out string corsPolicy, out bool restrictedLocalHost, out string ipV4AddressRange, out string ipV6AddressRange,
            out string certificateSearchValue, out int securityLevel, out string subjectCriteria, out string subjectMatchingProperties)
        {
            corsPolicy = Setting("corsPolicy");
            restrictedLocalHost = Setting("restrictedLocalHost") != "false";
            ipV4AddressRange = Setting("ipV4AddressRange");
            ipV6AddressRange = Setting("ipV6AddressRange");
            certificateSearchValue = Setting("certificateSearchValue");
            int.TryParse(Setting("securityLevel"), out securityLevel);
            subjectCriteria = Setting("subjectCriteria");
            subjectMatchingProperties = Setting("subjectMatchingProperties");
        }

        /// <summary>
        /// Reads "/name:value" arguments, as the desktop writes them: /user:1001 /domain:host
        /// /user1:1002 /domain1:host2 /loglevel:Standard /logdirectory:"C:\logs" /logsegment:10MB
        /// /logexpire:10 /videoLocation:50;50;640;480, and /standalone, /maximized,
        /// /cameraFrameSize:640x480 when the application is started by hand.
        /// </summary>
        public static void ParseLineOfCommand(string[] arguments, out string[] user, out string[] server, out string logLevel, out string logDirectory,
            out bool isStandAlone, out string videoLocation, out string cameraFrameSize, out bool maximized, out string logExpiration, out string logSegment)
        {
            SortedDictionary<int, string> users = new SortedDictionary<int, string>();
            SortedDictionary<int, string> servers = new SortedDictionary<int, string>();
            logLevel = logDirectory = videoLocation = cameraFrameSize = logExpiration = null;
            logSegment = "";
            isStandAlone = maximized = false;

            // The first argument is the program itself.
            for (int i = 1; i < arguments.Length; i++)
            {
                string argument = arguments[i].TrimStart('/', '-');
                int colon = argument.IndexOf(':');
                string name = (colon < 0 ? argument : argument.Substring(0, colon)).ToLowerInvariant();
                string value = colon < 0 ? "" : argument.Substring(colon + 1).Trim('"');
                string digits = name.TrimStart("abcdefghijklmnopqrstuvwxyz".ToCharArray());
                int index = digits.Length == 0 ? 0 : int.Parse(digits);
                switch (name.Substring(0, name.Length - digits.Length))
                {
                    case "user": users[index] = value; break;
                    case "domain": servers[index] = value; break;
                    case "loglevel": logLevel = value; break;
                    case "logdirectory": logDirectory = value; break;
                    case "logsegment": logSegment = value; break;
                    case "logexpire": logExpiration = value; break;
                    case "videolocation": videoLocation = value; break;
                    case "cameraframesize": cameraFrameSize = value; break;
                    case "standalone": isStandAlone = true; break;
                    case "maximized": maximized = true; break;
                }
            }
            user = new List<string>(users.Values).ToArray();
            server = new List<string>(servers.Values).ToArray();
        }

        /// <summary>
        /// The directory properties of the user running the application, names and values in
        /// lower case, to match the subject of the desktop's certificate against; null when the
        /// directory cannot be read.
        /// </summary>
        public static Dictionary<string, string> GetCurrentUserProperties(ILogger logger)
        {
            try
            {
                Dictionary<string, string> properties = new Dictionary<string, string>();
                DirectoryEntry entry = (DirectoryEntry)UserPrincipal.Current.GetUnderlyingObject();
                foreach (string name in entry.Properties.PropertyNames)
                {
                    properties[name.ToLower()] = Convert.ToString(entry.Properties[name].Value).ToLower();
                }
                return properties;
            }
            catch (Exception ex)
            {
                logger.Warn("GetCurrentUserProperties() -- Exception: " + ex.Message);
                return null;
            }
        }
    }
}
