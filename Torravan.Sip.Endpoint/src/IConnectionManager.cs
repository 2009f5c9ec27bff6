/*
 * Adds, enables, disables and removes connections keyed by integer ids, and inherits the
 * status-change event from IConnection.
 */
namespace Torravan.Sip.Endpoint
{
    public interface IConnectionManager : IConnection
    {
        ConnectionCollection Connections { get; }

        int AddConnection(string user, string domain, string transport);

        void EnableConnection(int connectionConfId);

        void DisableConnection(int connectionId);

        void RemoveConnection(int connectionId);
    }
}
