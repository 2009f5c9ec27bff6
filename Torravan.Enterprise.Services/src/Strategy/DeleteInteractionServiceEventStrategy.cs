/*
 * Handles a voice TServer message carried in a request envelope: Evaluate reads the connection ids
 * and DNs from the message, resolves the client channel and device list that match its endpoint
 * and ThisDN, then branches on the message Id to find the interaction leg held on ThisDN. When a
 * branch sets the updated flag, the interaction is snapshotted, its controller is told "Delete",
 * it is removed from the voice service, and the snapshot is published with a ToClose /
 * ConnectionClear header if m_EventAllowed is set. That flag is instance state that each Evaluate
 * call resets first and only a branch that found an interaction sets again. Evaluate returns true
 * on every path, so the outcome shows only as side effects. ShallowCopy and DeepCopy give the
 * engine separate instances of the strategy.
 */
using System;
using System.Linq;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Core.Commons;
using Torravan.Enterprise.Core.Envelope;
using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Interaction;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.SwitchAbstraction;
using Torravan.Platform.Voice.Protocols;
using Torravan.Platform.Voice.Protocols.TServer;
using TServer = Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Services.Commons;


namespace Torravan.Enterprise.Services.Strategy
{
    /// <summary>
    /// This strategy handles the lifecycle of the Interaction.
    /// <c>DeleteInteractionServiceEventStrategy</c> creates Interaction Release Event for release voice TServer message.
    /// It generates Interaction Released Event even if it was already released
    /// </summary>
    [Serializable]
    [EnterpriseStrategyAttribute("DeleteInteraction")]
    [EnterpriseCategory("G3")]
    [EnterpriseCategory("Switch")]
    public class DeleteInteractionServiceEventStrategy : IStrategy, IShallowCopy<IStrategy>, IDeepCopy<IStrategy>
    {
        /// <summary>
        /// Set only by the constructors, so ShallowCopy and DeepCopy both carry the same name.
        /// </summary>
        private readonly string m_name;
        /// <summary>
        /// The only text field with a setter; DeepCopy passes the current value, not the one given
        /// at construction.
        /// </summary>
        private string m_description;
        private readonly bool m_ExitOnError;
        /// <summary>
        /// Starts as Service and is exposed as TargetStrategy; only the private copy constructor
        /// can give it another value.
        /// </summary>
        private StrategyType m_type = StrategyType.Service;

        /// <summary>
        /// Exposed through Enabled with a setter; nothing in Evaluate reads it, so checking it is
        /// left to whatever runs the strategy.
        /// </summary>
        private bool m_Enabled = true;
        // This will regulate the sending behavior avoiding potential duplication of event
        bool m_EventAllowed = true;
        /// <summary>
        /// Defaults to false; DeepCopy and ShallowCopy both keep the value set through Spawn.
        /// </summary>
        private bool m_Spawn = false;

        /// <summary>
        /// Left out of serialization, so a deserialized instance has a null logger; every log call
        /// in this class is wrapped in a null check for that case.
        /// </summary>
        [field: NonSerialized()] // Do not serialize
        private Torravan.Platform.Commons.Logging.ILogger m_log;

        /// <summary>
        /// Property keys read from the TServer message through Helper.GetPropertyAsString and
        /// GetPropertyAsIntValue.
        /// </summary>
        const string kConnId = "ConnID";
        const string kTransferConnID = "TransferConnID";
        const string kThisDN = "ThisDN";
        const string kCallType = "CallType";
        const string kThirdPartyDN = "ThirdPartyDN";
        const string kPreviousConnID = "PreviousConnID";
        const string kCallState = "CallState";
        const string kMediaType = "MediaType";

        /// <summary>
        /// Creates a new DeleteInteractionServiceEventStrategy
        /// </summary>
        /// <param name="name">strategy name</param>
        /// <param name="description">strategy description</param>
        public DeleteInteractionServiceEventStrategy(string name, string description)
            : this(name, description, true)
        {
        }

