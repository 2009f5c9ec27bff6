/*
 * Reacts to voice-server registration and party-change events by finding the server connections
 * the message came from, scanning the devices listed on each of them, and querying or activating
 * the passed-in device on a connection when it belongs to one of those devices' groups. Evaluate
 * is the single entry point. It takes the message from the envelope's current context and filters
 * channels from the injected channel service by the message endpoint. It hands the actual server
 * requests to StrategyHelper, then asks a PST service, resolved through the same channel service,
 * for the device's possible actions. Registration events, a missing envelope and a non-device item
 * make it return false, so the state machine does not keep managing the event; other cases return
 * true.
 */
using System;
using System.Linq;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Core.Envelope;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Platform.Commons.Logging;
using Torravan.Enterprise.Core.Commons;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using Torravan.Enterprise.Model.Channel;
using Torravan.Platform.Voice.Protocols;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Enterprise.Model.Device;
using System.Globalization;

namespace Torravan.Enterprise.Services.Strategy
{
    #region Devhint DeviceSyncEventStrategy
    /// <summary>
    /// Serializable so the strategy can be copied or stored with its settings; the logger is
    /// excluded and only constructors set it, so a deserialized instance has a null logger, which
    /// is why every log call below is guarded by a null check.
    /// </summary>
    [Serializable]
    public class DeviceSyncEventStrategy : IStrategy
    {
        #region Keys for KeyValueCollection
        private const string kThisDN = "ThisDN";
        #endregion

        private string m_name;
        private string m_description;
        /// <summary>
        /// Starts false unless given to the private constructor; Evaluate sets it to true once a
        /// registration or party-change event has been handled, and nothing here resets it.
        /// </summary>
        private bool m_ExitOnError;
        /// <summary>
        /// Source of TServer channels and their devices; when null, Evaluate still returns the
        /// message-based result but matches no devices, and AddActionPossibleTransitions does
        /// nothing because the service-provider cast yields null.
        /// </summary>
        private IChannelService m_channelService;
        /// <summary>
        /// Assigned only by the private constructor used in DeepCopy, so instances built through
        /// the public constructors report false.
        /// </summary>
        private bool m_EventAllowed;

        /// <summary>
        /// Delegates with an empty description; the channel service stays null, so this instance
        /// cannot match devices.
        /// </summary>
        public DeviceSyncEventStrategy(string name) : this(name, "")
        {
        }

        private StrategyType m_type = StrategyType.None;
        private bool m_Enabled = true;
        private bool m_Spawn = false;
        /// <summary>
        /// Starts as Running and is switched to Initial by Evaluate when a matching device is
        /// queried or activated; nothing here sets it back.
        /// </summary>
        private StrategyStateType m_strategyState = StrategyStateType.Running;

        [NonSerialized]
        private ILogger m_log = null;

        public DeviceSyncEventStrategy(string name, string description)
        {
            m_name = name;
            m_description = description;
            m_log = ELogger.esdkLog;
        }

        /// <summary>
        /// The only public constructor that supplies a channel service, which Evaluate needs for
        /// device matching and AddActionPossibleTransitions needs for the PST lookup.
        /// </summary>
        public DeviceSyncEventStrategy(string name, string description, IChannelService channelService)
        {
            m_name = name;
            m_description = description;
            m_channelService = channelService;
            m_log = ELogger.esdkLog;
        }


        /// <summary>
        /// Used by DeepCopy to carry over every setting; the strategy state is not a parameter, so
        /// a copy starts again as Running.
        /// </summary>
        private DeviceSyncEventStrategy(string name, string description, 
            Boolean exitOnError, 
            Boolean eventAllowed, 
            StrategyType type, 
            Boolean enabled,
            Boolean spawn, 
            IChannelService channelService)
        {
            m_name = name;
            m_description = description;
            m_ExitOnError = exitOnError;
            m_EventAllowed = eventAllowed;
            m_type = type;
            m_Enabled = enabled;
            m_Spawn = spawn;
            m_channelService = channelService;
            m_log = ELogger.esdkLog;
        }

        #region IStrategy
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

