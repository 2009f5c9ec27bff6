/*
 * Commands a silent workflow can apply to a work item; None is the zero default.
 */
namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.WorkItem
{
    public enum SilentWorkflowWorkitemCommand
    {
        None,
        StopProcessing,
        PlaceInQueue,
        PlaceInWorkbin,
        InteractionManagementSetAttachedData
    }
}
