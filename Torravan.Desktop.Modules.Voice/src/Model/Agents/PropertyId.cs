namespace Torravan.Desktop.Modules.Voice.Model.Agents
{
    /// <summary>
    /// Targets of an alert: where its text is shown.
    /// </summary>
    internal static class PropertyId
    {
        public const string Text = "Text";
    }
}
