/*
 * Filters envelopes for multimedia places. It compares the ProxyClientId on the current message
 * with the ClientId of a device that implements IContextable. Evaluate only delegates to
 * ProcessMsgDevice. That method clears m_EventAllowed at the start of every call and never sets it
 * again, so EventAllowed reads false after any evaluation. On a mismatch, a route request or an
 * EventNetworkCalled raw request also stores the message's proxy ID as the device's
 * SupervisorClientId. The logger is captured only by the public three-argument constructor and is
 * excluded from serialization.
 */
using System;
using System.Globalization;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Logging;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Core.Commons;

namespace Torravan.Enterprise.Services.Strategy
{
  [System.Serializable]
  [EnterpriseCategoryAttribute("InteractionServer")]
  [EnterpriseStrategyAttribute("Channel mgmt")]
  public class PlaceMultimediaServiceEventFilterStrategy : IStrategy, IShallowCopy<IStrategy>, IDeepCopy<IStrategy>
  {
    #region Fields

    private readonly string m_name;
    private string m_description;
    // default value for ExitOnError
    private bool m_ExitOnError = true;
    private bool m_Spawn = false;
    private StrategyType m_type = StrategyType.Unknown;
    private bool m_Enabled = true;
    private bool m_EventAllowed = true;
    /// <summary>
    /// State and Reasons return these two fields; nothing in this class assigns them, so they stay
    /// Unknown.
    /// </summary>
    private StrategyStateType m_StrategyState = StrategyStateType.Unknown;
    private ReasonTypes m_reason = ReasonTypes.Unknown;


    //unserialized fields 
    [NonSerialized]
    private ILogger m_log;

    #endregion

    #region Constructors

    #region Default constructors
    /// <summary>
    /// Both short constructors chain down to the three-argument one, giving a null description and
    /// ExitOnError true.
    /// </summary>
    public PlaceMultimediaServiceEventFilterStrategy(string name) : this(name, null) { }

    public PlaceMultimediaServiceEventFilterStrategy(string name, string description) : this(name, description, true) { }
    #endregion

    /// <summary>
    /// This is the only constructor that captures ELogger.esdkLog. Instances made by DeepCopy or
    /// restored by deserialization keep m_log null and log nothing.
    /// </summary>
    public PlaceMultimediaServiceEventFilterStrategy(string name, string description, bool ExitOnError)
    {
      this.m_name = name;
      this.m_description = description;
      this.m_ExitOnError = ExitOnError;

      //set serializable fields
      this.m_log = ELogger.esdkLog;
    }
    #endregion

    /// <summary>
    /// DeepCopy uses this constructor; it leaves m_log null, and State and Reasons keep their
    /// Unknown defaults.
    /// </summary>
    private PlaceMultimediaServiceEventFilterStrategy(string name, string description, bool exitOnError, bool eventAllowed, StrategyType type, bool enabled, bool spawn)
    {
      m_name = name;
      m_description = description;
      m_ExitOnError = exitOnError;
      m_EventAllowed = eventAllowed;
      m_type = type;
      m_Enabled = enabled;
      m_Spawn = spawn;
    }

    #region IStrategy members

    public string Name
    {
      get { return m_name; }
    }

    public string Description
    {
      get { return m_description; }
      set { m_description = value; }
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
      get { return m_Spawn; }
      set { m_Spawn = value; }
    }

    #region NotUsedYet

    public StrategyStateType State
    {
      get { return m_StrategyState; }
    }

    public ReasonTypes Reasons
    {
      get { return m_reason; }
    }

    #endregion

    #endregion

    #region Methods

    /// <summary>
    /// The initial true is always overwritten, so the result is exactly what ProcessMsgDevice
    /// returns.
    /// </summary>
    public bool Evaluate<D, T>(D data, T item)
    {
      bool blockMsg = true;

      IEnvelope<IRequest> request = data as IEnvelope<IRequest>;
      IDevice device = item as IDevice;

      // Device is the key for routing
      blockMsg = ProcessMsgDevice(device, request);

      return blockMsg;
    }

    /// <summary>
    /// Returns false when the envelope or its header is null. Returns true when there is no current
    /// message, when the device is not IContextable, or when its ClientId is -1 or lower. Otherwise
    /// returns true only when ClientId equals the message's ProxyClientId.
    /// </summary>
    private bool ProcessMsgDevice(IDevice d, IEnvelope<IRequest> envelope)
    {
      bool blockMsg = false;
      IMessage msg = null;

      // Cleared before any check, so even a call with a null envelope leaves EventAllowed false.
      m_EventAllowed = false;

      if (envelope != null)
      {
        if (envelope.Header != null)
        {
          msg = envelope.Header.CurrentContext != null ? envelope.Header.CurrentContext.msg : null;

          // ProxyClientId is cast straight to int when present and becomes -1 when absent. A
          // message without it therefore returns false for any device whose ClientId is above -1.
          if (msg != null)
          {
            // Get client key dedicated to multimedia process
            int mmClientId = msg["ProxyClientId"] != null ? (int)msg["ProxyClientId"] : -1;

            IContextable contextable = d as IContextable;

            if (m_log != null)
              m_log.Debug(
             string.Format
               (CultureInfo.InvariantCulture
               ,
               "Multimedia strategy '{0}' [ProxyId] {1} Processing msg [Name] {2} [EndPoint] {3}",
               Name,
               mmClientId.ToString(CultureInfo.InvariantCulture),
               msg.Name,
               msg.Endpoint != null ? msg.Endpoint.ToString() : "?"
               ));

            if (contextable != null)
            {
              // A ClientId of -1 or lower means there is nothing to compare, and the message is
              // let through.
              if (contextable.ClientId > -1)
              {
                // If place accepts change in ProxyClientId.
                // We need to add supervisor specificity here.
                if (contextable.ClientId != mmClientId)
                {
                  // Only an EventRouteRequest or a raw request named EventNetworkCalled records
                  // the proxy ID; the result is still false for this mismatch. Example: ClientId 5
                  // and ProxyClientId 7 on a route request set SupervisorClientId to 7 and return
                  // false.
                  IMessage rawmsg = (envelope.Header.CurrentContext != null) ? envelope.Header.CurrentContext.RawRequest : null;

                  if (rawmsg != null && (rawmsg.Id == Torravan.Platform.Voice.Protocols.TServer.Events.EventRouteRequest.MessageId || rawmsg.Name == "EventNetworkCalled"))
                    // This device explicitly targeted by message
                    contextable.SupervisorClientId = mmClientId;

                }

                // Event ready to be propagated to device
                blockMsg = (contextable.ClientId == mmClientId);
              }
              else
              {
                blockMsg = true;
              }
            }
            else
            {
              // Event ready to be propagated to device
              blockMsg = true;
            }
          }
          else
          {
            // Event ready to be propagated to device
            // This case is a Presence Manager case
            blockMsg = true;
          }
        }
      }

      return blockMsg;
    }


    #endregion

    #region IStrategy Members

    /// <summary>
    /// The clone shares the same logger reference and carries the current EventAllowed value.
    /// </summary>
    public IStrategy ShallowCopy()
    {
      return MemberwiseClone() as IStrategy;
    }

    /// <summary>
    /// Copies the configurable fields only; the logger is not passed on, so the copy does not log.
    /// </summary>
    public IStrategy DeepCopy()
    {
      return new PlaceMultimediaServiceEventFilterStrategy(this.Name, this.Description, this.ExitOnError, this.EventAllowed, this.TargetStrategy, this.Enabled, this.Spawn);
    }
    #endregion
  }
}
