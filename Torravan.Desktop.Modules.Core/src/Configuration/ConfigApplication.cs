/*
 * Exposes the "interaction-workspace" option section of the configuration service's own
 * application object as a read-only ConfigDictionary and keeps it current. The constructor loads
 * the section once. Register then attaches ConfigServiceHandler and subscribes to notifications
 * for that application, with Invoke as the filter so only events about its DBID arrive. Each
 * update delta is folded into the held collection under lockCollection, and the resulting Added,
 * Updated and Removed elements are raised together through OnMultipleElementDictionaryChanged.
 * RefreshValue re-reads one known key on demand, and NecessaryNotificationAgainEvent renews the
 * subscription.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.ApplicationBlocks.Commons;
using Torravan.Platform.ApplicationBlocks.Commons.Broker;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Desktop.Modules.Core.Configuration
{
	class ConfigApplication : ConfigDictionary, IPredicate<ConfEvent>
	{
		readonly ILogger log;
		/// <summary>
		/// The application's "interaction-workspace" section; it stays null when the application or
		/// section is missing, so lookups fail, AllKeys is empty and deltas produce no changes.
		/// </summary>
		private KeyValueCollection keyValueCollection;
		/// <summary>
		/// Guards keyValueCollection so delta handling, RefreshValue, GetValueImpl and AllKeys see
		/// a consistent collection.
		/// </summary>
		private readonly object lockCollection;
		private readonly IConfigurationService configurationService;
		/// <summary>
		/// Non-null only after Register subscribed; its presence gates resubscription and
		/// Unregister.
		/// </summary>
		private Subscription subscriptionApplication;
		/// <summary>
		/// Set once ConfigServiceHandler is registered, so Unregister removes the handler only if
		/// it was added.
		/// </summary>
		private bool isRegistered;

		public ConfigApplication(ILogger log, IConfigurationService configurationService )
		{
			lockCollection =new object();
			
			this.log = log.CreateChildLogger("ConfigApplication");
			this.log.Debug("ConfigApplication()");
			this.configurationService = configurationService;
			// Construction fails fast with ConfigServerNotConnected; nothing below runs without a
			// connection.
			if(!configurationService.IsConnected)
			{
				throw new IWException.InteractionWorkspaceException(IWException.InteractionWorkspaceExceptionErrorCode.ConfigServerNotConnected);
			}
			// Errors while reading the section are logged and swallowed, leaving
			// keyValueCollection null instead of failing construction.
			try
			{
				if (configurationService.MyApplication != null)
				{
					if (configurationService.MyApplication.Options.ContainsKey("interaction-workspace"))
					{
						keyValueCollection = configurationService.MyApplication.Options.GetAsKeyValueCollection("interaction-workspace");
					}
					else
					{
						log.Debug(string.Format("No Torravan.Desktop section in the Application: {0}", configurationService.MyApplication.Name));
					}
				}
			}
			catch(Exception e)
			{
				log.Error("Cannot get the Application: "+e);
			}
		}

		/// <summary>
		/// Only ObjectUpdated events carrying a CfgDeltaApplication are handled. Added and changed
		/// options both go through SetValue, which picks Added or Updated by whether the key is
		/// already held; deleted options go through Remove. All three passes share one lock so a
		/// reader never sees a half-applied delta.
		/// </summary>
		protected void ConfigServiceHandler(ConfEvent message)
		{
			if (message.EventType.Equals(ConfEventType.ObjectUpdated))
			{
				CfgDeltaApplication delta = message.Delta as CfgDeltaApplication;
				if (delta != null)
				{
					IList<ConfigElement> notify = new List<ConfigElement>();
					ConfigElement change = null;
					lock (lockCollection)
					{
						KeyValueCollection added= delta.AddedOptions;
						// Each delta part is skipped when null or empty, and again when its
						// "interaction-workspace" subsection is missing or empty.
						if ((added != null) && (added.Count != 0))
						{
							KeyValueCollection elmt = added.GetAsKeyValueCollection("interaction-workspace");
							if ((elmt != null) && (elmt.Count != 0))
							{
								foreach (string keyValue in elmt.AllKeys)
								{
									change = SetValue(keyValue, elmt.Get(keyValue));
									if (change != null)
									{
										notify.Add(change);
									}
								}
							}
						}
						KeyValueCollection changed = delta.ChangedOptions;
						if ((changed != null) && (changed.Count != 0))
						{
							KeyValueCollection elmt = changed.GetAsKeyValueCollection("interaction-workspace");
							if ((elmt != null) && (elmt.Count != 0))
							{
								foreach (string keyValue in elmt.AllKeys)
								{
									change = SetValue(keyValue, elmt.Get(keyValue));
									if (change != null)
									{
										notify.Add(change);
									}
								}
							}
						}
						KeyValueCollection deleted = delta.DeletedOptions;
						if ((deleted != null) && (deleted.Count != 0))
						{
							KeyValueCollection elmt = deleted.GetAsKeyValueCollection("interaction-workspace");
							if ((elmt != null) && (elmt.Count != 0))
							{
								foreach (string keyValue in elmt.AllKeys)
								{
									change = Remove(keyValue);
									if (change != null)
									{
										notify.Add(change);
									}
								}
							}
						}
					}
					// Raised after the lock is released, with the changes in order added, changed,
					// deleted; the list is passed even when nothing matched.
					OnMultipleElementDictionaryChanged(notify);
				}
			}
		}

		public static string OwnName
		{
			get
			{
				return "ConfigApplication";
			}
		}

		public override void Register()
		{
			configurationService.NecessaryNotificationAgainEvent += configurationService_NecessaryNotificationAgainEvent;
			if (configurationService.IsConnected && configurationService.MyApplication!=null)
			{
				try
				{
					configurationService.ConfigService.Register(ConfigServiceHandler, this);
					isRegistered = true;
					subscriptionApplication = configurationService.SubscribeNotification(configurationService.MyApplication, this);
				}
				catch (Exception ex)
				{
					log.Error("Register: Exception", ex);
				}
			}
		}

		/// <summary>
		/// Detaches from NecessaryNotificationAgainEvent unconditionally, then undoes server
		/// registration and subscription only when connected and subscribed, logging any exception.
		/// </summary>
		public override void Unregister()
		{
			configurationService.NecessaryNotificationAgainEvent -= configurationService_NecessaryNotificationAgainEvent;
			if (configurationService.IsConnected && subscriptionApplication != null)
			{
				try
				{
					if (isRegistered)
					{
						configurationService.ConfigService.Unregister(ConfigServiceHandler);
						isRegistered = false;
					}
					if (subscriptionApplication != null)
					{
						configurationService.UnsubscribeNotification(subscriptionApplication, this);
					}
				}
				catch (Exception ex)
				{
					log.Error("Unregister: Exception", ex);
				}
			}
		}

		public override string Name
		{
			get
			{
				return OwnName;
			}
		}

		/// <summary>
		/// Implementation of method to be override
		/// </summary>
		public override bool GetValueImpl(string key, out object value)
		{
			lock (lockCollection)
			{
				if ((keyValueCollection != null) &&(keyValueCollection.ContainsKey(key)))
				{
					value = keyValueCollection.Get(key);
					return true;
				}
			}
			value = null;
			return false;
		}
		
		/// <summary>
		/// Caller must hold lockCollection. Example: holding keys {a}, SetValue("a", 2) yields an
		/// Updated element and SetValue("b", 3) an Added one, and both values are stored. With no
		/// section loaded it stores nothing and returns null.
		/// </summary>
		private ConfigElement SetValue(string key, object value)
		{
			ConfigElement change = null;
			if (keyValueCollection != null)
			{
				if (keyValueCollection.ContainsKey(key))
				{
					change = new ConfigElement(key, value, ConfigElement.Kind.Updated);
					if ( log.IsDebugEnabled )
					{
						log.Debug("Updated (" + key + "," + value+ ")");
					}
				}
				else
				{
					change = new ConfigElement(key, value, ConfigElement.Kind.Added);
					if ( log.IsDebugEnabled )
					{
						log.Debug("Added (" + key + "," + value + ")");
					}
				}
				keyValueCollection.Set(key, value);
			}
			return change;
		}
		
		/// <summary>
		/// Caller must hold lockCollection. Yields a Removed element with a null value only when
		/// the key was present, so deleting an unknown key reports nothing.
		/// </summary>
		private ConfigElement Remove(string key)
		{
			ConfigElement change= null;
			if (keyValueCollection != null)
			{
				if (keyValueCollection.ContainsKey(key))
				{
					if (log.IsDebugEnabled)
					{
						log.Debug("Remove key:" + key);
					}
					keyValueCollection.Remove(key);
					change = new ConfigElement(key, null, ConfigElement.Kind.Removed);
				}
			}
			return change;
		}

		/// <summary>
		/// Always reports failure: contents change only through server deltas and RefreshValue.
		/// </summary>
		public override bool SetValueImpl(string key, object value)
		{
			return false;
		}

		public override bool RemoveImpl(string key)
		{
			return false;
		}

		/// <summary>
		/// Get all the keys of the collection
		/// </summary>
		public override string[] AllKeys
		{
			get
			{
				// Checked outside the lock because the field is assigned only in the constructor.
				if (keyValueCollection == null)
				{
					return new string[0];
				}
				else
				{
					string[] keys;
					lock(lockCollection)
					{
						keys = keyValueCollection.AllKeys;
					}
					return keys;
				}
			}
		}

		#region IPredicate[ConfEvent] Members

		/// <summary>
		/// Filter for handler registration and subscription: accepts an event only when it concerns
		/// the application's own DBID, and rejects all while no application is known.
		/// </summary>
		public bool Invoke(ConfEvent obj)
		{
			if (configurationService.MyApplication != null)
			{
				if (obj.ObjectId.Equals(configurationService.MyApplication.DBID))
				{
					return true;
				}
			}
			return false;
		}

		#endregion
		
		#region Events Methods

		/// <summary>
		/// Renews the application subscription when the service asks for notifications to be
		/// requested again, but only if Register had subscribed.
		/// </summary>
		private void configurationService_NecessaryNotificationAgainEvent(object sender, EventArgs e)
		{
			// resubscribe
			if (subscriptionApplication != null)
			{
				subscriptionApplication = configurationService.SubscribeNotification(configurationService.MyApplication, this);
			}
		}

		#endregion

		/// <summary>
		/// Ask to refresh a value in the storage.
		/// </summary>
		/// <param name="key">The value used to identified the entry</param>
		public virtual void RefreshValue(string key)
		{
			if (log.IsDebugEnabled)
			{
				log.DebugFormat("Asking RefreshValue for key:'" + key + "'");
			}
			try
			{
				object ret = null;

				// Only keys already held can be refreshed; an unknown key returns before any
				// server call, so a refresh never adds a key.
				if (!GetValueImpl(key, out ret)) 
				{
					return; 
				}

				// just one retrieve
				configurationService.MyApplication.Refresh();

				KeyValueCollection option = configurationService.MyApplication.Options;
				IList<ConfigElement> notify = new List<ConfigElement>();
				ConfigElement change = null;
				if (option != null)
				{
					KeyValueCollection elmt = option.GetAsKeyValueCollection("interaction-workspace");
					if (elmt != null)
					{
						if (elmt.ContainsKey(key))
						{
							object newValue = elmt.Get(key);
							// Equal values produce no change; a different value becomes an Updated
							// element through SetValue.
							if (!newValue.Equals(ret))
							{
								lock (lockCollection)
								{
									change = SetValue(key, newValue);
								}
								if ( log.IsDebugEnabled )
								{
									log.Debug("Updated Refresh(" + key + "," + newValue + ")");
								}
							}
						}
						else
						{
							// The key is gone from the server section, so it is dropped and
							// reported as Removed.
							lock (lockCollection)
							{
								change = Remove(key);
							}
							if (log.IsDebugEnabled)
							{
								log.Debug("Remove Refresh(" + key + ")");
							}
						}
						if (change != null)
						{
							notify.Add(change);
						}
					}
				}
				// Unlike the delta handler, listeners are notified here only when something
				// changed.
				if ( notify.Count > 0 )
				{
					OnMultipleElementDictionaryChanged(notify);
				}
			}
			catch (Exception e ) {
				// Any failure, including from the server refresh, is logged and not rethrown.
				log.Error("RefreshValue for key:'" + key + "' Exception", e);
			}
		}
	}
}
