/*
 * Holds one alarm's fields in a string-keyed Hashtable. Typed properties read and write fixed
 * keys, and an indexer reaches any key. The parameterless constructor fills all ten known keys
 * with zeros and empty strings, so a decoder that fills the table through the indexer keeps those
 * defaults for any field the input leaves out. Printing is handed to AlarmDescriptionCodec, and
 * equality and hashing walk the whole table. After Dispose the table is gone, and every member
 * that touches it throws.
 */
using System;
using System.Collections;
using System.Text;
using System.Collections.Generic;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Management.Protocols.SolutionControlServer.Internal;

namespace Torravan.Platform.Management.Protocols.SolutionControlServer
{
  [Serializable]
  public class AlarmDescription : IDisposable
  {
    internal const string AttibuteApplicationDbId = "APP_DBID";
    internal const string AttibuteAlarmConditionDbId = "AC_DBID";
    internal const string AttibuteAlarmId = "ID";
    internal const string AttibuteReason = "RSN";
    internal const string AttibuteLogMessageId = "LM_ID";
    internal const string AttibuteLogMessageText = "LM_TEXT";
    internal const string AttibuteUserName = "USER";
    internal const string AttibuteThresholdAdditionalInfo = "TRH_ADDINFO";
    internal const string AttibuteThresholdId = "THRSCRIPT_ID";
    internal const string AttibuteClearReason = "CLEARRSN";

    /// <summary>
    /// Values are boxed ints, strings, or whatever a decoder stores. Typed getters unbox, so each
    /// needs the expected type under its key.
    /// </summary>
    private Hashtable attributes = new Hashtable();

    /// <summary>
    /// Count starts at ten, and Equals compares counts, so a description that gained an extra
    /// decoded key never equals a freshly built one.
    /// </summary>
    internal AlarmDescription()
    {
      attributes[AttibuteApplicationDbId] = 0;
      attributes[AttibuteAlarmConditionDbId] = 0;
      attributes[AttibuteAlarmId] = "";
      attributes[AttibuteReason] = "";
      attributes[AttibuteUserName] = "";
      attributes[AttibuteThresholdAdditionalInfo] = "";
      attributes[AttibuteThresholdId] = 0;
      attributes[AttibuteClearReason] = "";
      attributes[AttibuteLogMessageId] = 0;
      attributes[AttibuteLogMessageText] = "";
    }
    internal AlarmDescription(int applicationId, int alarmConditionDbId, string alarmId, string reason, string userName, string thresholdAdditionalInfo, int thresholdId, string clearReason, int logMessageId, string logMessageText)
    {
      attributes[AttibuteApplicationDbId] = applicationId;
      attributes[AttibuteAlarmConditionDbId] = alarmConditionDbId;
      attributes[AttibuteAlarmId] = alarmId;
      attributes[AttibuteReason] = reason;
      attributes[AttibuteUserName] = userName;
      attributes[AttibuteThresholdAdditionalInfo] = thresholdAdditionalInfo;
      attributes[AttibuteThresholdId] = thresholdId;
      attributes[AttibuteClearReason] = clearReason;
      attributes[AttibuteLogMessageId] = logMessageId;
      attributes[AttibuteLogMessageText] = logMessageText;
    }

    /// <summary>
    /// Reads or writes any key, including ones outside the constants. A missing key reads as null,
    /// because Hashtable returns null rather than throwing.
    /// </summary>
    internal object this[string name]
    {
      get
      {
          return attributes[name];
      }

      set
      {
        attributes[name] = value;
      }
    }

    /// <summary>
    /// Returns the live table, not a copy, so callers that enumerate it see the same state and can
    /// change it.
    /// </summary>
    internal IDictionary Dictionary
    {
        get
        {
            return attributes;
        }
    }

    public int ApplicationId
    {
      get
      {
          // Unboxing needs a boxed int here: a long or a null stored under this key through the
          // indexer throws on read. The same holds for the other int properties.
          return (int)attributes[AttibuteApplicationDbId];
      }

      internal set
      {
        attributes[AttibuteApplicationDbId] = value;
      }
    }

