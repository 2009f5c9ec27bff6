/*
 * Folder classes with explicit values 0 to 12; 1 to 11 cover default, site, host and GVP folders,
 * several of which come as a group and its root.
 */
namespace Torravan.Platform.Configuration.Protocols.Types
{
    public enum CfgFolderClass
    {
        CFGFCNoClass = 0,
        CFGFCDefault = 1,
        CFGFCSite = 2,
        CFGFCGVPCustomerGroup = 3,
        CFGFCGVPIVRProfileGroup = 4,
        CFGFCGVPRoot = 5,
        CFGFCHostGroup = 6,
        CFGFCGVPCustomerGroupRoot = 7,
        CFGFCGVPIVRProfileGroupRoot = 8,
        CFGFCHostGroupRoot = 9,
        CFGFCGVPDIDGroups = 10,
        CFGFCGVPDIDs = 11,
        CFGFCMaxClass = 12
    };
}
