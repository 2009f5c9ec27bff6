/*
 * Holds one connection definition: its name, type, site, retry delay, mode and the per-server
 * connection parameters. It renders them as a log trace and as a configuration-server address
 * string. The constructor starts both lists empty, so readers can enumerate them straight away.
 * IsAvailable and GetConfiguration still check whether ConnectionParameters has later been set to
 * null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Desktop.Modules.Core.SDK.Configurations.Cluster
{
	internal class Connection : IConnectionDefinition
	{
		private const string CONNECTION = "[Connection]";
		private Torravan.Platform.Commons.Logging.ILogger log; 

		public Connection()
		{
			this.ConnectionParameters = new List<IConnectionParameters>();
            this.Application = new List<CfgApplication>();
		}

	    public string Name { get; set; }

	    public string EnvironmentName { get; set; }

		public CfgAppType Type { get; set; }

		public string Site { get; set; }

		public int RetryDelay { get; set; }

		public IList<CfgApplication> Application { get; set; }

	    public ConnectionMode ConnectionMode { get; set; }

        public IList<IConnectionParameters> ConnectionParameters { get; set; }

        public bool IsEDisasterContext { get; set; }

        /// <summary>
        /// Returns true as soon as any parameter reports itself available; a null or empty list
        /// gives false.
        /// </summary>
        public bool IsAvailable
        {
            get
            {
                if (ConnectionParameters != null)
                {
                    foreach (var param in ConnectionParameters)
                    {
                        if (param.IsAvailable)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Returns the first entry of Application, or null when that list is empty.
        /// </summary>
        public CfgApplication ReferenceApplication
        {
            get
            {
                return Application.FirstOrDefault();
            }
        }

	    public override string ToString()
        {
	        return string.Format("[ConnectionDefinition:'{0}'|Type:{1}|Mode:{2}|Site:'{3}']", Name, Type, this.ConnectionMode, Site);
        }

	    /// <summary>
        /// Gets the trace information.
        /// </summary>
        /// <returns></returns>
		public string TraceInformation()
		{
			var result = new StringBuilder();
            result.AppendLine(string.Format("\tConnection:'{0}'", Name));
		    result.AppendLine(string.Format("\t\tType:'{0}'", Type));
			result.AppendLine(string.Format("\t\tSite:'{0}'", Site));
		    if (!string.IsNullOrEmpty(EnvironmentName))
                result.AppendLine(string.Format("\t\tEnvironmentName:'{0}'", EnvironmentName));
			result.AppendLine(string.Format("\t\tMode:'{0}'", ConnectionMode));
			result.AppendLine(string.Format("\t\tRetryDelay:'{0}'", RetryDelay));
			// ReferenceApplication is read once here; an empty Application list prints
			// blank name and DBID values.
			var reference = ReferenceApplication;
			result.AppendLine(string.Format("\t\tReference Application:'{0,-35}  DBID:{1}", reference != null ? reference.Name : null, reference != null ? (object)reference.DBID : null));
            result.AppendLine("\t\tApplication:");
            foreach (var value in ConnectionParameters)
            {
                result.AppendLine(string.Format("\t\t\tApplication:{0,-35}  DBID:{1}", value.Application.Name, value.Application.Type.ToString(), value.Application.DBID));
                result.AppendLine(string.Format("\t\t\t\tRole: {0}", value.Role));
                // The client binding line is printed when either a host or a port is set.
                if (!string.IsNullOrEmpty(value.LocalBindingHost) ||
                    value.LocalBindingPort.HasValue)
                {
                    result.AppendLine(string.Format("\t\t\t\tClient Host: {0,-35} Port:{1}", value.LocalBindingHost, value.LocalBindingPort));
                }
                if (!string.IsNullOrEmpty(value.IPVersion))
                {
                    result.AppendLine(string.Format("\t\t\t\tIPVersion: {0}({1})", value.IPVersion, value.IPVersionSource));
                }
                result.AppendLine(string.Format("\t\t\t\tTLS: {0}", value.UseTLS));
                if (value.UseAddp)
                {
                    result.AppendLine(string.Format("\t\t\t\tAddp:Local Timeout:{0} Remote Timeout:{1} Trace Mode:{2}", value.AddpTimeoutLocal, value.AddpTimeoutRemote, value.AddpTraceMode));
                }
                result.AppendLine(string.Format("\t\t\t\tServer Host: {0,-45}  Port:{1}", value.ServerInformation.Host, value.ServerInformation.Port));
            }

			return result.ToString();
		}

        /// <summary>
        /// Gets the configuration as string.
        /// </summary>
        /// <returns>Configuration string</returns>
        public string GetConfiguration()
        {
            // Writes one bracketed host:port per parameter and appends the retry delay once. For
            // example, hosts a and b on port 2020 with RetryDelay 10 give
            // '[a:2020][b:2020],Timeout=10'. With no parameters the result is an empty string.
            string sConfigServer = "";
            if (ConnectionParameters != null)
            {
                foreach (var connection in ConnectionParameters)
                {
                    var info = connection.ServerInformation;
                    string host = info.Host.Name;
                    // An unresolved host with a known IP is written by its IP rather than its
                    // name.
                    if (!info.Host.IsResolve &&
                        !string.IsNullOrEmpty(info.Host.Ip))
                    {
                        host = info.Host.Ip;
                    }
                    sConfigServer += string.Format("[{0}:{1}]", host, info.Port);
                }
                // The timeout suffix is added only when at least one server was written, so an
                // empty result stays empty.
                if (!string.IsNullOrEmpty(sConfigServer))
                {
                    sConfigServer += string.Format(",Timeout={0}", RetryDelay);
                }
            }

            return sConfigServer;
        }
    }
}