        public StrategyStateType State
        {
            get { return m_strategyState; }
        }

        public ReasonTypes Reasons
        {
            get { return ReasonTypes.None; }
        }

        /// <summary>
        /// Generate a synchronized data interaction
        /// </summary>
        /// <typeparam name="D">Envelope header and payload</typeparam>
        /// <typeparam name="T">Envelope IRequest</typeparam>
        /// <param name="data">Event user to test</param>
        /// <param name="item">Interaction domain</param>
        /// <returns>Strategy must be managed by the FSM</returns>
        public bool Evaluate<D, T>(D data, T item)
        {
            if (null != m_log)
            {
                m_log.Debug("Entering Strategy "+ Name);
            }
            Boolean strategyManaged = false;
            // Data that is not a request envelope leaves strategyManaged false, so the state
            // machine is told not to manage it.
            IEnvelope<IRequest> envelope = data as IEnvelope<IRequest>;

            if (null != envelope)
            {
                IMessage msg = envelope.Header.CurrentContext.msg;

                if (null != msg)
                {
                    // The item is expected to be the device being synchronized; if it is not a
                    // device, the switch is skipped and the result stays false.
                    IDevice inputDevice = item as IDevice;

                    IClientChannel[] masterChannel = null;

                    if (null != m_log)
                    {
                        m_log.Debug(String.Format(CultureInfo.InvariantCulture,
                            "Voice strategy '{0}' Processing msg [Name] {1} [EndPoint] {2}",
                            Name,
                            msg.Name, (null!=msg.Endpoint ? msg.Endpoint.ToString() : "?")));
                    }

                    if (null != inputDevice)
                    {
                        // Only party-changed and registered events drive synchronization; any
                        // other message id is handed back to the state machine by returning true.
                        switch (msg.Id)
                        {

                            case EventPartyChanged.MessageId:
                            case EventRegistered.MessageId:

                                if (null != m_log)
                                    m_log.Debug("Processing msg " + msg.Name);

                                if (null != m_channelService)
                                {
                                    // Keeps TServer channels that have a name and whose endpoint
                                    // equals the URI of the endpoint the message arrived on; a
                                    // message without an endpoint matches no channel.
                                    masterChannel = m_channelService.ListChannels<TServerProtocol>().
                                        Where(c => !(c.Name == null || c.Endpoint == null || msg.Endpoint == null || !c.Endpoint.Equals(msg.Endpoint.Uri))).
                                        ToArray();

                                    if (null != masterChannel)
                                    {
                                        foreach (IClientChannel channel in masterChannel)
                                        {
                                            if (null != m_log)
                                                m_log.Debug("Retrieving list of devices from channel " + channel.Name);

                                            // Devices are listed per channel name, so the same
                                            // input device can be matched, and queried or
                                            // activated, once on each channel whose endpoint
                                            // matches.
                                            IDevice[] devices = m_channelService.ListDevices(channel.Name);

                                            if (null != devices)
                                            {
                                                if (null != m_log)
                                                {
                                                    m_log.Debug("Found " + devices.GetLength(0) + " devices");
                                                    // The indexed device listing is only built when
                                                    // debug output is enabled, avoiding the string work
                                                    // otherwise.
                                                    if (m_log.IsDebugEnabled)
                                                    {
                                                        int i = 0;
                                                        foreach (IDevice device in devices)
                                                        {
                                                            m_log.Debug("Device[" + i.ToString(CultureInfo.CurrentCulture) + "]=" + device.Name);
                                                            i++;
                                                        }
                                                    }
                                                }

                                                foreach (IDevice device in devices)
                                                {
                                                    if (null != device)
                                                    {
                                                        if (null != m_log)
                                                            m_log.Debug("Processing device " + device.Name);

                                                        // The input device is compared by fully qualified
                                                        // name with the members of each listed device's
                                                        // group; for example, if the group of listed device
                                                        // A contains a member with the same FQName as the
                                                        // input device, the input device is acted on over
                                                        // A's channel.
                                                        IDevice[] relatedDevices = DeviceHelper.GetGroupOfDevices(device);
                                                        if (null != relatedDevices)
                                                        {
                                                            foreach (IDevice relatedDevice in relatedDevices)
                                                            {
                                                                if (null != relatedDevice)
                                                                {
                                                                    if (relatedDevice.FQName.Equals(inputDevice.FQName))
                                                                    {
                                                                        if (null != m_log)
                                                                            m_log.Debug("Found device " + device.Name + " to register");

										if (msg.Name == "EventRegisterFailed")
										{
											StrategyHelper.QueryAddress(inputDevice, channel);
										}
                                                                        else if (msg.Id == EventRegistered.MessageId)
                                                                        {
                                                                            // A registration confirmation activates the device
                                                                            // on this channel.
                                                                            StrategyHelper.Activate(inputDevice, channel);
                                                                        }
                                                                        else if (msg.Id == EventPartyChanged.MessageId)
                                                                        {
			                                                    // A party change first queries the address and then
			                                                    // forces activation even if the device is already
			                                                    // registered, refreshing its state on this channel.
			                                                    StrategyHelper.QueryAddress(inputDevice, channel);
                                                                            StrategyHelper.ActivateEvenIfAlreadyRegistered(inputDevice, channel);
                                                                        }

                                                                        // Records that synchronization took place; the
                                                                        // change persists for this instance.
                                                                        m_strategyState = StrategyStateType.Initial;

                                                                        // Leaves only the loop over this group after the
                                                                        // first match; the loops over the remaining listed
                                                                        // devices and channels continue, so several matches
                                                                        // can trigger several requests.
                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (null != m_log)
                                        {
                                            m_log.Warn("No channel found for device sync");
                                        }
                                    }
                                }

                                // Registration events return false and party changes return true,
                                // whether or not a device was matched.
                                if (msg.Id == EventRegistered.MessageId)
                                {
                                    strategyManaged = false;
                                }
                                else
                                {
                                    strategyManaged = true;
                                }
                                // Set for both handled event types, regardless of a match.
                                m_ExitOnError = true;

                                break;

                            default:
                                strategyManaged = true;
                                break;
                        }
                    }

                    // Runs for every non-null message, whatever its id, so the device's allowed
                    // actions are refreshed on each call that gets this far.
                    AddActionPossibleTransitions(inputDevice);
                }
                else
                {
                    strategyManaged = true;
                }
            }
            return strategyManaged;
        }

        /// <summary>
        /// Asks the PST service, resolved by name from the channel service when that also acts as a
        /// service provider, which actions are possible for the device, and stores them on the
        /// device. A failed Unity resolution is swallowed and leaves the service null, so no
        /// transitions are set.
        /// </summary>
        private void AddActionPossibleTransitions(IDevice dev)
        {
            IEnterpriseServiceProvider serviceProvider = m_channelService as IEnterpriseServiceProvider;
            if (null != serviceProvider)
            {
                IPSTService pstService = null;
                try
                {
                    pstService = (IPSTService)serviceProvider.Resolve<IPSTService>("PSTService");
                }
                catch (Microsoft.Practices.Unity.ResolutionFailedException)
                {
                }

                if (pstService != null)
                {
                    bool[] actionPossible = pstService.ArePossible(dev);
                    // Only directory-number devices receive action transitions; other device kinds
                    // are left untouched.
                    if (dev is IDN)
                    {
                        ((DN)dev).SetActionsTransitions(actionPossible);
                    }
                }
            }
        }

        /// <summary>
        /// MemberwiseClone copies the value fields, including the current strategy state, and
        /// shares the channel service and logger references with the original.
        /// </summary>
        public IStrategy ShallowCopy()
        {
            return MemberwiseClone() as IStrategy;
        }

        /// <summary>
        /// Rebuilds through the private constructor from the public properties; the channel service
        /// reference is shared, and the state is not passed, so the copy starts as Running.
        /// </summary>
        public IStrategy DeepCopy()
        {
            return new DeviceSyncEventStrategy(
                Name, 
                Description,
                ExitOnError,
                EventAllowed,
                TargetStrategy,
                Enabled,
                Spawn, m_channelService);
        }

        #endregion
    }
    #endregion
}
