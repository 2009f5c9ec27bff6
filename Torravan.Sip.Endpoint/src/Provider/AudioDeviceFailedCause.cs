/*
 * Causes reported for an audio device failure, including an explicit None.
 */
namespace Torravan.Sip.Endpoint.Provider
{
    public enum AudioDeviceFailedCause
    {
        UnableToStart,
        UnknownError,
        None,
    }
}
