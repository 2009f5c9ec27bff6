/*
 * Turns EventPrivateInfo messages from the switch into interaction changes that are saved or
 * deleted and then published to the voice service's subscribers. Evaluate reads ConnID, ThisDN and
 * MediaType from the message and picks the TServer channel whose endpoint matches the message and
 * whose device service knows ThisDN. A nonzero PrivateMsgID updates the interaction for ConnID and
 * ThisDN; a zero one is read as nested preview user data, where a request creates a missing
 * interaction and a cancel or acknowledge marks it for deletion. A shallow copy then handles the
 * envelope, gets the channel, and is saved, or the original is deleted, before an envelope with a
 * built header is published when EventAllowed is set and a subscription exists. EventAllowed and
 * possibleAllowed are instance fields rewritten by each call, so they carry state from one
 * evaluated message to the next.
 */
namespace Torravan.Enterprise.Services.Strategy
{
    using System;
    using System.Globalization;
    using System.Linq;
    using Torravan.Enterprise.Commons;
    using Torravan.Enterprise.Core;
    using Torravan.Enterprise.Core.Commons;
    using Torravan.Enterprise.Framework.Attributes;
    using Torravan.Enterprise.Model.ComponentModel;
    using Torravan.Enterprise.Model.Device;
    using Torravan.Enterprise.Model.ServiceModel;
    using Torravan.Enterprise.Model.Strategy;
    using Torravan.Platform.Commons.Logging;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Voice.Protocols.TServer.Events;
    using Torravan.Enterprise.Model.Channel;
    using Torravan.Enterprise.Model.Interaction;
    using Torravan.Enterprise.Model.Envelope;
    using Torravan.Enterprise.Model.Protocol;
    using Torravan.Platform.Commons.Collections;


    /// <summary>
    /// This EventStratgy for Interaction service. it's to process event.
    /// case: Interaction created / updated / deleted on a private info event.  
    /// It finished to process the event based on the interaction domain and device domain.
    /// The resulting interaction is published to the subscribers of the voice service.
    /// </summary>
    [Serializable]
    [EnterpriseCategory("Switch")]
    [EnterpriseStrategy("PrivateInfoInteraction")]
    [EnterpriseCategory("SIPSwitch")]
    public class PrivateInfoServiceEventStrategy : IStrategy, IShallowCopy<IStrategy>, IDeepCopy<IStrategy>
    {
        #region Private members

        /// <summary>
        /// Names of message properties; ConnID, ThisDN and MediaType are read by Evaluate, the
        /// other names are not read in this class.
        /// </summary>
        private const string kConnId = "ConnID";

        private const string kTransferConnID = "TransferConnID";

        private const string kPreviousConnID = "PreviousConnID";

        private const string kThisDN = "ThisDN";

        private const string kThirdPartyDN = "ThirdPartyDN";

        private const string kCallState = "CallState";

        private const string kMediaType = "MediaType";

        #region Preview Sample

        /// <summary>
        /// Keys of the nested preview structure inside UserData, walked as message, then body, then
        /// previewInteractionRequest, previewInteractionCancel or previewInteractionAcknowledge;
        /// the header and status keys are not read here.
        /// </summary>
        public const string PreviewBody = "body";
        public const string PreviewHeader = "header";
        public const string PreviewInteractionAcknowledge = "previewInteractionAcknowledge";
        public const string PreviewInteractionCancel = "previewInteractionCancel";
        public const string PreviewInteractionRequest = "previewInteractionRequest";
        public const string PreviewInteractionResponse = "previewInteractionResponse";
        public const string PreviewMessage = "message";
        public const string PreviewStatus = "status";
        public const string PreviewStatusAccepted = "accepted";
        public const string PreviewStatusCanceled = "canceled";
        public const string PreviewStatusExpired = "expired";
        public const string PreviewStatusRejected = "rejected";
        #endregion Preview Sample
        private readonly string m_name;

        private string m_description = null;

        private bool m_ExitOnError;

