/*
 * Two kinds of call information query: parties (0) and status (1).
 */
namespace Torravan.Platform.Voice.Protocols.TServer
{
    public enum CallInfoType
    {
        PartiesQuery = 0,
        StatusQuery = 1
    }
}
