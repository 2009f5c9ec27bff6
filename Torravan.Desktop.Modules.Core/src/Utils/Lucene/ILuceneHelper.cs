using System.Collections.Generic;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Desktop.Modules.Core.Utils.Lucene
{
    /// <summary>
    /// Loads and saves the key/value lists that feed a search index (see LuceneHelper).
    /// </summary>
    public interface ILuceneHelper
    {
        void LoadLuceneFromKVList(ILuceneUser user, string sKey);

        void LoadLuceneFromExternalLocation(IList<IKVListDirectory> kvDirectories, string directoryfile);

        void LoadLuceneFromConfServer(IList<IKVListDirectory> kvDirectories, string sKey);

        void SaveKVList(IList<IKVListDirectory> myLuceneToKVList, string sKey);

        bool SaveKVListToDirectoryFile(IList<IKVListDirectory> myLuceneToKVList, string sKey);

        bool SaveKVListToConfServer(IList<IKVListDirectory> myLuceneToKVList, string sKey, bool saveConfPerson);

        bool IsLoaded { get; }
    }

    /// <summary>
    /// A service whose search index is fed from key/value lists.
    /// </summary>
    public interface ILuceneUser
    {
        void KVListToLucene(IList<IKVListDirectory> kvDirectories);
    }

    /// <summary>
    /// A key/value directory section tied to one configuration object.
    /// </summary>
    public interface IKVListDirectory
    {
        CfgObjectType CMEObjectType { get; set; }

        int CMEObjectDbid { get; set; }

        KeyValueCollection KVDirectory { get; set; }
    }
}