        private bool m_Spawn;

        #endregion Private members

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">name of instance</param>
        /// <param name="description">description of instance</param>
        public PrivateInfoServiceEventStrategy(string name, string description) : this(name, description, true)
        {

        }

        /// <summary>
        /// Chains to the four-argument constructor with a null PST service, which is what
        /// StrategyHelper.UpdatePST then receives.
        /// </summary>
        public PrivateInfoServiceEventStrategy(string name, string description, bool ExitOnError)
            : this(name, description, ExitOnError, null)
        {

        }

        // Gets the Strategy type for this instance. The type often means, what it does ( e.g. Aggregation etc.)
        private StrategyType m_type = StrategyType.Default;

        /// <summary>
        /// Exposed through Enabled; the class itself never reads it, so skipping a disabled
        /// strategy depends on its caller.
        /// </summary>
        private bool m_Enabled = true;

        /// <summary>
        /// Reset to false at the start of every Evaluate and set true only for an EventPrivateInfo
        /// carrying PrivateMsgID; it gates publishing.
        /// </summary>
        private bool m_EventAllowed = true;


        /// <summary>
        /// Set true only when a preview request creates a new interaction and false only when a
        /// message other than EventPrivateInfo arrives, so between those it keeps its value across
        /// calls and controls UpdatePST.
        /// </summary>
        bool possibleAllowed = false;

        /// <summary>
        /// Not serialized, so a deserialized instance has no PST service; DeepCopy passes the same
        /// reference on to the copy.
        /// </summary>
        [NonSerialized]
        private IPSTService m_pstService = null;

        [NonSerialized]
        private ILogger m_log = null;

        /// <summary>
        /// The only constructor that sets the logger; instances built through the private
        /// constructor log nothing.
        /// </summary>
        public PrivateInfoServiceEventStrategy(string name, string description, bool ExitOnError, IPSTService pstService)
        {
            m_name = name;
            m_description = description;
            m_ExitOnError = ExitOnError;

            m_log = ELogger.esdkLog;
            m_pstService = pstService;
        }

