/*
 * DN group kinds 1 to 5, between 0 for no group and the Max value 6.
 */
namespace Torravan.Platform.Configuration.Protocols.Types
{
    public enum CfgDNGroupType
    {
        CFGNoDNGroup = 0,
        CFGSinglePorts = 1,
        CFGACDQueues = 2,
        CFGRoutingPoints = 3,
        CFGNetworkPorts = 4,
        CFGServiceNumbers = 5,
        CFGMaxDNGroupType = 6
    };
}
