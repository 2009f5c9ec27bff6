/*
 * Lifecycle states an endpoint reports, including transitional activating and deactivating.
 */
namespace Torravan.Sip.Endpoint
{
    public enum EndpointStatus
    {
        Activating,
        Active,
        Deactivating,
        Inactive,
        Unknown
    }
}
