namespace Torravan.Sip.Endpoint.Provider
{
    /// <summary>
    /// Why a call ended; None means no reason was given.
    /// </summary>
    public enum EndpointProviderDisconnectReason
    {
        /// <summary>
        /// Call disconnected successfully
        /// </summary>
        HungupLocally,

        /// <summary>
        /// Call disconnected successfully
        /// </summary>
        HungupRemotely,

        /// <summary>
        /// The Request URI was not valid
        /// </summary>
        InvalidTargetAddress,

        /// <summary>
        /// Offer and answer could not agree on media.
        /// </summary>
        SdpNegotiationFailed,

        /// <summary>
        /// No Codec available for SDP negociation
        /// </summary>
        NoCodecAvailable,

        /// <summary>
        /// Account state not ready
        /// </summary>
        AccountNotReady,

        /// <summary>
        /// IP address changes
        /// </summary>
        LocalIPChanged,

        /// <summary>
        /// SipError is a protocol error; SdkError comes from the underlying engine.
        /// </summary>
        SipError,

        SdkError,

        None,

    }
}
