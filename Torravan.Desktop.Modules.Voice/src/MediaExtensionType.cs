namespace Torravan.Desktop.Modules.Voice
{
    /// <summary>
    /// The media extensions this module registers, by the media type (IMedia.Type) they serve.
    /// </summary>
    internal enum MediaExtensionType
    {
        MediaVoice
    }
}
