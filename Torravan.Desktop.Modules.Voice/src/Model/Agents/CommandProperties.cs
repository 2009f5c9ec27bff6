namespace Torravan.Desktop.Modules.Voice.Model.Agents
{
    /// <summary>
    /// Keys of the parameters a chain of commands hands to its commands.
    /// </summary>
    internal static class CommandProperties
    {
        public const string CommandParameter = "CommandParameter";
        public const string Media = "Media";
        public const string InteractionId = "InteractionId";
        public const string InFocusTime = "InFocusTime";
        public const string ReturnCommandValue = "ReturnCommandValue";
    }
}
