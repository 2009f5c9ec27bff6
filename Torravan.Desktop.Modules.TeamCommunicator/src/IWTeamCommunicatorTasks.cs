/*
 * Task names for using Team Communicator, viewing or managing favorites, viewing recent calls and
 * viewing all.
 */
namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public static class IWTeamCommunicatorTasks
    {
        /// <summary>
        /// These are const values, so calling assemblies copy them at compile time and must be
        /// rebuilt when one changes.
        /// </summary>
        public const string TeamCommunicatorTasks = "InteractionWorkspace.TeamCommunicator.canUse";
        public const string TeamCommunicatorCanViewFavoritesTasks = "InteractionWorkspace.TeamCommunicator.canViewFavorites";
        public const string TeamCommunicatorCanManageFavoritesTasks = "InteractionWorkspace.TeamCommunicator.canManageFavorites";
        public const string TeamCommunicatorCanViewRecentCalls = "InteractionWorkspace.TeamCommunicator.canViewRecentCalls";
        public const string TeamCommunicatorCanViewAll = "InteractionWorkspace.TeamCommunicator.canViewAll";
    }

}