        /// <summary>
        /// Used by DeepCopy to carry every flag and the PST service into a new instance.
        /// </summary>
        private PrivateInfoServiceEventStrategy(string name, string description, bool exitOnError, bool eventAllowed, StrategyType type, bool enabled, bool spawn, IPSTService pstService)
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

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                return m_name;
            }
        }

        /// <summary>
        /// Gets and sets the description for this strategy.
        /// </summary>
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

        /// <summary>
        /// Gets the ExitOnError. If true exit from processing chain if error occurs.
        /// </summary>
        public bool ExitOnError
        {
            get
            {
                return m_ExitOnError;
            }
        }


        /// <summary>
        /// Gets and Sets the Enabled state. If false this Strategy will be escaped !.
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


        public bool EventAllowed
        {
            get
            {
                return m_EventAllowed;
            }
        }

        // Gets the Strategy type for this instance. The type often means, what it does ( e.g. Aggregation etc.)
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
        public StrategyStateType State
        {
            get
            {
                return StrategyStateType.Default;
            }
        }
        public ReasonTypes Reasons
        {
            get
            {
                return ReasonTypes.Default;
            }
        }

        /// <summary>
        /// Evaluate the private info event for retrieve the interaction info.
        /// Creates, updates or deletes the interaction and publishes it.
        /// </summary>
        public bool Evaluate<D, T>(D data, T item)
        {
            IHeader header = null;
            IInteraction interaction = null;

            var env = data as IEnvelope<IRequest>;
            // msg stays null when there is no envelope, and the property reads below are done on
            // that null message.
            var msg = (env != null) ? env.Header.CurrentContext.msg : null;
            // MediaType is read as an integer, cast to the TServer enum and mapped to the
            // enterprise media type; it is used only when a new interaction is created.
            MediaType mediaType = Torravan.Enterprise.Core.MediaHelper.GetMediaType((Torravan.Platform.Voice.Protocols.TServer.MediaType)Helper.GetPropertyAsIntValue(kMediaType, msg));

            // A missing envelope is logged, but processing continues rather than returning.
            if (env == null)
            {
                if (m_log != null)
                {
                    m_log.Error(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "Voice strategy '{0}' Envelope is not defined !", new object[] { Name }));
                }
            }

            // To prevent event other than voice which has no atteched data.
            m_EventAllowed = false;

            // The item must be a voice service that is also an IEnterpriseServiceProvider;
            // otherwise no interaction is touched and nothing is published.
            var voiceService = item as IVoiceService;
            if (voiceService != null)
            {
                #region TSever Event

                string connId = Helper.GetPropertyAsString(kConnId, msg);
                string thisDn = Helper.GetPropertyAsString(kThisDN, msg);

                string intId = null;

                var platformServices = voiceService as IEnterpriseServiceProvider;

                if (platformServices != null)
                {
                    IPayLoadContext context = null;
                    IInteraction[] targetInteractions = null;
                    IInteraction copiedInteraction = null;
                    IClientChannel channel = null;
                    bool isDeleted = false;

                    if (msg != null)
                    {
                        if (m_log != null)
                        {
                            m_log.Debug(string.Format("Voice strategy '{0}' Processing msg [Name] {1} [EndPoint] {2}", Name, msg.Name, (msg.Endpoint == null ? "?" : msg.Endpoint.ToString())));
                        }

                        // Only EventPrivateInfo is handled; any other message id clears both
                        // flags, so nothing is published and UpdatePST is not called for it.
                        switch (msg.Id)
                        {
                            case EventPrivateInfo.MessageId:
                                // A private-info event without PrivateMsgID is ignored and leaves
                                // EventAllowed false.
                                if (msg["PrivateMsgID"] != null)
                                {
                                    // Both services are resolved by name; when either is missing
                                    // no channel is chosen and channel stays null.
                                    var m_deviceService = platformServices.Resolve<IDeviceService>("deviceService");
                                    IClientChannel[] channels = null;
                                    var channelService = platformServices.Resolve<IChannelService>("channelService");
                                    if (channelService != null && m_deviceService != null)
                                    {
                                        // Keeps TServer channels that have a name and an endpoint
                                        // equal to the message's endpoint URI.
                                        channels = channelService.ListChannels<Torravan.Platform.Voice.Protocols.TServerProtocol>()
                                            .Where(c => c.Name != null && c.Endpoint != null && msg.Endpoint != null && c.Endpoint.Equals(msg.Endpoint.Uri))
                                            .ToArray();

                                        // The tenant is the message's CustomerID, or "Resources"
                                        // when it has none.
                                        string tenant = (msg != null && msg["CustomerID"] != null ? (string)msg["CustomerID"] : "Resources");
                                        try
                                        {
                                            // Picks the first channel whose device service knows
                                            // ThisDN for the tenant; First throws
                                            // InvalidOperationException when none does, and the
                                            // handlers fall back to the first endpoint match, e.g.
                                            // with two matching channels and the device only on
                                            // the second the second is chosen, and with the device
                                            // on neither the first.
                                            channel = channels.Count() <= 0 ? null : channels.First(c => m_deviceService.GetDevice(thisDn, tenant, c.Name) != null);
                                        }
                                        catch (ArgumentNullException ex)
                                        {
                                            if (m_log != null)
                                            {
                                                m_log.Info(string.Format("Cannot retrieve channel from Event {0} [Exception] {1}", msg.Name, ex.Message));
                                            }
                                            channel = (channels == null || channels.Count() <= 0 ? null : channels[0]);
                                        }
                                        catch (InvalidOperationException ex)
                                        {
                                            if (m_log != null)
                                            {
                                                m_log.Info(string.Format("Cannot identify channel from [Device] {0} [Tenant] {1} Event {2} [Exception] {3}", thisDn == null ? "?" : thisDn, tenant, msg.Name, ex.Message));
                                            }
                                            channel = (channels == null || channels.Count() <= 0 ? null : channels[0]);

                                        }
                                    }

                                    // A nonzero PrivateMsgID marks an update of an existing
                                    // interaction; the context is Updated with reason Created.
                                    if ((int)msg["PrivateMsgID"] != 0)
                                    {
                                        intId = connId + thisDn;
                                        targetInteractions = ((IInteractionDomain)voiceService).GetInteractions(connId);
                                        interaction = Torravan.Enterprise.Services.Commons.Utils.GetTargetInteraction(targetInteractions, thisDn);

                                        context = new PayLoadContext(msg,
                                            ContextStateType.Updated,
                                            ReasonTypes.Created);
                                    }
                                    else
                                    {
                                        // A zero PrivateMsgID is read as a preview exchange
                                        // carried in the nested UserData collections; each level
                                        // is checked for null before going deeper.
                                        if (msg["UserData"] != null)
                                        {
                                            var userData = (KeyValueCollection)msg["UserData"];
                                            var message = (KeyValueCollection)userData[PreviewMessage];
                                            if (message != null)
                                            {
                                                var body = (KeyValueCollection)message[PreviewBody];
                                                if (body != null)
                                                {
                                                    var interactionRequest = (KeyValueCollection)body[PreviewInteractionRequest];
                                                    if (interactionRequest != null)
                                                    {
                                                        // The interaction id is ConnID followed by ThisDN,
                                                        // as in the update path.
                                                        intId = connId + thisDn;
                                                        targetInteractions = ((IInteractionDomain)voiceService).GetInteractions(connId);
                                                        interaction = Torravan.Enterprise.Services.Commons.Utils.GetTargetInteraction(targetInteractions, thisDn);



                                                        // A request for a connection with no interaction for
                                                        // ThisDN creates one from the channel's devices, or
                                                        // from every device when no channel was chosen, and
                                                        // sets possibleAllowed so the PST is updated on
                                                        // publish.
                                                        if (interaction == null)
                                                        {
                                                            IDevice[] devices = null;
                                                            if (channel != null)
                                                            {
                                                                devices = m_deviceService.ListDevices(channel.Name);
                                                            }
                                                            else
                                                            {
                                                                devices = m_deviceService.ListDevices();
                                                            }
                                                            interaction = ((VoiceService)voiceService).CreateInteraction(devices, mediaType);

                                                            context = new PayLoadContext(msg,
                                                                ContextStateType.Created,
                                                                ReasonTypes.Created);

                                                            possibleAllowed = true;
                                                        }
                                                    }

                                                    // The three preview blocks are checked one after
                                                    // another, so a later block overwrites the
                                                    // interaction, id and context set by an earlier one;
                                                    // a body with both request and cancel ends as a
                                                    // deletion.
                                                    var interactionCancel = (KeyValueCollection)body[PreviewInteractionCancel];
                                                    if (interactionCancel != null)
                                                    {
                                                        intId = connId + thisDn;
                                                        targetInteractions = ((IInteractionDomain)voiceService).GetInteractions(connId);
                                                        interaction = Torravan.Enterprise.Services.Commons.Utils.GetTargetInteraction(targetInteractions, thisDn);

                                                        // Cancel and acknowledge both produce a Deleted
                                                        // context and route the interaction to
                                                        // DeleteInteraction below instead of
                                                        // SaveInteraction.
                                                        context = new PayLoadContext(msg,
                                                                ContextStateType.Deleted,
                                                                ReasonTypes.Created);

                                                        isDeleted = true;

                                                    }

                                                    var interactionAcknowledge = (KeyValueCollection)body[PreviewInteractionAcknowledge];
                                                    if (interactionAcknowledge != null)
                                                    {
                                                        intId = connId + thisDn;
                                                        targetInteractions = ((IInteractionDomain)voiceService).GetInteractions(connId);
                                                        interaction = Torravan.Enterprise.Services.Commons.Utils.GetTargetInteraction(targetInteractions, thisDn);

                                                        context = new PayLoadContext(msg,
                                                                ContextStateType.Deleted,
                                                                ReasonTypes.Created);

                                                        isDeleted = true;

                                                    }

                                                }
                                            }
                                        }
                                    }
                                    // Set for every private-info event with PrivateMsgID, even
                                    // when no interaction was found, so the publishing step below
                                    // still runs.
                                    m_EventAllowed = true;
                                }
                                break;
                            default:
                                possibleAllowed = false;
                                m_EventAllowed = false;
                                break;
                        }

                    }
                    // Without a matching or newly created interaction nothing is saved or deleted.
                    if (interaction != null)
                    {
                        copiedInteraction = ((IShallowCopy<IInteraction>)interaction).ShallowCopy();
                        if (copiedInteraction != null)
                        {
                            var replyObj = copiedInteraction as ISubscribeable<IEnvelope<IRequest>>;
                            // Handle is called only when the copy can take envelopes; otherwise
                            // the copy keeps its previous data.
                            if (replyObj != null)
                            {
                                replyObj.Handle(env);
                            }
                            if (channel != null)
                            {
                                // Channels are keyed by the endpoint string, so a channel is added
                                // only once per endpoint.
                                if (!copiedInteraction.Channels.ContainsKey(channel.Endpoint.ToString()))
                                {
                                    copiedInteraction.Channels.Add(channel.Endpoint.ToString(), channel);
                                }
                            }

                            // The active channel is set even when no channel was chosen, in which
                            // case it becomes null.
                            copiedInteraction.ActiveChannel = channel;

                            #region Save Update Interaction

                            // A save passes the modified copy, while a delete passes the
                            // interaction as found in the domain.
                            if (!isDeleted)
                            {
                                ((IInteractionDomain)voiceService).SaveInteraction(copiedInteraction);
                            }
                            else
                            {
                                ((IInteractionDomain)voiceService).DeleteInteraction(interaction);
                            }

                            #endregion Save Update Interaction
                        }
                    }

                    if (m_EventAllowed)
                    {
                        // Publishing happens only when the voice service has an event
                        // subscription.
                        if (((IBrokerSubscriber<IEnvelope<IInteraction>>)voiceService).EventSubscription != null)
                        {
                            // The PST service is updated only while possibleAllowed is set, which
                            // a newly created interaction triggers.
                            if(possibleAllowed)
                                StrategyHelper.UpdatePST(m_pstService, copiedInteraction);

                            var service = item as IService;
                            // The header is built from the interaction id, the payload context,
                            // the service's names and the incoming envelope's correlator data;
                            // item must also be an IService here.
                            header = StrategyHelper.getHeader(platformServices, intId, context, service.ServiceName, service.FQName, env.Header.CorrelatorData);
                           
                            // The published envelope carries the copy, so subscribers see the
                            // changes made above.
                            IEnvelope<IInteraction> envelope = new Torravan.Enterprise.Core.Envelope.Envelope<IInteraction>(copiedInteraction, header);

                            ((IBrokerPublisher)voiceService).Publish(envelope);
                        }

                    }
                }
                #endregion TServerEvent
            }

            // Always true, whatever branch was taken.
            return true;
        }

        #region IShallowCopy / IDeepCopy Members

        /// <summary>
        /// MemberwiseClone shares the logger, the PST service and the current flag values,
        /// including possibleAllowed.
        /// </summary>
        public IStrategy ShallowCopy()
        {
            return MemberwiseClone() as IStrategy;
        }
        /// <summary>
        /// Rebuilds through the private constructor; possibleAllowed is not passed on and starts
        /// false in the copy.
        /// </summary>
        public IStrategy DeepCopy()
        {
            return new PrivateInfoServiceEventStrategy(Name, Description, ExitOnError, EventAllowed, TargetStrategy, Enabled, Spawn, m_pstService);
        }
        #endregion
    }

}
