/*
 * Keeps a Lucene index of directory records and builds search queries, display objects and saved
 * key/value lists from it. Records enter through AddRecordWithOutCommit, which routes each one by
 * type to an adder that writes a document to MyWriter; new searchers see those documents only
 * after Commit. GetParsedQuerywc combines a type filter with one wildcard group per typed word.
 * Matched documents become objects through the GetConfig*, GetCustomContact and GetContact
 * methods, which cache them in hashPerson by type and DBID. SaveDirectory reads the whole index
 * back through LuceneToKVList, groups the records per owner and passes them to configParser.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Threading;
using Microsoft.Practices.Unity;
#region Lucene Import
using Lucene.Net.Analysis;
using Lucene.Net.Documents;
using Lucene.Net.QueryParsers;
using Lucene.Net.Search;
using Lucene.Net.Store;
using Lucene.Net.Index;
#endregion
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.TeamCommunicator.CrossData;

namespace Torravan.Desktop.Modules.TeamCommunicator.LuceneTC
{
    /// <summary>
    /// Handle Lucene Script TeamCommunicator Directory
    /// </summary>
    public abstract class LuceneHelper
    {
        // list of all the attributes of the usual records
        protected string[] ConfigContactAttributes = new string[] {
            field_ContactType, field_DBID, field_LevelType, field_LevelDBID, field_DateTime,
            field_RecentMediaStartDate, field_RecentMediaType, field_RecentMediaState, field_RecentMediaDirection, field_RecentMediaStatus,
            field_Category,
            field_EmailAddress, field_EmployeeID, field_ExternalID, field_FirstName, field_LastName, field_Phones, field_UserName,
            field_TenantName, field_TenantPassword, field_CorporateCategories
        };

        // list of all the attributes of the usual records
        protected string[] ConfigAgentGroupAttributes = new string[] {
            field_ContactType, field_DBID, field_LevelType, field_LevelDBID, field_DateTime,
            field_RecentMediaStartDate, field_RecentMediaType, field_RecentMediaState, field_RecentMediaDirection, field_RecentMediaStatus,
            field_Category,
            field_Name, field_TenantName, field_TenantPassword, field_CorporateCategories, field_DictionaryValue, field_AnnexValue
        };

        // list of all the attributes of the usual records
        protected string[] ConfigRoutingPointAttributes = new string[] {
            field_ContactType, field_DBID, field_LevelType, field_LevelDBID, field_DateTime,
            field_RecentMediaStartDate, field_RecentMediaType, field_RecentMediaState, field_RecentMediaDirection, field_RecentMediaStatus,
            field_Category,
            field_Number, field_Name, field_Location, field_TenantName, field_TenantPassword, field_CorporateCategories, field_DictionaryValue, field_AnnexValue
        };

        // list of all the attributes of the usual records
        protected string[] ConfigInteractionQueueAttributes = new string[] {
            field_ContactType, field_DBID, field_LevelType, field_LevelDBID, field_DateTime,
            field_RecentMediaStartDate, field_RecentMediaType, field_RecentMediaState, field_RecentMediaDirection, field_RecentMediaStatus,
            field_Category,
            field_Name, field_TenantName, field_TenantPassword, field_MediaList, field_DisplayName, field_CorporateCategories, field_DictionaryValue, field_AnnexValue
        };

        // list of all the attributes of the usual records
        protected string[] ConfigQueueAttributes = new string[] {
            field_ContactType, field_DBID, field_LevelType, field_LevelDBID, field_DateTime,
            field_RecentMediaStartDate, field_RecentMediaType, field_RecentMediaState, field_RecentMediaDirection, field_RecentMediaStatus,
            field_Category,
            field_Number, field_Name, field_Location, field_TenantName, field_TenantPassword, field_CorporateCategories, field_DictionaryValue, field_AnnexValue
        };

        // list of all the attributes of the usual records
        protected string[] ConfigSkillAttributes = new string[] {
            field_ContactType, field_DBID, field_LevelType, field_LevelDBID, field_DateTime,
            field_RecentMediaStartDate, field_RecentMediaType, field_RecentMediaState, field_RecentMediaDirection, field_RecentMediaStatus,
            field_Category,
            field_Name, field_CorporateCategories, field_DictionaryValue, field_AnnexValue
        };

        // list of all the attributes of the usual records
        protected string[] CustomContactAttributes = new string[] {
            field_ContactType, field_DBID, field_LevelType, field_LevelDBID, field_DateTime,
            field_RecentMediaStartDate, field_RecentMediaType, field_RecentMediaState, field_RecentMediaDirection, field_RecentMediaStatus,
            field_Category,
            field_FirstName, field_LastName,
            field_PhoneNumber, field_EmailAddress, field_CorporateCategories
        };

        // list of all the attributes of the usual records
        protected string[] ContactAttributes = new string[] {
            field_ContactType, field_DBID, field_LevelType, field_LevelDBID, field_DateTime,
            field_RecentMediaStartDate, field_RecentMediaType, field_RecentMediaState, field_RecentMediaDirection, field_RecentMediaStatus,
            field_Category,
            field_FirstName, field_LastName,
            field_PhoneNumber, field_EmailAddress, field_CorporateCategories
        };

        // fields in the directory document
        // Must comply with the upper defined lists
        static readonly string[] Index = { "ContactType", "DBID" };

        /// <summary>
        /// Must keep the same names as the switch in LuceneToKVList, which has one case per entry;
        /// a name added here without a case there is fetched from the document and then dropped.
        /// The list matches ContactAttributes in content and order, so every saved record takes the
        /// contact layout, whatever its type. A queue's Name or an agent's UserName therefore never
        /// reaches the saved lists, and a reload from them has only type and id for such records.
        /// </summary>
        private string[] SearchFields = { "ContactType", "DBID", "LevelType", "LevelDBID", "DateTime",
                                  		"RecentMediaStartDate", "RecentMediaType", "RecentMediaState", "RecentMediaDirection", "RecentMediaStatus",
                                  		"Category",
                          				"FirstName", "LastName",
                          				"PhoneNumber", "EmailAddress", "CorporateCategories" };

        protected Analyzer MyIndexAnalyzer;
        /// <summary>
        /// GetParsedQuerywc uses this analyzer twice: the QueryParser turns type names into
        /// ContactType clauses with it, and the typed text is split into tokens with it. Its rules
        /// therefore decide the form of every term the queries look for, such as case and which
        /// words are dropped. The form has to agree with how the indexed fields were tokenised, or
        /// the prefix clauses find nothing.
        /// </summary>
        protected Analyzer MySearchAnalyzer;
        /// <summary>
        /// LuceneToKVList and GetDocumentById each open a fresh IndexSearcher on this store per
        /// call. A searcher opened this way reads the last committed state of the index, so
        /// documents still pending in MyWriter are neither found by id nor listed for saving until
        /// Commit runs.
        /// </summary>
        protected Lucene.Net.Store.Directory MyDirectory;
        /// <summary>
        /// Nothing checks it for null. GetParsedQuerywc, the cache lookups, the document builders
        /// and LuceneToKVList all log on or near their first lines, so it has to be assigned before
        /// any of them runs, or the first call throws before doing any work.
        /// </summary>
        protected Torravan.Platform.Commons.Logging.ILogger log;
        /// <summary>
        /// The logged-in agent. LuceneToKVList takes agent.ConfPerson.DBID as the owner of
        /// person-level records that have no LevelDBID, and every builder except
        /// GetContactFromDoc's cache path passes this agent into the object it creates, so it has
        /// to be set before documents are read or saved.
        /// </summary>
        protected IAgent agent;
        /// <summary>
        /// Resolves one new IKVListDirectory per owner in LuceneToKVList, and is passed into the
        /// Agent, InteractionQueue, ACDQueue, RoutingPoint, Skill, AgentGroup and Contact
        /// constructors. CustomContact is built without it.
        /// </summary>
        protected IUnityContainer container;
        protected bool bInitialized;
        /// <summary>
        /// Read only through IsIndexLoaded. The constructor sets it to false and no method of this
        /// class sets it to true, so the value reported depends entirely on what a derived class
        /// does with it.
        /// </summary>
        protected bool bConfigLoaded = false;
        /// <summary>
        /// SaveDirectory hands the per-owner lists to this parser's SaveKVList together with
        /// sDirectoryKey; no other method in this class calls into it.
        /// </summary>
        protected IConfigParser configParser;
        protected string sDirectoryKey;
        protected string sCorporateDirectoryKey;

        /// <summary>
        /// Cache shared by every GetConfig*, GetCustomContact and GetContact call, keyed by
        /// GetIndex's type-plus-DBID text such as "cfgQueue42". Because the type is part of the
        /// key, a person and a queue with the same DBID get separate entries. Entries stay until
        /// emptyCache clears the table, so repeated searches hand back the same object instances.
        /// </summary>
        protected Hashtable hashPerson;

        /// <summary>
        /// AddContactRecord calls AddDocument on it with no null check, while Commit skips a null
        /// writer. It therefore has to be open before any record is added, but may still be null
        /// when only Commit is called.
        /// </summary>
        protected IndexWriter MyWriter;

        // For the request of attributes
        protected ITeamComContactObjectManager teamComContactObjectManager;

        /// <summary>
        /// Prefixed to most log lines of this class, so the output of different derived instances,
        /// each with its own index and cache, can be told apart in one log.
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Field names shared by the adders, the query builder and the document readers. A document
        /// indexed under one spelling is invisible to reads and queries that use another, so
        /// changing a value here means the existing index no longer matches until it is rebuilt
        /// with the new name.
        /// </summary>
        protected const string field_ContactType = "ContactType";
        protected const string field_DBID = "DBID";
        protected const string field_LevelType = "LevelType";
        protected const string field_LevelDBID = "LevelDBID";
        protected const string field_DateTime = "DateTime";

        /// <summary>
        /// These five values are written into every saved record by LuceneToKVList and are copied
        /// onto objects by PopulateRecentData on every build and every cache hit, so they are the
        /// only fields that always follow the latest document.
        /// </summary>
        protected const string field_RecentMediaStartDate = "RecentMediaStartDate";
        protected const string field_RecentMediaType = "RecentMediaType";
        protected const string field_RecentMediaState = "RecentMediaState";
        protected const string field_RecentMediaDirection = "RecentMediaDirection";
        protected const string field_RecentMediaStatus = "RecentMediaStatus";

        /// <summary>
        /// Category is one personal category string. CorporateCategories is a ';'-separated list
        /// that the readers turn into a ListCategory. A record whose CorporateCategories text is
        /// not empty is left out of the saved lists by LuceneToKVList.
        /// </summary>
        protected const string field_Category = "Category";
        protected const string field_CorporateCategories = "CorporateCategories";


        protected const string field_EmailAddress = "EmailAddress";
        protected const string field_EmployeeID = "EmployeeID";
        protected const string field_ExternalID = "ExternalID";
        protected const string field_FirstName = "FirstName";
        protected const string field_LastName = "LastName";
        /// <summary>
        /// Agent phone numbers. GetAgentFromDoc reads them from this field, but GetParsedQuerywc
        /// never adds a clause on it, so typed digits match a contact's PhoneNumber but not an
        /// agent's phones.
        /// </summary>
        protected const string field_Phones = "Phones";
        protected const string field_TenantName = "TenantName";
        /// <summary>
        /// DocToLogString removes this field from the text it prepares for the log. The agent,
        /// interaction queue, queue, routing point and agent group builders still read it and pass
        /// it to their constructors.
        /// </summary>
        protected const string field_TenantPassword = "TenantPassword";
        protected const string field_UserName = "UserName";

        /// <summary>
        /// Number and Location belong to queues and routing points, DisplayName and MediaList to
        /// interaction queues, and Name to every configuration type except persons, as the
        /// attribute lists at the top of the class show.
        /// </summary>
        protected const string field_Number = "Number";
        protected const string field_Name = "Name";
        protected const string field_DisplayName = "DisplayName";
        protected const string field_Location = "Location";
        protected const string field_MediaList = "MediaList";

        protected const string field_PhoneNumber = "PhoneNumber";

        /// <summary>
        /// Both are searched by GetParsedQuerywc, but only AnnexValue is ever read back. The five
        /// non-person configuration builders pass it to their constructors, and cache hits for
        /// those five types refresh it on the display object.
        /// </summary>
        protected const string field_DictionaryValue = "DictionaryValue";
        protected const string field_AnnexValue = "AnnexValue";



        #region abstract method
        /// <summary>
        /// Each adder receives one record as a map from field name to value. AddRecordWithOutCommit
        /// chooses one of these six by record type; contacts and custom contacts go to the virtual
        /// adders further down instead.
        /// </summary>
        protected abstract void AddConfigContactRecord(Dictionary<string, string> record);
        protected abstract void AddConfigQueueRecord(Dictionary<string, string> record);
        protected abstract void AddConfigInteractionQueueRecord(Dictionary<string, string> record);
        protected abstract void AddConfigRoutingPointRecord(Dictionary<string, string> record);
        protected abstract void AddConfigSkillRecord(Dictionary<string, string> record);
        protected abstract void AddConfigAgentGroupRecord(Dictionary<string, string> record);
        #endregion

        public bool IsIndexLoaded()
        {
            return bConfigLoaded;
        }

        /// <summary>
        /// Stores only the contact object manager, which AddContactRecord uses for the extra stored
        /// attributes and GetContactFromDoc uses to translate them back, and clears the loaded
        /// flag. log, MyDirectory, MyWriter, hashPerson, container and agent are not assigned here.
        /// </summary>
        public LuceneHelper(ITeamComContactObjectManager teamComContactObjectManager)
        {
            this.teamComContactObjectManager = teamComContactObjectManager;
            bConfigLoaded = false;
        }

        #region filter & query

        /// <summary>
        /// Adds one SHOULD wildcard clause on the given field; a token without '*' becomes a prefix
        /// match, so "smi" becomes "smi*", while a token that already holds a '*' is used exactly
        /// as typed.
        /// </summary>
        private void TokenToQuery(String fieldName, String stoken, ref BooleanQuery outputQuery)
        {
            // Only a missing '*' is checked here, so a '?' in the token is still treated as a
            // single-character wildcard and the trailing '*' is added after it.
            if (stoken.Contains("*") == false)
                stoken += "*";

            //looking for prefix 
            Term term = new Term(fieldName, stoken);
            // The term is used exactly as given, with no further analysis. The text already came
            // out of the search analyzer in GetParsedQuerywc, so it has to match indexed terms in
            // that analysed form, including case.
            WildcardQuery query = new WildcardQuery(term);
            // SHOULD lets the token hit any one of the fields added to the same group. A group
            // holding only SHOULD clauses matches a document when at least one of them does, so
            // adding a field widens what a word can match.
            outputQuery.Add(query, BooleanClause.Occur.SHOULD);
        }

        /// <summary>
        /// Second methode of building the query
        /// Make every search token a wildcard
        /// (Lazy way to build the filter)
        /// </summary>
        /// <param name="selectorFilters"></param>
        /// <param name="text"></param>
        /// <returns></returns>
        protected Query GetParsedQuerywc(string text, List<string> selectorFilters, bool bOnlyConfig, bool findById = false)
        {
            log.Debug("GetParsedQuerywc begin");
            // text and selectorFilters are used without checks, so a null text throws at
            // text.Length and a null filter list throws at its first Contains. An empty filter
            // list leaves the type filter without clauses.
            BooleanQuery multQuery = new BooleanQuery();
            // Raises Lucene's global clause limit, which applies to every BooleanQuery in the
            // process; a prefix wildcard over a large index expands into one clause per matching
            // term and can pass the default cap.
            BooleanQuery.SetMaxClauseCount(10000);

            // Empty text skips both the type filter and the token clauses, so the returned
            // BooleanQuery has no clauses at all.
            if (text.Length > 0)
            {
                // One SHOULD clause per allowed type is collected here and the whole group is
                // added as MUST, so a document passes when its ContactType is any one of the
                // chosen types. A group without clauses lets no document through.
                BooleanQuery selectorsQuery = new BooleanQuery();
                // ContactType is the default field, so parsing "cfgPerson" yields a clause on
                // ContactType whose text went through MySearchAnalyzer, the same way the typed
                // words do.
                QueryParser parser = new QueryParser(field_ContactType, MySearchAnalyzer);

                // Get the selector filter
                if (selectorFilters.Contains("ShowAll"))
                {
                    // With ShowAll present, each type is still included only if its own name is in
                    // the list too: ["ShowAll", "Agent", "Queue"] allows cfgPerson and cfgQueue
                    // and nothing else. The set of types is the same one the switch below gives
                    // for that list; ShowAll changes which fields the tokens are tried on further
                    // down.
                    if (selectorFilters.Contains("Agent"))
                        selectorsQuery.Add(parser.Parse("cfgPerson"), BooleanClause.Occur.SHOULD);
                    if (selectorFilters.Contains("Queue"))
                        selectorsQuery.Add(parser.Parse("cfgQueue"), BooleanClause.Occur.SHOULD);
                    if (selectorFilters.Contains("InteractionQueue"))
                        selectorsQuery.Add(parser.Parse("cfgInteractionQueue"), BooleanClause.Occur.SHOULD);
                    if (selectorFilters.Contains("RoutingPoint"))
                        selectorsQuery.Add(parser.Parse("cfgRoutingPoint"), BooleanClause.Occur.SHOULD);
                    if (selectorFilters.Contains("Skill"))
                        selectorsQuery.Add(parser.Parse("cfgSkill"), BooleanClause.Occur.SHOULD);
                    if (selectorFilters.Contains("AgentGroup"))
                        selectorsQuery.Add(parser.Parse("cfgAgentGroup"), BooleanClause.Occur.SHOULD);
                    // Without this flag, contact and customcontact records are left out of the
                    // type filter, so searches limited to configuration objects never return them.
                    if (bOnlyConfig == false)
                    {
                        if (selectorFilters.Contains("CustomContact"))
                            selectorsQuery.Add(parser.Parse("customcontact"), BooleanClause.Occur.SHOULD);
                        if (selectorFilters.Contains("Contact"))
                            selectorsQuery.Add(parser.Parse("contact"), BooleanClause.Occur.SHOULD);
                    }
                }
                else
                {
                    // Unknown filter names match no case and are ignored; a list of only unknown
                    // names leaves the selector query empty.
                    foreach (string sFilter in selectorFilters)
                    {
                        // A name listed twice adds the same clause twice, which still matches the
                        // same documents. ShowAll never reaches this switch, because lists holding
                        // it take the branch above.
                        switch (sFilter)
                        {
                            case "Agent":
                                selectorsQuery.Add(parser.Parse("cfgPerson"), BooleanClause.Occur.SHOULD);
                                break;
                            case "Queue":
                                selectorsQuery.Add(parser.Parse("cfgQueue"), BooleanClause.Occur.SHOULD);
                                break;
                            case "InteractionQueue":
                                selectorsQuery.Add(parser.Parse("cfgInteractionQueue"), BooleanClause.Occur.SHOULD);
                                break;
                            case "RoutingPoint":
                                selectorsQuery.Add(parser.Parse("cfgRoutingPoint"), BooleanClause.Occur.SHOULD);
                                break;
                            case "Skill":
                                selectorsQuery.Add(parser.Parse("cfgSkill"), BooleanClause.Occur.SHOULD);
                                break;
                            case "AgentGroup":
                                selectorsQuery.Add(parser.Parse("cfgAgentGroup"), BooleanClause.Occur.SHOULD);
                                break;
                            case "Contact":
                                // With bOnlyConfig set, the case is still taken but adds no
                                // clause, so contacts stay out of the type filter. The same holds
                                // for CustomContact below.
                                if (bOnlyConfig == false)
                                    selectorsQuery.Add(parser.Parse("contact"), BooleanClause.Occur.SHOULD);
                                break;
                            case "CustomContact":
                                if (bOnlyConfig == false)
                                    selectorsQuery.Add(parser.Parse("customcontact"), BooleanClause.Occur.SHOULD);
                                break;
                        }
                    }
                }

                // Only have one selector anyway
                multQuery.Add(selectorsQuery, BooleanClause.Occur.MUST);

                // Tokenize the input text
                Token st = null;
                Token st_end = null;
                // Text is split with the same search analyzer used for the type parser, so tokens
                // come out in the analyzer's form (case, stop words) and are not the raw input
                // words.
                TokenStream tokenStream = MySearchAnalyzer.TokenStream(field_ContactType, new StringReader(text));
                // If the analyzer yields no token for the text, no group is added and the query
                // keeps only the type filter, so every document of the chosen types matches.
                do
                {
                    // st_end keeps the previous token for each pass but is not read anywhere else
                    // in this method.
                    st_end = st;
                    // Next returns null at the end of the stream; that null both skips the body
                    // and ends the loop.
                    st = tokenStream.Next();

                    if (st != null)
                    {
                        // TermText gives the token after analysis. Every field clause built for
                        // this word uses this one string.
                        string stopToken = st.TermText();

                        // Transform each token to a wildcard
                        BooleanQuery tokenQuery = new BooleanQuery();
                        // A search by id matches only the DBID field with a prefix wildcard, so
                        // "12" also matches DBIDs such as "120" or "1234".
                        if (findById)
                        {
                            // GetDocumentById passes findById together with bOnlyConfig set, so
                            // such a search covers configuration types only; the filter list still
                            // decides which of them.
                            TokenToQuery(field_DBID, stopToken, ref tokenQuery);
                        }
                        else
                        {
                            // Check for the ShowAll selector
                            if (selectorFilters.Contains("ShowAll"))
                            {
                                // Eight fields are tried per token, ten when contacts are allowed.
                                // A hit in any one of them satisfies the word, so a ShowAll search
                                // is the widest this method builds.
                                TokenToQuery(field_DisplayName, stopToken, ref tokenQuery);
                                TokenToQuery(field_FirstName, stopToken, ref tokenQuery);
                                TokenToQuery(field_LastName, stopToken, ref tokenQuery);
                                TokenToQuery(field_UserName, stopToken, ref tokenQuery);
                                TokenToQuery(field_Number, stopToken, ref tokenQuery);
                                TokenToQuery(field_Name, stopToken, ref tokenQuery);
                                // With bOnlyConfig set these two fields are left out, so a
                                // configuration-only ShowAll search does not match agents by the
                                // EmailAddress their records hold.
                                if (bOnlyConfig == false)
                                {
                                    TokenToQuery(field_PhoneNumber, stopToken, ref tokenQuery);
                                    TokenToQuery(field_EmailAddress, stopToken, ref tokenQuery);
                                }
                                // These two fields are added for every type under ShowAll,
                                // although only the non-person configuration types list them among
                                // their attributes.
                                TokenToQuery(field_DictionaryValue, stopToken, ref tokenQuery);
                                TokenToQuery(field_AnnexValue, stopToken, ref tokenQuery);
                            }
                            else   // Check for person selector
                            {
                                // Person-type filters search first and last name; UserName is
                                // added only for agents, since the other person records do not
                                // hold it.
                                if (selectorFilters.Contains("Agent") || selectorFilters.Contains("Contact") || selectorFilters.Contains("CustomContact"))
                                {
                                    TokenToQuery(field_FirstName, stopToken, ref tokenQuery);
                                    TokenToQuery(field_LastName, stopToken, ref tokenQuery);
                                    if (selectorFilters.Contains("Agent"))
                                        TokenToQuery(field_UserName, stopToken, ref tokenQuery);

                                    // Phone and email are searched for a custom contact only when
                                    // contacts are allowed, but for "Contact" they are added even
                                    // with bOnlyConfig set, although the type filter then excludes
                                    // contact records.
                                    if ((bOnlyConfig == false && selectorFilters.Contains("CustomContact")) ||
                                        selectorFilters.Contains("Contact"))
                                    {
                                        TokenToQuery(field_PhoneNumber, stopToken, ref tokenQuery);
                                        TokenToQuery(field_EmailAddress, stopToken, ref tokenQuery);
                                    }
                                }
                                // Check for Interaction selector
                                if (selectorFilters.Contains("Queue") || selectorFilters.Contains("RoutingPoint") ||
                                     selectorFilters.Contains("Skill") || selectorFilters.Contains("AgentGroup") || selectorFilters.Contains("InteractionQueue"))
                                {
                                    // Name is tried for all five of these types, Number only for
                                    // queues and routing points, and DisplayName only for
                                    // interaction queues, following the attribute lists above.
                                    // Person and interaction fields add up: for ["Agent", "Queue"]
                                    // each word is tried on FirstName, LastName, UserName, Name,
                                    // Number, DictionaryValue and AnnexValue.
                                    TokenToQuery(field_Name, stopToken, ref tokenQuery);
                                    if (selectorFilters.Contains("Queue") || selectorFilters.Contains("RoutingPoint"))
                                    {
                                        TokenToQuery(field_Number, stopToken, ref tokenQuery);
                                    }
                                    if (selectorFilters.Contains("InteractionQueue"))
                                    {
                                        TokenToQuery(field_DisplayName, stopToken, ref tokenQuery);
                                    }
                                    TokenToQuery(field_DictionaryValue, stopToken, ref tokenQuery);
                                    TokenToQuery(field_AnnexValue, stopToken, ref tokenQuery);
                                }
                            }
                        }
                        // Each token group is MUST, so every typed word has to match at least one
                        // of its fields; "john smi" needs both "john*" and "smi*" to hit.
                        multQuery.Add(tokenQuery, BooleanClause.Occur.MUST);
                    }
                } while (st != null);
                // The token stream is closed only on the normal path; an exception raised while
                // reading tokens leaves it open.
                tokenStream.Close();
            }
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("GetParsedQuerywc Query:'{0}'", multQuery.ToString());
                log.Debug("GetParsedQuerywc end");
            }
            // The query is returned without being run. An instance with no clauses, as produced
            // for empty text, finds no documents when searched.
            return multQuery;
        }

        /// <summary>
        /// Matches every document that has any ContactType term, which is how the whole index is
        /// listed for saving.
        /// </summary>
        protected Query GetParsedQueryAll()
        {
            // The single '*' pattern matches any ContactType term, so the query selects every
            // document that has one indexed. A document without an indexed ContactType is not
            // listed and so never saved.
            Term term = new Term(field_ContactType, "*");
            WildcardQuery query = new WildcardQuery(term);

            if (log.IsDebugEnabled)
            {
                log.DebugFormat("GetParsedQueryAll Query:'{0}'", query.ToString());
            }

            return query;
        }

        #endregion

        #region save window directory

        /// <summary>
        /// Reads every indexed record and groups them into key-value lists per owning configuration
        /// object (type plus DBID), each entry holding an XML-serialized TCFavoriteRecord.
        /// </summary>
        public List<IKVListDirectory> LuceneToKVList()
        {
            // One entry per owner, created as records are met. An index with no hits yields an
            // empty list, which is still returned and passed on.
            List<IKVListDirectory> listKVDirectory = new List<IKVListDirectory>();

            string sContactType = "";
            string sDBID = "";
            string sLevelType = "";
            string sLevelDBID = "";
            string sDateTime = "";
            string sRecentMediaStartDate = "";
            string sRecentMediaType = "";
            string sRecentMediaState = "";
            string sRecentMediaDirection = "";
            string sRecentMediaStatus = "";
            string sCategory = "";
            string sFirstName = "";
            string sLastName = "";
            string sPhoneNumber = "";
            string sEmailAddress = "";
            string sCorporateCategories = "";

            log.Info("LuceneToKVList begin");

            // make a search all the index base
            Query query = GetParsedQueryAll();
            // The searcher reads the last committed index, so records added after the last Commit
            // are not listed and therefore not saved.
            IndexSearcher indexSearcher = new IndexSearcher(MyDirectory);
            Hits hits = indexSearcher.Search(query);
            for (int i = 0; i < hits.Length(); i++)
            {
                // All locals are reset for each hit, so a field missing from this document is
                // saved as "" instead of carrying the previous document's value.
                sContactType = "";
                sDBID = "";
                sLevelType = "";
                sLevelDBID = "";
                sDateTime = "";
                sRecentMediaStartDate = "";
                sRecentMediaType = "";
                sRecentMediaState = "";
                sRecentMediaDirection = "";
                sRecentMediaStatus = "";
                sCategory = "";

                sFirstName = "";
                sLastName = "";
                sPhoneNumber = "";
                sEmailAddress = "";
                sCorporateCategories = "";

                // Only stored fields come back from the hit. A field indexed without storing is
                // absent here and its value stays "".
                Document doc = hits.Doc(i);
                if (doc != null)
                {
                    // Only the names in SearchFields are read here; a field not in that list, such
                    // as UserName or Name, is never copied into the saved record.
                    foreach (string sDocKey in SearchFields)
                    {
                        // GetField returns the first field of that name, so for a name added more
                        // than once only its first value reaches the saved record.
                        Field docfield = doc.GetField(sDocKey);
                        if (docfield != null)
                        {
                            // StringValue is null for a field that holds no text, and the null
                            // check then keeps the "" default.
                            string fieldValue = docfield.StringValue();
                            if (fieldValue != null)
                            {
                                switch (docfield.Name())
                                {
                                    case field_ContactType:
                                        sContactType = fieldValue;
                                        break;
                                    case field_DBID:
                                        sDBID = fieldValue;
                                        break;
                                    case field_LevelType:
                                        sLevelType = fieldValue;
                                        break;
                                    case field_LevelDBID:
                                        sLevelDBID = fieldValue;
                                        break;
                                    case field_DateTime:
                                        sDateTime = fieldValue;
                                        break;
                                    case field_RecentMediaStartDate:
                                        sRecentMediaStartDate = fieldValue;
                                        break;
                                    case field_RecentMediaType:
                                        sRecentMediaType = fieldValue;
                                        break;
                                    case field_RecentMediaState:
                                        sRecentMediaState = fieldValue;
                                        break;
                                    case field_RecentMediaDirection:
                                        sRecentMediaDirection = fieldValue;
                                        break;
                                    case field_RecentMediaStatus:
                                        sRecentMediaStatus = fieldValue;
                                        break;
                                    case field_Category:
                                        sCategory = fieldValue;
                                        break;
                                    case field_FirstName:
                                        sFirstName = fieldValue;
                                        break;
                                    case field_LastName:
                                        sLastName = fieldValue;
                                        break;
                                    case field_PhoneNumber:
                                        sPhoneNumber = fieldValue;
                                        break;
                                    case field_EmailAddress:
                                        sEmailAddress = fieldValue;
                                        break;
                                    case field_CorporateCategories:
                                        sCorporateCategories = fieldValue;
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                    // Only records with an empty CorporateCategories field are written back;
                    // records that carry corporate categories are skipped and never saved.
                    if (string.IsNullOrEmpty(sCorporateCategories))
                    {
                        // A record with no LevelType is treated as belonging to the current person
                        // and its LevelType is set to "cfgPerson" for the saved record.
                        CfgObjectType objType = CfgObjectType.CFGPerson;
                        if (!string.IsNullOrEmpty(sLevelType))
                        {
                            // Comparisons ignore case; an unrecognised level type falls back to
                            // CFGPerson.
                            if (string.Compare(sLevelType, "cfgPerson", true) == 0)
                                objType = CfgObjectType.CFGPerson;
                            if (string.Compare(sLevelType, "cfgTenant", true) == 0)
                                objType = CfgObjectType.CFGTenant;
                            if (string.Compare(sLevelType, "cfgApplication", true) == 0)
                                objType = CfgObjectType.CFGApplication;
                            if (string.Compare(sLevelType, "cfgAgentGroup", true) == 0)
                                objType = CfgObjectType.CFGAgentGroup;
                        }
                        else
                        {
                            // The saved record therefore always carries a LevelType, "cfgPerson"
                            // when the document had none, and a later read of it never meets an
                            // empty level.
                            sLevelType = "cfgPerson";
                        }

                        // The owner DBID defaults to the logged-in agent's person only for person
                        // level, and a stored LevelDBID always overrides it; a non-numeric
                        // LevelDBID makes Int32.Parse throw and stops the whole listing.
                        int objDbid = 0;
                        if (objType == CfgObjectType.CFGPerson)
                        {
                            objDbid = agent.ConfPerson.DBID;
                        }
                        if (!string.IsNullOrEmpty(sLevelDBID))
                        {
                            // For LevelType "cfgTenant" with LevelDBID "" the owner is (CFGTenant,
                            // 0); with LevelDBID "101" it is (CFGTenant, 101); with both empty it
                            // is (CFGPerson, the agent's own DBID).
                            objDbid = Int32.Parse(sLevelDBID);
                        }
                        IKVListDirectory tcKVListDirectory = null;
                        // Linear search keeps one list per (type, DBID) pair, so records sharing
                        // an owner go into the same key-value collection.
                        foreach (IKVListDirectory kvListDirectory in listKVDirectory)
                        {
                            // Example: two favourites owned by person 101 and one owned by tenant
                            // 1 end in two entries, the first holding two keys and the second one.
                            if (kvListDirectory.CMEObjectType == objType &&
                                kvListDirectory.CMEObjectDbid == objDbid)
                            {
                                tcKVListDirectory = kvListDirectory;
                                break;
                            }
                        }
                        if (tcKVListDirectory == null)
                        {
                            // The container decides the concrete type. KVDirectory, type and DBID
                            // are all set on the resolved object here, so its key/value list
                            // always starts empty.
                            tcKVListDirectory = container.Resolve<IKVListDirectory>();
                            tcKVListDirectory.KVDirectory = new Torravan.Platform.Commons.Collections.KeyValueCollection();
                            tcKVListDirectory.CMEObjectType = objType;
                            tcKVListDirectory.CMEObjectDbid = objDbid;
                            // Added to the result at once, so later records of the same owner find
                            // it in the loop above instead of creating a second entry.
                            listKVDirectory.Add(tcKVListDirectory);
                        }

                        // Serialize the TCFavoriteRecord
                        TCFavoriteRecord item = new TCFavoriteRecord();
                        // LevelDbid takes the resolved owner DBID and not the document's text, so
                        // a record without LevelDBID is saved with the agent's DBID for person
                        // level or 0 for other levels.
                        item.Type = sContactType;
                        item.Id = sDBID;
                        item.LevelType = sLevelType;
                        item.LevelDbid = objDbid.ToString();
                        item.RecentDateTime = sDateTime;
                        item.RecentMediaStartDate = sRecentMediaStartDate;
                        item.RecentMediaType = sRecentMediaType;
                        item.RecentMediaState = sRecentMediaState;
                        item.RecentMediaDirection = sRecentMediaDirection;
                        item.RecentMediaStatus = sRecentMediaStatus;
                        // FavoriteCategory carries only the personal Category; corporate
                        // categories are never written, as records holding them were left out
                        // above.
                        item.FavoriteCategory = sCategory;

                        // Name, phone and email are copied only for custom contacts; other types
                        // are saved by type and id only.
                        if (string.Compare(sContactType, "customcontact", true) == 0)
                        {
                            item.CustomFirstName = sFirstName;
                            item.CustomLastName = sLastName;
                            item.CustomPhoneNumber = sPhoneNumber;
                            item.CustomEmailAddress = sEmailAddress;
                        }

                        log.Debug("LuceneToKVList record " + item.ToString());
                        // The key is type plus DBID joined without a separator, the same form
                        // GetIndex builds; two records with the same key in one owner list reach
                        // Add twice.
                        string sKey = sContactType + sDBID;

                        // Each record is serialized on its own, with a new stream and a new
                        // XmlSerializer for TCFavoriteRecord per hit, so each value in the list is
                        // one complete XML document.
                        MemoryStream stream = new MemoryStream();
                        System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(TCFavoriteRecord));
                        serializer.Serialize(stream, item);

                        // ToArray copies only the serialized bytes, so the stored array holds
                        // just the XML payload.
                        tcKVListDirectory.KVDirectory.Add(sKey, stream.ToArray());
                    }
                }
            }
            // The returned lists hold byte arrays and no index objects, so they stay usable after
            // the searcher is closed.
            indexSearcher.Close();
            log.Info("LuceneToKVList end");
            return listKVDirectory;
        }

        /// <summary>
        /// Runs SaveDirectory on a new foreground thread and returns at once; the caller is not
        /// told when saving ends or fails.
        /// </summary>
        protected void StartSaveDirectory()
        {
            // The worker is a foreground thread, so the process waits for the save before it
            // exits. Two calls close together run two saves at the same time over the same index
            // and the same parser.
            log.Info("StartSaveDirectory begin");
            ThreadStart callSaveDirectory = new ThreadStart(SaveDirectory);
            Thread delete_thread = new Thread(callSaveDirectory);
            delete_thread.Priority = ThreadPriority.Normal;
            delete_thread.Start();
            log.Info("StartSaveDirectory end");
        }

        /// <summary>
        /// Every exception is caught and logged here, because an exception left unhandled on this
        /// worker thread would end the process.
        /// </summary>
        protected void SaveDirectory()
        {
            log.Info("SaveDirectory begin");
            try
            {
                // The whole index is read into lists before the parser is called, so a failure
                // while reading passes nothing to SaveKVList.
                List<IKVListDirectory> listKVDirectory = LuceneToKVList();
                configParser.SaveKVList(listKVDirectory, this.sDirectoryKey);
            }
            catch (Exception ex)
            {
                log.Error("SaveDirectory, Exception", ex);
            }
            log.Info("SaveDirectory end");
        }

        #endregion

        /// <summary>
        /// Builds the cache key from ContactType and DBID, e.g. "cfgPerson" and "101" give
        /// "cfgPerson101"; a missing field adds nothing, so a document with neither yields "" and
        /// is not cached.
        /// </summary>
        private string GetIndex(Document doc)
        {
            // Returns "" for a null document, the same value as for a document lacking both
            // fields.
            if (doc == null)
                return "";

            string sContactType = "";
            string sDBID = "";
            // Only the two names in Index are read, ContactType then DBID, which fixes the order
            // of the two parts of the key.
            foreach (string name in Index)
            {
                Field field = doc.GetField(name);
                if (field != null)
                {
                    switch (name)
                    {
                        case field_ContactType:
                            sContactType = field.StringValue();
                            break;
                        case field_DBID:
                            sDBID = field.StringValue();
                            break;
                        default:
                            break;
                    }
                }
            }
            if (string.IsNullOrEmpty(sDBID))
                sDBID = "";
            if (string.IsNullOrEmpty(sContactType))
                sContactType = "";
            return sContactType + sDBID;
        }

        /// <summary>
        /// Text of the document for the log, without the tenant password
        /// </summary>
        private string DocToLogString(Document doc)
        {
            // The original document's field objects are added to a throwaway document, so nothing
            // is removed from doc itself and the log text lists the remaining fields in their
            // original order.
            Document logDoc = new Document();
            foreach (Fieldable docField in doc.GetFields())
            {
                // The comparison is exact and case-sensitive, and every field named TenantPassword
                // is dropped, however many the document holds.
                if (docField.Name() != field_TenantPassword)
                    logDoc.Add(docField);
            }
            return logDoc.ToString();
        }

        /// <summary>
        /// Get the agent from hashtable or create a new one
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        protected IObjectTC GetConfigAgent(Document doc)
        {
            // DocToLogString is evaluated before DebugFormat checks the log level, so the copy of
            // the document is made on every call, even with debug logging off.
            log.DebugFormat("{0} GetConfigAgent begin {1}", Name, DocToLogString(doc));
            IObjectTC res = null;

            string sKey = GetIndex(doc);
            if (!string.IsNullOrEmpty(sKey))
            {
                // On a hit the cached object is reused and only its recent-interaction data is
                // refreshed. Names, numbers and categories keep the values from the first build
                // until emptyCache runs.
                if (hashPerson.ContainsKey(sKey))
                {
                    // A stored value that is not an IObjectTC leaves res null; this is logged as
                    // an error below, and the entry stays in the cache as it was.
                    res = hashPerson[sKey] as IObjectTC;
                    if (res != null)
                    {
                        PopulateRecentData(doc, res);
                    }
                }
                else
                {
                    // Only a non-null result is stored, so a build that yields null is tried again
                    // on the next call for the same key.
                    res = GetAgentFromDoc(doc);
                    if (res != null)
                        hashPerson[sKey] = res;
                }
            }

            if (res != null)
            {
                // The second Name argument has no placeholder in the format string and is ignored.
                log.DebugFormat("{0} GetConfigAgent end {1}", Name, res.ToString(), Name);
                return res;
            }
            else
            {
                // Reached when the key is empty or the cached value is not an IObjectTC; null is
                // returned to the caller.
                log.ErrorFormat("{0} GetConfigAgent NoBody end for Doc:{1}", Name, DocToLogString(doc));
            }
            return res;
        }

        /// <summary>
        /// For a cache hit the annex value is re-read from the document, along with the
        /// recent-interaction data, because those values can change between searches while the
        /// cached object stays.
        /// </summary>
        protected IObjectTC GetConfigInteractionQueue(Document doc)
        {
            log.DebugFormat("{0} GetConfigInteractionQueue begin {1}", Name, DocToLogString(doc));
            IObjectTC res = null;

            string sKey = GetIndex(doc);
            if (!string.IsNullOrEmpty(sKey))
            {
                if (hashPerson.ContainsKey(sKey))
                {
                    res = hashPerson[sKey] as IObjectTC;
                    if (res != null)
                    {
                        // The value falls back to "" when the document lacks the field, so a
                        // removed annex also clears the cached object's annex.
                        string sAnnexValue = "";
                        if (doc.GetField(field_AnnexValue) != null)
                        {
                            sAnnexValue = doc.GetField(field_AnnexValue).StringValue();
                        }
                        // The cast yields null when the display object is of another type, and the
                        // annex value is then not updated.
                        Torravan.Desktop.Modules.Core.DisplayFormat.IFormattedCfgInteractionQueue dfcfgIQ =
                            res.DisplayObject as Torravan.Desktop.Modules.Core.DisplayFormat.IFormattedCfgInteractionQueue;
                        if (dfcfgIQ != null)
                        {
                            dfcfgIQ.AnnexValue = sAnnexValue;
                        }
                        PopulateRecentData(doc, res);
                    }
                }
                else
                {
                    // A miss builds through GetInteractionQueueFromDoc, which sets the annex and
                    // recent data itself, so nothing extra is applied here.
                    res = GetInteractionQueueFromDoc(doc);
                    if (res != null)
                        hashPerson[sKey] = res;
                }
            }

            if (res != null)
            {
                log.DebugFormat("{0} GetConfigInteractionQueue end {1}", Name, res.ToString());
                return res;
            }
            else
            {
                log.ErrorFormat("{0} GetConfigInteractionQueue NoBody end for Doc:{1}", Name, DocToLogString(doc));
            }
            return res;
        }

        /// <summary>
        /// Same cache flow for queue documents: a hit refreshes AnnexValue through the
        /// IFormattedCfgACDQueue display object and then the recent data; a miss builds through
        /// GetACDQueueFromDoc and caches a non-null result.
        /// </summary>
        protected IObjectTC GetConfigACDQueue(Document doc)
        {
            log.DebugFormat("{0} GetConfigACDQueue begin {1}", Name, DocToLogString(doc));
            IObjectTC res = null;

            string sKey = GetIndex(doc);
            if (!string.IsNullOrEmpty(sKey))
            {
                if (hashPerson.ContainsKey(sKey))
                {
                    res = hashPerson[sKey] as IObjectTC;
                    if (res != null)
                    {
                        string sAnnexValue = "";
                        if (doc.GetField(field_AnnexValue) != null)
                        {
                            sAnnexValue = doc.GetField(field_AnnexValue).StringValue();
                        }
                        Torravan.Desktop.Modules.Core.DisplayFormat.IFormattedCfgACDQueue dfcfgQ =
                            res.DisplayObject as Torravan.Desktop.Modules.Core.DisplayFormat.IFormattedCfgACDQueue;
                        if (dfcfgQ != null)
                        {
                            dfcfgQ.AnnexValue = sAnnexValue;
                        }
                        PopulateRecentData(doc, res);
                    }
                }
                else
                {
                    res = GetACDQueueFromDoc(doc);
                    if (res != null)
                        hashPerson[sKey] = res;
                }
            }

            if (res != null)
            {
                log.DebugFormat("{0} GetConfigACDQueue end {1}", Name, res.ToString());
                return res;
            }
            else
            {
                log.ErrorFormat("{0} GetConfigACDQueue NoBody end for Doc:{1}", Name, DocToLogString(doc));
            }
            return res;
        }

        /// <summary>
        /// Cache flow for routing points. The annex value is updated through
        /// IFormattedCfgRoutingPoint only when the cached display object is of that kind.
        /// </summary>
        protected IObjectTC GetConfigRoutingPoint(Document doc)
        {
            log.DebugFormat("{0} GetConfigRoutingPoint begin {1}", Name, DocToLogString(doc));
            IObjectTC res = null;

            string sKey = GetIndex(doc);
            if (!string.IsNullOrEmpty(sKey))
            {
                if (hashPerson.ContainsKey(sKey))
                {
                    res = hashPerson[sKey] as IObjectTC;
                    if (res != null)
                    {
                        string sAnnexValue = "";
                        if (doc.GetField(field_AnnexValue) != null)
                        {
                            sAnnexValue = doc.GetField(field_AnnexValue).StringValue();
                        }
                        Torravan.Desktop.Modules.Core.DisplayFormat.IFormattedCfgRoutingPoint dfcfgRP =
                            res.DisplayObject as Torravan.Desktop.Modules.Core.DisplayFormat.IFormattedCfgRoutingPoint;
                        if (dfcfgRP != null)
                        {
                            dfcfgRP.AnnexValue = sAnnexValue;
                        }
                        PopulateRecentData(doc, res);
                    }
                }
                else
                {
                    res = GetRoutingPointFromDoc(doc);
                    if (res != null)
                        hashPerson[sKey] = res;
                }
            }

            if (res != null)
            {
                log.DebugFormat("{0} GetConfigRoutingPoint end {1}", Name, res.ToString());
                return res;
            }
            else
            {
                log.ErrorFormat("{0} GetConfigRoutingPoint NoBody end for Doc:{1}", Name, DocToLogString(doc));
            }
            return res;
        }

        /// <summary>
        /// Cache flow for skills; the refreshed annex value goes through the IFormattedfgSkill
        /// display object.
        /// </summary>
        protected IObjectTC GetConfigSkill(Document doc)
        {
            log.DebugFormat("{0} GetConfigSkill begin {1}", Name, DocToLogString(doc));
            IObjectTC res = null;

            string sKey = GetIndex(doc);
            if (!string.IsNullOrEmpty(sKey))
            {
                if (hashPerson.ContainsKey(sKey))
                {
                    res = hashPerson[sKey] as IObjectTC;
                    if (res != null)
                    {
                        string sAnnexValue = "";
                        if (doc.GetField(field_AnnexValue) != null)
                        {
                            sAnnexValue = doc.GetField(field_AnnexValue).StringValue();
                        }
                        Torravan.Desktop.Modules.Core.DisplayFormat.IFormattedfgSkill dfcfgS =
                            res.DisplayObject as Torravan.Desktop.Modules.Core.DisplayFormat.IFormattedfgSkill;
                        if (dfcfgS != null)
                        {
                            dfcfgS.AnnexValue = sAnnexValue;
                        }
                        PopulateRecentData(doc, res);
                    }
                }
                else
                {
                    res = GetSkillFromDoc(doc);
                    if (res != null)
                        hashPerson[sKey] = res;
                }
            }

            if (res != null)
            {
                log.DebugFormat("{0} GetConfigSkill end {1}", Name, res.ToString());
                return res;
            }
            else
            {
                log.ErrorFormat("{0} GetConfigSkill NoBody end for Doc:{1}", Name, DocToLogString(doc));
            }
            return res;
        }

        /// <summary>
        /// Cache flow for agent groups, refreshing the annex through IFormattedCfgAgentGroup before
        /// the recent data.
        /// </summary>
        protected IObjectTC GetConfigAgentGroup(Document doc)
        {
            log.DebugFormat("{0} GetConfigAgentGroup begin {1}", Name, DocToLogString(doc));
            IObjectTC res = null;

            string sKey = GetIndex(doc);
            if (!string.IsNullOrEmpty(sKey))
            {
                if (hashPerson.ContainsKey(sKey))
                {
                    res = hashPerson[sKey] as IObjectTC;
                    if (res != null)
                    {
                        string sAnnexValue = "";
                        if (doc.GetField(field_AnnexValue) != null)
                        {
                            sAnnexValue = doc.GetField(field_AnnexValue).StringValue();
                        }
                        Torravan.Desktop.Modules.Core.DisplayFormat.IFormattedCfgAgentGroup dfcfgAG =
                            res.DisplayObject as Torravan.Desktop.Modules.Core.DisplayFormat.IFormattedCfgAgentGroup;
                        if (dfcfgAG != null)
                        {
                            dfcfgAG.AnnexValue = sAnnexValue;
                        }
                        PopulateRecentData(doc, res);
                    }
                }
                else
                {
                    res = GetAgentGroupFromDoc(doc);
                    if (res != null)
                        hashPerson[sKey] = res;
                }
            }

            if (res != null)
            {
                log.DebugFormat("{0} GetConfigAgentGroup end {1}", Name, res.ToString());
                return res;
            }
            else
            {
                log.ErrorFormat("{0} GetConfigAgentGroup NoBody end for Doc:{1}", Name, DocToLogString(doc));
            }
            return res;
        }

        /// <summary>
        /// Cache flow for custom contacts. A hit refreshes recent data only, so phone and email
        /// media keep the values from the first build.
        /// </summary>
        protected IObjectTC GetCustomContact(Document doc)
        {
            log.DebugFormat("{0} GetCustomContact begin {1}", Name, DocToLogString(doc));
            IObjectTC res = null;

            string sKey = GetIndex(doc);
            if (!string.IsNullOrEmpty(sKey))
            {
                if (hashPerson.ContainsKey(sKey))
                {
                    res = hashPerson[sKey] as IObjectTC;
                    if (res != null)
                    {
                        PopulateRecentData(doc, res);
                    }
                }
                else
                {
                    res = GetCustomContactFromDoc(doc);
                    if (res != null)
                        hashPerson[sKey] = res;
                }
            }

            if (res != null)
            {
                log.DebugFormat("{0} GetCustomContact end {1}", Name, res.ToString());
                return res;
            }
            else
            {
                log.ErrorFormat("{0} GetCustomContact NoBody end for Doc:{1}", Name, DocToLogString(doc));
            }
            return res;
        }

        /// <summary>
        /// Category goes in as a string, and CorporateCategories stays null when the field is
        /// absent; a present but empty field gives an empty list, so both cases reach
        /// MergeCategories differently.
        /// </summary>
        protected void MergeCategories(IObjectTC objectTC, Document doc)
        {
            string sCategory = "";
            Field categoryField = doc.GetField(field_Category);
            if (categoryField != null)
            {
                sCategory = categoryField.StringValue();
            }
            ListCategory CorporateCategories = null;
            if (doc.GetField(field_CorporateCategories) != null)
            {
                string sCorporateCategories = doc.GetField(field_CorporateCategories).StringValue();
                CorporateCategories = new ListCategory();
                if (!string.IsNullOrEmpty(sCorporateCategories))
                {
                    // Splitting keeps empty pieces, so "a;;b" or a trailing ';' adds a category
                    // with an empty name.
                    if (sCorporateCategories.Contains(";"))
                    {
                        // Example: "Sales;Support" gives two categories, Sales and Support, each
                        // paired with true.
                        string[] arrCC = sCorporateCategories.Split(new char[] { ';' });
                        foreach (string sCC in arrCC)
                        {
                            CorporateCategories.Add(new Category(new KeyValuePair<string, bool>(sCC, true)));
                        }
                    }
                    else
                    {
                        CorporateCategories.Add(new Category(new KeyValuePair<string, bool>(sCorporateCategories, true)));
                    }
                }
            }

            objectTC.MergeCategories(sCategory, CorporateCategories);
        }

        /// <summary>
        /// Cache flow for contacts. A hit does not call the contact object manager again, so custom
        /// attributes stay as they were first translated.
        /// </summary>
        protected IObjectTC GetContact(Document doc)
        {
            log.DebugFormat("{0} GetContact begin {1}", Name, DocToLogString(doc));
            IObjectTC res = null;

            string sKey = GetIndex(doc);
            if (!string.IsNullOrEmpty(sKey))
            {
                if (hashPerson.ContainsKey(sKey))
                {
                    res = hashPerson[sKey] as IObjectTC;
                    if (res != null)
                    {
                        PopulateRecentData(doc, res);
                    }
                }
                else
                {
                    res = GetContactFromDoc(doc);
                    if (res != null)
                        hashPerson[sKey] = res;
                }
            }

            if (res != null)
            {
                log.DebugFormat("{0} GetContact end {1}", Name, res.ToString());
                return res;
            }
            else
            {
                log.ErrorFormat("{0} GetContact NoBody end for Doc:{1}", Name, DocToLogString(doc));
            }
            return res;
        }

        /// <summary>
        /// Enumerating a Hashtable yields DictionaryEntry values, not the stored objects.
        /// </summary>
        public void emptyCache()
        {
            foreach (object val in hashPerson)
            {
                ObjectTC objTC = val as ObjectTC;
                if (objTC != null)
                {
                    objTC.Destroy();
                }
            }
            // Clearing the table makes every later lookup rebuild its object from the document.
            hashPerson.Clear();
        }

        /// <summary>
        /// Does nothing until a writer has been set; records added with AddRecordWithOutCommit are
        /// not committed before this is called.
        /// </summary>
        public void Commit()
        {
            if (MyWriter != null)
            {
                // After this, a new searcher on MyDirectory, such as the ones LuceneToKVList and
                // GetDocumentById open, sees the added documents.
                MyWriter.Commit();
            }
        }

        /// <summary>
        /// Routes a record to the adder for its type by case-insensitive name; an unknown type is
        /// logged with the parser name and false is returned, and nothing is added.
        /// </summary>
        public virtual bool AddRecordWithOutCommit(Dictionary<string, string> record, string recordType, string parser)
        {
            // Stays true for each known type, also when the chosen adder does nothing. An
            // exception from an adder is not caught here and reaches the caller.
            bool bRes = true;
            // The tests run in order and the first match wins. A null recordType equals no name,
            // because String.Compare orders null before every string, so it ends in the unknown
            // branch and returns false.
            if (string.Compare(recordType, "cfgPerson", true) == 0)
            {
                AddConfigContactRecord(record);
            }
            else if (string.Compare(recordType, "cfgQueue", true) == 0)
            {
                AddConfigQueueRecord(record);
            }
            else if (string.Compare(recordType, "cfgInteractionQueue", true) == 0)
            {
                AddConfigInteractionQueueRecord(record);
            }
            else if (string.Compare(recordType, "cfgRoutingPoint", true) == 0)
            {
                AddConfigRoutingPointRecord(record);
            }
            else if (string.Compare(recordType, "cfgSkill", true) == 0)
            {
                AddConfigSkillRecord(record);
            }
            else if (string.Compare(recordType, "cfgAgentGroup", true) == 0)
            {
                AddConfigAgentGroupRecord(record);
            }
            else if (string.Compare(recordType, "customcontact", true) == 0 ||
                     string.Compare(recordType, "customContact", true) == 0)
            {
                // The base AddCustomContactRecord adds nothing, so unless a derived class
                // overrides it, a custom contact is reported as added with true but is not
                // indexed.
                AddCustomContactRecord(record);
            }
            else if (string.Compare(recordType, "contact", true) == 0)
            {
                // Plain contacts go to AddContactRecord, the only adder this class implements
                // itself.
                AddContactRecord(record);
            }
            else
            {
                // The parser name only labels the warning; it plays no part in choosing the adder.
                log.WarnFormat("{0} AddRecord Unknown object:'{1}'", parser, recordType);
                bRes = false;
            }
            return bRes;
        }

        protected virtual void AddCustomContactRecord(Dictionary<string, string> record)
        {
        }

        /// <summary>
        /// Every base contact attribute is stored and analysed for search; the extra attributes
        /// named by the contact object manager are stored but not indexed, so they can be read back
        /// but not searched.
        /// </summary>
        protected virtual void AddContactRecord(Dictionary<string, string> record)
        {
            log.DebugFormat("{0} AddContactRecord begin", Name);
            // One document per record, with fields added in ContactAttributes order.
            Document doc = new Document();
            {
                int i;
                string sValue;
                for (i = 0; i < ContactAttributes.Length; i++)
                {
                    sValue = "";
                    // Missing or null values are skipped, so a document carries only the fields
                    // the record actually holds.
                    if (record.TryGetValue(ContactAttributes[i], out sValue) && sValue != null)
                    {
                        // Store.YES keeps the text so LuceneToKVList and GetContactFromDoc can
                        // read it back; ANALYZED splits it into the terms the wildcard clauses
                        // match.
                        doc.Add(new Field(ContactAttributes[i], sValue, Field.Store.YES, Field.Index.ANALYZED));
                    }
                }
                {
                    // Attribute keys are built with the manager's ContactAttributeFormat, so the
                    // record has to use the same formatted names for those values to be found.
                    string[] attrs = teamComContactObjectManager.GetRequestContactAttributes(null);
                    // A null array from the manager means there are no extra attributes, and the
                    // document holds the base fields only.
                    if (attrs != null)
                    {
                        string teamComAttrName;
                        string teamComAttrValue;
                        foreach (string attr in attrs)
                        {
                            // The manager's format applied to the attribute name gives one string
                            // that is both the key looked up in the record and the name of the
                            // stored field.
                            teamComAttrName = string.Format(teamComContactObjectManager.ContactAttributeFormat, attr);
                            teamComAttrValue = "";
                            if (record.TryGetValue(teamComAttrName, out teamComAttrValue) && teamComAttrValue != null)
                            {
                                // Index.NO keeps the value stored but gives it no terms, so no
                                // clause built by GetParsedQuerywc can match it.
                                doc.Add(new Field(teamComAttrName, teamComAttrValue, Field.Store.YES, Field.Index.NO));
                            }
                        }
                    }
                }
                // The document is only added to the writer; it is not searchable by a new reader
                // until Commit is called.
                MyWriter.AddDocument(doc);
                log.DebugFormat("{0} AddContactRecord end", Name);
            }
        }

        /// <summary>
        /// Builds a fresh object for the document by its type without using the cache; the tests
        /// ignore case and an unknown type returns null after an error log.
        /// </summary>
        protected IObjectTC GetDocAsObjectTC(Document doc)
        {
            // Each type test runs on its own and at most one can match. The cache is neither read
            // nor filled, so every call returns a new object.
            IObjectTC objTC = null;
            string sType = "";
            try
            {
                // A document without ContactType leaves sType as "", matches no test and returns
                // null after the error log.
                if (doc.GetField(field_ContactType) != null)
                {
                    sType = doc.GetField(field_ContactType).StringValue();
                }
                if (string.Compare(sType, "cfgPerson", true) == 0)
                {
                    objTC = GetAgentFromDoc(doc);
                }
                if (string.Compare(sType, "cfgInteractionQueue", true) == 0)
                {
                    objTC = GetInteractionQueueFromDoc(doc);
                }
                if (string.Compare(sType, "cfgQueue", true) == 0)
                {
                    objTC = GetACDQueueFromDoc(doc);
                }
                if (string.Compare(sType, "cfgRoutingPoint", true) == 0)
                {
                    objTC = GetRoutingPointFromDoc(doc);
                }
                if (string.Compare(sType, "cfgSkill", true) == 0)
                {
                    objTC = GetSkillFromDoc(doc);
                }
                if (string.Compare(sType, "cfgAgentGroup", true) == 0)
                {
                    objTC = GetAgentGroupFromDoc(doc);
                }
                if (string.Compare(sType, "customcontact", true) == 0 ||
                     string.Compare(sType, "customcontact", true) == 0)
                {
                    objTC = GetCustomContactFromDoc(doc);
                }
                if (string.Compare(sType, "contact", true) == 0)
                {
                    objTC = GetContactFromDoc(doc);
                }
                if (objTC == null)
                {
                    log.Error("Unknown objectTC record");
                }
            }
            catch (ArgumentException ex)
            {
                // Only an ArgumentException from a builder is caught and logged; any other
                // exception reaches the caller.
                log.Error("GetDocAsObjectTC Exception", ex);
            }
            return objTC;
        }


        /// <summary>
        /// Callback of the ConfigParser-based parsing of CME objects
        /// Creates an agent object out of the Document
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        protected IObjectTC GetAgentFromDoc(Document doc)
        {
            // A failure while writing the begin log is caught so that a log problem does not stop
            // the object from being built.
            try
            {
                log.DebugFormat("{0} GetAgentFromDoc begin {1}", Name, DocToLogString(doc));
            }
            catch (Exception ex)
            {
                log.DebugFormat("GetAgentFromDoc begin -- Exception: {0}", ex.Message);
            }
            IObjectTC res = null;

            // Every value defaults to "" and stays so when the document lacks the field.
            // CorporateCategories stays null unless the field exists.
            string sContactType = "";
            string sDBID = "";
            string sEmailAddress = "";
            string sEmployeeID = "";
            string sExternalID = "";
            string sFirstName = "";
            string sLastName = "";
            string sPhoneNumber = "";
            string sUserName = "";
            ListCategory CorporateCategories = null;
            string sTenantName = "";
            string sTenantPassword = "";
            string sCategory = "";
            string sDateTime = "";
            string sLevelType = "";
            string sLevelDBID = "";

            // Only the names in ConfigContactAttributes are read, one GetField call each;
            // PhoneNumber or AnnexValue on a person document is ignored.
            foreach (string name in ConfigContactAttributes)
            {
                Field field = doc.GetField(name);
                if (field != null)
                {
                    switch (name)
                    {
                        case field_ContactType:
                            sContactType = field.StringValue();
                            break;
                        case field_DBID:
                            sDBID = field.StringValue();
                            break;
                        case field_LevelType:
                            sLevelType = field.StringValue();
                            break;
                        case field_LevelDBID:
                            sLevelDBID = field.StringValue();
                            break;
                        case field_DateTime:
                            sDateTime = field.StringValue();
                            break;
                        case field_Category:
                            sCategory = field.StringValue();
                            break;
                        case field_EmailAddress:
                            sEmailAddress = field.StringValue();
                            break;
                        case field_EmployeeID:
                            sEmployeeID = field.StringValue();
                            break;
                        case field_ExternalID:
                            sExternalID = field.StringValue();
                            break;
                        case field_FirstName:
                            sFirstName = field.StringValue();
                            break;
                        case field_LastName:
                            sLastName = field.StringValue();
                            break;
                        // Agents store their numbers in "Phones", not the "PhoneNumber" field that
                        // contacts use.
                        case field_Phones:
                            sPhoneNumber = field.StringValue();
                            break;
                        case field_TenantName:
                            sTenantName = field.StringValue();
                            break;
                        case field_TenantPassword:
                            sTenantPassword = field.StringValue();
                            break;
                        case field_UserName:
                            sUserName = field.StringValue();
                            break;
                        case field_CorporateCategories:
                            string sCorporateCategories = field.StringValue();
                            CorporateCategories = new ListCategory();
                            // A present but empty field gives an empty list rather than null.
                            // Splitting on ';' keeps empty pieces, so "A;" gives categories "A"
                            // and "".
                            if (!string.IsNullOrEmpty(sCorporateCategories))
                            {
                                if (sCorporateCategories.Contains(";"))
                                {
                                    string[] arrCC = sCorporateCategories.Split(new char[] { ';' });
                                    foreach (string sCC in arrCC)
                                    {
                                        CorporateCategories.Add(new Category(new KeyValuePair<string, bool>(sCC, true)));
                                    }
                                }
                                else
                                {
                                    CorporateCategories.Add(new Category(new KeyValuePair<string, bool>(sCorporateCategories, true)));
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
            }

            // The agent is created from string values with no parsing here; missing fields arrive
            // as empty strings, and CorporateCategories may be null.
            res = new Agent(container, sDBID, sLevelType, sLevelDBID, sCategory, CorporateCategories, "",
                            sDateTime, sFirstName, sLastName, sUserName, sPhoneNumber, sEmailAddress,
                            sEmployeeID, sExternalID, sTenantName, sTenantPassword, agent);
            // Recent data is applied after construction, so it comes from the document whatever
            // the constructor set.
            PopulateRecentData(doc, res);

            log.DebugFormat("{0} GetAgentFromDoc end {1}", Name, res.ToString());
            return res;
        }

        /// <summary>
        /// Callback of the ConfigParser-based parsing of CME objects
        /// Creates a InteractionQueue object out of the Document
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        protected IObjectTC GetInteractionQueueFromDoc(Document doc)
        {
            try
            {
                log.DebugFormat("{0} GetInteractionQueueFromDoc begin {1}", Name, DocToLogString(doc));
            }
            catch (Exception ex)
            {
                log.DebugFormat("GetInteractionQueueFromDoc begin -- Exception: {0}", ex.Message);
            }
            IObjectTC res = null;

            string sContactType = "";
            if (doc.GetField(field_ContactType) != null)
            {
                sContactType = doc.GetField(field_ContactType).StringValue();
            }
            string sDBID = "";
            if (doc.GetField(field_DBID) != null)
            {
                sDBID = doc.GetField(field_DBID).StringValue();
            }

            Field categoryField = doc.GetField(field_Category);
            string sCategory = "";
            if (categoryField != null)
            {
                sCategory = categoryField.StringValue();
            }
            ListCategory CorporateCategories = null;
            if (doc.GetField(field_CorporateCategories) != null)
            {
                string sCorporateCategories = doc.GetField(field_CorporateCategories).StringValue();
                CorporateCategories = new ListCategory();
                if (!string.IsNullOrEmpty(sCorporateCategories))
                {
                    if (sCorporateCategories.Contains(";"))
                    {
                        string[] arrCC = sCorporateCategories.Split(new char[] { ';' });
                        foreach (string sCC in arrCC)
                        {
                            CorporateCategories.Add(new Category(new KeyValuePair<string, bool>(sCC, true)));
                        }
                    }
                    else
                    {
                        CorporateCategories.Add(new Category(new KeyValuePair<string, bool>(sCorporateCategories, true)));
                    }
                }
            }

            // Name, MediaList, the tenant fields, DisplayName and AnnexValue each fall back to ""
            // when their field is missing.
            string sName = "";
            if (doc.GetField(field_Name) != null)
            {
                sName = doc.GetField(field_Name).StringValue();
            }
            string sMediaList = "";
            if (doc.GetField(field_MediaList) != null)
            {
                sMediaList = doc.GetField(field_MediaList).StringValue();
            }
            string sTenantName = "";
            if (doc.GetField(field_TenantName) != null)
            {
                sTenantName = doc.GetField(field_TenantName).StringValue();
            }
            string sTenantPassword = "";
            if (doc.GetField(field_TenantPassword) != null)
            {
                sTenantPassword = doc.GetField(field_TenantPassword).StringValue();
            }
            string sDisplayName = "";
            if (doc.GetField(field_DisplayName) != null)
            {
                sDisplayName = doc.GetField(field_DisplayName).StringValue();
            }
            string sAnnexValue = "";
            if (doc.GetField(field_AnnexValue) != null)
            {
                sAnnexValue = doc.GetField(field_AnnexValue).StringValue();
            }

            // The constructor gets the display name and media list as stored text, and the annex
            // value last.
            res = new InteractionQueue(container, sDBID, sCategory, sName, sMediaList,
                sTenantName, sTenantPassword, sDisplayName, agent, sAnnexValue);
            PopulateRecentData(doc, res);
            log.DebugFormat("{0} GetInteractionQueueFromDoc end {1}", Name, res.ToString());
            return res;
        }

        /// <summary>
        /// Callback of the ConfigParser-based parsing of CME objects
        /// Creates a ACDQueue object out of the Document
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        protected IObjectTC GetACDQueueFromDoc(Document doc)
        {
            try
            {
                log.DebugFormat("{0} GetACDQueueFromDoc begin {1}", Name, DocToLogString(doc));
            }
            catch (Exception ex)
            {
                log.DebugFormat("GetACDQueueFromDoc begin -- Exception: {0}", ex.Message);
            }
            IObjectTC res = null;

            string sContactType = "";
            if (doc.GetField(field_ContactType) != null)
            {
                sContactType = doc.GetField(field_ContactType).StringValue();
            }
            string sDBID = "";
            if (doc.GetField(field_DBID) != null)
            {
                sDBID = doc.GetField(field_DBID).StringValue();
            }

            Field categoryField = doc.GetField(field_Category);
            string sCategory = "";
            if (categoryField != null)
            {
                sCategory = categoryField.StringValue();
            }
            ListCategory CorporateCategories = null;
            if (doc.GetField(field_CorporateCategories) != null)
            {
                string sCorporateCategories = doc.GetField(field_CorporateCategories).StringValue();
                CorporateCategories = new ListCategory();
                if (!string.IsNullOrEmpty(sCorporateCategories))
                {
                    if (sCorporateCategories.Contains(";"))
                    {
                        string[] arrCC = sCorporateCategories.Split(new char[] { ';' });
                        foreach (string sCC in arrCC)
                        {
                            CorporateCategories.Add(new Category(new KeyValuePair<string, bool>(sCC, true)));
                        }
                    }
                    else
                    {
                        CorporateCategories.Add(new Category(new KeyValuePair<string, bool>(sCorporateCategories, true)));
                    }
                }
            }

            // Number, Name, Location and the tenant fields come straight from stored text, "" when
            // absent.
            string sNumber = "";
            if (doc.GetField(field_Number) != null)
            {
                sNumber = doc.GetField(field_Number).StringValue();
            }
            string sName = "";
            if (doc.GetField(field_Name) != null)
            {
                sName = doc.GetField(field_Name).StringValue();
            }
            string sLocation = "";
            if (doc.GetField(field_Location) != null)
            {
                sLocation = doc.GetField(field_Location).StringValue();
            }
            string sTenantName = "";
            if (doc.GetField(field_TenantName) != null)
            {
                sTenantName = doc.GetField(field_TenantName).StringValue();
            }
            string sTenantPassword = "";
            if (doc.GetField(field_TenantPassword) != null)
            {
                sTenantPassword = doc.GetField(field_TenantPassword).StringValue();
            }
            string sAnnexValue = "";
            if (doc.GetField(field_AnnexValue) != null)
            {
                sAnnexValue = doc.GetField(field_AnnexValue).StringValue();
            }

            // Unlike the skill and agent group builders, no level type, level DBID or date time is
            // read for queues.
            res = new ACDQueue(container, sDBID, sCategory, CorporateCategories, "", 
                sNumber, sName, sLocation, sTenantName, sTenantPassword, agent, sAnnexValue);
            PopulateRecentData(doc, res);
            // The end of this method is logged with the word "begin".
            log.DebugFormat("{0} GetACDQueueFromDoc begin {1}", Name, res.ToString());
            return res;
        }

        protected IObjectTC GetRoutingPointFromDoc(Document doc)
        {
            try
            {
                log.DebugFormat("{0} GetRoutingPointFromDoc begin {1}", Name, DocToLogString(doc));
            }
            catch (Exception ex)
            {
                log.DebugFormat("GetRoutingPointFromDoc begin -- Exception: {0}", ex.Message);
            }
            IObjectTC res = null;

            string sContactType = "";
            if (doc.GetField(field_ContactType) != null)
            {
                sContactType = doc.GetField(field_ContactType).StringValue();
            }
            string sDBID = "";
            if (doc.GetField(field_DBID) != null)
            {
                sDBID = doc.GetField(field_DBID).StringValue();
            }

            string sCategory = "";
            Field categoryField = doc.GetField(field_Category);
            if (categoryField != null)
            {
                sCategory = categoryField.StringValue();
            }
            ListCategory CorporateCategories = null;
            if (doc.GetField(field_CorporateCategories) != null)
            {
                string sCorporateCategories = doc.GetField(field_CorporateCategories).StringValue();
                CorporateCategories = new ListCategory();
                if (!string.IsNullOrEmpty(sCorporateCategories))
                {
                    if (sCorporateCategories.Contains(";"))
                    {
                        string[] arrCC = sCorporateCategories.Split(new char[] { ';' });
                        foreach (string sCC in arrCC)
                        {
                            CorporateCategories.Add(new Category(new KeyValuePair<string, bool>(sCC, true)));
                        }
                    }
                    else
                    {
                        CorporateCategories.Add(new Category(new KeyValuePair<string, bool>(sCorporateCategories, true)));
                    }
                }
            }

            string sNumber = "";
            if (doc.GetField(field_Number) != null)
            {
                sNumber = doc.GetField(field_Number).StringValue();
            }
            string sName = "";
            if (doc.GetField(field_Name) != null)
            {
                sName = doc.GetField(field_Name).StringValue();
            }
            string sLocation = "";
            if (doc.GetField(field_Location) != null)
            {
                sLocation = doc.GetField(field_Location).StringValue();
            }
            string sTenantName = "";
            if (doc.GetField(field_TenantName) != null)
            {
                sTenantName = doc.GetField(field_TenantName).StringValue();
            }
            string sTenantPassword = "";
            if (doc.GetField(field_TenantPassword) != null)
            {
                sTenantPassword = doc.GetField(field_TenantPassword).StringValue();
            }
            string sAnnexValue = "";
            if (doc.GetField(field_AnnexValue) != null)
            {
                sAnnexValue = doc.GetField(field_AnnexValue).StringValue();
            }

            // Routing points are built from the same fields as queues: number, name, location,
            // tenant data and annex value.
            res = new RoutingPoint(container, sDBID, sCategory, CorporateCategories, "", 
                sNumber, sName, sLocation, sTenantName, sTenantPassword, agent, sAnnexValue);
            PopulateRecentData(doc, res);
            log.DebugFormat("{0} GetRoutingPointFromDoc  end {1}", Name, res.ToString(), Name);
            return res;
        }

        protected IObjectTC GetSkillFromDoc(Document doc)
        {
            try
            {
                log.DebugFormat("{0} GetSkillFromDoc begin {1}", Name, DocToLogString(doc));
            }
            catch (Exception ex)
            {
                log.DebugFormat("GetSkillFromDoc begin -- Exception: {0}", ex.Message);
            }
            IObjectTC res = null;

            string sContactType = "";
            if (doc.GetField(field_ContactType) != null)
            {
                sContactType = doc.GetField(field_ContactType).StringValue();
            }
            string sDBID = "";
            if (doc.GetField(field_DBID) != null)
            {
                sDBID = doc.GetField(field_DBID).StringValue();
            }

            Field categoryField = doc.GetField(field_Category);
            string sCategory = "";
            if (categoryField != null)
            {
                sCategory = categoryField.StringValue();
            }
            ListCategory CorporateCategories = null;
            if (doc.GetField(field_CorporateCategories) != null)
            {
                string sCorporateCategories = doc.GetField(field_CorporateCategories).StringValue();
                CorporateCategories = new ListCategory();
                if (!string.IsNullOrEmpty(sCorporateCategories))
                {
                    if (sCorporateCategories.Contains(";"))
                    {
                        string[] arrCC = sCorporateCategories.Split(new char[] { ';' });
                        foreach (string sCC in arrCC)
                        {
                            CorporateCategories.Add(new Category(new KeyValuePair<string, bool>(sCC, true)));
                        }
                    }
                    else
                    {
                        CorporateCategories.Add(new Category(new KeyValuePair<string, bool>(sCorporateCategories, true)));
                    }
                }
            }


            // Skills, unlike queues, also read the date time and owner level fields and pass them
            // to the constructor.
            Field dateTimeField = doc.GetField(field_DateTime);
            string sDateTime = "";
            if (dateTimeField != null)
            {
                sDateTime = dateTimeField.StringValue();
            }
            Field levelTypeField = doc.GetField(field_LevelType);
            string sLevelType = "";
            if (levelTypeField != null)
            {
                sLevelType = levelTypeField.StringValue();
            }
            Field levelDBIDField = doc.GetField(field_LevelDBID);
            string sLevelDBID = "";
            if (levelDBIDField != null)
            {
                sLevelDBID = levelDBIDField.StringValue();
            }
            string sName = "";
            if (doc.GetField(field_Name) != null)
            {
                sName = doc.GetField(field_Name).StringValue();
            }
            string sAnnexValue = "";
            if (doc.GetField(field_AnnexValue) != null)
            {
                sAnnexValue = doc.GetField(field_AnnexValue).StringValue();
            }

            res = new Skill(container, sDBID, sLevelType, sLevelDBID,
                    sCategory, CorporateCategories, "",
                    sDateTime, sName, agent, sAnnexValue);
            PopulateRecentData(doc, res);
            log.DebugFormat("{0} GetSkillFromDoc end {1}", Name, res.ToString());
            return res;
        }

        protected IObjectTC GetAgentGroupFromDoc(Document doc)
        {
            try
            {
                log.DebugFormat("{0} GetAgentGroupFromDoc begin {1}", Name, DocToLogString(doc));
            }
            catch (Exception ex)
            {
                log.DebugFormat("GetAgentGroupFromDoc begin -- Exception: {0}", ex.Message);
            }
            IObjectTC res = null;

            string sContactType = "";
            if (doc.GetField(field_ContactType) != null)
            {
                sContactType = doc.GetField(field_ContactType).StringValue();
            }
            string sDBID = "";
            if (doc.GetField(field_DBID) != null)
            {
                sDBID = doc.GetField(field_DBID).StringValue();
            }

            Field categoryField = doc.GetField(field_Category);
            string sCategory = "";
            if (categoryField != null)
            {
                sCategory = categoryField.StringValue();
            }
            ListCategory CorporateCategories = null;
            if (doc.GetField(field_CorporateCategories) != null)
            {
                string sCorporateCategories = doc.GetField(field_CorporateCategories).StringValue();
                CorporateCategories = new ListCategory();
                if (!string.IsNullOrEmpty(sCorporateCategories))
                {
                    if (sCorporateCategories.Contains(";"))
                    {
                        string[] arrCC = sCorporateCategories.Split(new char[] { ';' });
                        foreach (string sCC in arrCC)
                        {
                            CorporateCategories.Add(new Category(new KeyValuePair<string, bool>(sCC, true)));
                        }
                    }
                    else
                    {
                        CorporateCategories.Add(new Category(new KeyValuePair<string, bool>(sCorporateCategories, true)));
                    }
                }
            }

            Field dateTimeField = doc.GetField(field_DateTime);
            string sDateTime = "";
            if (dateTimeField != null)
            {
                sDateTime = dateTimeField.StringValue();
            }
            Field levelTypeField = doc.GetField(field_LevelType);
            string sLevelType = "";
            if (levelTypeField != null)
            {
                sLevelType = levelTypeField.StringValue();
            }
            Field levelDBIDField = doc.GetField(field_LevelDBID);
            string sLevelDBID = "";
            if (levelDBIDField != null)
            {
                sLevelDBID = levelDBIDField.StringValue();
            }
            string sName = "";
            if (doc.GetField(field_Name) != null)
            {
                sName = doc.GetField(field_Name).StringValue();
            }
            // Agent groups add tenant name and password to the fields a skill uses.
            string sTenantName = "";
            if (doc.GetField(field_TenantName) != null)
            {
                sTenantName = doc.GetField(field_TenantName).StringValue();
            }
            string sTenantPassword = "";
            if (doc.GetField(field_TenantPassword) != null)
            {
                sTenantPassword = doc.GetField(field_TenantPassword).StringValue();
            }
            string sAnnexValue = "";
            if (doc.GetField(field_AnnexValue) != null)
            {
                sAnnexValue = doc.GetField(field_AnnexValue).StringValue();
            }
            res = new AgentGroup(container, sDBID, sLevelType, sLevelDBID, 
                    sCategory, CorporateCategories, "", 
                    sDateTime, sName, sTenantName, sTenantPassword, agent, sAnnexValue);
            PopulateRecentData(doc, res);
            log.DebugFormat("{0} GetAgentGroupFromDoc end {1}", Name, res.ToString());
            return res;
        }

        protected IObjectTC GetCustomContactFromDoc(Document doc)
        {
            try
            {
                log.DebugFormat("{0} GetCustomContactFromDoc begin {1}", Name, DocToLogString(doc));
            }
            catch (Exception ex)
            {
                log.DebugFormat("GetCustomContactFromDoc begin -- Exception: {0}", ex.Message);
            }
            IObjectTC res = null;

            string sContactType = "";
            if (doc.GetField(field_ContactType) != null)
            {
                sContactType = doc.GetField(field_ContactType).StringValue();
            }
            string sDBID = "";
            if (doc.GetField(field_DBID) != null)
            {
                sDBID = doc.GetField(field_DBID).StringValue();
            }

            Field categoryField = doc.GetField(field_Category);
            string sCategory = "";
            if (categoryField != null)
            {
                sCategory = categoryField.StringValue();
            }
            ListCategory CorporateCategories = null;
            if (doc.GetField(field_CorporateCategories) != null)
            {
                string sCorporateCategories = doc.GetField(field_CorporateCategories).StringValue();
                CorporateCategories = new ListCategory();
                if (!string.IsNullOrEmpty(sCorporateCategories))
                {
                    if (sCorporateCategories.Contains(";"))
                    {
                        string[] arrCC = sCorporateCategories.Split(new char[] { ';' });
                        foreach (string sCC in arrCC)
                        {
                            CorporateCategories.Add(new Category(new KeyValuePair<string, bool>(sCC, true)));
                        }
                    }
                    else
                    {
                        CorporateCategories.Add(new Category(new KeyValuePair<string, bool>(sCorporateCategories, true)));
                    }
                }
            }

            Field dateTimeField = doc.GetField(field_DateTime);
            string sDateTime = "";
            if (dateTimeField != null)
            {
                sDateTime = dateTimeField.StringValue();
            }
            Field levelTypeField = doc.GetField(field_LevelType);
            string sLevelType = "";
            if (levelTypeField != null)
            {
                sLevelType = levelTypeField.StringValue();
            }
            Field levelDBIDField = doc.GetField(field_LevelDBID);
            string sLevelDBID = "";
            if (levelDBIDField != null)
            {
                sLevelDBID = levelDBIDField.StringValue();
            }
            string sFirstName = "";
            if (doc.GetField(field_FirstName) != null)
            {
                sFirstName = doc.GetField(field_FirstName).StringValue();
            }
            string sLastName = "";
            if (doc.GetField(field_LastName) != null)
            {
                sLastName = doc.GetField(field_LastName).StringValue();
            }
            // Only the first ';'-separated phone and email go to the constructor; the full lists
            // are added as media below.
            string sPhoneNumber = "";
            // The split array is kept so that every number can become a media entry after
            // construction.
            string[] arrPhoneNumber = null;
            if (doc.GetField(field_PhoneNumber) != null)
            {
                sPhoneNumber = doc.GetField(field_PhoneNumber).StringValue();
                // Example: "111;222" passes "111" to the constructor and both numbers to the media
                // loop.
                arrPhoneNumber = sPhoneNumber.Split(new char[] { ';' });
                if (arrPhoneNumber.Length > 0)
                {
                    sPhoneNumber = arrPhoneNumber[0];
                }
            }
            string sEmailAddress = "";
            string[] arrEmailAddress = null;
            if (doc.GetField(field_EmailAddress) != null)
            {
                sEmailAddress = doc.GetField(field_EmailAddress).StringValue();
                // Two ';'-joined addresses pass the first to the constructor and both to the media
                // loop, where each is checked.
                arrEmailAddress = sEmailAddress.Split(new char[] { ';' });
                if (arrEmailAddress.Length > 0)
                {
                    sEmailAddress = arrEmailAddress[0];
                }
            }

            // CustomContact is built without the container, unlike the other builders, and
            // receives only the first phone and first email.
            CustomContact customContact = new CustomContact(sDBID, sLevelType, sLevelDBID, sCategory, CorporateCategories, "",
                    sDateTime, sFirstName, sLastName, sPhoneNumber, agent, sEmailAddress);
            PopulateRecentData(doc, customContact);
            {
                int i;
                string sValue;
                // Media are cleared before the lists are added, so only the numbers and addresses
                // in the document are kept.
                customContact.Medias.Clear();
                if (arrPhoneNumber != null && arrPhoneNumber.Length  > 0)
                {
                    for (i = 0; i < arrPhoneNumber.Length; i++)
                    {
                        sValue = arrPhoneNumber[i];
                        // Blank entries from the split, such as after a trailing ';', are skipped
                        // once trimmed.
                        sValue = sValue.Trim();
                        if (!string.IsNullOrEmpty(sValue))
                        {
                            try
                            {
                                // Each phone number is offered for both voice and SMS; an
                                // ArgumentException from either skips the remaining media for that
                                // number only.
                                customContact.AddMedia(eMedia.Voice, field_PhoneNumber, sValue);
                                customContact.AddMedia(eMedia.Sms, field_PhoneNumber, sValue);
                            }
                            catch (ArgumentException ex)
                            {
                                log.WarnFormat("getCustomContact: the phone number is not valid: [{0}]. Exception: {1}", sValue, ex.ToString());
                            }
                        }
                    }
                }
                // Emptiness is checked before trimming here, so an entry of spaces becomes "" and
                // still goes to the email check, which decides whether it is kept.
                if (arrEmailAddress != null && arrEmailAddress.Length > 0)
                {
                    for (i = 0; i < arrEmailAddress.Length; i++)
                    {
                        sValue = arrEmailAddress[i];
                        if (!string.IsNullOrEmpty(sValue))
                        {
                            sValue = sValue.Trim();
                            // An address that fails this check is logged and left out of the
                            // contact's media.
                            if (MediaInfo.IsStringValidEmailAddress(sValue, new char[] { ',' }))
                            {
                                customContact.AddMedia(eMedia.Email, field_EmailAddress, sValue);
                            }
                            else
                            {
                                log.WarnFormat("getCustomContact: the email address is not valid: [{0}].", sValue);
                            }
                        }
                    }
                }
            }
            res = customContact;
            log.DebugFormat("{0} GetCustomContactFromDoc end {1}", Name, res.ToString());
            return res;
        }

        protected IObjectTC GetContactFromDoc(Document doc)
        {
            // This begin log is not wrapped in a try/catch, so an exception while building its
            // text reaches the caller.
            log.DebugFormat("{0} GetContactFromDoc begin {1}", Name, DocToLogString(doc));
            IObjectTC res = null;

            string sContactType = "";
            if (doc.GetField(field_ContactType) != null)
            {
                sContactType = doc.GetField(field_ContactType).StringValue();
            }
            string sDBID = "";
            if (doc.GetField(field_DBID) != null)
            {
                sDBID = doc.GetField(field_DBID).StringValue();
            }

            Field categoryField = doc.GetField(field_Category);
            string sCategory = "";
            if (categoryField != null)
            {
                sCategory = categoryField.StringValue();
            }
            ListCategory CorporateCategories = null;
            if (doc.GetField(field_CorporateCategories) != null)
            {
                string sCorporateCategories = doc.GetField(field_CorporateCategories).StringValue();
                CorporateCategories = new ListCategory();
                if (!string.IsNullOrEmpty(sCorporateCategories))
                {
                    if (sCorporateCategories.Contains(";"))
                    {
                        string[] arrCC = sCorporateCategories.Split(new char[] { ';' });
                        foreach (string sCC in arrCC)
                        {
                            CorporateCategories.Add(new Category(new KeyValuePair<string, bool>(sCC, true)));
                        }
                    }
                    else
                    {
                        CorporateCategories.Add(new Category(new KeyValuePair<string, bool>(sCorporateCategories, true)));
                    }
                }
            }


            // Recent data is applied right after creation and before names and media are set.
            Contact ContactInfo = new Contact(container, sDBID, agent);
            PopulateRecentData(doc, ContactInfo);

            string sFirstName = "";
            if (doc.GetField(field_FirstName) != null)
            {
                sFirstName = doc.GetField(field_FirstName).StringValue();
            }
            string sLastName = "";
            if (doc.GetField(field_LastName) != null)
            {
                sLastName = doc.GetField(field_LastName).StringValue();
            }
            string sPhoneNumber = "";
            if (doc.GetField(field_PhoneNumber) != null)
            {
                sPhoneNumber = doc.GetField(field_PhoneNumber).StringValue();
                // Example: "111;222" adds voice media 111 and 222 and leaves PhoneNumber as "222".
                // Entries are neither trimmed nor checked, unlike for custom contacts.
                string[] arrPhoneNumber = sPhoneNumber.Split(new char[] { ';' });
                // Every number is added for voice; PhoneNumber ends up as the last entry of the
                // split list, empty ones included.
                foreach (string sNumber in arrPhoneNumber)
                {
                    ContactInfo.PhoneNumber = sNumber;
                    ContactInfo.AddMedia(eMedia.Voice, null, sNumber);
                }
            }
            string sEmailAddress = "";
            if (doc.GetField(field_EmailAddress) != null)
            {
                sEmailAddress = doc.GetField(field_EmailAddress).StringValue();
                string[] arrEmailAddress = sEmailAddress.Split(new char[] { ';' });
                // Every address is added for email as it stands, without the address check used
                // for custom contacts; EmailAddress ends as the last entry.
                foreach (string sAddress in arrEmailAddress)
                {
                    ContactInfo.AddMedia(eMedia.Email, null, sAddress);
                    ContactInfo.EmailAddress = sAddress;
                }
            }
            // The false flag passed with the stored category is used as given.
            ContactInfo.SetCategorySelection(sCategory, false);
            // Names are set after media and category, from the stored FirstName and LastName or
            // "".
            ContactInfo.FirstName = sFirstName;
            ContactInfo.LastName = sLastName;

            // Attribute data comes from the contact object manager; only the first value of each
            // attribute is set as the custom contact attribute.
            IList<Torravan.Desktop.Modules.Windows.CrossData.TeamCommunicator.ITeamCommunicatorDataContact> listContactAttrInfo = teamComContactObjectManager.Translate(doc);
            // A null list from the manager adds no attributes.
            if (listContactAttrInfo != null)
            {
                foreach (Torravan.Desktop.Modules.Windows.CrossData.TeamCommunicator.ITeamCommunicatorDataContact contactAttrInfo in listContactAttrInfo)
                {
                    // Every translated item is kept, including one without attribute values; only
                    // items with values also set a custom attribute.
                    ContactInfo.TeamComDataContacts.Add(contactAttrInfo);
                    if (contactAttrInfo.AttributeInfo != null && contactAttrInfo.AttributeInfo.Count > 0)
                    {
                        // AttributeInfo[0] is the first value. Any further values remain only in
                        // TeamComDataContacts.
                        ContactInfo.SetCustomContactAttribute(contactAttrInfo.Name, contactAttrInfo.AttributeInfo[0].Value);
                    }
                }
            }
            
            res = ContactInfo;
            log.DebugFormat("{0} GetContactFromDoc end {1}", Name, res.ToString());
            return res;
        }



        /// <summary>
        /// Each recent-interaction field absent from the document is set to "", so older values on
        /// a cached object are always overwritten.
        /// </summary>
        private void PopulateRecentData(Document doc, IObjectTC objectTC)
        {
            Field recentMediaStartDateField = doc.GetField(field_RecentMediaStartDate);
            string sRecentMediaStartDate = "";
            if (recentMediaStartDateField != null)
            {
                sRecentMediaStartDate = recentMediaStartDateField.StringValue();
            }
            objectTC.RecentMediaStartDate = sRecentMediaStartDate;

            Field recentMediaTypeField = doc.GetField(field_RecentMediaType);
            string sRecentMediaType = "";
            if (recentMediaTypeField != null)
            {
                sRecentMediaType = recentMediaTypeField.StringValue();
            }
            objectTC.RecentMediaType = sRecentMediaType;

            Field recentMediaStateField = doc.GetField(field_RecentMediaState);
            string sRecentMediaState = "";
            if (recentMediaStateField != null)
            {
                sRecentMediaState = recentMediaStateField.StringValue();
            }
            objectTC.RecentMediaState = sRecentMediaState;

            Field recentMediaDirectionField = doc.GetField(field_RecentMediaDirection);
            string sRecentMediaDirection = "";
            if (recentMediaDirectionField != null)
            {
                sRecentMediaDirection = recentMediaDirectionField.StringValue();
            }
            objectTC.RecentMediaDirection = sRecentMediaDirection;

            Field recentMediaStatusField = doc.GetField(field_RecentMediaStatus);
            string sRecentMediaStatus = "";
            if (recentMediaStatusField != null)
            {
                sRecentMediaStatus = recentMediaStatusField.StringValue();
            }
            objectTC.RecentMediaStatus = sRecentMediaStatus;
        }

        /// <summary>
        /// The backslash is escaped first; escaping it last would double the backslashes that the
        /// other replacements add.
        /// </summary>
        protected string EscapeSpecialCharacters(string str)
        {
            //escape backslash
            str = str.Replace(@"\", @"\\");
            //escape all special characters according to lucene rules
            str = str.Replace("+", @"\+");
            str = str.Replace("-", @"\-");
            str = str.Replace("!", @"\!");
            str = str.Replace("(", @"\(");
            str = str.Replace(")", @"\)");
            str = str.Replace("{", @"\{");
            str = str.Replace("}", @"\}");
            str = str.Replace("[", @"\[");
            str = str.Replace("]", @"\]");
            str = str.Replace("^", @"\^");
            str = str.Replace("\"", @"\""");
            str = str.Replace("~", @"\~");
            str = str.Replace("*", @"\*");
            str = str.Replace("?", @"\?");
            str = str.Replace(":", @"\:");
            str = str.Replace("&", @"\&");
            str = str.Replace("|", @"\|");
            // For "c:\x" the result is "c\:\\x": the backslash is doubled first, then the colon
            // gets its own backslash. Each '&' and '|' is escaped on its own, so "&&" becomes
            // "\&\&".
            return str;
        }

        /// <summary>
        /// Looks up a single document by DBID with a prefix match; a query with no hits returns
        /// null, with more than one hit (e.g. "12" matching "12" and "120") the document whose DBID
        /// equals the id is returned, and blank ids return null without a search.
        /// </summary>
        public Document GetDocumentById(List<string> selectorFilters, string docId)
        {
            Document res =  null;
            // docId must not be null, as Trim is called on it directly. An id of only spaces
            // becomes "" and skips the search.
            docId = docId.Trim();
            if (docId.Length > 0)
            {
                // The searcher is opened read-only and closed only on the normal path.
                IndexSearcher searcher = new IndexSearcher(MyDirectory, true);
                // bOnlyConfig is true, so contacts and custom contacts are never found by id;
                // findById turns each analysed token into a DBID prefix clause.
                Query query = GetParsedQuerywc(docId, selectorFilters, true, true);
                Hits hits = searcher.Search(query);
                if (hits.Length() == 1)
                {
                    res = hits.Doc(0);
                }
                else
                {
                    // Example: docId "12" with hits "12" and "120" returns the "12" document; hits
                    // "120" and "121" with no exact match leave res null.
                    for (int i = 0; i < hits.Length(); i++)
                    {
                        Document hitDoc = hits.Doc(i);
                        Field idField = hitDoc.GetField(field_DBID);
                        if (idField != null && idField.StringValue() == docId)
                        {
                            res = hitDoc;
                            break;
                        }
                    }
                }
                // The returned Document holds its stored field values, so it stays readable after
                // the searcher is closed.
                searcher.Close();
            }
            return res;
        }

    }
}
