/*
 * Keeps the team communicator's recently used contacts in an in-memory Lucene index and answers
 * searches over it. LoadLuceneSearcher opens a fresh RAMDirectory with its writer and hands the
 * searcher to the config parser to fill. AddContact turns an ObjectTC into a string dictionary
 * stamped with the current time, and AddRecord indexes it through a per-type builder, commits, and
 * prunes the oldest records down to the configured maximum. GetSearchResult runs a query sorted
 * newest first, rebuilds ObjectTC instances from the hits allowed by the selector names, and drops
 * repeated ids. Removals delete by contact type plus id and destroy the matching entry in the
 * hashPerson table taken from the view model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Lucene.Net.Documents;
using Lucene.Net.Search;
using Lucene.Net.QueryParsers;
using Lucene.Net.Index;
using Lucene.Net.Store;

using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.TeamCommunicator.CrossData;
using Microsoft.Practices.Unity;

using Torravan.Platform.Commons.Collections;

using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.TeamCommunicator.LuceneTC
{
    /// <summary>
    /// Searcher of recent ObjectTC records above a Lucene index
    /// </summary>
    class LuceneRecents : LuceneHelper, IUserDirectoriesSearcher, IMySearcher, ILuceneRecents
    {
        /// <summary>
        /// TeamCommunicatorView Model
        /// </summary>
        public ITeamCommunicatorViewModel TeamCommunicatorViewModel { get; set; }


        /// <summary>
        /// Built in the constructor; no code in this class reads it.
        /// </summary>
        GenerateCompleteContact generateCompleteContact;
        /// <summary>
        /// Upper bound on the number of indexed recents. LoadLuceneSearcher sets it from its
        /// argument, but DeleteOlderRecord reloads it from TeamCommunicatorOptions before every
        /// prune, so the option value is what limits the index.
        /// </summary>
        int maxElements;

        /// <summary>
        /// Constructor.
        /// </summary>
        public LuceneRecents(IUnityContainer container, ILogger log, IAgent agent, IConfigParser configParser, ITeamComContactObjectManager teamComContactObjectManager)
            : base(teamComContactObjectManager)
        {
            // A child logger named after this class, so every line written here can be told apart
            // from the other searchers' output.
            this.log = log.CreateChildLogger("LuceneRecents");
            this.container = container;
            this.agent = agent;
            this.configParser = configParser;

            generateCompleteContact = new GenerateCompleteContact();

            // Key of this searcher's data, passed to the config parser in LoadLuceneSearcher when
            // the stored recents are loaded.
            sDirectoryKey = "recents";
        }

        /// <summary>
        /// Name of the plugin
        /// </summary>
        public override string Name
        {
            // Fixed plugin name; it matches the prefix used in this class's log lines.
            get { return "LuceneRecents"; }
        }

        #region private methods

        #region OpenIndex
        /// <summary>
        /// OpenIndex the Lucene index
        /// </summary>
        public void OpenIndex()
        {

            // A new RAMDirectory on each call, so the index lives in memory only and starts empty;
            // its content comes from the config parser load and later AddRecord calls.
            this.MyDirectory = new RAMDirectory();
            // Separate analyzers for indexing and searching; the remove, prune and check queries
            // in this class parse with the index analyzer so their terms are split the same way as
            // the stored fields.
            this.MyIndexAnalyzer = new Torravan.Desktop.Infrastructure.Common.LuceneIndexAnalyzer();
            this.MySearchAnalyzer = new Torravan.Desktop.Infrastructure.Common.LuceneSearchAnalyzer();

            // The third argument asks Lucene to create a new index, so any earlier content in the
            // directory is discarded. This writer is the one every add, delete and commit in this
            // class goes through.
            this.MyWriter = new IndexWriter(this.MyDirectory, this.MyIndexAnalyzer, true);

        }
        /// <summary>
        /// CloseIndex the Lucene index
        /// </summary>
        public void CloseIndex()
        {
            // The check lets CloseIndex run when OpenIndex never did, for example when Release is
            // called before LoadLuceneSearcher.
            if (this.MyWriter != null)
            {
                this.MyWriter.Close();
            }
        }
        #endregion OpenIndex

        #region LoadLuceneSearcher
        /// <summary>
        /// Load configuration data to Lucene index
        /// </summary>
        public void LoadLuceneSearcher(ITeamCommunicatorViewModel oTeamCommunicatorViewModel, int maxRecentElements)
        {
            // Only the first call does any work; later calls keep the first maxRecentElements and
            // view model and load nothing again.
            if (!this.bInitialized)
            {
                log.Info("LuceneRecents LoadLuceneSearcher begin");
                this.maxElements = maxRecentElements;
                this.bInitialized = true;

                this.TeamCommunicatorViewModel = oTeamCommunicatorViewModel;
                // hashPerson is the view model's table of live ObjectTC instances keyed by contact
                // type plus id; the removal paths below destroy and drop entries from it.
                this.hashPerson = TeamCommunicatorViewModel.GetHashTablePerson();

                // The index and its writer must exist before the parser gets this searcher, since
                // the records it loads are written through them.
                this.OpenIndex();
                // The parser receives this searcher together with the "recents" key set in the
                // constructor.
                this.configParser.LoadLuceneFromKVList(this, this.sDirectoryKey);
                // Marks the load as finished; it is set only after the load returns.
                this.bConfigLoaded = true;

                log.Info("LuceneRecents LoadLuceneSearcher end");
            }
            
        }

        #endregion LoadLuceneSearcher

        #endregion


        #region IUserDirectories Interface

        #region Public functions
        /// <summary>
        /// IUserDirectory Initialize
        /// </summary>
        public void Initialize()
        {
            // The parser is initialised before this searcher is registered with it; the false
            // argument is passed as it stands.
            configParser.Initialize();
            configParser.SetSearcher(this, false);
        }

        /// <summary>
        /// Release
        /// </summary>
        public void Release()
        {
            // The index is saved only when recording is not limited to local storage, no external
            // record location is set, and the parser reports that the index was loaded from its
            // key-value list.
            if (!Torravan.Desktop.Modules.Core.CoreOptions.Default.OptionsRecordLocallyOnly && string.IsNullOrEmpty(Core.Configuration.ConfigExternalUser.RecordLocation) && configParser.IsLoadedLuceneFromKVList)
            {
                // Saving comes before CloseIndex so the writer is still open while the directory
                // is written out.
                this.SaveDirectory();
            }

            this.CloseIndex();
            // The parser is destroyed last, after this searcher no longer uses it.
            configParser.Destroy();
        }

        #region GetSearchResult
        /// <summary>
        /// Searches the recents and returns the matching objects, newest first by their stored time
        /// stamp. nbContactFound counts Contact and CustomContact results, and nbFound counts every
        /// other result. Hits whose type is not named in selectorFilters, or whose fields cannot be
        /// turned into an object, are skipped.
        /// </summary>
        public ObservableCollection<ObjectTC> GetSearchResult(List<string> selectorFilters, string FullCompletionText, ModeTeamCommunicator ShowMode, int maxResult, out int nbFound, out int nbContactFound)
        {

            // A null or empty filter list is replaced by a single "ShowAll" entry. Each case in
            // the switch below builds an object only when its own type name is in the list.
            if (selectorFilters == null || selectorFilters.Count == 0)
            {
                selectorFilters = new List<string>();
                selectorFilters.Add("ShowAll");
            }

            StringBuilder sbSelFilt = new StringBuilder("");
            foreach (string s in selectorFilters)
            {
                sbSelFilt.Append(s + " ");
                // Runs once per filter, so the builder logged grows with each pass and the last
                // line holds every filter.
                log.DebugFormat("LuceneRecents GetSearchResult begin {0} {1} {2} {3}", sbSelFilt, FullCompletionText, ShowMode.ToString(), maxResult);
            }

            Dictionary<string, ObjectTC> oHashTable = new Dictionary<string, ObjectTC>();
            ObservableCollection<ObjectTC> MyObjsFound = new ObservableCollection<ObjectTC>();

            nbFound = 0;
            nbContactFound = 0;


            // Surrounding blanks are removed so a text made only of spaces counts as empty below.
            string QueryString = FullCompletionText.Trim();

            // A new searcher per call sees every change committed so far; it is closed after the
            // loop.
            IndexSearcher searcher = new IndexSearcher(MyDirectory);

            // Reverse string sort on the time stamp. The stamps are fixed-width, zero-padded year,
            // month, day, hour, minute, second strings, so string order is time order and the
            // newest record comes first.
            SortField sortField = new SortField(field_DateTime, SortField.STRING, true);
            Sort sort = new Sort(sortField);

            Query MyQuery;

            // An empty text searches for "*" so that every record allowed by the filters is
            // listed.
            if (QueryString.Length == 0)
            {
                MyQuery = GetParsedQuerywc(@"*", selectorFilters, false, false);
            }
            else
            {
                MyQuery = GetParsedQuerywc(QueryString, selectorFilters, false, false);
            }

            // Hits are read lazily by index in the loop below, in the sort order set above.
            Hits MyResultHits = searcher.Search(MyQuery, sort);

            int j;

            // j counts every hit read, including those turned into no object, so rejected hits
            // also use up places toward maxResult.
            for (j = 0; j < MyResultHits.Length(); j++)
            {
                ObjectTC getObjectTC = null;

                Document doc = MyResultHits.Doc(j);
                string szContactType = "";
                try
                {
                    // A document without a contact type keeps the empty string, which matches no
                    // case and yields no object.
                    if (doc.GetField(field_ContactType) != null)
                    {
                        szContactType = doc.GetField(field_ContactType).StringValue();
                    }
                    // Each stored type name maps to one builder and one selector name, for example
                    // "cfgQueue" to GetConfigACDQueue and "Queue"; a type missing from the filters
                    // leaves getObjectTC null.
                    switch (szContactType)
                    {
                        case "cfgPerson":
                            if (selectorFilters.Contains("Agent"))
                            {
                                getObjectTC = GetConfigAgent(doc) as ObjectTC;
                            }
                            break;
                        case "cfgInteractionQueue":
                            if (selectorFilters.Contains("InteractionQueue"))
                            {
                                getObjectTC = GetConfigInteractionQueue(doc) as ObjectTC;
                            }
                            break;
                        case "cfgQueue":
                            if (selectorFilters.Contains("Queue"))
                            {
                                getObjectTC = GetConfigACDQueue(doc) as ObjectTC;
                            }
                            break;
                        case "cfgRoutingPoint":
                            if (selectorFilters.Contains("RoutingPoint"))
                            {
                                getObjectTC = GetConfigRoutingPoint(doc) as ObjectTC;
                            }
                            break;
                        case "cfgSkill":
                            if (selectorFilters.Contains("Skill"))
                            {
                                getObjectTC = GetConfigSkill(doc) as ObjectTC;
                            }
                            break;
                        case "cfgAgentGroup":
                            if (selectorFilters.Contains("AgentGroup"))
                            {
                                getObjectTC = GetConfigAgentGroup(doc) as ObjectTC;
                            }
                            break;
                        case "customcontact":
                            if (selectorFilters.Contains("CustomContact"))
                            {
                                getObjectTC = GetCustomContact(doc) as ObjectTC;
                            }
                            break;
                        case "contact":
                            if (selectorFilters.Contains("Contact"))
                            {
                                getObjectTC = GetContact(doc) as ObjectTC;
                            }
                            break;
                    }
                    // The media list is refreshed only for an object that was actually built.
                    if (getObjectTC != null)
                    {
                        getObjectTC.RefreshMediaList();
                    }
                }
                catch (ArgumentException ex)
                {
                    System.Console.WriteLine("Exception contact record is not correct " + ex.Message);
                }
                catch (NullReferenceException ex)
                {
                    System.Console.WriteLine("Exception contact record is not correct, a field is missing " + ex.Message);
                }



                if (getObjectTC != null)
                {
                    // The recent-data flag follows whether a recent media type was set on the
                    // rebuilt object.
                    if (string.IsNullOrEmpty(getObjectTC.RecentMediaType))
                    {
                        getObjectTC.ShowRecentData = false;
                    }
                    else
                    {
                        getObjectTC.ShowRecentData = true;
                    }

                    // A repeated id keeps the first object seen, which with the newest-first sort
                    // is the most recent one. The continue also skips the maxResult check for that
                    // hit, so one more hit can be read after a duplicate.
                    if (oHashTable.ContainsKey(getObjectTC.Id))
                        continue;

                    oHashTable.Add(getObjectTC.Id, getObjectTC);
                }


                // Stops once index maxResult-1 has been read; with maxResult 5 the hits at 0 to 4
                // are examined. With maxResult 0 or less the test is already true at j 0, so one
                // hit is read.
                if (j >= maxResult - 1)
                {
                    break;
                }

            }


            // Closed before counting, as the counting loop uses only the objects already built.
            searcher.Close();

            log.DebugFormat("LuceneRecents GetSearchResult end {0} {1} {2} {3} {4} {5}", sbSelFilt, FullCompletionText, ShowMode.ToString(), maxResult, nbFound, nbContactFound);

            foreach (KeyValuePair<string, ObjectTC> kvp in oHashTable)
            {
                if (kvp.Value != null)
                {
                    // Exact type tests, so a type derived from Contact or CustomContact is counted
                    // in nbFound, not nbContactFound.
                    if (kvp.Value.GetType() == typeof(Contact) || kvp.Value.GetType() == typeof(CustomContact))
                    {
                        nbContactFound++;
                    }
                }
                MyObjsFound.Add(kvp.Value);
            }

            // Example: 7 objects of which 3 are Contact or CustomContact give nbContactFound 3 and
            // nbFound 4.
            nbFound = MyObjsFound.Count - nbContactFound;

            return MyObjsFound;
            
        }
        #endregion GetSearchResult

        /// <summary>
        /// Deletes every document whose contact type and id both match, commits, then destroys and
        /// drops the live object keyed by type plus id from hashPerson. It returns false only for
        /// an empty id or one starting with a wildcard; an id that matches nothing still returns
        /// true.
        /// </summary>
        public bool RemoveRecord(string recordType, string recordID)
        {
            if (string.IsNullOrEmpty(recordID))
            {
                return false;
            }

            // Ids starting with * or ? are refused before they reach the query parser, where they
            // would be read as a leading wildcard.
            if (recordID.StartsWith("*") || recordID.StartsWith("?"))
            {
                if (log.IsWarnEnabled)
                {
                    log.WarnFormat("LuceneRecents RemoveRecord failed , RecordId('{0}') is not correct, RecordType:'{1}' ",
                        recordID, recordType);
                }
                return false;
            }

            log.Info("LuceneRecents RemoveRecord begin " + recordType + recordID);

            BooleanQuery bquery = new BooleanQuery();
            // Two parsers, one per field, so the type and the id are each parsed against their own
            // field.
            QueryParser qp = new QueryParser(field_ContactType, MyIndexAnalyzer);
            QueryParser qpEscape = new QueryParser(field_DBID, MyIndexAnalyzer);

            // The type is parsed without escaping while the id is escaped; both clauses are MUST,
            // so a document needs both to be deleted.
            bquery.Add(qp.Parse(recordType), BooleanClause.Occur.MUST);
            bquery.Add(qpEscape.Parse(EscapeSpecialCharacters(recordID)), BooleanClause.Occur.MUST);
            IndexSearcher searcher = new IndexSearcher(MyDirectory);
            Hits results = searcher.Search(bquery);
            // The delete and its commit are made only when the search found something, so a miss
            // leaves the writer untouched.
            if (results.Length() > 0)
            {
                this.MyWriter.DeleteDocuments(bquery);
                this.MyWriter.Commit();
            }
            searcher.Close();

            // Live objects are keyed by type followed by id with no separator, for example
            // "cfgPerson" and "101" give "cfgPerson101".
            string szId = recordType + recordID;

            // The hashPerson entry is destroyed and removed whether or not a document was found in
            // the index.
            if (this.hashPerson.Contains(szId))
            {
                ObjectTC removeObjectTC = this.hashPerson[szId] as ObjectTC;

                if (removeObjectTC != null)
                {
                    removeObjectTC.Destroy();
                }

                this.hashPerson.Remove(szId);

            }

            log.Info("LuceneRecents RemoveRecord end " + recordType + recordID);

            return true;
        }

        /// <summary>
        /// Trims the index to maxElements by deleting the record with the oldest stamp, one per
        /// pass, until the count fits. It returns false and stops when the chosen hit lacks a
        /// contact type or id. Example: maxElements 3 with 5 records runs two passes and removes
        /// the two oldest.
        /// </summary>
        private bool DeleteOlderRecord()
        {
            log.Debug("LuceneRecents DeleteOlderRecord begin ");

            bool bDBResult = true;

            // The option value replaces whatever LoadLuceneSearcher stored, so the limit can
            // change between calls.
            maxElements = Torravan.Desktop.Modules.TeamCommunicator.TeamCommunicatorOptions.Default.RecentMaxRecords;
            // An invalid value is only logged; the prune still runs, and with a limit of 0 or less
            // the loop below deletes records until the index is empty.
            if (maxElements < 1)
            {
                log.Error("Option teamcommunicator.recent-max-records has an invalid value");
            }

            // A wildcard on the contact type field, so the count covers every document that has a
            // contact type.
            Term queryTerm = new Term(field_ContactType, "*");
            WildcardQuery wQuery = new WildcardQuery(queryTerm);
            IndexSearcher searcher = new IndexSearcher(MyDirectory);

            Hits results = searcher.Search(wQuery);

            DateTime minDate = DateTime.Now;
            // The current time in the same 14-digit stamp format as the records; it is the
            // starting bound, so only a record stamped at or before now can be chosen.
            string minDateString = minDate.Year.ToString("D4") + minDate.Month.ToString("D2") + minDate.Day.ToString("D2") + minDate.Hour.ToString("D2") + minDate.Minute.ToString("D2") + minDate.Second.ToString("D2");
            string key = "";

            QueryParser qpType = new QueryParser(field_ContactType, MyIndexAnalyzer);
            QueryParser qpQuery = new QueryParser(field_DBID, MyIndexAnalyzer);

            string sCType = "";
            string sItem = "";
            // Each pass removes one record, then searches again, until the count is no longer
            // above maxElements.
            while (results.Length() > 0 && results.Length() > maxElements)
            {
                Document doc = null;
                for (int i = 0; i < results.Length(); i++)
                {
                    // Linear scan for the smallest stamp. A record with no stamp gets an empty
                    // string, which sorts before any stamp and is chosen first.
                    doc = results.Doc(i);
                    string item = "";
                    if (doc.GetField(field_DateTime) != null)
                    {
                        item = doc.GetField(field_DateTime).StringValue();
                    }

                    // With <= an equal stamp replaces the current pick, so among records with the
                    // same stamp the last hit read wins.
                    if (string.Compare(item, minDateString, true) <= 0)
                    {
                        minDateString = item;
                        results.Id(i);
                        if (doc.GetField(field_ContactType) != null)
                        {
                            sCType = doc.GetField(field_ContactType).StringValue();
                        }
                        if (doc.GetField(field_DBID) != null)
                        {
                            sItem = doc.GetField(field_DBID).StringValue();
                        }
                        key = sCType + sItem;
                    }
                }

                // Deletion needs both a type and an id; otherwise a query built from empty values
                // could not single out the record.
                if (!(string.IsNullOrEmpty(sCType) || string.IsNullOrEmpty(sItem)))
                {
                    // The id and type are escaped with Lucene's own QueryParser.Escape so
                    // characters with query meaning are taken literally.
                    string escapedItem = QueryParser.Escape(sItem);
                    BooleanQuery bquery = new BooleanQuery();

                    // Both MUST clauses, so only documents with this type and this id are deleted.
                    bquery.Add(qpType.Parse(QueryParser.Escape(sCType)), BooleanClause.Occur.MUST);
                    bquery.Add(qpQuery.Parse(escapedItem), BooleanClause.Occur.MUST);
                    log.Debug("LuceneRecents DeleteOlderRecord removing " + sCType + sItem);
                    this.MyWriter.DeleteDocuments(bquery);
                    // The commit is made on each pass so that the searcher reopened on the
                    // directory below already leaves out the deleted document.
                    this.MyWriter.Commit();
                    log.Info("LuceneRecents DeleteOlderRecord delete " + key);

                    
                    // Keeps hashPerson in step with the index by destroying and dropping the live
                    // object for the deleted record.
                    if (this.hashPerson.Contains(key))
                    {
                        ObjectTC removeObjectTC = this.hashPerson[key] as ObjectTC;

                        if (removeObjectTC != null)
                        {
                            removeObjectTC.Destroy();
                        }

                        this.hashPerson.Remove(key);

                    }

                }
                else
                {
                    // The failure ends the loop through the check below, so the index may stay
                    // above the limit.
                    log.Warn("LuceneRecents DeleteOlderRecord: could not delete record due to empty/null contact type or dbid.");
                    bDBResult = false;
                }
               
                // The searcher is reopened on the directory, which holds the commit made above. A
                // searcher on the old snapshot would keep returning the deleted record, and the
                // count would never fall. A searcher opened on the directory owns its reader, so
                // closing it closes the reader too.
                searcher.Close();
                searcher = new IndexSearcher(MyDirectory);

                // Checked after the searcher is reopened, so the searcher closed after the loop is
                // always the current one.
                if (bDBResult == false)
                {
                    break;
                }

                // The new search gives the reduced count for the loop test.
                results = searcher.Search(wQuery);
                // The bound is reset to the current time so the next pass scans all remaining
                // records again.
                minDateString = minDate.Year.ToString("D4") + minDate.Month.ToString("D2") + minDate.Day.ToString("D2") + minDate.Hour.ToString("D2") + minDate.Minute.ToString("D2") + minDate.Second.ToString("D2");
            }

            searcher.Close();
            // A final commit on the shared writer; the pass commits have already made each delete
            // visible.
            this.MyWriter.Commit();
            log.Debug("LuceneRecents DeleteOlderRecord end ");
            return bDBResult;
        }


        /// <summary>
        /// Add a given record in the Lucene index representing a contact
        /// </summary>
        /// <param name="record">Record to add</param>
        /// <param name="recordType">Type of the record to add</param>
        public bool AddRecord(Dictionary<string, string> record, string recordType)
        {
            bool bDBResult = false;
            log.Info("LuceneRecents AddRecord begin ");

            // Case-insensitive tests, so "CfgPerson" and "cfgperson" both go to the person
            // builder. A type that matches none adds nothing, but the commit and prune below still
            // run.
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
            if (string.Compare(recordType, "customcontact", true) == 0)
            {
                AddCustomContactRecord(record);
            }
            // "contact" records go to AddContactRecord, which this class does not override.
            if (string.Compare(recordType, "contact", true) == 0)
            {
                AddContactRecord(record);
            }

            // The commit comes before the prune so the new document is counted and can itself be
            // compared by stamp.
            this.MyWriter.Commit();
            bDBResult = DeleteOlderRecord();

            log.Info("LuceneRecents AddRecord end ");
            return bDBResult;
        }

        #region Specific functions depending with recordType


        /// <summary>
        /// Builds one document from the record's entries named in ConfigContactAttributes; keys not
        /// in that list are ignored. Missing or null values leave the field out, and every field is
        /// stored and analyzed so searches can match it and GetSearchResult can read it back.
        /// </summary>
        protected override void AddConfigContactRecord(Dictionary<string, string> record)
        {
            log.Debug("LuceneRecents AddConfigContactRecord begin");
            Document doc = new Document();
            for (int i = 0; i < ConfigContactAttributes.Length; i++)
            {
                string s = "";
                if (record.TryGetValue(ConfigContactAttributes[i], out s))
                {
                    if (s != null)
                    {
                        doc.Add(new Field(ConfigContactAttributes[i], s, Field.Store.YES, Field.Index.ANALYZED));
                    }
                }
            }
            MyWriter.AddDocument(doc);
            log.Debug("LuceneRecents AddConfigContactRecord end");
        }

        /// <summary>
        /// Same building rule as AddConfigContactRecord, using the ConfigQueueAttributes list.
        /// </summary>
        protected override void AddConfigQueueRecord(Dictionary<string, string> record)
        {
            log.Debug("LuceneRecents AddConfigQueueRecord begin");
            Document doc = new Document();
            for (int i = 0; i < ConfigQueueAttributes.Length; i++)
            {
                string s = "";
                if (record.TryGetValue(ConfigQueueAttributes[i], out s))
                {
                    if (s != null)
                    {
                        doc.Add(new Field(ConfigQueueAttributes[i], s, Field.Store.YES, Field.Index.ANALYZED));
                    }
                }
            }
            MyWriter.AddDocument(doc);
            log.Debug("LuceneRecents AddConfigQueueRecord end");
        }
        /// <summary>
        /// Same building rule, using the ConfigInteractionQueueAttributes list.
        /// </summary>
        protected override void AddConfigInteractionQueueRecord(Dictionary<string, string> record)
        {
            log.Debug("LuceneRecents AddConfigInteractionQueueRecord begin");
            Document doc = new Document();
            for (int i = 0; i < ConfigInteractionQueueAttributes.Length; i++)
            {
                string s = "";
                if (record.TryGetValue(ConfigInteractionQueueAttributes[i], out s))
                {
                    if (s != null)
                    {
                        doc.Add(new Field(ConfigInteractionQueueAttributes[i], s, Field.Store.YES, Field.Index.ANALYZED));
                    }
                }
            }
            MyWriter.AddDocument(doc);
            log.Debug("LuceneRecents AddConfigInteractionQueueRecord end");
        }
        /// <summary>
        /// Same building rule, using the ConfigRoutingPointAttributes list.
        /// </summary>
        protected override void AddConfigRoutingPointRecord(Dictionary<string, string> record)
        {
            log.Debug("LuceneRecents AddConfigRoutingPointRecord begin");
            Document doc = new Document();
            for (int i = 0; i < ConfigRoutingPointAttributes.Length; i++)
            {
                string s = "";
                if (record.TryGetValue(ConfigRoutingPointAttributes[i], out s))
                {
                    if (s != null)
                    {
                        doc.Add(new Field(ConfigRoutingPointAttributes[i], s, Field.Store.YES, Field.Index.ANALYZED));
                    }
                }
            }
            MyWriter.AddDocument(doc);
            log.Debug("LuceneRecents AddConfigRoutingPointRecord end");
        }
        /// <summary>
        /// Same building rule, using the ConfigSkillAttributes list.
        /// </summary>
        protected override void AddConfigSkillRecord(Dictionary<string, string> record)
        {
            log.Debug("LuceneRecents AddConfigSkillRecord begin");
            Document doc = new Document();
            for (int i = 0; i < ConfigSkillAttributes.Length; i++)
            {
                string s = "";
                if (record.TryGetValue(ConfigSkillAttributes[i], out s))
                {
                    if (s != null)
                    {
                        doc.Add(new Field(ConfigSkillAttributes[i], s, Field.Store.YES, Field.Index.ANALYZED));
                    }
                }
            }
            MyWriter.AddDocument(doc);
            log.Debug("LuceneRecents AddConfigSkillRecord end");
        }
        /// <summary>
        /// Same building rule, using the ConfigAgentGroupAttributes list.
        /// </summary>
        protected override void AddConfigAgentGroupRecord(Dictionary<string, string> record)
        {
            log.Debug("LuceneRecents AddConfigAgentGroupRecord begin");
            Document doc = new Document();
            for (int i = 0; i < ConfigAgentGroupAttributes.Length; i++)
            {
                string s = "";
                if (record.TryGetValue(ConfigAgentGroupAttributes[i], out s))
                {
                    if (s != null)
                    {
                        doc.Add(new Field(ConfigAgentGroupAttributes[i], s, Field.Store.YES, Field.Index.ANALYZED));
                    }
                }
            }
            MyWriter.AddDocument(doc);
            log.Debug("LuceneRecents AddConfigAgentGroupRecord end");
        }
        /// <summary>
        /// Same building rule, using the CustomContactAttributes list.
        /// </summary>
        protected override void AddCustomContactRecord(Dictionary<string, string> record)
        {
            
            log.Debug("LuceneRecents AddCustomContactRecord begin");
            Document doc = new Document();
            for (int i = 0; i < CustomContactAttributes.Length; i++)
            {
                string s = "";
                if (record.TryGetValue(CustomContactAttributes[i], out s))
                {
                    if (s != null)
                    {
                        doc.Add(new Field(CustomContactAttributes[i], s, Field.Store.YES, Field.Index.ANALYZED));
                    }
                }
            }
            MyWriter.AddDocument(doc);
            log.Debug("LuceneRecents AddCustomContactRecord end");
        }

        #endregion Specific functions depending with recordType

        #endregion Public functions

        #region Localized functions

        /// <summary>
        /// Replaces a recent by removing its record and adding a fresh one stamped with the current
        /// time, then starts a save. A failed remove or add returns false without saving.
        /// </summary>
        public bool UpdateContact(ObjectTC objectTC)
        {
            log.Info("LuceneRecents UpdateContact begin");

            // Removal comes first so the type-plus-id delete cannot take out the record added
            // next.
            if (!RemoveContact(objectTC))
            {
                return false;
            }

            if (!AddContact(objectTC))
            {
                return false;
            }

            // Only this path and RemoveCustomContact start a save; AddContact and RemoveContact on
            // their own do not.
            this.StartSaveDirectory();
            log.Info("LuceneRecents UpdateContact end");

            return true;
        }

        /// <summary>
        /// Builds a string record from the object and indexes it through AddRecord, which also
        /// commits and prunes. Any exception, such as a duplicate dictionary key or a null
        /// configuration object, is logged and gives false.
        /// </summary>
        public bool AddContact(ObjectTC objectTC)
        {
            try
            {
                log.Info("LuceneRecents AddContact begin " + objectTC.ToString());

                // A missing category is replaced by an empty SelectorListString before the record
                // is built.
                if (objectTC.Category == null)
                {
                    objectTC.Category = new SelectorListString(null);
                }

                // Each cast yields the object or null; every block below whose cast succeeded
                // builds and adds its own record.
                Agent oAgent = objectTC as Agent;
                AgentGroup oAgentGroup = objectTC as AgentGroup;
                Skill oSkill = objectTC as Skill;
                RoutingPoint oRoutingPoint = objectTC as RoutingPoint;
                ACDQueue oACDQueue = objectTC as ACDQueue;
                InteractionQueue oInteractionQueue = objectTC as InteractionQueue;
                CustomContact oCustomContact = objectTC as CustomContact;
                Contact oContact = objectTC as Contact;



                // Person records get empty strings in place of null names and ids, so those fields
                // are always present in the document.
                if (oAgent != null)
                {
                    Dictionary<string, string> record = new Dictionary<string, string>();
                    record.Add(field_ContactType, "cfgPerson");
                    record.Add(field_DBID, oAgent.Id);

                    DateTime maintenant = DateTime.Now;
                    // Fixed-width stamp, 4 digits of year then 2 each of month, day, hour, minute
                    // and second, so for example month 3 is written "03" and sorts before "11".
                    // The newest-first sort and the prune both rely on this format.
                    record.Add(field_DateTime, maintenant.Year.ToString("D4") + maintenant.Month.ToString("D2") + maintenant.Day.ToString("D2") + maintenant.Hour.ToString("D2") + maintenant.Minute.ToString("D2") + maintenant.Second.ToString("D2"));

                    PopulateRecentRecord(record, oAgent);

                    if (oAgent.EmailAddress != null)
                    {
                        record.Add(field_EmailAddress, oAgent.EmailAddress);
                    }
                    else
                    {
                        record.Add(field_EmailAddress, "");
                    }

                    if (oAgent.EmployeeId != null)
                    {
                        record.Add(field_EmployeeID, oAgent.EmployeeId);
                    }
                    else
                    {
                        record.Add(field_EmployeeID, "");
                    }

                    if (oAgent.ExternalId != null)
                    {
                        record.Add(field_ExternalID, oAgent.ExternalId);
                    }
                    else
                    {
                        record.Add(field_ExternalID, "");
                    }

                    if (oAgent.FirstName != null)
                    {
                        record.Add(field_FirstName, oAgent.FirstName);
                    }
                    else
                    {
                        record.Add(field_FirstName, "");
                    }

                    if (oAgent.LastName != null)
                    {
                        record.Add(field_LastName, oAgent.LastName);
                    }
                    else
                    {
                        record.Add(field_LastName, "");
                    }

                    // The phones field of a person is always written empty.
                    record.Add(field_Phones, "");

                    if (oAgent.UserName != null)
                    {
                        record.Add(field_UserName, oAgent.UserName);
                    }
                    else
                    {
                        record.Add(field_UserName, "");
                    }

                    // Tenant values are added without a null check; a null value is kept in the
                    // dictionary and then left out of the document by the builder.
                    record.Add(field_TenantName, oAgent.TenantName);
                    record.Add(field_TenantPassword, oAgent.TenantPwd);

                    AddRecord(record, "cfgPerson");

                }

                if (oAgentGroup != null)
                {
                    Dictionary<string, string> record = new Dictionary<string, string>();
                    record.Add(field_ContactType, "cfgAgentGroup");
                    record.Add(field_DBID, oAgentGroup.Id);

                    DateTime maintenant = DateTime.Now;
                    record.Add(field_DateTime, maintenant.Year.ToString("D4") + maintenant.Month.ToString("D2") + maintenant.Day.ToString("D2") + maintenant.Hour.ToString("D2") + maintenant.Minute.ToString("D2") + maintenant.Second.ToString("D2"));

                    PopulateRecentRecord(record, oAgentGroup);

                    // The name comes from the nested configuration object; a null one throws here,
                    // which the catch turns into false.
                    record.Add(field_Name, oAgentGroup.cfgAgentGroup.Name);
                    record.Add(field_TenantName, oAgentGroup.TenantName);
                    record.Add(field_TenantPassword, oAgentGroup.TenantPwd);

                    AddRecord(record, "cfgAgentGroup");
                }

                if (oSkill != null)
                {
                    Dictionary<string, string> record = new Dictionary<string, string>();
                    record.Add(field_ContactType, "cfgSkill");
                    record.Add(field_DBID, oSkill.Id);

                    DateTime maintenant = DateTime.Now;
                    record.Add(field_DateTime, maintenant.Year.ToString("D4") + maintenant.Month.ToString("D2") + maintenant.Day.ToString("D2") + maintenant.Hour.ToString("D2") + maintenant.Minute.ToString("D2") + maintenant.Second.ToString("D2"));

                    PopulateRecentRecord(record, oSkill);

                    record.Add(field_Name, oSkill.cfgSkill.Name);

                    AddRecord(record, "cfgSkill");
                }

                if (oRoutingPoint != null)
                {
                    Dictionary<string, string> record = new Dictionary<string, string>();
                    record.Add(field_ContactType, "cfgRoutingPoint");
                    record.Add(field_DBID, oRoutingPoint.Id);

                    DateTime maintenant = DateTime.Now;
                    record.Add(field_DateTime, maintenant.Year.ToString("D4") + maintenant.Month.ToString("D2") + maintenant.Day.ToString("D2") + maintenant.Hour.ToString("D2") + maintenant.Minute.ToString("D2") + maintenant.Second.ToString("D2"));

                    PopulateRecentRecord(record, oRoutingPoint);

                    // Routing points store the alias under the name field, beside their number and
                    // location.
                    if (oRoutingPoint.cfgRoutingPoint.Number != null)
                    {
                        record.Add(field_Number, oRoutingPoint.cfgRoutingPoint.Number);
                    }
                    else
                    {
                        record.Add(field_Number, "");
                    }

                    if (oRoutingPoint.cfgRoutingPoint.Alias != null)
                    {
                        record.Add(field_Name, oRoutingPoint.cfgRoutingPoint.Alias);
                    }
                    else
                    {
                        record.Add(field_Name, "");
                    }

                    if (oRoutingPoint.cfgRoutingPoint.Location != null)
                    {
                        record.Add(field_Location, oRoutingPoint.cfgRoutingPoint.Location);
                    }
                    else
                    {
                        record.Add(field_Location, "");
                    }

                    record.Add(field_TenantName, oRoutingPoint.TenantName);
                    record.Add(field_TenantPassword, oRoutingPoint.TenantPwd);

                    AddRecord(record, "cfgRoutingPoint");
                }

                if (oACDQueue != null)
                {
                    Dictionary<string, string> record = new Dictionary<string, string>();
                    record.Add(field_ContactType, "cfgQueue");
                    record.Add(field_DBID, oACDQueue.Id);

                    DateTime maintenant = DateTime.Now;
                    record.Add(field_DateTime, maintenant.Year.ToString("D4") + maintenant.Month.ToString("D2") + maintenant.Day.ToString("D2") + maintenant.Hour.ToString("D2") + maintenant.Minute.ToString("D2") + maintenant.Second.ToString("D2"));

                    PopulateRecentRecord(record, oACDQueue);

                    // ACD queues store their number, alias as name, and location in the same way
                    // as routing points.
                    if (oACDQueue.cfgAcdQueue.Number != null)
                    {
                        record.Add(field_Number, oACDQueue.cfgAcdQueue.Number);
                    }
                    else
                    {
                        record.Add(field_Number, "");
                    }

                    if (oACDQueue.cfgAcdQueue.Alias != null)
                    {
                        record.Add(field_Name, oACDQueue.cfgAcdQueue.Alias);
                    }
                    else
                    {
                        record.Add(field_Name, "");
                    }

                    if (oACDQueue.cfgAcdQueue.Location != null)
                    {
                        record.Add(field_Location, oACDQueue.cfgAcdQueue.Location);
                    }
                    else
                    {
                        record.Add(field_Location, "");
                    }

                    record.Add(field_TenantName, oACDQueue.TenantName);
                    record.Add(field_TenantPassword, oACDQueue.TenantPwd);

                    AddRecord(record, "cfgQueue");
                }

                if (oInteractionQueue != null)
                {
                    Dictionary<string, string> record = new Dictionary<string, string>();
                    record.Add(field_ContactType, "cfgInteractionQueue");
                    record.Add(field_DBID, oInteractionQueue.Id);

                    DateTime maintenant = DateTime.Now;
                    record.Add(field_DateTime, maintenant.Year.ToString("D4") + maintenant.Month.ToString("D2") + maintenant.Day.ToString("D2") + maintenant.Hour.ToString("D2") + maintenant.Minute.ToString("D2") + maintenant.Second.ToString("D2"));

                    PopulateRecentRecord(record, oInteractionQueue);

                    if (oInteractionQueue.cfgInteractionQueue.Name != null)
                    {
                        record.Add(field_Name, oInteractionQueue.cfgInteractionQueue.Name);
                    }
                    else
                    {
                        record.Add(field_Name, "");
                    }

                    if (oInteractionQueue.cfgInteractionQueue.DisplayName != null)
                    {
                        record.Add(field_DisplayName, oInteractionQueue.cfgInteractionQueue.DisplayName);
                    }
                    else
                    {
                        record.Add(field_DisplayName, "");
                    }

                    // The queue's media value is stored under the media list field, empty when
                    // null.
                    if (oInteractionQueue.cfgInteractionQueue.Media != null)
                    {
                        record.Add(field_MediaList, oInteractionQueue.cfgInteractionQueue.Media);
                    }
                    else
                    {
                        record.Add(field_MediaList, "");
                    }

                    if (oInteractionQueue.TenantName != null)
                    {
                        record.Add(field_TenantName, oInteractionQueue.TenantName);
                    }
                    else
                    {
                        record.Add(field_TenantName, "");
                    }

                    if (oInteractionQueue.TenantPwd != null)
                    {
                        record.Add(field_TenantPassword, oInteractionQueue.TenantPwd);
                    }
                    else
                    {
                        record.Add(field_TenantPassword, "");
                    }

                    AddRecord(record, "cfgInteractionQueue");
                }

                if (oCustomContact != null)
                {
                    Dictionary<string, string> record = new Dictionary<string, string>();
                    record.Add(field_ContactType, "customcontact");
                    record.Add(field_DBID, oCustomContact.Id);

                    DateTime maintenant = DateTime.Now;
                    record.Add(field_DateTime, maintenant.Year.ToString("D4") + maintenant.Month.ToString("D2") + maintenant.Day.ToString("D2") + maintenant.Hour.ToString("D2") + maintenant.Minute.ToString("D2") + maintenant.Second.ToString("D2"));

                    PopulateRecentRecord(record, oCustomContact);

                    if (oCustomContact.FirstName != null)
                    {
                        record.Add(field_FirstName, oCustomContact.FirstName);
                    }
                    else
                    {
                        record.Add(field_FirstName, "");
                    }

                    if (oCustomContact.LastName != null)
                    {
                        record.Add(field_LastName, oCustomContact.LastName);
                    }
                    else
                    {
                        record.Add(field_LastName, "");
                    }

                    // Voice entries are joined with ";" into the phone field and email entries
                    // into the email field; other media types are left out. Two voice numbers A
                    // and B give "A;B".
                    if (oCustomContact.Medias != null)
                    {
                        StringBuilder mediaPhoneNumber = new StringBuilder("");
                        StringBuilder mediaEmailAddress = new StringBuilder("");

                        foreach (MediaInfo item in oCustomContact.Medias)
                        {
                            switch (item.MediaType)
                            {
                                case eMedia.Voice:
                                    if (mediaPhoneNumber.Length > 0)
                                        mediaPhoneNumber.Append(";");
                                    mediaPhoneNumber.Append(item.Media);
                                    break;
                                case eMedia.Email:
                                    if (mediaEmailAddress.Length > 0)
                                        mediaEmailAddress.Append(";");
                                    mediaEmailAddress.Append(item.Media);
                                    break;
                            }
                        }

                        // These two fields are written only when Medias is not null, so a contact
                        // without medias has no phone or email field at all.
                        record.Add(field_PhoneNumber, mediaPhoneNumber.ToString());
                        record.Add(field_EmailAddress, mediaEmailAddress.ToString());
                    }

                    AddRecord(record, "customcontact");
                }

                if (oContact != null)
                {
                    Dictionary<string, string> record = new Dictionary<string, string>();
                    record.Add(field_ContactType, "contact");
                    record.Add(field_DBID, oContact.Id);

                    DateTime maintenant = DateTime.Now;
                    record.Add(field_DateTime, maintenant.Year.ToString("D4") + maintenant.Month.ToString("D2") + maintenant.Day.ToString("D2") + maintenant.Hour.ToString("D2") + maintenant.Minute.ToString("D2") + maintenant.Second.ToString("D2"));

                    PopulateRecentRecord(record, oContact);

                    if (oContact.FirstName != null)
                    {
                        record.Add(field_FirstName, oContact.FirstName);
                    }
                    else
                    {
                        record.Add(field_FirstName, "");
                    }

                    if (oContact.LastName != null)
                    {
                        record.Add(field_LastName, oContact.LastName);
                    }
                    else
                    {
                        record.Add(field_LastName, "");
                    }

                    if (oContact.Medias != null)
                    {
                        StringBuilder mediaPhoneNumber = new StringBuilder("");
                        StringBuilder mediaEmailAddress = new StringBuilder("");

                        foreach (MediaInfo item in oContact.Medias)
                        {
                            switch (item.MediaType)
                            {
                                case eMedia.Voice:
                                    if (mediaPhoneNumber.Length > 0)
                                        mediaPhoneNumber.Append(";");
                                    mediaPhoneNumber.Append(item.Media);
                                    break;
                                case eMedia.Email:
                                    if (mediaEmailAddress.Length > 0)
                                        mediaEmailAddress.Append(";");
                                    mediaEmailAddress.Append(item.Media);
                                    break;
                            }
                        }

                        record.Add(field_PhoneNumber, mediaPhoneNumber.ToString());
                        record.Add(field_EmailAddress, mediaEmailAddress.ToString());

                        // Add Teamcomm Light Attributes
                        if (oContact.TeamComDataContacts != null && oContact.TeamComDataContacts.Count != 0)
                        {
                            // Each data item is translated into a string and stored under a key
                            // built from the manager's attribute format and the item name. Empty
                            // translations are skipped, and two items giving the same key make Add
                            // throw.
                            foreach (Desktop.Modules.Windows.CrossData.TeamCommunicator.ITeamCommunicatorDataContact itemData in oContact.TeamComDataContacts)
                            {
                                string strtemp = teamComContactObjectManager.Translate(itemData);
                                if (!string.IsNullOrEmpty(strtemp))
                                    record.Add(string.Format(teamComContactObjectManager.ContactAttributeFormat, itemData.Name), strtemp);

                            }
                        }
                    }

                    // As for the other types, the add commits and prunes through AddRecord.
                    AddRecord(record, "contact");
                }

                log.Info("LuceneRecents AddContact end " + objectTC.ToString());
            }
            catch (Exception ex)
            {
                log.Error("Exception in AddContact", ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Finds the record type from the object's runtime type and deletes that type plus id
        /// through RemoveRecord. It returns true even when nothing was deleted or the type is
        /// unknown; only an exception gives false.
        /// </summary>
        public bool RemoveContact(ObjectTC objectTC)
        {
            try
            {
                log.Info("LuceneRecents RemoveContact begin " + objectTC.ToString());

                Agent oAgent = objectTC as Agent;
                AgentGroup oAgentGroup = objectTC as AgentGroup;
                Skill oSkill = objectTC as Skill;
                RoutingPoint oRoutingPoint = objectTC as RoutingPoint;
                ACDQueue oACDQueue = objectTC as ACDQueue;

                InteractionQueue oInteractionQueue = objectTC as InteractionQueue;

                CustomContact oCustomContact = objectTC as CustomContact;
                Contact oContact = objectTC as Contact;


                // Both stay empty for an object of none of the listed types, and then nothing is
                // removed.
                string sRecordType = "";
                string skey = "";

                // The checks run in order and each match overwrites the last, so if several casts
                // succeed the last matching type is used.
                if (oAgent != null)
                {
                    sRecordType = "cfgPerson";
                    skey = oAgent.Id;
                }
                if (oAgentGroup != null)
                {
                    sRecordType = "cfgAgentGroup";
                    skey = oAgentGroup.Id;
                }
                if (oSkill != null)
                {
                    sRecordType = "cfgSkill";
                    skey = oSkill.Id;
                }
                if (oRoutingPoint != null)
                {
                    sRecordType = "cfgRoutingPoint";
                    skey = oRoutingPoint.Id;
                }
                if (oACDQueue != null)
                {
                    sRecordType = "cfgQueue";
                    skey = oACDQueue.Id;
                }
                if (oInteractionQueue != null)
                {
                    sRecordType = "cfgInteractionQueue";
                    skey = oInteractionQueue.Id;
                }

                if (oCustomContact != null)
                {
                    sRecordType = "customcontact";
                    skey = oCustomContact.Id;
                }

                if (oContact != null)
                {
                    sRecordType = "contact";
                    skey = oContact.Id;
                }



                // RemoveRecord's own result is not passed on.
                if (!string.IsNullOrEmpty(sRecordType) && !string.IsNullOrEmpty(skey))
                {

                    this.RemoveRecord(sRecordType, skey);
                }
                log.Info("LuceneRecents RemoveContact end " + objectTC.ToString());
            }
            catch (Exception ex)
            {
                log.Error("Exception in RemoveContact", ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Nothing to reload: the recents index is kept current by the add and remove methods.
        /// </summary>
        public void Reload()
        {
        }

        /// <summary>
        /// True when the recents hold a record with the target's id.
        /// </summary>
        public bool CheckContact(ObjectTC objectTC)
        {
            // A null or empty id is reported as absent without searching.
            if (string.IsNullOrEmpty(objectTC.Id))
            {
                return false;
            }
            IndexSearcher searcher = new IndexSearcher(MyDirectory);
            // Only the id field is matched, so a record of any contact type with that id counts.
            // The id is escaped before parsing.
            Hits results = searcher.Search(new QueryParser(field_DBID, MyIndexAnalyzer).Parse(EscapeSpecialCharacters(objectTC.Id)));
            bool found = results.Length() > 0;
            searcher.Close();
            return found;
        }

        /// <summary>
        /// Removes a custom contact's recent by id and starts a save when RemoveRecord accepts the
        /// id, which it does even if no document matched.
        /// </summary>
        public void RemoveCustomContact(string contactId)
        {
            if (!string.IsNullOrEmpty(contactId))
            {
                if (RemoveRecord("customcontact", contactId))
                {
                    this.StartSaveDirectory();
                }
            }

        }


        /// <summary>
        /// Adds the five recent-media fields to the record, writing an empty string in place of
        /// each null value so every record carries all five fields. Each key must not already be in
        /// the record, or Dictionary.Add throws.
        /// </summary>
        private void PopulateRecentRecord(Dictionary<string, string> record, IObjectTC objectTC)
        {
            if (objectTC.RecentMediaStartDate != null)
            {
                record.Add(field_RecentMediaStartDate, objectTC.RecentMediaStartDate);
            }
            else
            {
                record.Add(field_RecentMediaStartDate, "");
            }

            if (objectTC.RecentMediaType != null)
            {
                record.Add(field_RecentMediaType, objectTC.RecentMediaType);
            }
            else
            {
                record.Add(field_RecentMediaType, "");
            }

            if (objectTC.RecentMediaState != null)
            {
                record.Add(field_RecentMediaState, objectTC.RecentMediaState);
            }
            else
            {
                record.Add(field_RecentMediaState, "");
            }

            if (objectTC.RecentMediaDirection != null)
            {
                record.Add(field_RecentMediaDirection, objectTC.RecentMediaDirection);
            }
            else
            {
                record.Add(field_RecentMediaDirection, "");
            }

            if (objectTC.RecentMediaStatus != null)
            {
                record.Add(field_RecentMediaStatus, objectTC.RecentMediaStatus);
            }
            else
            {
                record.Add(field_RecentMediaStatus, "");
            }
        }
        #endregion Localized functions

        #endregion

    }
}
