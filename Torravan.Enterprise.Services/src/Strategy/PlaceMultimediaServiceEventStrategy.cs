/*
 * Decides, for a device and a request envelope, whether a device event is published and whether
 * processing continues. Evaluate casts its arguments and hands them to ProcessMsgDevice. That
 * method reads the current message and raw request from the envelope header context. It updates
 * client ids, drives the device controller (ProcessMsgEventAck handles register and unregister
 * acks) and publishes device envelopes. The results are kept in instance fields: m_EventAllowed is
 * recomputed on each call, m_StrategyState changes only on ack or error messages, and m_reason
 * only ever gains flags, so Reasons builds up across calls on the same instance.
 */
using System;

using Torravan.Enterprise.Framework;
using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Logging;
using System.Globalization;

using Torravan.Platform.Commons.Protocols;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Core.Commons;


namespace Torravan.Enterprise.Services.Strategy
{
    /// <summary>
    /// Specifies filter strategy on place for multimedia server messages
    /// </summary>
    [Serializable]
    [EnterpriseCategory("InteractionServer")]
    [EnterpriseStrategy("Channel mgmt")]
    public class PlaceMultimediaServiceEventStrategy : IStrategy, IShallowCopy<IStrategy>, IDeepCopy<IStrategy>
    {
        /// <summary>
        /// Ack, error and out-of-service ids are compared with the current message's Id; register
        /// and unregister ids are compared with the raw request's Id.
        /// </summary>
        private const int AckMessageId = 125;
        private const int ErrorMessageId = 126;
        private const int OutOfServiceMessageId = 187;
        private const int RegisterRequestId = 100;
        private const int UnregisterRequestId = 174;

        private readonly String m_name;
        private String m_description;
        private bool m_ExitOnError;
        private bool m_Spawn;

        /// <summary>
        /// Not serialized, so it is null after deserialization. The private constructor also leaves
        /// it null, so DeepCopy results have no logger. The Debug call below checks for null first.
        /// </summary>
        [NonSerialized]
        private ILogger m_log;

        /// <summary>
        /// Creates strategy with specified name
        /// </summary>
        /// <param name="name">Strategy name</param>
        public PlaceMultimediaServiceEventStrategy( String name ) : this( name, null )
        {
        }

        /// <summary>
        /// Creates strategy with specified name and description
        /// </summary>
        /// <param name="name">Strategy name</param>
        /// <param name="description">Strategy description</param>
        public PlaceMultimediaServiceEventStrategy( String name, String description ) : this( name, description, true )
        {
        }

        /// <summary>
        /// Per-instance evaluation state: m_EventAllowed is overwritten on every call,
        /// m_StrategyState keeps its last value until an ack or error message changes it, and
        /// m_reason is only ORed into.
        /// </summary>
        private StrategyType m_type = default(StrategyType);
        private bool m_Enabled = true;
        private bool m_EventAllowed = true;
        private StrategyStateType m_StrategyState = StrategyStateType.None;
        private ReasonTypes m_reason = ReasonTypes.None;

        /// <summary>
        /// Creates strategy with specified name, description, flag ExitOnError
        /// </summary>
        /// <param name="name">Strategy name</param>
        /// <param name="description">Strategy description</param>
        /// <param name="ExitOnError">Flag ExitOnError</param>
        public PlaceMultimediaServiceEventStrategy( String name, String description, bool ExitOnError )
        {
            // Both shorter public constructors chain here, so ExitOnError defaults to true,
            // description to null and Spawn to false.
            m_name = name;
            m_description = description;
            m_ExitOnError = ExitOnError;

            m_log = ELogger.esdkLog;

        }

        /// <summary>
        /// Used only by DeepCopy. It leaves m_log null, and m_StrategyState and m_reason keep their
        /// initial None values, so a copy carries configuration but no evaluation history.
        /// </summary>
        private PlaceMultimediaServiceEventStrategy( String name, String description, bool exitOnError, bool eventAllowed, StrategyType type, bool enabled, bool spawn )
        {
            m_name = name;
            m_description = description;
            m_ExitOnError = exitOnError;
            m_EventAllowed = eventAllowed;
            m_type = type;
            m_Enabled = enabled;
            m_Spawn = spawn;
        }

        /// <summary>
        /// Gets strategy name
        /// </summary>
        public String Name
        {
            get
            {
                return m_name;
            }
        }

