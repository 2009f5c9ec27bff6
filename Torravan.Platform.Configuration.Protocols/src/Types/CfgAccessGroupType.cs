/*
 * Access group kinds with explicit values 0 to 7; 0 names no type and 7, the Max member, sits one
 * past the last group.
 */
namespace Torravan.Platform.Configuration.Protocols.Types
{
    public enum CfgAccessGroupType
    {
        CFGNoAccessGroupType = 0,
        CFGDefaultGroup = 1,
        CFGUsersGroup = 2,
        CFGAdministratorsGroup = 3,
        CFGSuperAdministratorsGroup = 4,
        CFGSystemGroup = 5,
        CFGEveryoneGroup = 6,
        CFGMaxAccessGroupType = 7
    };
}
