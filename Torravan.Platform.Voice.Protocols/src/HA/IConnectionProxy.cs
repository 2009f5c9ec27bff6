/*
 * Contract for one side of a paired connection: it exposes the underlying connection, a sync
 * object, its sibling proxy, its current HA state object, settings, link message and registration
 * status.
 */
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.Voice.Protocols.HA
{
    interface IConnectionProxy
    {
        IConnection Connection { get; set; }
        object GetSync();
        IConnectionProxy Sibling { get; }
        IHAConnState HAConnState { set; get; }
        void SetLogicalConnectionState(ConnectionState state);
        HAConnection LogicalConnection { get; }

        ConnectionSettings ConnectionSettings { set; get; }
        IMessage LinkMessage { get; }
        bool IsRegistrationComplete { get; }
        ConnectionState State { get; }
    }
}
