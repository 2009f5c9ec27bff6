/*
 * Keeps an in-memory Lucene.Net index of pushed URLs and their titles and serves it to chat
 * auto-completion. LoadPushedUrls has the helper fill the index from a stored key-value list under
 * the key "pushed-url", through the KVListToLucene callback, which creates indexWriter and
 * indexSearcher. AddPushedUrl then inserts or retitles entries, and Search turns typed text into
 * prefix queries over titles and URLs. LuceneToKVList dumps the index back into a key-value list
 * for SavePushedUrls and Release. The index, writer and searcher are shared, and reads and writes
 * against them are serialized by locking the directory object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Configuration;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Configuration.Protocols.Types;

using Torravan.Platform.Commons.Collections;
using Torravan.Desktop.Infrastructure.Common;
using Lucene.Net.Analysis;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Search;
using Lucene.Net.Store;
using Torravan.Desktop.Modules.Core.Utils.Lucene;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.InteractionChatView.PushedUrl
{
    /// <summary>
    /// Auto-complete entry built from one index document. Items order by Title and then by Url, and
    /// their text form is the URL.
    /// </summary>
    public class UrlItem:IComparable
    {
        public string Title { get; set; }
        public string Url { get; set; }

        /// <summary>
        /// Ties on Title fall back to Url, so two items are equal only if both fields match. Any
        /// object that is not a UrlItem sorts before this one, because the method returns 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            UrlItem urlItem = obj as UrlItem;

            if (urlItem != null)
            {
                if (urlItem.Title == this.Title)
                {
                    return Url.CompareTo(urlItem.Url);
                }

                return Title.CompareTo(urlItem.Title);
            }

            return 1;
        }


        public override string ToString()
        {
            return Url;
        }
      
    }

    internal class PushedUrlManager : IPushedUrlManager, ILuceneUser
    {

        /// <summary>
        /// Names of the tokenized fields. FieldsName lists them so Search and LuceneToKVList can
        /// copy each stored field into a UrlItem by name.
        /// </summary>
        private const string URL = "Url";
        private const string TITLE = "Title";
        private static readonly string[] FieldsName = new[] { URL, TITLE };

         private ILogger log;
         private IUnityContainer container;
        private ILuceneHelper luceneHelper;


        /// <summary>
        /// Reopened after every write, because a Lucene searcher only sees the index as it was when
        /// opened. While null, lookups and searches return nothing.
        /// </summary>
        private IndexSearcher indexSearcher;
        /// <summary>
        /// Created only by KVListToLucene, so it stays null until a load has succeeded.
        /// AddPushedUrl uses that null as its "not loaded" signal.
        /// </summary>
        private IndexWriter indexWriter;
        /// <summary>
        /// Guards only LoadPushedUrls. All index access locks on directory instead.
        /// </summary>
        private object pushedUrlLock = new Object();
        /// <summary>
        /// The index lives only in memory and is rebuilt from the stored key-value list on each
        /// load.
        /// </summary>
        private Directory directory = new RAMDirectory();
        private Analyzer indexAnalyzer = new LuceneIndexAnalyzer();
        private Analyzer searchAnalyzer = new LuceneSearchAnalyzer();


        Dictionary<String, String> urls = new Dictionary<string,string>()
        {   { "http://www.yahoo.fr/", "Yahoo France" }, 
            { "http://www.google.fr/", "Google France" }, 
            { "http://www.yahoo.com/", "Yahoo Com" }, 
            { "http://www.google.Com/", "Google Com" }
        };


        /// <summary>
        /// Gets its logger as a child named "PushedUrlManager". The container is kept to resolve a
        /// fresh IKVListDirectory on each save.
        /// </summary>
        public PushedUrlManager(IUnityContainer container, ILogger log, ILuceneHelper luceneHelper)
        {

            this.log = log.CreateChildLogger("PushedUrlManager");
            this.luceneHelper = luceneHelper;
            this.container = container;
        }
        /// <summary>
        /// "Id" keeps the whole URL as one untokenized term, so an exact lookup or delete can match
        /// it. URL and Title are tokenized by indexAnalyzer so that words inside them can be
        /// prefix-searched. A null title is stored as an empty string.
        /// </summary>
        private Document CreateDocument(String url, String title)
        {   
            Document doc = new Document();
            doc.Add(new Field("Id", (url), Field.Store.YES, Field.Index.UN_TOKENIZED));
            doc.Add(new Field(URL, url, Field.Store.YES, Field.Index.TOKENIZED));
            doc.Add(new Field(TITLE, title ?? String.Empty, Field.Store.YES, Field.Index.TOKENIZED));
            return (
                doc);
        }

        /// <summary>
        /// The lock and the null check on indexWriter make the load run at most once: once
        /// KVListToLucene has set the writer, later calls do nothing. A failing load is only
        /// logged. The writer then stays null, and a later call tries again.
        /// </summary>
        public void LoadPushedUrls()
        {
            // only one time per application...
            lock (pushedUrlLock)
            {
                // only one time... 
                if (this.indexWriter == null)
                {
                    try
                    {
                        luceneHelper.LoadLuceneFromKVList(this, "pushed-url");
                    }
                    catch (Exception e)
                    {
                        log.Error("LoadPushedUrls, Exception ", e);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same "pushed-url" key that LoadPushedUrls reads from, so a save followed by a
        /// load round-trips the index contents.
        /// </summary>
        public void SavePushedUrls()
        {
            luceneHelper.SaveKVList(LuceneToKVList(), "pushed-url");
        }

        public void Release()
        {
            // Saves on release only when recording is not limited to local storage and no external
            // record location is configured. It also needs the helper to report that it is loaded.
            if (!CoreOptions.Default.OptionsRecordLocallyOnly && String.IsNullOrEmpty(ConfigExternalUser.RecordLocation))
            {
                if (luceneHelper.IsLoaded)
                    luceneHelper.SaveKVList(LuceneToKVList(), "pushed-url");
            }

        }

        /// <summary>
        /// An inclusive range from the url term to itself matches only documents whose Id equals
        /// url exactly. Returns null when there is no searcher or no hit, so callers treat null as
        /// "not indexed".
        /// </summary>
        private Hits GetDocumentFromId(String url)
        {
            BooleanQuery query = new BooleanQuery();

            var term = new Term("Id", url);
            var rangequery = new RangeQuery(term, term, true);
            query.Add(rangequery, BooleanClause.Occur.SHOULD);

            if (indexSearcher == null)
            {
                return null;
            }

            lock (directory)
            {
                var result = indexSearcher.Search(query);
                if (result != null && result.Length() > 0)
                {
                    return result;
                }
            }
            return null;

        }

        /// <summary>
        /// Builds the same exact-Id query without running it. AddPushedUrl uses it to delete every
        /// document stored under a URL.
        /// </summary>
        protected BooleanQuery GetQueryFromId(String url)
        {
            BooleanQuery query = new BooleanQuery();
            var term = new Term("Id", url);
            var rangequery = new RangeQuery(term, term, true);
            query.Add(rangequery, BooleanClause.Occur.SHOULD);
            return query;
        }


        /// <summary>
        /// Reads the title of the first matching document, or returns null when the URL is not
        /// indexed. A URL added with no title yields an empty string.
        /// </summary>
        public string GetTitle(string url)
        {
            Hits hits = GetDocumentFromId(url);
            if (hits != null)
            {
                string title = hits.Doc(0).GetField(TITLE).StringValue();
                return title;
            }

            return null;

        }

        /// <summary>
        /// Add 
        /// </summary>
        /// <param name="url"></param>
        /// <param name="title"></param>
        public void AddPushedUrl(String url, string title)
        {
            try
            {
                if (indexWriter == null)
                {
                    return;
                }

                Hits hits = GetDocumentFromId(url);
                lock (directory)
                {
                    if (hits == null)
                    {
                        indexWriter.AddDocument(CreateDocument(url, title));
                        indexWriter.Commit();
                    }
                    else
                    {
                        // url exist, update Title... (in the case of external user)
                        if (!String.IsNullOrEmpty(title))
                        {
                            string currentTitle = null;
                            Document doc = hits.Doc(0);

                            if (doc != null)
                            {
                                currentTitle = doc.GetField(TITLE).StringValue();
                            }

                            if (currentTitle != title)
                            {
                                indexWriter.DeleteDocuments(GetQueryFromId(url));
                                indexWriter.AddDocument(CreateDocument(url, title));
                                indexWriter.Commit();
                            }
                        }
                    }

                    // Closes and reopens the searcher after every call that reaches this point, so
                    // that GetDocumentFromId and Search see the document just committed.
                    if (indexSearcher != null)
                    {
                        indexSearcher.Close();
                    }

                    indexSearcher = new IndexSearcher(directory, true);
                }
            }
            catch (Exception e)
            {
                // Every failure, including failures in Lucene writes, is only logged. The caller
                // is never told whether the URL was stored.
                log.Error("AddPushedUrl, Impossible to save pushed url  '" + url + "[" + title + "]' ", e);
            }
        }

      
        /// <summary>
        /// Appends matches to autoCompleteList and never clears it. Empty or null text lists every
        /// live document, in index order and unsorted. Other text runs the parsed prefix query,
        /// keeps at most the 10 best-scoring hits, and then sorts the list.
        /// </summary>
        public void Search(String word, IList<Object> autoCompleteList)
        {
            if (indexSearcher == null)
                return;

            lock (directory)
            {
                if (String.IsNullOrEmpty(word))
                {
                    // Slots up to MaxDoc can include deleted documents, for example those left by
                    // a retitle in AddPushedUrl. IsDeleted skips them.
                    IndexReader reader = indexSearcher.GetIndexReader();
                    for (int i = 0; i < reader.MaxDoc(); i++)
                    {
                        Document doc = reader.IsDeleted(i) ? null : indexSearcher.Doc(i);
                        if (doc != null && !reader.IsDeleted(i))
                        {
                            UrlItem item = new UrlItem(); 
                            foreach (String FIELD in FieldsName)
                            {
                                Field field = doc.GetField(FIELD);

                                if (field != null)
                                {
                                    switch (FIELD)
                                    {   
                                        case URL:
                                            item.Url = field.StringValue();
                                            break;

                                        case TITLE:
                                            item.Title = field.StringValue();
                                            break;
                                    }
                                }
                            }
                            
                            autoCompleteList.Add(item);
                        }
                    }
                }
                else
                {
                    Hits hits = indexSearcher.Search(GetParsedQuery(word));

                    if (hits != null)
                    {
                        // Caps the results at 10. For example, 25 hits produce 10 items and 3 hits
                        // produce 3.
                        int end = Math.Min(10, hits.Length());
                        for (int i = 0; i < end; i++)
                        {
                            Document doc = hits.Doc(i);
                            string title = doc.GetField(TITLE).StringValue();
                            UrlItem item = new UrlItem() { Title = doc.GetField(TITLE).StringValue(), Url = doc.GetField(URL).StringValue() };
                            autoCompleteList.Add(item);
                        }
                        
                        // The list is sorted only when it also implements the non-generic IList.
                        // ArrayList.Adapter sorts it in place through UrlItem.CompareTo, by Title
                        // and then Url. The whole list is sorted, so items already in it are
                        // reordered too.
                        if (autoCompleteList is IList)
                        {
                            
                            ArrayList.Adapter((IList)autoCompleteList).Sort(); ;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Each token from searchAnalyzer becomes a prefix query "token*" on both Title and URL. On
        /// each field the first clause is SHOULD and every later one is MUST. On Title, leading
        /// tokens equal to "http" are skipped until another token appears. If the analyzer yields
        /// "http", "foo" and "bar", the query is: Title foo* SHOULD, Title bar* MUST, URL http*
        /// SHOULD, URL foo* MUST and URL bar* MUST. Text that yields no token gives an empty
        /// BooleanQuery.
        /// </summary>
        private Lucene.Net.Search.Query GetParsedQuery(String text)
        {
            Lucene.Net.QueryParsers.QueryParser qpTitle = new Lucene.Net.QueryParsers.QueryParser(TITLE, searchAnalyzer);
            Lucene.Net.QueryParsers.QueryParser qpUrl = new Lucene.Net.QueryParsers.QueryParser(URL, searchAnalyzer);


            Lucene.Net.Search.BooleanQuery query = new Lucene.Net.Search.BooleanQuery();

            Lucene.Net.Analysis.TokenStream tokenStream = searchAnalyzer.TokenStream(TITLE, new System.IO.StringReader(text));
            Lucene.Net.Analysis.Token token = null;
            token = tokenStream.Next();
            bool firstTime = true;
            bool firstTime2 = true;

            while (token != null)
            {
                // Create a SHOULD query for the first word, add the remains with MUST...
                if (firstTime)
                {
                    if (token.TermText().ToLower() != "http")
                    {
                        query.Add(qpTitle.Parse(token.TermText() + "*"), Lucene.Net.Search.BooleanClause.Occur.SHOULD);
                        firstTime = false;
                    }
                }
                else
                {
                    query.Add(qpTitle.Parse(token.TermText() + "*"), Lucene.Net.Search.BooleanClause.Occur.MUST);
                }

                if (firstTime2)
                {
                    query.Add(qpUrl.Parse(token.TermText() + "*"), Lucene.Net.Search.BooleanClause.Occur.SHOULD);
                    firstTime2 = false;
                }
                else
                {
                    query.Add(qpUrl.Parse(token.TermText() + "*"), Lucene.Net.Search.BooleanClause.Occur.MUST);
                }

                token = tokenStream.Next();
            }

            if (log.IsDebugEnabled)
            {
                log.DebugFormat("Query :'{0}'", query.ToString());
            }
            return query;
        }

        /// <summary>
        /// Always returns a list with exactly one directory, typed as a person object, whose
        /// collection maps each live document's URL to its title. The collection is empty when no
        /// searcher is open. Documents that share a URL collapse into one entry, and the last one
        /// read wins.
        /// </summary>
        public IList<IKVListDirectory> LuceneToKVList()
        {
            List<IKVListDirectory> directoryList = new List<IKVListDirectory>();
            IKVListDirectory directoryContainer = container.Resolve<IKVListDirectory>();

            directoryContainer.CMEObjectType = CfgObjectType.CFGPerson;
            directoryList.Add(directoryContainer);

            KeyValueCollection directory = new KeyValueCollection();
            directoryContainer.KVDirectory = directory;
            
            log.Info("LuceneToKVList begin");
            lock (this.directory)
            {

                if (indexSearcher != null)
                {
                    IndexReader reader = indexSearcher.GetIndexReader();
                    if (reader != null)
                    {
                        for (int i = 0; i < indexSearcher.GetIndexReader().MaxDoc(); i++)
                        {
                            Document doc = reader.IsDeleted(i) ? null : indexSearcher.GetIndexReader().Document(i);

                            if (doc != null && !reader.IsDeleted(i))
                            {
                                UrlItem urlItem = new UrlItem();
                                foreach (String FIELD in FieldsName)
                                {
                                    Field field = doc.GetField(FIELD);
                                    if (field != null)
                                    {
                                        switch (FIELD)
                                        {
                                            
                                            case URL:
                                                urlItem.Url = field.StringValue();
                                                break;

                                            case TITLE:
                                                urlItem.Title = field.StringValue();
                                                break;
                                        }
                                    }
                                }
                                directory[urlItem.Url] = urlItem.Title;
                            }
                        }
                    }
                }
            }
            
            log.Info("LuceneToKVList end");
            return directoryList;
        }

        /// <param name="kvDirectories"></param>
        public void KVListToLucene(IList<IKVListDirectory> kvDirectories)
        {
            log.Info("KVListToLucene begin");

            indexWriter = new IndexWriter(directory, indexAnalyzer, true);

            foreach (IKVListDirectory kvListDirectory in kvDirectories)
            {
                if (kvListDirectory.KVDirectory != null)
                {
                    foreach (String url in kvListDirectory.KVDirectory.AllKeys)
                    {
                        indexWriter.AddDocument(CreateDocument(url, kvListDirectory.KVDirectory[url] as String));
                    }
                }
            }
            indexWriter.Commit();

            lock (directory)
            {
                // The searcher is opened only after the commit, so it sees every document just
                // added.
                this.indexSearcher = new IndexSearcher(directory, false);
            }
            log.Info("KVListToLucene end");
        }

    }

}
