/*
 * A three-way register setting, false, true or on demand, as 1 to 3; 0 is unknown and 4 is Max.
 */
namespace Torravan.Platform.Configuration.Protocols.Types
{
    public enum CfgDNRegisterFlag
    {
        CFGDRUnknown = 0,
        CFGDRFalse = 1,
        CFGDRTrue = 2,
        CFGDROnDemand = 3,
        CFGMaxDNRegisterFlag = 4
    };
}
