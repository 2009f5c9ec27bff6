/*
 * Group kinds 1 to 4, agent, place, DN and access, between 0 and Max 5.
 */
namespace Torravan.Platform.Configuration.Protocols.Types
{
    public enum CfgGroupType
    {
        CFGNoGroup = 0,
        CFGAgentGroupType = 1,
        CFGPlaceGroupType = 2,
        CFGDNGroupType = 3,
        CFGAccessGroupType = 4,
        CFGMaxGroupType = 5
    };
}
