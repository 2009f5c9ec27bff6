/*
 * Reads the web callback's details from the interaction's attached data on every access,
 * converting numbers and dates as it goes. Only the call result can be written back.
 */
using System;
using System.Collections.Generic;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Enterprise.Interaction
{
  /// <summary>
  /// A web callback of the interaction server: the number, window, attempts and result the
  /// callback's submitter and the agents wrote are its "WCB_" user data.
  /// </summary>
  [Serializable]
  public class CallbackInteraction : OpenMediaInteraction, ICallbackInteraction
  {
    public CallbackInteraction(IEnumerable<IDevice> devices) : base(devices) { }

    public string CbPhoneNumber { get { return AttachedDataInformation["WCB_CUSTOMER_NUMBER"] as string; } }
    public CallbackType CbType { get { return (CallbackType)Number("WCB_TYPE", 0); } }
    /// <summary>
    /// Convert.ToDateTime gives DateTime.MinValue for a null or non-string value. It throws
    /// FormatException on text it cannot parse as a date in the current culture.
    /// </summary>
    public DateTime CbStartTime { get { return Convert.ToDateTime(AttachedDataInformation["WCB_START_TIME"] as string); } }
    public DateTime CbEndTime { get { return Convert.ToDateTime(AttachedDataInformation["WCB_END_TIME"] as string); } }
    public int CbTimeShift { get { return Number("WCB_TIME_SHIFT", 0); } }
    public int CbNbAttempts { get { return Number("WCB_ATTEMPTS", 0); } }
    /// <summary>
    /// A null result is stored as an empty string.
    /// </summary>
    public string CbCallResult { get { return AttachedDataInformation["WCB_RESULT"] as string; } set { AttachedDataInformation["WCB_RESULT"] = value ?? ""; } }

    /// <summary>
    /// An int is used as it is and a string is parsed. Anything else gives missing, including null,
    /// a long or unparsable text. So "3" gives 3 and "x" gives 0.
    /// </summary>
    private int Number(string key, int missing)
    {
      var value = AttachedDataInformation[key];
      int number;
      return value is int ? (int)value : int.TryParse(value as string, out number) ? number : missing;
    }
  }
}
