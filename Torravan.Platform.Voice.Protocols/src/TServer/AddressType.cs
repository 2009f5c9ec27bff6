/*
 * Kinds of address, numbered 0 through 13 plus Other at 99. Unknown is 0, so it is the default
 * value.
 */
namespace Torravan.Platform.Voice.Protocols.TServer
{
    public enum AddressType
    {
        Unknown = 0,
        DN = 1,
        Position = 2,
        Queue = 3,
        RouteDN = 4,
        Trunk = 5,
        VoiceChannel = 6,
        DataChannel = 7,
        Announcement = 8,
        ASAI = 9,
        ACDGroup = 10,
        VSP = 11,
        RouteQueue = 12,
        AgentID = 13,
        Other = 99
    }
}
