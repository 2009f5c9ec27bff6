/*
 * Call categories, with Unknown as the zero default, then Internal through Consult.
 */
namespace Torravan.Platform.Voice.Protocols.TServer
{
    public enum CallType
    {
        Unknown = 0,
        Internal = 1,
        Inbound = 2,
        Outbound = 3,
        Consult = 4
    }
}
