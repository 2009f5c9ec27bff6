/*
 * Names the dictionary keys that ExternalTC reads from its content. Display name, image key and
 * subtype are grouped as mandatory, and the others as optional.
 */
namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public static class ExternalTCKeys
    {
        public static class MandatoryKeys
        {
            public static readonly string DisplayName = "DisplayName";
            public static readonly string ImageKey = "ImageKey";
            public static readonly string SubType = "SubType";
        }

        public static class OptionalsKeys
        {
            public static readonly string BitmapImage = "BitmapImage";
            public static readonly string ToolTip = "ToolTip";
            public static readonly string StateObject = "StateObject";
            public static readonly string StateObjectLabel = "StateObjectLabel";
            public static readonly string MediasState = "MediasState";

            /// <summary>
            /// Each of these two holds the name of another key. The value under that key and its
            /// numbered variants (name1, name2, …) are the media addresses.
            /// </summary>
            public static readonly string MediaVoiceTCKey = "MediaVoiceTCKey";
            public static readonly string MediaIMTCKey = "MediaIMTCKey";

            public static readonly string ExternalID = "ExternalID";
        }
    }
}
