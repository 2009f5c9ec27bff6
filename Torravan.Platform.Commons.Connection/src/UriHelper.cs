/*
 * Classifies a host name with Uri.CheckHostName. When the platform's custom host verification
 * setting is on, it also accepts as DNS names that the standard check rejects but that are
 * dot-separated runs of word characters.
 */
using System;

namespace Torravan.Platform.Commons.Connection
{
    public static class UriHelper
    {
        public static UriHostNameType CheckHostName(string hostName)
        {
            var type = Uri.CheckHostName(hostName);
            if(type != UriHostNameType.Unknown)
            {
                return type;
            }

            if(!Torravan.Configuration.PsdkCustomization.EndpointCustomHostVerification)
            {
                return type;
            }

            // Matches one or more runs of word characters joined by single dots, so "host.local"
            // passes while "my-host", "host." or ".host" do not.
            var checker = new System.Text.RegularExpressions.Regex(@"^([\w]+)((\.[\w]+)*)$");
            if(checker.IsMatch(hostName))
            {
                return UriHostNameType.Dns;
            }
            return UriHostNameType.Unknown;
        }
    }
}
