/*
 * Charging kinds 1 to 4, between 0 for none and the Max value 5.
 */
namespace Torravan.Platform.Configuration.Protocols.Types
{
    public enum CfgChargeType
    {
        CFGNoChargeType = 0,
        CFGFree = 1,
        CFGFlatRate = 2,
        CFGInstance = 3,
        CFGDuration = 4,
        CFGMaxChargeType = 5
    };
}
