using Torravan.Desktop.Modules.Core.SDK.Protocol;

namespace Torravan.Desktop.Modules.Core.SDK.Configurations.Cluster
{
    /// <summary>
    /// Gives connection port information.
    /// </summary>
    public class PortInformation
	{
        /// <summary>
        /// Connection mode.
        /// </summary>
        public PortMode PortMode { get; set; }
        /// <summary>
        /// Name of port from configuration.
        /// </summary>
        public string PortName { get; set; }
        /// <summary>
        /// Port number as string.
        /// </summary>
        public string Port { get; set; }
        
        /// <summary>
        /// Gets the string representation of the PortInformation.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {

            // Arguments are in the order name, mode, port, so the indexes put Port first in the
            // output; reorder the indexes and the arguments together.
            return string.Format("PortInfo: Port:'{2}' Name:'{0}' Mode:'{1}'", PortName, PortMode, Port);
        }
    }
}
