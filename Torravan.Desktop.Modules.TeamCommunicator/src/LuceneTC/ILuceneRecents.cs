namespace Torravan.Desktop.Modules.TeamCommunicator.LuceneTC
{
    /// <summary>
    /// a Lucene instance for the management of the list of recent history
    /// </summary>
    public interface ILuceneRecents
    {
        /// <summary>
        /// rebuild the management of the list of contacts  threadYield
        /// </summary>
        void Initialize();

        /// <summary>
        /// maxRecentElements caps how many recent entries are kept.
        /// </summary>
        void LoadLuceneSearcher(ITeamCommunicatorViewModel teamCommunicatorViewModel, int maxRecentElements);

        void Release();

        /// <summary>
        /// Removes an agent-added contact from the recent list by its identifier.
        /// </summary>
        void RemoveCustomContact(string contactId);
    }
}
