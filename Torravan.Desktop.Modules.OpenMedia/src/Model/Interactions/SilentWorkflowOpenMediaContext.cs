namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions
{
    /// <summary>
    /// Stored under an interaction's correlator data: the step to run once the interaction has
    /// been pulled in the background.
    /// </summary>
    public class SilentWorkflowOpenMediaContext
    {
        public string Id { get; set; }
        public SilentWorkflowOpenMediaCommand Command { get; set; }
    }
}
