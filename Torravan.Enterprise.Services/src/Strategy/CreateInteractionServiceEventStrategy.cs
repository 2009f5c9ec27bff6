/*
 * Turns a voice telephony event into a new interaction and publishes it to subscribers. Evaluate
 * reads the connection id, this DN and the media type from the event message in the request
 * envelope. It drops a fixed set of event ids and returns early when an interaction already exists
 * for that connection and DN. Otherwise it picks a TServer channel and a device list, has the
 * VoiceService create and save the interaction, and publishes a shallow copy with a new header.
 * The m_EventAllowed and possibleAllowed flags are reset on each call and decide whether
 * publishing and the PST update happen.
 */
using System;
using System.Linq;

using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Model.Interaction;

using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Commons;

using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.Channel;

using Torravan.Enterprise.Framework;
using Torravan.Enterprise.Framework.Attributes;

using Platform = Torravan.Platform;
using Model = Torravan.Enterprise.Model;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Enterprise.Core.Envelope;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Platform.Commons.Protocols;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Services.Commons;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Core.Commons;

namespace Torravan.Enterprise.Services.Strategy
{
    /// <summary>
    /// Evaluate returns true to let strategy iteration go on, and false only after it has published
    /// a new interaction.
    /// </summary>
    [Serializable]
    [EnterpriseStrategy("CreateInteraction")]
    [EnterpriseCategory("G3")]
    [EnterpriseCategory("Switch")]
    public class CreateInteractionServiceEventStrategy : IStrategy, IShallowCopy<IStrategy>, IDeepCopy<IStrategy>
    {
        /// <summary>
        /// These are the keys of the message properties that Evaluate reads through Helper.
        /// </summary>
        private const string kConnId = "ConnID";
        private const string kTransferConnID = "TransferConnID";
		private const string kPreviousConnID = "PreviousConnID";
        private const string kThisDN = "ThisDN";
        private const string kThirdPartyDN = "ThirdPartyDN";
        private const string kMediaType = "MediaType";

        private readonly string m_name;
        private string m_description;
        private bool m_ExitOnError;

        private StrategyType m_type = StrategyType.LocalStrategy;
        private bool m_Enabled = true;
        private bool m_EventAllowed = true;
        private bool m_Spawn = false;
        /// <summary>
        /// Set together with m_EventAllowed once a message passes the event-id filter; it gates the
        /// PST update before publishing.
        /// </summary>
        bool possibleAllowed = false;

        /// <summary>
        /// Only the public constructor chain sets this. The private constructor leaves it null, so
        /// copies made by DeepCopy skip logging, because every log call is null-checked.
        /// </summary>
        [NonSerialized]
        private Platform.Commons.Logging.ILogger m_log;

        /// <summary>
        /// Passed to StrategyHelper.UpdatePST; the two- and three-argument constructors leave it
        /// null.
        /// </summary>
        [NonSerialized]
        private IPSTService m_pstService = null;

        /// <summary>
        /// ExitOnError defaults to true here.
        /// </summary>
        public CreateInteractionServiceEventStrategy(string name, string description)
            :this(name, description, true)
        {}

        public CreateInteractionServiceEventStrategy(string name, string description, bool ExitOnError)
             : this(name, description,  ExitOnError, null )
        {
        }

         public CreateInteractionServiceEventStrategy(string name, string description, bool ExitOnError, IPSTService pstService)
        {
            m_name = name;
            m_description = description;
            m_ExitOnError = ExitOnError;
            m_log = ELogger.esdkLog;
            m_pstService = pstService;

        }

        /// <summary>
        /// DeepCopy uses this to carry the current flags into a new instance.
        /// </summary>
        private CreateInteractionServiceEventStrategy(string name, string description, bool exitOnError, bool eventAllowed, StrategyType type, bool enabled, bool spawn, IPSTService pstService)
        {
            m_name = name;
            m_description = description;
            m_ExitOnError = exitOnError;
            m_EventAllowed = eventAllowed;
            m_type = type;
            m_Enabled = enabled;
            m_Spawn = spawn;
            m_pstService = pstService;
        }

        public string Name
        {
            get
            {
                return m_name;
            }
        }

        public string Description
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

        public bool ExitOnError
        {
            get
            {
                return m_ExitOnError;
            }
        }

        public bool Enabled
        {
            get
            {
                return this.m_Enabled;
            }
            set
            {
                this.m_Enabled = value;
            }
        }

        /// <summary>
        /// When True an event may be ran.
        /// </summary>
        public bool EventAllowed
        {
            get
            {
                return m_EventAllowed;
            }
        }

        public StrategyType TargetStrategy
        {
            get
            {
                return m_type;
            }
        }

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

