/*
 * Exposes an IP version setting together with the source it came from.
 */
namespace Torravan.Desktop.Modules.Core.SDK.Configurations.Cluster
{
    public interface IIPInformation
    {
        string IPVersion { get; }

        string IPVersionSource { get; }
    }
}
