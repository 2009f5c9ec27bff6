/*
 * Turns outbound error events from a voice channel into error envelopes that the outbound service
 * publishes. Evaluate takes the request envelope as data and the outbound service as item, and it
 * resolves the device and channel services through that outbound service. It picks the channel
 * whose endpoint matches the incoming message and narrows the choice by proxy client id. It then
 * scopes the device list to that channel and searches it, and FindTargetDN descends through device
 * groups for the "ThisDN" value. Message id 96 carrying a GSW_ERROR in its user data may remove
 * the matching chain record and sets the event flags, and only then is an envelope published.
 * m_EventAllowed is reset partway through Evaluate, so its value after an early return reflects an
 * earlier call.
 */
using System;
using System.Globalization;
using System.Linq;

using Torravan.Enterprise.Core.Envelope;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Core.Commons;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols;
using Torravan.Enterprise.Model.ComponentModel;

namespace Torravan.Enterprise.Services.Strategy
{
	/// <summary> 
	/// This <b> ErrorOutboundVoiceServiceEventStrategy </b> class defines an OM Strategy
	/// </summary>
	/// 
	/// <remarks>
	/// The <b> ErrorOutboundVoiceServiceEventStrategy </b> class handles outbound error events.
	/// </remarks>
    [EnterpriseStrategyAttribute("OutboundManagement")]
    [EnterpriseCategoryAttribute("InteractionServer")]
    [Serializable]
    public class ErrorOutboundVoiceServiceEventStrategy : IStrategy
    {
        private readonly string m_name;
        private string m_description;
        private bool m_ExitOnError;
        private StrategyType m_type = StrategyType.Request;
        private bool m_Enabled = true;
        private bool m_EventAllowed = true;
        private bool m_Spawn;
        /// <summary>
        /// Name of the message property whose string value is matched against device names.
        /// </summary>
        private const string kThisDN = "ThisDN";

        /// <summary>
        /// Not serialized, so it is null after deserialization and in deep copies; every log call
        /// checks it for null first.
        /// </summary>
        [NonSerialized]
        private ILogger m_log;
        private bool possibleAllowed = false;
        /// <summary>
        /// Constructor
        /// Create a strategy for outbound error events with the default behaviour: no exit on error  
        /// </summary> 
        /// 
        /// <param name="name">make it unique into the Enterprise Framework</param>
        /// <param name="description">implementation of the strategy</param>
        public ErrorOutboundVoiceServiceEventStrategy(String name, String description)
        {
            m_name = name;
            m_description = description;
            m_log = ELogger.esdkLog;
        }

        /// <summary>
        /// Constructor
        /// Create a strategy for outbound error events  
        /// </summary> 
        /// 
        /// <param name="name">make it unique into the Enterprise Framework</param>
        /// <param name="description">implementation of the strategy</param>
        /// <param name="ExitOnError">whether to exit on error</param>
        public ErrorOutboundVoiceServiceEventStrategy(String name, String description, bool ExitOnError)
        {
            m_name = name;
            m_description = description;
            m_ExitOnError = ExitOnError;
            m_log = ELogger.esdkLog;
        }

        /// <summary>
        /// Used only by DeepCopy. It does not assign m_log, so copies made this way log nothing.
        /// </summary>
        private ErrorOutboundVoiceServiceEventStrategy(String name, String description, bool exitOnError, bool eventAllowed, StrategyType type, bool enabled, bool spawn)
        {
            m_name = name;
            m_description = description;
            m_ExitOnError = exitOnError;
            m_EventAllowed = eventAllowed;
            m_type = type;
            m_Enabled = enabled;
            m_Spawn = spawn;
        }

        public string Name { get { return m_name; } }

        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }

        public bool ExitOnError { get { return m_ExitOnError; } }
        public bool Enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool EventAllowed { get { return m_EventAllowed; } }
        public StrategyType TargetStrategy { get { return m_type; } }

        public bool Spawn { get { return m_Spawn; } set { m_Spawn = value; } }

        public StrategyStateType State
        {
            get { return StrategyStateType.STATE_WORKING; }
        }

        public ReasonTypes Reasons
        {
            get { return ReasonTypes.NONE; }
        }
        
