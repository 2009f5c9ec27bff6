namespace Torravan.Desktop.Modules.TeamCommunicator.TCManager
{
    /// <summary>
    /// The model the team communicator manager is given.
    /// </summary>
    public interface ITeamCommunicatorManagerModel
    {
    }
}
