namespace SIPEndpointSDKApplication
{
    /// <summary>
    /// Video state of the endpoint, shown on the window's video button and reported to the desktop.
    /// </summary>
    public enum VIDEO_STATUS
    {
        VIDEO_DISABLED,
        VIDEO_NO_CAMERA,
        VIDEO_NO_VIDEO,
        VIDEO_STOPPED,
        VIDEO_STARTED,
        VIDEO_MUTED
    }
}
