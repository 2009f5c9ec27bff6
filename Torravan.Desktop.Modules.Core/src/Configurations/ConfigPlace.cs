/*
 * Holds the "interaction-workspace" annex section of the current place or place group as a
 * read-only configuration dictionary. Load replaces the section under the lock and Unload empties
 * it. GetValueImpl and AllKeys read it under that same lock.
 */
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Collections;
using Microsoft.Practices.Composite;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Configuration;
using log4net;
using Torravan.Platform.ApplicationBlocks.Commons;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Core.Configurations
{
  internal class ConfigPlace : ConfigDictionary, IConfigPlace
  {
    /// <summary>
    /// Stays null until Load first reaches a place or place group; after that it is either a clone
    /// of the section or an empty collection.
    /// </summary>
    KeyValueCollection keyValueCollection;
    readonly Torravan.Platform.Commons.Logging.ILogger log;
    private object lockCollection;

    public ConfigPlace(Torravan.Platform.Commons.Logging.ILogger log)
    {
      this.log = log.CreateChildLogger(ConfigPlace.OwnName);
      this.log.Debug("ConfigPlace()");
      lockCollection = new object();
    }

    // From IConfigStoreData
    public static string OwnName
    {
      get { return "ConfigPlace"; }
    }

    public override string Name
    {
      get { return OwnName; }
    }

    // From ConfigDictionary
    public override bool GetValueImpl(string key, out object value)
    {
      lock (lockCollection)
      {
        if ((keyValueCollection != null) &&
            (keyValueCollection.ContainsKey(key)))
        {
          value = keyValueCollection.Get(key);
          return true;
        }
      }
      value = null;
      return false;
    }

    /// <summary>
    /// Writes through the dictionary interface are refused; contents change only through Load and
    /// Unload.
    /// </summary>
    public override bool SetValueImpl(string key, object value)
    {
      return false;
    }

    public override bool RemoveImpl(string key)
    {
      return false;
    }

    public override void Register()
    {

    }

    public override void Unregister()
    {

    }

    public override string[] AllKeys
    {
      get
      {
        if (keyValueCollection == null)
          return new string[] { };
        lock (lockCollection)
        {
          return keyValueCollection.AllKeys;
        }
      }
    }

    /// <summary>
    /// Clears the old contents first, so a null or unsupported object leaves the dictionary empty
    /// instead of holding the previous place's settings.
    /// </summary>
    public void Load(CfgObject cfgObject)
    {
      lock (lockCollection)
      {
        if (keyValueCollection != null)
          keyValueCollection.Clear();
        if (cfgObject == null)
          return;
        KeyValueCollection annex = null;
        var Place = cfgObject as CfgPlace;
        var PlaceGroup = cfgObject as CfgPlaceGroup;
        if ((Place == null) && (PlaceGroup == null))
          return;
        // A place uses its own annex, and a place group uses the annex of its GroupInfo. A group
        // without GroupInfo leaves annex null and so gets an empty collection.
        if (Place != null)
        {
          annex = Place.UserProperties;
          if (log.IsDebugEnabled) log.DebugFormat("Load Place '{0}'[{1}]", Place.Name, Place.DBID);
        }
        // Group of Places (workaround)
        else if (PlaceGroup.GroupInfo != null)
        {
          annex = PlaceGroup.GroupInfo.UserProperties;
          if (log.IsDebugEnabled) log.DebugFormat("Load PlaceGroup '{0}'[{1}]", PlaceGroup.GroupInfo.Name, PlaceGroup.DBID);
        }
        if (annex == null)
        {
          keyValueCollection = new KeyValueCollection();
          if (log.IsDebugEnabled) log.DebugFormat("Annex is empty");
        }
        else if (annex.ContainsKey("interaction-workspace"))
        {
          // Stores a clone of the section rather than the annex's own section object, so the Clear
          // calls here act on the clone.
          keyValueCollection = (annex.GetAsKeyValueCollection("interaction-workspace")).Clone() as KeyValueCollection;
        }
        else
        {
          // Annex Section 'interaction-workspace' is absent ?!
          keyValueCollection = new KeyValueCollection();
          if (log.IsDebugEnabled) log.DebugFormat("No section 'interaction-workspace'");
        }
      }
    }

    /// <summary>
    /// Empties the collection but keeps the object, so AllKeys then returns its empty key list.
    /// </summary>
    public void Unload()
    {
      lock (lockCollection)
      {
        if (keyValueCollection != null)
          keyValueCollection.Clear();
      }
    }
  }
}
