/*
 * Link kinds 0 to 3, with CFGUndefined as 0 and so the default.
 */
namespace Torravan.Platform.Configuration.Protocols.Types
{
    public enum CfgCTILinkType
    {
        CFGUndefined = 0,
        CFGTCP = 1,
        CFGX25 = 2,
        CFGVendorLibrary = 3
    };
}