        /// <summary>
        /// State is always Running and Reasons always None, whatever Evaluate has done.
        /// </summary>
        public StrategyStateType State
        {
            get
            {
                return StrategyStateType.Running;
            }
        }

        public ReasonTypes Reasons
        {
            get
            {
                return ReasonTypes.None;
            }
        }

        /// <summary>
        /// D must be an IEnvelope&lt;IRequest&gt; and T an IVoiceService; for any other inputs the
        /// method does nothing and returns true.
        /// </summary>
        public bool Evaluate<D, T>(D data, T item)
        {
            bool result = true;

            Model.Envelope.IHeader hdr = null;

            // Both flags are reset on each call, so EventAllowed only shows the outcome of the
            // most recent Evaluate.
            m_EventAllowed = false;
            possibleAllowed = false;

            // #1. Collect input: Data
            IEnvelope<IRequest> env =  data as IEnvelope<IRequest>; 
           
            // A missing envelope is logged as an error and evaluation continues (returns true).
            if (null == env)
            {
                if (null != m_log)
                {
                    m_log.Error(
                        string.Format(System.Globalization.CultureInfo.InvariantCulture
                            , "Voice strategy '{0}' Envelope is not defined !", Name));
                }
                return result;
            }

            var msg = env.Header.CurrentContext.msg;
            // The MediaType property is read as an int, cast to the TServer media enum, then
            // mapped to the model MediaType.
            MediaType mediaType = MediaHelper.GetMediaType((Platform.Voice.Protocols.TServer.MediaType)Helper.GetPropertyAsIntValue(kMediaType, msg));

            // #2. Collect input: Item
            var voiceService = item as IVoiceService;
            // When the item is not a voice service, the method falls through and returns true.
            if (voiceService != null)
            {
                string connId = Helper.GetPropertyAsString(kConnId, msg);

                var dn = Helper.GetPropertyAsString(kThisDN, msg);
                string correlatorId = null;
                Model.Interaction.IInteraction inter = null;
                IPayLoadContext payLoad = null;
                if (null != connId)
                {
                    var sp = voiceService as IEnterpriseServiceProvider;
                    if (null != sp)
                    {
                        if (msg != null)
                        {
                            if (null != m_log)
                            {
                                m_log.Debug(string.Format("Voice strategy '{0}' Processing msg [Name] {1} [EndPoint] {2}"
                                    , Name, msg.Name, msg.Endpoint != null ? msg.Endpoint.ToString(): "?"));
                            }
                            // Ignore the following messages:
                            switch (msg.Id) { 
                                // EventHeldAll, EventHeld:
                                // if for some reason, mobile agent move was terminated and interaction with transfer_id was created, we don't want it to be held.
                                case 68:
                                case 69:
                                // EventRetrieveAll, EventRetrieved:
                                // if for some reason, mobile agent move was terminated and interaction with main_id is in hold, we don't want it to be retrieved.
                                case 70:
                                    return result;
                                case 102: // EventRemoteConnectionSuccess
                                case 101: // EventRemoteConnectionFailed
                                    if (null != m_log) m_log.Warn("EventRemoteConnectionSuccess and EventRemoteConnectionFailed events are ignored");
                                    return result;
                                case 65: // EventRouteRequest
                                case 85: // EventPartyChanged
                                case 96: // EventServiceInitiated
                                case 117: // EventRouteSelected
                                case 150: // EventRouteContinue
                                case 52: // EventDestinationBusy 
                                    return result;
                                case 66:
                                case 67: // EventQueued
                                default:
                                    break;
                            }
                            // For example, connId "123" and dn "5001" give the correlator
                            // "1235001", later used in the published header.
                            correlatorId = connId + dn; // key
                            var interOnCurrentEvent = voiceService.GetInteractions(connId);
                            // When an interaction already exists for this connection and DN,
                            // nothing below runs and the result stays true.
                            inter = Utils.GetTargetInteraction(interOnCurrentEvent, dn);
                            possibleAllowed = true;
                            m_EventAllowed = true;
                        }

                        // This branch is also reached when msg is null. m_EventAllowed then stays
                        // false, so the interaction is created and saved but not published.
                        if (null == inter)
                        {
                            var deviceService = sp.Resolve<IDeviceService>("deviceService");
                            var channelService = sp.Resolve<IChannelService>("channelService");

                            Model.Channel.IClientChannel[] channels = null;
                            Model.Channel.IClientChannel channel = null;
                            Model.Device.IDevice[] devices = null;
                            if (null != channelService && null != deviceService)
                            {
                                // Only TServer channels whose endpoint equals the message's
                                // endpoint URI are kept.
                                channels = channelService.ListChannels<Platform.Voice.Protocols.TServerProtocol>().Where(
                                    c =>
                                        c.Name != null && c.Endpoint != null && msg.Endpoint != null && c.Endpoint.Equals(msg.Endpoint.Uri)
                                    ).ToArray();

                                // Without a CustomerID property, the tenant defaults to
                                // "Resources".
                                string tenant = (null != msg && null != msg["CustomerID"]) ? (string)msg["CustomerID"] : "Resources";

                                // The count guard keeps First from running on an empty array. If
                                // no channel holds the DN's device in that tenant, First throws
                                // InvalidOperationException and the first channel is used instead.
                                try
                                {
                                    // Retrieve the channel that has received the service initiated, based on Device and tenant
                                    channel = (null == channels || channels.Count() <= 0) ? null : channels.First(c => null != deviceService.GetDevice(dn, tenant, c.Name));
                                }
                                catch (ArgumentNullException e1)
                                {
                                    if (null != m_log) 
                                    {
                                        m_log.Info(string.Format("Cannot retrieve channel from Event {0} [Exception] {1}", msg.Name, e1.Message));
                                    }
                                    channel = (null == channels || channels.Count() <= 0) ? null : channels[0];
                                }
                                catch (InvalidOperationException e2)
                                {
                                    if (null != m_log)
                                    {
                                        m_log.Info(string.Format("Cannot identify channel from [Device] {0} [Tenant] {1} Event {2} [Exception] {3}", (dn != null ? dn : "?"), tenant, msg.Name, e2.Message));
                                    }
                                    channel = (null == channels || channels.Count() <= 0) ? null : channels[0];
                                }

                                // With a channel, devices come only from that channel; otherwise
                                // from all channels.
                                if (null != channel)
                                {
                                    devices = deviceService.ListDevices(channel.Name);
                                }
                                else
                                {
                                    devices = deviceService.ListDevices();
                                }
                            }
                            
                            // #3.Processing
                            inter = (voiceService as VoiceService).CreateInteraction(devices, mediaType);
                            if (null != inter)
                            {
                                if (null != channel)
                                {
                                    // Channels are keyed by the endpoint string; the check stops a
                                    // second entry for the same endpoint.
                                    if (!inter.Channels.ContainsKey(channel.Endpoint.ToString()))
                                    {
                                        inter.Channels.Add(channel.Endpoint.ToString(), channel);
                                    }
                                }

                                // ActiveChannel is assigned even when no channel was found,
                                // leaving it null.
                                inter.ActiveChannel = channel;

                                // The new interaction gets to process the envelope that triggered
                                // its creation.
                                if (inter is Model.ComponentModel.ISubscribeable<Model.Envelope.IEnvelope<Model.ComponentModel.IRequest>>)
                                {
                                    (inter as Model.ComponentModel.ISubscribeable<Model.Envelope.IEnvelope<Model.ComponentModel.IRequest>>).Handle(env);
                                }

                                payLoad = new PayLoadContext(msg, ContextStateType.Created, ReasonTypes.Ins);

                                // The header ties the published envelope to the correlator id, the
                                // service names and the incoming correlator data.
                                hdr = StrategyHelper.getHeader(sp, correlatorId, payLoad, ((Model.ServiceModel.IService)item).ServiceName, ((Model.ServiceModel.IService)item).FQName, env.Header.CorrelatorData);
                                // The interaction is saved whether or not anyone is subscribed.
                                voiceService.SaveInteraction(inter);

                                if (m_EventAllowed)
                                {
                                    if (voiceService.EventSubscription != null)
                                    {
                                        if (possibleAllowed)
                                        {
                                            StrategyHelper.UpdatePST(m_pstService, inter);
                                        }
                                        // Before publishing the Interaction we're going to create a new object
                                        // shalow copying is enough and the effort will be done by the message sender  
                                        Model.Interaction.IInteraction tmp = inter.ShallowCopy();
                                        tmp.RelatedId = inter.RelatedId;
                                        IEnvelope<Model.Interaction.IInteraction> envelope = new Envelope<Model.Interaction.IInteraction>(tmp, hdr);

                                        // #4 Publishing
                                        voiceService.Publish(envelope);
                                        // #5. Should we stop iteration
                                        result = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// MemberwiseClone shares the logger, the PST service and the current flags, including
        /// possibleAllowed.
        /// </summary>
        public IStrategy ShallowCopy()
        {
            return (this.MemberwiseClone() as IStrategy);
        }

        /// <summary>
        /// The copy gets no logger and its possibleAllowed starts as false; the other settings are
        /// carried over.
        /// </summary>
        public IStrategy DeepCopy()
        {
            return new CreateInteractionServiceEventStrategy(this.Name, this.Description, this.ExitOnError, this.EventAllowed, this.TargetStrategy, this.Enabled, this.Spawn, m_pstService) as IStrategy;
        }
    }
}
