/*
 * Profile directions: 0 none, 1 inbound, 2 outbound.
 */
namespace Torravan.Platform.Configuration.Protocols.Types
{
    public enum CfgIVRProfileType
    {
        CFGIPTNoType = 0,
        CFGIPTInbound = 1,
        CFGIPTOutbound = 2,
        CFGIPTMaxType = 1
    };
}
