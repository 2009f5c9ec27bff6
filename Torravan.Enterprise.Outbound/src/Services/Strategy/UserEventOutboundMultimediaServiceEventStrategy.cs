/*
 * Turns an incoming Interaction Server message, wrapped in a request envelope, into outbound
 * chain-record processing and event publishing. Evaluate first picks the client channel whose
 * endpoint matches the message. Then, for message id 186, it looks up a chain record by chain id
 * or record handle (or creates one), locks it, maps the GSW_USER_EVENT name to a context state,
 * and removes or saves the record before releasing the lock. When m_EventAllowed ends up true, an
 * envelope carrying the chain record is published through the outbound service. m_EventAllowed is
 * instance state rewritten by each Evaluate call and exposed through EventAllowed and DeepCopy.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Core.Commons;
using Torravan.Enterprise.Core.Envelope;
using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Interaction;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.OpenMedia.Protocols;

namespace Torravan.Enterprise.Services.Strategy
{
    [Serializable]
    [EnterpriseStrategy("UserEventOutbound")]
    [EnterpriseCategory("InteractionServer")]
    public class UserEventOutboundMultimediaServiceEventStrategy : IStrategy, IShallowCopy<IStrategy>, IDeepCopy<IStrategy>
    {
        private readonly string m_name;
        private string m_description;
        private bool m_ExitOnError;
        /// <summary>
        /// Reported as TargetStrategy; only the private copy constructor can set it to anything
        /// other than Request.
        /// </summary>
        private StrategyType m_type = StrategyType.Request;
        private bool m_Enabled = true;
        private bool m_Spawn;
        /// <summary>
        /// Starts true, but every Evaluate call that gets past its first early returns resets it to
        /// false. It becomes true again only where a chain record is found or created, and its last
        /// value decides publishing and is what EventAllowed and DeepCopy see.
        /// </summary>
        private bool m_EventAllowed = true;
        private bool possibleAllowed = false;

        /// <summary>
        /// Excluded from serialization, so a deserialized instance has no logger; every log call
        /// below is null-conditional or null-checked, so logging is then skipped.
        /// </summary>
        [NonSerialized] private ILogger m_log;

        /// <summary>
        /// ExitOnError stays false with this constructor; the three-argument one sets it.
        /// </summary>
        public UserEventOutboundMultimediaServiceEventStrategy(string name, string description)
        {
            m_name = name;
            m_description = description;
            m_log = ELogger.esdkLog;
        }

        public UserEventOutboundMultimediaServiceEventStrategy(string name, string description, bool ExitOnError)
        {
            m_name = name;
            m_description = description;
            m_ExitOnError = ExitOnError;
            m_log = ELogger.esdkLog;
        }

        /// <summary>
        /// Called only by DeepCopy; it does not assign m_log, so copies made this way do not log.
        /// </summary>
        private UserEventOutboundMultimediaServiceEventStrategy(string name, string description, bool exitOnError, bool eventAllowed,
            StrategyType type, bool enabled, bool spawn)
        {
            m_name = name;
            m_description = description;
            m_ExitOnError = exitOnError;
            m_EventAllowed = eventAllowed;
            m_type = type;
            m_Enabled = enabled;
            m_Spawn = spawn;
        }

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

        /// <summary>
        /// Both State and Reasons are fixed at Unknown whatever Evaluate did.
        /// </summary>
        public StrategyStateType State
        {
            get { return StrategyStateType.Unknown; }
        }

        public ReasonTypes Reasons
        {
            get { return ReasonTypes.Unknown; }
        }

        /// <summary>
        /// Expects data to be an IEnvelope&lt;IRequest&gt; and item to implement IOutboundService,
        /// IEnterpriseServiceProvider and IService, the last being used when headers are built.
        /// Returns false only when a GSW event has no calling list, or when it names a known chain
        /// record but carries no GSW_USER_EVENT. Every other path returns true, including when the
        /// message is ignored.
        /// </summary>
        public bool Evaluate<D, T>(D data, T item)
        {
            var eMatch = true;
            IHeader header = null;
            IChainRecord chainRecord = null;
            var theRequest = data as IEnvelope<IRequest>;
            var lastMessage = theRequest.Header.CurrentContext.RawRequest;
            var msg = theRequest.Header.CurrentContext.msg;

            var outboundService = item as IOutboundService;
            if (outboundService == null)
            {
                m_log?.Error(string.Format(CultureInfo.InvariantCulture, "Multimedia strategy '{0}' IOutboundService is null", Name));
                return true; // no more work
            }

            var enterpriseServiceProvider = outboundService as IEnterpriseServiceProvider;
            if (enterpriseServiceProvider == null)
            {
                m_log?.Error(string.Format(CultureInfo.InvariantCulture,
                    "Multimedia strategy '{0}' IEnterpriseServiceProvider is null", Name));
                return true; // no more work
            }
            IClientChannel[] listClientChannels = null;
            IClientChannel clientChannel = null;
            var deviceService = enterpriseServiceProvider.Resolve<IDeviceService>("deviceService");
            var channelService = enterpriseServiceProvider.Resolve<IChannelService>("channelService");

            // Channel matching needs both services; if either is missing, clientChannel stays null
            // and the message is still processed below.
            if (channelService != null && deviceService != null)
            {
                var listConfigChannels = channelService.ListChannels<InteractionServerProtocol>();
                // Keeps configured Interaction Server channels whose endpoint equals the message
                // endpoint URI; a null msg or msg endpoint matches nothing, so the method returns
                // at the next check.
                listClientChannels = listConfigChannels.Where(c => c.Name != null && c.Endpoint != null && msg != null && msg.Endpoint != null && c.Endpoint.Equals(msg.Endpoint.Uri)).ToArray();
                if (listClientChannels.Count() == 0)
                {
                    m_log?.Warn(string.Format(CultureInfo.InvariantCulture, "Multimedia strategy '{0}' not used", Name));
                    return true;
                }

                try
                {
                    // The first endpoint match is the default; the loop below may replace it.
                    clientChannel = listClientChannels[0];
                    // Selects devices of the concrete Core Device type whose ClientId equals the
                    // message's ProxyClientId; with no ProxyClientId the list is empty.
                    var deviceList = deviceService.ListDevices().Where(d => d is Torravan.Enterprise.Core.Device.Device && msg["ProxyClientId"] != null && d is IContextable && ((IContextable)d).ClientId == (int)msg["ProxyClientId"]).ToArray();

                    // With a matching device, the channel that GetChannel returns for it replaces
                    // the endpoint match; the same device is queried for every channel, so a null
                    // result leaves clientChannel null. Without one, a Core.Channel whose ClientId
                    // equals the last raw request's ProxyClientId (or -1 when absent) is chosen,
                    // and if none matches the first endpoint match stays.
                    foreach (var clch in listClientChannels)
                    {
                        if (deviceList.Count() > 0)
                        {
                            var dvc = deviceList.First();
                            clientChannel = channelService.GetChannel(dvc);
                            if (clientChannel != null)
                            {
                                break;
                            }
                        }
                        else
                        {
                            if (clch is Torravan.Enterprise.Core.Channel)
                            {
                                var pchl = clch as IContextable;
                                if (pchl != null && pchl.ClientId == ((lastMessage != null && lastMessage["ProxyClientId"] != null) ? (int)lastMessage["ProxyClientId"] : -1))
                                {
                                    clientChannel = clch;
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (ArgumentNullException ex)
                {
                    // Channel lookup failure is not fatal: the message is still processed with
                    // whichever channel was set before the exception.
                    m_log?.Info(string.Format(CultureInfo.InvariantCulture,
                        "Multimedia strategy '{0}' Cannot retrieve channel from Event {1} [Exception] {2}", Name,
                        msg.Name, ex.Message));
                }
            }

            // Reset before the message switch so that publishing happens only if a case below
            // turns it back on.
            m_EventAllowed = false;
            possibleAllowed = false;

            var isProcessed = false;

            IPayLoadContext payLoadContext = null;
            IDevice[] devices = null;

            if (msg != null)
            {
                m_log?.Debug(string.Format(CultureInfo.InvariantCulture,
                   "Multimedia strategy '{0}' Processing msg [Name] {1} [EndPoint] {2}",
                   Name, msg.Name,
                   msg.Endpoint != null ? msg.Endpoint.ToString() : "?"));

                if (deviceService != null)
                {
                    if (clientChannel != null)
                        devices = deviceService.ListDevices(clientChannel.Name);
                    else
                        devices = deviceService.ListDevices();
                }

                switch (msg.Id)
                {
                    // Returns true unless there is a previous raw request and a ProxyClientId;
                    // otherwise it continues with no chain record, so only a header is built and
                    // nothing is published.
                    case 125:
                        if (lastMessage == null)
                            return true;

                        int tempClientId = -1;
                        tempClientId = msg["ProxyClientId"] != null ? (int)msg["ProxyClientId"] : -1;
                        if (tempClientId == -1)
                            return true;
                        break;

                    // User event carrying outbound content. Without a ProxyClientId the method
                    // returns, as for id 125. Place and tenant come from the concrete
                    // DeviceService.
                    case 186:
                        var clID = msg["ProxyClientId"] != null ? (int)msg["ProxyClientId"] : -1;
                        if (clID == -1)
                            return true;
                        // These casts require deviceService to be the concrete DeviceService; the
                        // place name and tenant select the devices used later for a newly created
                        // record.
                        var clName = ((DeviceService)deviceService).GetPlace(clID);
                        var clTenant = ((DeviceService)deviceService).GetTenant(clID);
                        var dlGet = deviceService.GetDevices(clName, clTenant.ToString());

                        // PsEventContent holds the GSW_* keys read below; a message without it is
                        // ignored with true.
                        var kvc = (KeyValueCollection)msg["PsEventContent"];

                        if (kvc == null)
                            return true;

                        // -1 means the event carries no chain id; that choice later decides
                        // whether the record is looked up by chain id or by record handle.
                        int chainID = -1;
                        if (kvc["GSW_CHAIN_ID"] != null)
                        {
                            chainID = (int) kvc["GSW_CHAIN_ID"];
                        }
                        // With no record handle only the chain id can identify a record: a known
                        // chain is locked and sent as Preview, and otherwise the event is
                        // dropped.
                        if (kvc["GSW_RECORD_HANDLE"] == null)
                        {
                            if (chainID != -1)
                            {
                                chainRecord = ((OutboundService)outboundService).GetChainRecordByChainID(chainID);
                                if (chainRecord != null)
                                {
                                    // The lock taken here is held until the record has been
                                    // handled near the end of the method.
                                    Monitor.Enter(chainRecord);
                                }
                                else
                                    return true;
                                var thestate = ContextStateType.Preview;
                                possibleAllowed = true;
                                m_EventAllowed = true;
                                payLoadContext = new PayLoadContext(msg, thestate, ReasonTypes.Native);
                            }
                            else
                                return true;
                        
                            break;
                        }

                        // The handle is present here, since the no-handle case has already broken
                        // out of the switch.
                        var grecordHandle = (int) kvc["GSW_RECORD_HANDLE"];

                        string gswchainattr = null;
                        if (kvc["GSW_CHAIN_ATTR"]!=null)
                        {
                            gswchainattr = (string)(kvc["GSW_CHAIN_ATTR"]);
                        }

                        string gswcallinglist = (string) kvc["GSW_CALLING_LIST"];
                        string gsw_campaign_name = (string)kvc["GSW_CAMPAIGN_NAME"];

                        string gswuserevent = (string) kvc["GSW_USER_EVENT"];
                        // Without a calling list the custom and system field definitions cannot be
                        // fetched, so the message is dropped with false.
                        if (gswcallinglist == null)
                        {
                            m_log?.Debug(string.Format(CultureInfo.InvariantCulture,
                                "OM Strategy '{0}' ignores message: Calling List is null in [Name] {1}", Name,
                                msg.Name));
                            return false;
                        }

                        var customFields = outboundService.GetCustomFields(gswcallinglist);
                        var systemFields = outboundService.GetSystemFields(gswcallinglist);

                        //Get Interaction from Service
                        if (chainID != -1)
                        {
                            // Chain id takes priority; the record handle is used only when no
                            // chain id was sent.
                            chainRecord = ((OutboundService)outboundService).GetChainRecordByChainID(chainID);
                        }
                        else
                        {
                            chainRecord = ((OutboundService)outboundService).GetChainRecordByRecordID(grecordHandle);
                        }
                        m_log?.Debug(string.Format(CultureInfo.InvariantCulture, "Multimedia strategy '{0}' Processing msg [Name] {1} for ChainRecord {2} for UserEvent {3}",
                            Name, msg.Name, chainRecord != null ? chainRecord.ToString() : "?",
                            gswuserevent != null ? gswuserevent : "?"));
                        if (chainRecord != null)
                        {

                            // Held through init, Handle and Save or RemoveChain; the one early
                            // exit in this branch releases it before returning.
                            Monitor.Enter(chainRecord);
                            
                            ((ChainRecord)chainRecord).init(customFields, systemFields);

                            var state = ContextStateType.Preview;
                            possibleAllowed = true;
                            m_EventAllowed = true;

                            if (gswuserevent == null)
                            {
                                Monitor.Exit(chainRecord);
                                return false;
                            }

                            // The user event name chooses state and publishing. For example,
                            // RecordProcessedAcknowledge gives Ended and isProcessed, so the
                            // record is removed; ChainedRecord keeps Preview but turns publishing
                            // off; PreviewRecord gives Created, which also puts the record in the
                            // chain repository. A name not listed keeps Preview with publishing
                            // on.
                            if (gswuserevent.CompareTo("ChainedRecordsDataEnd") == 0)
                            {
                                m_EventAllowed = true;
                            }
                            else if (gswuserevent.CompareTo("ChainedRecord") == 0)
                            {
                                m_EventAllowed = false;
                            }
                            else if (gswuserevent.CompareTo("RecordCancelAcknowledge") == 0)
                            {
                                m_EventAllowed = true;
                                // Cancel and do-not-call acknowledgements end the record only when
                                // GSW_CHAIN_ATTR is present; without it the record stays in
                                // Preview and is saved.
                                if (gswchainattr != null)
                                {
                                    state = ContextStateType.Ended;
                                    isProcessed = true;
                                }
                                else
                                {
                                    state = ContextStateType.Preview;
                                }
                            }
                            else if (gswuserevent.CompareTo("DoNotCallAcknowledge") == 0)
                            {
                                m_EventAllowed = true;
                                if (gswchainattr != null)
                                {
                                    state = ContextStateType.Ended;
                                    isProcessed = true;
                                }
                                else
                                {

                                    state = ContextStateType.Preview;
                                }
                            }

                            else if (gswuserevent.CompareTo("AddRecordAcknowledge") == 0)
                            {
                                m_EventAllowed = true;
                                state = ContextStateType.Preview;
                            }

                            else if (gswuserevent.CompareTo("UpdateCallCompletionStatsAcknowledge") == 0)
                            {
                                m_EventAllowed = true;
                                state = ContextStateType.Preview;
                            }
                            else if (gswuserevent.CompareTo("RecordRescheduleAcknowledge") == 0)
                            {
                                m_EventAllowed = true;
                                state = ContextStateType.Preview;
                            }

                            else if (gswuserevent.CompareTo("RescheduleRecordAcknowledge") == 0)
                            {
                                m_EventAllowed = true;
                                state = ContextStateType.Preview;
                            }
                            else if (gswuserevent.CompareTo("RecordProcessedAcknowledge") == 0)
                            {
                                m_EventAllowed = true;
                                state = ContextStateType.Ended;
                                isProcessed = true;
                            }
                            else if (gswuserevent.CompareTo("RecordRejectAcknowledge") == 0)
                            {
                                m_EventAllowed = true;
                                state = ContextStateType.Ended;
                                isProcessed = true;
                            }
                            else if (gswuserevent.CompareTo("ScheduledRecordRescheduleAcknowledge") == 0)
                            {
                                m_EventAllowed = true;
                                state = ContextStateType.Preview;
                            }
                            else if (gswuserevent.CompareTo("PreviewRecord") == 0)
                            {
                                m_EventAllowed = true;
                                state = ContextStateType.Created;
                            }
                            else if (gswuserevent.CompareTo("ScheduledCall") == 0)
                            {
                                m_EventAllowed = true;
                                state = ContextStateType.Created;
                            }
                            payLoadContext = new PayLoadContext(msg, state, ReasonTypes.Native);
                        }
                        else
                        {
                            // No stored record matches, so a new one is built and locked; First
                            // throws if no device exists for the event's place and tenant.
                            chainRecord = new ChainRecord();
                            Monitor.Enter(chainRecord);

                            ((ChainRecord)chainRecord).init(customFields, systemFields);
                            //Now put device to record's device. Warning this is not the real device but the one writen in the message
                            ((ChainRecord)chainRecord).Device = dlGet.First();

                            var state = ContextStateType.Preview;
                            possibleAllowed = true;
                            m_EventAllowed = true;

                            // A new record with no user event name gets Unknown state, whereas the
                            // found-record branch returns false in that case; only PreviewRecord
                            // and ScheduledCall change the default Preview to Created.
                            if (gswuserevent == null)
                            {
                                state = ContextStateType.Unknown;
                            }
                            else
                            {
                                if (gswuserevent.CompareTo("PreviewRecord") == 0)
                                {
                                    m_EventAllowed = true;
                                    state = ContextStateType.Created;
                                }
                                else if (gswuserevent.CompareTo("ScheduledCall") == 0)
                                {
                                    m_EventAllowed = true;
                                    state = ContextStateType.Created;
                                }
                            }

                            payLoadContext = new PayLoadContext(msg, state, ReasonTypes.Native);
                        }

                        eMatch = false;

                        break;
                    // Any other message id is logged and ignored; with no chain record, only a
                    // header is built and nothing is published.
                    default:
                        possibleAllowed = false;
                        m_EventAllowed = false;
                        m_log?.Debug(string.Format(CultureInfo.InvariantCulture,
                            "OM Strategy '{0}' ignores message [Name] {1}", Name, msg.Name));
                        break;
                }
            }

            if (chainRecord != null)
            {
                
                // payLoadContext is set on every path that leaves chainRecord non-null, so the
                // header always wraps the state chosen in the switch.
                header = new Header(payLoadContext, ((IService)item).ServiceName, ((IService)item).FQName, theRequest.Header.CorrelatorData);
                ((ChainRecord)chainRecord).ActiveChannel = clientChannel;
                ((ChainRecord)chainRecord).Handle(theRequest, clientChannel);
                // Ended records are removed. Others are saved, and only Created ones (preview or
                // scheduled call) are also put in the chain repository.
                if (isProcessed)
                {
                    ((OutboundService)outboundService).RemoveChain(chainRecord);
                }
                else
                {
                    if (payLoadContext.ContextState == ContextStateType.Created)
                    {
                        ((OutboundService)outboundService).SetChainRecordInChainRepository(chainRecord);
                    }
                    ((OutboundService)outboundService).Save(chainRecord);
                }

                // Releases the lock taken when the record was looked up or created.
                Monitor.Exit(chainRecord);
            }
            else
            {
                // Without a record the header keeps both the current message and the previous raw
                // request, in Preview state with reason Unknown.
                header = new Header(new PayLoadContext(msg, lastMessage,ContextStateType.Preview, ReasonTypes.Unknown),
                    ((IService) item).ServiceName, ((IService) item).FQName,
                    theRequest.Header.CorrelatorData);
            }

            // Flow Event in the case it is Processed or an Event
            if (m_EventAllowed)
            {
                // Publishing is skipped when nothing is subscribed.
                if (((IBrokerSubscriber<IEnvelope<IChainRecord>>)outboundService).EventSubscription != null)
                {
                    // Reached only when a chain record was found or created, since only those
                    // paths set m_EventAllowed; the envelope keeps the original request and pairs
                    // it with that record and the header built above.
                    IEnvelope<IChainRecord> imp = new Envelope<IChainRecord>(((Envelope<IRequest>)theRequest).request, chainRecord, header);
                    if (m_log != null)
                    {
                        m_log.Debug(string.Format(CultureInfo.InvariantCulture,
                            "Outbound Strategy '{0}' Prepare publishing for IChainRecord [ID] {1} the envelope {2} ",
                            Name,chainRecord.ChainID,imp.Header.CurrentContext.msg));
                    }
                    ((IBrokerPublisher)outboundService).Publish(imp);

                    if (m_log != null)
                    {
                        m_log.Debug(string.Format(CultureInfo.InvariantCulture,
                            "Outbound Strategy '{0}' End of publishing for IChainRecord [ID] {1} the envelope {2} ",
                            Name, chainRecord.ChainID, imp.Header.CurrentContext.msg));
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// MemberwiseClone copies every field, including the current m_EventAllowed and the shared
        /// logger reference.
        /// </summary>
        public IStrategy ShallowCopy()
        {
            return MemberwiseClone() as IStrategy;
        }

        /// <summary>
        /// Carries over the current EventAllowed value, so a copy taken after an Evaluate call
        /// reflects that call's outcome.
        /// </summary>
        public IStrategy DeepCopy()
        {
            return new UserEventOutboundMultimediaServiceEventStrategy(Name, Description, ExitOnError, EventAllowed,
                TargetStrategy, Enabled, Spawn);
        }
    }
}
