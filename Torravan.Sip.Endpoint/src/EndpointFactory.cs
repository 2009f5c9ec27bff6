/*
 * Creates the SIP endpoint once, initializes it, and hands back the cached instance on later
 * calls.
 */
namespace Torravan.Sip.Endpoint
{
    public static class EndpointFactory
    {
        public static IEndpoint CreateSipEndpoint()
        {
            if (sipEndpoint == null)
            {
                sipEndpoint = new Endpoint();
                Utilities.Initialize(sipEndpoint);
            }
            return sipEndpoint;
        }

        internal static Endpoint sipEndpoint;
    }
}
