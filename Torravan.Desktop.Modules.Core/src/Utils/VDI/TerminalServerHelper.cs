/*
 * Finds the name and network address of the client machine behind a remote or virtual desktop
 * session, and formats server host:port strings. It asks the Citrix session library, VMware
 * Horizon registry values and the Windows Terminal Services API in a fixed order.
 * DiscoverClientAddress starts from the local host's address and replaces it with the first
 * non-empty client result, trying name resolution before raw addresses. DiscoverClientName runs
 * only the name chain. A vdiType string chooses which sources may run, and native buffers from the
 * session APIs are freed right after their contents are copied.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Microsoft.Win32;
using System.Windows;
using System.Runtime.InteropServices;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Core.Utils.VDI
{
    public class TerminalServerHelper : ITerminalServerHelper
    {
        /// <summary>
        /// A zero server handle and session -1 make WTSQuerySessionInformation query the local
        /// server and the caller's own session.
        /// </summary>
        private readonly IntPtr CURRENT_SERVER_HANDLE = IntPtr.Zero;
        private const int CURRENT_SESSION = -1;
        /// <summary>
        /// These are info-class codes for WFQuerySessionInformation; the first result is read as an
        /// ANSI string and the second as a WTS_CLIENT_ADDRESS.
        /// </summary>
        private const int WFClientName = 10;
        private const int WFIcaClientAddress = 14;
        private ILogger logger;


        /// <summary>
        /// log must not be null, because CreateChildLogger is called on it at once.
        /// </summary>
        public TerminalServerHelper(ILogger log)
        {
            logger = log.CreateChildLogger("TerminalServiceHelper");
        }

        /// <summary>
        /// Matching is exact and case-sensitive. "XenApp", an empty string or null match no case
        /// and leave Auto, which lets every discovery source run.
        /// </summary>
        private EVdiType VdiTypeStringToEnum(string type)
        {
            EVdiType result = EVdiType.Auto;

            switch (type)
            {
                case "auto":
                    result = EVdiType.Auto;
                    break;
                case "xenapp":
                    result = EVdiType.XenApp;
                    break;
                case "xendesktop":
                    result = EVdiType.XenDesktop;
                    break;
                case "vmware-horizon":
                    result = EVdiType.VMwareHorizon;
                    break;
                case "rdp":
                    result = EVdiType.RDP;
                    break;
                case "localhost":
                    result = EVdiType.Localhost;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Negates WPF's remote session flag; the Terminal Services lookups run only when this
        /// returns false.
        /// </summary>
        private bool GetIsRunningLocally()
        {
            return (!SystemParameters.IsRemoteSession);
        }

        /// <summary>
        /// The family value maps straight onto AddressFamily, where 2 is InterNetwork and 23 is
        /// InterNetworkV6. IPv4 reads bytes 2 to 5 as dotted decimal, so bytes {0, 0, 10, 0, 0, 7,
        /// ...} give 10.0.0.7. Any other family yields an empty string.
        /// </summary>
        private string ClientAddressToString(WTS_CLIENT_ADDRESS clientAddress)
        {
            string ipAdd = string.Empty;

            switch ((AddressFamily)clientAddress.iAddressFamily)
            {
                case AddressFamily.InterNetwork:
                    ipAdd = "" + clientAddress.bAddress[2] + "." + clientAddress.bAddress[3] + "." + clientAddress.bAddress[4] + "." + clientAddress.bAddress[5];
                    break;
                case AddressFamily.InterNetworkV6:
                    ipAdd = string.Empty;
                    // Bytes 2 to 17 print as uppercase hex pairs with a colon after each odd
                    // index. This gives eight four-digit groups with leading zeros and no ::
                    // shortening, for example 2001:0DB8:0000:...:0001.
                    for (int i = 2; i < 18; ++i)
                    {
                        ipAdd += clientAddress.bAddress[i].ToString("X2");
                        if ((i & 1) != 0 && i != 17)              // insert a colon after every 2 bytes except the last
                            ipAdd += ":";
                    }

                    break;
            }

            return ipAdd;
        }

        /// <summary>
        /// Returns true only for text that parses as an IPv6 literal; host names and IPv4 text give
        /// false.
        /// </summary>
        private bool IsIPv6(string address)
        {
            IPAddress ipAddress;
            return (IPAddress.TryParse(address, out ipAddress) && (ipAddress.AddressFamily == AddressFamily.InterNetworkV6));
        }

        /// <summary>
        /// Runs only for Auto, XenApp or XenDesktop. It returns null when the query reports
        /// failure, and an empty string when skipped, when no bytes come back or when the call
        /// throws (for example DllNotFoundException where WFAPI.dll cannot be loaded). Callers test
        /// with IsNullOrEmpty, so both count as not found.
        /// </summary>
        private string DiscoverCitrixClientName(EVdiType vdiType)
        {
            logger.Debug("DiscoverCitrixClientName() in");
            string clientName = string.Empty;
            if (vdiType == EVdiType.Auto || vdiType == EVdiType.XenApp || vdiType == EVdiType.XenDesktop)
            {
                try
                {
                    IntPtr ppBuffer = IntPtr.Zero;
                    int pBytesReturned = 0;
                    bool bOk = WFQuerySessionInformation(CURRENT_SERVER_HANDLE, CURRENT_SESSION, WFClientName, out ppBuffer, out pBytesReturned);

                    if (!bOk)
                    {
                        return null;
                    }

                    if (pBytesReturned > 0)
                    {
                        // PtrToStringAnsi copies up to the first zero byte, so the native buffer
                        // can be freed straight after.
                        clientName = Marshal.PtrToStringAnsi(ppBuffer);
                        WFFreeMemory(ppBuffer);
                    }
                }
                catch (Exception e)
                {
                    logger.DebugFormat("DiscoverCitrixClientName() Exception: {0}", e.Message);
                }
            }

            logger.DebugFormat("DiscoverCitrixClientName() out -- result: {0}", (string.IsNullOrEmpty(clientName) == true ? "NULL" : clientName));
            return clientName;
        }

        /// <summary>
        /// Uses the same gating as the Citrix name lookup. The registry fallback runs only when the
        /// query succeeded with zero bytes or threw, because a reported failure returns null before
        /// reaching it.
        /// </summary>
        private string DiscoverCitrixClientAddress(EVdiType vdiType)
        {
            logger.Debug("DiscoverCitrixClientAddress() in");
            string clientAdd = string.Empty;
            if (vdiType == EVdiType.Auto || vdiType == EVdiType.XenApp || vdiType == EVdiType.XenDesktop)
            {
                try
                {
                    IntPtr ppBuffer = IntPtr.Zero;
                    int pBytesReturned = 0;
                    bool bOk = WFQuerySessionInformation(CURRENT_SERVER_HANDLE, CURRENT_SESSION, WFIcaClientAddress, out ppBuffer, out pBytesReturned);

                    if (!bOk)
                    {
                        return null;
                    }

                    if (pBytesReturned > 0)
                    {
                        WTS_CLIENT_ADDRESS clientAdd_p = new WTS_CLIENT_ADDRESS();
                        // The fresh instance only supplies the type; PtrToStructure copies the
                        // native block into a new WTS_CLIENT_ADDRESS before the buffer is freed.
                        clientAdd_p = (WTS_CLIENT_ADDRESS)Marshal.PtrToStructure(ppBuffer, clientAdd_p.GetType());
                        clientAdd = ClientAddressToString(clientAdd_p);
                        WFFreeMemory(ppBuffer);
                    }
                }
                catch (Exception e)
                {
                    logger.DebugFormat("DiscoverCitrixClientAddress() Exception: {0}", e.Message);
                }

                if (string.IsNullOrEmpty(clientAdd))
                {
                    logger.Debug(@"Trying to get registry key HKLM\SOFTWARE\Citrix\Ica\Session\ClientAddress");
                    try
                    {
                        // Registry.GetValue gives null when the key or value is absent. A value
                        // that is not a string makes the cast throw, which the catch logs.
                        clientAdd = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Citrix\\Ica\\Session", "ClientAddress", null);
                    }
                    catch (Exception e)
                    {
                        logger.DebugFormat("DiscoverCitrixClientAddress() Registry Exception: {0}", e.Message);
                    }
                }
            }

            logger.DebugFormat("DiscoverCitrixClientAddress() out -- result: {0}", (string.IsNullOrEmpty(clientAdd) == true ? "NULL" : clientAdd));
            return clientAdd;
        }

        /// <summary>
        /// Runs only for Auto or RDP. The call's return value is not checked, so a nonzero byte
        /// count alone decides whether the buffer is read. There is no try block, so any exception
        /// reaches the caller.
        /// </summary>
        private string DiscoverWTSClientName(EVdiType vdiType)
        {
            logger.Debug("DiscoverWTSClientName() in");
            string clientName = string.Empty;
            if (vdiType == EVdiType.Auto || vdiType == EVdiType.RDP)
            {
                IntPtr ppBuffer = IntPtr.Zero;
                uint pBytesReturned = 0;
                WTSQuerySessionInformation(CURRENT_SERVER_HANDLE, CURRENT_SESSION, WTSInfoClass.WTSClientName, out ppBuffer, out pBytesReturned);
                if (pBytesReturned > 0)
                {
                    clientName = Marshal.PtrToStringAnsi(ppBuffer);
                    WTSFreeMemory(ppBuffer);
                }
            }

            logger.DebugFormat("DiscoverWTSClientName() out -- result: {0}", (string.IsNullOrEmpty(clientName) == true ? "NULL" : clientName));
            return clientName;
        }

        private string DiscoverWTSClientAddress(EVdiType vdiType)
        {
            logger.Debug("DiscoverWTSClientAddress() in");
            string clientAdd = string.Empty;
            if (vdiType == EVdiType.Auto || vdiType == EVdiType.RDP)
            {
                IntPtr ppBuffer = IntPtr.Zero;
                uint pBytesReturned = 0;
                WTSQuerySessionInformation(CURRENT_SERVER_HANDLE, CURRENT_SESSION, WTSInfoClass.WTSClientAddress, out ppBuffer, out pBytesReturned);
                if (pBytesReturned > 0)
                {
                    WTS_CLIENT_ADDRESS clientAdd_p = new WTS_CLIENT_ADDRESS();
                    clientAdd_p = (WTS_CLIENT_ADDRESS)Marshal.PtrToStructure(ppBuffer, clientAdd_p.GetType());
                    clientAdd = ClientAddressToString(clientAdd_p);
                    WTSFreeMemory(ppBuffer);
                }
            }

            logger.DebugFormat("DiscoverWTSClientAddress() out -- result: {0}", (string.IsNullOrEmpty(clientAdd) == true ? "NULL" : clientAdd));
            return clientAdd;
        }


        /// <summary>
        /// Runs only for Auto or VMwareHorizon and reads the client machine name from the user's
        /// volatile environment key. A missing value returns null, and any exception leaves the
        /// result empty.
        /// </summary>
        private string DiscoverVMwareHorizonClientName(EVdiType vdiType)
        {
            logger.Debug("DiscoverVMwareHorizonClientName() in");
            string remoteMachineName = string.Empty;

            if (vdiType == EVdiType.Auto || vdiType == EVdiType.VMwareHorizon)
            {
                logger.Debug(@"Trying to get registry key HKCU\Volatile Environment\ViewClient_Machine_Name");
                try
                {
                    remoteMachineName = (string)Registry.GetValue("HKEY_CURRENT_USER\\Volatile Environment", "ViewClient_Machine_Name", null);
                }
                catch (Exception e)
                {
                    logger.DebugFormat("DiscoverVMwareHorizonClientName() Registry Exception: {0}", e.Message);
                }
            }

            logger.DebugFormat("DiscoverVMwareHorizonClientName() out -- result: {0}", (string.IsNullOrEmpty(remoteMachineName) == true ? "NULL" : remoteMachineName));
            return remoteMachineName;
        }

        /// <summary>
        /// Follows the same pattern as the Horizon name lookup but reads the client IP value,
        /// returned as text without checking its family.
        /// </summary>
        private string DiscoverVMwareHorizonClientAddress(EVdiType vdiType)
        {
            logger.Debug("DiscoverVMwareHorizonClientAddress() in");
            string remoteServerIP = string.Empty;

            if (vdiType == EVdiType.Auto || vdiType == EVdiType.VMwareHorizon)
            {
                logger.Debug(@"Trying to get registry key HKCU\Volatile Environment\ViewClient_IP_Address");
                try
                {
                    remoteServerIP = (string)Registry.GetValue("HKEY_CURRENT_USER\\Volatile Environment", "ViewClient_IP_Address", null);
                }
                catch (Exception e)
                {
                    logger.DebugFormat("DiscoverVMwareHorizonClientAddress() Registry Exception: {0}", e.Message);
                }
            }

            logger.DebugFormat("DiscoverVMwareHorizonClientAddress() out -- result: {0}", (string.IsNullOrEmpty(remoteServerIP) == true ? "NULL" : remoteServerIP));
            return remoteServerIP;
        }

        /// <summary>
        /// Tries Citrix, then Horizon, then Terminal Services (only inside a remote session),
        /// stopping at the first non-empty name. Under plain RDP with "auto", Citrix gives nothing,
        /// the Horizon value is absent, and the WTS client name is returned.
        /// </summary>
        private string DiscoverVDIClientName(EVdiType vdiType)
        {
            logger.DebugFormat("DiscoverClientAddressByName() in");
            string clientName = DiscoverCitrixClientName(vdiType);
            if (string.IsNullOrEmpty(clientName))
            {
                clientName = DiscoverVMwareHorizonClientName(vdiType);
                if (string.IsNullOrEmpty(clientName) && !GetIsRunningLocally())
                {
                    clientName = DiscoverWTSClientName(vdiType);
                }
            }

            return clientName;
        }

        /// <summary>
        /// Resolves the discovered client name to an address of the requested family; an empty or
        /// null name yields an empty string without a DNS lookup.
        /// </summary>
        private string DiscoverClientAddressByName(bool ipV6, EVdiType vdiType)
        {
            logger.DebugFormat("DiscoverClientAddressByName() in");
            string clientAddr = string.Empty;
            string clientName = DiscoverVDIClientName(vdiType);

            if (!string.IsNullOrEmpty(clientName))
            {
                clientAddr = HostNameOrAddressToIP(clientName, ipV6);
            }

            return clientAddr;
        }

        /// <summary>
        /// Runs the name chain only; an unrecognised vdiType falls back to Auto.
        /// </summary>
        public string DiscoverClientName(string vdiType)
        {
            logger.DebugFormat("DiscoverClientName() -- vdiType: {0}", vdiType);
            EVdiType _vdiType = VdiTypeStringToEnum(vdiType);

            string result = DiscoverVDIClientName(_vdiType);
            logger.DebugFormat("DiscoverClientName() out -- result: {0}", (!string.IsNullOrEmpty(result) ? result : "null"));
            return result;
        }

        public string DiscoverClientAddress(bool ipV6, string vdiType)
        {
            // The local host's own address is the default. It is kept when vdiType is "localhost"
            // or when every client source comes back empty.
            string result = HostNameOrAddressToIP(Dns.GetHostName(), ipV6);
            string clientAddr = "";

            bool runningLocally = GetIsRunningLocally();

            EVdiType _vdiType = VdiTypeStringToEnum(vdiType);

            logger.DebugFormat("DiscoverClientAddress() in -- IsRunningLocally: {0} -- vdiType: {1}", runningLocally.ToString(), vdiType);
            // Name resolution comes first, then raw addresses. With "vmware-horizon", the Citrix
            // and Terminal Services steps are skipped by their gates, so the Horizon name and then
            // the Horizon IP value are the only sources tried.
            if (_vdiType != EVdiType.Localhost)
            {
                clientAddr = DiscoverClientAddressByName(ipV6, _vdiType);
                if (!string.IsNullOrEmpty(clientAddr))
                {
                    result = clientAddr;
                }
                else
                {
                    // These fallback addresses are returned as the source gives them and are not
                    // converted to the family that ipV6 asks for.
                    clientAddr = DiscoverCitrixClientAddress(_vdiType);
                    if (!string.IsNullOrEmpty(clientAddr))
                    {
                        result = clientAddr;
                    }
                    else
                    {
                        clientAddr = DiscoverVMwareHorizonClientAddress(_vdiType);
                        if (!string.IsNullOrEmpty(clientAddr))
                        {
                            result = clientAddr;
                        }
                        else if (!runningLocally)
                        {
                            clientAddr = DiscoverWTSClientAddress(_vdiType);
                            if (!string.IsNullOrEmpty(clientAddr))
                            {
                                result = clientAddr;
                            }
                        }
                    }
                }
            }

            logger.DebugFormat("DiscoverClientAddress() out -- result: {0}", (!string.IsNullOrEmpty(result) ? result : "null"));
            return result;
        }

        public string HostNameOrAddressToIP(string hostNameOrAddress, bool ipV6)
        {
            logger.DebugFormat("HostNameOrAddressToIP for address: {0}", (!string.IsNullOrEmpty(hostNameOrAddress) ? hostNameOrAddress : "null"));

            string result = string.Empty;
            if (!string.IsNullOrEmpty(hostNameOrAddress))
            {
                IPAddress address = null;
                bool parseIpOk = IPAddress.TryParse(hostNameOrAddress, out address);
                // The literal's family must match ipV6: an IPv4 literal passes only when ipV6 is
                // false, and an IPv6 literal only when it is true.
                if (parseIpOk && (address.AddressFamily == AddressFamily.InterNetworkV6) == ipV6)
                {
                    result = hostNameOrAddress;
                } 
                else
                {
                    try {
                        var hostEntry = Dns.GetHostEntry(hostNameOrAddress);
                        if (hostEntry != null)
                        {
                            var ip = ipV6 ? hostEntry.AddressList.First(a => a.AddressFamily == AddressFamily.InterNetworkV6) : hostEntry.AddressList.First(a => a.AddressFamily == AddressFamily.InterNetwork);
                            if (ip != null)
                            {
                                result = ip.ToString();
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        logger.WarnFormat("HostNameOrAddressToIP -- Exception: {0}", e.Message);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the first local address of the wanted family. It returns null when the lookup
        /// fails or no such address exists, since First then throws into the catch.
        /// </summary>
        public IPAddress LocalHostToIP(bool ipV6)
        {
            logger.Debug("LocalHostToIP");

            IPAddress result = null;
            try
            {
                var hostEntry = Dns.GetHostEntry(Dns.GetHostName());
                if (hostEntry != null)
                {
                    result = ipV6 ? hostEntry.AddressList.First(a => a.AddressFamily == AddressFamily.InterNetworkV6) : hostEntry.AddressList.First(a => a.AddressFamily == AddressFamily.InterNetwork);
                }
            }
            catch (Exception e)
            {
                logger.WarnFormat("LocalHostToIP -- Exception: {0}", e.Message);
            }

            return result;
        }

        /// <summary>
        /// Strips every square bracket, then wraps IPv6 addresses again. "[fe80::1]" with port
        /// "8080" gives "[fe80::1]:8080", and "host" with "80" gives "host:80". A null address
        /// throws at the first Replace.
        /// </summary>
        public string FormatServerUri(string address, string port)
        {
            address = address.Replace("[", "");
            address = address.Replace("]", "");

            return (IsIPv6(address) == true) ? string.Format("[{0}]:{1}", address, port) : string.Format("{0}:{1}", address, port);
        }

        /// <summary>
        /// Mirrors the native client address block: a four-byte family followed by a fixed 20-byte
        /// array, matching SizeConst so that marshaling copies exactly 20 bytes.
        /// </summary>
        private struct WTS_CLIENT_ADDRESS
        {
            public int iAddressFamily;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            public byte[] bAddress;
        }

        #region DllImport

        /// <summary>
        /// With ExactSpelling false and C#'s default ANSI character set, the runtime binds the ANSI
        /// export, which matches reading results with PtrToStringAnsi.
        /// </summary>
        [DllImport("Wtsapi32.dll", ExactSpelling = false, SetLastError = false)]
        public static extern bool WTSQuerySessionInformation(IntPtr hServer, int sessionId, WTSInfoClass wtsInfoClass, out IntPtr ppBuffer, out uint pBytesReturned);

        /// <summary>
        /// Frees buffers from WTSQuerySessionInformation; each buffer must go back to the library
        /// that allocated it.
        /// </summary>
        [DllImport("wtsapi32.dll", ExactSpelling = true, SetLastError = false)]
        public static extern void WTSFreeMemory(IntPtr memory);

        [DllImport("WFAPI.dll", ExactSpelling = false, SetLastError = false)]
        private static extern void WFFreeMemory(IntPtr pMemory);

        /// <summary>
        /// EntryPoint names the ANSI export, which matches the PtrToStringAnsi read in the Citrix
        /// name lookup.
        /// </summary>
        [DllImport("WFAPI.dll", EntryPoint = "WFQuerySessionInformationA", ExactSpelling = false, SetLastError = false)]
        private static extern bool WFQuerySessionInformation(IntPtr hServer, int iSessionId, int infotype, out IntPtr ppBuffer, out int pBytesReturned);

        #endregion
    }
}
