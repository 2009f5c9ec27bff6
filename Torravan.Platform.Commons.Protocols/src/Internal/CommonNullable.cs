using System.Runtime.Serialization;

namespace Torravan.Platform.Commons.Protocols.Internal
{
    /// <summary>
    /// Data-contract known type that protocol structures name ([KnownType]) for a value that may be
    /// absent. Nothing in the code reads a member of it.
    /// </summary>
    [DataContract]
    public class CommonNullable
    {
    }
}
