/*
 * Pack URIs for media-type icons stored as resources in the Torravan.Desktop.WPFCommon assembly.
 * Every icon constant is Path followed by a file name. Because all of them are const, the strings
 * are joined at compile time, so Voice is Path followed by voice.png.
 */
namespace Torravan.Desktop.Modules.Windows.Images
{
    /// <summary>
    /// Application Image path
    /// </summary>
    public class Media
    {
        public const string Path = "pack://application:,,,/Torravan.Desktop.WPFCommon;component/Images/Media/";

        public const string Voice = Path + "voice.png";
        public const string Email = Path + "email.png";
        public const string Chat = Path + "chat.png";
        public const string IM = Path + "IM.png";
        public const string VoiceIM = Path + "voice_IM.png";
        public const string VoiceForwarded = Path + "voiceForwarded.png";
        public const string Sms = Path + "sms.png";
        public const string OpenMedia = Path + "openMedia.png";
        public const string Workitem = Path + "workitem.png";

        public Media()
        {
        }    }
}
