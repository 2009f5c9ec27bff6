/*
 * Maps a telephony server media type to the enterprise MediaType, so callers see one set of media
 * values whichever server reported the interaction.
 */
using Torravan.Enterprise.Model.Protocol;

namespace Torravan.Enterprise.Core
{
    /// <summary>
    /// The enterprise media of a telephony server media type.
    /// </summary>
    public static class MediaHelper
    {
        public static MediaType GetMediaType(Torravan.Platform.Voice.Protocols.TServer.MediaType media)
        {
            switch (media)
            {
                case Torravan.Platform.Voice.Protocols.TServer.MediaType.MediaVoice: return MediaType.Voice;
                case Torravan.Platform.Voice.Protocols.TServer.MediaType.MediaChat: return MediaType.Im;
                // Any media other than voice and chat, including future server values, becomes
                // Unknown rather than failing.
                default: return MediaType.Unknown;
            }
        }
    }
}
