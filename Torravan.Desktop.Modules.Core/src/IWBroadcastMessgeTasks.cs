
/*
 * Holds the constant task key string for broadcast message use.
 */
namespace Torravan.Desktop.Modules.Core
{
    public static class IWBroadcastMessgeTasks
    {
        public const string BroadcastMessageCanUseTask = "InteractionWorkspace.BroadcastMessage.canUse";
    }
}
