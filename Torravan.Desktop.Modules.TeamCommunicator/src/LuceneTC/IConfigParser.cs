/*
 * Declares a contract for feeding corporate key-value directory lists into a searcher and
 * producing a string hash for a favorite collection.
 */
using System.Collections.Generic;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;


namespace Torravan.Desktop.Modules.TeamCommunicator.LuceneTC
{
    public partial interface IConfigParser
    {
        /// <summary>
        /// Takes a list of directory entries plus the searcher that receives them; returns nothing.
        /// </summary>
        void CorporateKVListToLucene(List<IKVListDirectory> kvDirectory, IMySearcher userDirectoriesSearcher);
        /// <summary>
        /// Returns a string computed from the given key-value collection.
        /// </summary>
        string getCorporateFavoriteHash(Platform.Commons.Collections.KeyValueCollection kvcFavorite);
    }
}
