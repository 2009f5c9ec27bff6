using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Enterprise.Services.Multimedia
{
    /// <summary>
    /// The media content of the interactions the interaction server offers.
    /// </summary>
    public static class MediaType
    {
        public const MediaContentType OpenMedia = MediaContentType.Multimedia;
        public const MediaContentType Email = MediaContentType.Multimedia;
        public const MediaContentType WebCallback = MediaContentType.Multimedia;
    }
}
