/*
 * Data kinds 1 to 5, from int to date-time, between 0 for none and Max 6.
 */
namespace Torravan.Platform.Configuration.Protocols.Types
{
    public enum CfgDataType
    {
        CFGDTNoDataType = 0,
        CFGDTInt = 1,
        CFGDTFloat = 2,
        CFGDTChar = 3,
        CFGDTVarChar = 4,
        CFGDTDateTime = 5,
        CFGDTMaxDataType = 6
    };
}
