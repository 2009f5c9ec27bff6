namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
    /// <summary>
    /// How the parties of voice interactions are followed, as the voice options set it at start:
    /// from user events, and in call monitoring tool mode.
    /// </summary>
    internal static class InteractionTriggerParties
    {
        public static bool IsUserEventTrigger { get; set; }

        public static bool IsCallMonitoringToolMode { get; set; }
    }
}
