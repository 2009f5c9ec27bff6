/*
 * Works out which client capabilities to announce and builds the key/value list that names them.
 * The constructor reads the flag set once from the "StatServer_ClientCapabilities" app setting and
 * falls back to the defaults. GetClientCapabilities then passes the current flags to each of the
 * three known capability entries. Each entry adds its key with the value "yes" only when its flag
 * is set.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;

using Torravan.Platform.Commons.Collections;

// ReSharper disable once CheckNamespace
namespace Torravan.Platform.Reporting.Protocols.StatServer
{
  internal class StatServerCapabilities
  {
    internal const string CCAP_LARGE_KVLISTS_IN_DATASTREAMS = "ccap-large-kv-lists-in-data-streams";
    internal const string CCAP_PACKAGED_STATISTICS_SUPPORT = "ccap-packaged-statistics-support";
    internal const string CCAP_MULTIMEDIA_DEVICES_SUPPORT = "ccap-multi-media-devices-support";
    /// <summary>
    /// Used when the setting is missing or cannot be parsed. It enables all three capabilities.
    /// </summary>
    internal const ClientCapabilities DefaultClientCapabilities = ClientCapabilities.LargeKvListsInDataStreams | ClientCapabilities.PackagedStatisticsSupport | ClientCapabilities.MultimediaDevicesSupport;
    internal ClientCapabilities CCapabilities { get; set; }
    private readonly List<StatServerCapability<ClientCapabilities>> _capabilities = new List<StatServerCapability<ClientCapabilities>>()
    {
        new StatServerCapability<ClientCapabilities>(CCAP_LARGE_KVLISTS_IN_DATASTREAMS, ClientCapabilities.LargeKvListsInDataStreams),
        new StatServerCapability<ClientCapabilities>(CCAP_PACKAGED_STATISTICS_SUPPORT, ClientCapabilities.PackagedStatisticsSupport),
        new StatServerCapability<ClientCapabilities>(CCAP_MULTIMEDIA_DEVICES_SUPPORT, ClientCapabilities.MultimediaDevicesSupport)
    };

    internal StatServerCapabilities()
    {
      try
      {
        var s = ConfigurationManager.AppSettings["StatServer_ClientCapabilities"];
        if (s != null)
        {
          // An empty value turns everything off. Otherwise Enum.Parse ignores case and accepts
          // comma-separated names or a number.
          CCapabilities = string.IsNullOrEmpty(s)
            ? ClientCapabilities.None
            : (ClientCapabilities) Enum.Parse(typeof (ClientCapabilities), s, true);
          // Returns early so that the parsed value is not overwritten by the default.
          return;
        }
      }
      catch(Exception)
      {
      }
      // Reached when the setting is absent or any step above threw.
      CCapabilities = DefaultClientCapabilities;
    }

    internal KeyValueCollection GetClientCapabilities()
    {
      // Stays null when no flag matches, for example with None, so callers can get null rather
      // than an empty collection.
      KeyValueCollection coll = null;
      foreach (var t in _capabilities)
      {
        coll = t.AddCapability(coll, CCapabilities);
      }
      return coll;
    }
    internal class StatServerCapability<T> where T: struct, IConvertible
    {
      private readonly string _key;
      private readonly T _value;

      internal StatServerCapability(string key, T value)
      {        
        // Checked at run time because the struct and IConvertible constraints also admit non-enum
        // types.
        if (!typeof(T).IsEnum)
        {
            throw new ArgumentException("Only enum types are enabled");
        }
        _key = key;
        _value = value;
      }

      /// <summary>
      /// Both values are widened to Int64 and ANDed. With flags A|C and this entry's flag C, the
      /// result is C, which is nonzero, so the key is added. With only A, the result is zero and
      /// the collection is returned unchanged.
      /// </summary>
      internal KeyValueCollection AddCapability(KeyValueCollection collection, T value)
      {
        // ReSharper disable SpecifyACultureInStringConversionExplicitly
        Int64 lngValue = value.ToInt64(CultureInfo.InvariantCulture);
        var lngMask = _value.ToInt64(CultureInfo.InvariantCulture);
        // ReSharper restore SpecifyACultureInStringConversionExplicitly

        if ((lngValue & lngMask) == 0)
        {
          return collection;
        }
        // The collection is created only when the first matching capability needs it.
        if (collection == null)
        {
          collection = new KeyValueCollection();
        }
        // ReSharper disable once PossibleNullReferenceException
        collection.Add(_key, "yes");
        return collection;
      }
    }
  }
}
