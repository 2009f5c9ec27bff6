namespace Torravan.Desktop.Modules.Voice.Model.RoutingBase
{
    /// <summary>
    /// Targets of an alert: where its text is shown.
    /// </summary>
    internal static class AlertTargets
    {
        public const string Text = Agents.PropertyId.Text;
    }
}