        /// <summary>
        /// Gets/sets strategy description
        /// </summary>
        public String Description
        {
            get
            {
                return m_description;
            }
            set
            {
                m_description = value;
            }
        }

        /// <summary>
        /// Flag ExitOnError
        /// </summary>
        public bool ExitOnError
        {
            get
            {
                return m_ExitOnError;
            }
        }

        /// <summary>
        /// Flag enabled/disabled
        /// </summary>
        public bool Enabled
        {
            get
            {
                return m_Enabled;
            }
            set
            {
                m_Enabled = value;
            }
        }

        /// <summary>
        /// Flag EventAllowed
        /// </summary>
        public bool EventAllowed
        {
            get
            {
                // Holds the outcome of the last evaluation: true only when the device had an empty
                // group and no early return happened.
                return m_EventAllowed;
            }
        }

        /// <summary>
        /// Target strategy type
        /// </summary>
        public StrategyType TargetStrategy
        {
            get
            {
                return m_type;
            }
        }

        /// <summary>
        /// Flag spawn (spawn behavior)
        /// </summary>
        public bool Spawn
        {
            get
            {
                return m_Spawn;
            }
            set
            {
                m_Spawn = value;
            }
        }
        public StrategyStateType State
        {
            get { return m_StrategyState; }
        }

        /// <summary>
        /// Accumulated flags. Nothing in this class clears them, so a ChannelMessageOut set once
        /// stays set.
        /// </summary>
        public ReasonTypes Reasons
        {
            get { return m_reason; }
        }

        /// <summary>
        /// Processes the request envelope for the device
        /// </summary>
        /// <param name="data">Request envelope</param>
        /// <param name="item">Device</param>
        /// <returns>false when processing has to stop</returns>
        public bool Evaluate<D, T>(D data, T item)
        {
            // Both casts use 'as', so an argument of another type arrives as null. A null envelope
            // makes ProcessMsgDevice take its no-message branch.
            bool result = true;

            IEnvelope<IRequest> envelope = data as IEnvelope<IRequest>;
            IDevice device = item as IDevice;

            result = ProcessMsgDevice(device, envelope);

            return result;
        }

