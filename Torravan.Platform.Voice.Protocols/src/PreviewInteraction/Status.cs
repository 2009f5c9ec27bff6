/*
 * Two-value status with Accepted as 0 and Rejected as 1.
 */
namespace Torravan.Platform.Voice.Protocols.PreviewInteraction
{
    public enum Status
    {
        Accepted = 0,

        Rejected = 1
    }
}
