namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.WorkItem
{
    /// <summary>
    /// A work item interaction: an open media interaction of a work item media type.
    /// </summary>
    public interface IInteractionWorkItem : IInteractionOpenMedia
    {
    }
}
