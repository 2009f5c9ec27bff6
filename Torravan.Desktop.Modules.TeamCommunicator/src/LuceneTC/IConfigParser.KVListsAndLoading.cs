using System.Collections.Generic;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Configuration.Protocols.Types;
namespace Torravan.Desktop.Modules.TeamCommunicator.LuceneTC
{
    /// <summary>
    /// A key/value directory section tied to one configuration object.
    /// </summary>
    public interface IKVListDirectory
    {
        CfgObjectType CMEObjectType { get; set; }

        int CMEObjectDbid { get; set; }

        KeyValueCollection KVDirectory { get; set; }
    }


    /// <summary>
    /// Loads and saves contact and favourite lists between configuration, files and search indexes.
    /// </summary>
    public partial interface IConfigParser
    {
        /// <summary>
        /// rebuild the management of the corporate favlist and the user list threadYield
        /// </summary>
        void Initialize();

        /// <summary>
        /// bSubscribeNotif chooses whether the searcher is also signed up for change notifications.
        /// </summary>
        void SetSearcher(IMySearcher searcher, bool bSubscribeNotif);

        /// <summary>
        /// launch the updating for the list of contacts, by loading only the section 'ContactDirectory' on the Confserver's folder.
        /// </summary>
        void parseToOutput();

        /// <summary>
        /// Filling a list with the KV where the key is : sKey (keys can appear multiple times) 
        /// </summary>
        /// <param name="myLuceneToKVList"></param>
        /// <param name="sKey"></param>
        void SaveKVList(List<IKVListDirectory> myLuceneToKVList, string sKey);

        /// <summary>
        /// Saving the content of the list in a file : favorites.kvt
        /// </summary>
        /// <param name="myLuceneToKVList"></param>
        /// <param name="sKey"></param>
        /// <returns></returns>
        bool SaveKVListToDirectoryFile(List<IKVListDirectory> myLuceneToKVList, string sKey);

        /// <summary>
        /// saving the list in the confserver
        /// </summary>
        /// <param name="myLuceneToKVList"></param>
        /// <param name="sKey"></param>
        /// <param name="saveConfPerson"></param>
        /// <returns></returns>
        bool SaveKVListToConfServer(List<IKVListDirectory> myLuceneToKVList, string sKey, bool saveConfPerson);

        /// <summary>
        /// Fills the searcher from the corporate list stored under sKey.
        /// </summary>
        void LoadLuceneFromCorporateKVList(IMySearcher userDirectoriesSearcher, string sKey);

        void LoadLuceneFromKVList(IUserDirectoriesSearcher userDirectoriesSearcher, string sKey);

        /// <summary>
        /// directoryfile names the outside file the contacts are read from.
        /// </summary>
        void LoadLuceneFromExternalLocation(IUserDirectoriesSearcher userDirectoriesSearcher, List<IKVListDirectory> kvDirectories, string directoryfile);

        void LoadLuceneFromConfServer(IUserDirectoriesSearcher userDirectoriesSearcher, List<IKVListDirectory> kvDirectories, string sKey);

        void LoadLuceneFromCorporateList(IMySearcher userDirectoriesSearcher, List<string> favNames);

        void LoadCorporateKVListFromFile();

        void Destroy();

        /// <summary>
        /// True while a full load is still under way.
        /// </summary>
        bool IsFullyLoading { get; }

        /// <summary>
        /// True when the corporate favourite list came from a file rather than from configuration.
        /// </summary>
        bool IsCorporateFavoriteListFromFile { get; }

        bool IsLoadedLuceneFromKVList { get; }

        /// <summary>
        /// Moves stored favourite data into the current layout.
        /// </summary>
        void MigrateData();
    }
}
