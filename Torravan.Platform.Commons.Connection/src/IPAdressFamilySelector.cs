using System.Net.Sockets;

namespace Torravan.Platform.Commons.Connection {

    ///<summary>
    /// This interface is used for network communication (<see cref="TCPEndpoint" /> or <see cref="HTTPChannel"/>)
    /// to select AddressFamily from DNS resolution results and 
    /// create network socket or web request by the AddressFamily.
    /// </summary>
    public interface IIPAdressFamilySelector {
        ///<summary>
        ///Desired AddressFamily
        ///</summary>
        AddressFamily DesiredAddressFamily { get; }
    }

    ///<summary>
    ///Selector of a configured address family
    ///</summary>
    public class ConfiguredAddressFamilySelector : IIPAdressFamilySelector {
        /// <summary>
        /// Defaults to IPv4.
        /// </summary>
        private AddressFamily af = AddressFamily.InterNetwork;
        ///<summary>
        ///Construct AddressFamilySelector class with argument af
        ///</summary>
        ///<param name="af">The AddressFamily</param>
        public ConfiguredAddressFamilySelector(AddressFamily af) {
            // Fails at construction when the host cannot use the requested family, so an invalid
            // selector is never handed to socket creation.
            if (af==AddressFamily.InterNetworkV6 && !Socket.OSSupportsIPv6) {
                throw new ConnectionException("InterNetworkV6 is not supported (or not enabled) on current host");
            }
            // Families other than IPv4 and IPv6 are accepted without any check.
            if (af==AddressFamily.InterNetwork && !Socket.SupportsIPv4) {
                throw new ConnectionException("InterNetwork is not supported (or not enabled) on current host");
            }
            this.af = af;
        }
        ///<summary>
        ///Desired AddressFamily
        ///</summary>
        public AddressFamily DesiredAddressFamily { get { return af; } }
    }

    ///<summary>
    ///IPv4 protocol simple selector
    ///</summary>
    public sealed class IPv4AddressFamilySelector : ConfiguredAddressFamilySelector {
        ///<summary> Construct an IPv4AddressFamilySelector</summary>
        public IPv4AddressFamilySelector() : base( AddressFamily.InterNetwork ) {
        }
    }

}
