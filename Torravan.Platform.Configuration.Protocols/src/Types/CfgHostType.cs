/*
 * Host kinds 1 to 7, servers first, then workstations and an auxiliary computer, between 0 for no
 * host and Max 8.
 */
namespace Torravan.Platform.Configuration.Protocols.Types
{
    public enum CfgHostType
    {
        CFGNoHost = 0,
        CFGNetworkServer = 1,
        CFGTenantServer = 2,
        CFGServiceWorkstation = 3,
        CFGTenantWorkstation = 4,
        CFGAgentWorkstation = 5,
        CFGAuxComputer = 6,
        CFGGVPWorkstation = 7,
        CFGMaxHostType = 8
    };
}