    public int AlarmConditionId
    {
      get
      {
          return (int)attributes[AttibuteAlarmConditionDbId];
      }

      internal set
      {
        attributes[AttibuteAlarmConditionDbId] = value;
      }
    }

    /// <summary>
    /// Uses the reason if it is not empty, then the clear reason, then LogMessage if both are
    /// empty. For example, RSN "" and CLEARRSN "" give LogMessage. Any other text must name an
    /// AlarmCause member, matched without regard to case, or Enum.Parse throws. A null or
    /// non-string reason is not treated as empty and goes straight to Enum.Parse.
    /// </summary>
    public AlarmCause Cause
    {
      get
      {
        {
          String cause = attributes[AttibuteReason] as String;

          if (cause == String.Empty)
            cause = attributes[AttibuteClearReason] as String;

          if (cause == String.Empty)
            return AlarmCause.LogMessage;

          return (AlarmCause)Enum.Parse(typeof(AlarmCause), cause, true);
        }
      }

      internal set
      {
        // Format "F" writes the member name, or a comma-separated list of names for a combined
        // flags value, which the getter's Enum.Parse reads back. Only RSN is written, and a
        // non-empty RSN takes precedence over CLEARRSN in the getter.
        attributes[AttibuteReason] = value.ToString("F");
      }
    }

    public int LogMessageId
    {
      get
      {
          return (int)attributes[AttibuteLogMessageId];
      }

      internal set
      {
        attributes[AttibuteLogMessageId] = value;
      }
    }

    public string LogMessageText
    {
		get
		{
			return (string)attributes[AttibuteLogMessageText];
		}

		internal set
		{
			attributes[AttibuteLogMessageText] = value;
		}
    }

    public string UserName
    {
		get
		{
			return (string)attributes[AttibuteUserName];
		}

		internal set
		{
			attributes[AttibuteUserName] = value;
		}
    }

    public int ThresholdScriptId
    {
		get
		{
			return (int)attributes[AttibuteThresholdId];
		}

		internal set
		{
			attributes[AttibuteThresholdId] = value;
		}
    }

    public override string ToString()
    {
        return ToString(null);
    }

    /// <summary>
    /// Builds a fresh codec, passes it the configuration (null leaves its defaults), and lets its
    /// AppendLogValue print every entry at indent zero.
    /// </summary>
    public string ToString(IConnectionConfiguration configuration)
    {
        AlarmDescriptionCodec codec = new AlarmDescriptionCodec();
        codec.Configure(configuration);

        StringBuilder b = new StringBuilder(4096);

        ((IPrintable)codec).AppendLogValue(b, this, 0, false, false);

        return b.ToString();
    }

    public override int GetHashCode()
    {
        // XOR does not depend on order, so Hashtable enumeration order does not change the result.
        // A null value contributes 0.
        int retVal = typeof(AlarmDescription).GetHashCode();
        foreach(DictionaryEntry entry in attributes)
        {
            retVal ^= entry.Key.GetHashCode();
            retVal ^= entry.Value == null ? 0 : entry.Value.GetHashCode();
        }
        return retVal;
    }

    /// <summary>
    /// Values are compared with Object.Equals, so two byte-array values match only if they are the
    /// same array instance. An instance of a derived class passes the type check.
    /// </summary>
    public override bool Equals(Object obj)
    {
        if (!(obj is AlarmDescription))
        {
            return false;
        }

        if (attributes.Count != ((AlarmDescription)obj).attributes.Count)
        {
            return false;
        }

		// Equality requires equal counts and an equal value under every key.
		AlarmDescription other = (AlarmDescription)obj;
		foreach (DictionaryEntry entry in attributes)
		{
			if (!other.attributes.ContainsKey(entry.Key) || !Object.Equals(entry.Value, other.attributes[entry.Key]))
				return false;
		}
		return true;
}

    /// <summary>
    /// A second call does nothing because of the null check. After the first call, the typed
    /// properties, the indexer, Equals and GetHashCode all throw.
    /// </summary>
    public void Dispose()
    {
        if (attributes != null)
        {
            attributes.Clear();
            attributes = null;
        }
    }
  }
}
