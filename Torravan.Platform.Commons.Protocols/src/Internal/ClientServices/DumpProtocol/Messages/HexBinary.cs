using System.Runtime.Serialization;

namespace Torravan.Platform.Commons.Protocols.Internal.ClientServices.DumpProtocol.Messages
{
    /// <summary>
    /// Data-contract known type that protocol structures name ([KnownType]) for binary values
    /// written as hex. Nothing in the code reads a member of it.
    /// </summary>
    [DataContract]
    public class HexBinary
    {
    }
}
