/*
 * Caches the "interaction-workspace" user properties of named configuration transactions and
 * merges several of them into one attached-data collection. OverwriteOptions splits a
 * comma-separated list of transaction names and pulls each set through GetKeyValueCollection,
 * which serves cached entries or queries the configuration service the first time a name is seen.
 * The cache is two maps kept in step under lockCollection: name to property collection, and DBID
 * to name. Register subscribes to all transaction notifications of the working tenant; Invoke
 * passes only those for cached DBIDs, and ConfigServiceHandler applies their property changes and
 * renames. Unregister drops the subscription and empties both maps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Enterprise.Commons;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.ApplicationBlocks.Commons;
using Torravan.Platform.ApplicationBlocks.Commons.Broker;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Desktop.Modules.Core.Configurations
{
	class ConfigAttachedDataManager :  IConfigAttachedDataManager, IPredicate<ConfEvent>
	{
		readonly IAgent agent;
		readonly ILogger log;
		private readonly object lockCollection;
		private readonly IConfigurationService configurationService;
		/// <summary>
		/// Transaction name to its cached "interaction-workspace" properties, keyed by the name
		/// requested in OverwriteOptions.
		/// </summary>
		private Dictionary<string, KeyValueCollection> transactions;
		private Subscription subscription;
		/// <summary>
		/// Transaction DBID to the name its properties sit under in transactions; deltas carry only
		/// the DBID, so ConfigServiceHandler finds the collection through this map.
		/// </summary>
		private Dictionary<int, string> transactionDbidToName;
		/// <summary>
		/// True once handler registration and subscription both succeeded; Unregister undoes them
		/// only then.
		/// </summary>
		private bool register;

		public ConfigAttachedDataManager(ILogger log, IAgent agent, IConfigurationService configurationService)
		{
			this.agent = agent;
			this.configurationService = configurationService;
			this.log = log.CreateChildLogger("ConfigAttachedDataManager");
			this.log.Debug("ConfigAttachedDataManager()");
			lockCollection = new object();
			transactions =new Dictionary<string, KeyValueCollection>();
			transactionDbidToName =new Dictionary<int, string>();
		}

	    /// <summary>
	    /// Runs only for events Invoke accepted, so delta.DBID is expected in
	    /// transactionDbidToName. Added properties are appended with Add, changed ones overwritten
	    /// through the indexer and deleted ones removed, each under the lock and only when the
	    /// delta part has a non-empty "interaction-workspace" subsection.
	    /// </summary>
	    protected void ConfigServiceHandler(ConfEvent message)
	    {
	        if (message.EventType.Equals(ConfEventType.ObjectUpdated))
	        {
	            CfgDeltaTransaction delta = message.Delta as CfgDeltaTransaction;
	            if (delta != null)
	            {
	                Torravan.Platform.Commons.Collections.KeyValueCollection added = delta.AddedUserProperties;
	                if ((added != null) && (added.Count != 0))
	                {
	                    Torravan.Platform.Commons.Collections.KeyValueCollection elmt = added.GetAsKeyValueCollection("interaction-workspace");
	                    if ((elmt != null) && (elmt.Count != 0))
	                    {
	                        lock (lockCollection)
	                        {
	                            Torravan.Platform.Commons.Collections.KeyValueCollection col = transactions[
	                                transactionDbidToName[delta.DBID]];
	                            foreach (string keyValue in elmt.Keys)
	                            {
	                                col.Add(keyValue, elmt[keyValue]);
	                            }
	                        }
	                    }
	                }

	                Torravan.Platform.Commons.Collections.KeyValueCollection changed = delta.ChangedUserProperties;
	                if ((changed != null) && (changed.Count != 0))
	                {
	                    Torravan.Platform.Commons.Collections.KeyValueCollection elmt = changed.GetAsKeyValueCollection("interaction-workspace");
	                    if ((elmt != null) && (elmt.Count != 0))
	                    {
	                        lock (lockCollection)
	                        {
	                            Torravan.Platform.Commons.Collections.KeyValueCollection col = transactions[
	                                transactionDbidToName[delta.DBID]];
	                            foreach (string keyValue in elmt.Keys)
	                            {
	                                col[keyValue] = elmt[keyValue];
	                            }
	                        }
	                    }
	                }

	                Torravan.Platform.Commons.Collections.KeyValueCollection deleted = delta.DeletedUserProperties;
	                if ((deleted != null) && (deleted.Count != 0))
	                {
	                    Torravan.Platform.Commons.Collections.KeyValueCollection elmt = deleted.GetAsKeyValueCollection("interaction-workspace");
	                    if ((elmt != null) && (elmt.Count != 0))
	                    {
	                        lock (lockCollection)
	                        {
	                            Torravan.Platform.Commons.Collections.KeyValueCollection col = transactions[
	                                transactionDbidToName[delta.DBID]];
	                            foreach (string key in elmt.Keys)
	                            {
	                                col.Remove(key);
	                            }
	                        }
	                    }
	                }
	            }

	            // When the delta carries a name, the collection moves to that name and the DBID
	            // map follows. Example: DBID 7 cached as "X" with delta.Name "Y" leaves
	            // transactions holding "Y" and transactionDbidToName[7] equal to "Y"; an unchanged
	            // name is removed and re-added under the same key.
	            if ((delta != null) && (delta.Name != null))
	            {
	                lock (lockCollection)
	                {
	                    Torravan.Platform.Commons.Collections.KeyValueCollection col = transactions[
	                        transactionDbidToName[delta.DBID]];
	                    transactions.Remove(transactionDbidToName[delta.DBID]);
	                    transactionDbidToName[delta.DBID] = delta.Name;
	                    transactions.Add(delta.Name, col);
	                }
	            }
	        }
	    }

	    #region IPredicate[ConfEvent] Members

        /// <summary>
        /// The tenant-wide subscription reports every transaction, but only those already loaded
        /// into the cache reach ConfigServiceHandler.
        /// </summary>
        public bool Invoke(ConfEvent obj)
		{
            lock (lockCollection)
            {
                if (transactionDbidToName.Keys.Contains(obj.ObjectId))
                {
                    return true;
                }
            }
			return false;
		}

		#endregion

		/// <summary>
		/// Merge ConfigAttachedData option and add it to CAD
		/// </summary>
		/// <param name="value">list of Option of ConfigAttachedData in Configuration Server</param>
		/// <returns>CAD</returns>
        public KeyValueCollection OverwriteOptions(string value)
        {
            // Example: "A, B,,A" splits to "A", " B", "A" once empty entries are dropped, and
            // trimming gives "A", "B", "A"; a whitespace-only entry survives the split and becomes
            // an empty name.
            string[] separators = new[] { "," };
            string[] transactionList = value.Split(separators, StringSplitOptions.RemoveEmptyEntries);
            int nb = 0;
            while (nb < transactionList.Length)
            {
                transactionList[nb] = transactionList[nb].Trim();
                nb++;
            }
            KeyValueCollection cad = new KeyValueCollection();
            // An empty or separator-only list returns an empty collection and logs nothing.
            if (transactionList.Length > 0)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("ContextualConfigManager uses:\n");
                sb.Append("*********************************  ConfigAttachedData  *****************************\n");
                // Earlier transactions win: a key already in cad is skipped, so with A before B,
                // A's value for a shared key is kept, and a repeated name adds nothing.
                foreach (string transaction in transactionList)
                {
                    KeyValueCollection ret = GetKeyValueCollection(transaction);
                    // The header is written even when the transaction has no properties or could
                    // not be loaded, in which case ret is empty.
                    sb.Append("#############################  Transaction " + transaction +
                              " #############################\n");
                    object oret = null;
                    foreach (string key in ret.AllKeys)
                    {
                        if (!cad.ContainsKey(key))
                        {
                            oret = ret[key];
                            cad.Add(key, oret);
                            sb.AppendFormat("{0,-90} ='{1}'\n","'"+ key+"'", oret.ToString());
                        }
                    }
                }
                sb.Append("*********************************  ConfigAttachedData End *****************************");
                // The merged result goes out as one Info entry with each quoted key padded to 90
                // characters.
                log.Info(sb.ToString());
            }
            return cad;
        }

        /// <summary>
		/// Register to handle notifications.
		/// </summary>
		public void Register()
        {
			// Attached unconditionally so a later resubscription request is heard; server
			// registration and the tenant-wide CFGTransaction subscription happen only when
			// connected.
			configurationService.NecessaryNotificationAgainEvent += configurationService_NecessaryNotificationAgainEvent;
			if (configurationService.IsConnected)
			{
				try
				{
					configurationService.ConfigService.Register(ConfigServiceHandler, this);
					NotificationQuery query = new NotificationQuery();
					query.ObjectType = CfgObjectType.CFGTransaction;
					query.TenantDbid = configurationService.WorkingTenant;
					subscription = configurationService.SubscribeNotification(query, this);
					// Set last, so a failure in any earlier step leaves it false.
					register = true;
				}
				catch (Exception ex)
				{
					log.Error("Register: Exception", ex);
				}
			}
		}

		/// <summary>
		/// Unregister from notifications.
		/// </summary>
		public void Unregister()
		{
		    // Any exception, including one outside the inner try, is swallowed so teardown never
		    // throws.
		    try
		    {
		        configurationService.NecessaryNotificationAgainEvent -= configurationService_NecessaryNotificationAgainEvent;
		        if (configurationService.IsConnected)
		        {
		            try
		            {
		                if (register)
		                {
		                    configurationService.ConfigService.Unregister(ConfigServiceHandler);
		                    if (subscription != null)
		                    {
		                        configurationService.UnsubscribeNotification(subscription, this);
		                        subscription = null;
		                    }
		                    register = false;
		                }
		            }
		            catch (Exception ex)
		            {
		                log.Error("Unregister: Exception", ex);
		            }
		            // The caches are emptied only when connected; afterwards OverwriteOptions
		            // reloads transactions from the server.
		            transactions.Clear();
		            transactionDbidToName.Clear();
		        }
		    }
		    catch
		    {}
		}

		/// <summary>
		/// The lookup and any first-time server query both run under lockCollection, so handler
		/// deltas and Invoke wait while a transaction is fetched.
		/// </summary>
		private KeyValueCollection GetKeyValueCollection(string name)
		{
			lock (lockCollection)
			{
				if(transactions.ContainsKey(name))
				{
					return transactions[name];
				}
				else
				{
					return CreateKeyValueCollection(name);
				}
			}
		}


		/// <summary>
		/// Caller must hold lockCollection. A found transaction is cached under the requested name,
		/// with an empty collection if it lacks an "interaction-workspace" section; when none is
		/// found an empty collection is returned uncached, so the next request queries the server
		/// again.
		/// </summary>
		private KeyValueCollection CreateKeyValueCollection(string name)
		{
			KeyValueCollection col = new KeyValueCollection();
			CfgTransaction trans = CfgTransaction(name);
			if (trans != null)
			{
				if (trans.UserProperties.ContainsKey( "interaction-workspace"  ))
				{
					Torravan.Platform.Commons.Collections.KeyValueCollection elmt = trans.UserProperties.GetAsKeyValueCollection( "interaction-workspace");
					foreach(string key in elmt.AllKeys)
					{
						col.Add(key,elmt[key]);
					}
				}
                transactionDbidToName.Add(trans.DBID, trans.Name);
                transactions.Add(name,col);
			}
			else if (log.IsWarnEnabled)
			{
				log.WarnFormat("CfgTransaction {0} is null", name);
			}
			return col;
		}

		/// <summary>
		/// Looks up a CFGTransactionList transaction by name in the working tenant; protocol errors
		/// are logged as warnings, others as errors, and both yield null.
		/// </summary>
		private CfgTransaction CfgTransaction(string name)
		{
			CfgTransaction obj = null;
			try
			{
				CfgTransactionQuery query = new CfgTransactionQuery();
				query.TenantDbid = configurationService.WorkingTenant;
				query.ObjectType = CfgTransactionType.CFGTransactionList;
				query.Name = name;
				if (log.IsDebugEnabled)
				{
					log.DebugFormat("RetrieveObject Begin CfgTransaction {0}", name);
				}
				obj = configurationService.RetrieveObject<CfgTransaction>(query);
				if (log.IsDebugEnabled)
				{
					log.DebugFormat("RetrieveObject End CfgTransaction {0}", name);
				}
			}
			catch (Torravan.Platform.Commons.Protocols.ProtocolException pe)
			{
				log.WarnFormat("CfgTransaction: Connection Config Server Exception: {0}", pe.Message);
			}
			catch (Exception ex)
			{
				log.Error("CfgTransaction: Exception", ex);
			}
			return obj;
		}

		/// <summary>
		/// Rebuilds the same tenant-wide transaction query and renews the subscription, but only
		/// when Register had subscribed.
		/// </summary>
		private void configurationService_NecessaryNotificationAgainEvent(object sender, EventArgs e)
		{
			// resubscribe
			if (subscription != null)
			{
				NotificationQuery query = new NotificationQuery();
				query.ObjectType = CfgObjectType.CFGTransaction;
				query.TenantDbid = configurationService.WorkingTenant;
				subscription = configurationService.SubscribeNotification(query, this);
			}
		}
	}
}
