/*
 * Receives server information so its connected host and port can be updated.
 */
namespace Torravan.Desktop.Modules.Core.SDK.Protocol
{
    public interface IServerInformationManager
    {
        void UpdateConnectedServerInformation(IServerInformation serverInformation);
    }
}