        private bool ProcessMsgDevice(IDevice d, IEnvelope<IRequest> envelope)
        {
            bool result = true;

            IMessage currentMsg = null;
            IMessage rawRequest = null;

            bool eventAck = false;

            /* Event not allowed by default */
            m_EventAllowed = false;

            // Message and raw request both come from Header.CurrentContext. When any link is
            // missing both stay null, and the code after the group check then treats the call as
            // out of service.
            if ((envelope != null) && (envelope.Header != null))
            {
                currentMsg =
                    (envelope.Header.CurrentContext != null) ? envelope.Header.CurrentContext.msg : null;

                rawRequest =
                    (envelope.Header.CurrentContext != null) ? envelope.Header.CurrentContext.RawRequest : null;

                if (currentMsg != null)
                {
                    if (m_log != null)
                    {
                        m_log.Debug(string.Format(CultureInfo.InvariantCulture, "Multimedia strategy '{0}'" +
                            " [ProxyId] {1} Processing msg" +
                            " [Name] {2}" +
                            " [EndPoint] {3}", Name,
                            (d is IContextable) ? ((IContextable)d).ClientId.ToString(CultureInfo.InvariantCulture) : "?",
                            currentMsg.Name,
                            (currentMsg.Endpoint != null) ? currentMsg.Endpoint.ToString() : "?"));
                    }

                    // Only an ack whose raw request is a register request with a non-empty
                    // ClientName is checked against the device here. Any other message goes
                    // straight on to the group check.
                    if (currentMsg.Id == AckMessageId)
                    {
                        if (rawRequest != null)
                        {
                            if (rawRequest.Id == RegisterRequestId)
                            {
                                string clientName = (string)rawRequest["ClientName"];

                                // A null or empty ClientName skips the name check entirely, so the
                                // ack is processed for this device anyway.
                                if (!string.IsNullOrEmpty(clientName))
                                {
                                    // Keep events iif parameter clientName matchs client name
                                    if (clientName.Equals(d.Name))
                                    {
                                        // The proxy id is taken from the ack's "ProxyClientId"
                                        // field, or -1 when the field is absent. Every
                                        // IContextable member of the group then gets the same id,
                                        // so grouped devices share one proxy client id.
                                        if (d is IContextable)
                                        {
                                            ((IContextable)d).ClientId =
                                                (currentMsg["ProxyClientId"] != null)
                                                    ? (int)currentMsg["ProxyClientId"]
                                                    : -1;

                                            if (d.Group != null && d.Group.Count > 0)
                                            {
                                                foreach (IDevice source in d.Group.Values)
                                                {
                                                    if (source is IContextable)
                                                    {
                                                        ((IContextable)source).ClientId = ((IContextable)d).ClientId;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Another client's ack: returns true at once.
                                        // m_EventAllowed stays false and nothing is published, so
                                        // Reasons and State are unchanged.
                                        return result;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            /* Event, by default, are not ack for group of devices */
            m_EventAllowed = d.Group.Count == 0;

            // Just above, m_EventAllowed becomes true only for a device whose Group is empty. A
            // place with two group members therefore never reaches the common publish block. For
            // such a device only the out-of-service branch publishes.
            if (currentMsg != null)
            {
                switch (currentMsg.Id)
                {

                    // ProcessMsgEventAck reports true only when the controller's state name
                    // changed, and only then is ChannelMessageOut added. Every ack resets the
                    // state to None, which clears an earlier InError.
                    case AckMessageId:
                        /* Event are ack depending strategy target */
                        eventAck = ProcessMsgEventAck(d, envelope);
                        if (eventAck) m_reason |= ReasonTypes.ChannelMessageOut;
                        m_StrategyState = StrategyStateType.None;
                        break;

                    case OutOfServiceMessageId:
                        IController controller = d.Controller as IController;
                        if (controller != null) controller.HandleEvent("EvtOutOfService");

                        m_reason |= ReasonTypes.ChannelMessageOut;
                        // Resets the client id to -1, the same value used when an ack carries no
                        // ProxyClientId.
                        if (d is IContextable) ((IContextable)d).ClientId = -1;

                        /* Stop processing */
                        IDevice[] sources = DeviceHelper.GetGroupOfDevices(d.Group); ;
                        if (sources != null)
                        {
                            foreach (IDevice source in sources)
                            {
                                ISubscribeable<IEnvelope<IRequest>> sourceApp =
                                    source as ISubscribeable<IEnvelope<IRequest>>;

                                // Each group member that can subscribe receives the original
                                // request envelope unchanged.
                                if (sourceApp != null) sourceApp.Handle(envelope);
                            }

                            IPublishable<IEnvelope<IDevice>> publisher =
                                d as IPublishable<IEnvelope<IDevice>>;

                            if (publisher != null)
                            {
                                // The context is HdlrAfter and carries the accumulated m_reason,
                                // which now includes ChannelMessageOut.
                                IPayLoadContext pc =
                                    new PayLoadContext(currentMsg, rawRequest,
                                        ContextStateType.HdlrAfter, m_reason);

                                // Casting to the concrete Envelope<IRequest> is needed to reach
                                // its request. The new header keeps the original CorrelatorData,
                                // so listeners can link the device event to the request.
                                IEnvelope<IDevice> e =
                                    new Torravan.Enterprise.Core.Envelope.Envelope<IDevice>(
                                        ((Torravan.Enterprise.Core.Envelope.Envelope<IRequest>)envelope).request,
                                            d,
                                        new Torravan.Enterprise.Core.Envelope.Header(pc, d.Name, d.FQName,
                                            envelope.Header.CorrelatorData)
                                    );

                                publisher.Publish(e);
                            }
                        }

                        // False tells the caller to stop processing. The common publish block
                        // below still runs when m_EventAllowed is true.
                        result = false;
                        break;

                    // Marks the strategy InError. The publish below then uses HdlrAfter until a
                    // later ack resets the state to None.
                    case ErrorMessageId:
                        eventAck = false;
                        m_StrategyState = StrategyStateType.InError;
                        break;
                }
            }
            else
            {
                // No current message at all: the controller gets EvtOutOfService and
                // ChannelMessageOut is recorded. Unlike the out-of-service message, the result
                // stays true and nothing is forwarded to group members.
                IController controller = d.Controller as IController;

                if (controller != null) controller.HandleEvent("EvtOutOfService");

                m_reason |= ReasonTypes.ChannelMessageOut;
            }

            // Only devices without a group get here. The device's State is refreshed from its
            // controller through the concrete Device type before publishing.
            if (m_EventAllowed)
            {
                ((Torravan.Enterprise.Core.Device.Device)d).State = GetDeviceState(d.Controller);

                IPublishable<IEnvelope<IDevice>> publisher =
                    d as IPublishable<IEnvelope<IDevice>>;

                if (publisher != null)
                {
                    // HdlrDuring while the strategy state is None, otherwise HdlrAfter. For
                    // example, after an error message the state is InError, so it is HdlrAfter
                    // until the next ack.
                    IPayLoadContext pc =
                        new PayLoadContext(currentMsg, rawRequest,
                            (m_StrategyState == StrategyStateType.None)
                            ? ContextStateType.HdlrDuring
                            : ContextStateType.HdlrAfter, m_reason);

                    IEnvelope<IDevice> e =
                        new Torravan.Enterprise.Core.Envelope.Envelope<IDevice>(
                            ((Torravan.Enterprise.Core.Envelope.Envelope<IRequest>)envelope).request,
                                d, new Torravan.Enterprise.Core.Envelope.Header(pc, d.Name, d.FQName,
                                envelope.Header.CorrelatorData)
                        );

                    publisher.Publish(e);
                }
            }

            return result;
        }

        /// <summary>
        /// Maps the controller state's ToString text to the DeviceStateType member of the same
        /// name, ignoring case. A null controller, a non-IController value or text that names no
        /// member gives Unknown.
        /// </summary>
        private DeviceStateType GetDeviceState(object controller)
        {
            if (controller != null)
            {
                IController _controller = controller as IController;
                if (_controller != null)
                {
                    try
                    {
                        return (DeviceStateType)
                            Enum.Parse(typeof(DeviceStateType), _controller.State.ToString(), true);
                    }
                    catch (ArgumentException ae)
                    {
                        // Uses the static logger directly, not m_log, so it still logs when this
                        // instance's logger is null.
                        if (ELogger.esdkLog != null)
                        {
                            ELogger.esdkLog.Error(string.Format(CultureInfo.InvariantCulture,
                                "[Parse exception] {0}", ae.ToString()));
                        }
                    }
                }
            }

            return DeviceStateType.Unknown;
        }

        /// <summary>
        /// Returns true only when a register or unregister ack actually moved the controller to a
        /// differently named state. Raw requests with any other id return false.
        /// </summary>
        private bool ProcessMsgEventAck(IDevice d, IEnvelope<IRequest> envelope)
        {
            IMessage currentMsg = null;

            bool result = false;

            if (envelope != null)
            {
                if (envelope.Header != null)
                {
                    currentMsg =
                        (envelope.Header.CurrentContext != null) ? envelope.Header.CurrentContext.msg : null;

                    IMessage rawRequest =
                        (envelope.Header.CurrentContext != null) ? envelope.Header.CurrentContext.RawRequest : null;

                    // Without a raw request the ack cannot be matched to a request, so no
                    // controller event is fired.
                    if (rawRequest == null) return false;

                    if (rawRequest != null)
                    {
                        switch (rawRequest.Id)
                        {
                            case RegisterRequestId:
                                IController controller = d.Controller as IController;
                                // The state name is captured before the event so the change can be
                                // detected afterwards.
                                string currentState = (controller != null) ? controller.State.StateName : null;

                                if (controller != null)
                                {
                                    controller.HandleEvent("EvtRegister");

                                    if (controller.State.StateName != currentState) result =
                                        true;
                                }
                                break;

                            // Same as the register case, but with EvtUnregister.
                            case UnregisterRequestId:
                                controller = d.Controller as IController;
                                currentState = (controller != null) ? controller.State.StateName : null;

                                if (controller != null)
                                {
                                    controller.HandleEvent("EvtUnregister");

                                    if (controller.State.StateName != currentState) result = true;
                                }
                                break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Creates a strategy instance with a shallow copy of this strategy.
        /// </summary>
        /// <returns>Shallow copy of this strategy.</returns>
        public IStrategy ShallowCopy()
        {
            // MemberwiseClone copies every field, including the logger, the current state and the
            // accumulated reasons. The copy therefore continues from this instance's history.
            return this.MemberwiseClone() as IStrategy;
        }

        /// <summary>
        /// Creates a strategy instance with a deep copy of this strategy.
        /// </summary>
        /// <returns>Deep copy of this strategy.</returns>
        public IStrategy DeepCopy()
        {
            // The copy keeps the configuration and the last EventAllowed value. Its State and
            // Reasons start at None and it has no logger.
            return new PlaceMultimediaServiceEventStrategy(Name,
                Description,
                ExitOnError,
                EventAllowed,
                TargetStrategy,
                Enabled,
                Spawn);
        }
    }
}
