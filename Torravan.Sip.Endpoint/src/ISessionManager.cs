/*
 * Exposes the session collection and events for status changes and received INFO.
 */
using System;

namespace Torravan.Sip.Endpoint
{
    public interface ISessionManager
    {
        SessionCollection Sessions { get; }

        event EventHandler<SessionEventArgs> SessionStatusChanged;

        event EventHandler<SessionEventArgs> SipInfoReceived;
    }
}
