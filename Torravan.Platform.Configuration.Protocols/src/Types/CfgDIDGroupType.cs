/*
 * DID group kinds 1 and 2, between none at 0 and Max 3.
 */
namespace Torravan.Platform.Configuration.Protocols.Types
{
    public enum CfgDIDGroupType
    {
        CFGDGTNoType = 0,
        CFGDGTDialable = 1,
        CFGDGTReRoute = 2,
        CFGDGTMaxType = 3
    };
}
