/*
 * Explicitly numbered delimiter codes 0 to 7; values 1 to 7 match the same-named TokenType
 * members, and Start at 0 has no counterpart there.
 */
using System.Collections.Generic;

namespace Torravan.Platform.Configuration.Protocols.Internal.TokenReaders
{
    enum DelimiterV7
    {
        Start = 0,
        End = 1,
        Integer = 2,
        String = 3,
        List = 4,
        KVList = 5,
        Binary = 6,
        Struct = 7
    };
}
