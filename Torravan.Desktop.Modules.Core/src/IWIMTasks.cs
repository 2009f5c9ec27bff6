
/*
 * Holds the constant task key strings for using, releasing and making instant messages.
 */
namespace Torravan.Desktop.Modules.Core
{
    public static class IWIMTasks
    {
        public const string IMCanUseTask = "InteractionWorkspace.IM.canUse";
        public const string IMCanReleaseIMTask = "InteractionWorkspace.IM.canReleaseIM";
        public const string IMCanMakeIMTask = "InteractionWorkspace.IM.canMakeIM";
    }
}