        /// <summary>
        /// Creates a new DeleteInteractionServiceEventStrategy
        /// </summary>
        /// <param name="name">strategy name</param>
        /// <param name="description">strategy description</param>
        /// <param name="ExitOnError">exitOnError parameter</param>
        public DeleteInteractionServiceEventStrategy(string name, string description, bool ExitOnError)
        {
            // The two-argument constructor arrives here with ExitOnError true, and this overload
            // leaves m_pstService null.
            m_name = name;
            m_description = description;
            m_ExitOnError = ExitOnError;
            // The logger is taken from ELogger at construction, not injected, so every constructor
            // sets it in the same way.
            m_log = ELogger.esdkLog;
        }

        /// <summary>
        /// Also excluded from serialization; it is the service handed to StrategyHelper.UpdatePST
        /// in the message Id 59/65 branch.
        /// </summary>
        [field: NonSerialized()] // Do not serialize
        private IPSTService m_pstService = null;

        /// <summary>
        /// Creates a new DeleteInteractionServiceEventStrategy with PST Service that will manage the Participant Status Table
        /// </summary>
        /// <param name="name">strategy name</param>
        /// <param name="description">strategy description</param>
        /// <param name="ExitOnError">exitOnError parameter</param>
        /// <param name="pstService">Participant Status Table management service</param>
        public DeleteInteractionServiceEventStrategy(string name, string description, bool ExitOnError, IPSTService pstService)
        {
            m_name = name;
            m_description = description;
            m_ExitOnError = ExitOnError;
            // Only this public overload stores a PST service, and that service is shared with any
            // copy that ShallowCopy or DeepCopy makes.
            m_pstService = pstService;
            m_log = ELogger.esdkLog;
        }

        /// <summary>
        /// Used only by DeepCopy, so a copy can take over flags that no public constructor accepts,
        /// such as eventAllowed, type and spawn.
        /// </summary>
        private DeleteInteractionServiceEventStrategy(string name, string description, bool exitOnError,
                                                  bool eventAllowed, StrategyType type, bool enabled, bool spawn, IPSTService pstService)
        {
            m_name = name;
            m_description = description;
            m_ExitOnError = exitOnError;
            // Copies the flag's value at the time of the copy, though the next Evaluate on the
            // copy resets it to false before use.
            m_EventAllowed = eventAllowed;
            m_type = type;
            m_Enabled = enabled;
            m_Spawn = spawn;
            m_pstService = pstService;
            // The logger is fetched again instead of copied, because it is not serialized and may
            // be null on the source instance.
            m_log = ELogger.esdkLog;
        }

        #region IStrategy Membres

        /// <summary>
        /// The strategy name
        /// </summary>
        public string Name
        {
            get { return m_name; }
        }

        /// <summary>
        /// The strategy Description
        /// </summary>
        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }

        /// <summary>
        /// identify if an engine will exit if the strategy is not acceptable
        /// </summary>
        public bool ExitOnError
        {
            get { return m_ExitOnError; }
        }

