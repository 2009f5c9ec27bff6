/*
 * Pack URI constants for images in this assembly's Resources folder, grouped into media, favorite
 * and other-action icons. In each class Path is the shared folder prefix and every other constant
 * spells out that prefix plus a file name in full. Some constants point to the same file, so
 * changing one leaves the other unchanged.
 */
namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public class IconTCMedia
    {
        public const string Path = "pack://application:,,,/Torravan.Desktop.Modules.TeamCommunicator;component/Resources/";
        public const string Voice = "pack://application:,,,/Torravan.Desktop.Modules.TeamCommunicator;component/Resources/voice.png";
        public const string Email = "pack://application:,,,/Torravan.Desktop.Modules.TeamCommunicator;component/Resources/email.png";
        public const string Chat = "pack://application:,,,/Torravan.Desktop.Modules.TeamCommunicator;component/Resources/chat.png";
        /// <summary>
        /// IM and Chat both use chat.png, and VoiceIM and Voice both use voice.png.
        /// </summary>
        public const string IM = "pack://application:,,,/Torravan.Desktop.Modules.TeamCommunicator;component/Resources/chat.png";
        public const string VoiceIM = "pack://application:,,,/Torravan.Desktop.Modules.TeamCommunicator;component/Resources/voice.png";
        public const string Video = "pack://application:,,,/Torravan.Desktop.Modules.TeamCommunicator;component/Resources/video.png";
    }

    public class IconFavorite
    {
        public const string Path = "pack://application:,,,/Torravan.Desktop.Modules.TeamCommunicator;component/Resources/";
        public const string Favorite = "pack://application:,,,/Torravan.Desktop.Modules.TeamCommunicator;component/Resources/favorite_16x16.png";
        public const string AddFavorite = "pack://application:,,,/Torravan.Desktop.Modules.TeamCommunicator;component/Resources/addToFavorite.png";
    }

    public class IconOtherAction
    {
        public const string Path = "pack://application:,,,/Torravan.Desktop.Modules.TeamCommunicator;component/Resources/";
        public const string Delete = "pack://application:,,,/Torravan.Desktop.Modules.TeamCommunicator;component/Resources/Delete.png";
        public const string Transfer = "pack://application:,,,/Torravan.Desktop.Modules.TeamCommunicator;component/Resources/Transfer.png";
        /// <summary>
        /// OneStepTransfer shares Transfer.png with Transfer, and SingleStepConference shares
        /// Conference.png with Conference.
        /// </summary>
        public const string OneStepTransfer = "pack://application:,,,/Torravan.Desktop.Modules.TeamCommunicator;component/Resources/Transfer.png";
        public const string Conference = "pack://application:,,,/Torravan.Desktop.Modules.TeamCommunicator;component/Resources/Conference.png";
        public const string SingleStepConference = "pack://application:,,,/Torravan.Desktop.Modules.TeamCommunicator;component/Resources/Conference.png";
        /// <summary>
        /// Modify uses the Properties16.png image.
        /// </summary>
        public const string Modify = "pack://application:,,,/Torravan.Desktop.Modules.TeamCommunicator;component/Resources/Properties16.png";
    }
}
