/*
 * Contract for a favorites searcher that combines both searcher interfaces, marks favorites in a
 * contact list, handles favorites not found there, and lists categories.
 */
using System.Collections.Generic;
using Torravan.Desktop.Modules.TeamCommunicator;
using Torravan.Desktop.Modules.Core.Model.Agents;
using System.Collections.ObjectModel;
namespace Torravan.Desktop.Modules.TeamCommunicator.LuceneTC
{
    public interface IFavoriteSearcher : IUserDirectoriesSearcher, IMySearcher
    {
        void CheckFavorites(ObservableCollection<ObjectTC> contactList);

        void CheckFavoritesNotFound(ObservableCollection<ObjectTC> contactList);

        List<string> ListCategories { get; }

        bool IsCorporateFavoriteListFromFile { get; }
       
    }
}
