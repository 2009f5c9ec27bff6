/*
 * Builds and maintains a read-only merged view of the "interaction-workspace" option section
 * across the agent groups retrieved for the current agent, and keeps that view current from
 * configuration server events. Register loads those groups and wraps each in an
 * AgentGroupDictionary that holds the group's own copy of the section. It then fills the merged
 * keyValueCollection so that, when two groups define the same key, the group whose name sorts
 * first supplies the value. ConfigServiceHandler applies option deltas for groups already tracked,
 * ConfigServiceHandlerNewDelete reacts to the agent joining or leaving a group and to group
 * deletion, and RefreshValue re-reads one key on demand. CheckAddKey and CheckRemoveKey recompute
 * the winning value after each change and return ConfigElement records, which are raised in one
 * batch through OnMultipleElementDictionaryChanged, with the shared collections guarded by
 * lockCollection.
 */
#pragma warning disable 1591

using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core.IWException;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Platform.ApplicationBlocks.Commons;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Desktop.Modules.Core.Configuration
{
    /// <summary>
    /// Implements IPredicate&lt;ConfEvent&gt; so the object can be passed to the configuration
    /// service as the filter for ConfigServiceHandler; Invoke accepts only events about groups held
    /// in AgentGroupDictionaries.
    /// </summary>
    internal class ConfigAgentGroup : ConfigDictionary, IPredicate<ConfEvent>
    {
        /// <summary>
        /// Orders raw CfgAgentGroup objects by group name with culture-sensitive string.CompareTo.
        /// Register applies it before building the holders, so the initial merge visits groups in
        /// the same name order that SortedDictionaries keeps afterwards.
        /// </summary>
        public class CfgAgentGroupSorter : IComparer<CfgAgentGroup>
        {
            public int Compare(CfgAgentGroup x, CfgAgentGroup y)
            {
                return x.GroupInfo.Name.CompareTo(y.GroupInfo.Name);
            }
        }
        #region Private attributes
        private readonly IAgent agent; // Reference to agent
        private readonly ILogger log; // Reference to logger object
        private readonly IConfigurationService configurationService;

        /// <summary>
        /// Monitor object guarding AgentGroupDictionaries, SortedDictionaries and
        /// keyValueCollection. Monitor locks are re-entrant, so when the same thread takes this
        /// lock again inside an outer lock, as in ConfigServiceHandler, it does not block.
        /// </summary>
        private object lockCollection;
        /// <summary>
        /// Tracked groups keyed by group DBID, used to find the group named by an event's ObjectId.
        /// </summary>
        private Dictionary<int, AgentGroupDictionary> AgentGroupDictionaries;
        /// <summary>
        /// The same groups kept sorted by name through AgentGroupDictionary.CompareTo. This order
        /// defines precedence: GetNewValue returns the value from the first group in this list that
        /// holds the key.
        /// </summary>
        private List<AgentGroupDictionary> SortedDictionaries;
        /// <summary>
        /// Set only after both event handlers are registered, so Unregister removes handlers only
        /// if Register actually added them.
        /// </summary>
        bool register;
        /// <summary>
        /// Merged result exposed through GetValueImpl and AllKeys: for each key, the value
        /// currently winning across the tracked groups.
        /// </summary>
        private KeyValueCollection keyValueCollection = new KeyValueCollection();

        /// <summary>
        /// Tenant-wide subscription to CFGAgentGroup notifications. The reconnect handler also
        /// treats a non-null value as the sign that it should subscribe again.
        /// </summary>
        private Subscription subscription;
        #endregion
        #region Constructor and Register/Unregister methods

        /// <summary>
        ///  ConfigAgentGroup Constructor
        /// </summary>
        public ConfigAgentGroup(ILogger log,IConfigurationService configurationService , IAgent agent)
        {
            this.log = log.CreateChildLogger("ConfigAgentGroup");
 
            this.log.Debug("ConfigAgentGroup()");
            this.configurationService = configurationService;
            this.agent = agent;
            this.lockCollection = new object();
            this.AgentGroupDictionaries = new Dictionary<int, AgentGroupDictionary>();
            this.SortedDictionaries = new List<AgentGroupDictionary>();
            // Construction requires an already loaded agent and otherwise fails with
            // ConfigAgentMustBeReloaded; the collections are created before this check.
            if (!this.agent.IsLoaded)
            {
                throw new InteractionWorkspaceException(InteractionWorkspaceExceptionErrorCode.ConfigAgentMustBeReloaded);
            }
        }

        /// <summary>
        /// Handles membership changes and group deletion. It is registered with null in place of a
        /// filter, so it picks out the events that matter itself: an agent-group update whose added
        /// or deleted agents include the current person, or the deletion of a tracked
        /// CFGAgentGroup. All resulting ConfigElement records are collected and raised in one call
        /// at the end, even when the list is empty.
        /// </summary>
        protected void ConfigServiceHandlerNewDelete(ConfEvent message)
        {
            var changedElementDictionary = new List<ConfigElement>();

            if (message.EventType.Equals(ConfEventType.ObjectUpdated))
            {
                // Only agent-group deltas are handled; any other update skips this block.
                var cfgDeltaAgentGroup = message.Delta as CfgDeltaAgentGroup;
                if (cfgDeltaAgentGroup != null)
                {
                    // If the updated agent group contains the current agent (case where call cfgAgent.AddAgentToGroup())
                    lock (this.lockCollection)
                    {
                        // The add block and the remove block each have their own try/catch, so a
                        // failure while adding does not stop the removal block from running.
                        try
                        {
                            if (cfgDeltaAgentGroup.AddedAgents != null)
                            {
                                if (cfgDeltaAgentGroup.AddedAgents.Count > 0)
                                {
                                    foreach (var cfgPerson in cfgDeltaAgentGroup.AddedAgents)
                                    {
                                        // Only the current agent joining matters; other members'
                                        // changes are ignored, and the loop breaks after the first
                                        // match.
                                        if (cfgPerson.DBID.Equals(this.agent.ConfPerson.DBID))
                                        {
                                            // Without a connection the group cannot be fetched, so
                                            // the addition is dropped rather than tracked with no
                                            // data.
                                            if (!this.configurationService.IsConnected)
                                                break;

                                            // The delta lists only the changes, so the full group
                                            // is fetched by the delta's ObjectDbid to obtain its
                                            // name and user properties.
                                            var cfgAgentGroup = this.configurationService.ConfigService.RetrieveObject<CfgAgentGroup>(new CfgAgentGroupQuery() { Dbid = cfgDeltaAgentGroup.ObjectDbid });
                                            if (cfgAgentGroup == null)
                                                break;

                                            var agentGroupDictionary = new AgentGroupDictionary(cfgAgentGroup);
                                            // Dictionary.Add throws for a DBID already present.
                                            // That exception is caught and logged below, and the
                                            // group's options are then not merged.
                                            this.AgentGroupDictionaries.Add(agentGroupDictionary.DBID, agentGroupDictionary);
                                            this.SortedDictionaries.Add(agentGroupDictionary);
                                            // Sorting again after each insert keeps the name order
                                            // that GetNewValue uses for precedence.
                                            this.SortedDictionaries.Sort();
                                            // Starts this group's own notification subscription.
                                            agentGroupDictionary.Register(this.configurationService, this.agent);
                                            this.log.InfoFormat("Add a new AgentGroup in dictionary:'{0}'", agentGroupDictionary.Name);
                                            // A group without an interaction-workspace section is
                                            // still tracked but contributes no keys.
                                            if (!cfgAgentGroup.GroupInfo.UserProperties.ContainsKey("interaction-workspace"))
                                                break;
                                            var temp = cfgAgentGroup.GroupInfo.UserProperties.GetAsKeyValueCollection("interaction-workspace");
                                            // Example: the merged view has k=1 from group Beta,
                                            // and the new group Alpha has k=2. Alpha sorts first,
                                            // so GetNewValue returns 2, which differs from 1, and
                                            // k is reported as Updated to 2.
                                            var listChanged = this.CheckAddKey(agentGroupDictionary, temp);
                                            if (listChanged != null)
                                                changedElementDictionary.AddRange(listChanged);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            this.log.Error("ConfigServiceHandlerNewDelete on AddedAgents ,Exception", ex);
                        }

                        // If the current agent was removed from the updated agent group
                        try
                        {
                            if (cfgDeltaAgentGroup.DeletedAgents != null)
                            {
                                if (cfgDeltaAgentGroup.DeletedAgents.Count > 0)
                                {
                                    foreach (var cfgPerson in cfgDeltaAgentGroup.DeletedAgents)
                                    {
                                        // The current agent was removed: the group is looked up by
                                        // the event's ObjectId, and an untracked group ends the
                                        // loop with no change.
                                        if (cfgPerson.DBID.Equals(this.agent.ConfPerson.DBID))
                                        {
                                            AgentGroupDictionary existCfgAgentGroupDictionary = null;
                                            this.AgentGroupDictionaries.TryGetValue(message.ObjectId, out existCfgAgentGroupDictionary);
                                            if (existCfgAgentGroupDictionary == null)
                                                break;

                                            this.log.Info("Remove AgentGroup in dictionary:'" + existCfgAgentGroupDictionary.Name + "' after removing the agent of Agent Group ");
                                            // The group leaves SortedDictionaries before
                                            // CheckRemoveKey runs, so GetNewValue no longer sees
                                            // it and falls back to the next group by name.
                                            existCfgAgentGroupDictionary.Unregister(this.configurationService);
                                            this.SortedDictionaries.Remove(existCfgAgentGroupDictionary);
                                            this.SortedDictionaries.Sort();
                                            this.AgentGroupDictionaries.Remove(existCfgAgentGroupDictionary.DBID);
                                            // Example: the merged view has k=1 from Alpha, and
                                            // Beta holds k=2. After Alpha leaves, GetNewValue
                                            // returns 2, and k is reported as Updated to 2; if no
                                            // other group holds k, it is reported as Removed.
                                            var listDeleted = this.CheckRemoveKey(existCfgAgentGroupDictionary, existCfgAgentGroupDictionary.Dictionary.AllKeys);
                                            if (listDeleted != null)
                                                changedElementDictionary.AddRange(listDeleted);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            this.log.Error("ConfigServiceHandlerNewDelete on DeletedAgents ,Exception", ex);
                        }
                    }
                }
            }


            //Unregister the agent group
            if (message.EventType.Equals(ConfEventType.ObjectDeleted) && message.ObjectType == CfgObjectType.CFGAgentGroup)
            {
                lock (this.lockCollection)
                {
                    {
                        AgentGroupDictionary existCfgAgentGroupDictionary = null;
                        this.AgentGroupDictionaries.TryGetValue(message.ObjectId, out existCfgAgentGroupDictionary);
                        if (existCfgAgentGroupDictionary != null)
                        {
                            this.log.Info("Remove AgentGroup in dictionary:'" + existCfgAgentGroupDictionary.Name + "'");
                            existCfgAgentGroupDictionary.Unregister(this.configurationService);
                            this.AgentGroupDictionaries.Remove(existCfgAgentGroupDictionary.DBID);
                            var listDeleted = this.CheckRemoveKey(existCfgAgentGroupDictionary,
                                                                  existCfgAgentGroupDictionary.Dictionary.AllKeys);
                            if (listDeleted != null)
                                changedElementDictionary.AddRange(listDeleted);
                        }
                    }
                }
            }
            // Raised after the locks are released, so listeners run without holding
            // lockCollection.
            OnMultipleElementDictionaryChanged(changedElementDictionary);
        }

        /// <summary>
        /// Applies option changes to a group that is already tracked. It is registered with this
        /// object as its filter (see Invoke). Added, changed and deleted user properties are
        /// handled in that order, each read from the delta's interaction-workspace section, and the
        /// changes found are raised as one batch.
        /// </summary>
        protected void ConfigServiceHandler(ConfEvent message)
        {
            //Processing only the ObjectUpdated
            if (message.EventType.Equals(ConfEventType.ObjectUpdated))
            {
                var cfgDeltaAgentGroup = message.Delta as CfgDeltaAgentGroup;
                if (cfgDeltaAgentGroup != null)
                {
                    List<ConfigElement> changedElementDictionary = new List<ConfigElement>();
                    ConfigElement changed = null;

                    lock (this.lockCollection)
                    {
                        AgentGroupDictionary cfgAgentGroupDictionary;
                        // A miss is logged as an error and the whole event is ignored, with
                        // nothing raised.
                        this.AgentGroupDictionaries.TryGetValue(message.ObjectId, out cfgAgentGroupDictionary);

                        if (cfgAgentGroupDictionary == null)
                        {
                            this.log.Error("Not Found the AgentGroup '" + cfgDeltaAgentGroup.DeltaGroupInfo.Name + "' in dictionary");
                            return;
                        }

                        var deltaAdded = cfgDeltaAgentGroup.DeltaGroupInfo.AddedUserProperties;
                        if (deltaAdded != null && deltaAdded.Count > 0)
                        {
                            // Only keys under interaction-workspace are considered; options in
                            // other sections of the delta are ignored.
                            KeyValueCollection temp = deltaAdded.GetAsKeyValueCollection("interaction-workspace");
                            if (temp != null && temp.Count > 0)
                            {
                                // This thread already holds this monitor, so taking it again here
                                // re-enters without blocking.
                                lock (this.lockCollection)
                                {
                                    var listChanged = CheckAddKey(cfgAgentGroupDictionary, temp);
                                    if (listChanged != null)
                                        changedElementDictionary.AddRange(listChanged);
                                }
                            }
                        }

                        var deltaChanged = cfgDeltaAgentGroup.DeltaGroupInfo.ChangedUserProperties;
                        if (deltaChanged != null && deltaChanged.Count > 0)
                        {
                            KeyValueCollection temp = deltaChanged.GetAsKeyValueCollection("interaction-workspace");
                            if (temp != null && temp.Count > 0)
                            {
                                foreach (var key in temp.AllKeys)
                                {
                                    // The group's own copy is updated first, so that GetNewValue
                                    // sees the new value when this group is the winner for the
                                    // key.
                                    cfgAgentGroupDictionary.Dictionary.Set(key, temp.Get(key));
                                    var newValue = GetNewValue(key);
                                    // The string operator compares values. If another group ranks
                                    // higher for the key, its value still equals the merged one
                                    // and nothing is reported; e.g. Alpha has k=1 and Beta changes
                                    // k to 3: GetNewValue gives 1, which equals the merged 1, so
                                    // there is no change.
                                    if (newValue != GetValue(key))
                                    {
                                        // When the changed group is the winner, newValue equals
                                        // temp.Get(key), so storing the delta value brings the
                                        // merged view into line.
                                        changed = SetValue(key, temp.Get(key));
                                        if (changed != null)
                                        {
                                            changedElementDictionary.Add(changed);
                                        }
                                    }
                                    else
                                    {
                                        if (this.log.IsDebugEnabled)
                                            this.log.Debug("Changed Event: This key '" + key + "' of '" +
                                                           cfgAgentGroupDictionary.Name + "' is already defined");
                                    }
                                }
                            }
                        }

                        var deltaDeleted = cfgDeltaAgentGroup.DeltaGroupInfo.DeletedUserProperties;
                        if (deltaDeleted != null && deltaDeleted.Count > 0)
                        {
                            KeyValueCollection temp = deltaDeleted.GetAsKeyValueCollection("interaction-workspace");
                            if (temp != null && temp.Count > 0)
                            {
                                // Deleted keys are resolved again across the remaining groups by
                                // CheckRemoveKey.
                                var listDeleted = this.CheckRemoveKey(cfgAgentGroupDictionary, temp.AllKeys);
                                if (listDeleted != null)
                                    changedElementDictionary.AddRange(listDeleted);
                            }
                        }
                    }
                    // Reached only when the group was found; raised after the lock is released.
                    OnMultipleElementDictionaryChanged(changedElementDictionary);
                }
            }
        }

        /// <summary>
        /// Returns the key's value from the first group in name order whose copy holds the key, or
        /// null if no group holds it; this is the precedence rule for the merged view. A non-string
        /// value yields null through the as-cast. Every caller calls it while holding
        /// lockCollection.
        /// </summary>
        private string GetNewValue(string key)
        {
            foreach (var existDictionary in this.SortedDictionaries)
            {
                if (existDictionary.Dictionary.ContainsKey(key))
                {
                    return existDictionary.Dictionary.Get(key) as string;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the merged view as a string; a non-string value becomes null through the as-cast.
        /// </summary>
        private string GetValue(string key)
        {
            if (this.keyValueCollection != null)
            {
                return this.keyValueCollection.Get(key) as string;
            }
            return null;
        }

        /// <summary>
        /// Set the Key/Value in the Dictionary
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private ConfigElement SetValue(string key, object value)
        {
            // The kind is decided before Set, so it reflects the prior state: Updated when the key
            // was already in the merged view, Added otherwise.
            ConfigElement changed = null;
            if (this.keyValueCollection != null)
            {
                if (this.keyValueCollection.ContainsKey(key))
                {
                    changed = new ConfigElement(key, value, ConfigElement.Kind.Updated);
                    if (this.log.IsDebugEnabled)
                        this.log.Debug("Updated (" + key + "," + value + ")");
                }
                else
                {
                    changed = new ConfigElement(key, value, ConfigElement.Kind.Added);
                    if (this.log.IsDebugEnabled)
                        this.log.Debug("Added (" + key + "," + value + ")");
                }

                this.keyValueCollection.Set(key, value);
            }

            return changed;
        }

        /// <summary>
        /// Returns null when the key is absent, so callers add a Removed record only for keys
        /// actually dropped from the merged view.
        /// </summary>
        private ConfigElement Remove(string key)
        {
            ConfigElement changed = null;

            if (this.keyValueCollection != null)
            {
                if (this.keyValueCollection.ContainsKey(key))
                {
                    if (this.log.IsDebugEnabled)
                        this.log.Debug("Remove key:" + key);
                    this.keyValueCollection.Remove(key);
                    changed = new ConfigElement(key, null, ConfigElement.Kind.Removed);
                }
            }
            return changed;
        }
        #endregion
        #region Public methods

        /// <summary>
        /// Fixed name of this dictionary, also returned by the Name override.
        /// </summary>
        public static string OwnName { get { return "ConfigAgentGroup"; } }

        public override string Name { get { return OwnName; } }

        /// <summary>
        /// Reads only the merged view, under the lock, and returns false with value null when the
        /// key is absent.
        /// </summary>
        public override bool GetValueImpl(string key, out object value)
        {
            lock (this.lockCollection)
            {
                if ((this.keyValueCollection != null) && (this.keyValueCollection.ContainsKey(key)))
                {
                    value = this.keyValueCollection.Get(key);
                    return true;
                }
                value = null;
                return false;
            }
        }

        /// <summary>
        /// Writes through this interface are refused with false. The merged view changes only
        /// through Register, the two event handlers and RefreshValue.
        /// </summary>
        public override bool SetValueImpl(string key, object value)
        {
            return false;
        }

        /// <summary>
        /// Removals through this interface are refused in the same way.
        /// </summary>
        public override bool RemoveImpl(string key)
        {
            return false;
        }

        /// <summary>
        /// Keys of the merged view are read under lockCollection. With the Monitor.Enter overload
        /// that takes lockTaken, the finally block releases the lock only if it was actually
        /// acquired.
        /// </summary>
        public override string[] AllKeys
        {
            get
            {
                // Returns an empty array instead of null when there is no collection.
                if (this.keyValueCollection == null)
                    return new string[0];

                bool lockTaken = false;
                string[] temp;
                try
                {
                    Monitor.Enter(this.lockCollection, ref lockTaken);
                    temp = this.keyValueCollection.AllKeys;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this.lockCollection);
                }
                return temp;
            }
        }

        /// <summary>
        /// Loads the agent's groups and builds the merged view. The reconnect handler is attached
        /// first, whatever the connection state. Retrieval happens only when connected, and the
        /// event handlers and tenant subscription are set up only if the agent is loaded. An
        /// exception during retrieval is logged and leaves agentGroups null, so no group is
        /// tracked.
        /// </summary>
        public override void Register()
        {
            try
            {
                ICollection<CfgAgentGroup> agentGroups = null;

                configurationService.NecessaryNotificationAgainEvent += configurationService_NecessaryNotificationAgainEvent;

                if (configurationService.IsConnected)
                {
                    try
                    {
                        if (log.IsDebugEnabled)
                        {
                            log.Debug("RetrieveMultipleObjects Begin CfgAgentGroup");
                        }
                        // Groups are selected by the agent's person DBID within the agent's
                        // tenant.
                        agentGroups = configurationService.RetrieveMultipleObjects<CfgAgentGroup>(new CfgAgentGroupQuery { PersonDbid = agent.ConfPerson.DBID, TenantDbid = agent.ConfPerson.GetTenantDBID().Value });
                        if (log.IsDebugEnabled)
                        {
                            log.Debug("RetrieveMultipleObjects End CfgAgentGroup");
                        }

                        // Only If the agent is already loaded
                        if (agent.IsLoaded)
                        {
                            // ConfigServiceHandler gets this object as its filter.
                            // ConfigServiceHandlerNewDelete gets null, because it must handle
                            // groups that are not tracked yet, which Invoke would reject.
                            this.configurationService.ConfigService.Register(ConfigServiceHandler, this);
                            this.configurationService.ConfigService.Register(ConfigServiceHandlerNewDelete, null);
                            this.register = true;

                            NotificationQuery notificationQuery = new NotificationQuery();
                            notificationQuery.ObjectType = CfgObjectType.CFGAgentGroup;
                            notificationQuery.TenantDbid = this.configurationService.WorkingTenant;

                            // Subscribes to notifications for all agent groups of the working
                            // tenant, so that membership changes for untracked groups also arrive.
                            subscription = this.configurationService.SubscribeNotification(notificationQuery, this);
                        }
                    }
                    catch (Exception ex)
                    {
                        this.log.Error("Register: Exception", ex);
                    }
                }
                // Sort by Agent Group Name the retrieve Agents Group list
                if ((agentGroups != null) && (agentGroups.Count > 0))
                {
                    // Groups are merged in name order, so the first group by name supplies each
                    // key and later duplicates only log a warning; e.g. Alpha with k=1 and then
                    // Beta with k=2 leave k=1.
                    var sortedAgentGroupList = agentGroups.ToList();
                    sortedAgentGroupList.Sort(new CfgAgentGroupSorter());
                    lock (this.lockCollection)
                    {
                        foreach (var cfgAgentGroup in sortedAgentGroupList)
                        {
                            var agentGroupDictionary = new AgentGroupDictionary(cfgAgentGroup);
                            this.AgentGroupDictionaries.Add(agentGroupDictionary.DBID, agentGroupDictionary);
                            this.SortedDictionaries.Add(agentGroupDictionary);
                            agentGroupDictionary.Register(this.configurationService, this.agent);

                            if (cfgAgentGroup.GroupInfo.UserProperties.ContainsKey("interaction-workspace"))
                            {
                                var temp = cfgAgentGroup.GroupInfo.UserProperties.GetAsKeyValueCollection("interaction-workspace");
                                foreach (var key in temp.AllKeys)
                                {
                                    // Each group's copy keeps every key, including those that lose
                                    // to an earlier group, so they can take over later through
                                    // CheckRemoveKey.
                                    agentGroupDictionary.Dictionary.Add(key, temp.Get(key));

                                    if (!this.keyValueCollection.ContainsKey(key))
                                    {
                                        this.keyValueCollection.Add(key, temp.Get(key));
                                    }
                                    else
                                    {
                                        this.log.Warn("This key '" + key + "' of '" + cfgAgentGroup.GroupInfo.Name +
                                                      "' is already defined");
                                    }
                                }
                            }
                            else
                            {
                                if (this.log.IsDebugEnabled)
                                    this.log.Debug(string.Format(CultureInfo.InvariantCulture, "No interaction-workspace section in the AgentGroup: {0}", cfgAgentGroup.GroupInfo.Name));
                            }
                        }
                        // The final sort uses AgentGroupDictionary.CompareTo by Name.
                        SortedDictionaries.Sort();
                    }
                }
            }
            catch (Exception ex)
            {
                this.log.Error("Cannot get the AgentGroup: " + ex.ToString());
            }
        }

        /// <summary>
        /// Detaches the reconnect handler. When connected, it removes the event handlers (only if
        /// Register added them), the tenant subscription and each group's subscription. The map of
        /// groups is cleared even when disconnected.
        /// </summary>
        public override void Unregister()
        {
            configurationService.NecessaryNotificationAgainEvent -= configurationService_NecessaryNotificationAgainEvent;

            if (configurationService.IsConnected)
            {
                try
                {
                    if (register)
                    {
                        this.configurationService.ConfigService.Unregister(ConfigServiceHandler);
                        this.configurationService.ConfigService.Unregister(ConfigServiceHandlerNewDelete);
                        if (subscription != null)
                            configurationService.UnsubscribeNotification(subscription, this);
                    }

                    // Remove the notification of CfgAgentGroup
                    foreach (var agentGroup in this.AgentGroupDictionaries.Values)
                    {
                        agentGroup.Unregister(this.configurationService);
                    }
                }
                catch (Exception ex)
                {
                    this.log.Error("Unregister: Exception", ex);
                }
            }
            this.AgentGroupDictionaries.Clear();
        }

        /// <summary>
        /// Filter for ConfigServiceHandler: returns true only when the event's ObjectId matches the
        /// DBID of a tracked group, found by a linear scan under the lock.
        /// </summary>
        public bool Invoke(ConfEvent obj)
        {
            lock (this.lockCollection)
            {
                foreach (var agentGroup in this.AgentGroupDictionaries.Values)
                {
                    if (obj.ObjectId.Equals(agentGroup.AgentGroup.DBID))
                        return true;
                }
            }

            return false;
        }

        #endregion

        /// <summary>
        /// Adds each key of a group's section to that group's copy and updates the merged view. A
        /// key new to the merged view is reported as Added. An existing key is overwritten only
        /// when the group now winning by name holds a value different from the merged one. Null
        /// input returns an empty list.
        /// </summary>
        protected IList<ConfigElement> CheckAddKey(AgentGroupDictionary agentGroupDictionary, KeyValueCollection temp)
        {
            IList<ConfigElement> changedElementDictionary = new List<ConfigElement>();
            ConfigElement changed = null;

            if (temp == null)
                return changedElementDictionary;

            foreach (var key in temp.AllKeys)
            {
                // Added to the group's copy before the precedence check, so GetNewValue can see
                // it.
                agentGroupDictionary.Dictionary.Add(key, temp.Get(key));
                if (!this.keyValueCollection.ContainsKey(key))
                {
                    changed = SetValue(key, temp.Get(key));
                    if (changed != null)
                    {
                        changedElementDictionary.Add(changed);
                    }
                }
                else
                {
                    var newValue = GetNewValue(key);
                    if (newValue != GetValue(key))
                    {
                        // When the added group sorts first among the holders of the key, newValue
                        // is its value, so storing temp.Get(key) matches it.
                        changed = SetValue(key, temp.Get(key));
                        if (changed != null)
                        {
                            changedElementDictionary.Add(changed);
                        }
                    }
                    else
                    {
                        if (this.log.IsDebugEnabled)
                            this.log.Debug("CheckAddKey: This key '" + key + "' of '" +
                                           agentGroupDictionary.Name +
                                           "' is already defined");
                    }
                }
            }
            return changedElementDictionary;
        }

        /// <summary>
        /// Removes keys from one group's copy and resolves each again in the merged view from the
        /// remaining groups. Absent in both places: no change. No remaining holder: Removed.
        /// Remaining winner equal to the current value, ignoring case: no change. Otherwise the
        /// merged view takes the remaining winner's value, reported as Updated.
        /// </summary>
        protected IList<ConfigElement> CheckRemoveKey(AgentGroupDictionary agentGroupDictionary, string[] theAllKeys)
        {
            IList<ConfigElement> changedElementDictionary = new List<ConfigElement>();
            ConfigElement changed = null;

            if (theAllKeys == null)
                return changedElementDictionary;

            foreach (var key in theAllKeys)
            {
                // Removed from the group's copy first, so GetNewValue ignores this group for the
                // key.
                agentGroupDictionary.Dictionary.Remove(key);
                // Despite its name, oldValue is the value from the highest-ranked group still
                // holding the key.
                var oldValue = GetNewValue(key);
                var currentValue = GetValue(key);

                if ((oldValue == null) && (currentValue == null))
                {
                    if (this.log.IsDebugEnabled)
                        this.log.Debug("CheckRemoveKey: This key '" + key + "' of '" + agentGroupDictionary.Name +
                                       "' is already removed");
                }
                else if (oldValue == null)
                {
                    changed = Remove(key);
                    if (changed != null)
                    {
                        changedElementDictionary.Add(changed);
                    }
                }
                else if (oldValue.Equals(currentValue, StringComparison.OrdinalIgnoreCase))
                {
                    if (this.log.IsDebugEnabled)
                        this.log.Debug("CheckRemoveKey: This key '" + key + "' of '" + agentGroupDictionary.Name +
                                       "' is overrided");
                }
                else
                {
                    // Example: the merged k=ON comes from Alpha, and Beta holds k=OFF. Removing k
                    // from Alpha gives oldValue OFF and current ON, so k is set to OFF and
                    // reported as Updated. Had Beta held "on", the case-insensitive match would
                    // have left ON in place.
                    changed = SetValue(key, oldValue);
                    if (changed != null)
                    {
                        changedElementDictionary.Add(changed);
                    }
                }
            }
            return changedElementDictionary;
        }

        /// <summary>
        /// Runs when the configuration service signals that notifications must be renewed. It
        /// subscribes again to tenant-wide group notifications, but only if an earlier subscription
        /// exists, so Register's connection and load conditions still apply.
        /// </summary>
        private void configurationService_NecessaryNotificationAgainEvent(object sender, EventArgs e)
        {
            if (subscription != null)
            {
                NotificationQuery notificationQuery = new NotificationQuery();
                notificationQuery.ObjectType = CfgObjectType.CFGAgentGroup;
                notificationQuery.TenantDbid = this.configurationService.WorkingTenant;

                subscription = this.configurationService.SubscribeNotification(notificationQuery, this);
            }
        }

        /// <summary>
        /// Re-reads one key from the server. It finds the first group by name that holds the key,
        /// refreshes that group object, and applies the fresh value, or a removal, to the group's
        /// copy and the merged view. Keys not in the merged view are ignored, changes are raised
        /// only when there are some, and exceptions are logged rather than thrown.
        /// </summary>
        public virtual void RefreshValue(string key)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("Asking RefreshValue for key:'" + key + "'");
            }
            try
            {
                object value = null;
                // GetValueImpl takes the lock, and the walk and the update below hold it as well;
                // the server refresh between them runs without it.
                if (!this.GetValueImpl(key, out value))
                    return;

                List<ConfigElement> changedElementDictionary = new List<ConfigElement>();
                AgentGroupDictionary cfgAgentGroupDictionary = null;
                // This lock covers only the foreach loop that follows.
                lock (this.lockCollection)
                foreach (AgentGroupDictionary existDictionary in this.SortedDictionaries)
                {
                    if (existDictionary.Dictionary.ContainsKey(key))
                    {
                        cfgAgentGroupDictionary = existDictionary;
                        break;
                    }
                }

                if (cfgAgentGroupDictionary == null)
                    return;     // Not found the key in the dictionaries

                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("Refresh {0}/{1}", cfgAgentGroupDictionary.Name, cfgAgentGroupDictionary.DBID);
                }
                // Only the group found above is refreshed; other groups holding the same key are
                // not re-read.
                cfgAgentGroupDictionary.AgentGroup.Refresh();

                if (cfgAgentGroupDictionary.AgentGroup.GroupInfo == null)
                    return;         // Not found the UserProperties of the Agent Group in the Database

                lock (this.lockCollection)
                {
                KeyValueCollection properties = cfgAgentGroupDictionary.AgentGroup.GroupInfo.UserProperties;
                ConfigElement changed = null;
                if (properties != null)
                {
                    KeyValueCollection temp = properties.GetAsKeyValueCollection("interaction-workspace");
                    if (temp != null)
                    {
                        if (temp.ContainsKey(key))
                        {
                            var refreshedValue = temp.Get(key);
                            // As in ConfigServiceHandler, the group's copy is updated before
                            // comparing; the merged value changes only if this group is the winner
                            // and its value changed.
                            cfgAgentGroupDictionary.Dictionary.Set(key, temp.Get(key));
                            var newValue = GetNewValue(key);
                            if (newValue != GetValue(key))
                            {
                                changed = SetValue(key, temp.Get(key));
                                if (log.IsDebugEnabled)
                                    log.DebugFormat("Updated Refresh(" + key + "," + refreshedValue  + ") from {0}", cfgAgentGroupDictionary.Name);
                                if (changed != null)
                                {
                                    changedElementDictionary.Add(changed);
                                }
                            }
                        }
                        else
                        {
                            // The key is gone from this group on the server, so it is resolved
                            // again from the other groups as a single-key removal.
                            var listDeleted = this.CheckRemoveKey(cfgAgentGroupDictionary, new[] { key });
                            if (listDeleted != null)
                                changedElementDictionary.AddRange(listDeleted);
                            if (log.IsDebugEnabled)
                            {
                                log.Debug("Remove Refresh(" + key + ")");
                            }
                        }
                    }
                }
                }
                // Unlike the event handlers, nothing is raised here when the list is empty.
                if (changedElementDictionary.Count > 0)
                    OnMultipleElementDictionaryChanged(changedElementDictionary);
            }
            catch (Exception ex)
            {
                this.log.Error("RefreshValue for key:'" + key + "' Exception", ex);
            }
        }

        /// <summary>
        /// Per-group holder: the group object, its copy of the interaction-workspace section and
        /// its own notification subscription. Its name ordering is what SortedDictionaries.Sort
        /// relies on.
        /// </summary>
        public class AgentGroupDictionary : IComparable, IComparer<AgentGroupDictionary>
        {
            #region Properties

            public CfgAgentGroup AgentGroup { get; private set; }
            public KeyValueCollection Dictionary { get { return this.dictionaryValue; } }
            public string Name { get; set; }
            public int DBID { get; private set; }
            public Subscription Subscription { get; set; }

            #endregion

            private KeyValueCollection dictionaryValue;
            private IConfigurationService configurationService;

            public AgentGroupDictionary(CfgAgentGroup cfgAgentGroup)
            {
                this.AgentGroup = cfgAgentGroup;
                // Name and DBID are taken from the group when the holder is built.
                this.Name = this.AgentGroup.GroupInfo.Name;
                this.DBID = this.AgentGroup.DBID;
                this.dictionaryValue = new KeyValueCollection();
            }

            /// <summary>
            /// Keeps the service for later resubscription and subscribes to this group's
            /// notifications only when connected and the agent is loaded. A failure is written to
            /// the console rather than the logger, and Subscription keeps its previous value.
            /// </summary>
            public void Register(IConfigurationService configurationService, IAgent agent)
            {
                configurationService.NecessaryNotificationAgainEvent += configurationService_NecessaryNotificationAgainEvent;
                this.configurationService = configurationService;
                if (configurationService.IsConnected && agent.IsLoaded)
                {
                    try
                    {
                        this.Subscription = configurationService.SubscribeNotification(this.AgentGroup, this);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("AgentGroupDictionary, Register, Exception {0}", ex);
                    }
                }
            }

            /// <summary>
            /// Detaches the reconnect handler and, when connected and subscribed, unsubscribes from
            /// this group's notifications.
            /// </summary>
            public void Unregister(IConfigurationService configurationService)
            {
                configurationService.NecessaryNotificationAgainEvent -= configurationService_NecessaryNotificationAgainEvent;
                if (configurationService.IsConnected)
                {
                    if (this.Subscription != null)
                        configurationService.UnsubscribeNotification(this.Subscription, this);
                }
            }

            /// <summary>
            /// Subscribes again only if a subscription existed, replacing the old Subscription
            /// object.
            /// </summary>
            private void configurationService_NecessaryNotificationAgainEvent(object sender, EventArgs e)
            {
                if (this.Subscription != null)
                {
                    this.Subscription = this.configurationService.SubscribeNotification(this.AgentGroup, this);
                }
            }

            /// <summary>
            /// IComparer form of the same name ordering, using culture-sensitive string.CompareTo.
            /// </summary>
            public int Compare(AgentGroupDictionary x, AgentGroupDictionary y)
            {
                return x.Name.CompareTo(y.Name);
            }

            /// <summary>
            /// Against any other type, including null, this returns -1, so this holder sorts before
            /// that object.
            /// </summary>
            public int CompareTo(object obj)
            {
                var others = obj as AgentGroupDictionary;
                if (others != null)
                {
                    return Name.CompareTo(others.Name);
                }
                return -1;
            }
        }
    }
}