        public bool Evaluate<D,T>(D data, T item)
        {
            bool ret = true;

            // Both the raw request and the event message come from the header's current context.
            // Either may be null, and later steps check for that before using them.
            IEnvelope<IRequest> container = data as IEnvelope<IRequest>;
            IMessage currentRequest = container.Header.CurrentContext.RawRequest;
            IMessage msg = container.Header.CurrentContext.msg;

            IOutboundService os = item as IOutboundService;
            if(os==null)
            {
                if (m_log != null)
                {
                    m_log.Error(String.Format(CultureInfo.InvariantCulture, "Multimedia strategy '{0}' IOutboundService is null", Name));
                }
                return ret;
            }

            IEnterpriseServiceProvider provider = os as IEnterpriseServiceProvider;
            if (provider == null)
            {
                if (m_log != null)
                {
                    m_log.Error(String.Format(CultureInfo.InvariantCulture, "Multimedia strategy '{0}' IEnterpriseServiceProvider is null", Name));
                }
                return ret;
            }

            IClientChannel[] channels = null;
            IClientChannel channel = null;

            // If either service fails to resolve, channel selection is skipped and channel stays
            // null. The device list is then still loaded in full when the device service is
            // present.
            IDeviceService deviceService = provider.Resolve<IDeviceService>("deviceService");
            IChannelService channelService = provider.Resolve<IChannelService>("channelService");
            if ((channelService != null)&&(deviceService !=null))
            {

                // Keeps only TServerProtocol channels that have a name and whose endpoint equals
                // the message endpoint's URI. A null msg or endpoint leaves the array empty.
                channels = channelService.ListChannels<TServerProtocol>()
                                        .Where(c =>
                                            (c.Name != null) &&
                                            c.Endpoint != null &&
                                            msg != null &&
                                            msg.Endpoint != null &&
                                            c.Endpoint.Equals(msg.Endpoint.Uri)
                                        )
                                        .ToArray();
                // Returns true before the event flags are reset below, so EventAllowed keeps the
                // value from an earlier call.
                if (channels.Count()==0)
                {
                    if (m_log != null)
                    {
                        m_log.Warn(String.Format(CultureInfo.InvariantCulture, "Multimedia strategy '{0}' not used", Name));
                    }
                    return ret;
                }

                try
                {
                    // The first matching channel is kept unless a proxy client id match replaces
                    // it. It is also what remains if the lookup below throws
                    // ArgumentNullException.
                    channel = channels[0]; // default value
                    IDevice[] part_devices = deviceService.ListDevices();


                    // Selects core devices whose ClientId equals the message's ProxyClientId. That
                    // value is unboxed to int, so it must hold an int whenever it is present.
                    var multichannel_devices = part_devices.Where(d => d is Torravan.Enterprise.Core.Device.Device)
                            .Where(d => msg["ProxyClientId"] != null && (d is IContextable) && ((IContextable)d).ClientId == (int)msg["ProxyClientId"])
                            .ToArray();

                    var selected_channels = channels;
                    foreach (var _channel in selected_channels)
                    {
                        // This branch ignores the loop variable: it asks for the first matching
                        // device's channel once per channel and stops at the first non-null
                        // result. If every lookup returns null, channel ends up null rather than
                        // keeping the default.
                        if (multichannel_devices.Count() > 0)
                        {
                            IDevice device = multichannel_devices.First();
                            channel = channelService.GetChannel(device);
                            if (channel != null)
                            {
                                break;
                            }
                        }
                        else
                        {
                            if (_channel is Torravan.Enterprise.Core.Channel)
                            {
                                IContextable contextable = _channel as IContextable;
                                // Without a ProxyClientId on the raw request the comparison uses
                                // -1. In that case only a core channel whose ClientId is -1 is
                                // chosen, and otherwise channels[0] remains.
                                if (contextable != null && contextable.ClientId == (currentRequest != null && currentRequest["ProxyClientId"] != null ? (int)currentRequest["ProxyClientId"] : -1))
                                {
                                    channel = _channel;
                                    break;
                                }
                            }
                        }

                    }
                }
                catch (ArgumentNullException e)
                {
                    // The failure is logged at Info level only, and processing continues with
                    // whatever channel was assigned before the exception.
                    if (m_log != null)
                    {
                        m_log.Info(String.Format(CultureInfo.InvariantCulture, "Multimedia strategy '{0}' Cannot retrieve channel from Event {1} [Exception] {2}"
                            , Name
                            , msg.Name
                            , e.Message));
                    }
                }
            }

            // Reset here, after channel selection, so every later return path starts from both
            // flags being false.
            m_EventAllowed = false;
            possibleAllowed = false;

            IHeader header = null;
            IChainRecord chainRecord = null;

            IDevice[] deviceList = null;
            IPayLoadContext context = null;

            if (msg != null)
            {
                if (m_log != null)
                {
                    m_log.Debug(String.Format(CultureInfo.InvariantCulture, "Multimedia strategy '{0}' Processing msg [Name] {1} [EndPoint] {2}", Name, msg.Name, msg.Endpoint != null ? msg.Endpoint.ToString() : "?"));
                }

                if (deviceService != null)
                {
                    if (channel != null)
                    {
                        // When a channel was chosen, only the devices registered under its name
                        // are listed.
                        deviceList = deviceService.ListDevices(channel.Name);
                    }
                    else
                    {
                        deviceList = deviceService.ListDevices();
                    }
                }

                string thisDN = Torravan.Enterprise.Model.ComponentModel.Helper.GetPropertyAsString(kThisDN, msg);
                IDevice targetDN = null;
                if (deviceList != null)
                {
                    // A top-level device is matched by exact ordinal name comparison; otherwise
                    // FindTargetDN searches its group tree, and the first hit ends the loop.
                    foreach (IDevice d in deviceList)
                    {
                        if (d.Name.CompareTo(thisDN) == 0)
                        {
                            targetDN = d;
                            break;
                        }
                        else
                        {
                            targetDN = FindTargetDN(d, thisDN);
                            if (targetDN != null)
                                break;
                        }
                    }
                }

                int GSW_ERROR_NUMBER = 0;
                string GSW_ERROR = null;
                // Only ids 52 and 96 go on to build a header; any other id returns true at once.
                switch (msg.Id)
                {
                    case 52:
                        
                        // For id 52, processing continues only when a raw request exists.
                        // GSW_ERROR_NUMBER then stays 0 and GSW_ERROR stays null for the header.
                        if (currentRequest == null) return ret;
                        break;

                    case 96:
                        
                        // For id 96, processing needs user data that contains GSW_ERROR; without
                        // either, the method returns true.
                        KeyValueCollection userData = (KeyValueCollection)msg["UserData"];
                        if (userData == null)
                        {
                            return ret;
                        }
                        
                        if (userData["GSW_ERROR"] != null)
                        {
                            // request outbound record handle
                            int GSW_RECORD_HANDLE = -1;
                            // A GSW_ERROR without a record handle is logged at debug level and
                            // returns false. No header is built and nothing is published in that
                            // case.
                            if (userData["GSW_RECORD_HANDLE"] != null)
                            {
                                GSW_RECORD_HANDLE = (int)userData["GSW_RECORD_HANDLE"];
                            }
                            else
                            {
                                if (m_log != null)
                                {
                                    m_log.Debug(String.Format(CultureInfo.InvariantCulture, "OM Strategy '{0}' ignores message: Record Handle is null in [Name] {1}"
                                        , Name, msg.Name));
                                }
                                ret = false;
                                return ret;
                            }
                            
                            // GSW_ERROR_NUMBER and GSW_APPLICATION_ID are unboxed directly, so a
                            // missing or non-int value throws instead of falling back to a
                            // default.
                            GSW_ERROR_NUMBER = (int)userData["GSW_ERROR_NUMBER"];

                            GSW_ERROR = (string)userData["GSW_ERROR"];

                            string GSW_CALLING_LIST = null;
                            if (userData["GSW_CALLING_LIST"] != null)
                            {
                                GSW_CALLING_LIST = (string)userData["GSW_CALLING_LIST"];
                            }

                            String GSW_CAMPAIGN_NAME = (string)userData["GSW_CAMPAIGN_NAME"];
                            int GSW_APPLICATION_ID = (int)userData["GSW_APPLICATION_ID"];

                            string GSW_AGENT_REQ_TYPE = (string)userData["GSW_AGENT_REQ_TYPE"];

                            // For a "RecordProcessed" agent request, the chain record for this
                            // handle is removed from the outbound service when one exists. This
                            // cast requires the service to be the concrete OutboundService.
                            if ((GSW_AGENT_REQ_TYPE !=null)&&(GSW_AGENT_REQ_TYPE.CompareTo("RecordProcessed") == 0))
                            {
                                if (GSW_RECORD_HANDLE !=-1)
                                {
                                    IChainRecord chain = ((OutboundService)os).GetChainRecordByRecordID(GSW_RECORD_HANDLE);
                                    if (chain != null)
                                    {
                                        ((OutboundService)os).RemoveChain(chain);
                                    }
                                }
                            }
                            
                            // Marks the context as POSSIBLE with an OUTBOUNDERROR reason and sets
                            // the flag that allows publishing below. The return value becomes
                            // false.
                            context = new PayLoadContext(msg, currentRequest, ContextStateType.POSSIBLE, ReasonTypes.OUTBOUNDERROR);
                            possibleAllowed = true;
                            m_EventAllowed = true;
                            ret = false;
                        }

                        else
                        {
                            return ret;
                        }

                        break;

                    default:
                        return ret;
                }


                // When a chain record is present, it handles the request envelope itself, and the
                // header carries the context built above.
                if (chainRecord != null)
                {
                    ISubscribeable<IEnvelope<IRequest>> subscriber = chainRecord as ISubscribeable<IEnvelope<IRequest>>;
                    if (subscriber != null)
                    {
                        subscriber.Handle(container);
                    }
                    header = new Header(context, ((IService)item).ServiceName, ((IService)item).FQName, container.Header.CorrelatorData);
                }
                else
                {
                    // Otherwise the header gets an Error context, and it carries the numeric error
                    // as State and the error text as Message. For id 52 these are 0 and null.
                    header = new Header(new PayLoadContext(msg, currentRequest, ContextStateType.Error, ReasonTypes.NONE), ((IService)item).ServiceName, ((IService)item).FQName, container.Header.CorrelatorData) { State = GSW_ERROR_NUMBER, Message = GSW_ERROR };
                }

                // Publishing happens only when the id 96 error path set the flag and the outbound
                // service currently has an event subscription.
                if (m_EventAllowed)
                {
                    if(((IBrokerSubscriber<IEnvelope<IChainRecord>>)os).EventSubscription != null){
	                    IEnvelope<IChainRecord> ce = new Torravan.Enterprise.Core.Envelope.Envelope<IChainRecord>(((Torravan.Enterprise.Core.Envelope.Envelope<IRequest>)container).request, chainRecord, header);
	                    ((IBrokerPublisher)os).Publish(ce);
                    }
                }
            }
            
            return ret;
        }
        
