/*
 * Exposes the "interaction-workspace" section of the loaded agent's tenant user properties as a
 * read-only configuration dictionary and keeps that local copy in step with configuration server
 * changes. The constructor takes a snapshot of the section once. After Register,
 * ConfigServiceHandler receives tenant deltas that Invoke has limited to the agent's own tenant.
 * It applies added, changed and deleted keys through SetValue and Remove under lockCollection,
 * then reports the resulting ConfigElement list in one OnMultipleElementDictionaryChanged call.
 * RefreshValue re-reads the tenant on demand for a single key and reports the change the same way,
 * while SetValueImpl and RemoveImpl refuse caller writes.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core.IWException;
using Torravan.Desktop.Modules.Core.Model;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Configuration;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Platform.ApplicationBlocks.Commons;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Core.Configuration
{
    /// <summary>
    /// The class is also the predicate passed to Register and SubscribeNotification, so only events
    /// that Invoke accepts reach ConfigServiceHandler.
    /// </summary>
    internal class ConfigTenant : ConfigDictionary, IPredicate<ConfEvent>
    {
        private readonly IConfigurationService configurationService;

        private readonly IAgent agent;
        private readonly ILogger log;

        /// <summary>
        /// Serializes writes to keyValueCollection from server callbacks and RefreshValue, and the
        /// AllKeys read.
        /// </summary>
        private object lockCollection;

        /// <summary>
        /// Handle returned by SubscribeNotification and kept so Unregister can unsubscribe; it
        /// stays null if Register never reached the subscription.
        /// </summary>
        private Subscription subscriptionTenant;

        /// <summary>
        /// Local copy of the tenant's "interaction-workspace" section. It stays null when the
        /// tenant had no such section at construction; then lookups fail, AllKeys is empty, and
        /// later server changes are dropped because SetValue and Remove do nothing on null.
        /// </summary>
        private KeyValueCollection keyValueCollection;

        public ConfigTenant(IConfigurationService configurationService, ILogger log, IAgent agent)
        {
            lockCollection = new Object();
            this.configurationService = configurationService;

            this.agent = agent;

            this.log = log.CreateChildLogger("ConfigTenant");
            this.log.Debug("ConfigTenant()");
            // The tenant properties are read just below, so an agent that is not loaded is
            // rejected with an exception instead of producing an empty dictionary.
            if (!this.agent.IsLoaded)
            {
                throw new InteractionWorkspaceException(InteractionWorkspaceExceptionErrorCode.ConfigAgentMustBeReloaded);
            }

            KeyValueCollection tenantProperties = this.agent.Tenant.UserProperties;
            if (tenantProperties.ContainsKey("interaction-workspace"))
            {
                this.keyValueCollection = tenantProperties.GetAsKeyValueCollection("interaction-workspace");
            }
        }

        public static string OwnName
        {
            get { return "ConfigTenant"; }
        }

        /// <summary>
        /// Acts only on ObjectUpdated events whose delta is a CfgDeltaTenant; all other events are
        /// ignored. Added, changed and deleted user properties are handled in that order, each only
        /// for its "interaction-workspace" subsection. Every resulting element is collected so
        /// listeners get one notification per event. For example, a delta that adds key a and
        /// deletes held key b yields [a Added, b Removed].
        /// </summary>
        protected void ConfigServiceHandler(ConfEvent message)
        {
            if (message.EventType.Equals(ConfEventType.ObjectUpdated))
            {
                var cfgDeltaTenant = message.Delta as CfgDeltaTenant;
                if (cfgDeltaTenant != null)
                {
                    IList<ConfigElement> listElement = new List<ConfigElement>();
                    ConfigElement element = null;
                    // The whole delta is applied under one lock, so AllKeys and RefreshValue
                    // cannot run between its added, changed and deleted parts.
                    lock (this.lockCollection)
                    {
                        KeyValueCollection kvcAdd = cfgDeltaTenant.AddedUserProperties;
                        if (kvcAdd != null && kvcAdd.Count > 0)
                        {
                            KeyValueCollection collection = kvcAdd.GetAsKeyValueCollection("interaction-workspace");
                            if (collection != null && collection.Count > 0)
                            {
                                foreach (string key in collection.AllKeys)
                                {
                                    // Added properties also go through SetValue, so a key that is
                                    // already held locally is reported as Updated rather than
                                    // Added.
                                    element = this.SetValue(key, collection.Get(key));
                                    if (element != null)
                                    {
                                        listElement.Add(element);
                                    }
                                }
                            }
                        }

                        KeyValueCollection kvcUpdate = cfgDeltaTenant.ChangedUserProperties;
                        if (kvcUpdate != null && kvcUpdate.Count > 0)
                        {
                            KeyValueCollection collection = kvcUpdate.GetAsKeyValueCollection("interaction-workspace");
                            if (collection != null && collection.Count > 0)
                            {
                                foreach (string key in collection.AllKeys)
                                {
                                    element = this.SetValue(key, collection.Get(key));
                                    if (element != null)
                                    {
                                        listElement.Add(element);
                                    }
                                }
                            }
                        }

                        KeyValueCollection kvcDelete = cfgDeltaTenant.DeletedUserProperties;
                        if (kvcDelete != null && kvcDelete.Count > 0)
                        {
                            KeyValueCollection collection = kvcDelete.GetAsKeyValueCollection("interaction-workspace");
                            if (collection != null && collection.Count > 0)
                            {
                                foreach (string key in collection.AllKeys)
                                {
                                    // Remove returns null for keys not held locally, so deleting
                                    // an unknown key produces no element.
                                    element = this.Remove(key);
                                    if (element != null)
                                    {
                                        listElement.Add(element);
                                    }
                                }
                            }
                        }
                    }

                    // Raised outside the lock and even when the list is empty, so listeners can
                    // receive an empty change list.
                    this.OnMultipleElementDictionaryChanged(listElement);
                }
            }
        }

        /// <summary>
        /// Picks the element kind before writing: a key already present gives Updated, and an
        /// absent key gives Added. It returns null and stores nothing when no section was loaded.
        /// Callers hold lockCollection.
        /// </summary>
        private ConfigElement SetValue(string key, object value)
        {
            ConfigElement configElement = null;
            if (this.keyValueCollection != null)
            {
                if (this.keyValueCollection.ContainsKey(key))
                {
                    configElement = new ConfigElement(key, value, ConfigElement.Kind.Updated);
                    if (this.log.IsDebugEnabled)
                    {
                        this.log.Debug("Updated (" + key + "," + value + ")");
                    }
                }
                else
                {
                    configElement = new ConfigElement(key, value, ConfigElement.Kind.Added);
                    if (this.log.IsDebugEnabled)
                    {
                        this.log.Debug("Added (" + key + "," + value + ")");
                    }
                }

                this.keyValueCollection.Set(key, value);
            }

            return configElement;
        }

        /// <summary>
        /// Returns a Removed element with a null value only when the key existed. Otherwise it
        /// returns null, and callers use that null to skip the notification.
        /// </summary>
        private ConfigElement Remove(string key)
        {
            ConfigElement configElement = null;
            if (this.keyValueCollection != null)
            {
                if (this.keyValueCollection.ContainsKey(key))
                {
                    if (this.log.IsDebugEnabled)
                    {
                        this.log.Debug("Remove key:" + key);
                    }

                    this.keyValueCollection.Remove(key);
                    configElement = new ConfigElement(key, null, ConfigElement.Kind.Removed);
                }
            }

            return configElement;
        }

        #region ConfigDictionary

        /// <summary>
        ///   A name that may be used like BusinessAttributes.Name or AgentGroups.Name
        /// </summary>
        public override string Name
        {
            get { return OwnName; }
        }

        /// <summary>
        /// Reads without taking lockCollection. It returns false with a null value when there is no
        /// section or the key is absent.
        /// </summary>
        public override bool GetValueImpl(string key, out object value)
        {
            if (this.keyValueCollection != null)
            {
                if (this.keyValueCollection.ContainsKey(key))
                {
                    value = this.keyValueCollection.Get(key);
                    return true;
                }
            }

            value = null;
            return false;
        }

        /// <summary>
        /// This have no sens for now !! Tenant is just readonly from IW !!
        /// </summary>
        public override bool SetValueImpl(string key, object value)
        {
            // Always reports failure. Local contents change only through server events or
            // RefreshValue.
            return false;
        }

        /// <summary>
        /// This have no sens for now !! Tenant is just readonly from IW !!
        /// </summary>
        public override bool RemoveImpl(string key)
        {
            // Always reports failure, the same as SetValueImpl.
            return false;
        }

        /// <summary>
        /// Subscribes only when the service is connected, the UpdateNotification option contains
        /// All or ThisTenant, and the agent is loaded. Otherwise no change events arrive and the
        /// copy stays as the constructor built it. Failures are logged, not thrown.
        /// </summary>
        public override void Register()
        {
            if (this.configurationService.IsConnected)
            {
                if (CoreOptions.Default.UpdateNotification.Contains(eConfigServerNotification.All)
                    || CoreOptions.Default.UpdateNotification.Contains(eConfigServerNotification.ThisTenant))
                {

                    if (this.agent.IsLoaded)
                    {
                        try
                        {
                            this.configurationService.ConfigService.Register(this.ConfigServiceHandler, this);
                            // If this call throws after the handler was registered,
                            // subscriptionTenant stays null and Unregister only removes the
                            // handler.
                            this.subscriptionTenant = this.configurationService.SubscribeNotification(this.agent.Tenant, this);
                        }
                        catch (Exception e)
                        {
                            this.log.Error("Register: Exception", e);
                        }
                    }

                }
            }

        }

        public override string[] AllKeys
        {
            get
            {
                if (this.keyValueCollection != null)
                {
                    // The key array is taken under the lock so it is not read while a delta or
                    // refresh is being applied.
                    lock (this.lockCollection)
                    {
                        return this.keyValueCollection.AllKeys;
                    }
                }
                else
                {
                    return new string[0];
                }
            }
        }

        /// <summary>
        /// Does nothing while disconnected. It unsubscribes only when a subscription was recorded,
        /// and exceptions are logged and swallowed.
        /// </summary>
        public override void Unregister()
        {
            if (this.configurationService.IsConnected)
            {
                try
                {
                    this.configurationService.ConfigService.Unregister(this.ConfigServiceHandler);
                    if (this.subscriptionTenant != null)
                    {
                        this.configurationService.ConfigService.Unsubscribe(this.subscriptionTenant);
                    }
                }
                catch (Exception e)
                {
                    this.log.Error("Unregister: Exception", e);
                }
            }
        }

        /// <param name="obj">
        /// A Framework object
        /// </param>
        public bool Invoke(ConfEvent obj)
        {
            // An event passes only while the agent is loaded and the event's object id equals the
            // tenant DBID of the agent's person. For example, an event for object 101 passes when
            // that DBID is 101, and any other id is rejected.
            if (this.agent.IsLoaded)
            {
                int eventObjectId = obj.ObjectId;
                int objectIdToCompare = this.agent.ConfPerson.GetTenantDBID().Value;

                if (eventObjectId.Equals(objectIdToCompare))
                {
                    return true;
                }
            }

            return false;
        }

        #endregion ConfigDictionary

        /// <summary>
        /// Re-reads the tenant for one key that is already held locally. Unknown keys return early,
        /// so this method never adds keys. A changed value is stored as Updated, a key gone from
        /// the server section is removed, and an unchanged value produces no notification.
        /// Exceptions are logged and swallowed.
        /// </summary>
        public virtual void RefreshValue(string key)
        {
            if (this.log.IsDebugEnabled)
            {
                this.log.DebugFormat("Asking RefreshValue for key:'{0}'", key);
            }

            try
            {
                object str;
                if (!this.GetValueImpl(key, out str))
                {
                    // Key not exist !!! No need to refresh it !
                    return;
                }

                // Refresh runs before UserProperties is read, so the comparison below uses the
                // tenant's re-read properties rather than the constructor's snapshot.
                this.agent.Tenant.Refresh();

                KeyValueCollection tenantProperties = this.agent.Tenant.UserProperties;
                IList<ConfigElement> listElement = new List<ConfigElement>();
                ConfigElement element = null;
                if (tenantProperties != null)
                {
                    KeyValueCollection collection = tenantProperties.GetAsKeyValueCollection("interaction-workspace");
                    if (collection != null)
                    {
                        if (collection.ContainsKey(key))
                        {
                            object valueImpl = collection.Get(key);

                            // Compares against the locally held value fetched above. For example,
                            // a local 10 against a server 10 changes nothing, while a server 12
                            // stores 12 and reports Updated.
                            if (!valueImpl.Equals(str))
                            {
                                lock (this.lockCollection)
                                {
                                    element = this.SetValue(key, valueImpl);
                                }
                                if (this.log.IsDebugEnabled)
                                {
                                    this.log.Debug("Updated Refresh(" + key + "," + valueImpl + ")");
                                }
                            }
                        }
                        else
                        {
                            lock (this.lockCollection)
                            {
                                // The key vanished from the server section, so the local copy
                                // drops it too.
                                element = this.Remove(key);
                            }
                            if (this.log.IsDebugEnabled)
                            {
                                this.log.Debug("Remove Refresh(" + key + ")");
                            }
                        }

                        if (element != null)
                        {
                            listElement.Add(element);
                        }
                    }

                    // Unlike ConfigServiceHandler, this notifies listeners only when an element
                    // was actually produced.
                    if (listElement.Count > 0)
                    {
                        this.OnMultipleElementDictionaryChanged(listElement);
                    }
                }
            }
            catch (Exception e)
            {
                this.log.Error("RefreshValue for key:'" + key + "' Exception", e);
            }
        }
    }
}
