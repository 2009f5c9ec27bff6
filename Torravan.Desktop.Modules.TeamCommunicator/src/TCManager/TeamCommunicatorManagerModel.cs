/*
 * Implements ITeamCommunicatorManagerModel and adds no members or behaviour.
 */
namespace Torravan.Desktop.Modules.TeamCommunicator.TCManager
{
    public class TeamCommunicatorManagerModel :  ITeamCommunicatorManagerModel
    {
    }
}
