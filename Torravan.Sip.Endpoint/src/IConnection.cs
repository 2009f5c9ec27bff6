/*
 * Declares one event, raised when a connection's status changes.
 */
using System;

namespace Torravan.Sip.Endpoint
{
    public interface IConnection
    {
        event EventHandler<ConnectionEventArgs> ConnectionStatusChanged;
    }
}
