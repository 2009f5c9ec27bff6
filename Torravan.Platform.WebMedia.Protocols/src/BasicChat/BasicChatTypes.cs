/*
 * Declares five plain enumerations for the basic chat protocol; with no explicit values, each
 * member's integer is its position, starting at zero.
 */
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.WebMedia.Protocols.BasicChat
{
    public enum SessionStatus
    {
        Alive,
        Over,
    }

    public enum UserStatus
    {
        On,
        Off,
        Keep,
    }

    public enum UserType
    {
        Client,
        Agent,
        Supervisor,
        External,
    }

    public enum Visibility
    {
        All,
        Int,
        Vip,
    }

    public enum TreatAs
    {
        NORMAL,
        SYSTEM,
    }

}
