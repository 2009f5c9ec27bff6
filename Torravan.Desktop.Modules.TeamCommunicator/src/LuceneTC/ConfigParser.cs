/*
 * Turns configuration objects (persons, agent groups, skills, routing points and ACD queues) into
 * flat string dictionaries and hands them to a searcher, keyed by contact type and DBID.
 * Initialize has to run before any records are built. It records the agent's working tenant DBID
 * and seeds a static tenant table, which the person builders read for tenant name and password.
 * For Created and Updated configuration events, NotifConfigUpdateHandler first removes the stored
 * record of the changed object. It then builds a fresh record from the created object, or patches
 * the previously read record with the changed delta fields and adds it again. The showing filter
 * from the team communicator options decides which object kinds are touched at all.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.Configuration.Protocols.ConfServer;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using System.Linq;
using System.Globalization;
using Torravan.Platform.Contacts.Protocols;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Platform.ApplicationBlocks.Commons.Broker;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Platform.Commons.Logging;
using System.Collections;

namespace Torravan.Desktop.Modules.TeamCommunicator.LuceneTC
{
    public partial class ConfigParser : IConfigParser
    {
        private const string USER_DATA = "\\UserData\\";
        private const string OLD_USER_DATA = "\\User_Data\\";

        private readonly IConfigurationService configurationService;
        private readonly IAgent agent;
        /// <summary>
        /// Target of every read, remove and add in this code. It may be null; the update handler
        /// and AddCfgPersonRecord then log a warning instead of writing.
        /// </summary>
        private IMySearcher luceneSearcher;
        /// <summary>
        /// Set by Initialize to the working tenant DBID. Both person builders use it as the key
        /// into the static tenant table, rather than the person's own tenant, and it stays 0 until
        /// Initialize runs.
        /// </summary>
        private int agentTenantDBID;
        private ILogger log;
        /// <summary>
        /// Interaction queue filter, built once in Initialize from the configured interaction queue
        /// list. The update handler declares a local array with the same name, which hides this
        /// field there.
        /// </summary>
        InteractionQueueFilter filter;
        Subscription subscriptionCFGPerson;
        Subscription subscriptionCFGAgentGroup;
        Subscription subscriptionCFGSkill;
        Subscription subscriptionCFGDN;
        private readonly IConfigManager configManager; 

        private IUnityContainer container;
        private static List<String> favNames;
        private KeyValueCollection iwOptions;
        private KeyValueCollection iwAnnex;
        private Dictionary<int, string> switchs = new Dictionary<int, string>();

        /// <summary>
        /// Entries mean loading is still pending; IsFullyLoading reads this list.
        /// </summary>
        private IList<String> fullyLoading;
        /// <summary>
        /// Starts false in the constructor and is exposed read-only through
        /// IsCorporateFavoriteListFromFile.
        /// </summary>
        private bool isCorporateFavoriteListFromFile;
        /// <summary>
        /// Display formatters resolved from the container in the constructor, one per configuration
        /// object kind.
        /// </summary>
        private IFormattedCfgRoutingPoint cfgRoutingPointFormat;
        private IFormattedCfgACDQueue cfgACDQueueFormat;
        private IFormattedCfgInteractionQueue cfgInteractionQueueFormat;
        private IFormattedfgSkill cfgSkillFormat;
        private IFormattedCfgAgentGroup cfgAgentGroupFormat;
        
        /// <summary>
        /// Only stores dependencies and resolves formatters; the tenant table, tenant key and
        /// filter are set up later by Initialize. The logger passed in is replaced by a child
        /// logger named for this class.
        /// </summary>
        public ConfigParser(IUnityContainer container, IConfigurationService configurationService, IConfigManager configManager, IAgent agent, ILogger log)
        {
            this.configManager = configManager;
            this.container = container;
            this.configurationService = configurationService;
            this.agent = agent;
            this.log = log.CreateChildLogger("ConfigParser");

            // Without a current application object, the option and annex collections stay null.
            if (configurationService.MyApplication != null)
            {
                iwOptions = configurationService.MyApplication.Options;
                iwAnnex = configurationService.MyApplication.UserProperties;
            }

				IsLoadedLuceneFromKVList = false;

				fullyLoading = new List<string>();
            this.isCorporateFavoriteListFromFile = false;

            // Unity's Resolve throws if the container cannot build a formatter, so construction
            // fails at this point rather than leaving a null formatter behind.
            this.cfgRoutingPointFormat = container.Resolve<IFormattedCfgRoutingPoint>();
            this.cfgACDQueueFormat = container.Resolve<IFormattedCfgACDQueue>();
            this.cfgInteractionQueueFormat = container.Resolve<IFormattedCfgInteractionQueue>();
            this.cfgSkillFormat = container.Resolve<IFormattedfgSkill>();
            this.cfgAgentGroupFormat = container.Resolve<IFormattedCfgAgentGroup>();
        }

        /// <summary>
        /// Guards Initialize, so a second call on the same instance does nothing.
        /// </summary>
        private bool isInitialized = false;

        private List<Dictionary<string, string>> persons;
        private List<Dictionary<string, string>> queues;
        private List<Dictionary<string, string>> interactionQueues;
        private List<Dictionary<string, string>> routingPoints;
        private List<Dictionary<string, string>> skills;
        private List<Dictionary<string, string>> agentGroups;
        private bool isSubscribedNotif;

        /// <summary>
        /// Idempotent per instance. It must run before records are built, because it sets
        /// agentTenantDBID, which the person builders use as the tenant lookup key.
        /// </summary>
        public void Initialize()
        {
            if (!this.isInitialized)
            {
                this.isInitialized = true;
                loadedCorporateKVListFromFile = false;
                // The tenant table and its flag are static, so only the first instance to
                // initialize in the process seeds the table. An instance with a different working
                // tenant finds no entry and falls back to a per-person lookup.
                if (!ConfigParser.tenantHashtableInitialized)
                {
                    ConfigParser.tenantHashtableInitialized = true;
                    ConfigParser.Tenant t = new ConfigParser.Tenant();
                    t.Name = configurationService.WorkingTenantName; // WorkingTenant - selected in the login
                    t.Password = configurationService.WorkingTenantPassword;
                    // Keyed by the working tenant DBID, the same value stored in agentTenantDBID
                    // just below, so the builders' lookup hits this entry.
                    ConfigParser.tenantsHashtable[configurationService.WorkingTenant] = t;
                }

                agentTenantDBID = configurationService.WorkingTenant;

                log.Debug("Creating Interaction Queues filter  ");
                // The filter survives repeated calls and is built only when absent.
                if (filter == null)
                {
                    filter = new InteractionQueueFilter(TeamCommunicatorOptions.Default.TeamCommunicatorInteractionQueues);
                    log.Info("Created Interaction Queues filter  " + filter.interactionQueues.Count + " Interaction queues added");
                }
            }
        }
        
        /// <summary>
        /// Category written when a record has no usable corporate categories; see
        /// SetCorporateCategories.
        /// </summary>
        private String UnknownCategory {
            get { return TeamComConst.CorporateUnknownCategory; }
        }

        /// <summary>
        /// True when the pending list is null or empty, and false while at least one entry remains.
        /// </summary>
        public bool IsFullyLoading
        {
            get
            {
                if (fullyLoading != null && fullyLoading.Count != 0)
                    return false;
                else
                    return true;
            }
        }

        public bool IsCorporateFavoriteListFromFile
        {
            get { return isCorporateFavoriteListFromFile; }
        }

        /// <summary>
        /// Handles a configuration change in two phases. The first phase picks the contact type to
        /// drop and, for updates, reads the current record before removing it. The second phase
        /// adds a rebuilt or patched record. Deleted events fall through both phases untouched.
        /// </summary>
        private void NotifConfigUpdateHandler(ConfEvent message)
        {
            try
            {
                // Local list of contact kinds to show. Contains here is an exact element match on
                // the array, so "Agent" does not match "AgentGroup".
                string[] filter = TeamCommunicatorOptions.Default.ListFilterShowing;

                // Filled only for Updated events whose delta changes an indexed field. The second
                // phase patches it and adds it back; while it is null, nothing is re-added for an
                // update.
                Dictionary<string, string> record = null;
                if (message.EventType == ConfEventType.Updated || message.EventType == ConfEventType.Created)
                {
                    // Contact type whose record gets removed. It stays null when the kind is
                    // filtered out or nothing relevant changed, and that skips the removal.
                    string p_sInfo = null;
                    string keyId = message.ObjectId.ToString(CultureInfo.InvariantCulture);

                    switch (message.ObjectType)
                    {
                        case CfgObjectType.CFGPerson:
                            if (filter.Contains("Agent"))
                            {
                                // For updates, only a delta touching one of the six indexed person
                                // fields triggers a read and a removal; other changes leave the
                                // stored record alone. The read happens before the removal below,
                                // so the current values can be patched in the second phase.
                                if (message.EventType == ConfEventType.Updated)
                                {
                                    var Fields = message.Delta as CfgDeltaPerson;
                                    if (Fields != null && ((Fields.EmailAddress != null) || (Fields.EmployeeID != null) || (Fields.ExternalID != null) || (Fields.FirstName != null) || (Fields.LastName != null) || (Fields.UserName != null)))
                                    {
                                        p_sInfo = "cfgPerson";
                                        record = ReadPersonRecord(luceneSearcher, keyId);
                                    }
                                } else
                                    p_sInfo = "cfgPerson";
                            }
                            break;
                        case CfgObjectType.CFGAgentGroup:
                            if (filter.Contains("AgentGroup"))
                            {
                                if (message.EventType == ConfEventType.Updated)
                                {
                                    CfgDeltaAgentGroup Fields = message.Delta as CfgDeltaAgentGroup;
                                    // Only a group name change counts; any other agent group delta
                                    // leaves the record in place.
                                    if (Fields != null && Fields.DeltaGroupInfo != null && Fields.DeltaGroupInfo.Name != null)
                                    {
                                        p_sInfo = "cfgAgentGroup";
                                        record = ReadAgentGroupRecord(luceneSearcher, keyId);
                                    }
                                } else
                                    p_sInfo = "cfgAgentGroup";
                            }
                            break;
                        case CfgObjectType.CFGSkill:
                            if (filter.Contains("Skill"))
                            {
                                if (message.EventType == ConfEventType.Updated)
                                {
                                    CfgDeltaSkill Fields = message.Delta as CfgDeltaSkill;
                                    // Only a skill name change counts.
                                    if (Fields != null && Fields.Name != null)
                                    {
                                        p_sInfo = "cfgSkill";
                                        record = ReadSkillRecord(luceneSearcher, keyId);
                                    }
                                } else
                                    p_sInfo = "cfgSkill";
                            }
                            break;
                        case CfgObjectType.CFGDN:
                            // DN updates are dropped by returning early. Only DN creation
                            // continues, and it is not filtered here because the removal below
                            // checks RoutingPoint and Queue separately.
                            if (message.EventType == ConfEventType.Updated)
                            {
                                return;
                            }
                            p_sInfo = "CFGDN";
                            break;
                        // Other object types blank the key, which fails the check below, so
                        // nothing is removed.
                        default:
                            p_sInfo = "";
                            keyId = "";
                            break;
                    }

                    if (!String.IsNullOrEmpty(p_sInfo) && !String.IsNullOrEmpty(keyId))
                    {
                        // A created DN may be either a routing point or an ACD queue. Its DBID is
                        // therefore removed under both contact types, each gated by its own filter
                        // entry.
                        if (p_sInfo.CompareTo("CFGDN") == 0)
                        {
                            p_sInfo = "cfgRoutingPoint";
                            log.Info("ConfigParser NotifConfigUpdateHandler delete or update " + p_sInfo + keyId);
                            if (luceneSearcher != null)
                            {
                                if (filter.Contains("RoutingPoint"))
                                    luceneSearcher.RemoveRecord(p_sInfo, keyId);
                            }
                            else
                            {
                                log.Warn("NotifConfigUpdateHandler: luceneSearcher is null. Not adding record.");
                            }

                            p_sInfo = "cfgQueue";
                            log.Info("ConfigParser NotifConfigUpdateHandler delete or update " + p_sInfo + keyId);
                            if (luceneSearcher != null)
                            {
                                if (filter.Contains("Queue"))
                                    luceneSearcher.RemoveRecord(p_sInfo, keyId);
                            }
                            else
                            {
                                log.Warn("NotifConfigUpdateHandler: luceneSearcher is null. Not removing record.");
                            }
                        }
                        else
                        { // CFGPerson, CFGAgentGroup, CFGSkill
                            // Reached only for person, agent group and skill, and only when the
                            // filter allowed their type to be set.
                            log.Info("ConfigParser NotifConfigUpdateHandler delete or update " + p_sInfo + keyId);
                            if (luceneSearcher != null)
                                luceneSearcher.RemoveRecord(p_sInfo, keyId);
                            else
                            {
                                log.Warn("NotifConfigUpdateHandler: luceneSearcher is null. Not removing record.");
                            }
                        }

                    }
                }
                // Second phase. Created events build a new record from the object carried in the
                // event; Updated events patch the record read in the first phase.
                if (message.EventType == ConfEventType.Created || message.EventType == ConfEventType.Updated)
                {
                    // Null when the message is not a created-object event, so each Created branch
                    // checks it before use.
                    ConfEventObjectCreated createdObject = message as ConfEventObjectCreated;
                    // On CREATED and UPDATED, just do reads on the object

                    log.Info("ConfigParser NotifConfigUpdateHandler create or update " + message.ObjectId);

                    if (message.ObjectType == CfgObjectType.CFGPerson && filter.Contains("Agent"))
                    {
                        if (message.EventType == ConfEventType.Created)
                        {
                            if (createdObject != null)
                            {
                                var lCfgPerson = createdObject.Object as CfgPerson;
                                if (lCfgPerson != null)
                                {
                                    // Created objects are added with level type "cfgPerson", the
                                    // logged-in agent's DBID as level, and empty favorite and
                                    // recent fields. The agent group, skill and DN creations below
                                    // pass the same values.
                                    AddCfgPersonRecord(lCfgPerson, luceneSearcher, "cfgPerson", agent.ConfPerson.DBID.ToString(), "", "", "", "", "", "", "");
                                }
                            }
                        }
                        else if (message.EventType == ConfEventType.Updated)
                        {
                            var Fields = message.Delta as CfgDeltaPerson;
                            // Only fields present in the delta overwrite the read values. For
                            // example, a delta carrying just LastName "Lee" changes that key,
                            // keeps the rest, and the whole record is then added again.
                            if (Fields != null && record != null)
                            {
                                if (Fields.EmailAddress != null)
                                    record["EmailAddress"] = Fields.EmailAddress;
                                if (Fields.EmployeeID != null)
                                    record["EmployeeID"] = Fields.EmployeeID;
                                if (Fields.ExternalID != null)
                                    record["ExternalID"] = Fields.ExternalID;
                                if (Fields.FirstName != null)
                                    record["FirstName"] = Fields.FirstName;
                                if (Fields.LastName != null)
                                    record["LastName"] = Fields.LastName;
                                if (Fields.UserName != null)
                                    record["UserName"] = Fields.UserName;
                                if (luceneSearcher != null)
                                {
                                    luceneSearcher.AddRecord(record, "cfgPerson");
                                }
                            }
                        }
                    }

                    if (message.ObjectType == CfgObjectType.CFGAgentGroup && filter.Contains("AgentGroup"))
                    {
                        if (message.EventType == ConfEventType.Created)
                        {
                            if (createdObject != null)
                            {
                                var lCfgAgentGroup = createdObject.Object as CfgAgentGroup;
                                if (lCfgAgentGroup != null)
                                {
                                    AddCfgAgentGroupRecord(lCfgAgentGroup, luceneSearcher, "cfgPerson", agent.ConfPerson.DBID.ToString(), "", "", "", "", "", "", "");
                                }
                            }
                        }
                        else if (message.EventType == ConfEventType.Updated)
                        {
                            var Fields = message.Delta as CfgDeltaAgentGroup;
                            // Applies only a group name change, and only if the first phase read a
                            // record.
                            if (Fields != null && Fields.DeltaGroupInfo != null && Fields.DeltaGroupInfo.Name != null && record != null)
                            {
                                record["Name"] = Fields.DeltaGroupInfo.Name;
                                if (luceneSearcher != null)
                                {
                                    luceneSearcher.AddRecord(record, "cfgAgentGroup");
                                }
                            }
                        }
                    }

                    if (message.ObjectType == CfgObjectType.CFGSkill && filter.Contains("Skill"))
                    {
                        if (message.EventType == ConfEventType.Created)
                        {
                            if (createdObject != null)
                            {
                                var lCfgSkill = createdObject.Object as CfgSkill;
                                if (lCfgSkill != null)
                                {
                                    AddCfgSkillRecord(lCfgSkill, luceneSearcher, "cfgPerson", agent.ConfPerson.DBID.ToString(), "", "", "", "", "", "", "");
                                }
                            }
                        }
                        else if (message.EventType == ConfEventType.Updated)
                        {
                            CfgDeltaSkill Fields = message.Delta as CfgDeltaSkill;
                            // Same pattern for skills: only the name is patched, and only when a
                            // record was read earlier.
                            if (Fields != null && Fields.Name != null && record != null)
                            {
                                record["Name"] = Fields.Name;
                                if (luceneSearcher != null)
                                {
                                    luceneSearcher.AddRecord(record, "cfgSkill");
                                }
                            }
                        }
                    }

                    if (message.ObjectType == CfgObjectType.CFGDN)
                    {
                        // Stays null for anything but a created DN, so the adds below run only on
                        // creation.
                        CfgDN lCfgDN = null;
                        if (message.EventType == ConfEventType.Created)
                        {
                            if (createdObject != null)
                            {
                                lCfgDN = createdObject.Object as CfgDN;
                            }
                        }

                        if (lCfgDN != null)
                        {
                            // A created DN of any other type was removed above under both types
                            // but is not added back.
                            if (lCfgDN.Type == CfgDNType.CFGRoutingPoint && filter.Contains("RoutingPoint"))
                            {
                                AddCfgRoutingPointRecord(lCfgDN, luceneSearcher, "cfgPerson", agent.ConfPerson.DBID.ToString(), "", "", "", "", "", "", "");
                            }
                            if (lCfgDN.Type == CfgDNType.CFGACDQueue && filter.Contains("Queue"))
                            {
                                AddCfgACDQueueRecord(lCfgDN, luceneSearcher, "cfgPerson", agent.ConfPerson.DBID.ToString(), "", "", "", "", "", "", "");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from any read, remove or add is logged and swallowed, so later
                // events are still handled. If it is thrown after the removal, the record is not
                // added back.
                log.Error("NotifConfigUpdateHandler, exception", ex);
            }
        }

        /// <summary>
        /// Writes CorporateCategories as the trimmed names joined by semicolons, or the unknown
        /// category when the list is null or joins to empty; a null record is left alone. For
        /// example, [" Sales", "Support "] gives "Sales;Support", and ["", "A"] gives "A" because
        /// the separator is added only once the builder is non-empty. [" "] gives the unknown
        /// category. It uses Add, so the record must not already hold the key.
        /// </summary>
        private void SetCorporateCategories(Dictionary<string, string> record, List<string> listCorporateCategories)
        {
            if (record != null)
            {
                if (listCorporateCategories != null)
                {
                    StringBuilder b = new StringBuilder();
                    foreach (var cat in listCorporateCategories)
                    {
                        if (b.Length > 0)
                            b.Append(";");

                        b.Append(cat.Trim());
                    }
                    string categories = b.ToString();
                    if( string.IsNullOrEmpty(categories))
                        categories = UnknownCategory;
                    record.Add("CorporateCategories", categories);
                } else
                    record.Add("CorporateCategories", UnknownCategory);
            }
        }

        /// <summary>
        /// Builds a person record with every optional text defaulted to an empty string, adds
        /// corporate categories, and passes it to AddRecordWithOutCommit together with the
        /// searcher's own Name. mySearcher is used without a null check, so callers must pass one.
        /// </summary>
        private void AddCfgPersonRecordWithOutCommit(CfgPerson cfgPerson, IMySearcher mySearcher, string LevelType, string LevelDbid, string FavoriteCategory, string RecentDateTime, List<String> CorporateCategories, string recentMediaStartDate, string recentMediaType, string recentMediaState, string recentMediaDirection, string recentMediaStatus)
        {
            Dictionary<string, string> record = new Dictionary<string, string>();
            record.Add("ContactType", "cfgPerson");
            record.Add("DBID", cfgPerson.DBID.ToString(CultureInfo.InvariantCulture));

            // Null text fields become empty strings, so every record carries the same keys.
            if (cfgPerson.EmailAddress != null)
            {
                record.Add("EmailAddress", cfgPerson.EmailAddress);
            }
            else
            {
                record.Add("EmailAddress", "");
            }

            if (cfgPerson.EmployeeID != null)
            {
                record.Add("EmployeeID", cfgPerson.EmployeeID);
            }
            else
            {
                record.Add("EmployeeID", "");
            }

            if (cfgPerson.ExternalID != null)
            {
                record.Add("ExternalID", cfgPerson.ExternalID);
            }
            else
            {
                record.Add("ExternalID", "");
            }

            if (cfgPerson.FirstName != null)
            {
                record.Add("FirstName", cfgPerson.FirstName);
            }
            else
            {
                record.Add("FirstName", "");
            }

            if (cfgPerson.LastName != null)
            {
                record.Add("LastName", cfgPerson.LastName);
            }
            else
            {
                record.Add("LastName", "");
            }

            // Phones is always written empty here.
            record.Add("Phones", "");
            
            if (LevelType != null)
            {
                record.Add("LevelType", LevelType);
            }
            else
            {
                record.Add("LevelType", "");
            }

            if (LevelDbid != null)
            {
                record.Add("LevelDBID", LevelDbid);
            }
            else
            {
                record.Add("LevelDBID", "");
            }

            if (FavoriteCategory != null)
            {
                record.Add("Category", FavoriteCategory);
            }
            else
            {
                record.Add("Category", "");
            }

            if (RecentDateTime != null)
            {
                record.Add("DateTime", RecentDateTime);
            }
            else
            {
                record.Add("DateTime", "");
            }

            if (recentMediaStartDate != null)
            {
                record.Add("RecentMediaStartDate", recentMediaStartDate);
            }
            else
            {
                record.Add("RecentMediaStartDate", "");
            }

            if (recentMediaType != null)
            {
                record.Add("RecentMediaType", recentMediaType);
            }
            else
            {
                record.Add("RecentMediaType", "");
            }

            if (recentMediaState != null)
            {
                record.Add("RecentMediaState", recentMediaState);
            }
            else
            {
                record.Add("RecentMediaState", "");
            }

            if (recentMediaDirection != null)
            {
                record.Add("RecentMediaDirection", recentMediaDirection);
            }
            else
            {
                record.Add("RecentMediaDirection", "");
            }

            if (recentMediaStatus != null)
            {
                record.Add("RecentMediaStatus", recentMediaStatus);
            }
            else
            {
                record.Add("RecentMediaStatus", "");
            }

            SetCorporateCategories(record, CorporateCategories);

            // The lookup key is the agent's working tenant, not the person's. Only on a miss is
            // the person's own tenant fetched from configuration.
            int tenantDBID = agentTenantDBID;
            if (tenantsHashtable.Contains(tenantDBID))
            {
                ConfigParser.Tenant t = tenantsHashtable[tenantDBID] as ConfigParser.Tenant; // from local list
                record.Add("TenantName", t.Name);
                record.Add("TenantPassword", t.Password);
            }
            else
            {
                // Configuration query by the person's tenant DBID; a null result leaves both
                // tenant keys empty.
                var tenant = configurationService.RetrieveObject<CfgTenant>(new CfgTenantQuery()
                {
                    Dbid = (int)cfgPerson.GetTenantDBID()
                });
                if (tenant != null)
                {
                    record.Add("TenantName", tenant.Name);
                    record.Add("TenantPassword", tenant.Password);
                }
                else
                {
                    record.Add("TenantName", "");
                    record.Add("TenantPassword", "");
                }
            }

            // UserName is added as is, without the null-to-empty step used for the other text
            // fields.
            record.Add("UserName", cfgPerson.UserName);
            mySearcher.AddRecordWithOutCommit(record, "cfgPerson", mySearcher.Name);
        }

        /// <summary>
        /// Same record shape as the non-commit builder, minus CorporateCategories, and written
        /// through AddRecord. It differs in the tenant fallback, which reads the person's Tenant
        /// property instead of querying. It also tolerates a null searcher by logging a warning.
        /// </summary>
        private void AddCfgPersonRecord(CfgPerson cfgPerson, IMySearcher mySearcher, string LevelType, string LevelDbid, string FavoriteCategory, string RecentDateTime, string recentMediaStartDate, string recentMediaType, string recentMediaState, string recentMediaDirection, string recentMediaStatus)
        {
            Dictionary<string, string> record = new Dictionary<string, string>();
            record.Add("ContactType", "cfgPerson");
            record.Add("DBID", cfgPerson.DBID.ToString(CultureInfo.InvariantCulture));

            if (cfgPerson.EmailAddress != null)
            {
                record.Add("EmailAddress", cfgPerson.EmailAddress);
            }
            else
            {
                record.Add("EmailAddress", "");
            }

            if (cfgPerson.EmployeeID != null)
            {
                record.Add("EmployeeID", cfgPerson.EmployeeID);
            }
            else
            {
                record.Add("EmployeeID", "");
            }

            if (cfgPerson.ExternalID != null)
            {
                record.Add("ExternalID", cfgPerson.ExternalID);
            }
            else
            {
                record.Add("ExternalID", "");
            }

            if (cfgPerson.FirstName != null)
            {
                record.Add("FirstName", cfgPerson.FirstName);
            }
            else
            {
                record.Add("FirstName", "");
            }

            if (cfgPerson.LastName != null)
            {
                record.Add("LastName", cfgPerson.LastName);
            }
            else
            {
                record.Add("LastName", "");
            }

            record.Add("Phones", "");

            if (LevelType != null)
            {
                record.Add("LevelType", LevelType);
            }
            else
            {
                record.Add("LevelType", "");
            }

            if (LevelDbid != null)
            {
                record.Add("LevelDBID", LevelDbid);
            }
            else
            {
                record.Add("LevelDBID", "");
            }

            if (FavoriteCategory != null)
            {
                record.Add("Category", FavoriteCategory);
            }
            else
            {
                record.Add("Category", "");
            }

            if (RecentDateTime != null)
            {
                record.Add("DateTime", RecentDateTime);
            }
            else
            {
                record.Add("DateTime", "");
            }

            if (recentMediaStartDate != null)
            {
                record.Add("RecentMediaStartDate", recentMediaStartDate);
            }
            else
            {
                record.Add("RecentMediaStartDate", "");
            }

            if (recentMediaType != null)
            {
                record.Add("RecentMediaType", recentMediaType);
            }
            else
            {
                record.Add("RecentMediaType", "");
            }

            if (recentMediaState != null)
            {
                record.Add("RecentMediaState", recentMediaState);
            }
            else
            {
                record.Add("RecentMediaState", "");
            }

            if (recentMediaDirection != null)
            {
                record.Add("RecentMediaDirection", recentMediaDirection);
            }
            else
            {
                record.Add("RecentMediaDirection", "");
            }

            if (recentMediaStatus != null)
            {
                record.Add("RecentMediaStatus", recentMediaStatus);
            }
            else
            {
                record.Add("RecentMediaStatus", "");
            }

            // Same agent-tenant key as above. The entry exists once Initialize has seeded the
            // static table for this working tenant.
            int tenantDBID = agentTenantDBID;
            if (tenantsHashtable.Contains(tenantDBID))
            {
                ConfigParser.Tenant t = tenantsHashtable[tenantDBID] as ConfigParser.Tenant; // from local list
                record.Add("TenantName", t.Name);
                record.Add("TenantPassword", t.Password);
            }
            else
            {
                // On a miss, the tenant comes from the person object itself rather than from a
                // configuration query.
                var tenant = cfgPerson.Tenant;
                if (tenant != null)
                {
                    record.Add("TenantName", tenant.Name);
                    record.Add("TenantPassword", tenant.Password);
                }
                else
                {
                    record.Add("TenantName", "");
                    record.Add("TenantPassword", "");
                }
            }

            record.Add("UserName", cfgPerson.UserName);
            if (mySearcher != null)
            {
                mySearcher.AddRecord(record, "cfgPerson");
            }
            else
            {
                log.Warn("AddCfgPersonRecord: mySearcher is null. Not adding record.");
            }
        }
        
    }
}