        /// <summary>
        /// identify if the strategy is enabled or not
        /// </summary>
        public bool Enabled
        {
            // Evaluate does not check this value; it is state for the engine to read.
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        /// <summary>
        /// Indicates if the current strategy allows the event sharing
        /// </summary>
        public bool EventAllowed
        {
            // Read-only outside the class; its value after Evaluate tells whether the last call
            // found a matching interaction.
            get { return m_EventAllowed; }
        }

        /// <summary>
        /// Target strategy Type   
        /// </summary>
        public StrategyType TargetStrategy
        {
            get { return m_type; }
        }

        /// <summary>
        /// This indicates to create new Strategy instance when the Strategy 
        /// will be executed
        /// </summary>
        public bool Spawn
        {
            get { return m_Spawn; }
            set { m_Spawn = value; }
        }

        /// <summary>
        /// Strategy State of this strategy  
        /// </summary>
        public StrategyStateType State
        {
            get
            {
                // Always Undefined: Evaluate records no per-run state that would change this
                // value.
                return StrategyStateType.Undefined;
            }
        }

        /// <summary>
        /// Strategy NOT Executed Reason
        /// </summary>
        public ReasonTypes Reasons
        {
            get
            {
                // Always Undefined, whatever the result of the last Evaluate.
                return ReasonTypes.Undefined;
            }
        }

        /// <summary>
        /// This method process the input data to evaluate the eligibility 
        /// </summary>
        /// <param name="data">input data process</param>
        /// <param name="item">any information that could be needed</param>
        /// <returns>return the strategy state</returns>        
        public bool Evaluate<D, T>(D data, T item)
        {
            // The item is cast twice: to IService for the names used in headers and to
            // IVoiceService for the lookups. Both casts must succeed or nothing happens.
            IService service = item as IService;
            // Stays null unless a branch builds it; every branch that sets updated builds a header
            // first, so a published envelope always gets one.
            IHeader header = null;

            // Cleared before any work so the publish gate at the end reflects only this call; an
            // early exit or an unmatched message leaves it false.
            m_EventAllowed = false;
            IEnvelope<IRequest> envelope = data as IEnvelope<IRequest>;
            // The message comes from the envelope header's current context; with no envelope it is
            // null, and the switch on the message Id below is skipped.
            Torravan.Platform.Commons.Protocols.IMessage msg = (envelope != null) ? envelope.Header.CurrentContext.msg : null;
   
            // A missing envelope is only logged; the method goes on, and since msg is null no
            // branch can set updated, so nothing is deleted or published.
            if (null == envelope)
            {
                if (m_log != null)
                    m_log.Error(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Voice strategy '{0}' Envelope is not defined !", Name));
            }


            IVoiceService voiceService = item as IVoiceService;

            if (service != null)
            {
                if (voiceService != null)
                {

                    // ConnID (icl) keys the interaction lookup; ThisDN picks the leg of that call
                    // held on this device.
                    string icl = Torravan.Enterprise.Model.ComponentModel.Helper.GetPropertyAsString(kConnId, msg);


                    string thisDN = Torravan.Enterprise.Model.ComponentModel.Helper.GetPropertyAsString(kThisDN, msg);

                    // PreviousConnID (tcl) is used only in the message Id 68 branch, where it
                    // differs from ConnID.
                    string tcl = Torravan.Enterprise.Model.ComponentModel.Helper.GetPropertyAsString(kPreviousConnID, msg);

                    // ThirdPartyDN is compared to ThisDN in the message Id 69 branch.
                    string thirdPartyDN = Torravan.Enterprise.Model.ComponentModel.Helper.GetPropertyAsString(kThirdPartyDN, msg);

                    IInteraction interaction = null;
                    IPayLoadContext payLoadContext = null;
                    // Built as a connection id followed by ThisDN, e.g. ConnID "A1" and ThisDN
                    // "5001" give "A15001"; it is the identifier passed to getHeader.
                    string relatedIdentifier = null;

                    // With no ConnID nothing is looked up, so every use of icl below can assume it
                    // is non-null.
                    if (icl != null)
                    {
                        relatedIdentifier = null;
                        IInteraction[] interactions = null;

                        // The service provider is needed to resolve the channel and device
                        // services and to build headers; a voice service that is not one does
                        // nothing.
                        IEnterpriseServiceProvider esp = voiceService as IEnterpriseServiceProvider;
                        if (esp != null)
                        {
                            // The single switch that leads to deletion and publication; only the
                            // switch branches below set it.
                            bool updated = false;

                            // Role and call state are read as integers and cast to the TServer
                            // enums; they drive the choices in the message Id 68 branch.
                            TServer.DNRole thisDNRole = (TServer.DNRole)Torravan.Enterprise.Model.ComponentModel.Helper.GetPropertyAsIntValue("ThisDNRole", msg);
                            TServer.CallState callState = (TServer.CallState)Torravan.Enterprise.Model.ComponentModel.Helper.GetPropertyAsIntValue(kCallState, msg);

                            IClientChannel channel = null;
                            IProtocolRule rules = null;

                            // Stays null if no channel service resolves; it is passed only to
                            // CreateInteraction in the message Id 68 branch.
                            IDevice[] devices = null;

                            if (msg != null)
                            {
                                if (m_log != null)
                                {
                                    m_log.Debug(string.Format("Voice strategy '{0}' Processing msg [Name] {1} [EndPoint] {2}", Name, msg.Name
                                    , ((msg.Endpoint != null) ? msg.Endpoint.ToString() : "?")));
                                }

                                IClientChannel[] channels = null;
                                // Both services are resolved by name from the provider on every
                                // call.
                                IChannelService channelService = esp.Resolve<IChannelService>("channelService");

                                IDeviceService m_deviceService = esp.Resolve<IDeviceService>("deviceService");

                                if (channelService != null)
                                {
                                    // Keeps only TServer channels that have a name and whose
                                    // endpoint equals the message endpoint's Uri; if the message
                                    // has no endpoint, the list is empty.
                                    channels = channelService.ListChannels<TServerProtocol>().Where(c => c.Name != null && c.Endpoint != null && msg.Endpoint != null && c.Endpoint.Equals(msg.Endpoint.Uri)).ToArray();

                                    // Tenant is CustomerID from the message, or "Resources" when
                                    // the message has none.
                                    string tenant = (msg != null && msg["CustomerID"] != null) ? (string)msg["CustomerID"] : "Resources";
                                    try
                                    {
                                        // Chooses the first endpoint-matching channel on which the
                                        // device service knows ThisDN for the tenant; First throws
                                        // InvalidOperationException when no channel qualifies,
                                        // which the handler below catches.
                                        channel = (channels?.Count() > 0) ? channels.First(c => m_deviceService.GetDevice(thisDN, tenant, c.Name) != null) : null;
                                    }
                                    catch (ArgumentNullException ane)
                                    {
                                        // Looks  like a paranoia but... sequence is not empty
                                        if (m_log != null)
                                            m_log.Info(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Voice strategy '{0}' Cannot retrieve channel from Event {1} [Exception] {2}", Name, msg.Name, ane.Message));
                                        // Falls back to the first endpoint-matching channel, or
                                        // null if there is none, so the message is still
                                        // processed.
                                        channel = ((channels != null) && (channels.Count() > 0)) ? channels[0] : null;
                                    }
                                    catch (InvalidOperationException ioe)
                                    {
                                        // No result for device / tenant match
                                        if (m_log != null)
                                            m_log.Info(string.Format("Voice strategy '{0}' Cannot identify channel from [Device] {1} [Tenant] {2} Event {3} [Exception] {4}", Name, (thisDN != null) ? thisDN : "?", tenant, msg.Name, ioe.Message));
                                        // Same fallback when no channel holds ThisDN: with
                                        // channels A and B and ThisDN on neither, channel A is
                                        // used.
                                        channel = ((channels != null) && (channels.Count() > 0)) ? channels[0] : null;
                                    }

                                    // Protocol rules come from the chosen channel; without a
                                    // channel or rules, OtherDN is later read straight from the
                                    // message.
                                    rules = (channel != null) ? (IProtocolRule)channel.GetProtocolRule : null;

                                    if (rules == null)
                                    {
                                        if (m_log != null)
                                        {
                                            m_log.Debug(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Voice strategy '{0}' No Rules FOUND", Name));
                                        }
                                    }
                                    
                                    // Devices are limited to the chosen channel when there is one,
                                    // otherwise every known device is listed.
                                    if (channel != null)
                                    {
                                        devices = m_deviceService.ListDevices(channel.Name);
                                    }
                                    else
                                    {
                                        devices = m_deviceService.ListDevices();
                                    }
                                }

                                IInteraction localInteraction;

                                // The branches below are keyed on raw message Ids; Ids 96, 66, 67
                                // and any unlisted Id change nothing, so updated stays false.
                                switch (msg.Id)
                                {
                                    case 96:
                                        break;

                                    case 69:
                                        {
                                            // The identifier here is ConnID plus ThisDN, though a
                                            // header is only built further down, for an
                                            // interaction found through RelatedId.
                                            relatedIdentifier = icl + thisDN;
                                            interactions = voiceService.GetInteractions(icl);
                                            // Picks the interaction among those for ConnID whose
                                            // leg is on ThisDN; if none, the branch ends with
                                            // m_EventAllowed still false.
                                            localInteraction = Utils.GetTargetInteraction(interactions, thisDN);
                                            if (localInteraction != null)
                                            {
                                                // The deeper search runs only for the five listed
                                                // profiles; any other profile skips it but still
                                                // sets m_EventAllowed below, which has no effect
                                                // without updated.
                                                if ((ProfileType.Consult == localInteraction.Profile) || (ProfileType.Conference == localInteraction.Profile) ||
                                                    (ProfileType.Confsvc == localInteraction.Profile) || (ProfileType.ConsultPlus == localInteraction.Profile) || (ProfileType.Adhoc == localInteraction.Profile))
                                                {
                                                    TServer.DNRole otherDNRole = (TServer.DNRole)Torravan.Enterprise.Model.ComponentModel.Helper.GetPropertyAsIntValue("OtherDNRole", msg);

                                                    TServer.DNRole thirdPartyDNRole = (TServer.DNRole)Torravan.Enterprise.Model.ComponentModel.Helper.GetPropertyAsIntValue("ThirdPartyDNRole", msg);

                                                    // Goes on only when OtherDNRole reads as -1 and
                                                    // ThirdPartyDNRole is RoleDestination.
                                                    if (((false /* no UserAgent role in this TServer library */) || (-1 == (int)otherDNRole)) && (TServer.DNRole.RoleDestination == thirdPartyDNRole))
                                                    {
                                                        // With protocol rules the switch profile resolves
                                                        // the OTHER_DN virtual property; otherwise the raw
                                                        // OtherDN property is read.
                                                        string otherDN = (rules != null) ? rules.GetSwitchProfile().FindVirtualProperty(msg, Torravan.Enterprise.SwitchAbstraction.HandleNameEnum.OTHER_DN)
                                                            : Torravan.Enterprise.Model.ComponentModel.Helper.GetPropertyAsString("OtherDN", msg);

                                                        if (otherDN != null)
                                                        {
                                                            // The search runs only when the third party is this
                                                            // same DN.
                                                            if (thirdPartyDN != null && thirdPartyDN.Equals(thisDN))
                                                            {
                                                                // Scans every interaction for one whose RelatedId
                                                                // list contains the current ConnID, so a related
                                                                // interaction can be closed through this one.
                                                                IInteraction[] allInteractions = voiceService.GetInteractions();
                                                                if (allInteractions != null)
                                                                {
                                                                    foreach (IInteraction inter in allInteractions)
                                                                    {
                                                                        if (inter.RelatedId != null)
                                                                        {
                                                                            foreach (string id in inter.RelatedId)
                                                                            {
                                                                                if (id != null)
                                                                                {
                                                                                    // Ordinal, case-sensitive match here, unlike the
                                                                                    // case-insensitive match in the message Id 59/65
                                                                                    // branch.
                                                                                    if (id.Equals(icl))
                                                                                    {
                                                                                        // Looks up the related interaction's own id and
                                                                                        // filters it to ThisDN, so only a leg this device
                                                                                        // holds can be closed.
                                                                                        IInteraction target = Utils.GetTargetInteraction(voiceService.GetInteractions(inter.Id), thisDN);
                                                                                        if (target == null)
                                                                                            continue;
                                                                                        payLoadContext = new PayLoadContext(msg, ContextStateType.ToClose, ReasonTypes.ConnectionClear);
                                                                                        // The header identifier uses the related
                                                                                        // interaction's id plus ThisDN, not ConnID; the loop
                                                                                        // does not stop at a match, so the last match sets
                                                                                        // the header and the interaction.
                                                                                        header = StrategyHelper.getHeader(esp, inter.Id + thisDN, payLoadContext,
                                                                                            service.ServiceName, service.FQName, envelope.Header.CorrelatorData);

                                                                                        // The interaction is looked up by the matching
                                                                                        // interaction's id and filtered to ThisDN. A match
                                                                                        // without a leg on ThisDN is skipped above.
                                                                                        interaction = target;

                                                                                        // An interaction not yet in Close state is only
                                                                                        // logged; it does not set updated, so it is neither
                                                                                        // deleted nor published here.
                                                                                        if (InteractionStateType.Close != interaction.State)
                                                                                        {
                                                                                            if (m_log != null)
                                                                                            {
                                                                                                m_log.Warn(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Voice strategy '{0}' Interaction [Id] {1} not released previously [state] {2}", Name, interaction.Id, interaction.State));
                                                                                            }


                                                                                        }

                                                                                        // Only a leg already in Close state is deleted and
                                                                                        // republished, which gives the released event even
                                                                                        // when the release came earlier.
                                                                                        if (InteractionStateType.Close == interaction.State)
                                                                                        {
                                                                                            updated = true;
                                                                                        }



                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }

                                                            }
                                                        }
                                                    }
                                                }
                                                // Set for any leg found on ThisDN, whether or not a
                                                // related interaction matched.
                                                m_EventAllowed = true;
                                            }
                                        }
                                        break;

                                    case 68:
                                        {

                                            // String inequality compares values, so this branch
                                            // runs only when PreviousConnID is a different id than
                                            // ConnID.
                                            if (icl != tcl)
                                            {
                                                // The interaction is looked up under PreviousConnID,
                                                // not ConnID, and then filtered to ThisDN.
                                                interactions = voiceService.GetInteractions(tcl);
                                                localInteraction = Utils.GetTargetInteraction(interactions, thisDN);

                                                if (localInteraction != null)
                                                {
                                                    // The header identifier is PreviousConnID plus
                                                    // ThisDN, e.g. "P7" and "5001" give "P75001".
                                                    relatedIdentifier = tcl + thisDN;
                                                    // A new interaction is built from the found leg and
                                                    // the device list from above; it is this new object
                                                    // that is deleted and published, not
                                                    // localInteraction.
                                                    interaction = voiceService.CreateInteraction(localInteraction, devices);
                                                    // Conferenced, Transferred and any other call state
                                                    // each have their own rule for setting updated.
                                                    if (TServer.CallState.Conferenced == callState)
                                                    {
                                                        bool eval = false;
                                                        // In effect, only a ThisDN acting as originator can
                                                        // close the leg on a conference.
                                                        if ((TServer.DNRole.RoleOrigination == thisDNRole) || (false /* no Consult role */))
                                                            eval = true;
                                                        if (false /* no Other role */)
                                                        {
                                                            if (icl != null && !icl.Equals(tcl))
                                                                eval = true;
                                                        }
                                                        if (eval)
                                                        {
                                                            TServer.DNRole thirdPartyDNRole = (TServer.DNRole)Torravan.Enterprise.Model.ComponentModel.Helper.GetPropertyAsIntValue("ThirdPartyDNRole", msg);
                                                            // On a conference the leg is closed only when the
                                                            // third party's role is unknown; any known role
                                                            // leaves updated false.
                                                            if (TServer.DNRole.RoleUnknown == thirdPartyDNRole)
                                                            {
                                                                payLoadContext = new PayLoadContext(msg, ContextStateType.ToClose, ReasonTypes.ConnectionClear);
                                                                header = StrategyHelper.getHeader(esp, relatedIdentifier, payLoadContext,
                                                                       service.ServiceName, service.FQName, envelope.Header.CorrelatorData);
                                                                updated = true;
                                                            }
                                                        }
                                                    }
                                                    else if (TServer.CallState.Transferred == callState)
                                                    {
                                                        // On a transfer the leg is closed only when ThisDN
                                                        // is the originator.
                                                        if ((false /* no Consult role */) ||
                                                            (TServer.DNRole.RoleOrigination == thisDNRole) || (false /* no Other role */))
                                                        {
                                                            // icl is non-null because of the outer check, so
                                                            // this compares values and holds whenever the branch
                                                            // was entered with differing ids.
                                                            if (!icl.Equals(tcl))
                                                            {
                                                                payLoadContext = new PayLoadContext(msg, ContextStateType.ToClose, ReasonTypes.ConnectionClear);
                                                                header = StrategyHelper.getHeader(esp, relatedIdentifier, payLoadContext,
                                                                       service.ServiceName, service.FQName, envelope.Header.CorrelatorData);
                                                                updated = true;
                                                            }
                                                        }

                                                    }
                                                    else
                                                    {
                                                        // Any other call state still closes the leg, with a
                                                        // warning logged so that the unexpected state shows
                                                        // up in the log.
                                                        if (icl != null)
                                                        {
                                                            if (!icl.Equals(tcl))
                                                            {
                                                                if (m_log != null)
                                                                {
                                                                    m_log.Warn(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Voice strategy '{0}' Unexpected [Call State] {1} received on Message [Name] {2}", Name, callState.ToString(), msg.Name));
                                                                }
                                                                payLoadContext = new PayLoadContext(msg, ContextStateType.ToClose, ReasonTypes.ConnectionClear);
                                                                header = StrategyHelper.getHeader(esp, relatedIdentifier, payLoadContext,
                                                                       service.ServiceName, service.FQName, envelope.Header.CorrelatorData);
                                                                updated = true;
                                                            }
                                                        }
                                                    }

                                                    // Set whenever a leg was found under PreviousConnID,
                                                    // even if no call-state rule set updated.
                                                    m_EventAllowed = true;
                                                }

                                            }

                                        }
                                        break;

                                    // Message Ids 59 and 65 share one path: the leg for ConnID on
                                    // ThisDN is closed with no state or role checks.
                                    case 59:
                                    case 65:
                                        {
                                            interactions = voiceService.GetInteractions(icl);
                                            interaction = Utils.GetTargetInteraction(interactions, thisDN);
                                            relatedIdentifier = icl + thisDN;
                                            // With no leg on ThisDN the branch does nothing, and
                                            // both updated and m_EventAllowed stay false.
                                            if (interaction != null)
                                            {
                                                payLoadContext = new PayLoadContext(msg, ContextStateType.ToClose, ReasonTypes.ConnectionClear);
                                                header = StrategyHelper.getHeader(esp, relatedIdentifier, payLoadContext,
                                                       service.ServiceName, service.FQName, envelope.Header.CorrelatorData);

                                                // Set before the call-type checks, so the
                                                // interaction is deleted whatever the call type.
                                                updated = true;

                                                int callType = Torravan.Enterprise.Model.ComponentModel.Helper.GetPropertyAsIntValue(kCallType, msg);

                                                // The PST update runs only for call type 4 in
                                                // CallState.Ok; every other combination goes
                                                // straight to the envelope handling below.
                                                switch (callType)
                                                {
                                                    case 4:
                                                        switch (callState)
                                                        {
                                                            case TServer.CallState.Ok:
                                                                // Rescans all interactions for one listing ConnID in
                                                                // RelatedId, ignoring case, whose first owner device
                                                                // has the same name as the closing leg's first owner
                                                                // device.
                                                                interactions = voiceService.GetInteractions();
                                                                if (interactions != null)
                                                                {
                                                                    foreach (IInteraction inter in interactions)
                                                                    {
                                                                        if (inter.RelatedId != null)
                                                                        {
                                                                            foreach (String id in inter.RelatedId)
                                                                            {
                                                                                if (id != null) if (id.Equals(icl, StringComparison.OrdinalIgnoreCase))
                                                                                    {
                                                                                        if (inter.Owner != null)
                                                                                            if (inter.Owner.Device != null && inter.Owner.Device.Length > 0)
                                                                                                if (inter.Owner.Device[0].Name == interaction.Owner.Device[0].Name)
                                                                                                {
                                                                                                    // Each match gets its Participant Status Table entry
                                                                                                    // updated through the stored PST service, which is
                                                                                                    // null when the strategy was built without one.
                                                                                                    StrategyHelper.UpdatePST(m_pstService, inter);
                                                                                                    // Leaves only the loop over this interaction's
                                                                                                    // RelatedId; the scan goes on with the other
                                                                                                    // interactions, so several can be updated.
                                                                                                    break;
                                                                                                }
                                                                                    }

                                                                            }
                                                                        }
                                                                    }
                                                                }

                                                                break;
                                                        }
                                                        break;
                                                }
                                                // Update the Processing State, need to avoid dependency to protocol
                                                ISubscribeable<IEnvelope<IRequest>> subscribeable = interaction as ISubscribeable<IEnvelope<IRequest>>;
                                                // The interaction handles the envelope before it is
                                                // deleted, so any state it keeps reflects the
                                                // release before the snapshot below is taken.
                                                if (subscribeable != null)
                                                {
                                                    subscribeable.Handle(envelope);
                                                }
                                                // Allows publication for this path, since a leg was
                                                // found and marked for deletion.
                                                m_EventAllowed = true;
                                            }
                                        }
                                        break;

                                    case 66:
                                        break;
                                    case 67:
                                        break;
                                }
                            }


                            // Deletion and publication run only when a branch set updated, which
                            // always comes with a non-null interaction and header.
                            if (updated == true)
                            {
                                // Get the previous interaction before updating the state
                                IInteraction previous = interaction.ShallowCopy();

                                IController instanceToHandle = previous.Controller as IController;
                                if (instanceToHandle != null)
                                {
                                    // The controller sees "Delete" before the voice service
                                    // removes the interaction, while it is still registered.
                                    instanceToHandle.HandleEvent("Delete");
                                }
                                // Deletion does not depend on m_EventAllowed; that flag only
                                // decides whether the snapshot is published.
                                voiceService.DeleteInteraction(interaction);



                                if (m_EventAllowed)
                                {
                                    // Nothing is published when the voice service has no event
                                    // subscription, but the deletion above has already happened.
                                    if (voiceService.EventSubscription != null)
                                    {
                                        // The published envelope pairs the snapshot with the
                                        // header built in the branch, carrying ToClose and
                                        // ConnectionClear.
                                        IEnvelope<IInteraction> envelope_ = new Envelope<IInteraction>(previous, header);
                                        voiceService.Publish(envelope_);
                                    }
                                }
                            }
                        }
                    }
                }

            }
            // The return value does not depend on the outcome; callers see what happened only
            // through EventAllowed and the published event.
            return true;
        }

        #endregion

        #region IShallowCopy & IDeepCopy Membres

        public IStrategy ShallowCopy()
        {
            // MemberwiseClone copies every field, so the clone shares the logger and PST service
            // references and starts from the same flags.
            return MemberwiseClone() as Torravan.Enterprise.Model.Strategy.IStrategy;
        }

        public IStrategy DeepCopy()
        {
            // A new instance through the private constructor, with the same flags and a shared PST
            // service; the logger is fetched again from ELogger, not copied.
            return new DeleteInteractionServiceEventStrategy(Name, Description,
                                                        ExitOnError, EventAllowed, TargetStrategy, Enabled, Spawn, m_pstService);
        }
        #endregion
    }
}
