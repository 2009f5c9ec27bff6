/*
 * Roles for a DN, numbered 0 through 10 without gaps, with RoleUnknown as the zero default.
 */
namespace Torravan.Platform.Voice.Protocols.TServer
{
    public enum DNRole
    {
        RoleUnknown = 0,
        RoleOrigination = 1,
        RoleDestination = 2,
        RoleConferenceMember = 3,
        RoleNewParty = 4,
        RoleAddedBy = 5,
        RoleDeletedBy = 6,
        RoleTransferredBy = 7,
        RoleDeletedParty = 8,
        RoleConferencedBy = 9,
        RoleObserver = 10
    }
}
