/*
 * Callbacks a connection reports to: opening, closing with an exception, and each received
 * message.
 */
using Torravan.Platform.Commons.Protocols;
using System;

namespace Torravan.Platform.Voice.Protocols.HA
{
    public interface IConnectionHandler
    {
        void ProcessOpened();
        void ProcessClosed(Exception e);
        void ProcessMessage(IMessage message);
    }
}
