using log4net;
using Torravan.Desktop.Modules.Core.IWException;
using Torravan.Platform.ApplicationBlocks.Commons;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.Commons.Collections;
using Microsoft.Practices.Composite;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using Torravan.Desktop.Modules.Core.Configurations;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Infrastructure.Comparer;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Core.Configuration
{
  /// <summary>
  /// This class represents the tasks of the IW configuration. 
  /// </summary>
  internal class ConfigTasks : ConfigDictionary, IPredicate<ConfEvent>, IConfigTasks
  {
    readonly IAgent agent;
    readonly Torravan.Platform.Commons.Logging.ILogger log;
    readonly IConfigurationService configurationService;
    /// <summary>
    /// Shared by the event handler, GetValueImpl and AllKeys; it is created in the constructor
    /// before any path that fills the table.
    /// </summary>
    private object lockCollection;
    /// <summary>
    /// Maps task name to permission value. It stays null when the server is not connected, when an
    /// exception is thrown before it is created, or on an older server whose agent annex has no
    /// "tasks" section.
    /// </summary>
    KeyValueCollection taskKeyValueCollection;

    public ConfigTasks(IUnityContainer container, Torravan.Platform.Commons.Logging.ILogger log, IConfigurationService configurationService, IAgent agent)
    {
      this.log = log.CreateChildLogger(ConfigTasks.OwnName);
      this.log.Debug("ConfigTasks()");
      this.configurationService = configurationService;
      this.agent = agent;
      this.lockCollection = new object();

      // The agent's ConfPerson annex is read below, so construction fails with
      // ConfigAgentMustBeReloaded unless the agent is already loaded.
      if (agent.IsLoaded == false)
      {
        throw new InteractionWorkspaceException(InteractionWorkspaceExceptionErrorCode.ConfigAgentMustBeReloaded);
      }

      if (configurationService.IsConnected)
      {
        try
        {
          string serverVersion = configurationService.GetServerVersion();
          // Role-based tasks are read only when the server version compares equal to or newer than
          // this one; a compare result of 0 or more selects that path.
          int versionCompare = VersionNumberComparer.Compare(serverVersion, "8.0.200.06");
          if (versionCompare >= 0)
          {
            taskKeyValueCollection = new KeyValueCollection();
            // The filter fetches only roles whose rbac_app_ns matches the application type.
            var q = new CfgFilterBasedQuery(CfgObjectType.CFGRole);
            q["rbac_app_ns"] = this.configurationService.ApplicationType;
            if (log.IsDebugEnabled) log.Debug("RetrieveMultipleObjects Begin CfgRole");
            ICollection<CfgRole> roles = this.configurationService.RetrieveMultipleObjects<CfgRole>(q);
            if (log.IsDebugEnabled) log.Debug("RetrieveMultipleObjects End CfgRole");
            KeyValueCollection ann;
            foreach (CfgRole role in roles)
            {
              ann = role.UserProperties;
              foreach (String key in ann.AllKeys)
              {
                // A role keeps its tasks in the annex section named after the application type;
                // the break at the end stops the key scan once that section is handled.
                if (key == this.configurationService.ApplicationType)
                {
                  // annex must be a KeyValueCollection.
                  KeyValueCollection ap = ann[key] as KeyValueCollection;

                  foreach (String task in ap.AllKeys)
                  {
                    // The first role that mentions a task stores its value whatever it is, even
                    // "false". Later roles can only replace it with a granting value, so grants
                    // win. For example, "false" then "Yes " leaves "yes", while "true" then
                    // "false" leaves "true".
                    if (!taskKeyValueCollection.ContainsKey(task))
                    {
                      // first one
                      KeyValueCollection tap = ap[task] as KeyValueCollection;
                      if (tap != null)
                      {
                        if (tap.AllKeys != null &&
                            tap.AllKeys.Length > 0)
                        {
                          foreach (string tapk in tap.AllKeys)
                          {
                            if (tapk == "value")
                            {
                              string val = tap[tapk] as String;
                              // Trimming and lowercasing produce the exact forms that HasTasks and
                              // HasMediaTasks compare against.
                              taskKeyValueCollection[task] = val.Trim().ToLowerInvariant();
                              break;
                            }
                          }
                        }
                      }
                    }
                    else
                    {
                      // other roles
                      KeyValueCollection tap = ap[task] as KeyValueCollection;
                      if (tap != null)
                      {
                        if (tap.AllKeys != null &&
                            tap.AllKeys.Length > 0)
                        {
                          foreach (string tapk in tap.AllKeys)
                          {
                            if (tapk == "value")
                            {
                              String val = tap[tapk] as String;
                              val = val.Trim().ToLowerInvariant();
                              // A non-granting value from a later role is ignored, so it cannot
                              // revoke an earlier grant.
                              if (val == "true" || val == "grant" || val == "yes" || val == "on" || val == "1")
                              {
                                taskKeyValueCollection[task] = val;
                              }

                            }
                          }
                        }
                      }
                    }
                  }
                  break;
                }
              }
            }

            // With this debug option, granting entries in the agent's own "tasks" annex are laid
            // over the role result. Empty or non-granting entries are skipped, so they cannot
            // revoke a role grant.
            if (CoreOptions.Default.UseDebugRoleHack)
            {
              log.InfoFormat("Debug option activated RBAC hack: append user annex pseudo privileges to official user tasks");

              KeyValueCollection agentAnnex = agent.ConfPerson.UserProperties;
              if (agentAnnex.ContainsKey("tasks"))
              {
                KeyValueCollection taskAnnex = agentAnnex["tasks"] as KeyValueCollection;
                if (taskAnnex != null)
                {
                  foreach(string key in taskAnnex.AllKeys)
                  {
                    String value = taskAnnex[key] as String;
                    if (!string.IsNullOrEmpty(value))
                    {
                      value = value.Trim().ToLowerInvariant();
                      if (value == "true" || value == "grant" || value == "yes" || value == "on" || value == "1")
                      {
                        log.DebugFormat("Debug privilege '{0}' activated", key);
                        taskKeyValueCollection[key] = value;                        
                      }
                    }
                  }
                }
              }
            }
          }
          else
          {
            KeyValueCollection agentAnnex = agent.ConfPerson.UserProperties;
            if (agentAnnex.ContainsKey("tasks"))
            {
              log.InfoFormat("Config Server version does not support role get user annex pseudo privileges to user tasks");
              // On this path the agent's annex section is used as stored, without trimming or
              // lowercasing its values.
              taskKeyValueCollection = agent.ConfPerson.UserProperties.GetAsKeyValueCollection("tasks");
            }
          }
        }
        catch (Exception ex)
        {
          // The exception is logged and not rethrown. The object is still created, with the table
          // null or filled only as far as it got.
          log.Error("ConfigTasks: Exception", ex);
        }
      }
      else
      {
        this.log.Warn("ConfigTasks: the configuration server is not connect");
      }
    }

    /// <summary>
    /// Returns true when any group in accessGroups has the given DBID; a null or empty collection
    /// gives false.
    /// </summary>
    private bool AgentHasAccessGroup(ICollection<CfgAccessGroup> accessGroups, int accessGroupDBID)
    {
      if (accessGroups != null && accessGroups.Count > 0)
      {
        foreach (CfgAccessGroup ag in accessGroups)
        {
          if (ag.DBID == accessGroupDBID)
            return true;
        }
      }
      return false;
    }

    #region Handle ConfigService notification

    /// <summary>
    /// Only ObjectUpdated events carrying a person delta are handled; other event types and deltas
    /// are ignored. Added and changed "tasks" entries go through SetValue, deleted ones through
    /// Remove, and every resulting ConfigElement is collected under the lock.
    /// </summary>
    protected void ConfigServiceHandler(ConfEvent message)
    {
      if (message.EventType.Equals(ConfEventType.ObjectUpdated))
      {
        CfgDeltaPerson cfgDeltaPerson = message.Delta as CfgDeltaPerson;
        if (cfgDeltaPerson != null)
        {
          IList<ConfigElement> mde = new List<ConfigElement>();
          ConfigElement ce = null;
          lock (lockCollection)
          {
            KeyValueCollection addedUserProperties = cfgDeltaPerson.AddedUserProperties;
            if ((addedUserProperties != null) && (addedUserProperties.Count > 0))
            {
              KeyValueCollection taskAnnex = addedUserProperties.GetAsKeyValueCollection("tasks");
              if ((taskAnnex != null) && (taskAnnex.Count > 0))
              {
                foreach (String key in taskAnnex.AllKeys)
                {
                  ce = SetValue(key, taskAnnex.Get(key));
                  if (ce != null)
                  {
                    mde.Add(ce);
                  }
                }
              }
            }

            KeyValueCollection changedUserProperties = cfgDeltaPerson.ChangedUserProperties;
            if ((changedUserProperties != null) && (changedUserProperties.Count > 0))
            {
              KeyValueCollection taskAnnex = changedUserProperties.GetAsKeyValueCollection("tasks");
              if ((taskAnnex != null) && (taskAnnex.Count > 0))
              {
                foreach (String key in taskAnnex.AllKeys)
                {
                  ce = SetValue(key, taskAnnex.Get(key));
                  if (ce != null)
                  {
                    mde.Add(ce);
                  }
                }
              }
            }

            KeyValueCollection deletedUserProperties = cfgDeltaPerson.DeletedUserProperties;
            if ((deletedUserProperties != null) && (deletedUserProperties.Count > 0))
            {
              KeyValueCollection taskAnnex = deletedUserProperties.GetAsKeyValueCollection("tasks");
              if ((taskAnnex != null) && (taskAnnex.Count > 0))
              {
                foreach (String key in taskAnnex.AllKeys)
                {
                  ce = Remove(key);
                  if (ce != null)
                  {
                    mde.Add(ce);
                  }
                }
              }
            }
          }
          // The batch is raised after the lock is released, and it is raised even when empty.
          OnMultipleElementDictionaryChanged(mde);
        }
      }
    }

    /// <summary>
    /// Stores the value exactly as delivered by the event. Reports Updated when the key already
    /// existed and Added otherwise, and returns null without changing anything when the table was
    /// never created.
    /// </summary>
    private ConfigElement SetValue(string key, object value)
    {
      ConfigElement ce = null;
      if (taskKeyValueCollection != null)
      {
        if (taskKeyValueCollection.ContainsKey(key))
        {
          ce = new ConfigElement(key, value, ConfigElement.Kind.Updated);
          if (log.IsDebugEnabled) log.Debug("Updated (" + key + "," + value + ")");
        }
        else
        {
          ce = new ConfigElement(key, value, ConfigElement.Kind.Added);
          if (log.IsDebugEnabled) log.Debug("Added (" + key + "," + value + ")");
        }

        taskKeyValueCollection.Set(key, value);
      }
      return ce;
    }

    /// <summary>
    /// Reports Removed only for a key present in the table. Unknown keys and a null table give
    /// null, so they add nothing to the batch.
    /// </summary>
    private ConfigElement Remove(string key)
    {
      ConfigElement ce = null;
      if (taskKeyValueCollection != null)
      {
        if (taskKeyValueCollection.ContainsKey(key))
        {
          if (log.IsDebugEnabled) log.Debug("Remove key:" + key);
          taskKeyValueCollection.Remove(key);
          ce = new ConfigElement(key, null, ConfigElement.Kind.Removed);
        }
      }
      return ce;
    }

    #endregion Handle ConfigService notification

    // From IConfigStoreData 
    public static string OwnName
    {
      get { return "ConfigTasks"; }
    }

    // From ConfigDictionary 
    public override string Name
    {
      get { return OwnName; }
    }

    // From ConfigDictionary 
    public override bool GetValueImpl(string key, out object value)
    {
      // Reads take the same lock as ConfigServiceHandler, so a lookup cannot interleave with a
      // batch of updates.
      lock (lockCollection)
      {
        if ((taskKeyValueCollection != null) &&
            (taskKeyValueCollection.ContainsKey(key)))
        {
          value = taskKeyValueCollection.Get(key);
          return true;
        }
      }
      value = null;
      return false;
    }

    // From ConfigDictionary 
    public override bool SetValueImpl(string key, object value)
    {
      // Writes through the dictionary interface are refused; the table changes only through
      // configuration events.
      return false;
    }

    // From ConfigDictionary 
    public override bool RemoveImpl(string key)
    {
      // Removal through the dictionary interface is refused as well.
      return false;
    }

    // From ConfigDictionary 
    public override string[] AllKeys
    {
      get
      {
        // A null table reads as having no keys.
        if (taskKeyValueCollection == null)
          return new string[] { };
        lock (lockCollection)
        {
          return taskKeyValueCollection.AllKeys;
        }
      }
    }

    public override void Register()
    {

    }

    public override void Unregister()
    {

    }

    // From IPredicate Filter
    public bool Invoke(Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.ConfEvent obj)
    {
      // Returns true only when the event's ObjectId equals the loaded agent's person DBID, and
      // false whenever the agent is not loaded.
      if (this.agent.IsLoaded == true)
      {
        if (obj.ObjectId.Equals(agent.ConfPerson.DBID))
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Returns true when at least one task holds one of the granting words. The comparison is exact
    /// and case-sensitive, matching the lowercased, trimmed form the constructor stores.
    /// </summary>
    public bool HasTasks()
    {
      if ((taskKeyValueCollection == null) || (taskKeyValueCollection.Count == 0))
        return false;
      String[] acl = taskKeyValueCollection.AllKeys;

      foreach (String key in acl)
      {
        String val = taskKeyValueCollection[key] as String;
        if  (val == "grant" || val == "yes" || val == "true" || val == "on" || val == "1")
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Applies the same grant test to the listed task names only. Names absent from the table are
    /// skipped, and an empty list gives false.
    /// </summary>
    public bool HasMediaTasks(List<string> mediaTasks)
    {
      if ((taskKeyValueCollection == null) || (taskKeyValueCollection.Count == 0))
        return false;

      foreach (String key in mediaTasks)
      {
        if (taskKeyValueCollection.ContainsKey(key))
        {
          String val = taskKeyValueCollection[key] as String;
          if (val == "grant" || val == "yes" || val == "true" || val == "on" || val == "1")
          {
            return true;
          }
        }
      }

      return false;
    }
  }
}
