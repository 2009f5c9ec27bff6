/*
 * Token kinds sharing values 1 to 7 with DelimiterV7, plus None at -1 and Object and Empty at 1000
 * and 1001, clear of those codes.
 */
using System.Collections.Generic;

namespace Torravan.Platform.Configuration.Protocols.Internal.TokenReaders
{
    enum TokenType
    {
        /// <summary>
        /// No member is 0, so default(TokenType) is an unnamed value rather than None.
        /// </summary>
        None = -1,
        End = 1,
        Integer = 2,
        String = 3,
        List = 4,
        KVList = 5,
        Binary = 6,
        Struct = 7,
        Object = 1000,
        Empty = 1001
    };
}
