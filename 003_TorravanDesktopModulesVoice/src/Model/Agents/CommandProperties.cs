namespace Torravan.Desktop.Modules.Voice.Model.Agents
{
    /// <summary>
    /// Keys of the parameters a chain of commands hands to its commands.
    /// </summary>
    internal static class CommandProperties
    {
        public const string CommandParameter = "CommandParameter";
    }
}
