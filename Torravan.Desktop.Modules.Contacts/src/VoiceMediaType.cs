namespace Torravan.Desktop.Modules.Contacts
{
    /// <summary>
    /// The media capacity names the agent's place is asked for (IAgent.HasMediaCapacity).
    /// </summary>
    public static class VoiceMediaType
    {
        public const string VOICEMEDIA = "voice";
        public const string SMSMEDIA = "sms";
        public const string MMSMEDIA = "mms";
        public const string EMAILMEDIA = "email";
    }
}
