/*
 * Evaluates one voice-server event for an outbound service and, for user events carrying outbound
 * data, drives the matching chain record and publishes the outcome. Evaluate first picks a client
 * channel whose endpoint equals the event's endpoint and looks up the device named by the ThisDN
 * property. For message id 96 it reads keys from UserData to find or create a chain record and
 * choose a context state, then handles it and saves or removes it while holding a Monitor lock on
 * it. The m_EventAllowed and possibleAllowed fields are rewritten on each evaluation, so
 * EventAllowed reflects the last call. FindTargetDN walks device groups recursively, and the copy
 * methods duplicate the strategy's flags.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Core.Commons;
using Torravan.Enterprise.Core.Device;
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
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols;

namespace Torravan.Enterprise.Services.Strategy
{
    /// <summary>
    /// UserEvent Outbound Strategy to Voice Server
    /// </summary>
    [Serializable]
    [EnterpriseStrategy("UserEventOutbound")]
    [EnterpriseCategory("VoiceServer")]
    public class UserEventOutboundVoiceServiceEventStrategy
        : IStrategy, IShallowCopy<IStrategy>, IDeepCopy<IStrategy>
    {
        /// <summary>
        /// Message property key read through Helper.GetPropertyAsString to get the DN that the
        /// event concerns.
        /// </summary>
        private const string kThisDN = "ThisDN";

        private readonly string m_name;
        private string m_description;
        /// <summary>
        /// Defaults to Request; only the private copy constructor can set another value.
        /// </summary>
        private StrategyType m_type = StrategyType.Request;
        private bool m_Enabled = true;
        private bool m_ExitOnError;
        /// <summary>
        /// Starts true but is set to false, and possibly back to true, by every Evaluate call that
        /// gets past channel selection, so EventAllowed and DeepCopy see the result of the last
        /// evaluation.
        /// </summary>
        private bool m_EventAllowed = true;
        private bool m_Spawn;

        /// <summary>
        /// Not serialized, and never set by the private copy constructor, so it can be null after
        /// deserialization or DeepCopy; that is why every log call checks it first.
        /// </summary>
        [NonSerialized]
        private ILogger m_log;

        private bool possibleAllowed = false;

        #region .Ctor

        /// <summary>
        /// Keeps the default flags: enabled, event allowed, no exit on error, no spawn, request
        /// type.
        /// </summary>
        public UserEventOutboundVoiceServiceEventStrategy(string name, string description)
        {
            m_name = name;
            m_description = description;

            m_log = ELogger.esdkLog;
        }

        /// <summary>
        /// Same as the two-argument constructor, but also sets whether errors should stop the
        /// chain.
        /// </summary>
        public UserEventOutboundVoiceServiceEventStrategy(string name, string description, bool ExitOnError)
        {
            m_name = name;
            m_description = description;
            m_ExitOnError = ExitOnError;

            m_log = ELogger.esdkLog;
        }

        /// <summary>
        /// Private Constructor
        /// 
        /// Only used by implementation of DeepCopy()
        /// </summary>
        private UserEventOutboundVoiceServiceEventStrategy(string name, string description, bool exitOnError,
                                                     bool eventAllowed, StrategyType type, bool enabled,
                                                     bool spawn)
        {
            m_name = name;
            m_description = description;
            m_ExitOnError = exitOnError;
            m_EventAllowed = eventAllowed;
            m_type = type;
            m_Enabled = enabled;
            m_Spawn = spawn;
        }

        #endregion

        #region IStrategy Members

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

        /// <summary>
        /// The Strategy type
        /// </summary>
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
        /// Always reports None; this strategy keeps no state value of its own beyond its flags.
        /// </summary>
        public StrategyStateType State
        {
            get { return StrategyStateType.None; }
        }

        public ReasonTypes Reasons
        {
            get { return ReasonTypes.None; }
        }

        /// <summary>
        /// Evaluate the provided data
        /// </summary>
        public bool Evaluate<D, T>(D data, T item)
        {
            // Default result is true; only the user event path (id 96) sets it to false, on
            // completion or when the calling list or user event is missing.
            bool result = true;
            IHeader header = null;
            IChainRecord chainRecord = null;
            // data must be an IEnvelope<IRequest> whose header has a current context, since the
            // next lines read it with no null check.
            var envelope = data as IEnvelope<IRequest>;

            // msg is the event being evaluated; rawRequest supplies the ProxyClientId for channel
            // matching and the context of the fallback header.
            IMessage rawRequest = envelope.Header.CurrentContext.RawRequest;
            IMessage msg = envelope.Header.CurrentContext.msg;

            var svc = item as IOutboundService;
            IEnterpriseServiceProvider provider = null;

            // Without an outbound service there is nothing to act on, so the strategy logs and
            // returns true, leaving all flags untouched.
            if (null == svc)
            {
                if (null != m_log)
                    m_log.Error(string.Format(CultureInfo.InvariantCulture,
                        "Multimedia strategy '{0}' IOutboundService is null",
                        Name));

                return result;
            }


            // The same object must also be a service provider, because the device and channel
            // services are resolved through it.
            provider = svc as IEnterpriseServiceProvider;
            if (null == provider)
            {
                if (null != m_log)
                    m_log.Error(string.Format(CultureInfo.InvariantCulture,
                        "Multimedia strategy '{0}' IEnterpriseServiceProvider is null",
                        Name));

                return result;
            }

            IClientChannel[] allowedChannels = null;

            var selectedChannel = default(IClientChannel);

            var deviceService = provider.Resolve<IDeviceService>("deviceService");
            var channelService = provider.Resolve<IChannelService>("channelService");

            // If either service cannot be resolved, channel selection is skipped entirely and
            // selectedChannel stays null, so later device lookup falls back to all devices.
            if (channelService != null && deviceService != null)
            {
                // Keeps only TServer channels whose endpoint equals the event's endpoint URI; a
                // null name, endpoint or message excludes a channel.
                allowedChannels = channelService.ListChannels<TServerProtocol>().Where(
                    c => null != c.Name &&
                        null != c.Endpoint &&
                        null != msg &&
                        null != msg.Endpoint &&
                        c.Endpoint.Equals(msg.Endpoint.Uri)).ToArray();

                // No channel serves this endpoint, so the event is not for this strategy;
                // returning here happens before the flags are reset, so EventAllowed keeps its
                // previous value.
                if (allowedChannels.Count() == 0)
                {
                    if (null != m_log)
                        m_log.Warn(string.Format(CultureInfo.InvariantCulture,
                            "Multimedia strategy '{0}' not used",
                            Name));

                    return result;
                }

                try
                {
                    // Falls back to the first matching channel when no client-specific match is
                    // found below.
                    selectedChannel = allowedChannels[0];
                    // Devices owned by the proxy client that sent the event: concrete Device
                    // instances that are IContextable and whose ClientId equals
                    // msg["ProxyClientId"] unboxed as int.
                    var devices = deviceService.ListDevices()
                        .Where(d => d is Core.Device.Device && null != msg["ProxyClientId"]
                                    && ((d is IContextable) && ((IContextable) d).ClientId == (int) msg["ProxyClientId"]))
                        .ToArray();
                    // When a proxy device exists, its channel wins on every pass; if GetChannel
                    // returns null each time, selectedChannel ends as null. Otherwise the first
                    // Core.Channel whose ClientId matches is chosen.
                    foreach (var ch in allowedChannels)
                    {
                        if (devices.Count() > 0)
                        {
                            var d_ = devices.First();
                            selectedChannel = channelService.GetChannel(d_);
                            if (null != selectedChannel)
                                break;
                            continue;
                        }

                        if (ch is Core.Channel)
                        {
                            var contextable = ch as IContextable;
                            // The raw request's ProxyClientId is compared, or -1 when the raw
                            // request or the key is absent; for example with no ProxyClientId a
                            // channel with ClientId 7 does not match and the first channel stays
                            // selected.
                            if (contextable != null &&
                                contextable.ClientId ==
                                ((null != rawRequest && rawRequest["ProxyClientId"] != null) ? (int) rawRequest["ProxyClientId"] : -1))
                            {
                                selectedChannel = ch;
                                break;
                            }
                        }
                    }
                }
                catch (ArgumentNullException a)
                {
                    // Channel lookup failures are only logged at info level; evaluation continues
                    // with whatever channel was selected before the exception.
                    if (null != m_log)
                        m_log.Info(string.Format(CultureInfo.InvariantCulture,
                            "Multimedia strategy '{0}' Cannot retrieve channel from Event {1} [Exception] {2}",
                            Name, msg.Name, a.Message));
                }
            }

            // Both flags are cleared before the event is classified so that only the user event
            // branches below can turn publishing back on.
            m_EventAllowed = false;
            possibleAllowed = false;

            bool autoRemove = false;
            IPayLoadContext context = null;
            IDevice[] devicesOn = null;

            if (null != msg)
            {
                if (null != m_log)
                    m_log.Debug(string.Format(CultureInfo.InvariantCulture,
                        "Multimedia strategy '{0}' Processing msg [Name] {1} [EndPoint] {2}",
                        Name, msg.Name, null != msg.Endpoint ? msg.Endpoint.ToString() : "?"));

                // Limits the DN search to devices on the selected channel when there is one,
                // otherwise searches every known device.
                if (null != deviceService)
                {
                    if (null != selectedChannel)
                    {
                        devicesOn = deviceService.ListDevices(selectedChannel.Name);
                    }
                    else
                    {
                        devicesOn = deviceService.ListDevices();
                    }
                }

                // Each top-level device is checked by name first, then its groups are searched
                // recursively; CompareTo returns 0 only for equal strings, so a null dn never
                // matches.
                string dn = Helper.GetPropertyAsString(kThisDN, msg);
                IDevice mydn = null;
                if (devicesOn != null)
                {
                    foreach (var d in devicesOn)
                    {
                        if (d.Name.CompareTo(dn) == 0)
                        {
                            mydn = d;
                            break;
                        }

                        mydn = FindTargetDN(d, dn);
                        if (null != mydn)
                            break;
                    }
                }

                // The message id decides the handling; only id 96 can produce a chain record, and
                // therefore a context, a save or a publish.
                switch (msg.Id)
                {
                    // Id 138 passes through with both flags still false: no chain record is built,
                    // only the fallback header, nothing is published and the result stays true.
                    case 138:
                        break;

                    // EventUserEvent
                    case 96:
                    {
                        // A missing UserData entry casts to null and the event is ignored with
                        // result true; a value of another type would throw InvalidCastException.
                        KeyValueCollection kvc = (KeyValueCollection) msg["UserData"];
                        if (null == kvc)
                            return result;

                        // -1 marks an event with no chain id; GSW_CHAIN_ID must hold an int when
                        // present.
                        int chainID = -1;
                        if (null != kvc["GSW_CHAIN_ID"])
                            chainID = (int) kvc["GSW_CHAIN_ID"];

                        // Without a record handle the event can only be tied to an existing chain
                        // through its chain id; with neither, it is ignored with result true.
                        if (null == kvc["GSW_RECORD_HANDLE"])
                        {
                            if (chainID != -1)
                            {
                                // The lock is taken only when the chain exists; if it does not,
                                // chainRecord stays null, the context built here is not used, and
                                // the publish below goes out with a null chain record.
                                chainRecord = ((OutboundService) svc).GetChainRecordByChainID(chainID);
                                if (chainRecord != null)
                                    Monitor.Enter(chainRecord);
                                ContextStateType xstate = ContextStateType.Activation;
                                possibleAllowed = true;
                                m_EventAllowed = true;
                                context = new PayLoadContext(msg, xstate, ReasonTypes.RoutingEvent);
                            }
                            else
                                return result;
                        }
                        else
                        {
                            // With a record handle present, the calling list, campaign name, user
                            // event and optional chain attributes are read as strings.
                            int recordHandle = (int) kvc["GSW_RECORD_HANDLE"];

                            string attributes = null;
                            if (null != kvc["GSW_CHAIN_ATTR"])
                                attributes = (string) kvc["GSW_CHAIN_ATTR"];

                            string callingList = (string) kvc["GSW_CALLING_LIST"];

                            string campaignName = (string) kvc["GSW_CAMPAIGN_NAME"];

                            string userEvent = (string) kvc["GSW_USER_EVENT"];

                            // The calling list is needed to look up the field definitions, so
                            // without it the event is rejected with result false.
                            if (null == callingList)
                            {
                                if (null != m_log)
                                    m_log.Debug(string.Format(CultureInfo.InvariantCulture,
                                        "OM Strategy '{0}' ignores message: Calling List is null in [Name] {1}",
                                        Name, msg.Name));

                                result = false;
                                return result;
                            }

                            IDictionary<string, IOutboundField> custom = svc.GetCustomFields(callingList);
                            IDictionary<string, IOutboundField> system = svc.GetSystemFields(callingList);
                            // A chain id, when present, takes precedence over the record handle
                            // for finding the existing chain record.
                            if (chainID != -1)
                                chainRecord = ((OutboundService) svc).GetChainRecordByChainID(chainID);
                            else
                                chainRecord = ((OutboundService) svc).GetChainRecordByRecordID(recordHandle);

                            if (null != m_log)
                                m_log.Debug(string.Format(CultureInfo.InvariantCulture,
                                    "Multimedia strategy '{0}' Processing msg [Name] {1} for ChainRecord {2} for UserEvent {3}",
                                    Name, msg.Name, (null != chainRecord) ? chainRecord.ToString() : "?",
                                    null != userEvent ? userEvent : "?"));

                            // The chain record stays locked from here until after it is handled
                            // and saved or removed below, except on the null user event return,
                            // which releases it itself.
                            if (chainRecord != null)
                            {
                                Monitor.Enter(chainRecord);

                                ((ChainRecord) chainRecord).init(custom, system);

                                ContextStateType xstate = ContextStateType.Activation;
                                possibleAllowed = true;
                                m_EventAllowed = true;

                                // An existing record with no user event name ends evaluation with
                                // result false and nothing handled, saved or published.
                                if (null == userEvent)
                                {
                                    xstate = ContextStateType.Error;
                                    result = false;
                                    Monitor.Exit(chainRecord);
                                    return result;
                                }

                                // User event names are matched exactly; a name not listed below
                                // keeps the Activation state with publishing allowed.
                                if (0 == userEvent.CompareTo("ChainedRecordsDataEnd"))
                                {
                                    m_EventAllowed = true;
                                }
                                else if (0 == userEvent.CompareTo("ChainedRecord"))
                                {
                                    // ChainedRecord events update and save the record but are not
                                    // published.
                                    m_EventAllowed = false;
                                }
                                else if (0 == userEvent.CompareTo("RecordCancelAcknowledge"))
                                {
                                    m_EventAllowed = true;
                                    // Cancel is treated as final only when chain attributes came
                                    // with it: for example, GSW_CHAIN_ATTR present gives Complete
                                    // and removal of the chain, absent gives Activation and a
                                    // normal save.
                                    if (null != attributes)
                                    {
                                        xstate = ContextStateType.Complete;
                                        autoRemove = true;
                                    }
                                    else
                                    {
                                        xstate = ContextStateType.Activation;
                                    }
                                }
                                else if (0 == userEvent.CompareTo("DoNotCallAcknowledge"))
                                {
                                    m_EventAllowed = true;
                                    if (null != attributes)
                                    {
                                        xstate = ContextStateType.Complete;
                                        autoRemove = true;
                                    }
                                    else
                                    {
                                        xstate = ContextStateType.Activation;
                                    }
                                }
                                else if (0 == userEvent.CompareTo("AddRecordAcknowledge"))
                                {
                                    m_EventAllowed = true;

                                    xstate = ContextStateType.Activation;
                                }
                                else if (0 == userEvent.CompareTo("UpdateCallCompletionStatsAcknowledge"))
                                {
                                    m_EventAllowed = true;

                                    xstate = ContextStateType.Activation;
                                }
                                else if (0 == userEvent.CompareTo("RecordRescheduleAcknowledge"))
                                {
                                    m_EventAllowed = true;

                                    xstate = ContextStateType.Activation;
                                }
                                else if (0 == userEvent.CompareTo("RescheduleRecordAcknowledge"))
                                {
                                    m_EventAllowed = true;

                                    xstate = ContextStateType.Activation;
                                }
                                else if (0 == userEvent.CompareTo("RecordProcessedAcknowledge"))
                                {
                                    // A processed record is finished: Complete state and the chain
                                    // is removed instead of saved.
                                    m_EventAllowed = true;
                                    xstate = ContextStateType.Complete;
                                    autoRemove = true;
                                }
                                else if (0 == userEvent.CompareTo("RecordRejectAcknowledge"))
                                {
                                    m_EventAllowed = true;
                                    xstate = ContextStateType.Complete;
                                    autoRemove = true;
                                }
                                else if (0 == userEvent.CompareTo("ScheduledRecordRescheduleAcknowledge"))
                                {
                                    m_EventAllowed = true;

                                    xstate = ContextStateType.Activation;
                                }
                                else if (0 == userEvent.CompareTo("PreviewRecord"))
                                {
                                    // Preview records and scheduled calls start a new life cycle,
                                    // so they get the Created state, which later puts the record
                                    // in the chain repository before saving.
                                    m_EventAllowed = true;
                                    xstate = ContextStateType.Created;
                                }
                                else if (0 == userEvent.CompareTo("ScheduledCall"))
                                {
                                    m_EventAllowed = true;
                                    xstate = ContextStateType.Created;
                                }

                                context = new PayLoadContext(msg, xstate, ReasonTypes.RoutingEvent);
                            }
                            else
                            {
                                // No stored chain matches, so a new record is created, locked,
                                // filled with the list's field definitions and bound to the DN
                                // device found above, which may be null.
                                chainRecord = new ChainRecord();
                                Monitor.Enter(chainRecord);
                                ((ChainRecord) chainRecord).init(custom, system);
                                ((ChainRecord) chainRecord).Device = mydn;

                                ContextStateType xstate = ContextStateType.Activation;
                                possibleAllowed = true;
                                m_EventAllowed = true;

                                // A missing user event gives the Error state here but, unlike the
                                // existing record case, the new record is still handled, saved and
                                // published.
                                if (null == userEvent)
                                {
                                    xstate = ContextStateType.Error;
                                }
                                else if (0 == userEvent.CompareTo("PreviewRecord"))
                                {
                                    m_EventAllowed = true;
                                    xstate = ContextStateType.Created;
                                }
                                else if (0 == userEvent.CompareTo("ScheduledCall"))
                                {
                                    m_EventAllowed = true;
                                    xstate = ContextStateType.Created;
                                }

                                context = new PayLoadContext(msg, xstate, ReasonTypes.RoutingEvent);
                            }
                        }
                        // Every id 96 path that reaches this point returns false, even when the
                        // record was handled and published.
                        result = false;
                        break;
                    }
                    default:
                    {
                        // Any other message id disables publishing and leaves no chain record, so
                        // only the fallback header is built.
                        possibleAllowed = false;
                        m_EventAllowed = false;
                        if (null != m_log)
                            m_log.Debug(string.Format(CultureInfo.InvariantCulture,
                                "OM Strategy '{0}' ignores message [Name] {1}",
                                Name, msg.Name));
                        break;
                    }
                }
            }

            // chainRecord can only be non-null after the id 96 branch, and every such path also
            // built a context, so context is set here.
            if (chainRecord != null)
            {
                // The header carries the chosen context together with the service names and the
                // incoming correlator data.
                header = new Header(context, svc.ServiceName, svc.FQName, envelope.Header.CorrelatorData);
                ((ChainRecord) chainRecord).ActiveChannel = selectedChannel;
                ((ChainRecord) chainRecord).Handle(envelope, selectedChannel);
                // Finished records are removed from the service; all others are saved, which
                // persists the new state.
                if (autoRemove)
                {
                    ((OutboundService) svc).RemoveChain(chainRecord);
                }
                else
                {
                    // Only records in state Created (a preview record or a scheduled call) are put in
                    // the chain repository before saving. Other states are only saved.
                    if (context.ContextState == ContextStateType.Created)
                    {
                        ((OutboundService) svc).SetChainRecordInChainRepository(chainRecord);
                    }

                    ((OutboundService) svc).Save(chainRecord);
                }

                // Releases the lock taken in the id 96 branch, after handling and persistence are
                // done.
                Monitor.Exit(chainRecord);
            }
            else
            {
                // Without a chain record the header is built from the raw message and request with
                // a neutral Activation context.
                header = new Header(
                    new PayLoadContext(msg, rawRequest, ContextStateType.Activation, ReasonTypes.None),
                    svc.ServiceName, svc.FQName, envelope.Header.CorrelatorData);
            }

            // Publishing happens only when an id 96 branch re-enabled the flag and the service has
            // a subscription.
            if (m_EventAllowed)
            {
                if (null != svc.EventSubscription)
                {
                    // The outgoing envelope reuses the incoming request, so the incoming envelope
                    // must be the concrete Envelope<IRequest> type for this cast.
                    IEnvelope<IChainRecord> message =
                        new Envelope<IChainRecord>(((Envelope<IRequest>) envelope).request, chainRecord, header);
                    if (null != m_log)
                    {
                        m_log.Debug(string.Format(CultureInfo.InvariantCulture,
                            "Outbound Strategy '{0}' Prepare publishing for IChainRecord [ID] {1} the envelope {2} ",
                            Name, (null != chainRecord) ? (object) chainRecord.ChainID : "?", message));
                    }

                    svc.Publish(message as IEnvelope<IChainRecord>);
                    if (null != m_log)
                    {
                        m_log.Debug(string.Format(CultureInfo.InvariantCulture,
                            "Outbound Strategy '{0}' End of publishing for IChainRecord [ID] {1} the envelope {2} ",
                            Name, (null != chainRecord) ? (object) chainRecord.ChainID : "?", message));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Depth-first search for a device whose name equals dn, starting with the device itself
        /// and then each member of its group; returns the first match, or null when the device is
        /// null or nothing matches.
        /// </summary>
        IDevice FindTargetDN(IDevice aDevice, string dn)
        {
            if (null != aDevice)
            {
                if (aDevice.Name.CompareTo(dn) == 0)
                    return aDevice;

                // Devices without a group or with an empty group end the recursion.
                if (null != aDevice.Group && aDevice.Group.Count > 0)
                {
                    foreach (var device in aDevice.Group.Values)
                    {
                        IDevice subGroup = FindTargetDN(device, dn);
                        if (null != subGroup)
                            return subGroup;
                    }
                }
            }

            return null;
        }

        #endregion

        #region IShallowCopy Members

        /// <summary>
        /// Member-wise copy: shares the logger and copies the current flags, including the last
        /// EventAllowed result.
        /// </summary>
        public IStrategy ShallowCopy()
        {
            return MemberwiseClone() as IStrategy;
        }

        #endregion

        #region IDeepCopy<IStrategy> Members

        /// <summary>
        /// Builds a new instance from the current property values; the copy gets no logger, so it
        /// never logs.
        /// </summary>
        public IStrategy DeepCopy()
        {
            return new UserEventOutboundVoiceServiceEventStrategy(Name, Description, ExitOnError,
                EventAllowed, TargetStrategy,
                Enabled, Spawn);
        }

        #endregion
    }
}
