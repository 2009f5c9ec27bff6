/*
 * Keeps an in-memory Lucene index of configuration objects (persons, queues, interaction queues,
 * routing points, skills and agent groups) and answers Team Communicator type-ahead searches from
 * it. The config parser fills and trims the index through AddRecord, AddRecordWithOutCommit and
 * RemoveRecord. LoadLuceneSearcher opens the writer before it asks the parser to output, because
 * the add methods drop records while the writer is null. GetSearchResult opens a fresh read-only
 * searcher on each call, so only committed documents are found. Each hit becomes an ObjectTC built
 * by the base class and is deduplicated by Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.Collections;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.TeamCommunicator.CrossData;
using Lucene.Net.Store;
using Lucene.Net.Index;
using Lucene.Net.Search;
using Torravan.Desktop.Infrastructure.Common;
using Lucene.Net.Documents;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Lucene.Net.QueryParsers;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
using System.Collections.ObjectModel;
using System.Windows;

namespace Torravan.Desktop.Modules.TeamCommunicator.LuceneTC
{
    /// <summary>
    /// Index fields, the writer, the analyzers and hashPerson come from LuceneHelper; this class
    /// only fills, queries and removes documents.
    /// </summary>
    class LuceneConfigServer : LuceneHelper, IMySearcher, ILuceneConfigServer
    {
        private GenerateCompleteContact generateCompleteContact;
        public ITeamCommunicatorViewModel TeamCommunicatorViewModel { get ; set ; }

        public LuceneConfigServer(IUnityContainer container, IAgent agent, IConfigParser configParser, ILogger log,
           ITeamComContactObjectManager teamComContactObjectManager)
            : base(teamComContactObjectManager)
        {
            // The logger, container, agent and parser are assigned to members declared outside
            // this class.
            this.log = log.CreateChildLogger("LuceneConfigServer");
            this.container = container;
            this.generateCompleteContact = new GenerateCompleteContact();
            this.agent = agent;
            this.configParser = configParser;
        }
        public override string Name { get { return "ConfigServer"; } }
        public void Reload()
        {
        }

        public void OpenIndex()
        {
            // The index lives in memory only, so it is empty at each start and is rebuilt from the
            // parser's output.
            MyDirectory = new RAMDirectory();

            MyIndexAnalyzer = new LuceneIndexAnalyzer();
            
            MySearchAnalyzer = new LuceneSearchAnalyzer();
            // The third argument true creates a new index, discarding anything already in
            // MyDirectory.
            MyWriter = new IndexWriter(MyDirectory, MyIndexAnalyzer, true);

            // A serial scheduler runs segment merges on the thread that adds or commits, not on
            // background threads.
            MyWriter.SetMergeScheduler(new SerialMergeScheduler());
        }

        public void CloseIndex()
        {
            // Closing the writer also commits pending documents. Calling this before OpenIndex
            // does nothing.
            if (MyWriter != null)
            {
                MyWriter.Close();
            }
        }

        public void LoadLuceneSearcher(IConfigurationService configurationService, ILogger oLog)
        {
            // The flag is set before the work starts, so a second call returns at once, even while
            // the first is still loading.
            if (bInitialized == false)
            {
               bInitialized = true;
               oLog.Info("ConfigServer LoadLuceneSearcher begin");

               // hashPerson is shared with the static table on the view model, so RemoveRecord's
               // removals are seen there too.
               hashPerson = Torravan.Desktop.Modules.TeamCommunicator.TeamCommunicatorViewModel.hashPerson;
               // OpenIndex must come first: parseToOutput may push records into AddRecord, which
               // ignores them while MyWriter is null.
               OpenIndex();
                configParser.parseToOutput();
                
                oLog.Info("ConfigServer LoadLuceneSearcher end");
                bConfigLoaded = true;
            }
        }

        public void Initialize()
        {
            configParser.Initialize();
            // Gives this instance to the parser, so records it outputs can reach this searcher.
            configParser.SetSearcher(this, true);
        }

        public void Release()
        {
            // The writer is closed before the parser is destroyed.
            CloseIndex();
            configParser.Destroy();
        }

        public bool IsFullyLoading
        {
            get
            {
                // With no parser, loading is reported as still in progress.
                return (configParser == null) || configParser.IsFullyLoading;

            }
        }


        public ObservableCollection<ObjectTC> GetSearchResult(List<string> selectorFilters, string FullCompletionText, ModeTeamCommunicator ShowMode, int maxResult,
            out int nbFound, out int nbContactFound)
        {
            // A null or empty filter list is replaced by one holding only "ShowAll". Callers' own
            // lists are not changed in that case.
            if (selectorFilters == null || selectorFilters.Count == 0)
            {
                selectorFilters = new List<string>();
                selectorFilters.Add("ShowAll");
            }

            StringBuilder sbSelectorFilters = new StringBuilder("");
            if (log.IsDebugEnabled)
            {
                foreach (string sFilterCurrent in selectorFilters)
                {
                    sbSelectorFilters.Append(sFilterCurrent + " ");
                    log.DebugFormat("LuceneRecents GetSearchResult begin {0} {1} {2} {3}", sbSelectorFilters, FullCompletionText, ShowMode.ToString(), maxResult);

                }
            }

            ObservableCollection<ObjectTC> aObjectTCList = new ObservableCollection<ObjectTC>();
            Dictionary<string, ObjectTC> hashTemporary = new Dictionary<string, ObjectTC>();
            nbFound = 0;
            nbContactFound = 0;
            // Only surrounding whitespace is trimmed. Blank text skips the search, so both counts
            // stay 0 and an empty collection is returned.
            string sCompletionText = FullCompletionText.Trim();

            if (sCompletionText.Length > 0)
            {
                // A new read-only searcher sees only the last commit; documents from
                // AddRecordWithOutCommit stay hidden until something commits.
                IndexSearcher searcher = new IndexSearcher(MyDirectory, true);

                // The query itself is built by the base class from the text and filters.
                Query query = GetParsedQuerywc(sCompletionText, selectorFilters, true, false);

                Hits hits = searcher.Search(query);
                log.DebugFormat("LuceneConfigServer::GetSearchResults: number of hits = {0}", hits.Length());


                for (int i = 0; i < hits.Length(); i++)
                {
                    ObjectTC oObjectTC = null;
                    Document doc = hits.Doc(i);
                    string sContactType = "";

                    try
                    {
                        // Documents stored without a ContactType field keep an empty type and
                        // match no case below.
                        if (doc.GetField(field_ContactType) != null)
                        {
                            sContactType = doc.GetField(field_ContactType).StringValue();
                        }

                        // A hit is turned into an ObjectTC only when its type has the matching
                        // filter, e.g. a "cfgSkill" hit needs "Skill". Other hits leave oObjectTC
                        // null but still count toward maxResult.
                        switch (sContactType)
                        {
                            case "cfgPerson":
                                if (selectorFilters.Contains("Agent")) { oObjectTC = GetConfigAgent(doc) as ObjectTC; }
                                break;
                            case "cfgInteractionQueue":
                                if (selectorFilters.Contains("InteractionQueue")) { oObjectTC = GetConfigInteractionQueue(doc) as ObjectTC; }
                                break;
                            case "cfgQueue":
                                if (selectorFilters.Contains("Queue")) { oObjectTC = GetConfigACDQueue(doc) as ObjectTC; }
                                break;
                            case "cfgRoutingPoint":
                                if (selectorFilters.Contains("RoutingPoint")) { oObjectTC = GetConfigRoutingPoint(doc) as ObjectTC; }
                                break;
                            case "cfgSkill":
                                if (selectorFilters.Contains("Skill")) { oObjectTC = GetConfigSkill(doc) as ObjectTC; }
                                break;
                            case "cfgAgentGroup":
                                if (selectorFilters.Contains("AgentGroup")) { oObjectTC = GetConfigAgentGroup(doc) as ObjectTC; }
                                break;
                            case "customcontact":
                                if (selectorFilters.Contains("CustomContact")) { oObjectTC = GetCustomContact(doc) as ObjectTC; }
                                break;
                            case "contact":
                                if (selectorFilters.Contains("Contact")) { oObjectTC = GetContact(doc) as ObjectTC; }
                                break;
                        }
                    }
                    catch (ArgumentException e)
                    {
                        Console.WriteLine("Exception contact record is not correct " + e.Message);
                    }
                    catch (NullReferenceException e)
                    {
                        Console.WriteLine("Exception contact record is not correct, a field is missing " + e.Message);
                    }

                    if (oObjectTC != null)
                    {
                        oObjectTC.ShowRecentData = false;
                        // Hits arrive in score order, so the first object with a given Id is kept.
                        // A duplicate skips the maxResult check below, so if it sits at the cutoff
                        // index the loop stops at the next hit instead.
                        if (hashTemporary.ContainsKey(oObjectTC.Id)) continue;
                        hashTemporary.Add(oObjectTC.Id, oObjectTC);
                        oObjectTC.RefreshMediaList();
                    }

                    // Stops after hit index maxResult - 1: with maxResult 20, hits 0 to 19 are
                    // examined. Filtered hits and duplicates use up this budget, so fewer than
                    // maxResult objects can come back. A maxResult of 0 or less still examines the
                    // first hit.
                    if (i >= (maxResult - 1))
                    {
                        log.DebugFormat("LuceneConfigServer::GetSearchResults: number of hits = {0}/{1}", i, hits.Length());
                        break;
                    }
                }
                searcher.Close();
                // nbFound is the full hit count, not the number examined or returned;
                // nbContactFound is never raised here.
                nbFound = hits.Length();
            }

            if (log.IsDebugEnabled)
            {
                log.DebugFormat("ConfigServer GetSearchResult end {0} {1} {2} {3} {4} {5}", sbSelectorFilters, FullCompletionText,
                     ShowMode.ToString(), maxResult, nbFound, nbContactFound);
            }


            // The result follows the dictionary's enumeration order, which is not guaranteed to
            // match hit order.
            foreach (KeyValuePair<string, ObjectTC> pair in hashTemporary)
            {
                aObjectTCList.Add(pair.Value);
            }
            return aObjectTCList;
        }

        private string GetQueryText(string text)
        {
            // The clauses are joined with no separator: "bob" yields
            // "FirstName:bobLastName:bobUserName:bob".
            string sQueryText = "";
            sQueryText += "FirstName:" + text;
            sQueryText += "LastName:" + text;
            sQueryText += "UserName:" + text;
            return sQueryText;
        }

        private void TokensToQuery(string fieldName, Lucene.Net.Analysis.TokenStream stream, ref BooleanQuery outputQuery)
        {
            Lucene.Net.Analysis.Token tok = null;
            Lucene.Net.Analysis.Token oldTok = null;
            // tok runs one step ahead of oldTok, so every token is handled once and the loop ends
            // when Next returns null after the last one.
            do
            {
                oldTok = tok;
                tok = stream.Next();
                if (oldTok != null)
                {
                    StringBuilder termBuilder = new StringBuilder(oldTok.TermText());
                    // Each token becomes a prefix match unless it already holds a wildcard: "jo"
                    // becomes "jo*", while "j*n" stays as it is.
                    if (!termBuilder.ToString().Contains("*"))
                        termBuilder.Append("*");

                    Term t = new Term(fieldName, termBuilder.ToString());
                    WildcardQuery wildCard = new WildcardQuery(t);

                    // SHOULD clauses let a document match any one token, e.g. tokens "jo" and "sm"
                    // give jo* OR sm*.
                    outputQuery.Add(wildCard, BooleanClause.Occur.SHOULD);
                }
            } while (tok != null);
        }

        public bool RemoveRecord(string recordType, string recordID)
        {
            log.Debug("configserver RemoveRecord begin " + recordType + recordID);
            // Nothing happens before OpenIndex has created the analyzer, yet the method still
            // returns true.
            if (MyIndexAnalyzer != null)
            {
                BooleanQuery bq = new BooleanQuery();
                QueryParser parser = new QueryParser(field_ContactType, MyIndexAnalyzer);
                QueryParser parserID = new QueryParser(field_DBID, MyIndexAnalyzer);
                // Both clauses are MUST, so only documents whose type and DBID both match are
                // deleted. Only the ID is escaped; the type is parsed as it is.
                bq.Add(parser.Parse(recordType), BooleanClause.Occur.MUST);
                bq.Add(parserID.Parse(EscapeSpecialCharacters(recordID)), BooleanClause.Occur.MUST);
                MyWriter.DeleteDocuments(bq);
                // The commit makes the deletion visible to the next GetSearchResult.
                MyWriter.Commit();

                // The cache key is the type followed by the ID: "cfgPerson" and "101" give
                // "cfgPerson101".
                string sTripleID = recordType + recordID;
                if (hashPerson.Contains(sTripleID))
                {
                     ObjectTC ObjectTC = hashPerson[sTripleID] as ObjectTC;
                    // The cached object is destroyed before its entry is removed, so nothing else
                    // reached through hashPerson keeps using it.
                    if (ObjectTC != null)
                        ObjectTC.Destroy();
                    hashPerson.Remove(sTripleID);
                }
            }
            log.Debug("configserver RemoveRecord end " + recordType + recordID);

            return true;
        }

        public bool AddRecord(Dictionary<string, string> record, string recordType)
        {
            if (MyWriter != null)
            {
                // Type names are compared case-insensitively. An unknown type adds no document,
                // but the commit below still runs and true is returned.
                if (String.Compare(recordType, "cfgPerson", true) == 0)
                {
                     AddConfigContactRecord(record);
                }
                if (String.Compare(recordType, "cfgQueue", true) == 0)
                {

                    AddConfigQueueRecord(record);

                }
                if (String.Compare(recordType, "cfgInteractionQueue", true) == 0)
                {
					AddConfigInteractionQueueRecord(record);
                }
                if (String.Compare(recordType, "cfgRoutingPoint", true) == 0)
                {
					AddConfigRoutingPointRecord(record);
                }
                if (String.Compare(recordType, "cfgSkill", true) == 0)
                {
					AddConfigSkillRecord(record);
                }
                if (String.Compare(recordType, "cfgAgentGroup", true) == 0)
                {
					AddConfigAgentGroupRecord(record);
                }
                // Each call commits, so a record is searchable right away; bulk loads can use
                // AddRecordWithOutCommit and commit once.
                MyWriter.Commit();

            }

            return true;
        }
        /// <summary>
        /// Same dispatch as AddRecord without the commit: the documents stay invisible to searches
        /// until a later commit, e.g. from AddRecord, RemoveRecord or CloseIndex.
        /// </summary>
        public bool AddRecordWithOutCommit(Dictionary<string, string> record, string recordType)
        {
            if (MyWriter != null)
            {
                if (String.Compare(recordType, "cfgPerson", true) == 0)
                {
                     AddConfigContactRecord(record);
                }
                if (String.Compare(recordType, "cfgQueue", true) == 0)
                {

                    AddConfigQueueRecord(record);

                }
                if (String.Compare(recordType, "cfgInteractionQueue", true) == 0)
                {
					AddConfigInteractionQueueRecord(record);
                }
                if (String.Compare(recordType, "cfgRoutingPoint", true) == 0)
                {
					AddConfigRoutingPointRecord(record);
                }
                if (String.Compare(recordType, "cfgSkill", true) == 0)
                {
					AddConfigSkillRecord(record);
                }
                if (String.Compare(recordType, "cfgAgentGroup", true) == 0)
                {
					AddConfigAgentGroupRecord(record);
                }
            }

            return true;
        }
        /// <summary>
        /// Records of type "contact" add nothing to this index.
        /// </summary>
        protected override void AddContactRecord(Dictionary<string, string> record)
        {
        }

        protected override void AddConfigContactRecord(Dictionary<string, string> record)
        {
            Document newDoc = new Document();
            // Only names listed in ConfigContactAttributes are indexed. Absent keys and null
            // values are left out, so a document may lack fields the search expects.
            for (int i = 0; i < ConfigContactAttributes.Length; i++)
            {
                string value = "";
                if (record.TryGetValue(ConfigContactAttributes[i], out value) && value != null)
                    newDoc.Add(new Field(ConfigContactAttributes[i], value, Field.Store.YES, Field.Index.ANALYZED));
            }
            // The document is only buffered here; the caller decides when to commit.
            MyWriter.AddDocument(newDoc);

        }

        protected override void AddConfigQueueRecord(Dictionary<string, string> record)
        {
            Document newDoc = new Document();
            // Same pattern as for persons, limited to ConfigQueueAttributes.
            for (int i = 0; i < ConfigQueueAttributes.Length; i++)
            {
                string value = "";
                if (record.TryGetValue(ConfigQueueAttributes[i], out value) && value != null)
                    newDoc.Add(new Field(ConfigQueueAttributes[i], value, Field.Store.YES, Field.Index.ANALYZED));
            }
            MyWriter.AddDocument(newDoc);
        }

        protected override void AddConfigInteractionQueueRecord(Dictionary<string, string> record)
        {
            Document newDoc = new Document();
            // Same pattern, limited to ConfigInteractionQueueAttributes.
            for (int i = 0; i < ConfigInteractionQueueAttributes.Length; i++)
            {
                string value = "";
                if (record.TryGetValue(ConfigInteractionQueueAttributes[i], out value) && value != null)
                    newDoc.Add(new Field(ConfigInteractionQueueAttributes[i], value, Field.Store.YES, Field.Index.ANALYZED));
            }
            MyWriter.AddDocument(newDoc);
        }

        protected override void AddConfigRoutingPointRecord(Dictionary<string, string> record)
        {
            Document newDoc = new Document();
            // Same pattern, limited to ConfigRoutingPointAttributes.
            for (int i = 0; i < ConfigRoutingPointAttributes.Length; i++)
            {
                string value = "";
                if (record.TryGetValue(ConfigRoutingPointAttributes[i], out value) && value != null)
                    newDoc.Add(new Field(ConfigRoutingPointAttributes[i], value, Field.Store.YES, Field.Index.ANALYZED));
            }
            MyWriter.AddDocument(newDoc);
        }

        protected override void AddConfigSkillRecord(Dictionary<string, string> record)
        {
            Document newDoc = new Document();
            // Same pattern, limited to ConfigSkillAttributes.
            for (int i = 0; i < ConfigSkillAttributes.Length; i++)
            {
                string value = "";
                if (record.TryGetValue(ConfigSkillAttributes[i], out value) && value != null)
                    newDoc.Add(new Field(ConfigSkillAttributes[i], value, Field.Store.YES, Field.Index.ANALYZED));
            }
            MyWriter.AddDocument(newDoc);
        }

        protected override void AddConfigAgentGroupRecord(Dictionary<string, string> record)
        {
            Document newDoc = new Document();
            // Same pattern, limited to ConfigAgentGroupAttributes; as with the others, no document
            // is added while the writer is closed, because AddRecord checks MyWriter first.
            for (int i = 0; i < ConfigAgentGroupAttributes.Length; i++)
            {
                string value = "";
                if (record.TryGetValue(ConfigAgentGroupAttributes[i], out value) && value != null)
                    newDoc.Add(new Field(ConfigAgentGroupAttributes[i], value, Field.Store.YES, Field.Index.ANALYZED));
            }
            MyWriter.AddDocument(newDoc);
        }
    }
}
