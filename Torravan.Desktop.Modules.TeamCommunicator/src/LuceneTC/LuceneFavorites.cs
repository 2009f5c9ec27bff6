/*
 * Keeps favorite contacts in an in-memory Lucene index and turns search hits back into team
 * communicator contact objects. LoadLuceneSearcher opens a fresh index, has the config parser fill
 * it from the personal and corporate lists, and then collects the personal categories. Release
 * writes the favorites back when allowed and closes the writer. GetSearchResult runs a query and
 * sends each hit, by its stored contact type, to a GetFav* reader; the reader splits the corporate
 * and personal categories and asks a Get*Object builder for one object per category, cached in the
 * shared hashPerson table. AddContact, RemoveContact, CheckContact and UpdateContact resolve the
 * registered favorites searcher and then repeat the change in each interaction favorites searcher,
 * while CheckFavorites and CheckFavoritesNotFound flag list items as favorites through a worker
 * thread that hands the work to the WPF dispatcher.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Linq;


using System.Windows;
using System.Windows.Threading;
using System.Threading;
using System.ComponentModel;

using Microsoft.Practices.Unity;

using Torravan.Platform.Commons.Logging;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Desktop.Modules.Core.SDK.Configurations;

using Lucene.Net.Analysis;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.QueryParsers;
using Lucene.Net.Search;
using Lucene.Net.Store;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Common;
using Torravan.Desktop.Infrastructure.ObjectFormat;

using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Platform.Commons.Protocols;

using Torravan.Desktop.Modules.TeamCommunicator.TCManager;
using Torravan.Desktop.Modules.TeamCommunicator.CrossData;
using Torravan.Desktop.Modules.Windows.CrossData.TeamCommunicator;

namespace Torravan.Desktop.Modules.TeamCommunicator.LuceneTC
{
    /// <summary>
    /// Keeps the agent's personal favorites and the corporate favorites in one in-memory Lucene
    /// index. Each stored document is a flat record keyed by contact type and DBID. Search hits
    /// become shared contact objects that are cached in hashPerson, so every list shows the same
    /// instance for the same favorite.
    /// </summary>
    public class LuceneFavorites : LuceneHelper, IFavoriteSearcher, IUserDirectoriesSearcher, IMySearcher, ILuceneFavorites
    {
        #region Update Fav

        #region Static
        #endregion Static

        #region Private
        private String favoritesDir;
        private GenerateCompleteContact generateCompleteContact;
        /// <summary>
        /// Holds the distinct personal category names seen in the index. It is filled by
        /// LoadExistingCategories and extended by AddRecord and AddRecordWithOutCommit. It stays
        /// null until OpenIndex runs.
        /// </summary>
        protected List<string> listCategories;
        /// <summary>
        /// Typed delegates used with Dispatcher.BeginInvoke, which takes a Delegate plus its
        /// arguments; each one matches the single object parameter of the method it posts back to
        /// the UI thread, so the list passed to the thread reaches the second pass unchanged.
        /// </summary>
        private delegate void UpdateFavoriteInformationDelegate(object data);
        private delegate void SetFavoriteFlagDelegateNotFound(object data);
        #endregion Private


        #region Delegates

        #endregion Delegates

        #region Public members
        /// <summary>
        /// Set once by LoadLuceneSearcher from its argument; the same view model supplies the
        /// hashPerson table that every Get*Object builder reads and fills.
        /// </summary>
        public ITeamCommunicatorViewModel TeamCommunicatorViewModel { get; set; }
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="container"></param>
        /// <param name="configurationService"></param>
        /// <param name="log"></param>
        /// <param name="agent"></param>
        /// <param name="configParser"></param>
        public LuceneFavorites(IUnityContainer container, IConfigurationService configurationService, ILogger log, IAgent agent, IConfigParser configParser, ITeamComContactObjectManager teamComContactObjectManager) : base(teamComContactObjectManager)
        {
            this.container = container;
            this.log = log.CreateChildLogger("LuceneFavorites");
            this.agent = agent;
            this.configParser = configParser;
            generateCompleteContact = new GenerateCompleteContact();
            // These keys name the lists that LoadLuceneSearcher hands to the config parser: the
            // first goes to LoadLuceneFromKVList for the personal list, the second to
            // LoadLuceneFromCorporateKVList for the corporate one.
            sDirectoryKey = "favorites";
            sCorporateDirectoryKey = "corporate-favorites";
        }

        /// <summary>
        /// The searcher's name, used as the prefix in log lines such as those of the *InLucene
        /// methods and the document count logged by LoadExistingCategories.
        /// </summary>
        public override string Name
        {
            get
            {
                return "LuceneFavorites";
            }
        }
        /// <summary>
        /// Left empty on purpose: the index is built once in LoadLuceneSearcher and is then kept
        /// current by the add and remove methods.
        /// </summary>
        public void Reload()
        {
        }

        /// <summary>
        /// The writer is opened with create set to true, so every call starts from an empty
        /// in-memory index. Anything indexed before is dropped, and the category list is reset to
        /// match.
        /// </summary>
        public void OpenIndex()
        {
            // RAMDirectory holds the index only in process memory, so its content is gone when the
            // process ends; a new directory also means that searchers opened on the previous one
            // no longer see this index.
            MyDirectory = new RAMDirectory();
            // The query parsers in this class are all built with the index analyzer, so query text
            // is split into terms the same way the stored fields were split when they were
            // indexed.
            MyIndexAnalyzer = new LuceneIndexAnalyzer();
            MySearchAnalyzer = new LuceneSearchAnalyzer();
            // The third argument true tells Lucene to create a new index in the directory rather
            // than append to an existing one.
            MyWriter = new IndexWriter(MyDirectory, MyIndexAnalyzer, true);
            // Reset together with the index, so no category from an earlier index stays listed
            // after a reopen.
            listCategories = new List<string>();
        }

        /// <summary>
        /// Closing the writer commits what is pending. MyDirectory itself is not released here.
        /// </summary>
        public void CloseIndex()
        {
            // MyWriter is still null when OpenIndex has never run, so Release can reach this
            // before any index was built without throwing here.
            if (MyWriter != null)
            {
                MyWriter.Close();
            }
        }


        /// <summary>
        /// Preparation of Search with Favorites
        /// Loading Contact for Favorites and Corporate-Favorites
        /// </summary>
        /// <param name="oTeamCommunicatorViewModel"></param>
        public void LoadLuceneSearcher(ITeamCommunicatorViewModel oTeamCommunicatorViewModel)
        {
            // Guard so that a second call does not rebuild the index or reload the lists. The flag
            // is set before loading, so a load that throws part way is not retried.
            if (!bInitialized)
            {
                log.Info("LuceneFavorites LoadLuceneSearcher begin");
                bInitialized = true;
                // Only the first call's view model is kept, because later calls skip this whole
                // block.
                TeamCommunicatorViewModel = oTeamCommunicatorViewModel;
                // Contact objects built from hits are cached in the view model's table. The same
                // favorite then maps to one shared object across searchers and refreshes.
                hashPerson = TeamCommunicatorViewModel.GetHashTablePerson();

                // Create the index
                OpenIndex();

                // The index must exist before the personal and corporate lists are loaded into it.
                // Categories are read only after both loads, so they include entries from both.
                configParser.LoadLuceneFromKVList(this, sDirectoryKey);

                // Corporate favorites go into the same index as the personal ones, so one search
                // covers both lists and the readers tell them apart by the corporate categories
                // field.
                configParser.LoadLuceneFromCorporateKVList(this, sCorporateDirectoryKey);

                LoadExistingCategories();

                // Unlike bInitialized, which is set before loading starts, this flag is set only
                // after both lists and the categories have loaded without an exception.
                bConfigLoaded = true;
                // This logs "begin" a second time, even though it marks the end of loading.
                log.Info("LuceneFavorites LoadLuceneSearcher begin");
            }
        }

        /// <summary>
        /// The order matters: the parser is initialised and the corporate list is read from file
        /// before the searcher is attached.
        /// </summary>
        public void Initialize()
        {
            configParser.Initialize();
            configParser.LoadCorporateKVListFromFile();

            // Sync the list of Favorites  and Contact
            configParser.SetSearcher(this, false);

        }

        /// <summary>
        /// Release
        /// </summary>
        public void Release()
        {

            // Favorites are written back only when recording is not limited to the local machine
            // and no external record location is set. They are also written only if the personal
            // list was actually loaded, so an empty index never overwrites a saved list.
            if (!CoreOptions.Default.OptionsRecordLocallyOnly &&
                    string.IsNullOrEmpty(Torravan.Desktop.Modules.Core.Configuration.ConfigExternalUser.RecordLocation))
            {
                if (configParser.IsLoadedLuceneFromKVList)
                {
                    SaveDirectory();
                }
            }

            // The index is closed after saving, because SaveDirectory still needs the open writer
            // and directory.
            CloseIndex();
            configParser.Destroy();
        }

        #region ILuceneFavorites Members

        /// <summary>
        /// Returns the list instance this class edits, not a copy; callers see later additions from
        /// AddRecord and AddRecordWithOutCommit, and the rebuild done by LoadExistingCategories.
        /// </summary>
        public List<string> ListCategories
        {
            get { return listCategories; }
        }

        /// <summary>
        /// Check if favorite list contained Corporate folder.
        /// </summary>
        public bool IsCorporateFavoriteListFromFile
        {
            get
            {
                // Returns false when no parser was injected, instead of throwing.
                return configParser != null && configParser.IsCorporateFavoriteListFromFile;
            }
        }

        /// <summary>
        /// Update the flag of the contact.
        /// </summary>
        /// <param name="contactList"></param>
        public void CheckFavorites(ObservableCollection<ObjectTC> contactList)
        {
            // Null and empty lists return at once, and no thread is started.
            if (contactList == null)
            {
                return;
            }

            if (contactList.Count == 0)
            {
                return;
            }

            // The items are copied into a new list on the calling thread, so later changes to the
            // collection do not change which items the pass checks; the items themselves are
            // shared, and the pass sets their flags in place.
            IList<ObjectTC> objects = contactList.ToList();

            // A new thread is made on every call. Its only job is to post the real work to the
            // dispatcher (see UpdateFavoriteInformation), so the searches themselves still run on
            // the UI thread.
            Thread thread = new Thread(UpdateFavoriteInformation)
            {
                Priority = ThreadPriority.Normal
            };
            // The list is passed as the thread's object argument and read back with an as-cast in
            // UpdateFavoriteInformation.
            thread.Start(objects);


        }

        /// <summary>
        /// Update the flag of the contact.
        /// </summary>
        /// <param name="contactList"></param>
        public void CheckFavoritesNotFound(ObservableCollection<ObjectTC> contactList)
        {
            // Same guards as CheckFavorites: a null or empty list returns at once and starts no
            // thread.
            if (contactList == null)
            {
                return;
            }

            if (contactList.Count == 0)
            {
                return;
            }

            // Copied for the same reason as in CheckFavorites, so the pass works on a snapshot of
            // the items.
            IList<ObjectTC> objects = contactList.ToList();

            // The worker thread only posts SetFavoriteFlagNotFound to the dispatcher; the
            // default-media lookups run on the UI thread.
            Thread thread = new Thread(SetFavoriteFlagNotFound)
            {
                Priority = ThreadPriority.Normal
            };
            thread.Start(objects);


        }

        #endregion

        /// <summary>
        /// Runs twice. The first pass, off the UI thread, only re-posts to the dispatcher at Send
        /// priority and returns. The second pass, on the UI thread, does the work.
        /// </summary>
        private void UpdateFavoriteInformation(object data)
        {
            // If Application.Current is null this line throws before the try block, so there must
            // be a running WPF application.
            if ((Application.Current.Dispatcher != null)
                    && !Application.Current.Dispatcher.CheckAccess())
            {
                // BeginInvoke returns at once, so the worker thread ends right after posting. Send
                // is the highest dispatcher priority, so this pass runs ahead of other queued UI
                // work, and the whole list is then handled in one go on the UI thread.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new UpdateFavoriteInformationDelegate(UpdateFavoriteInformation), data);
                return;
            }

            try
            {
                // personList is null when data is not a list of ObjectTC; see the check on data
                // below.
                IList<ObjectTC> personList = data as IList<ObjectTC>;
                // The thread id logged here is that of the dispatcher thread, since the first pass
                // has already handed over.
                log.Debug("UpdateFavoriteInformation Begin " + Thread.CurrentThread.ManagedThreadId);

                // data is tested, not personList. A non-list argument would pass this check and
                // then fail in the foreach, and the catch below would log it.
                if (data != null)
                {
                    string type; string id; string dateTime;
                    BooleanQuery andQuery;
                    QueryParser qp1; QueryParser qp2;
                    IndexSearcher searcher;
                    Hits hits;
                    Document doc;
                    IObjectTC obj;
                    Agent person;
                    AgentGroup agentGroup;
                    Skill skill;
                    RoutingPoint routingPoint;
                    ACDQueue queue;
                    InteractionQueue interactionQueue;
                    CustomContact customContact;
                    Contact contact;

                    // Enumerating the snapshot means that items added to or removed from the
                    // original collection during the pass do not affect this loop.
                    foreach (ObjectTC objectTC in personList)
                    {
                        // Do the job
                        if (objectTC.Favorite != eFavoritePerson.Favorite)
                        {
                            // Each cast is null unless the item is of that type; the if statements
                            // below take the type string and id from whichever casts succeeded.
                            person = objectTC as Agent;
                            agentGroup = objectTC as AgentGroup;
                            skill = objectTC as Skill;
                            routingPoint = objectTC as RoutingPoint;
                            queue = objectTC as ACDQueue;
                            interactionQueue = objectTC as InteractionQueue;
                            customContact = objectTC as CustomContact;
                            contact = objectTC as Contact;
                            // Reset for each item, so an item of none of these types keeps both
                            // values empty and is skipped by the check below.
                            type = "";
                            id = "";
                            // The recent timestamp is saved here and written back after the flag
                            // is set. This keeps the value the item came in with.
                            dateTime = objectTC.RecentDateTime;

                            // These are plain if statements, not else-if, so when an object
                            // matches several casts the last match wins. Keep this order if a type
                            // is added.
                            if (person != null)
                            {
                                // These type strings must equal the values AddContactInLucene
                                // writes to field_ContactType, or the query below never matches.
                                type = "cfgPerson";
                                // The id comes from the underlying configuration object, the same
                                // value AddContactInLucene stores in field_DBID for this type.
                                id = person.cfgAgent.Id;
                            }

                            if (agentGroup != null)
                            {
                                type = "cfgAgentGroup";
                                id = agentGroup.cfgAgentGroup.Id;
                            }

                            if (skill != null)
                            {
                                type = "cfgSkill";
                                id = skill.cfgSkill.Id;
                            }

                            if (routingPoint != null)
                            {
                                type = "cfgRoutingPoint";
                                id = routingPoint.cfgRoutingPoint.Id;
                            }

                            if (queue != null)
                            {
                                type = "cfgQueue";
                                id = queue.cfgAcdQueue.Id;
                            }

                            // Only Id is used here. A custom contact that was saved under its
                            // phone, email or name because its Id was empty has an empty id at
                            // this point and is skipped rather than looked up.
                            if (customContact != null)
                            {
                                type = "customcontact";
                                id = customContact.Id;
                            }

                            if (contact != null)
                            {
                                type = "contact";
                                id = contact.Id;
                            }

                            // Tested last, so for an object that also matched one of the casts
                            // above, the interaction queue's type and id are the ones used.
                            if (interactionQueue != null)
                            {
                                type = "cfgInteractionQueue";
                                id = interactionQueue.cfgInteractionQueue.Id;
                            }

                            // Exclude when the id is wilcard
                            // Exclude null or empty.
                            if (!string.IsNullOrEmpty(type) && !string.IsNullOrEmpty(id) &&
                                    !id.StartsWith("*") && !id.StartsWith("?"))
                            {
                                // A new query and new parsers are built for each item, because
                                // each item contributes its own type and id clauses.
                                andQuery = new BooleanQuery();

                                // The query requires both the contact type and the escaped DBID.
                                // An id such as "a:b" then matches as text rather than as a field
                                // query.
                                qp1 = new QueryParser(field_ContactType, MyIndexAnalyzer);
                                qp2 = new QueryParser(field_DBID, MyIndexAnalyzer);

                                // The type string is parsed without escaping; it is always one of
                                // the fixed strings set above.
                                andQuery.Add(qp1.Parse(type), BooleanClause.Occur.MUST);
                                andQuery.Add(qp2.Parse(EscapeSpecialCharacters(id)), BooleanClause.Occur.MUST);

                                // A new searcher is opened for each item because the index can
                                // change between items. Each one is closed after its search.
                                searcher = new IndexSearcher(MyDirectory);
                                hits = searcher.Search(andQuery);

                                // Any number of matches counts as one favorite. When the same
                                // favorite is stored under several categories, only the first
                                // hit's categories are merged.
                                if (hits.Length() > 0)
                                {
                                    // Only the first hit is used. Its categories are merged into
                                    // the list item, and the item is flagged as a favorite.
                                    doc = hits.Doc(0);
                                    // The returned object is used here only as a null check before
                                    // MergeCategories runs.
                                    obj = GetDocAsObjectTC(doc);
                                    if (obj != null)
                                    {
                                        MergeCategories(objectTC, doc);
                                    }
                                    // The flag is set on any hit, even when GetDocAsObjectTC
                                    // returned null and no categories were merged.
                                    objectTC.Favorite = eFavoritePerson.Favorite;
                                    objectTC.RecentDateTime = dateTime;
                                }

                                // One searcher is opened and closed per item, so none stays open
                                // from one item to the next.
                                searcher.Close();
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The try surrounds the whole loop, so an exception on one item ends the pass and
                // leaves all later items unchecked.
                log.Error("Exception in SetFavoriteFlag : " + ex.Message, ex);
            }
            // Logged on both the normal and the exception path, after the try block.
            log.Debug("CheckFavorites End " + Thread.CurrentThread.ManagedThreadId);
        }

        /// <summary>
        /// Used for items whose type is not known to this searcher. It matches the default media
        /// value, such as a phone number or address, against the DBID field. On a hit, the stored
        /// favorite's content is copied onto the list item.
        /// </summary>
        private void SetFavoriteFlagNotFound(object data)
        {
            // Same re-post to the UI thread at Send priority as in UpdateFavoriteInformation; the
            // first pass returns right after posting.
            if ((Application.Current.Dispatcher != null)
                    && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new SetFavoriteFlagDelegateNotFound(SetFavoriteFlagNotFound), data);
                return;
            }

            try
            {
                // The guard avoids building the message string when debug logging is off.
                if (log.IsDebugEnabled)
                {
                    log.Debug("CheckFavorites FlagNotFound Begin " + Thread.CurrentThread.ManagedThreadId);
                }

                // personList is null when data is not a list of ObjectTC; as in
                // UpdateFavoriteInformation, only data is tested below.
                IList<ObjectTC> personList = data as IList<ObjectTC>;

                if (data != null)
                {
                    // Do the job
                    string defaultMedia;
                    BooleanQuery andQuery;
                    QueryParser qp1;
                    IndexSearcher searcher;
                    Hits hits;
                    Document doc;
                    ObjectTC obj;
                    foreach (ObjectTC objectTC in personList)
                    {
                        // Already flagged items are skipped, so an item flagged by an earlier pass
                        // is not searched again.
                        if (objectTC.Favorite != eFavoritePerson.Favorite)
                        {
                            defaultMedia = "";
                            // A new query and parser are built for each item; an item with an
                            // empty media value builds them and then uses neither.
                            andQuery = new BooleanQuery();
                            qp1 = new QueryParser(field_DBID, MyIndexAnalyzer);
                            // DefaultMedia must not be null, or this throws; the exception is
                            // caught and logged below. The media value is escaped, so query
                            // syntax in it is matched literally.
                            defaultMedia = objectTC.DefaultMedia.Media;
                            // An empty media value gives nothing to match, so no searcher is
                            // opened for that item.
                            if (!string.IsNullOrEmpty(defaultMedia))
                            {
                                // This is the only clause, so the query has the same meaning as a
                                // single-field search.
                                andQuery.Add(qp1.Parse(EscapeSpecialCharacters(defaultMedia)), BooleanClause.Occur.MUST);
                                // Opened only once there is a query to run, and closed after its
                                // one search.
                                searcher = new IndexSearcher(MyDirectory);
                                hits = searcher.Search(andQuery);
                                if (hits.Length() > 0)
                                {
                                    doc = hits.Doc(0);
                                    // The explicit cast throws if the returned object is not an
                                    // ObjectTC; the catch below then logs it and ends the pass.
                                    obj = (ObjectTC)GetDocAsObjectTC(doc);
                                    if (obj != null)
                                    {
                                        obj.CopyObjectTCContent(objectTC);
                                        // Unlike UpdateFavoriteInformation, the flag is set only
                                        // when an object was built, and the item's recent
                                        // timestamp is not saved and restored around the change.
                                        objectTC.Favorite = eFavoritePerson.Favorite;
                                    }
                                }

                                // Closed per item, as in UpdateFavoriteInformation.
                                searcher.Close();
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // As in the other pass, one exception ends the loop for every later item.
                log.Error("Exception in SetFavoriteFlagNotFound : " + ex.Message, ex);
            }
            if (log.IsDebugEnabled)
            {
                log.Debug("CheckFavorites FlagNotFound  End " + Thread.CurrentThread.ManagedThreadId);
            }
        }


        /// <summary>
        /// Rebuilds the category list from scratch. The wildcard on the contact type field matches
        /// every document that has that field. Each non-null category is added once, in hit order.
        /// </summary>
        private void LoadExistingCategories()
        {
            log.Info("LoadExistingCategories begin");
            // Cleared rather than replaced, so a caller holding the list from ListCategories sees
            // the rebuilt content. The list must already exist, so this runs only after OpenIndex.
            listCategories.Clear();
            // A WildcardQuery whose term is just "*" matches every term of the field, so each
            // document with any contact type is a hit.
            Term term = new Term(field_ContactType, "*");
            WildcardQuery wildcardQuery = new WildcardQuery(term);
            // A separate searcher is opened for this scan and closed when the scan ends.
            IndexSearcher searcher = new IndexSearcher(MyDirectory);
            // MaxDoc counts document slots, including deleted documents not yet merged away, so
            // the logged figure can exceed the number of live favorites.
            log.InfoFormat("{0} contains '{1}' MaxElement", Name, searcher.MaxDoc());
            Hits hits = searcher.Search(wildcardQuery);
            // Hits loads stored documents as they are asked for, so this loop reads every matched
            // document once.
            for (int index = 0; index < hits.Length(); index++)
            {
                Document document = hits.Doc(index);
                // Only the personal category field is read; corporate categories stored in
                // field_CorporateCategories never enter this list.
                Field categoryField = document.GetField(field_Category);
                if (categoryField != null)
                {
                    string category = categoryField.StringValue();
                    // List.Contains uses ordinal, case-sensitive string equality, so "Sales" and
                    // "sales" are kept as two entries.
                    if (category != null && !listCategories.Contains(category))
                    {
                        listCategories.Add(category);
                    }

                }
            }
            searcher.Close();
            log.Info("LoadExistingCategories end");
        }

        #region "Search Function"
        /// <summary>
        /// Do search on Lucene.
        /// </summary>
        /// <param name="selectorFilters"></param>
        /// <param name="FullCompletionText"></param>
        /// <param name="ShowMode"></param>
        /// <param name="maxResult"></param>
        /// <param name="nbFound"></param>
        /// <param name="nbContactFound"></param>
        /// <returns></returns>
        public ObservableCollection<ObjectTC> GetSearchResult(List<string> selectorFilters, string FullCompletionText, ModeTeamCommunicator ShowMode, int maxResult, out int nbFound, out int nbContactFound)
        {
            // A null or empty filter list is replaced by a new local list; the caller's list is
            // never modified.
            if (selectorFilters == null || selectorFilters.Count == 0)
            {
                // Initiate the List whit "AllShow"
                selectorFilters = new List<string>();
                selectorFilters.Add("ShowAll");
            }
            StringBuilder sInfo = new StringBuilder("");
            // sInfo grows on every pass, so with debug on each filter logs a line that holds all
            // filters so far.
            foreach (string sType in selectorFilters)
            {
                // A null entry in the filter list makes ToString throw here, before any search
                // runs.
                sInfo.Append(sType.ToString() + " ");
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("{4} GetSearchResult begin {0} {1} {2} {3}", sInfo, FullCompletionText, ShowMode.ToString(), maxResult, Name);
                }
            }
            // Filled only after the searcher is closed, from lstResult.
            ObservableCollection<ObjectTC> ocPerson = new ObservableCollection<ObjectTC>();
            nbFound = 0;
            nbContactFound = 0;
            // s stays empty for null or empty text; otherwise it is the trimmed text, so "  abc "
            // is searched as "abc".
            string s = "";
            if (!string.IsNullOrEmpty(FullCompletionText))
            {
                s = FullCompletionText.Trim();
            }
            // Opened before the query is built and closed after all hits are read, since Hits
            // reads its documents through this searcher.
            IndexSearcher searcher = new IndexSearcher(MyDirectory);
            Query q;

            // begin is set only when debug is on; the timing log below also checks begin.HasValue,
            // so debug switched on during a search logs no timing.
            DateTime? begin = null;
            // Label for the timing log; it is replaced by the query text when there is any.
            string method = "GetParsedQueryAll";
            if (log.IsDebugEnabled)
            { 
                begin = DateTime.Now;
            }

            // Empty or whitespace-only text becomes "*", which lists every favorite. Otherwise the
            // trimmed text is handed to the wildcard query builder.
            if (s.Length == 0)
            {
                // The same two false arguments are passed for empty and non-empty text; only the
                // query text differs between the two calls.
                q = GetParsedQuerywc("*", selectorFilters, false, false);
            }
            else
            {
                method = string.Format("GetParsedQuerywc {0}", s);
                q = GetParsedQuerywc(s, selectorFilters, false, false);
            }

            // Objects are gathered here first and copied to ocPerson only after the type filter
            // and the cap have been applied.
            List<ObjectTC> lstResult = new List<ObjectTC>();
            // Hits are ordered by score, so the documents read first, and the ones kept when the
            // cap is reached, are the best matches.
            Hits hits = searcher.Search(q);
            if (log.IsDebugEnabled && begin.HasValue)
            {
                TimeSpan ts = DateTime.Now - begin.Value;
                // The format pads the method label to 35 characters and the hit count to 10, and
                // prints the time with three decimals.
                log.DebugFormat("GetSearchResult:{0,35} '{1,10}' in {2,10:F3} ms", method, hits.Length(), ts.TotalMilliseconds);
            }
            // Taken once and used for the loop bound, the end log line and nbContactFound.
            int numResults = hits.Length();
            for (int index = 0; index < numResults; index++) //work down the list of responses to fill in the person list.
            {
                Document doc = hits.Doc(index);
                // Reset for each document, so a document without a type field falls to the default
                // case and is skipped.
                string sType = "";
                // A bad stored record is logged and skipped, so one corrupt favorite does not stop
                // the rest of the results.
                try
                {
                    // GetField returns null when the document lacks the field, so the value is
                    // read only when it is there.
                    if (doc.GetField(field_ContactType) != null)
                    {
                        sType = doc.GetField(field_ContactType).StringValue();
                    }
                    // Document types must match the strings written by AddContactInLucene, and the
                    // filter names must match the selector names. A type that matches neither is
                    // skipped.
                    switch (sType)
                    {
                        // Filter names are matched with List.Contains, an exact, case-sensitive
                        // comparison, so a filter of "agent" would not select agents.
                        case "cfgPerson":
                            if (!selectorFilters.Contains("Agent"))
                            {
                                break;
                            }
                            lstResult.AddRange(GetFavConfigAgent(doc));
                            break;
                        case "cfgInteractionQueue":
                            if (!selectorFilters.Contains("InteractionQueue"))
                            {
                                break;
                            }
                            lstResult.AddRange(GetFavConfigInteractionQueue(doc));
                            break;
                        case "cfgQueue":
                            if (!selectorFilters.Contains("Queue"))
                            {
                                break;
                            }
                            lstResult.AddRange(GetFavConfigACDQueue(doc));
                            break;
                        case "cfgRoutingPoint":
                            if (!selectorFilters.Contains("RoutingPoint"))
                            {
                                break;
                            }
                            lstResult.AddRange(GetFavConfigRoutingPoint(doc));
                            break;
                        case "cfgSkill":
                            if (!selectorFilters.Contains("Skill"))
                            {
                                break;
                            }
                            lstResult.AddRange(GetFavConfigSkill(doc));
                            break;
                        case "cfgAgentGroup":
                            if (!selectorFilters.Contains("AgentGroup"))
                            {
                                break;
                            }
                            lstResult.AddRange(GetFavConfigAgentGroup(doc));
                            break;
                        case "customcontact":
                            if (!selectorFilters.Contains("CustomContact"))
                            {
                                break;
                            }
                            lstResult.AddRange(GetFavCustomContact(doc));
                            break;
                        case "contact":
                            if (!selectorFilters.Contains("Contact"))
                            {
                                break;
                            }
                            lstResult.AddRange(GetFavContact(doc));
                            break;
                        // Documents of other types are left out and do not count toward maxResult.
                        default: //Not supported object returned.
                            break;
                    }
                }
                catch (ArgumentException ex)
                {
                    // Only ArgumentException and NullReferenceException are caught per document;
                    // any other exception type leaves the method.
                    log.Error("Exception contact record is not correct ", ex);
                }
                catch (NullReferenceException ex)
                {
                    log.Error("Exception contact record is not correct, a field is missing ", ex);
                }
                // A negative maxResult means no limit. The check runs after each whole document,
                // and one document can yield several objects (one per category), so the result can
                // exceed maxResult. For example, with maxResult 5, four results plus a hit with
                // three categories gives 7.
                if (maxResult >= 0 && lstResult.Count >= maxResult)
                {
                    break;
                }
            }

            // Closed before the objects are post-processed, since the objects no longer need the
            // searcher.
            searcher.Close();
            // Every returned object is marked as a favorite, with recent data hidden. Its media
            // list is refreshed because the object may be a cached instance from an earlier
            // search.
            foreach (ObjectTC contactTC in lstResult)
            {
                // Null entries from the readers are dropped here and are not counted in nbFound.
                if(contactTC != null)
                {
                    contactTC.ShowRecentData = false;
                    contactTC.Favorite = eFavoritePerson.Favorite;
                    contactTC.RefreshMediaList();

                    ocPerson.Add(contactTC);
                }
            }

            if (log.IsDebugEnabled)
            {
                log.DebugFormat("LuceneFavorites GetSearchResult end {0} {1} {2} {3} {4} {5}", sInfo, FullCompletionText, ShowMode.ToString(), maxResult, numResults, ocPerson.Count);
            }
            // nbFound is the number of objects returned, which can be larger than the number of
            // hits when a hit has several categories.
            nbFound = ocPerson.Count;
            // Hits minus objects returned. Hits dropped by the filter or the cap count here, and
            // objects gained by splitting categories count against it.
            nbContactFound = numResults - ocPerson.Count;
            return ocPerson;
        }


        /// <summary>
        /// Reads one agent favorite and returns one Agent object per category it is filed under, or
        /// a single object when it has none; objects already built come back from the shared
        /// hashPerson cache.
        /// </summary>
        protected List<ObjectTC> GetFavConfigAgent(Document doc)
        {
            if (log.IsDebugEnabled)
            {
                // Document.ToString lists the stored fields, so this debug line can be long.
                log.Debug("LuceneFavorites GetFavConfigContact begin " + doc.ToString());
            }
            List<ObjectTC> ctcPersonInfos = new List<ObjectTC>();
            ObjectTC objectTC = null;
            string contactType = "";
            string dbid = "";
            string category = "";
            string emailAddress = "";
            string employeeId = "";
            string externalId = "";
            string firstName = "";
            string lastName = "";
            string userName = "";
            string phones = "";
            string levelType = "";
            string levelDbid = "";
            string recentDateTime = "";
            string tenantName = "";
            string tenantPassword = "";
            // Filled first from the corporate field, then the personal category is appended after
            // the loop.
            ListCategory categories = new ListCategory();

            // Only fields listed in ConfigContactAttributes are read. A field stored under any
            // other name is ignored here.
            foreach (string name in ConfigContactAttributes)
            {
                Field field = doc.GetField(name);
                if (field != null)
                {
                    // The case labels are the field-name constants; a name in
                    // ConfigContactAttributes with no case here is fetched but ignored.
                    switch (name)
                    {
                        case field_ContactType:
                            contactType = field.StringValue();
                            break;
                        case field_DBID:
                            dbid = field.StringValue();
                            break;
                        case field_LevelType:
                            levelType = field.StringValue();
                            break;
                        case field_LevelDBID:
                            levelDbid = field.StringValue();
                            break;
                        case field_DateTime:
                            recentDateTime = field.StringValue();
                            break;
                        case field_Category:
                            category = field.StringValue();
                            break;
                        case field_EmailAddress:
                            emailAddress = field.StringValue();
                            break;
                        case field_EmployeeID:
                            employeeId = field.StringValue();
                            break;
                        case field_ExternalID:
                            externalId = field.StringValue();
                            break;
                        case field_FirstName:
                            firstName = field.StringValue();
                            break;
                        case field_LastName:
                            lastName = field.StringValue();
                            break;
                        case field_Phones:
                            phones = field.StringValue();
                            break;
                        case field_TenantName:
                            tenantName = field.StringValue();
                            break;
                        case field_TenantPassword:
                            tenantPassword = field.StringValue();
                            break;
                        case field_UserName:
                            userName = field.StringValue();
                            break;
                        // This field holds all corporate categories of the favorite joined with
                        // ';', as AddContactInLucene writes them.
                        case field_CorporateCategories:   
                            string strCategories = field.StringValue();
                            // An empty string adds no corporate category, so such a favorite
                            // relies only on its personal category.
                            if (String.IsNullOrEmpty(strCategories))
                            {
                                break;
                            }
                            // supports layered categories which are saved with ; as the separator between parent and child.
                            if (strCategories.Contains(";"))
                            {
                                // Split keeps empty entries, so "Sales;" gives "Sales" and an
                                // empty-named category, and each becomes its own object below.
                                string[] arrayCateories = strCategories.Split(';');
                                foreach (string strCategory in arrayCateories)
                                {
                                    categories.Add(new Category(
                                        new KeyValuePair<string, bool>(strCategory, true)));
                                }
                            }
                            else
                            {
                                // Without a ';' the whole value is one category, the same single
                                // entry a split would give.
                                categories.Add(new Category(
                                        new KeyValuePair<string, bool>(strCategories, true)));
                            }
                            break;
                    }
                }
            }
            // The personal category is added after the corporate ones, with the flag false. A name
            // that appears in both lists therefore yields two separate entries.
            if (!String.IsNullOrEmpty(category))
            {
                categories.Add(
                    new Category(new KeyValuePair<string, bool>(
                        category, false)));
            }
            // Stays empty when there are no categories, and that empty value is what
            // GetAgentObject receives as the display category.
            String fullCategory = "";
            String id;
            ///One contact record may have more than one category.
            /// 
            if (categories.Count > 0)
            {
                foreach (Category catTC in categories)
                {
                    // The category's key is its name; its value is the corporate flag that the
                    // cache key uses on the next line.
                    fullCategory = catTC.Selection.Key;
                    // The cache key is type + DBID + category + flag. For example, "cfgPerson" +
                    // "101" + "Sales" + "True" gives "cfgPerson101SalesTrue". The same agent shown
                    // in a corporate and a personal category becomes two distinct objects.
                    id = contactType + dbid + fullCategory + catTC.Selection.Value;
                    // Every object gets the personal category and the full category list, while
                    // the display category is the one entry this object stands for.
                    objectTC = GetAgentObject(id, dbid, levelType, levelDbid, category, categories, fullCategory,
                        recentDateTime, firstName, lastName, userName, phones, emailAddress, employeeId
                        , externalId, tenantName, tenantPassword) as ObjectTC;
                    if (objectTC != null)
                    {
                        ctcPersonInfos.Add(objectTC);
                        if (log.IsDebugEnabled)
                        {
                            log.Debug("LuceneFavorites GetFavConfigContact: " + objectTC.ToString());
                        }
                    }
                }
            }
            else
            {
                // With no categories the key is just type + DBID, for example "cfgPerson101".
                id = contactType + dbid;
                // The single object gets an empty display category and an empty category list.
                objectTC = GetAgentObject(id, dbid, levelType, levelDbid, category, categories, fullCategory,
                        recentDateTime, firstName, lastName, userName, phones, emailAddress, employeeId
                        , externalId, tenantName, tenantPassword) as ObjectTC;
                if (objectTC != null)
                {
                    ctcPersonInfos.Add(objectTC);
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("LuceneFavorites GetFavConfigContact: " + objectTC.ToString());
                    }
                }
            }
            if (log.IsDebugEnabled)
            {
                log.Debug("LuceneFavorites GetFavConfigContact end: [" + ctcPersonInfos.Count + "]");
            }
            return ctcPersonInfos;
        }

        /// <summary>
        /// Get a ConfigContact
        /// </summary>
        /// <param name="index"></param>
        /// <param name="dbid"></param>
        /// <param name="levelType"></param>
        /// <param name="levelDbid"></param>
        /// <param name="category"></param>
        /// <param name="displayCategory"></param>
        /// <param name="firstName"></param>
        /// <param name="lastName"></param>
        /// <param name="userName"></param>
        /// <param name="phoneNumber"></param>
        /// <param name="emailAddress"></param>
        /// <param name="employeeID"></param>
        /// <param name="field_ExternalID"></param>
        /// <param name="tenantName"></param>
        /// <returns></returns>
        private IObjectTC GetAgentObject(string index, string dbid, string levelType, string levelDbid,
            string category, ListCategory categories, string displayCategory, string recentDateTime, string firstName, string lastName,
            string username, string phoneNumber, string emailAddress, string employeeID, string field_ExternalID,
            string tenantName, string tenantPassword)
        {
            // Returns the cached object for the key, or builds a new Agent and caches it. An
            // object already cached is returned as is; the stored fields of the document do not
            // refresh it.
            IObjectTC obj = null;

            // The key decides object identity: two documents that produce the same key share one
            // Agent, and the second document's fields are never read into it.
            if (hashPerson.ContainsKey(index))
            {
                obj = hashPerson[index] as IObjectTC;
            }
            else
            {
                // The current agent is passed into every contact object built here.
                obj = new Agent(container, dbid, levelType, levelDbid, category, categories, displayCategory, recentDateTime,
                    firstName, lastName, username, phoneNumber, emailAddress, employeeID, field_ExternalID, tenantName, tenantPassword, agent);
                // Only keys missing from the table are added, so this path never adds a duplicate
                // key.
                hashPerson.Add(index, obj);
            }

            return obj;
        }

        /// <summary>
        /// Same layout as GetFavConfigAgent for an ACD queue: it reads type, DBID and categories
        /// directly and leaves the remaining fields to GetACDQueueObject.
        /// </summary>
        protected List<ObjectTC> GetFavConfigACDQueue(Document doc)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("LuceneFavorites GetFavConfigACDQueue begin " + doc.ToString());
            }
            List<ObjectTC> lstContact = new List<ObjectTC>();
            ObjectTC person = null;
            string contactType = "";
            // Missing fields become empty strings; an empty DBID still forms a key, such as
            // "cfgQueue" alone when there are no categories.
            Field field1 = doc.GetField(field_ContactType);
            if (field1 != null) { contactType = field1.StringValue(); }
            string dbid = "";
            Field field2 = doc.GetField(field_DBID);
            if (field2 != null) { dbid = field2.StringValue(); }
            Field field3 = doc.GetField(field_Category);
            string category = "";
            if (field3 != null) { category = field3.StringValue(); }
            ListCategory categories = new ListCategory();
            // Same ';' split as in GetFavConfigAgent, with the flag true for each corporate entry.
            if (doc.GetField(field_CorporateCategories) != null)
            {
                string Categories = doc.GetField(field_CorporateCategories).StringValue();
                if (!String.IsNullOrEmpty(Categories))
                {
                    if (Categories.Contains(";"))
                    {
                        string[] lsCategories = Categories.Split(';');
                        foreach (string strCategory in lsCategories)
                        {
                            categories.Add(new Category(new KeyValuePair<string, bool>(strCategory, true)));
                        }
                    }
                    else
                    {
                        categories.Add(new Category(new KeyValuePair<string, bool>(Categories, true)));
                    }
                }
            }
            // The personal category comes last with the flag false, so the corporate objects are
            // produced first.
            if (!String.IsNullOrEmpty(category))
            {
                categories.Add(new Category(new KeyValuePair<string, bool>(
                    category, false)));
            }

            String fullCategory = "";
            String id;
            if (categories.Count > 0)
            {
                foreach (Category catTC in categories)
                {
                    fullCategory = catTC.Selection.Key;
                    // For example "cfgQueue" + "7" + "Support" + false gives
                    // "cfgQueue7SupportFalse", the key RemoveRecord rebuilds for the personal
                    // entry.
                    id = contactType + dbid + fullCategory + catTC.Selection.Value;
                    // The whole document is passed, since the builder reads the remaining queue
                    // fields itself.
                    person = GetACDQueueObject(id, doc, dbid, category, categories, fullCategory) as ObjectTC;
                    if (person != null)
                    {
                        lstContact.Add(person);
                        if (log.IsDebugEnabled)
                        {
                            log.Debug("LuceneFavorites GetFavConfigACDQueue: " + person.ToString());
                        }
                    }
                }
            }
            else
            {
                id = contactType + dbid;
                person = GetACDQueueObject(id, doc, dbid, category, categories, fullCategory) as ObjectTC;
                if (person != null)
                {
                    lstContact.Add(person);
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("LuceneFavorites GetFavConfigACDQueue: " + person.ToString());
                    }
                }

            }
            if (log.IsDebugEnabled)
            {
                log.Debug("LuceneFavorites GetFavConfigACDQueue end: [" + lstContact.Count + "]");
            }
            return lstContact;
        }


        /// <summary>
        /// Get a ConfigQueue
        /// </summary>
        /// <param name="index"></param>
        /// <param name="dbid"></param>
        /// <param name="category"></param>
        /// <param name="displayCategory"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        private IObjectTC GetACDQueueObject(string index, Document doc, string dbid, string category, ListCategory categories, string displayCategory)
        {
            IObjectTC obj = null;

            string agentAnnexValue = "";
            // Read before the cache check because it is the one stored value that is also
            // refreshed on an object that already exists.
            if (doc.GetField(field_AnnexValue) != null) { agentAnnexValue = doc.GetField(field_AnnexValue).StringValue(); }

            // A hit for an already built queue reuses that object and only updates its annex
            // value; the other stored fields are not read again.
            if (hashPerson.ContainsKey(index))
            {
                obj = hashPerson[index] as IObjectTC;
                if (obj != null)
                {
                    // Only a display object of the ACD-queue format type is updated; any other
                    // display object keeps its annex value.
                    IFormattedCfgACDQueue formattedObject = obj.DisplayObject as IFormattedCfgACDQueue;
                    if (formattedObject != null)
                    {
                        formattedObject.AnnexValue = agentAnnexValue;
                    }
                }
            }
            else
            {
                // These fields are read only when the object is created, so a changed stored
                // number or name is not picked up by a cached object.
                string number = "";
                if (doc.GetField(field_Number) != null) { number = doc.GetField(field_Number).StringValue(); }

                string name = "";
                if (doc.GetField(field_Name) != null) { name = doc.GetField(field_Name).StringValue(); }

                string location = "";
                if (doc.GetField(field_Location) != null) { location = doc.GetField(field_Location).StringValue(); }

                string tenantName = "";
                if (doc.GetField(field_TenantName) != null) { tenantName = doc.GetField(field_TenantName).StringValue(); }

                string tenantPassword = "";
                if (doc.GetField(field_TenantPassword) != null) { tenantPassword = doc.GetField(field_TenantPassword).StringValue(); }

                // The category list is shared by every object built from this document in the
                // current call.
                obj = new ACDQueue(container, dbid, category, categories, displayCategory, number, name, location,
                    tenantName, tenantPassword, agent, agentAnnexValue);

                // Cached under the key built by the caller, so later searches return this same
                // instance.
                hashPerson.Add(index, obj);
            }

            return obj;
        }

        /// <summary>
        /// Reads an interaction queue favorite in the same way as GetFavConfigACDQueue, with
        /// GetIxnQueueObject building the objects.
        /// </summary>
        protected List<ObjectTC> GetFavConfigInteractionQueue(Document doc)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("LuceneFavorites GetFavConfigInteractionQueue begin " + doc.ToString());
            }
            List<ObjectTC> lstContact = new List<ObjectTC>();
            ObjectTC person = null;
            string contactType = "";
            Field field1 = doc.GetField(field_ContactType);
            if (field1 != null) { contactType = field1.StringValue(); }
            string dbid = "";
            Field field2 = doc.GetField(field_DBID);
            if (field2 != null) { dbid = field2.StringValue(); }
            Field field3 = doc.GetField(field_Category);
            string category = "";
            if (field3 != null) { category = field3.StringValue(); }
            ListCategory categories = new ListCategory();
            if (doc.GetField(field_CorporateCategories) != null)
            {
                string Categories = doc.GetField(field_CorporateCategories).StringValue();
                if (!String.IsNullOrEmpty(Categories))
                {
                    if (Categories.Contains(";"))
                    {
                        string[] lsCategories = Categories.Split(';');
                        foreach (string strCategory in lsCategories)
                        {
                            categories.Add(new Category(new KeyValuePair<string, bool>(strCategory, true)));
                        }
                    }
                    else
                    {
                        categories.Add(new Category(new KeyValuePair<string, bool>(Categories, true)));
                    }
                }
            }
            if (!String.IsNullOrEmpty(category))
            {
                categories.Add(new Category(new KeyValuePair<string, bool>(
                    category, false)));
            }

            String fullCategory = "";
            String id;
            if (categories.Count > 0)
            {
                foreach (Category catTC in categories)
                {
                    fullCategory = catTC.Selection.Key;

                    // For example "cfgInteractionQueue" + "12" + "Chat" + true gives
                    // "cfgInteractionQueue12ChatTrue".
                    id = contactType + dbid + fullCategory + catTC.Selection.Value;
                 
                    person = GetIxnQueueObject(id, doc, dbid, category, categories, fullCategory) as ObjectTC;
                   
                    if (person != null)
                    {
                        lstContact.Add(person);
                        if (log.IsDebugEnabled)
                        {
                            log.Debug("LuceneFavorites GetFavConfigInteractionQueue : " + person.ToString());
                        }
                    }
                }
            }
            else
            {
                // Without categories the key is only type and DBID, the key RemoveRecord drops
                // when the found object has no category.
                id = contactType + dbid ;
                person = GetIxnQueueObject(id, doc, dbid, category, categories, fullCategory) as ObjectTC;
           
                if (person != null)
                {
                    lstContact.Add(person);
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("LuceneFavorites GetFavConfigInteractionQueue: " + person.ToString());
                    }
                }
            }
            if (log.IsDebugEnabled)
            {
                log.Debug("LuceneFavorites GetFavConfigInteractionQueue end: [" + lstContact.Count + "]");
            }
            return lstContact;
        }

        /// <summary>
        /// A cached interaction queue only has its annex value refreshed. Name, media list, tenant
        /// and display name are read only when the object is first built.
        /// </summary>
        private IObjectTC GetIxnQueueObject(string index, Document doc, string dbid, string category, ListCategory categories, string displayCategory)
        {
            IObjectTC obj = null;

            string agentAnnexValue = "";
            // Read first so that both the cached path and the new path use the stored annex value.
            if (doc.GetField(field_AnnexValue) != null) { agentAnnexValue = doc.GetField(field_AnnexValue).StringValue(); }

            if (hashPerson.ContainsKey(index))
            {
                obj = hashPerson[index] as IObjectTC;
                if (obj != null)
                {
                    // Only the interaction-queue display format receives the refreshed annex
                    // value.
                    IFormattedCfgInteractionQueue formattedObject = obj.DisplayObject as IFormattedCfgInteractionQueue;
                    if (formattedObject != null)
                    {
                        formattedObject.AnnexValue = agentAnnexValue;
                    }
                }
            }
            else
            {
                string name = "";
                if (doc.GetField(field_Name) != null) { name = doc.GetField(field_Name).StringValue(); }

                string mediaList = "";
                // The media list is passed on as the single stored string.
                if (doc.GetField(field_MediaList) != null) { mediaList = doc.GetField(field_MediaList).StringValue(); }

                string tenantName = "";
                if (doc.GetField(field_TenantName) != null) { tenantName = doc.GetField(field_TenantName).StringValue(); }

                string tenantPassword = "";
                if (doc.GetField(field_TenantPassword) != null) { tenantPassword = doc.GetField(field_TenantPassword).StringValue(); }

                string sDisplayName = "";
                if (doc.GetField(field_DisplayName) != null) { sDisplayName = doc.GetField(field_DisplayName).StringValue(); }

                // The display name is passed separately from the name, both as stored by
                // AddContactInLucene.
                obj = new InteractionQueue(container, dbid, category, categories, displayCategory, name, mediaList,
                    tenantName, tenantPassword, sDisplayName, agent, agentAnnexValue);

                // Cached so later searches reuse this instance.
                hashPerson.Add(index, obj);
            }

            return obj;
        }

        /// <summary>
        /// Routing point reader with the same category split and cache keys as the other readers;
        /// GetRoutingPointObject builds the objects.
        /// </summary>
        protected List<ObjectTC> GetFavConfigRoutingPoint(Document doc)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("LuceneFavorites GetFavConfigRoutingPoint begin " + doc.ToString());
            }
            List<ObjectTC> lstContact = new List<ObjectTC>();
            ObjectTC person = null;
            string category = "";
            string contactType = "";
            Field field1 = doc.GetField(field_ContactType);
            if (field1 != null) { contactType = field1.StringValue(); }
            string dbid = "";
            Field field2 = doc.GetField(field_DBID);
            if (field2 != null) { dbid = field2.StringValue(); }
            Field field3 = doc.GetField(field_Category);
            if (field3 != null) { category = field3.StringValue(); }
            ListCategory categories = new ListCategory();
            if (doc.GetField(field_CorporateCategories) != null)
            {
                string Categories = doc.GetField(field_CorporateCategories).StringValue();
                if (!String.IsNullOrEmpty(Categories))
                {
                    if (Categories.Contains(";"))
                    {
                        string[] lsCategories = Categories.Split(';');
                        foreach (string strCategory in lsCategories)
                        {
                            categories.Add(new Category(new KeyValuePair<string, bool>(strCategory, true)));
                        }
                    }
                    else
                    {
                        categories.Add(new Category(new KeyValuePair<string, bool>(Categories, true)));
                    }
                }
            }
            if (!String.IsNullOrEmpty(category))
            {
                categories.Add(new Category(new KeyValuePair<string, bool>(
                    category, false)));
            }

            String fullCategory = "";
            String id;
            if (categories.Count > 0)
            {
                foreach (Category catTC in categories)
                {
                    fullCategory = catTC.Selection.Key;

                    // The key is built as in the other readers, with the routing point's stored
                    // type string as prefix.
                    id = contactType + dbid + fullCategory + catTC.Selection.Value;

                    person = GetRoutingPointObject(id, doc, dbid, category, categories, fullCategory) as ObjectTC;
                    if (person != null)
                    {
                        lstContact.Add(person);
                        if (log.IsDebugEnabled)
                        {
                            log.Debug("LuceneFavorites GetFavConfigRoutingPoint " + person.ToString());
                        }
                    }
                }
            }
            else
            {
                id = contactType + dbid;

                person = GetRoutingPointObject(id, doc, dbid, category, categories, fullCategory) as ObjectTC;
                if (person != null)
                {
                    lstContact.Add(person);
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("LuceneFavorites GetFavConfigRoutingPoint " + person.ToString());
                    }
                }
            }
            if (log.IsDebugEnabled)
            {
                log.Debug("LuceneFavorites GetFavConfigRoutingPoint end: [" + lstContact.Count + "]");
            }
            return lstContact;
        }

        /// <summary>
        /// A cached routing point only has its annex value refreshed. The number, name, location
        /// and tenant fields are used only when the object is first built.
        /// </summary>
        private IObjectTC GetRoutingPointObject(string index, Document doc, string dbid, string category, ListCategory categories, string displayCategory)
        {
            IObjectTC obj = null;

            string agentAnnexValue = "";
            // Same pattern as the queue builders: the annex value is read up front and refreshed
            // on cached objects.
            if (doc.GetField(field_AnnexValue) != null) { agentAnnexValue = doc.GetField(field_AnnexValue).StringValue(); }

            if (hashPerson.ContainsKey(index))
            {
                obj = hashPerson[index] as IObjectTC;
                if (obj != null)
                {
                    // The display object must be of the routing-point format type for the refresh
                    // to apply.
                    IFormattedCfgRoutingPoint formattedObject = obj.DisplayObject as IFormattedCfgRoutingPoint;
                    if (formattedObject != null)
                    {
                        formattedObject.AnnexValue = agentAnnexValue;
                    }
                }
            }
            else
            {
                string number = "";
                if (doc.GetField(field_Number) != null) { number = doc.GetField(field_Number).StringValue(); }

                string name = "";
                if (doc.GetField(field_Name) != null) { name = doc.GetField(field_Name).StringValue(); }

                string location = "";
                if (doc.GetField(field_Location) != null) { location = doc.GetField(field_Location).StringValue(); }

                string tenantName = "";
                if (doc.GetField(field_TenantName) != null) { tenantName = doc.GetField(field_TenantName).StringValue(); }

                string tenantPassword = "";
                if (doc.GetField(field_TenantPassword) != null) { tenantPassword = doc.GetField(field_TenantPassword).StringValue(); }

                // Built from number, name and location as AddContactInLucene stores them, where
                // the name field holds the routing point's alias.
                obj = new RoutingPoint(container, dbid, category, categories, displayCategory, number, name, location,
                    tenantName, tenantPassword, agent, agentAnnexValue);
                hashPerson.Add(index, obj);
            }

            return obj;
        }

        /// <summary>
        /// Skill reader with the same structure as the other readers; GetSkillObject builds the
        /// objects.
        /// </summary>
        protected List<ObjectTC> GetFavConfigSkill(Document doc)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("LuceneFavorites GetFavConfigSkill begin " + doc.ToString());
            }
            List<ObjectTC> lstContact = new List<ObjectTC>();
            ObjectTC person = null;
            string contactType = "";
            Field field1 = doc.GetField(field_ContactType);
            if (field1 != null) { contactType = field1.StringValue(); }
            string dbid = "";
            Field field2 = doc.GetField(field_DBID);
            if (field2 != null) { dbid = field2.StringValue(); }
            Field field3 = doc.GetField(field_Category);
            string category = "";
            if (field3 != null) { category = field3.StringValue(); }
            ListCategory categories = new ListCategory();
            if (doc.GetField(field_CorporateCategories) != null)
            {
                string Categories = doc.GetField(field_CorporateCategories).StringValue();
                if (!String.IsNullOrEmpty(Categories))
                {
                    if (Categories.Contains(";"))
                    {
                        string[] lsCategories = Categories.Split(';');
                        foreach (string strCategory in lsCategories)
                        {
                            categories.Add(new Category(new KeyValuePair<string, bool>(strCategory, true)));
                        }
                    }
                    else
                    {
                        categories.Add(new Category(new KeyValuePair<string, bool>(Categories, true)));
                    }
                }
            }
            if (!String.IsNullOrEmpty(category))
            {
                categories.Add(new Category(new KeyValuePair<string, bool>(
                    category, false)));
            }

            String fullCategory = "";
            String id;
            if (categories.Count > 0)
            {
                foreach (Category catTC in categories)
                {
                    fullCategory = catTC.Selection.Key;

                    // For example "cfgSkill" + "3" + "English" + false gives
                    // "cfgSkill3EnglishFalse".
                    id = contactType + dbid + fullCategory + catTC.Selection.Value;

                    person = GetSkillObject(id, doc, dbid, category, categories, fullCategory) as ObjectTC;
                    if (person != null)
                    {
                        lstContact.Add(person);
                        if (log.IsDebugEnabled)
                        {
                            log.Debug("LuceneFavorites GetFavConfigSkill: " + person.ToString());
                        }
                    }
                }
            }
            else
            {
                id = contactType + dbid;

                person = GetSkillObject(id, doc, dbid, category, categories, fullCategory) as ObjectTC;
                if (person != null)
                {
                    lstContact.Add(person);
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("LuceneFavorites GetFavConfigSkill: " + person.ToString());
                    }
                }
            }

            if (log.IsDebugEnabled)
            {
                log.Debug("LuceneFavorites GetFavConfigSkill end: [" + lstContact.Count + "]");
            }
            return lstContact;
        }

        /// <summary>
        /// A cached skill only has its annex value refreshed. Level and time fields are read only
        /// when the object is first built.
        /// </summary>
        private IObjectTC GetSkillObject(string index, Document doc, string dbid, string category, ListCategory categories, string displayCategory)
        {
            IObjectTC obj = null;

            // The annex value is read before the cache check, as in the other builders.
            string agentAnnexValue = "";
            if (doc.GetField(field_AnnexValue) != null) { agentAnnexValue = doc.GetField(field_AnnexValue).StringValue(); }

            if (hashPerson.ContainsKey(index))
            {
                obj = hashPerson[index] as IObjectTC;
                if (obj != null)
                {
                    // IFormattedfgSkill is the display format checked for skills; other display
                    // objects are left alone.
                    IFormattedfgSkill formattedObject = obj.DisplayObject as IFormattedfgSkill;
                    if (formattedObject != null)
                    {
                        formattedObject.AnnexValue = agentAnnexValue;
                    }
                }
            }
            else
            {
                // Read only on creation. AddContactInLucene writes no date-time or level field for
                // skills, so for skills added that way these stay empty.
                Field dateTimeField = doc.GetField(field_DateTime);
                string dateTime = "";
                if (dateTimeField != null) { dateTime = dateTimeField.StringValue(); }
                Field levelTypeField =  doc.GetField(field_LevelType);
                string levelType = "";
                if (levelTypeField != null) { levelType = levelTypeField.StringValue(); }
                Field levelDBIDField = doc.GetField(field_LevelDBID);
                string levelDBID = "";
                if (levelDBIDField != null) { levelDBID = levelDBIDField.StringValue(); }
         
                string name = "";
                if (doc.GetField(field_Name) != null) { name = doc.GetField(field_Name).StringValue(); }

                // Skills get no tenant name or password, unlike the other configuration types
                // built here.
                obj = new Skill(container, dbid, levelType, levelDBID, category, categories, displayCategory, dateTime, name, agent, agentAnnexValue);
                hashPerson.Add(index, obj);
            }

            return obj;
        }

        /// <summary>
        /// Agent group reader with the same structure; GetAgentGroupObject builds the objects.
        /// </summary>
        protected List<ObjectTC> GetFavConfigAgentGroup(Document doc)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("LuceneFavorites GetFavConfigAgentGroup begin " + doc.ToString());
            }
            List<ObjectTC> lstContact = new List<ObjectTC>();
            ObjectTC person = null;
            string contactType = "";
            Field field1 = doc.GetField(field_ContactType);
            if (field1 != null) { contactType = field1.StringValue(); }
            string dbid = "";
            Field field2 = doc.GetField(field_DBID);
            if (field2 != null) { dbid = field2.StringValue(); }
            Field field3 = doc.GetField(field_Category);
            string category = "";
            if (field3 != null) { category = field3.StringValue(); }
            ListCategory categories = new ListCategory();
            if (doc.GetField(field_CorporateCategories) != null)
            {
                string Categories = doc.GetField(field_CorporateCategories).StringValue();
                if (!String.IsNullOrEmpty(Categories))
                {
                    if (Categories.Contains(";"))
                    {
                        string[] lsCategories = Categories.Split(';');
                        foreach (string strCategory in lsCategories)
                        {
                            categories.Add(new Category(new KeyValuePair<string, bool>(strCategory, true)));
                        }
                    }
                    else
                    {
                        categories.Add(new Category(new KeyValuePair<string, bool>(Categories, true)));
                    }
                }
            }
            if (!String.IsNullOrEmpty(category))
            {
                categories.Add(new Category(new KeyValuePair<string, bool>(
                    category, false)));
            }

            String fullCategory = "";
            String id;
            if (categories.Count > 0)
            {
                foreach (Category catTC in categories)
                {
                    fullCategory = catTC.Selection.Key;

                    // For example "cfgAgentGroup" + "20" + "Escalation" + true gives
                    // "cfgAgentGroup20EscalationTrue".
                    id = contactType + dbid + fullCategory + catTC.Selection.Value;

                    person = GetAgentGroupObject(id, doc, dbid, category, categories, fullCategory) as ObjectTC;

                    if (person != null)
                    {
                        lstContact.Add(person);
                        if (log.IsDebugEnabled)
                        {
                            log.Debug("LuceneFavorites GetFavConfigAgentGroup: " + person.ToString());
                        }
                    }
                }
            }
            else
            {
                id = contactType + dbid;

                person = GetAgentGroupObject(id, doc, dbid, category, categories, fullCategory) as ObjectTC;
                if (person != null)
                {
                    lstContact.Add(person);
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("LuceneFavorites GetFavConfigAgentGroup: " + person.ToString());
                    }
                }
            }

            if (log.IsDebugEnabled)
            {
                log.Debug("LuceneFavorites GetFavConfigAgentGroup end: [" + lstContact.Count + "]");
            }
            return lstContact;
        }

        /// <summary>
        /// A cached group only has its annex value refreshed. Level, name and tenant fields are
        /// read only when the object is first built.
        /// </summary>
        private IObjectTC GetAgentGroupObject(string index, Document doc, string dbid, string category, ListCategory categories, string displayCategory)
        {
            IObjectTC obj = null;

            string agentAnnexValue = "";
            // Same annex handling as the other builders.
            if (doc.GetField(field_AnnexValue) != null) { agentAnnexValue = doc.GetField(field_AnnexValue).StringValue(); }

            if (hashPerson.ContainsKey(index))
            {
                obj = hashPerson[index] as IObjectTC;
                if (obj != null)
                {
                    IFormattedCfgAgentGroup formattedObject = obj.DisplayObject as IFormattedCfgAgentGroup;
                    if (formattedObject != null)
                    {
                        formattedObject.AnnexValue = agentAnnexValue;
                    }
                }
            }
            else
            {
                // Read only on creation; AddContactInLucene stores name and tenant fields for
                // groups but no date-time or level.
                Field dateTimeField = doc.GetField(field_DateTime);
                string dateTime = "";
                if (dateTimeField != null) { dateTime = dateTimeField.StringValue(); }

                Field levelTypeField = doc.GetField(field_LevelType);
                string levelType = "";
                if (levelTypeField != null) { levelType = levelTypeField.StringValue(); }

                Field levelDBIDField = doc.GetField(field_LevelDBID);
                string levelDBID = "";
                if (levelDBIDField != null) { levelDBID = levelDBIDField.StringValue(); }

                string name = "";
                if (doc.GetField(field_Name) != null) { name = doc.GetField(field_Name).StringValue(); }


                string tenantName = "";
                if (doc.GetField(field_TenantName) != null) { tenantName = doc.GetField(field_TenantName).StringValue(); }

                string tenantPassword = "";
                if (doc.GetField(field_TenantPassword) != null) { tenantPassword = doc.GetField(field_TenantPassword).StringValue(); }


                obj = new AgentGroup(container, dbid, levelType, levelDBID, category, categories, displayCategory, dateTime, name,
                    tenantName, tenantPassword, agent, agentAnnexValue);
                hashPerson.Add(index, obj);
            }

            return obj;
        }

        /// <summary>
        /// Custom contact reader. Unlike the other readers, it adds the type prefix to the cache
        /// key only when the stored DBID does not already start with it.
        /// </summary>
        protected List<ObjectTC> GetFavCustomContact(Document doc)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("LuceneFavorites GetFavCustomContact begin " + doc.ToString());
            }
            List<ObjectTC> lstContact = new List<ObjectTC>();
            ObjectTC person = null;
            string contactType = "";
            Field field1 = doc.GetField(field_ContactType);
            if (field1 != null) { contactType = field1.StringValue(); }
            string dbid = "";
            // True only when the document has a DBID field, which lets the prefix check below rely
            // on the start of id.
            bool changeDBID = false;
            Field field2 = doc.GetField(field_DBID);
            if (field2 != null) { dbid = field2.StringValue(); changeDBID = true; }
            Field field3 = doc.GetField(field_Category);
            string category = "";
            if (field3 != null) { category = field3.StringValue(); }
            ListCategory categories = new ListCategory();
            if (doc.GetField(field_CorporateCategories) != null)
            {
                string Categories = doc.GetField(field_CorporateCategories).StringValue();
                if (!String.IsNullOrEmpty(Categories))
                {
                    if (Categories.Contains(";"))
                    {
                        string[] lsCategories = Categories.Split(';');
                        foreach (string strCategory in lsCategories)
                        {
                            categories.Add(new Category(new KeyValuePair<string, bool>(strCategory, true)));
                        }
                    }
                    else
                    {
                        categories.Add(new Category(new KeyValuePair<string, bool>(Categories, true)));
                    }
                }
            }
            if (!String.IsNullOrEmpty(category))
            {
                categories.Add(new Category(new KeyValuePair<string, bool>(
                    category, false)));
            }

            String fullCategory = "";
            String id;
            if (categories.Count > 0)
            {
                foreach (Category catTC in categories)
                {
                    fullCategory = catTC.Selection.Key;

                    // The type is left out at first, so the check below can tell whether the
                    // stored DBID already carries it.
                    id = dbid + fullCategory + catTC.Selection.Value;

                    // The type is prefixed unless the stored DBID already starts with it. "555"
                    // becomes "customcontact555", while "customcontact555" stays as it is. If the
                    // DBID field is missing, the prefix is always added.
                    if (!changeDBID || !id.StartsWith(contactType))
                    {
                        id = contactType + id;
                    }

                    person = GetCustomContactObject(id, doc, dbid, category, categories, fullCategory) as ObjectTC;

                    if (person != null)
                    {
                        lstContact.Add(person);
                        if (log.IsDebugEnabled)
                        {
                            log.Debug("LuceneFavorites GetFavCustomContact: " + person.ToString());
                        }
                    }
                }
            }
            else
            {
                // With no categories the key starts as the DBID alone, before the same prefix
                // check.
                id = dbid;

                if (!changeDBID || !id.StartsWith(contactType))
                {
                    id = contactType + id;
                }

                person = GetCustomContactObject(id, doc, dbid, category, categories, fullCategory) as ObjectTC;
                if (person != null)
                {
                    lstContact.Add(person);
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("LuceneFavorites GetFavCustomContact: " + person.ToString());
                    }
                }
            }

            if (log.IsDebugEnabled)
            {
                log.Debug("LuceneFavorites GetFavCustomContact end: [" + lstContact.Count + "]");
            }
            return lstContact;
        }

        /// <summary>
        /// Phones and emails are stored joined by ';'. The first of each goes to the constructor,
        /// and the full lists are then added as media.
        /// </summary>
        private IObjectTC GetCustomContactObject(string index, Document doc, string dbid, string category, ListCategory categories, string displayCategory)
        {
            IObjectTC obj = null;

            // Cached custom contacts are returned unchanged; this type has no annex value to
            // refresh.
            if (hashPerson.ContainsKey(index))
            {
                obj = hashPerson[index] as IObjectTC;
            }
            else
            {
                // Read only on creation, as in the other builders.
                Field dateTimeField = doc.GetField(field_DateTime);
                string dateTime = "";
                if (dateTimeField != null) { dateTime = dateTimeField.StringValue(); }
                Field levelTypeField = doc.GetField(field_LevelType);
                string levelType = "";
                if (levelTypeField != null) { levelType = levelTypeField.StringValue(); }
                Field levelDBIDField = doc.GetField(field_LevelDBID);
                string levelDBID = "";
                if (levelDBIDField != null) { levelDBID = levelDBIDField.StringValue(); }

                string firstName = "";
                if (doc.GetField(field_FirstName) != null) { firstName = doc.GetField(field_FirstName).StringValue(); }

                string lastName = "";
                if (doc.GetField(field_LastName) != null) { lastName = doc.GetField(field_LastName).StringValue(); }

                string phoneNumber = "";
                string[] arrayPhoneNumber = null;
                // The stored phone field holds all numbers joined with ';', as AddContactInLucene
                // writes them.
                if (doc.GetField(field_PhoneNumber) != null)
                {
                    phoneNumber = doc.GetField(field_PhoneNumber).StringValue();
                    // Split always returns at least one element, so index 0 is there even for an
                    // empty string.
                    arrayPhoneNumber = phoneNumber.Split(';');
                    if (arrayPhoneNumber.Length > 0)
                    {
                        // Only the first number goes to the constructor; for example "555;777"
                        // gives "555" here, and both numbers become media below.
                        phoneNumber = arrayPhoneNumber[0];
                    }
                }

                string emailAddress = "";
                string[] arrayAddress = null;
                if (doc.GetField(field_EmailAddress) != null)
                {
                    emailAddress = doc.GetField(field_EmailAddress).StringValue();
                    arrayAddress = emailAddress.Split(';');
                    if (arrayAddress.Length > 0)
                    {
                        // The first address goes to the constructor, like the first phone number.
                        emailAddress = arrayAddress[0];
                    }
                }

                // Create the custom contact.
                CustomContact customContact = new CustomContact(dbid, levelType, levelDBID, category, categories, displayCategory, dateTime,
                firstName, lastName, phoneNumber, agent, emailAddress);

                // Add phone numbers
                customContact.Medias.Clear();
                // Medias was cleared just before, so the media list holds only what these two
                // loops add.
                if (arrayPhoneNumber != null && arrayPhoneNumber.Length > 0)
                {
                    for (int indexNumber = 0; indexNumber < arrayPhoneNumber.Length; indexNumber++)
                    {
                        phoneNumber = arrayPhoneNumber[indexNumber];
                        // Each entry is trimmed, so "555; 777" yields "777" rather than " 777".
                        phoneNumber = phoneNumber.Trim();
                        if (!string.IsNullOrEmpty(phoneNumber))
                        {
                            try
                            {
                                // Each number becomes two media entries, voice and SMS;
                                // AddContactInLucene saves only the voice entries and this
                                // rebuilds the SMS ones.
                                customContact.AddMedia(eMedia.Voice, field_PhoneNumber, phoneNumber);
                                customContact.AddMedia(eMedia.Sms, field_PhoneNumber, phoneNumber);
                            }
                            catch (ArgumentException ex)
                            {
                                // An invalid number is logged and skipped, so the other numbers on
                                // the contact are still added.
                                log.WarnFormat("GetCustomContactObject: the phone number is not valid: [{0}]. Exception: {1}", phoneNumber, ex.ToString());
                            }
                        }
                        else
                        {
                            // An empty entry, such as the one a trailing ';' leaves, is logged and
                            // skipped.
                            log.WarnFormat("GetCustomContactObject: no phone number found.");
                        }
                    }
                }

                // Add email addresses
                if (arrayAddress != null && arrayAddress.Length > 0)
                {
                    for (int indexAddress = 0; indexAddress < arrayAddress.Length; indexAddress++)
                    {
                        emailAddress = arrayAddress[indexAddress];
                        // The empty check runs before Trim, so an entry of only spaces is trimmed
                        // to empty and then goes to the validity check.
                        if (!string.IsNullOrEmpty(emailAddress))
                        {
                            emailAddress = emailAddress.Trim();

                            // Each address is checked with ',' as the separator. An address that
                            // fails the check is left out of the media list.
                            if (MediaInfo.IsStringValidEmailAddress(emailAddress, new char[] { ',' }))
                            {
                                // Addresses that pass the check are added as email media under the
                                // email field name.
                                customContact.AddMedia(eMedia.Email, field_EmailAddress, emailAddress);
                            }
                            else if(log.IsWarnEnabled)
                            {
                                log.WarnFormat("GetCustomContactObject: the email address is not valid: [{0}].", emailAddress);
                            }
                        }
                        else if(log.IsWarnEnabled)
                        {
                            log.WarnFormat("GetCustomContactObject: no email address found.");
                        }
                    }
                }

                obj = customContact;
                // Cached under the caller's key, which holds the type prefix only once even when
                // the DBID already starts with it.
                hashPerson.Add(index, obj);
            }

            return obj;
        }

        /// <summary>
        /// Directory contact reader; its debug lines are written without an IsDebugEnabled check,
        /// so doc.ToString runs on every call.
        /// </summary>
        protected List<ObjectTC> GetFavContact(Document doc)
        {
            log.Debug("LuceneFavorites GetFavContact begin " + doc.ToString());
            List<ObjectTC> lstContact = new List<ObjectTC>();
            ObjectTC person = null;
            string contactType = "";
            Field field1 = doc.GetField(field_ContactType);
            if (field1 != null) { contactType = field1.StringValue(); }
            string dbid = "";
            Field field2 = doc.GetField(field_DBID);
            if (field2 != null) { dbid = field2.StringValue(); }
            Field field3 = doc.GetField(field_Category);
            string category = "";
            if (field3 != null) { category = field3.StringValue(); }
            ListCategory categories = new ListCategory();
            if (doc.GetField(field_CorporateCategories) != null)
            {
                string Categories = doc.GetField(field_CorporateCategories).StringValue();
                // This replaces the list created just above, so the result is an empty list before
                // the split either way.
                categories = new ListCategory();
                if (!String.IsNullOrEmpty(Categories))
                {
                    if (Categories.Contains(";"))
                    {
                        string[] lsCategories = Categories.Split(';');
                        foreach (string strCategory in lsCategories)
                        {
                            categories.Add(new Category(new KeyValuePair<string, bool>(strCategory, true)));
                        }
                    }
                    else
                    {
                        categories.Add(new Category(new KeyValuePair<string, bool>(Categories, true)));
                    }
                }
            }
            if (!String.IsNullOrEmpty(category))
            {
                categories.Add(new Category(new KeyValuePair<string, bool>(
                    category, false)));
            }
            String fullCategory = "";
            String id;
            /// One contact record may have more than one category.
            if (categories.Count > 0)
            {
                foreach (Category catTC in categories)
                {
                    fullCategory = catTC.Selection.Key;

                    // For example "contact" + "abc" + "VIP" + false gives "contactabcVIPFalse".
                    id = contactType + dbid + fullCategory + catTC.Selection.Value;

                    person = GetContactObject(id, doc, dbid, category, categories, fullCategory) as ObjectTC;
                    if (person != null)
                    {
                        lstContact.Add(person);
                        log.Debug("LuceneFavorites GetFavContact: " + person.ToString());
                    }
                }
            }
            else
            {

                // Without categories the key is type plus DBID.
                id = contactType + dbid;

               person = GetContactObject(id, doc, dbid, category, categories, fullCategory) as ObjectTC;
               if (person != null)
               {
                   lstContact.Add(person);
                   log.Debug("LuceneFavorites GetFavContact: " + person.ToString());
               }
            }
            log.Debug("LuceneFavorites GetFavContact end:  [" + lstContact.Count + "]");
            return lstContact;
        }



        /// <summary>
        /// A cached directory contact is marked as not updated from UCS, so it can be refreshed
        /// again. A new contact takes every stored phone and address as media.
        /// </summary>
        private IObjectTC GetContactObject(string index, Document doc, string dbid, string category, ListCategory categories,
            string displayCategory)
        {
            IObjectTC obj = null;

            if (hashPerson.ContainsKey(index))
            {
                // The cast to IContactTC is separate from the returned IObjectTC, so an entry of
                // another kind is still returned, only without the flag reset.
                IContactTC contact = hashPerson[index] as IContactTC;
                if (contact != null)
                {
                    contact.IsUpdatedFromUCS = false;
                }
                obj = hashPerson[index] as IObjectTC;
            }
            else
            {
                // The contact is created with the full category list and this object's display
                // category; the personal category is applied afterwards through
                // SetCategorySelection.
                Contact _contact = new Contact(container, dbid, agent, categories, displayCategory);

                string firstName = "";
                if (doc.GetField(field_FirstName) != null) { firstName = doc.GetField(field_FirstName).StringValue(); }

                string lastName = "";
                if (doc.GetField(field_LastName) != null) { lastName = doc.GetField(field_LastName).StringValue(); }

                string phoneNumber = "";
                if (doc.GetField(field_PhoneNumber) != null)
                {
                    phoneNumber = doc.GetField(field_PhoneNumber).StringValue();
                    // Each ';'-separated entry becomes a voice media; an empty stored string still
                    // gives one pass, with an empty number.
                    string[] tphoneNumber = phoneNumber.Split(';');
                    foreach(string number in tphoneNumber)
                    {
                        // Each pass overwrites PhoneNumber, so the last number in the stored list
                        // becomes the contact's main number. The same holds for EmailAddress
                        // below.
                        _contact.PhoneNumber = number;
                        // Added with no field name, unlike custom contacts, which use the phone
                        // field name.
                        _contact.AddMedia(eMedia.Voice, null, number);
                    }
                }

                string emailAddress = "";
                if (doc.GetField(field_EmailAddress) != null)
                {
                    emailAddress = doc.GetField(field_EmailAddress).StringValue();
                    string[] tEmailAdress = emailAddress.Split(';');
                    // Unlike custom contacts, addresses are neither trimmed nor validated, and no
                    // SMS entries are made from the numbers.
                    foreach (string email in tEmailAdress)
                    {
                        _contact.AddMedia(eMedia.Email, null, email);
                        _contact.EmailAddress = email;
                    }
                }

                // The personal category goes in with the flag false, the same flag the readers
                // give it.
                _contact.SetCategorySelection(category, false);
                _contact.FirstName = firstName;
                _contact.LastName = lastName;


                // Extra stored fields are turned into team communicator data by the manager. Each
                // field that has attribute values sets one custom attribute from its first value.
                IList<ITeamCommunicatorDataContact> teamComData = teamComContactObjectManager.Translate(doc);
                // A null result adds no team communicator data and sets no custom attributes.
                if (teamComData != null)
                {
                    foreach (ITeamCommunicatorDataContact teamComDataContact in teamComData)
                    {   
                        _contact.TeamComDataContacts.Add(teamComDataContact);
                        if (teamComDataContact.AttributeInfo != null && teamComDataContact.AttributeInfo.Count > 0)
                        {
                            // Only the first attribute value is used, even when a field has
                            // several.
                            _contact.SetCustomContactAttribute(teamComDataContact.Name,
                                teamComDataContact.AttributeInfo[0].Value);
                        }
                    }
                }

                obj = _contact;
                hashPerson.Add(index, obj);
            }

            return obj;
        }

        #endregion

        /// <summary>
        /// Returns true when at least one document has this type and escaped DBID, in any category.
        /// </summary>
        public bool CheckRecord(string recordType, string recordID)
        {
            log.Info("LuceneFavorites CheckRecord begin " + recordType + recordID);
            BooleanQuery andQuery = new BooleanQuery();
            QueryParser qp1 = new QueryParser(field_ContactType, MyIndexAnalyzer);
            QueryParser qp2 = new QueryParser(field_DBID, MyIndexAnalyzer);
            // The type is parsed as given; the DBID is escaped so its characters are matched as
            // text.
            andQuery.Add(qp1.Parse(recordType), BooleanClause.Occur.MUST);
            andQuery.Add(qp2.Parse(EscapeSpecialCharacters(recordID)), BooleanClause.Occur.MUST);

            IndexSearcher searcher = new IndexSearcher(MyDirectory);
            Hits hits = searcher.Search(andQuery);

            log.InfoFormat("LuceneFavorites CheckRecord removing [{0}] records for {1}{2}.", hits.Length(), recordType, recordID);
            string contactType = "";
            string dbID = "";
            string dbCategory = "";
            // The loop stops at the first hit whose object has a non-empty category.
            for (int index = 0; index < hits.Length(); index++)
            {
                Document doc = hits.Doc(index);
                IObjectTC objectTC = GetDocAsObjectTC(doc);
                if (objectTC != null && objectTC.Category != null && !string.IsNullOrEmpty(objectTC.Category.Selection))
                {
                    contactType = objectTC.GetType().Name;
                    dbID = objectTC.Id;
                    dbCategory = objectTC.Category.Selection;
                    break;
                }
            }

            // Read before the searcher closes; the answer rests only on the number of hits, so a
            // hit that yields no object still counts.
            int getResults = hits.Length();

            searcher.Close();

            if (getResults > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Deletes the favorite with this type and DBID. Returns false when no hit yields an
        /// object, and nothing is deleted then.
        /// </summary>
        public bool RemoveRecord(string recordType, string recordID)
        {
            log.Info("LuceneFavorites RemoveRecord begin " + recordType + recordID);
            //search for the record
            BooleanQuery andQuery = new BooleanQuery();
            QueryParser qp1 = new QueryParser(field_ContactType, MyIndexAnalyzer);
            QueryParser qp2 = new QueryParser(field_DBID, MyIndexAnalyzer);
            // Same two-clause query as CheckRecord; this first search only finds which object and
            // category to delete.
            andQuery.Add(qp1.Parse(recordType), BooleanClause.Occur.MUST);
            andQuery.Add(qp2.Parse(EscapeSpecialCharacters(recordID)), BooleanClause.Occur.MUST);

            IndexSearcher searcher = new IndexSearcher(MyDirectory);
            Hits hits = searcher.Search(andQuery);

            string contactType = "";
            string dbID = "";
            string dbCategory = "";
            log.InfoFormat("LuceneFavorites RemoveRecord removing [{0}] records for {1}{2}.", hits.Length(), recordType, recordID);
            for (int index = 0; index < hits.Length(); index++)
            {
                Document doc = hits.Doc(index);
                IObjectTC objectTC = GetDocAsObjectTC(doc);
                // Only the first hit that yields an object with a category is used, so its
                // category alone decides what the second query deletes.
                if (objectTC != null && objectTC.Category != null)
                {
                    contactType = objectTC.GetType().Name;
                    dbID = objectTC.Id;
                    dbCategory = objectTC.Category.Selection;
                    break;
                }
            }

            searcher.Close();

            // No hit, or no hit that yields an object with a category, means nothing is deleted
            // and false is returned.
            if (string.IsNullOrEmpty(contactType) || string.IsNullOrEmpty(dbID))
            {
                return false;
            }

            // A fresh query is built for the delete so that the category clause can be added to
            // it.
            andQuery = new BooleanQuery();
            qp1 = new QueryParser(field_ContactType, MyIndexAnalyzer);
            qp2 = new QueryParser(field_DBID, MyIndexAnalyzer);
            andQuery.Add(qp1.Parse(recordType), BooleanClause.Occur.MUST);
            andQuery.Add(qp2.Parse(EscapeSpecialCharacters(recordID)), BooleanClause.Occur.MUST);
            // When a category was found, the delete is limited to documents in that category. The
            // same favorite filed under other categories stays in the index.
            if (!string.IsNullOrEmpty(dbCategory))
            {
                // The category is escaped like the DBID before it is parsed as a query on the
                // personal category field.
                string escapedCategory = EscapeSpecialCharacters(dbCategory);
                QueryParser qpCategory = new QueryParser(field_Category, MyIndexAnalyzer);
                andQuery.Add(qpCategory.Parse(escapedCategory), BooleanClause.Occur.MUST);
            }

            // DeleteDocuments removes every document that matches all clauses, so several copies
            // with the same type, DBID and category go at once.
            MyWriter.DeleteDocuments(andQuery);
            // Committed at once so that searchers opened afterwards no longer see the deleted
            // documents.
            MyWriter.Commit();

            // Remove from the hash table.
            string hashTableIndex = recordType + recordID;
            // Both flag variants of the key are removed, because the readers append the corporate
            // flag. For example "cfgPerson", "101" and "Sales" give "cfgPerson101SalesFalse" and
            // "cfgPerson101SalesTrue", since a bool joined to a string prints as "False" or
            // "True".
            List<string> hashTableIndexes = new List<string>();
            if (!string.IsNullOrEmpty(dbCategory))
            {
                hashTableIndexes.Add(hashTableIndex + dbCategory + false);
                hashTableIndexes.Add(hashTableIndex + dbCategory + true);
            }
            else
            {
                // Without a category the only key is type plus DBID, the key the readers use for a
                // favorite with no categories.
                hashTableIndexes.Add(hashTableIndex);
            }

            foreach (string key in hashTableIndexes)
            {
                if (hashPerson.Contains(key))
                {
                    ObjectTC objectTC = hashPerson[key] as ObjectTC;
                    if (objectTC != null)
                    {
                        objectTC.Destroy();
                    }
                    // Keys of the same favorite under other categories stay in the table.
                    hashPerson.Remove(key);
                }
            }

            log.Info("LuceneFavorites RemoveRecord end " + recordType + recordID);
            return true;
        }

        /// <summary>
        /// Indexes one record by its type and commits right away. The record must contain
        /// field_DBID, because the log line reads it with the indexer, which throws if the key is
        /// missing. Type matching ignores case. An unknown type adds nothing, yet the method still
        /// commits and returns true.
        /// </summary>
        public bool AddRecord(Dictionary<string, string> record, string recordType)
        {
            log.InfoFormat("LuceneFavorites AddRecord begin {0}{1}", recordType, record[field_DBID]);
            bool result = true;
            // Separate if statements, each comparing while ignoring case; at most one branch adds
            // a document for a given type string.
            if (string.Compare(recordType, "cfgPerson", true) == 0)
            {
                AddConfigContactRecord(record);
            }

            if (string.Compare(recordType, "cfgQueue", true) == 0)
            {
                AddConfigQueueRecord(record);
            }

            if (string.Compare(recordType, "cfgInteractionQueue", true) == 0)
            {
                AddConfigInteractionQueueRecord(record);
            }

            if (string.Compare(recordType, "cfgRoutingPoint", true) == 0)
            {
                AddConfigRoutingPointRecord(record);
            }

            if (string.Compare(recordType, "cfgSkill", true) == 0)
            {
                AddConfigSkillRecord(record);
            }

            if (string.Compare(recordType, "cfgAgentGroup", true) == 0)
            {
                AddConfigAgentGroupRecord(record);
            }

            // Both comparisons ignore case, so either one alone accepts both spellings.
            if (string.Compare(recordType, "customcontact", true) == 0 || string.Compare(recordType, "customContact", true) == 0)
            {
                AddCustomContactRecord(record);
            }

            if (string.Compare(recordType, "contact", true) == 0)
            {
                AddContactRecord(record);
            }


            MyWriter.Commit();

            string category;
            // A new personal category becomes visible in ListCategories without a rescan of the
            // index.
            if (record.TryGetValue(field_Category, out category))
            {
                // Same case-sensitive Contains as in LoadExistingCategories; an empty category
                // string, as AddContactInLucene writes for a missing selection, is added as an
                // entry.
                if (category != null && !listCategories.Contains(category))
                {
                    listCategories.Add(category);
                }
            }
            log.Info("LuceneFavorites AddRecord end ");

            // result is never changed, so the method returns true whenever it gets past the first
            // log line.
            return result;
        }

        /// <summary>
        /// Used for bulk loads that commit once at the end. A category is tracked only when the
        /// base class actually added the record.
        /// </summary>
        public override bool AddRecordWithOutCommit(Dictionary<string, string> record, string recordType, string parser)
        {
            string category;
            // The base call runs first; when it returns false the category is not read and false
            // is returned.
            if (base.AddRecordWithOutCommit(record, recordType, parser) && record.TryGetValue(field_Category, out category))
            {
                if (category != null && !listCategories.Contains(category))
                {
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("LuceneFavorites add Category:'{0}'", category);
                    }
                    listCategories.Add(category);
                }

                // True whenever the base added the record and it has a category key, whether or
                // not the category was new.
                return true;
            }

            // Also reached when the base added the record but the record has no category key, so
            // false does not always mean nothing was indexed.
            return false;
        }

        /// <summary>
        /// Only the fields listed for the type are copied from the record. Null values are skipped.
        /// Every field is stored, so it can be read back from hits, and analyzed, so it can be
        /// searched.
        /// </summary>
        protected override void AddConfigContactRecord(Dictionary<string, string> record)
        {
            Document doc = new Document();

            // ConfigContactAttributes is also the list GetFavConfigAgent reads, so every field
            // written here can be read back there.
            for (int index = 0; index < ConfigContactAttributes.Length; index++)
            {
                string fieldValue = "";
                // Record keys not in the attribute list are dropped without notice.
                if (record.TryGetValue(ConfigContactAttributes[index], out fieldValue))
                {
                    if (fieldValue != null)
                    {
                        // Store.YES keeps the value for reading back from hits; ANALYZED splits it
                        // into terms with the index analyzer so it can be searched.
                        doc.Add(new Field(ConfigContactAttributes[index], fieldValue,
                            Field.Store.YES, Field.Index.ANALYZED));
                    }
                }

            }
            // Not committed here; AddRecord commits after this returns.
            MyWriter.AddDocument(doc);
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("LuceneFavorites AddConfigContactRecord");
            }
        }

        /// <summary>
        /// ACD queue records: only keys in ConfigQueueAttributes are copied, and
        /// GetFavConfigACDQueue with GetACDQueueObject read them back.
        /// </summary>
        protected override void AddConfigQueueRecord(Dictionary<string, string> record)
        {
            Document doc = new Document();

            for (int index = 0; index < ConfigQueueAttributes.Length; index++)
            {
                string fieldValue = "";
                if (record.TryGetValue(ConfigQueueAttributes[index], out fieldValue))
                {
                    if (fieldValue != null)
                    {
                        doc.Add(new Field(ConfigQueueAttributes[index], fieldValue,
                            Field.Store.YES, Field.Index.ANALYZED));
                    }
                }
            }

            // Added without a commit, as in the other Add*Record methods.
            MyWriter.AddDocument(doc);
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("LuceneFavorites AddConfigQueueRecord");
            }
        }

        /// <summary>
        /// Interaction queue records are copied field by field from
        /// ConfigInteractionQueueAttributes in the same way.
        /// </summary>
        protected override void AddConfigInteractionQueueRecord(Dictionary<string, string> record)
        {
            Document doc = new Document();

            for (int index = 0; index < ConfigInteractionQueueAttributes.Length; index++)
            {
                string fieldValue = "";
                if (record.TryGetValue(ConfigInteractionQueueAttributes[index], out fieldValue))
                {
                    if (fieldValue != null)
                    {
                        doc.Add(new Field(ConfigInteractionQueueAttributes[index], fieldValue,
                            Field.Store.YES, Field.Index.ANALYZED));
                    }
                }
            }

            MyWriter.AddDocument(doc);
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("LuceneFavorites AddConfigInteractionQueueRecord");
            }
        }

        /// <summary>
        /// Routing point records use ConfigRoutingPointAttributes; keys outside it are dropped.
        /// </summary>
        protected override void AddConfigRoutingPointRecord(Dictionary<string, string> record)
        {
            Document doc = new Document();

            for (int index = 0; index < ConfigRoutingPointAttributes.Length; index++)
            {
                string fieldValue = "";
                if (record.TryGetValue(ConfigRoutingPointAttributes[index], out fieldValue))
                {
                    if (fieldValue != null)
                    {
                        doc.Add(new Field(ConfigRoutingPointAttributes[index], fieldValue,
                            Field.Store.YES, Field.Index.ANALYZED));
                    }
                }

            }
            MyWriter.AddDocument(doc);
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("LuceneFavorites AddConfigRoutingPointRecord");
            }
        }

        /// <summary>
        /// Skill records use ConfigSkillAttributes; keys outside it are dropped.
        /// </summary>
        protected override void AddConfigSkillRecord(Dictionary<string, string> record)
        {
            Document doc = new Document();

            for (int index = 0; index < ConfigSkillAttributes.Length; index++)
            {
                string fieldValue = "";
                if (record.TryGetValue(ConfigSkillAttributes[index], out fieldValue))
                {
                    if (fieldValue != null)
                    {
                        doc.Add(new Field(ConfigSkillAttributes[index], fieldValue,
                            Field.Store.YES, Field.Index.ANALYZED));
                    }
                }

            }
            MyWriter.AddDocument(doc);
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("LuceneFavorites AddConfigSkillRecord");
            }
        }

        /// <summary>
        /// Agent group records use ConfigAgentGroupAttributes; keys outside it are dropped.
        /// </summary>
        protected override void AddConfigAgentGroupRecord(Dictionary<string, string> record)
        {
            Document doc = new Document();

            for (int index = 0; index < ConfigAgentGroupAttributes.Length; index++)
            {
                string fieldValue = "";
                if (record.TryGetValue(ConfigAgentGroupAttributes[index], out fieldValue))
                {
                    if (fieldValue != null)
                    {
                        doc.Add(new Field(ConfigAgentGroupAttributes[index], fieldValue,
                            Field.Store.YES, Field.Index.ANALYZED));
                    }
                }

            }
            MyWriter.AddDocument(doc);
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("LuceneFavorites AddConfigAgentGroupRecord end");
            }
        }

        /// <summary>
        /// Custom contact records use CustomContactAttributes; the joined phone and email strings
        /// are stored as single field values.
        /// </summary>
        protected override void AddCustomContactRecord(Dictionary<string, string> record)
        {
            Document doc = new Document();

            for (int index = 0; index < CustomContactAttributes.Length; index++)
            {
                string fieldValue = "";
                if (record.TryGetValue(CustomContactAttributes[index], out fieldValue))
                {
                    if (fieldValue != null)
                    {
                        doc.Add(new Field(CustomContactAttributes[index], fieldValue,
                            Field.Store.YES, Field.Index.ANALYZED));
                    }
                }

            }
            MyWriter.AddDocument(doc);

            if (log.IsDebugEnabled)
            {
                log.DebugFormat("LuceneFavorites AddCustomContactRecord");
            }
        }

        #region Update Methods
        /// <summary>
        /// Method called to add contact.
        /// </summary>
        /// <param name="objectTC"></param>
        /// <returns></returns>
        public bool UpdateContact(ObjectTC objectTC)
        {
            // The searcher is resolved from the container, so the update goes to the registered
            // ILuceneFavorites instance, which need not be this one. When none is registered,
            // nothing is updated and true is returned.
            LuceneFavorites searcher = container.Resolve<ILuceneFavorites>() as LuceneFavorites;
            bool bResult = true;
            if (searcher != null)
            {
                bResult = searcher.UpdateContactInLucene(objectTC);

                ITeamCommunicatorManager teamCommunicatorDataManager = container.Resolve<ITeamCommunicatorManager>();
                if (bResult && teamCommunicatorDataManager != null)
                {
                    // Each interaction favorites searcher is updated in turn; with &&, once one
                    // returns false the rest are not called.
                    foreach (var keyValue in teamCommunicatorDataManager.LuceneInteractionFavorites)
                    {
                        ILuceneIxnFavorites searcherIxn = keyValue.Value;
                        if (searcherIxn != null)
                        {
                            bResult = bResult && searcherIxn.UpdateContactInLucene(objectTC);
                        }
                    }
                }
            }

            return bResult;
        }

        /// <summary>
        /// Method called to add contact.
        /// </summary>
        /// <param name="objectTC"></param>
        /// <returns></returns>
        protected bool UpdateContactInLucene(ObjectTC objectTC)
        {
            log.InfoFormat("{0} UpdateContactActual begin", Name);
            bool bResult = true;
            // The removal goes through the public RemoveContact, so it already covers the
            // registered searcher and every interaction favorites searcher.
            bResult = bResult && RemoveContact(objectTC);
            // Runs only if the removal succeeded, so a contact that was not yet a favorite is not
            // added by an update. The add also goes through the public AddContact and its
            // duplicate check.
            bResult = bResult && AddContact(objectTC);
            log.InfoFormat("{0} UpdateContactActual end", Name);
            return bResult;
        }

        /// <summary>
        /// Refuses to add when the contact is already a favorite in this or any interaction
        /// favorites searcher, and returns false.
        /// </summary>
        public bool AddContact(ObjectTC objectTC)
        {

            // objectTC must not be null, since ToString is called on it first.
            log.Info("LuceneFavorites AddContact begin " + objectTC.ToString());
            LuceneFavorites searcher = container.Resolve<ILuceneFavorites>() as LuceneFavorites;

            // The duplicate check covers this index and every interaction favorites index.
            bool bResult = CheckContact(objectTC);
            if (bResult == true)
            {
                // Do not modify the index. No changes required. 
                log.WarnFormat("LuceneFavorites::AddContact: favorite already exists. Cannot add contact {0}.",objectTC.DisplayName);
                return false;
            }
            
            bResult = true;

            if (searcher != null)
            {
                // The interaction searchers are updated only after the main index succeeds. A
                // failure in one of them stops the calls to the rest.
                bResult = searcher.AddContactInLucene(objectTC);

                ITeamCommunicatorManager teamCommunicatorDataManager = container.Resolve<ITeamCommunicatorManager>();
                if (bResult && teamCommunicatorDataManager != null)
                {
                    foreach (var keyValue in teamCommunicatorDataManager.LuceneInteractionFavorites)
                    {
                        ILuceneIxnFavorites searcherIxn = keyValue.Value;
                        if (searcherIxn != null)
                        {
                            bResult = bResult && searcherIxn.AddContactInLucene(objectTC);
                        }
                    }
                }
            }

            // Also true when no ILuceneFavorites is registered, even though nothing was added.
            return bResult;
        }

        protected bool AddContactInLucene(ObjectTC objectTC)
        {
            log.InfoFormat("{0} AddContactInLucene begin {1}", Name, objectTC.ToString());
            // A missing category is replaced with an empty selector, so the Category.Selection
            // reads below do not throw.
            if (objectTC.Category == null)
            {
                objectTC.Category = new SelectorListString(null);
            }
            Dictionary<string, string> record;
            // Each cast is null unless the object is that type; each matching block below fills
            // the shared record and adds it.
            Agent person = objectTC as Agent;
            AgentGroup agentGroup = objectTC as AgentGroup;
            Skill skill = objectTC as Skill;
            RoutingPoint routingPoint = objectTC as RoutingPoint;
            ACDQueue queue = objectTC as ACDQueue;
            InteractionQueue interactionQueue = objectTC as InteractionQueue;
            CustomContact customContact = objectTC as CustomContact;
            Contact contact = objectTC as Contact;

            // One record serves whichever block matches; the corporate categories go in first.
            record = new Dictionary<string, string>();
            StringBuilder sbCorporateCategories = new StringBuilder();
            // Only corporate categories (flag true) are saved, joined with ';'. The readers split
            // that string again. For example, "Sales" and "EMEA" are saved as "Sales;EMEA".
            if (objectTC.Categories != null)
            {
                foreach (Category strCategory in objectTC.Categories)
                {
                    // The flag true marks a corporate category; personal ones are written through
                    // field_Category instead.
                    if (strCategory.Selection.Value)
                    {
                        if (sbCorporateCategories.Length != 0)
                        {
                            sbCorporateCategories.Append(";");
                        }
                        sbCorporateCategories.Append(strCategory.Selection.Key);
                    }
                }
                // Added before the typed fields, so the record carries this key even when no
                // category qualifies (as an empty string).
                record.Add(field_CorporateCategories, sbCorporateCategories.ToString());
            }

            if (person != null)
            {
                record.Add(field_ContactType, "cfgPerson");
                // The id is added without a null check, unlike the name fields below.
                record.Add(field_DBID, person.cfgAgent.Id);


                // Null strings are stored as empty strings because AddConfig*Record skips null
                // values. This keeps every field present in the document.
                if (person.Category.Selection != null) { record.Add(field_Category, person.Category.Selection); } else { record.Add(field_Category, ""); }
                if (person.EmailAddress != null) { record.Add(field_EmailAddress, person.EmailAddress); } else { record.Add(field_EmailAddress, ""); }
                if (person.EmployeeId != null) { record.Add(field_EmployeeID, person.EmployeeId); }
                else { record.Add(field_EmployeeID, ""); }
                if (person.ExternalId != null) { record.Add(field_ExternalID, person.ExternalId); }
                else { record.Add(field_ExternalID, ""); }
                if (person.FirstName != null) { record.Add(field_FirstName, person.FirstName); }
                else { record.Add(field_FirstName, ""); }
                if (person.LastName != null) { record.Add(field_LastName, person.LastName); } else
                { record.Add(field_LastName, ""); }
                // The phones field is always written empty for agents.
                record.Add(field_Phones, "");
                if (person.UserName != null) { record.Add(field_UserName, person.UserName); } else { record.Add(field_UserName, ""); }
                // Tenant name and password are added without the null guard; a null value is then
                // skipped by AddConfigContactRecord and the field is absent from the document.
                record.Add(field_TenantName, person.TenantName);
                record.Add(field_TenantPassword, person.TenantPwd);

                // AddRecord commits on every call, so each contact added here is searchable at
                // once.
                AddRecord(record, "cfgPerson");
            }

            if (agentGroup != null)
            {
                record.Add(field_ContactType, "cfgAgentGroup");
                record.Add(field_DBID, agentGroup.cfgAgentGroup.Id);
                if (agentGroup.Category.Selection != null) { record.Add(field_Category, agentGroup.Category.Selection); }
                else { record.Add(field_Category, ""); }
                // The group's configuration name is stored without a null guard.
                record.Add(field_Name, agentGroup.cfgAgentGroup.Name);
                record.Add(field_TenantName, agentGroup.TenantName);
                record.Add(field_TenantPassword, agentGroup.TenantPwd);
                AddRecord(record, "cfgAgentGroup");
            }

            if (skill != null)
            {
                record.Add(field_ContactType, "cfgSkill");
                record.Add(field_DBID, skill.cfgSkill.Id);
                if (skill.Category.Selection != null) { record.Add(field_Category, skill.Category.Selection); }
                else { record.Add(field_Category, ""); }

                // Skills store only type, DBID, category, name and corporate categories; no tenant
                // fields are written.
                record.Add(field_Name, skill.cfgSkill.Name);

                AddRecord(record, "cfgSkill");
            }

            if (routingPoint != null)
            {
                record.Add(field_ContactType, "cfgRoutingPoint");
                record.Add(field_DBID, routingPoint.cfgRoutingPoint.Id);
                if (routingPoint.Category.Selection != null) { record.Add(field_Category, routingPoint.Category.Selection); }
                else { record.Add(field_Category, ""); }
                if (routingPoint.cfgRoutingPoint.Number != null) { record.Add(field_Number, routingPoint.cfgRoutingPoint.Number); }
                else { record.Add(field_Number, ""); }
                // The routing point's alias, not its name, is stored in the name field, and
                // GetRoutingPointObject reads it back as the name.
                if (routingPoint.cfgRoutingPoint.Alias != null) { record.Add(field_Name, routingPoint.cfgRoutingPoint.Alias); } else
                { record.Add(field_Name, ""); }
                if (routingPoint.cfgRoutingPoint.Location != null) { record.Add(field_Location, routingPoint.cfgRoutingPoint.Location); }
                else { record.Add(field_Location, ""); }
                record.Add(field_TenantName, routingPoint.TenantName);
                record.Add(field_TenantPassword, routingPoint.TenantPwd);

                AddRecord(record, "cfgRoutingPoint");
            }

            if (queue != null)
            {
                record.Add(field_ContactType, "cfgQueue");
                record.Add(field_DBID, queue.cfgAcdQueue.Id);
                if (queue.Category.Selection != null) { record.Add(field_Category, queue.Category.Selection); }
                else { record.Add(field_Category, ""); }
                if (queue.cfgAcdQueue.Number != null) { record.Add(field_Number, queue.cfgAcdQueue.Number); } else
                { record.Add(field_Number, ""); }
                // As for routing points, the queue's alias is stored in the name field.
                if (queue.cfgAcdQueue.Alias != null) { record.Add(field_Name, queue.cfgAcdQueue.Alias); } else
                { record.Add(field_Name, ""); }
                if (queue.cfgAcdQueue.Location != null) { record.Add(field_Location, queue.cfgAcdQueue.Location); }
                else { record.Add(field_Location, ""); }
                record.Add(field_TenantName, queue.TenantName);
                record.Add(field_TenantPassword, queue.TenantPwd);


                AddRecord(record, "cfgQueue");
            }


            if (interactionQueue != null)
            {
                record.Add(field_ContactType, "cfgInteractionQueue");
                record.Add(field_DBID, interactionQueue.cfgInteractionQueue.Id);
                if (interactionQueue.Category.Selection != null) { record.Add(field_Category, interactionQueue.Category.Selection); }
                else { record.Add(field_Category, ""); }
                if (interactionQueue.cfgInteractionQueue.Name != null) { record.Add(field_Name, interactionQueue.cfgInteractionQueue.Name); }
                else { record.Add(field_Name, ""); }
                if (interactionQueue.cfgInteractionQueue.DisplayName != null) { record.Add(field_DisplayName, interactionQueue.cfgInteractionQueue.DisplayName); }
                else { record.Add(field_DisplayName, ""); }
                // The media value is stored as one string and read back as the media list in
                // GetIxnQueueObject.
                if (interactionQueue.cfgInteractionQueue.Media != null) { record.Add(field_MediaList, interactionQueue.cfgInteractionQueue.Media); }
                else { record.Add(field_MediaList, ""); }
                record.Add(field_TenantName, interactionQueue.TenantName);
                record.Add(field_TenantPassword, interactionQueue.TenantPwd);
                AddRecord(record, "cfgInteractionQueue");
            }


            if (customContact != null)
            {
                record.Add(field_ContactType, "customcontact");
                // The stored id falls back in order: Id, then phone number, then email, then first
                // plus last name. CheckContactInLucene and RemoveContactInLucene use the same
                // order, so all three agree on the key. With none of these present, no DBID is
                // stored at all.
                if (!string.IsNullOrEmpty(customContact.Id))
                {
                    record.Add(field_DBID, customContact.Id);
                    log.DebugFormat("AddContact: Adding CustomContact ID: {0}.", customContact.Id);
                }
                else if (!string.IsNullOrEmpty(customContact.PhoneNumber))
                {
                    record.Add(field_DBID, customContact.PhoneNumber);
                }
                else if (!string.IsNullOrEmpty(customContact.EmailAddress))
                {
                    record.Add(field_DBID, customContact.EmailAddress);
                }
                else if (!string.IsNullOrEmpty(customContact.FirstName) || !string.IsNullOrEmpty(customContact.LastName))
                {
                    // With both names set, they are joined with no separator.
                    record.Add(field_DBID, customContact.FirstName + customContact.LastName);
                }

                if (customContact.Category.Selection != null) { record.Add(field_Category, customContact.Category.Selection); }
                else { record.Add(field_Category, ""); }
                if (customContact.FirstName != null) { record.Add(field_FirstName, customContact.FirstName); }
                else { record.Add(field_FirstName, ""); }
                if (customContact.LastName != null) { record.Add(field_LastName, customContact.LastName); }
                else { record.Add(field_LastName, ""); }
                // When Medias is null, neither the phone field nor the email field is written.
                if (customContact.Medias != null)
                {
                    StringBuilder sbPhoneNumber = new StringBuilder("");
                    StringBuilder sbEmailAddress = new StringBuilder("");
                    // Phones and emails are joined with ';' to match the split in
                    // GetCustomContactObject. Sms entries are not saved; they are rebuilt from the
                    // phones when the contact is read back.
                    foreach (MediaInfo info in customContact.Medias)
                    {
                        // Only voice and email media are saved; other media types are dropped.
                        switch (info.MediaType)
                        {
                            case eMedia.Voice:
                                if (sbPhoneNumber.Length > 0)
                                {
                                    sbPhoneNumber.Append(";");
                                }
                                sbPhoneNumber.Append(info.Media);
                                break;
                            case eMedia.Email:
                                if (sbEmailAddress.Length > 0)
                                {
                                    sbEmailAddress.Append(";");
                                }
                                sbEmailAddress.Append(info.Media);
                                break;
                        }
                    }
                    // An empty string is stored when there are no phones, so the field is still
                    // present in the document.
                    record.Add(field_PhoneNumber, sbPhoneNumber.ToString());
                    record.Add(field_EmailAddress, sbEmailAddress.ToString());
                }

                AddRecord(record, "customcontact");
            }

            if (contact != null)
            {
                record.Add(field_ContactType, "contact");
                // The directory contact's Id is stored as is, with no fallback like the one custom
                // contacts have.
                record.Add(field_DBID, contact.Id);

                if (contact.Category.Selection != null) { record.Add(field_Category, contact.Category.Selection); }
                else { record.Add(field_Category, ""); }

                if (contact.FirstName != null) { record.Add(field_FirstName, contact.FirstName); }
                else { record.Add(field_FirstName, ""); }
                if (contact.LastName != null) { record.Add(field_LastName, contact.LastName); }
                else { record.Add(field_LastName, ""); }
                if (contact.Medias != null)
                {
                    StringBuilder sbPhoneNumber = new StringBuilder("");
                    StringBuilder sbEmailAddress = new StringBuilder("");
                    // Same joining as for custom contacts; the stored strings are split again in
                    // GetContactObject.
                    foreach (MediaInfo info in contact.Medias)
                    {
                        switch (info.MediaType)
                        {
                            case eMedia.Voice:
                                if (sbPhoneNumber.Length > 0)
                                {
                                    sbPhoneNumber.Append(";");
                                }
                                sbPhoneNumber.Append(info.Media);
                                break;
                            case eMedia.Email:
                                if (sbEmailAddress.Length > 0)
                                {
                                    sbEmailAddress.Append(";");
                                }
                                sbEmailAddress.Append(info.Media);
                                break;
                        }
                    }
                    record.Add(field_PhoneNumber, sbPhoneNumber.ToString());
                    record.Add(field_EmailAddress, sbEmailAddress.ToString());
                }
                AddRecord(record, "contact");
            }

            log.InfoFormat("{0} AddContactInLucene end {1}", Name, objectTC.ToString());
            // The save starts after the index has changed. RemoveContactInLucene does the same.
            StartSaveDirectory();

            // Always true once the end is reached; problems inside surface as exceptions, not as a
            // false result.
            return true;
        }

        /// <summary>
        /// Returns true if the contact is in this searcher or in any interaction favorites
        /// searcher. bResult only gathers the interaction results, and interactionResult holds the
        /// main index's answer.
        /// </summary>
        public bool CheckContact(ObjectTC objectTC)
        {
            log.Info("LuceneFavorites CheckContact begin " + objectTC.ToString());
            // Resolved from the container, as in AddContact and RemoveContact.
            LuceneFavorites searcher = container.Resolve<ILuceneFavorites>() as LuceneFavorites;
            bool bResult = false;
            bool interactionResult = false;
            if (searcher != null)
            {
                interactionResult = searcher.CheckContactInLucene(objectTC);
                ITeamCommunicatorManager teamCommunicatorDataManager = container.Resolve<ITeamCommunicatorManager>();
                if (teamCommunicatorDataManager != null)
                {
                    foreach (var keyValue in teamCommunicatorDataManager.LuceneInteractionFavorites)
                    {
                        ILuceneIxnFavorites searcherIxn = keyValue.Value;
                        if (searcherIxn != null)
                        {
                            // With ||, once a searcher reports a match the remaining ones are not
                            // asked.
                            bResult = bResult || searcherIxn.CheckContactInLucene(objectTC);
                        }
                    }
                }
            }

            // Net result: true when either the main index or any interaction index has the
            // contact.
            if (!bResult)
            {
                return interactionResult;
            }

            return true;
        }

        protected bool CheckContactInLucene(ObjectTC objectTC)
        {
            log.InfoFormat("{0} CheckContactInLucene begin {1}", Name, objectTC.ToString());

            Agent person = objectTC as Agent;
            AgentGroup agentGroup = objectTC as AgentGroup;
            Skill skill = objectTC as Skill;
            RoutingPoint routingPoint = objectTC as RoutingPoint;
            ACDQueue queue = objectTC as ACDQueue;
            InteractionQueue interactionQueue = objectTC as InteractionQueue;
            CustomContact customContact = objectTC as CustomContact;
            Contact contact = objectTC as Contact;


            string contactType = "";
            string dbID = "";
            string dbCategory = "";
            bool bFound = false;

            // An else-if chain, so the first matching cast wins here. RemoveContactInLucene uses
            // plain ifs, where the last match wins.
            if (person != null)
            {
                contactType = "cfgPerson";
                dbID = person.cfgAgent.Id;
                // The category is read only for agents. CheckRecord ignores it and matches any
                // category.
                dbCategory = person.Category.Selection;
                // bFound records that the type was known; it decides whether the default-media
                // lookup below runs.
                bFound = true;
            }
            else if (agentGroup != null)
            {
                contactType = "cfgAgentGroup";
                dbID = agentGroup.cfgAgentGroup.Id;
                bFound = true;
            }
            else if (skill != null)
            {
                contactType = "cfgSkill";
                dbID = skill.cfgSkill.Id;
                bFound = true;
            }
            else if (routingPoint != null)
            {
                contactType = "cfgRoutingPoint";
                dbID = routingPoint.cfgRoutingPoint.Id;
                bFound = true;
            }
            else if (queue != null)
            {
                contactType = "cfgQueue";
                dbID = queue.cfgAcdQueue.Id;
                bFound = true;
            }
            else if (interactionQueue != null)
            {
                contactType = "cfgInteractionQueue";
                dbID = interactionQueue.cfgInteractionQueue.Id;
                bFound = true;
            }
            else if (customContact != null)
            {
                contactType = "customcontact";
                dbID = customContact.Id;
                // The fallback order matches AddContactInLucene for an empty Id: phone number,
                // then email, then the two names joined.
                if (string.IsNullOrEmpty(dbID))
                {
                    if (!string.IsNullOrEmpty(customContact.PhoneNumber))
                    {
                        dbID = customContact.PhoneNumber;
                    }
                    else if (!string.IsNullOrEmpty(customContact.EmailAddress))
                    {
                        dbID = customContact.EmailAddress;
                    }
                    else
                    {
                        // If both names are null or empty, the join is empty and the check below
                        // is skipped, so the method returns false.
                        dbID = customContact.FirstName + customContact.LastName;
                        log.WarnFormat("{1}.CheckContactInLucene: There is no phone number or email address associated to this custom contact. Assigning the name as favId: {0}.", dbID, Name);
                    }
                }


                bFound = true;
            }
            else if (contact != null)
            {
                contactType = "contact";
                dbID = contact.Id;
                bFound = true;
            }

            // An object of an unknown type is looked up by its default media value. On a hit, the
            // type and id of the stored favorite are used for the final check.
            if (!bFound)
            {
                BooleanQuery andQuery = new BooleanQuery();
                QueryParser qp = new QueryParser(field_DBID, MyIndexAnalyzer);
                // DefaultMedia must not be null here; nothing in this method catches the
                // exception.
                dbID = objectTC.DefaultMedia.Media;
                if (!string.IsNullOrEmpty(dbID))
                {
                    andQuery.Add(qp.Parse(EscapeSpecialCharacters(dbID)), BooleanClause.Occur.MUST);

                    IndexSearcher searcher = new IndexSearcher(MyDirectory);
                    Hits hits = searcher.Search(andQuery);

                    if (hits.Length() > 0)
                    {
                        Document doc = hits.Doc(0);
                        IObjectTC obj = GetDocAsObjectTC(doc);
                        if (obj != null)
                        {
                            // GetType().Name gives the class name, not a stored type string. The
                            // later check only finds a match where the two are the same.
                            contactType = obj.GetType().Name;
                            dbID = obj.Id;
                        }
                    }

                    searcher.Close();
                }
            }

            bool bResult = false;
            if (!string.IsNullOrEmpty(contactType) && !string.IsNullOrEmpty(dbID))
            {
                // CheckRecord matches type and DBID only, in any category.
                bResult = CheckRecord(contactType, dbID);
            }

            return bResult;
        }

        /// <summary>
        /// Removes the contact from the registered searcher and then from each interaction
        /// favorites searcher. Those are tried only while every earlier removal has succeeded.
        /// </summary>
        public bool RemoveContact(ObjectTC objectTC)
        {
            log.InfoFormat("{0} RemoveContact begin {1}", Name, objectTC.ToString());
            LuceneFavorites searcher = container.Resolve<ILuceneFavorites>() as LuceneFavorites;
            // Starts false, so the method returns false when no ILuceneFavorites is registered.
            bool bResult = false;
            if (searcher != null)
            {
                // The interaction searchers are asked only when this removal returned true.
                bResult = searcher.RemoveContactInLucene(objectTC);
                ITeamCommunicatorManager teamCommunicatorDataManager = container.Resolve<ITeamCommunicatorManager>();
                if (bResult && teamCommunicatorDataManager != null)
                {
                    foreach (var keyValue in teamCommunicatorDataManager.LuceneInteractionFavorites)
                    {
                        ILuceneIxnFavorites searcherIxn = keyValue.Value;
                        if (searcherIxn != null)
                        {
                            bResult = bResult && searcherIxn.RemoveContactInLucene(objectTC);
                        }
                    }
                }
            }

            return bResult;
        }

        protected bool RemoveContactInLucene(ObjectTC objectTC)
        {
            log.InfoFormat("{0} RemoveContactInLucene begin {1}", Name, objectTC.ToString());
            Boolean bResult = false;
            Agent person = objectTC as Agent;
            AgentGroup agentGroup = objectTC as AgentGroup;
            Skill skill = objectTC as Skill;
            RoutingPoint routingPoint = objectTC as RoutingPoint;
            ACDQueue queue = objectTC as ACDQueue;
            InteractionQueue interactionQueue = objectTC as InteractionQueue;
            CustomContact customContact = objectTC as CustomContact;
            Contact contact = objectTC as Contact;

            string contactType = "";
            string dbID = "";
            bool bFound = false;
            // Plain if statements, so the last matching cast sets the type and id.
            if (person != null)
            {
                contactType = "cfgPerson";
                dbID = person.cfgAgent.Id;

                string Category = person.Category.Selection;

                bFound = true;
            }
            if (agentGroup != null)
            {
                contactType = "cfgAgentGroup";
                dbID = agentGroup.cfgAgentGroup.Id;
                bFound = true;
            }
            if (skill != null)
            {
                contactType = "cfgSkill";
                dbID = skill.cfgSkill.Id;
                bFound = true;
            }
            if (routingPoint != null)
            {
                contactType = "cfgRoutingPoint";
                dbID = routingPoint.cfgRoutingPoint.Id;
                bFound = true;
            }
            if (queue != null)
            {
                contactType = "cfgQueue";
                dbID = queue.cfgAcdQueue.Id;
                bFound = true;
            }
            if (interactionQueue != null)
            {
                contactType = "cfgInteractionQueue";
                dbID = interactionQueue.cfgInteractionQueue.Id;
                bFound = true;
            }
            if (customContact != null)
            {
                contactType = "customcontact";
                dbID = customContact.Id;
                // Same id fallback order as AddContactInLucene, so the key matches the one the
                // contact was stored under.
                if (string.IsNullOrEmpty(dbID))
                {
                    if (!string.IsNullOrEmpty(customContact.PhoneNumber))
                    {
                        dbID = customContact.PhoneNumber;
                    }
                    else if (!string.IsNullOrEmpty(customContact.EmailAddress))
                    {
                        dbID = customContact.EmailAddress;
                    }
                    else
                    {
                        dbID = customContact.FirstName + customContact.LastName;
                        log.WarnFormat("{1}.RemoveContactInLucene: There is no phone number or email address associated to this custom contact. Assigning the name as favId: {0}.", dbID, Name);
                    }
                }

                bFound = true;
            }

            if (contact != null)
            {
                contactType = "contact";
                dbID = contact.Id;
                bFound = true;
            }

            if (!bFound)
            {
                BooleanQuery andQuery = new BooleanQuery();
                QueryParser qp = new QueryParser(field_DBID, MyIndexAnalyzer);
                // Same default-media lookup as in CheckContactInLucene, with the same need for a
                // non-null DefaultMedia.
                dbID = objectTC.DefaultMedia.Media;
                if (!string.IsNullOrEmpty(dbID))
                {
                    andQuery.Add(qp.Parse(EscapeSpecialCharacters(dbID)), BooleanClause.Occur.MUST);

                    IndexSearcher searcher = new IndexSearcher(MyDirectory);
                    Hits hits = searcher.Search(andQuery);

                    if (hits.Length() > 0)
                    {
                        Document doc = hits.Doc(0);
                        IObjectTC obj = GetDocAsObjectTC(doc);
                        if (obj != null)
                        {
                            // As in CheckContactInLucene, the class name becomes the type passed
                            // to RemoveRecord.
                            contactType = obj.GetType().Name;
                            dbID = obj.Id;
                        }
                    }

                    searcher.Close();
                }
            }

            if (!string.IsNullOrEmpty(contactType) && !string.IsNullOrEmpty(dbID))
            {
                // RemoveRecord returns false when nothing matched, which RemoveContact and
                // UpdateContactInLucene treat as failure.
                bResult = RemoveRecord(contactType, dbID);
            }

            log.InfoFormat("{0} RemoveContactInLucene end {1}", Name, objectTC.ToString());
            // The category list is rebuilt after the removal because the last favorite in a
            // category may have gone.
            StartSaveDirectory();
            // Both the save and the category rebuild run whether or not anything was removed.
            LoadExistingCategories();
            return bResult;
        }
        #endregion
        #endregion
        #endregion
    }
}
