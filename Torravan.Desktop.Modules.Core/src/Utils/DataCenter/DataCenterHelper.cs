/*
 * Reads data-center location strings from an application's "interaction-workspace" options and
 * parses them as "host:port". GetLocationInformation returns the raw string for a named location.
 * IsEnableLocation and GetEndPoint apply the same split-and-parse test, so a string passes
 * IsEnableLocation exactly when GetEndPoint returns an endpoint.
 */
using System;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;

namespace Torravan.Desktop.Modules.Core.Utils.DataCenter
{
    internal class DataCenterHelper : IDataCenterHelper
    {
        /// <summary>
        /// <see cref="IDataCenterHelper.GetLocationInformation"/> 
        /// </summary>
        public string GetLocationInformation(CfgApplication application, string location)
        {
            if (application != null && application.Options != null && application.Options.ContainsKey("interaction-workspace"))
            {
                var options = application.Options.GetAsKeyValueCollection("interaction-workspace");
                if (options != null)
                {
                    // For location "east" the key is "data-center.east.location"; if the
                    // application, options, section or key is missing, null is returned.
                    var key = string.Format("data-center.{0}.location", location);
                    if (options.ContainsKey(key))
                    {
                        return options.GetAsString(key);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// <see cref="IDataCenterHelper.IsEnableLocation"/> 
        /// </summary>
        public bool IsEnableLocation(string locationInformation)
        {
            if (string.IsNullOrEmpty(locationInformation))
            {
                return false;
            }

            // Empty parts are dropped before counting. "host:" yields one part and fails, "a:b:80"
            // yields three and fails, while "host::80" yields two and passes. The port must parse
            // as a ushort, so "host:70000" fails.
            var values = locationInformation.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
            if (values != null && values.Length == 2)
            {
                ushort port = 0;
                if (ushort.TryParse(values[1], out port))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// <see cref="IDataCenterHelper.GetEndPoint"/> 
        /// </summary>
        public IDataCenterEndPoint GetEndPoint(string locationInformation)
        {
            if (string.IsNullOrEmpty(locationInformation))
            {
                return null;
            }

            var values = locationInformation.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
            if (values != null && values.Length == 2)
            {
                ushort port = 0;
                if (ushort.TryParse(values[1], out port))
                {
                    // The host part is not validated, and the ushort port is widened into the int
                    // Port property.
                    return new DataCenterEndPoint
                    {
                        HostName = values[0],
                        Port = port
                    };
                }
            }

            return null;
        }
    }

    /// <summary>
    /// Plain holder filled only by GetEndPoint above, with Port always in the ushort range when
    /// created there.
    /// </summary>
    internal class DataCenterEndPoint : IDataCenterEndPoint
    {
        /// <summary>
        /// <see cref="IDataCenterEndPoint.HostName"/> 
        /// </summary>
        public string HostName { get; set; }

        /// <summary>
        /// <see cref="IDataCenterEndPoint.Port"/> 
        /// </summary>
        public int Port { get; set; }
    }
}
