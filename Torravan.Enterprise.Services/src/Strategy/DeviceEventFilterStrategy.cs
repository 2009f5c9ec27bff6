/*
 * Decides whether an incoming voice event envelope concerns one device. It reads the message
 * property named by m_key and compares it with the device name, and it also accepts a match on
 * RequestID plus the raw message's ThisDN. Evaluate returns its verdict and also writes it into
 * m_EventAllowed, so EventAllowed reflects the last evaluation that reached a decision. Paths that
 * reach none leave it unchanged. ShallowCopy and DeepCopy both carry that stored value into the
 * copy.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Commons;
using System.Globalization;
using Torravan.Enterprise.Core.Commons;
using Torravan.Platform.Voice.Protocols.TServer;

namespace Torravan.Enterprise.Services.Strategy
{
  public class DeviceEventFilterStrategy : IStrategy, IShallowCopy<IStrategy>, IDeepCopy<IStrategy>
  {
    #region Fields
    /// <summary>
    /// Names the property read from the context message whose string value is compared with the
    /// device name.
    /// </summary>
    private string m_key;
    /// <summary>
    /// Stored here and passed on by DeepCopy; Evaluate does not read it.
    /// </summary>
    private string m_value;

    #region IStrategyFields
    private string m_Name;
    private string m_Description;
    private bool m_ExitOnError = true;
    private bool m_Enabled = true;
    /// <summary>
    /// Evaluate overwrites this on every decision; it starts true, so a fresh instance reports
    /// allowed.
    /// </summary>
    private bool m_EventAllowed = true;
    private bool m_spawn = false;
    private StrategyType m_type = StrategyType.Unknown;
    #endregion
    #endregion

    #region Constructor
    /// <summary>
    /// The description stays null, ExitOnError and Enabled stay true, Spawn stays false and the
    /// type stays Unknown.
    /// </summary>
    public DeviceEventFilterStrategy(string strategyName, string key, string value)
    {
      m_Name = strategyName;
      m_key = key;
      m_value = value;
    }

    /// <summary>
    /// DeepCopy uses this to rebuild every field, including the EventAllowed value left by the last
    /// evaluation.
    /// </summary>
    private DeviceEventFilterStrategy(string name, string key, string value, string description, bool exitOnError, bool eventAllowed, StrategyType type, bool enabled, bool spawn)
    {
      m_Name = name;
      m_key = key;
      m_value = value;
      m_Description = description;
      m_ExitOnError = exitOnError;
      m_EventAllowed = eventAllowed;
      m_type = type;
      m_Enabled = enabled;
      m_spawn = spawn;
    }

    #endregion

    #region IStrategy Member
    /// <summary>
    /// Three outcomes. Busy, error, or a header without a current message gives true with
    /// EventAllowed cleared. A device match gives true with EventAllowed set. A non-match gives
    /// false with EventAllowed cleared. A null envelope, a null header, a device that is not
    /// IDevice, or an absent key property returns false and keeps the previous EventAllowed.
    /// </summary>
    public bool Evaluate<D, T>(D data, T device)
    {
      bool blockEvent = false;

      IEnvelope<IRequest> evt = data as IEnvelope<IRequest>;
      IDevice d = device as IDevice;

      if (evt != null)
      {
        if (evt.Header != null)
        {
          IMessage msg = evt.Header.CurrentContext != null ? evt.Header.CurrentContext.msg : null;
          if (msg != null)
          {
            // A null dn means the key property is absent; the default branch then decides nothing.
            string dn = Helper.GetPropertyAsString(m_key, msg);

            // Check if this Device is target of the event
            switch (msg.Id)
            {
              // These two event types are settled before any device comparison, so they give true
              // with EventAllowed false for any device.
              case Torravan.Platform.Voice.Protocols.TServer.Events.EventDestinationBusy.MessageId:
              case Torravan.Platform.Voice.Protocols.TServer.Events.EventError.MessageId:
                blockEvent = true;
                m_EventAllowed = false;
                break;
              // EventPartyChanged gets no handling of its own and goes through the same comparison
              // as the default case.
              case Torravan.Platform.Voice.Protocols.TServer.Events.EventPartyChanged.MessageId:
              default:
                if (d != null)
                {
                  if (dn != null)
                  {
                    if (ELogger.esdkLog != null)
                      ELogger.esdkLog.Debug(
                      string.Format(
                      CultureInfo.InvariantCulture,
                      "Voice strategy '{0}' [Dn] {1} [Key] {2} Processing msg [Name] {3} [EndPoint] {4}",
                      Name,
                      dn,
                      m_key,
                      msg.Name,
                      msg.Endpoint != null ? msg.Endpoint.ToString() : "?"));

                    // ThisDN and RequestID come from the body's raw message, not the context
                    // message; with no body, null is handed to the helpers.
                    var rawmsg = evt.Body != null ? evt.Body.Msg : null;

                    var sdn = Helper.GetPropertyAsString("ThisDN", rawmsg);

                    var requestId = Helper.GetPropertyAsIntValue("RequestID", rawmsg);

                    // The direct match is a culture-invariant, case-sensitive comparison of the
                    // device name with dn. The indirect match needs equal RequestIDs and the raw
                    // ThisDN equal to the device name. Example: dn "2001", device "2002", both
                    // RequestIDs 15, raw ThisDN "2002" gives a match.
                    if (
                    d.Name.Equals(dn, StringComparison.InvariantCulture)
                    ||
                    (Helper.GetPropertyAsIntValue("RequestID", msg) == requestId && (sdn != null && sdn.Equals(d.Name)))
                    )
                      m_EventAllowed = blockEvent = true;
                    else
                    {
                      blockEvent = false;
                      m_EventAllowed = blockEvent;
                    }
                  }
                }
                break;
            }
          }
          else
          {
            // A header whose context carries no message is handled like the busy and error events.
            blockEvent = true;
            m_EventAllowed = false;
          }
        }
      }

      return blockEvent;
    }

    #region IStrategy Members

    /// <summary>
    /// MemberwiseClone copies every field, including the EventAllowed value from the last
    /// evaluation.
    /// </summary>
    public IStrategy ShallowCopy()
    {
      return MemberwiseClone() as IStrategy;
    }

    public IStrategy DeepCopy()
    {
      return new DeviceEventFilterStrategy(Name, m_key, m_value, Description, ExitOnError, EventAllowed, TargetStrategy, Enabled, Spawn);
    }

    public string Name
    {
      get { return m_Name; }
    }

    public string Description
    {
      get { return m_Description; }
      set { m_Description = value; }
    }

    public bool ExitOnError
    {
      get { return m_ExitOnError; }
    }

    public bool Enabled
    {
      get { return m_Enabled; }
      set { m_Enabled = value; }
    }

    public bool EventAllowed
    {
      get { return m_EventAllowed; }
    }

    public StrategyType TargetStrategy
    {
      get { return m_type; }
    }

    public bool Spawn
    {
      get { return m_spawn; }
      set { m_spawn = value; }
    }

    #region NotUsedYet

    public StrategyStateType State
    {
      get { return StrategyStateType.Unknown; }
    }

    public ReasonTypes Reasons
    {
      get { return ReasonTypes.Unknown; }
    }

    #endregion

    #endregion
    #endregion
  }
}
