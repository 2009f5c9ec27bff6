/*
 * Holds a client name and password as read-write strings.
 */
using System;

namespace Torravan.Platform.Voice.Protocols
{
    public interface ITServerProtocolHandshakeOptions
    {
        String ClientName { get; set; }
        String ClientPassword { get; set; }
    }
}