        /// <summary>
        /// Depth-first search for a device named dn, first checking the device itself and then each
        /// member of its group in order. It returns null when aDevice is null or nothing in the
        /// tree matches.
        /// </summary>
        IDevice FindTargetDN(IDevice aDevice, string dn)
        {
            if (aDevice != null)
            {
                if (aDevice.Name.CompareTo(dn) == 0)
                {
                    return aDevice;
                }
                else
                {
                    if ((aDevice.Group != null)&&(aDevice.Group.Count > 0))
                    {
                        foreach (IDevice d in aDevice.Group.Values)
                        {
                            IDevice tdn = FindTargetDN(d, dn);
                            if (tdn != null)
                                return tdn;
                        }
                    }
                }
            }
            return null;
        }


        public Torravan.Enterprise.Model.Strategy.IStrategy ShallowCopy()
        {
            // Copies every field, including the current flag values and the same logger reference.
            return this.MemberwiseClone() as IStrategy;
        }

        public Torravan.Enterprise.Model.Strategy.IStrategy DeepCopy()
        {
            // Rebuilds the strategy from the public properties, so possibleAllowed restarts at
            // false and the logger is left unset.
            return new ErrorOutboundVoiceServiceEventStrategy(Name, Description, ExitOnError, EventAllowed, TargetStrategy, Enabled, Spawn);
        }
    }
}
