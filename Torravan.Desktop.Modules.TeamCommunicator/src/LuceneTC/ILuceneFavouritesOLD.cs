using System.Collections.Generic;
using Torravan.Desktop.Modules.TeamCommunicator;
using Torravan.Desktop.Modules.Core.Model.Agents;
namespace Torravan.Desktop.Modules.TeamCommunicator.LuceneTC
{
    /// <summary>
    /// a Lucene instance for the management of the list of favorites
    /// </summary>
    public interface ILuceneFavorites
    {
        /// <summary>
        /// rebuild the management of the list of favorite contacts  threadYield
        /// </summary>
        void Initialize();
        
        /// <summary>
        /// Builds the favourites searcher for the given directory view model.
        /// </summary>
        void LoadLuceneSearcher(ITeamCommunicatorViewModel teamCommunicatorViewModel);

        void Release();
    }

    /// <summary>
    /// Favourites index that lets single contacts be added, updated, removed or checked.
    /// </summary>
    public interface ILuceneIxnFavorites : IFavoriteSearcher
    {
        /// <summary>
        /// rebuild the management of the list of favorite contacts  threadYield
        /// </summary>
        void Initialize();

        void LoadLuceneSearcher(ITeamCommunicatorViewModel teamCommunicatorViewModel);

        /// <summary>
        /// Names of the corporate favourites.
        /// </summary>
        List<string> CorpFavsNames { get; set; }
        
        /// <summary>
        /// Each change returns whether the index was changed.
        /// </summary>
        bool UpdateContactInLucene(ObjectTC objectTC);

        bool AddContactInLucene(ObjectTC objectTC);

        bool RemoveContactInLucene(ObjectTC objectTC);

        /// <summary>
        /// True when the contact is already in the index.
        /// </summary>
        bool CheckContactInLucene(ObjectTC objectTC);
        
        void Release();

        ITeamCommunicatorViewModel TeamCommunicatorViewModel { get; set; }
    }
}
