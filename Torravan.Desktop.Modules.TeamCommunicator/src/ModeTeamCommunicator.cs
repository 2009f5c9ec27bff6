/*
 * Display modes. Unknown is zero, so it is the default value.
 */
namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public enum ModeTeamCommunicator
    {
        Unknown = 0,
        defaultMode = 1,
        showFavorites = 2,
        showHistoric = 3
    }
}
