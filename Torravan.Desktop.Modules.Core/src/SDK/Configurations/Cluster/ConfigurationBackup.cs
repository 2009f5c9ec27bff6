namespace Torravan.Desktop.Modules.Core.SDK.Configurations.Cluster
{
    /// <summary>
    /// Defines a Configuration Backup.
    /// </summary>
    public class ConfigurationBackup
    {
        /// <summary>
        /// Gets or sets the configuration server host name.
        /// </summary>
        /// <value>
        /// The host name.
        /// </value>
        public string HostName { get; set; }
        /// <summary>
        /// Gets or sets the configuration server port.
        /// </summary>
        /// <value>
        /// The port.
        /// </value>
        public string Port { get; set; }
        /// <summary>
        /// Gets or sets the timeout to try to reconnect to the next configuration server..
        /// </summary>
        /// <value>The timeout.</value>
        public int Timeout { get; set; }

        /// <summary>
        /// Return the string representaion of the instance
        /// </summary>
        /// <returns></returns>
        public override string  ToString()
        {
 	         // Produces the same "[host:port],Timeout=n" shape as Connection.GetConfiguration, for
 	         // example "[cs1:2020],Timeout=10".
 	         string sRep = string.Format("[{0}:{1}]", this.HostName, this.Port);
             string sTimout =  "Timeout=" + this.Timeout;
             return string.Format("{0},{1}", sRep, sTimout);
        }
    }
}
