using System;
using System.Linq;
using System.Collections.Generic;
using Torravan.Enterprise.Commons;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Services;
using System.Collections;

namespace Torravan.Enterprise.Model.Interaction
{
    /// <summary>
    /// A Compound representing records chained to a unique CampaignGroupInfo
    /// </summary>
    public interface IRecord : IShallowCopy<IRecord>, IDeepCopy<IRecord>, System.Runtime.Serialization.ISerializable
    {
    /// <summary>
    /// Gets the record handle.
    /// </summary>
    /// <value>The record handle.</value>
    int RecordHandle
    {
      // Handle used to refer to this record in requests; it is distinct from RecordID.
      get;
    }

    /// <summary>
    /// Gets the campaign info.
    /// </summary>
    /// <value>The campaign info.</value>
    ICampaign CampaignInfo
    {
      get;
    }

    /// <summary>
    /// Gets the name of the calling list.
    /// </summary>
    /// <value>The name of the calling list.</value>
    string CallingListName
    {
      get;
    }

    /// <summary>
    /// Gets or sets the call result.
    /// </summary>
    /// <value>The call result.</value>
    CallResult? CallResult
    {
      // Nullable, so null means no result has been set yet; CleanRecord resets it.
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the type of the contact media.
    /// </summary>
    /// <value>The type of the contact media.</value>
    string ContactMediaType
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the custom fields.
    /// </summary>
    /// <value>The custom fields.</value>
    IDictionary<string, Object> CustomFields 
    {
      // Keys follow the field names set up with AddCustomFields for this record's calling list.
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the system fields.
    /// </summary>
    /// <value>The system fields</value>
    IDictionary<string, Object> SystemFields
    {
      // Keys follow the field names set up with AddSystemFields; this replaces
      // Get/SetRecordProperty.
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the daily from.
    /// </summary>
    /// <value>The daily from.</value>
    int DailyFrom
    {
      // DailyFrom and DailyUntil bound the daily window in which the record may be dialled.
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the daily until.
    /// </summary>
    /// <value>The daily until.</value>
    int DailyUntil
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the phone number.
    /// </summary>
    /// <value>The phone number.</value>
    string PhoneNumber
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the type of the phone number.
    /// </summary>
    /// <value>The type of the phone number.</value>
    PhoneType PhoneNumberType
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the time zone.
    /// </summary>
    /// <value>The time zone.</value>
    string TimeZone
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the time zone offset.
    /// </summary>
    /// <value>The time zone offset.</value>
    int TimeZoneOffset
    {
      // Number form of TimeZone; the two are expected to describe the same zone.
      get;
      set;
    }
    /// <summary>
    /// Gets the chain ID.
    /// </summary>
    /// <value>The chain ID.</value>
    int ChainID
    {
      get;
    }

    /// <summary>
    /// Gets the ID of the Record.
    /// </summary>
    /// <value>The ID.</value>
    int RecordID
    {
      get;
    }

    /// <summary>
    /// Gets the attempts.
    /// </summary>
    /// <value>The attempts.</value>
    int Attempts
    {
      // How many times the record has been tried; it is read-only and set by the service.
      get;
    }
    /// <summary>
    /// Gets the agent ID.
    /// </summary>
    /// <value>The agent ID.</value>
    string AgentID
    {
      get;
    }

    /// <summary>
    /// Gets the call attempt GUID.
    /// </summary>
    /// <value>The call attempt GUID.</value>
    String CallAttemptGUID
    {
      get;
    }

    /// <summary>
    /// Gets the tenant DBID.
    /// </summary>
    /// <value>The tenant DBID.</value>
    int TenantDBID
    {
      get;
    }

    /// <summary>
    /// Gets a value indicating whether this instance is scheduled.
    /// </summary>
    /// <value><c>true</c> if this instance is scheduled; otherwise, <c>false</c>.</value>
    bool IsScheduled
    {
      // True for a rescheduled record, whose mode is then in ScheduledMode.
      get;
    }

  /// <summary>
  /// Gets the specified Record Property 
  /// </summary>
  /// <param name="key">The record property key</param>
  [Obsolete("Do not used. Will be removed. Use SystemFields instead")]
  Object GetRecordProperty(string key);
    
  /// <summary>
  /// Sets the specified Record Property 
  /// </summary>
  /// <param name="key">The record property key</param>
  /// <param name="value">The record property value</param>
  [Obsolete("Do not used. Will be removed. Use SystemFields instead")]
  Boolean SetRecordProperty(string key, Object value);
    
    /// <summary>
    /// Gets UserData object.
    /// </summary>
    /// <value>The user data.</value>
    KeyValueCollection UserData
    {
      // Extra key-value data carried with this record.
      get;
    }

    /// <summary>
    /// Gets a value indicating whether this instance is solicited.
    /// </summary>
    /// <value><c>true</c> if this instance is solicited; otherwise, <c>false</c>.</value>
    bool IsSolicited
    {
      // True when the record was requested by the agent rather than pushed by the dialer.
      get;
    }

    /// <summary>
    /// Gets the type of the scheduled mode.
    /// </summary>
    /// <value>The type of the scheduled mode.</value>
    CallBackType ScheduledMode
    {
      // Unknown when the record is not a callback.
      get;
    }
    }
}
