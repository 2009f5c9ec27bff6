/*
 * Presents the "interaction-workspace" section of the loaded agent's person user properties as a
 * configuration dictionary and keeps it in step with the configuration server. The constructor
 * holds a reference to that nested collection, creating and attaching an empty one when it is
 * absent. The overridden get, set and remove methods work on that collection under lockCollection.
 * Save writes the section back to the person unless record-locally mode has marked it read-only.
 * Register hooks person update events, filtered by Invoke to this agent's DBID.
 * ConfigServiceHandler and RefreshValue merge server-side changes into the collection and raise
 * one batched change notification.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Platform.ApplicationBlocks.Commons;
using Torravan.Platform.ApplicationBlocks.Commons.Broker;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Core.Configuration
{
    internal class ConfigAgent : ConfigDictionary, IPredicate<ConfEvent>, Torravan.Desktop.Modules.Core.Configurations.IConfigRecordLocally
    {
        private readonly IAgent agent;
        readonly Torravan.Platform.Commons.Logging.ILogger log;
        /// <summary>
        /// Guards keyValueCollection, because UI calls and configuration-service callbacks can
        /// reach it concurrently.
        /// </summary>
        readonly object lockCollection;
        readonly IConfigurationService configurationService;
        /// <summary>
        /// Stays null until Register succeeds, and the re-notification handler re-subscribes only
        /// when it is non-null.
        /// </summary>
        private Subscription subscriptionAgent;
        /// <summary>
        /// isReadOnly counts only once isReadOnlyInitialized is set, so Save always writes until
        /// InitializeRecordLocally has run.
        /// </summary>
        private bool isReadOnlyInitialized = false;
        private bool isReadOnly = false;

        Torravan.Platform.Commons.Collections.KeyValueCollection keyValueCollection = null;

        public ConfigAgent(Torravan.Platform.Commons.Logging.ILogger log, IAgent agent, IConfigurationService configurationService)
            : base()
        {
            this.agent = agent;
            this.configurationService = configurationService;
            this.log = log.CreateChildLogger("ConfigAgent");
            this.log.Debug("ConfigAgent()");
            lockCollection = new object();

            // An unloaded agent has no ConfPerson to bind to, so construction fails instead of
            // creating an empty dictionary.
            if (!agent.IsLoaded)
            {
                throw new Modules.Core.IWException.InteractionWorkspaceException(
                                  Modules.Core.IWException.InteractionWorkspaceExceptionErrorCode.ConfigAgentMustBeReloaded);
            }
            Torravan.Platform.Commons.Collections.KeyValueCollection upCollection = agent.ConfPerson.UserProperties;
            // When the section is missing, an empty one is attached to the person so that Save and
            // later lookups find the same key.
            if (upCollection.ContainsKey("interaction-workspace"))
            {
                keyValueCollection = upCollection.GetAsKeyValueCollection("interaction-workspace");
            }
            else
            {
                keyValueCollection = new KeyValueCollection();
                upCollection.Set("interaction-workspace", keyValueCollection);
            }
        }

        public static string OwnName
        {
            get { return "ConfigAgent"; }
        }

        protected void ConfigServiceHandler(ConfEvent message)
        {
            // Only updates whose delta is a person delta are merged; other event types and other
            // delta kinds are ignored.
            if (message.EventType.Equals(ConfEventType.ObjectUpdated))
            {
                CfgDeltaPerson delta = message.Delta as CfgDeltaPerson;
                if (delta != null)
                {
                    IList<ConfigElement> noticeList = new List<ConfigElement>();
                    ConfigElement notice=null;
                    // Added and changed keys both go through SetValue, which classifies each key
                    // as Added or Updated by whether it is already held. Deleted keys go through
                    // Remove, which skips keys not held. For example, a delta adding "a" and
                    // deleting a held "b" yields [Added a, Removed b].
                    lock (lockCollection)
                    {
                        Platform.Commons.Collections.KeyValueCollection temp = delta.AddedUserProperties;
                        if (temp != null && temp.Count != 0)
                        {
                            Platform.Commons.Collections.KeyValueCollection opts = temp.GetAsKeyValueCollection("interaction-workspace");
                            if (opts != null && opts.Count != 0)
                            {
                                foreach (string k in opts.AllKeys)
                                {
                                    notice = SetValue(k, opts.Get(k));
                                    if (notice != null)
                                    {
                                        noticeList.Add(notice);
                                    }
                                }
                            }
                        }

                        temp = delta.ChangedUserProperties;
                        if (temp != null && temp.Count != 0)
                        {
                            Platform.Commons.Collections.KeyValueCollection opts = temp.GetAsKeyValueCollection("interaction-workspace");
                            if (opts != null && opts.Count != 0)
                            {
                                foreach (string k in opts.AllKeys)
                                {
                                    notice = SetValue(k, opts.Get(k));
                                    if (notice != null)
                                    {
                                        noticeList.Add(notice);
                                    }
                                }
                            }
                        }

                        temp = delta.DeletedUserProperties;
                        if (temp != null && temp.Count != 0)
                        {
                            Platform.Commons.Collections.KeyValueCollection opts = temp.GetAsKeyValueCollection("interaction-workspace");
                            if (opts != null && opts.Count != 0)
                            {
                                foreach (string k in opts.AllKeys)
                                {
                                    notice = Remove(k);
                                    if (notice != null)
                                    {
                                        noticeList.Add(notice);
                                    }
                                }
                            }
                        }
                    }
                    // The batch is raised once, after the lock is released, so listeners do not
                    // run while lockCollection is held; an empty batch raises nothing.
                    if (noticeList.Count > 0)
                    {
                        OnMultipleElementDictionaryChanged(noticeList);
                    }
                }
            }
        }

        /// <summary>
        /// Caller must hold lockCollection. No event is raised here; the notice is returned so
        /// callers can batch it. The result is null only when there is no collection.
        /// </summary>
        private ConfigElement SetValue(string key, object value)
        {
            ConfigElement notice = null;
            if (keyValueCollection != null)
            {
                // The kind is decided before Set, because after Set the key would always look
                // present.
                if (keyValueCollection.ContainsKey(key))
                {
                    notice=new ConfigElement(key, value, ConfigElement.Kind.Updated);

                    if (log.IsDebugEnabled)
                    {
                        log.Debug(string.Concat("Updated (", key, ",", value, ")"));
                    }
                }
                else
                {
                    notice = new ConfigElement(key, value, ConfigElement.Kind.Added);

                    if (log.IsDebugEnabled)
                    {
                        log.Debug(string.Concat("Added (", key, ",", value, ")"));
                    }
                }

                keyValueCollection.Set(key, value);
            }
            return notice;
        }

        /// <summary>
        /// Caller must hold lockCollection; returns null when the key is not held, so deleting an
        /// unknown key produces no notice.
        /// </summary>
        private ConfigElement Remove(string key)
        {
            ConfigElement notice = null;

            if (keyValueCollection != null && keyValueCollection.ContainsKey(key))
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("Remove key:"+key);
                }
                keyValueCollection.Remove(key);

                notice = new ConfigElement(key, null, ConfigElement.Kind.Removed);
            }
            return notice;
        }

        #region Override methods

        public override string Name
        {
            get { return OwnName; }
        }

        /// <summary>
        /// A missing key gives false with a null value, while a key stored with a null value gives
        /// true, so callers can tell the two apart.
        /// </summary>
        public override bool GetValueImpl(string key, out object value)
        {
            lock (lockCollection)
            {
                if (keyValueCollection.ContainsKey(key))
                {
                    value = keyValueCollection.Get(key);
                    return true;
                }
                value = null;
                return false;
            }
        }

        /// <summary>
        /// Changes are only in memory until Save is called. The change event is raised inside the
        /// lock, unlike the batched server path. Both branches return true.
        /// </summary>
        public override bool SetValueImpl(string key, object value)
        {
            lock (lockCollection)
            {
                DynamicCollectionEventArgs eventargs;
                if (keyValueCollection.ContainsKey(key))
                {
                    eventargs = new DynamicCollectionEventArgs(key, value, DynamicCollectionEventArgs.Kind.Updated);

                    if (log.IsDebugEnabled)
                    {
                        log.Debug(string.Concat("Updated (", key, ",", value, ")"));
                    }
                    keyValueCollection.Set(key, value);
                }
                else
                {
                    eventargs = new DynamicCollectionEventArgs(key, value, DynamicCollectionEventArgs.Kind.Added);

                    if (log.IsDebugEnabled)
                    {
                        log.Debug(string.Concat("Added (", key, ",", value, ")"));
                    }
                    // If Add throws, the exception is only logged, and the Added event below is
                    // still raised.
                    try
                    {
                        keyValueCollection.Add(key, value);
                    }
                    catch (Exception e)
                    {
                        log.ErrorFormat("Exception", e);
                    }
                }

                OnDictionaryChanged(eventargs);
                return true;
            }
        }

        public override bool RemoveImpl(string key)
        {
            lock (lockCollection)
            {
                if (keyValueCollection.ContainsKey(key))
                {
                    // Listeners are notified before removal, while the key is still present in the
                    // collection.
                    OnDictionaryChanged(new DynamicCollectionEventArgs(key, null, DynamicCollectionEventArgs.Kind.Removed));
                    keyValueCollection.Remove(key);
                    return true;
                }
                return false;
            }
        }

        public override void Save()
        {
            // The check is skipped only when record-locally mode is both initialized and
            // read-only.
            if (isReadOnlyInitialized && isReadOnly)
            { 
                return; 
            }

            try
            {
                // The whole section is put back under its key before the person is saved; a save
                // failure is logged, not thrown.
                agent.ConfPerson.UserProperties.Set("interaction-workspace", keyValueCollection);
                agent.ConfPerson.Save();
            }
            catch (Exception e)
            {
                log.Error("Cannot save ConfPerson :", e);
            }
        }

        public override void Register()
        {
            // The re-notification handler is attached on every call, even when the server
            // registration below is skipped.
            configurationService.NecessaryNotificationAgainEvent += new EventHandler(configurationService_NecessaryNotificationAgainEvent);

            // When disconnected or not loaded, subscriptionAgent stays null, so later
            // re-notification requests do not subscribe either.
            if (configurationService.IsConnected && agent.IsLoaded)
            {
                try
                {
                    configurationService.ConfigService.Register(ConfigServiceHandler, this);
                    subscriptionAgent = configurationService.SubscribeNotification(agent.ConfPerson, this);
                }
                catch (Exception e)
                {
                    log.Error("Register: Exception", e);
                }
            }
        }

        public override void Unregister()
        {
            // A fresh delegate detaches the earlier one, because delegates compare equal by target
            // and method.
            configurationService.NecessaryNotificationAgainEvent -= new EventHandler(configurationService_NecessaryNotificationAgainEvent);

            if (configurationService.IsConnected)
            {
                try
                {
                    configurationService.ConfigService.Unregister(ConfigServiceHandler);
                    // Unsubscribes only when Register obtained a subscription.
                    if (subscriptionAgent != null)
                    {
                        configurationService.UnsubscribeNotification(subscriptionAgent, this);
                    }
                }
                catch (Exception e)
                {
                    log.Error("Register: Exception", e);
                }
            }
        }

        public override bool IsAllowedToStoreData
        {
            get { return true; }
        }

        public override string[] AllKeys
        {
            get
            {
                // Returns an empty array rather than null, so callers can always iterate the
                // result.
                if (keyValueCollection == null)
                {
                    return new string[0];
                }

                lock (lockCollection)
                {
                    return keyValueCollection.AllKeys;
                }
            }
        }

        #endregion

        #region Implements IPredicate

        /// <summary>
        /// Filter passed to ConfigService.Register. It accepts only events for this agent's person
        /// DBID, and rejects everything while the agent is not loaded.
        /// </summary>
        public bool Invoke(ConfEvent obj)
        {
            if (agent.IsLoaded)
            {
                if ((obj.ObjectId.Equals(agent.ConfPerson.DBID)))
                {
                    return true;
                }
            }

            return false;
        }

        #endregion


        #region Implements RecordLocally

        public void InitializeRecordLocally()
        {
            // Read-only is decided once: true when the record-locally-only option is set or an
            // external record location is configured. Later changes to either have no effect.
            if (!isReadOnlyInitialized)
            {
                isReadOnly = (CoreOptions.Default.OptionsRecordLocallyOnly ||
                              !String.IsNullOrEmpty(ConfigExternalUser.RecordLocation));
                isReadOnlyInitialized = true;
            }
        }

        #endregion

        void configurationService_NecessaryNotificationAgainEvent(object sender, EventArgs e)
        {
            // Re-subscribes only if a subscription already existed, and replaces the stored one so
            // that Unregister releases the current subscription.
            if (subscriptionAgent != null)
            {
                subscriptionAgent = configurationService.SubscribeNotification(agent.ConfPerson, this);
            }
        }

        /// <summary>
        /// Only keys already held are refreshed. The person is reloaded from the server, and its
        /// value is compared with the local one. For example, local x="1" with server x="2" raises
        /// [Updated x], and server lacking x raises [Removed x]. An equal value raises nothing.
        /// Failures are logged, not thrown.
        /// </summary>
        public virtual void RefreshValue(string key)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("Asking RefreshValue for key:'" + key + "'");
            }
            try
            {
                object oldvalue = null;

                // Unknown keys return early, so a refresh never adds a key that was not held
                // before.
                if (!GetValueImpl(key, out oldvalue))
                {
                    return;
                }

                agent.ConfPerson.Refresh();
                Platform.Commons.Collections.KeyValueCollection upCollection = agent.ConfPerson.UserProperties;
                IList<ConfigElement> noticeList = new List<ConfigElement>();
                ConfigElement notice = null;
                if (upCollection != null)
                {
                    Platform.Commons.Collections.KeyValueCollection opts = upCollection.GetAsKeyValueCollection("interaction-workspace");
                    if (opts != null)
                    {
                        if (opts.ContainsKey(key))
                        {
                            object newvalue = opts.Get(key);
                            if (!newvalue.Equals(oldvalue))
                            {
                                lock (lockCollection)
                                {
                                    notice = SetValue(key, newvalue);
                                }
                                if (log.IsDebugEnabled)
                                {
                                    log.Debug(string.Concat("Updated Refresh(", key, ",", newvalue, ")"));
                                }
                            }
                        }
                        else
                        {
                            lock (lockCollection)
                            {
                                notice = Remove(key);
                            }

                            if (log.IsDebugEnabled)
                            {
                                log.Debug("Remove Refresh(" + key + ")");
                            }
                        }

                        if (notice != null)
                        {
                            noticeList.Add(notice);
                        }
                    }

                    if (noticeList.Count > 0)
                    {
                        OnMultipleElementDictionaryChanged(noticeList);
                    }

                }

            }
            catch (Exception e)
            {
                log.Error("RefreshValue for key:'" + key + "' Exception", e);
            }
        }
    }
}
