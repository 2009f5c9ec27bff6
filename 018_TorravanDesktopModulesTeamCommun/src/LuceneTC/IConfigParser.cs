using System.Collections.Generic;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Events;


namespace Torravan.Desktop.Modules.TeamCommunicator.LuceneTC
{
    public interface IConfigParser
    {
        void CorporateKVListToLucene(List<IKVListDirectory> kvDirectory, IMySearcher userDirectoriesSearcher);
        string getCorporateFavoriteHash(Platform.Commons.Collections.KeyValueCollection kvcFavorite);
        bool IsLoadedLuceneFromKVList { get; }
        void LoadLuceneFromKVList(IUserDirectoriesSearcher userDirectoriesSearcher, string sKey);
        void LoadLuceneFromExternalLocation(IUserDirectoriesSearcher userDirectoriesSearcher, List<IKVListDirectory> kvDirectory, string directoryfile);
        void SaveKVList(List<IKVListDirectory> myLuceneToKVList, string sKey);
        bool SaveKVListToDirectoryFile(List<IKVListDirectory> myLuceneToKVList, string sKey);
        bool SaveKVListToConfServer(List<IKVListDirectory> myLuceneToKVList, string sKey, bool saveConfPerson);
        void SetSearcher(IMySearcher searcher, bool bSubscribeNotif);
        void parseToOutput();
    }
}
