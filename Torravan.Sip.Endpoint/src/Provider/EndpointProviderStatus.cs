/*
 * Provider lifecycle from uninitialized through activation and deactivation to disposal.
 */
namespace Torravan.Sip.Endpoint.Provider
{
    public enum EndpointProviderStatus
    {
        Uninitialized,
        Initialized,

        Activating,
        Active,

        Deactivating,
        Inactive,

        Disposed
    }
}
