/*
 * Standby modes cold, warm and hot as 1 to 3; 0 is none and 4 is Max.
 */
namespace Torravan.Platform.Configuration.Protocols.Types
{
    public enum CfgHAType
    {
        CFGHTNoHAType = 0,
        CFGHTColdStanby = 1,
        CFGHTWarmStanby = 2,
        CFGHTHotStanby = 3,
        CFGHTMaxHAtype = 4
    };
}
