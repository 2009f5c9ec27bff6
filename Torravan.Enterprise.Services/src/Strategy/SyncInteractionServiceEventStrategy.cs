/*
 * Turns each TServer message carried in an envelope into changes to a voice service's stored
 * interactions. Evaluate is called once per event, with the envelope as data and the service as
 * item. The message ID picks the path. Party info updates a shallow copy of the matching
 * interaction, refreshes the PST, saves it and publishes it at the end. A registration reconciles
 * the service's interactions against the calls listed in the event's extensions: it deletes and
 * publishes stale ones inline, creates missing ones and queries each listed call. m_EventAllowed
 * is reset on every call and, with nextInteraction, gates the closing publish.
 */
using System;
using System.Globalization;
using System.Linq;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Core.Commons;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Services.Commons;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Queries;
using EnvelopeRequest = Torravan.Enterprise.Model.Envelope.IEnvelope<Torravan.Enterprise.Model.ComponentModel.IRequest>;


namespace Torravan.Enterprise.Services.Strategy
{
    /// <summary>
    /// Strategy that keeps the voice service's interactions in line with TServer events. Evaluate
    /// returns true to stop processing the event and false to let it go on. Only party-info events
    /// republish an interaction; registration events rebuild and prune the interactions but never
    /// republish at the end of Evaluate.
    /// </summary>
    [Serializable]
    public class SyncInteractionServiceEventStrategy : IStrategy, IShallowCopy<IStrategy>, IDeepCopy<IStrategy>
    {
        /// <summary>
        /// Shortest overload. ExitOnError becomes true, and the chain ends in the four-argument
        /// constructor with a null PST service. The instance therefore gets the shared logger, but
        /// each party-info event that finds an interaction calls StrategyHelper.UpdatePST with
        /// null.
        /// </summary>
        public SyncInteractionServiceEventStrategy(string name, string description) : this(name, description, true)
        {            
        }

        /// <summary>
        /// Passes null as the PST service. The logger is still set, because the chain reaches the
        /// public four-argument constructor, and that is the only constructor that assigns m_log.
        /// </summary>
        public SyncInteractionServiceEventStrategy(string name, string description, bool ExitOnError) : this(name, description, ExitOnError, null)
        {
        }

        #region States
        /// <summary>
        /// Attribute names used as keys into incoming messages, through Helper.GetPropertyAsString
        /// or the message indexer. kThisDN is also used to write ThisDN into the synthetic release
        /// event. The code treats a null lookup as an absent attribute and checks for it before
        /// casting. One example is the TransferConnID test, which decides whether a rebuilt
        /// party-info event is made.
        /// </summary>
        const string kConnId = "ConnID";
        const string kTransferConnID = "TransferConnID";
        const string kPreviousConnID = "PreviousConnID";
        const string kThisDN = "ThisDN";
        const string kThirdPartyDN = "ThirdPartyDN";
        const string kMediaType = "MediaType";
        /// <summary>
        /// Set once by whichever constructor runs and exposed only through Name. A strategy keeps
        /// its name across ShallowCopy and DeepCopy, and the name appears in the log lines Evaluate
        /// writes.
        /// </summary>
        private readonly string m_name;
        private string m_description;
        /// <summary>
        /// Exposed only through the read-only ExitOnError property. Evaluate's return value comes
        /// from shouldWeTerminate alone and does not consult this field, so any effect it has
        /// depends on whoever reads the property.
        /// </summary>
        private bool m_ExitOnError;
        /// <summary>
        /// Starts as None. Only the private copy constructors take a different value, so an
        /// instance built through a public constructor reports None from TargetStrategy. DeepCopy
        /// carries over whatever value the source has.
        /// </summary>
        private StrategyType m_type = StrategyType.None;
        /// <summary>
        /// Defaults to true and can be changed through Enabled. Evaluate does not read it, so
        /// turning it off changes nothing inside this class. It only matters to code that checks
        /// the property before calling Evaluate.
        /// </summary>
        private bool m_Enabled = true;
        /// <summary>
        /// Holds the result of the most recent Evaluate call. The closing publish check and
        /// EventAllowed both read it. It ends true only after a party-info event passes the
        /// CallInfoType test. The held case, the registration path, the default case and calls
        /// without a message all leave it false.
        /// </summary>
        private bool m_EventAllowed;
        /// <summary>
        /// Stored, settable and copied by both copy methods, but never read by Evaluate, so its
        /// value has no effect on how an event is processed here.
        /// </summary>
        private bool m_Spawn;
        /// <summary>
        /// The logger and the PST service are not serialized, so after deserialization both are
        /// null until set again. That is why every log call is guarded by a null check.
        /// </summary>
        [NonSerialized]
        private Torravan.Platform.Commons.Logging.ILogger m_log;
        /// <summary>
        /// Passed straight to StrategyHelper.UpdatePST on the party-info path. Because it is
        /// non-serialized, it is null after deserialization. It is also null for instances made
        /// through the two shorter public constructors.
        /// </summary>
        [NonSerialized]
        private IPSTService m_pstService = null;
        #endregion

        /// <summary>
        /// This is the only public constructor that takes the PST service. The shorter overloads
        /// pass null, and the PST update then runs with no service.
        /// </summary>
        public SyncInteractionServiceEventStrategy(string name, string description, bool ExitOnError, IPSTService pstService)
        {
            // The name is fixed here for the life of the instance. m_type, m_Enabled,
            // m_EventAllowed and m_Spawn keep their field initialisers, so a new strategy is
            // enabled, not spawning, targets StrategyType.None and reports EventAllowed false.
            m_name = name;
            m_description = description;
            m_ExitOnError = ExitOnError;
            // Takes the shared ELogger.esdkLog logger. No other constructor in this class assigns
            // m_log. Instances made by the private constructors, DeepCopy results included,
            // therefore have a null logger, and every guarded log call in Evaluate is skipped for
            // them.
            m_log = ELogger.esdkLog;
            // May be null. Nothing in this class checks it, so a null goes straight through to
            // StrategyHelper.UpdatePST on each party-info event that finds a matching interaction.
            m_pstService = pstService;
        }

        /// <summary>
        /// Used to carry state across a copy. This overload leaves the PST service and the logger
        /// unset.
        /// </summary>
        private SyncInteractionServiceEventStrategy(string name, string description, bool exitOnError, bool eventAllowed, StrategyType type, bool enabled, bool spawn)
        {
            // Restores each copied setting from explicit arguments. m_pstService and m_log stay
            // null, so an instance built here runs UpdatePST with null and writes no log lines
            // until a logger is assigned.
            m_name = name;
            m_description = description;
            m_ExitOnError = exitOnError;
            m_EventAllowed = eventAllowed;
            m_type = type;
            m_Enabled = enabled;
            m_Spawn = spawn;
        }

        /// <summary>
        /// Used by DeepCopy so the copy shares the same PST service. The logger is not set here, so
        /// a deep copy logs nothing until one is assigned.
        /// </summary>
        private SyncInteractionServiceEventStrategy(string name, string description, bool exitOnError, bool eventAllowed, StrategyType type, bool enabled, bool spawn, IPSTService pstService)
        {
            m_name = name;
            m_description = description;
            m_ExitOnError = exitOnError;
            m_EventAllowed = eventAllowed;
            m_type = type;
            m_Enabled = enabled;
            m_Spawn = spawn;
            // The source's reference is stored as is, so the copy and the source pass the same
            // object to StrategyHelper.UpdatePST.
            m_pstService = pstService;
        }

        #region IStrategy Members
        /// <summary>
        /// Read-only: the backing field is readonly and only constructors assign it. It is the name
        /// written into Evaluate's error and debug log lines.
        /// </summary>
        public string Name
        {
            get { return m_name; }
        }

        /// <summary>
        /// Unlike Name, the description can be changed after construction. ShallowCopy and DeepCopy
        /// both take its value at the moment of copying.
        /// </summary>
        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }

        /// <summary>
        /// No setter. The value chosen at construction, true by default through the two shortest
        /// overloads, stays fixed for the instance and is carried into copies.
        /// </summary>
        public bool ExitOnError
        {
            get { return m_ExitOnError; }
        }

        /// <summary>
        /// Writes m_Enabled directly. Evaluate never checks this value, so disabling takes effect
        /// only where the caller tests the property before calling Evaluate.
        /// </summary>
        public bool Enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        /// <summary>
        /// Reports m_EventAllowed, which Evaluate resets on entry. Read it after Evaluate returns
        /// to learn whether that event was a party-info event that passed the CallInfoType test. On
        /// an instance from a public constructor, reading it before any call gives false.
        /// </summary>
        public bool EventAllowed
        {
            get { return m_EventAllowed; }
        }

        /// <summary>
        /// Returns m_type unchanged. Only the private constructors in this class write that field.
        /// </summary>
        public StrategyType TargetStrategy
        {
            get { return m_type; }
        }

        /// <summary>
        /// Plain accessor over m_Spawn, which this class only stores and copies.
        /// </summary>
        public bool Spawn
        {
            get { return m_Spawn; }
            set { m_Spawn = value; }
        }

        /// <summary>
        /// This strategy keeps no staged state, so it always reports NotEntered with no reasons.
        /// </summary>
        public StrategyStateType State
        {
            get { return StrategyStateType.NotEntered; }
        }

        /// <summary>
        /// Always None, to match the fixed NotEntered state. Evaluate reports no reason through
        /// this property, whatever the outcome of an event.
        /// </summary>
        public ReasonTypes Reasons
        {
            get { return ReasonTypes.None; }
        }

 
        // Event Evaluation
        public bool Evaluate<D, T>(D data, T item)
        {
            // Prefixes of the per-call registration extension keys. Each is joined with kVirgule
            // and a one-based index. For example, kCt + kVirgule + "3" gives "ct-3", the call type
            // of the third listed call, and kConn + kVirgule + "1" gives "conn-1".
            const string kConn = "conn";
            const string kMt = "mt";
            const string kCt = "ct";
            const string kPs = "ps";
            const string kQueue = "queue";
            const string kVirgule = "-";
            // Party-state codes read from the "ps-N" registration extensions. Any code other than
            // these three is rebuilt as an established call.
            const int kPartyStateRinging = 10;
            // Switch labels must be constants, so these codes are declared const. Each ps-N value
            // is cast to int and compared with them in the rebuild switch below.
            const int kPartyStateHeld = 14;
            const int kPartyStateDialing = 65548;

            // Starts true, so every early exit returns true: a missing envelope, an item that is
            // not an IVoiceService or not an IEnterpriseServiceProvider, or a null message. Only
            // an accepted party-info event or a registration sets it to false.
            bool shouldWeTerminate = true;
            // Set only on the party-info path, and only when an interaction for this DN exists. It
            // is the shallow copy that is saved and, being non-null at the end, published.
            IInteraction nextInteraction = null;
            // Reused by both paths. On party info it is the stored interaction found for the DN.
            // In the registration loop it is, for each listed call, the interaction found for that
            // call or newly created for it.
            IInteraction currentInteraction = null;
            // Payload for the header that goes with a publish. Party info builds it from the
            // incoming message in Asynchronous state. The pruning loop replaces it with a Cancel
            // and Error payload for each interaction it deletes.
            IPayLoadContext payLoad = null;
            // Header for the closing publish, built from key and payLoad after the save. The
            // pruning loop also assigns it, but nextInteraction stays null on that path, so the
            // closing publish never uses that value.
            IHeader header = null;
            // Reset first so a value left by an earlier call never lets an interaction be
            // published for this event.
            m_EventAllowed = false;   

            // The as-cast gives null for any data that is not an envelope of IRequest. That case
            // is only logged below, and the call then returns true.
            EnvelopeRequest envelope = data as EnvelopeRequest;
            if (null == envelope)
            {
                if (null != m_log)
                    m_log.Error(string.Format(CultureInfo.InvariantCulture, "Voice strategy '{0}' Envelope is not defined !", Name));
            }
            // A null envelope is only logged here. After that msg is null, no case runs, and true
            // is returned.
            var msg = (null != envelope && envelope.Header != null) ? envelope.Header.CurrentContext.msg : null;

            // The item must be the voice service itself and must also be an
            // IEnterpriseServiceProvider. If either cast fails, nothing is looked up or changed
            // and true is returned.
            var voiceService = item as IVoiceService;
            if (voiceService != null)
            {
                // The provider role supplies the headers built through StrategyHelper.getHeader.
                // On registration it also resolves the device and channel services by name.
                var serviceProvider = voiceService as IEnterpriseServiceProvider;
                if (serviceProvider != null)
                {
                    // Every lookup and key below is scoped to this DN. One connection ID can have
                    // an interaction per DN, so ConnID alone does not identify one.
                    string thisDn = Helper.GetPropertyAsString(kThisDN, msg);
                    // Holds every interaction the service has for one connection ID.
                    // Utils.GetTargetInteraction then selects from them the one for thisDn.
                    IInteraction[] targetInteractions = null;
                    string key = null;
                    string connId = null;
                    // The same item seen as an IService. The pruning path takes ServiceName and
                    // FQName from it for the synthetic release request and for its header.
                    var service = item as IService;
                    // Chosen only on the registration path. It stays null on party info, and
                    // whenever the device or channel service cannot be resolved or no candidate
                    // channel exists.
                    IClientChannel clientChannel = null;

                    // With no message in the header context, no case runs. The flags keep their
                    // starting values: EventAllowed false and a return of true.
                    if (msg != null)
                    {
                        // Debug trace of each message that reaches the switch. The endpoint is
                        // shown as ? when the message carries none.
                        if (m_log != null)
                            m_log.Debug(string.Format("Voice strategy '{0}' Processing msg [Name] {1} [EndPoint] {2}", Name, msg.Name, (msg.Endpoint != null ? msg.Endpoint.ToString() : "?")));
                        
                        // Dispatch by message ID. Held events and any unlisted ID end with true. A
                        // party-info event that passes the CallInfoType test, and every
                        // registration, ends with false and may change stored interactions.
                        switch (msg.Id)
                        {
                            // Held events fall through with shouldWeTerminate still true, so
                            // processing stops here.
                            case EventHeld.MessageId:
                                //
                                // Filtered
                                //
                                break;
                            // Accepted but not published. Processing goes on (false) and
                            // EventAllowed stays false.
                            case EventPartyInfo.MessageId:
                                {
                                    // The ID match makes this cast expected to succeed. If it
                                    // yields null, the case does nothing, and true is returned
                                    // with EventAllowed false.
                                    EventPartyInfo evt = msg as EventPartyInfo;
                                    if (null != evt)
                                    {
                                        // Only aggregated party info, or party info with no
                                        // CallInfoType at all, is applied. Any other type leaves
                                        // the flags as they were and returns true.
                                        if (null == msg["CallInfoType"]
                                            || CallInfoType.PartiesQuery == evt.CallInfoType)
                                        {
                                            // Read as a string from the ConnID attribute. If the
                                            // attribute is absent, connId is null, and C#
                                            // concatenation then gives a key equal to the DN
                                            // alone: null plus "5001" is "5001".
                                            connId = Helper.GetPropertyAsString(kConnId, msg);
                                            // The interaction key is the connection ID joined to
                                            // the DN, for example "00A1" + "5001" gives
                                            // "00A15001". The same form is used on the
                                            // registration path.
                                            key = (connId + thisDn); 

                                            // May return several interactions that share this
                                            // connection ID, one per DN. Selecting by thisDn means
                                            // the update reaches only this party's interaction.
                                            targetInteractions = voiceService.GetInteractions(connId);
                                            currentInteraction = Utils.GetTargetInteraction(targetInteractions, thisDn);
                                            // When no interaction matches this DN, nothing is
                                            // saved, but processing still continues and
                                            // EventAllowed is set true. With nextInteraction null,
                                            // the final publish is skipped.
                                            if (null != currentInteraction)
                                            {
                                                // The event is applied to a shallow copy, and that
                                                // copy is the one saved and published.
                                                nextInteraction = ((IShallowCopy<IInteraction>)currentInteraction).ShallowCopy();
                                                // If the copy is not subscribeable, the event is
                                                // never applied to it. It is still sent to the PST
                                                // update, saved and published as it was copied.
                                                ISubscribeable<EnvelopeRequest> eventSub = nextInteraction as ISubscribeable<EnvelopeRequest>;
                                                // The same object as evt. Both names refer to the
                                                // incoming party-info event, and this one supplies
                                                // each field copied into relFinal.
                                                var evtFirst = msg as EventPartyInfo;
                                                // Stays null unless a related interaction exists and
                                                // the incoming event has no TransferConnID.
                                                EventPartyInfo relFinal = null;
                                                // Built from the incoming message, not from any
                                                // rebuilt event. The closing publish therefore
                                                // carries the event as received, even when the copy
                                                // was handed relFinal.
                                                payLoad = new PayLoadContext(msg, ContextStateType.Asynchronous, ReasonTypes.None);
                                                //
                                                //  When the old interaction.Id is changed, we need to advertise the new one
                                                //

                                                var nextNew = InteractionStrategyHelper.SearchRelatedInteraction(voiceService, connId);
                                                // A related interaction means the call's ID has
                                                // moved. Subscribers must see the related ID in
                                                // place of this connection.
                                                if (null != nextNew)
                                                {
                                                    // A rebuilt event is made only when the server sent
                                                    // no TransferConnID. It is a copy of this one with
                                                    // TransferConnID set to the related interaction's ID
                                                    // and a new timestamp. When the server did send one,
                                                    // the original event is passed on unchanged.
                                                    if (null == msg[kTransferConnID])
                                                    {
                                                       // Every field is copied from the incoming event
                                                       // except three: the two arguments given as 0, the
                                                       // TransferConnID taken from the related interaction,
                                                       // and the timestamp created now.
                                                       relFinal = EventPartyInfo.Create(
                                                                                     evtFirst.AccessNumber
                                                                                    , evtFirst.AddressInfoStatus
                                                                                    , evtFirst.AddressInfoType
                                                                                    , evtFirst.AddressType
                                                                                    , evtFirst.AgentID
                                                                                    , evtFirst.AgentWorkMode
                                                                                    , evtFirst.ANI
                                                                                    , evtFirst.ApplicationName
                                                                                    , evtFirst.CallID
                                                                                    , evtFirst.CallInfoType
                                                                                    , evtFirst.CallState
                                                                                    , evtFirst.CallType
                                                                                    , evtFirst.Capabilities
                                                                                    , evtFirst.Cause
                                                                                    , evtFirst.ClientID
                                                                                    , evtFirst.CollectedDigits
                                                                                    , evtFirst.ConnID
                                                                                    , evtFirst.CustomerID
                                                                                    , evtFirst.DNIS
                                                                                    , evtFirst.ErrorCode
                                                                                    , evtFirst.ErrorMessage
                                                                                    , evtFirst.Extensions
                                                                                    , evtFirst.FileHandle
                                                                                    , evtFirst.FirstTransferConnID
                                                                                    , evtFirst.ForwardMode
                                                                                    , evtFirst.HomeLocation
                                                                                    , evtFirst.LastCollectedDigit
                                                                                    , evtFirst.LastTransferConnID
                                                                                    , evtFirst.Location
                                                                                    , evtFirst.LocationInfoType
                                                                                    , evtFirst.MakeCallType
                                                                                    , evtFirst.MonitorNextCallType
                                                                                    , 0
                                                                                    , evtFirst.NetworkCallState
                                                                                    , evtFirst.NetworkDestDN
                                                                                    , evtFirst.NetworkDestState
                                                                                    , evtFirst.NetworkNodeID
                                                                                    , evtFirst.NetworkOrigDN
                                                                                    , evtFirst.NetworkPartyRole
                                                                                    , evtFirst.OtherDN
                                                                                    , evtFirst.OtherDNRole
                                                                                    , evtFirst.OtherQueue
                                                                                    , evtFirst.OtherTrunk
                                                                                    , evtFirst.Place
                                                                                    , evtFirst.PreviousConnID
                                                                                    , evtFirst.PrivateMsgID
                                                                                    , evtFirst.Reasons
                                                                                    , evtFirst.RemoteDN
                                                                                    , evtFirst.RegistrationCode
                                                                                    , evtFirst.RouteType
                                                                                    , evtFirst.ServerRole
                                                                                    , evtFirst.ServerVersion
                                                                                    , evtFirst.ServerXCapabilities
                                                                                    , evtFirst.SessionID
                                                                                    , evtFirst.ThirdPartyDN
                                                                                    , evtFirst.ThirdPartyDNRole
                                                                                    , evtFirst.ThirdPartyQueue
                                                                                    , evtFirst.ThirdPartyTrunk
                                                                                    , evtFirst.ThisDN
                                                                                    , evtFirst.ThisDNRole
                                                                                    , evtFirst.ThisQueue
                                                                                    , evtFirst.ThisTrunk
                                                                                    , evtFirst.Timeout
                                                                                    , new ConnectionId(nextNew.Id)
                                                                                    , evtFirst.TransferredNetworkCallID
                                                                                    , evtFirst.TransferredNetworkNodeID
                                                                                    , evtFirst.TreatmentParameters
                                                                                    , evtFirst.TreatmentType
                                                                                    , evtFirst.UserData
                                                                                    , evtFirst.UserEvent
                                                                                    , evtFirst.XReferenceID
                                                                                    , evtFirst.CallUuid
                                                                                    , evtFirst.NewCallUuid
                                                                                    , evtFirst.OriginalCallUuid
                                                                                    , evtFirst.PartyUuid
                                                                                    , evtFirst.RefCallUuid
                                                                                    , evtFirst.Reliability
                                                                                    , evtFirst.ServerStartTime
                                                                                  , 0
                                                                                    , evtFirst.MediaType
                                                                                    , evtFirst.LocalCallType
                                                                                    , evtFirst.PropagatedCallType
                                                                                    , evtFirst.SubscriptionID
                                                                                    , evtFirst.CallHistory
                                                                                    , TimeStamp.Create());
                                                    }
                                                    // On the related path, the event is wrapped in a new
                                                    // header built from the key. relFinal is null when
                                                    // TransferConnID was present, and the original event
                                                    // is then used.
                                                    if (null != eventSub)
                                                    {
                                                        // The body comes from the incoming envelope, recast
                                                        // from the generic data. The header is built anew
                                                        // from key and a GetDatafromEnv payload that holds
                                                        // relFinal when it was made, and evtFirst otherwise.
                                                        eventSub.Handle(
                                                            new Torravan.Enterprise.Core.Envelope.Envelope<IRequest>(
                                                                ((EnvelopeRequest)(object)data).Body
                                                                , StrategyHelper.getHeader(
                                                                    serviceProvider
                                                                    , key
                                                                    , new PayLoadContext(relFinal ??  evtFirst, ContextStateType.GetDatafromEnv, ReasonTypes.None)
                                                                )));
                                                    }
                                                }
                                                else
                                                {
                                                    // With no related interaction, the envelope as it
                                                    // arrived is handled unchanged.
                                                    if (null != eventSub)
                                                    {
                                                        // Handles the incoming envelope with its original
                                                        // header and body. No new header is built on this
                                                        // path.
                                                        eventSub.Handle(envelope);
                                                    }
                                                }
                                                // The PST is updated before the save so both see the
                                                // same state of the copy. The header built last is
                                                // the one used by the publish at the end.
                                                StrategyHelper.UpdatePST(m_pstService, nextInteraction);
                                                // Replaces the stored state for this connection and
                                                // DN with the copy that has now handled the event.
                                                // The stored original was not the object passed the
                                                // event.
                                                voiceService.SaveInteraction(nextInteraction);
                                                // Built after the save from the same key and the
                                                // Asynchronous payload. It is the header that goes
                                                // with nextInteraction in the closing publish.
                                                header = StrategyHelper.getHeader(serviceProvider, key, payLoad);
                                            }
                                            // Both flags are set whenever the CallInfoType test
                                            // passes, whether or not an interaction was found, so
                                            // the event continues down the chain either way.
                                            shouldWeTerminate = false;
                                            m_EventAllowed = true;
                                        }
                                    }
                                }
                                break;
                            // A line registration. The "conn-N", "mt-N", "ct-N", "ps-N" and
                            // "queue-N" entries of Extensions list the calls the switch still has
                            // on this DN. Stale local interactions are removed, missing ones are
                            // rebuilt, and each listed call is queried. It always ends with
                            // processing continuing and nothing published at the end.
                            case EventRegistered.MessageId:
                                {
                                    // A missing AddressType counts as DN, so the event is
                                    // processed.
                                    AddressType addressType = msg["AddressType"] != null ? (AddressType)msg["AddressType"] : AddressType.DN;
                                    //
                                    // filter only DN event
                                    //
                                    if (AddressType.DN == addressType
                                        || AddressType.RouteDN == addressType
                                        || AddressType.DN == addressType)
                                    {
                                        // Count of the contiguous conn-N entries starting at 1.
                                        // When it stays 0, no listed call protects any interaction
                                        // in the pruning loop, and the rebuild loop is skipped
                                        // entirely.
                                        int dataUpdated = 0;
                                        // Null if the message is not an EventRegistered object. In
                                        // that case no missing interaction is created, but
                                        // interactions already stored are still re-queried below.
                                        EventRegistered evtInit = (msg as EventRegistered);
                                        // Without Extensions, nothing is pruned or rebuilt. The
                                        // event still passes through with false.
                                        var extenss = msg["Extensions"] != null ? (KeyValueCollection)msg["Extensions"] : null;
                                        // Both pruning and rebuilding read the extension list, so
                                        // everything below is skipped without it. Only the closing
                                        // flag updates then run.
                                        if (null != extenss)
                                        {
                                            // Counts "conn-1", "conn-2", … and stops at the first
                                            // gap. For example, conn-1, conn-2 and conn-4 give
                                            // dataUpdated = 2, and conn-4 is ignored everywhere
                                            // below.
                                            int numExtens = 1;
                                            // Each probe builds the next key, conn-1 and then
                                            // conn-2 and so on. With conn-1 absent the body never
                                            // runs, and dataUpdated stays 0.
                                            while (null != extenss[kConn + kVirgule + numExtens.ToString()])
                                            {
                                                dataUpdated = numExtens;
                                                numExtens++;
                                            }
                                            // Stays null if either service cannot be resolved, and
                                            // clientChannel then stays null too.
                                            IClientChannel[] arrayChannel = null;
                                            // Resolved by name from the provider on every
                                            // registration event. Neither service is kept in a
                                            // field.
                                            var m_deviceService =
                                                    serviceProvider.Resolve<IDeviceService>("deviceService");
                                            var m_channelService =
                                                    serviceProvider.Resolve<IChannelService>("channelService");
                                            // Both services are needed to choose a channel. The
                                            // channel service lists the candidates, and the device
                                            // service tests each one for a device on this DN.
                                            if (null != m_channelService && null != m_deviceService)
                                            {
                                                // Candidate channels are the TServer channels whose
                                                // endpoint equals the URI the event came from. If
                                                // the event has no endpoint, the list is empty.
                                                arrayChannel = m_channelService.ListChannels<TServerProtocol>().Where(c => null != c.Name && c.Endpoint != null && null != msg.Endpoint && c.Endpoint.Equals(msg.Endpoint.Uri)).ToArray();
                                                // A missing CustomerID falls back to the "Resources"
                                                // tenant for device lookup.
                                                string tenant = msg["CustomerID"] != null ? (string)msg["CustomerID"] : "Resources";
                                                // The choice is guarded because First throws
                                                // InvalidOperationException when no candidate has a
                                                // device for this DN. The two handlers below fall
                                                // back the same way.
                                                try
                                                {
                                                    // The preferred channel is the first candidate that
                                                    // knows a device for this DN in the tenant. When
                                                    // none does, First throws and the first candidate is
                                                    // taken instead.
                                                    clientChannel = (arrayChannel.Count() > 0) ? arrayChannel.First(c => null != m_deviceService.GetDevice(thisDn, tenant, c.Name)) : null;
                                                }
                                                catch (ArgumentNullException ex)
                                                {
                                                    // An ArgumentNullException raised during the choice
                                                    // is logged at Info level and handled like the
                                                    // no-match case, rather than passed to the caller.
                                                    if (null != m_log)
                                                        m_log.Info(string.Format("Cannot retrieve channel from Event {0} [Exception] {1}", msg.Name, ex.Message));
                                                    // Falls back to the first candidate channel, or to
                                                    // none if there are no candidates.
                                                    clientChannel = (arrayChannel != null && (arrayChannel.Count()) > 0) ? arrayChannel[0] : null;
                                                }
                                                catch (InvalidOperationException ex)
                                                {
                                                    // Reached when candidates exist but none has a
                                                    // device for the DN. For example, with two
                                                    // candidates and no device on either, the first
                                                    // candidate is still chosen.
                                                    if (null != m_log)
                                                        m_log.Info(string.Format("Cannot retrieve channel from Event {0} [Exception] {1}", msg.Name, ex.Message));
                                                    // Same fallback as above. A channel chosen this way
                                                    // may have no device for the DN, yet it is still
                                                    // used for pruning and for sending queries.
                                                    clientChannel = (arrayChannel != null && (arrayChannel.Count()) > 0) ? arrayChannel[0] : null;
                                                }
                                                
                                            }
                                            // Pruning runs before rebuilding, so interactions
                                            // created below are never checked as stale in this
                                            // same pass.
                                            var lstInteractionsInit = voiceService.GetInteractions();
                                            // Lists every interaction the service holds, whatever
                                            // its connection ID. Interactions on other DNs and
                                            // channels are visited too and filtered out below.
                                            if (null != lstInteractionsInit)
                                            {
                                                foreach (var interactionT in lstInteractionsInit)
                                                {
                                                    // Reset for each interaction. True means a conn-N
                                                    // entry still lists this interaction, so it is kept.
                                                    bool IsTheSameConn = false;
                                                    if (null != interactionT)
                                                    {                                                        
                                                        // An interaction with a null or empty channel
                                                        // collection never matches. It is left alone even
                                                        // when the event has no endpoint.
                                                        bool channelFound = false;
                                                        // ToArray takes a copy of the channel values, so the
                                                        // scan below does not run over the interaction's own
                                                        // collection.
                                                        var channels = interactionT.Channels != null ? interactionT.Channels.Values.ToArray() : null;
                                                        if (null != channels)
                                                        {
                                                            foreach (var channel in channels)
                                                            {
                                                                // With no event endpoint, every interaction counts
                                                                // as being on the channel. The DN check below then
                                                                // decides on its own.
                                                                if ((null != channel  && null != clientChannel && channel.Name.Equals(clientChannel.Name)) 
                                                                       || null == msg.Endpoint)
                                                                {
                                                                    // One matching channel is enough, even if the
                                                                    // interaction holds others.
                                                                    channelFound = true;
                                                                    break;
                                                                }
                                                            }
                                                        }

                                                        // Interactions not on the chosen channel are never
                                                        // deleted here, even if they belong to this DN.
                                                        if (channelFound)
                                                        {
                                                            //
                                                            // check old attributed connId but same channel
                                                            //
                                                            for (int i = 1; i <= dataUpdated; i++)
                                                            {
                                                                // Read again for each interaction. Entries up to
                                                                // dataUpdated are non-null by the counting loop, so
                                                                // ToUpperInvariant never meets a missing entry.
                                                                string connIdKvpInit = ((string)extenss[kConn + kVirgule + i.ToString()]).ToUpperInvariant();
                                                                // Compared ignoring case, so an interaction stored
                                                                // as 00a1 is kept by a listed 00A1.
                                                                if (interactionT.Id
                                                                    .Equals(
                                                                        connIdKvpInit,
                                                                        StringComparison.OrdinalIgnoreCase))
                                                                {
                                                                    IsTheSameConn = true;
                                                                    break;
                                                                }
                                                            }
                                                            // Kept whatever DN it belongs to. A listed ID is
                                                            // never deleted by this loop.
                                                            if (IsTheSameConn)
                                                                continue;
                                                            //
                                                            // When specialized channel , we remove obsolete interactions: first filter on old DN
                                                            //
                                                            if (null != interactionT.Owner)
                                                            {
                                                                // Only an interaction whose owner's first device is
                                                                // named exactly thisDn is deleted. A null owner, no
                                                                // devices, or a different DN leaves it in place.
                                                                if (null != interactionT.Owner.Device)
                                                                {
                                                                    // GetLength(0) is the size of the first dimension,
                                                                    // so an empty device array skips the check without
                                                                    // indexing into it.
                                                                    if (interactionT.Owner.Device.GetLength(0) > 0)
                                                                    {
                                                                        // Only index 0 is examined. Any later devices in the
                                                                        // array play no part in deciding whether the
                                                                        // interaction is stale.
                                                                        IDevice deviceT = interactionT.Owner.Device[0];
                                                                        // String.Equals on a string is ordinal and
                                                                        // case-sensitive here, unlike the connection ID
                                                                        // comparison above.
                                                                        if (null != deviceT && deviceT.Name.Equals(thisDn))
                                                                        {
                                                                            // A synthetic release is timed from the event's
                                                                            // TimeinSecs and TimeinuSecs, each 0 when absent,
                                                                            // and carries this DN.
                                                                            IMessage evtReleasedInit = 
                                                                                    EventReleased.Create(
                                                                                        TimeStamp.Create((msg["TimeinSecs"] != null ? (int)msg["TimeinSecs"] : 0), (msg["TimeinuSecs"] != null ? (int)msg["TimeinuSecs"] : 0))
                                                                                        );
                                                                            // Copies the raw ThisDN attribute from the
                                                                            // registration, so the release names the same DN.
                                                                            evtReleasedInit[kThisDN] = msg[kThisDN];

                                                                            // The request endpoint is null when no channel was
                                                                            // chosen. The source fields come from the service's
                                                                            // ServiceName and FQName.
                                                                            var envelopeRel = new Torravan.Enterprise.Core.Envelope.Envelope<IRequest>(
                                                                                    new Request(evtReleasedInit, (clientChannel != null)?clientChannel.Endpoint:null, service.ServiceName, service.FQName),
                                                                                    new Torravan.Enterprise.Core.Envelope.Header(
                                                                                        new PayLoadContext(evtReleasedInit, ContextStateType.Synchronous, ReasonTypes.None)
                                                                                        ));
                                                                            // The interaction handles its release before it is
                                                                            // deleted and published.
                                                                            var eventSub = interactionT as ISubscribeable<EnvelopeRequest>;
                                                                            if (null != eventSub)
                                                                            {
                                                                                // Handled with a Synchronous payload, unlike the
                                                                                // Cancel payload used for the publish that follows.
                                                                                eventSub.Handle(envelopeRel);
                                                                            }
                                                                            // The removal is published with a Cancel/Error
                                                                            // header, keyed by the interaction ID plus the DN.
                                                                            payLoad = new PayLoadContext(msg, ContextStateType.Cancel, ReasonTypes.Error);
                                                                            // The key follows the connection ID plus DN form:
                                                                            // 00A1 and 5001 give 00A15001. The incoming
                                                                            // envelope's CorrelatorData is carried into the
                                                                            // header.
                                                                            header = StrategyHelper.getHeader(serviceProvider, interactionT.Id + thisDn, payLoad, service.ServiceName, service.FQName, envelope.Header.CorrelatorData);
                                                                            if (null != m_log)
                                                                                m_log.Warn(string.Format("Deleting obsolete interaction [ID] {0} on [Channel] {1}", interactionT.Id, (clientChannel != null ? clientChannel.Name : "?")));
                                                                            // Each stale interaction is published right here,
                                                                            // inside the loop. The publish at the end of
                                                                            // Evaluate does not cover this path.
                                                                            voiceService.DeleteInteraction(interactionT);
                                                                            // The interaction is deleted even when there is no
                                                                            // subscription. The check gates only the publish.
                                                                            if (null != ((IBrokerSubscriber<IEnvelope<IInteraction>>)voiceService).EventSubscription)
                                                                            {
                                                                                // The deleted interaction object itself travels in
                                                                                // the envelope, with the Cancel and Error header.
                                                                                var e = new Torravan.Enterprise.Core.Envelope.Envelope<IInteraction>(interactionT, header);
                                                                                ((IBrokerPublisher)voiceService).Publish(e);
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            //
                                            // Adding TServer Voice Connections from existing Calls                                          
                                            //
                                            if (dataUpdated > 0)
                                            {
                                                // One work mode from the extensions is applied to
                                                // every rebuilt call. It is Unknown when absent.
                                                AgentWorkMode workMode =
                                                    extenss["AgentWorkMode"] != null
                                                        ? (AgentWorkMode)extenss["AgentWorkMode"]
                                                        : AgentWorkMode.Unknown;
                                                // i runs over the same range, 1 to dataUpdated, as
                                                // the pruning check, so each listed call gets
                                                // exactly one pass.
                                                for (int i = 1; i <= dataUpdated; i++)
                                                {   
                                                    // Connection IDs are upper-cased, and both the
                                                    // lookup and the interaction key use that form.
                                                    string connIdKvp = ((string)extenss[kConn + kVirgule + i.ToString()]).ToUpperInvariant();
                                                    // "mt-N" defaults to 0. "ct-N" and "ps-N" have no
                                                    // default and must be present as integers for each
                                                    // listed call. "queue-N" becomes the rebuilt event's
                                                    // ThisQueue.
                                                    int mediaType = (int)(extenss[kMt + kVirgule + i.ToString()] != null ? extenss[kMt + kVirgule + i.ToString()] : 0);
                                                    // Unboxing requires the stored value to be a boxed
                                                    // int. Only mt-N has a fallback, the literal 0 boxed
                                                    // when the entry is absent.
                                                    int callTypeKvp = (int)extenss[kCt + kVirgule + i.ToString()];
                                                    // Compared with the three kPartyState constants to
                                                    // pick the kind of synthetic event built below.
                                                    int partyState = (int)extenss[kPs + kVirgule + i.ToString()];
                                                    // A missing queue entry casts to null and becomes a
                                                    // null ThisQueue.
                                                    string queueKvp = (string)extenss[kQueue + kVirgule + i.ToString()];
                                                    // Aggregated call query sent once the interaction
                                                    // exists, whether it was just created or already
                                                    // known.
                                                    var evtQueryCall = RequestQueryCall.Create(thisDn, new ConnectionId(connIdKvp), CallInfoType.PartiesQuery);
                                                    // With connIdKvp 00A1 and DN 5001 this gives
                                                    // 00A15001, the same form party info builds.
                                                    key = (connIdKvp + thisDn);
                                                    // Looks up by the upper-cased ID.
                                                    // GetTargetInteraction then narrows to this DN, so
                                                    // an interaction with this ID kept for another DN
                                                    // does not count as found.
                                                    targetInteractions = voiceService.GetInteractions(connIdKvp);
                                                    currentInteraction = Utils.GetTargetInteraction(targetInteractions, thisDn);
                                                    if (null == currentInteraction)
                                                    {
                                                        // Stays null when the device service is missing, and
                                                        // that null is passed to CreateInteraction.
                                                        IDevice[] arrayDevices = null;

                                                        // Devices are limited to the chosen channel when
                                                        // there is one, otherwise all devices are used.
                                                        // Without a device service, creation gets null.
                                                        if (null != m_deviceService)
                                                        {
                                                            if (null != clientChannel)
                                                            {
                                                                // Devices of the chosen channel only, looked up by
                                                                // channel name.
                                                                arrayDevices = m_deviceService.ListDevices(clientChannel.Name);
                                                            }
                                                            else
                                                            {
                                                                // Without a channel, every device the service lists
                                                                // is offered.
                                                                arrayDevices = m_deviceService.ListDevices();
                                                            }
                                                        }
                                                        // The synthetic event is built from the
                                                        // registration's fields, so no interaction is
                                                        // created without it.
                                                        if (null != evtInit)
                                                        {
                                                            // The switch below always assigns it, because with a
                                                            // default label every party-state value reaches a
                                                            // branch.
                                                            IMessage msgEvt = null;
                                                            // The rebuilt event takes the registration's fields,
                                                            // with this call's connection ID, call type, queue,
                                                            // media type and work mode put in. Its type follows
                                                            // the party state.
                                                            switch ((int)partyState)
                                                            {
                                                                // Each branch passes the same arguments. The only
                                                                // difference between branches is which factory is
                                                                // called.
                                                                case kPartyStateRinging:
                                                                    {
                                                                        // Besides the fields the block comment names,
                                                                        // CallInfoType is forced to PartiesQuery and the
                                                                        // literal 0 is passed in one position. The time is
                                                                        // the registration's own Time, not a new timestamp
                                                                        // as on the party-info path.
                                                                        msgEvt = EventRinging.Create(evtInit.AccessNumber
                                                                                                              , evtInit.AddressInfoStatus
                                                                                                              , evtInit.AddressInfoType
                                                                                                              , evtInit.AddressType
                                                                                                              , evtInit.AgentID
                                                                                                              , workMode
                                                                                                              , evtInit.ANI
                                                                                                              , evtInit.ApplicationName
                                                                                                              , evtInit.CallID
                                                                                                              , CallInfoType.PartiesQuery
                                                                                                              , evtInit.CallState
                                                                                                              , (CallType)callTypeKvp
                                                                                                              , evtInit.Capabilities
                                                                                                              , evtInit.Cause
                                                                                                              , evtInit.ClientID
                                                                                                              , evtInit.CollectedDigits
                                                                                                              , new ConnectionId(connIdKvp)
                                                                                                              , evtInit.CustomerID
                                                                                                              , evtInit.DNIS
                                                                                                              , evtInit.ErrorCode
                                                                                                              , evtInit.ErrorMessage
                                                                                                              , evtInit.Extensions
                                                                                                              , evtInit.FileHandle
                                                                                                              , evtInit.FirstTransferConnID
                                                                                                              , evtInit.ForwardMode
                                                                                                              , evtInit.HomeLocation
                                                                                                              , evtInit.LastCollectedDigit
                                                                                                              , evtInit.LastTransferConnID
                                                                                                              , evtInit.Location
                                                                                                              , evtInit.LocationInfoType
                                                                                                              , evtInit.MakeCallType
                                                                                                              , evtInit.MonitorNextCallType
                                                                                                              , evtInit.NetworkCallID
                                                                                                              , evtInit.NetworkCallState
                                                                                                              , evtInit.NetworkDestDN
                                                                                                              , evtInit.NetworkDestState
                                                                                                              , evtInit.NetworkNodeID
                                                                                                              , evtInit.NetworkOrigDN
                                                                                                              , evtInit.NetworkPartyRole
                                                                                                              , evtInit.OtherDN
                                                                                                              , evtInit.OtherDNRole
                                                                                                              , evtInit.OtherQueue
                                                                                                              , evtInit.OtherTrunk
                                                                                                              , evtInit.Place
                                                                                                              , evtInit.PreviousConnID
                                                                                                              , evtInit.PrivateMsgID
                                                                                                              , evtInit.Reasons
                                                                                                              , evtInit.RemoteDN
                                                                                                              , evtInit.RegistrationCode
                                                                                                              , evtInit.RouteType
                                                                                                              , evtInit.ServerRole
                                                                                                              , evtInit.ServerVersion
                                                                                                              , evtInit.ServerXCapabilities
                                                                                                              , evtInit.SessionID
                                                                                                              , evtInit.ThirdPartyDN
                                                                                                              , evtInit.ThirdPartyDNRole
                                                                                                              , evtInit.ThirdPartyQueue
                                                                                                              , evtInit.ThirdPartyTrunk
                                                                                                              , evtInit.ThisDN
                                                                                                              , evtInit.ThisDNRole
                                                                                                              , queueKvp
                                                                                                              , evtInit.ThisTrunk
                                                                                                              , evtInit.Timeout
                                                                                                              , evtInit.TransferConnID
                                                                                                              , evtInit.TransferredNetworkCallID
                                                                                                              , evtInit.TransferredNetworkNodeID
                                                                                                              , evtInit.TreatmentParameters
                                                                                                              , evtInit.TreatmentType
                                                                                                              , evtInit.UserData
                                                                                                              , evtInit.UserEvent
                                                                                                              , evtInit.XReferenceID
                                                                                                              , evtInit.CallUuid
                                                                                                              , evtInit.NewCallUuid
                                                                                                              , evtInit.OriginalCallUuid
                                                                                                              , evtInit.PartyUuid
                                                                                                              , evtInit.RefCallUuid
                                                                                                              , evtInit.Reliability
                                                                                                              , evtInit.ServerStartTime
                                                                                                              , 0
                                                                                                              , (MediaType)mediaType
                                                                                                              , evtInit.LocalCallType
                                                                                                              , evtInit.PropagatedCallType
                                                                                                              , evtInit.SubscriptionID
                                                                                                              , evtInit.CallHistory
                                                                                                              , evtInit.Time
                                                                                             );
                                                                        break;
                                                                    }
                                                                // Same argument list as the ringing branch, with
                                                                // EventDialing as the factory.
                                                                case kPartyStateDialing:
                                                                    {

                                                                        msgEvt = EventDialing.Create(evtInit.AccessNumber
                                                                                                              , evtInit.AddressInfoStatus
                                                                                                              , evtInit.AddressInfoType
                                                                                                              , evtInit.AddressType
                                                                                                              , evtInit.AgentID
                                                                                                              , workMode
                                                                                                              , evtInit.ANI
                                                                                                              , evtInit.ApplicationName
                                                                                                              , evtInit.CallID
                                                                                                              , CallInfoType.PartiesQuery
                                                                                                              , evtInit.CallState
                                                                                                              , (CallType)callTypeKvp
                                                                                                              , evtInit.Capabilities
                                                                                                              , evtInit.Cause
                                                                                                              , evtInit.ClientID
                                                                                                              , evtInit.CollectedDigits
                                                                                                              , new ConnectionId(connIdKvp)
                                                                                                              , evtInit.CustomerID
                                                                                                              , evtInit.DNIS
                                                                                                              , evtInit.ErrorCode
                                                                                                              , evtInit.ErrorMessage
                                                                                                              , evtInit.Extensions
                                                                                                              , evtInit.FileHandle
                                                                                                              , evtInit.FirstTransferConnID
                                                                                                              , evtInit.ForwardMode
                                                                                                              , evtInit.HomeLocation
                                                                                                              , evtInit.LastCollectedDigit
                                                                                                              , evtInit.LastTransferConnID
                                                                                                              , evtInit.Location
                                                                                                              , evtInit.LocationInfoType
                                                                                                              , evtInit.MakeCallType
                                                                                                              , evtInit.MonitorNextCallType
                                                                                                              , evtInit.NetworkCallID
                                                                                                              , evtInit.NetworkCallState
                                                                                                              , evtInit.NetworkDestDN
                                                                                                              , evtInit.NetworkDestState
                                                                                                              , evtInit.NetworkNodeID
                                                                                                              , evtInit.NetworkOrigDN
                                                                                                              , evtInit.NetworkPartyRole
                                                                                                              , evtInit.OtherDN
                                                                                                              , evtInit.OtherDNRole
                                                                                                              , evtInit.OtherQueue
                                                                                                              , evtInit.OtherTrunk
                                                                                                              , evtInit.Place
                                                                                                              , evtInit.PreviousConnID
                                                                                                              , evtInit.PrivateMsgID
                                                                                                              , evtInit.Reasons
                                                                                                              , evtInit.RemoteDN
                                                                                                              , evtInit.RegistrationCode
                                                                                                              , evtInit.RouteType
                                                                                                              , evtInit.ServerRole
                                                                                                              , evtInit.ServerVersion
                                                                                                              , evtInit.ServerXCapabilities
                                                                                                              , evtInit.SessionID
                                                                                                              , evtInit.ThirdPartyDN
                                                                                                              , evtInit.ThirdPartyDNRole
                                                                                                              , evtInit.ThirdPartyQueue
                                                                                                              , evtInit.ThirdPartyTrunk
                                                                                                              , evtInit.ThisDN
                                                                                                              , evtInit.ThisDNRole
                                                                                                              , queueKvp
                                                                                                              , evtInit.ThisTrunk
                                                                                                              , evtInit.Timeout
                                                                                                              , evtInit.TransferConnID
                                                                                                              , evtInit.TransferredNetworkCallID
                                                                                                              , evtInit.TransferredNetworkNodeID
                                                                                                              , evtInit.TreatmentParameters
                                                                                                              , evtInit.TreatmentType
                                                                                                              , evtInit.UserData
                                                                                                              , evtInit.UserEvent
                                                                                                              , evtInit.XReferenceID
                                                                                                              , evtInit.CallUuid
                                                                                                              , evtInit.NewCallUuid
                                                                                                              , evtInit.OriginalCallUuid
                                                                                                              , evtInit.PartyUuid
                                                                                                              , evtInit.RefCallUuid
                                                                                                              , evtInit.Reliability
                                                                                                              , evtInit.ServerStartTime
                                                                                                              , 0
                                                                                                              , (MediaType)mediaType
                                                                                                              , evtInit.LocalCallType
                                                                                                              , evtInit.PropagatedCallType
                                                                                                              , evtInit.SubscriptionID
                                                                                                              , evtInit.CallHistory
                                                                                                              , evtInit.Time
                                                                                             );

                                                                        break;
                                                                    }
                                                                // Covers every code not matched by a named case,
                                                                // including 0 and negative values. The held label
                                                                // after it is still matched for its own code,
                                                                // because the order of switch labels does not matter
                                                                // in C#.
                                                                default:
                                                                    {
                                                                        msgEvt = EventEstablished.Create(evtInit.AccessNumber
                                                                                                              , evtInit.AddressInfoStatus
                                                                                                              , evtInit.AddressInfoType
                                                                                                              , evtInit.AddressType
                                                                                                              , evtInit.AgentID
                                                                                                              , workMode
                                                                                                              , evtInit.ANI
                                                                                                              , evtInit.ApplicationName
                                                                                                              , evtInit.CallID
                                                                                                              , CallInfoType.PartiesQuery
                                                                                                              , evtInit.CallState
                                                                                                              , (CallType)callTypeKvp
                                                                                                              , evtInit.Capabilities
                                                                                                              , evtInit.Cause
                                                                                                              , evtInit.ClientID
                                                                                                              , evtInit.CollectedDigits
                                                                                                              , new ConnectionId(connIdKvp)
                                                                                                              , evtInit.CustomerID
                                                                                                              , evtInit.DNIS
                                                                                                              , evtInit.ErrorCode
                                                                                                              , evtInit.ErrorMessage
                                                                                                              , evtInit.Extensions
                                                                                                              , evtInit.FileHandle
                                                                                                              , evtInit.FirstTransferConnID
                                                                                                              , evtInit.ForwardMode
                                                                                                              , evtInit.HomeLocation
                                                                                                              , evtInit.LastCollectedDigit
                                                                                                              , evtInit.LastTransferConnID
                                                                                                              , evtInit.Location
                                                                                                              , evtInit.LocationInfoType
                                                                                                              , evtInit.MakeCallType
                                                                                                              , evtInit.MonitorNextCallType
                                                                                                              , evtInit.NetworkCallID
                                                                                                              , evtInit.NetworkCallState
                                                                                                              , evtInit.NetworkDestDN
                                                                                                              , evtInit.NetworkDestState
                                                                                                              , evtInit.NetworkNodeID
                                                                                                              , evtInit.NetworkOrigDN
                                                                                                              , evtInit.NetworkPartyRole
                                                                                                              , evtInit.OtherDN
                                                                                                              , evtInit.OtherDNRole
                                                                                                              , evtInit.OtherQueue
                                                                                                              , evtInit.OtherTrunk
                                                                                                              , evtInit.Place
                                                                                                              , evtInit.PreviousConnID
                                                                                                              , evtInit.PrivateMsgID
                                                                                                              , evtInit.Reasons
                                                                                                              , evtInit.RemoteDN
                                                                                                              , evtInit.RegistrationCode
                                                                                                              , evtInit.RouteType
                                                                                                              , evtInit.ServerRole
                                                                                                              , evtInit.ServerVersion
                                                                                                              , evtInit.ServerXCapabilities
                                                                                                              , evtInit.SessionID
                                                                                                              , evtInit.ThirdPartyDN
                                                                                                              , evtInit.ThirdPartyDNRole
                                                                                                              , evtInit.ThirdPartyQueue
                                                                                                              , evtInit.ThirdPartyTrunk
                                                                                                              , evtInit.ThisDN
                                                                                                              , evtInit.ThisDNRole
                                                                                                              , queueKvp
                                                                                                              , evtInit.ThisTrunk
                                                                                                              , evtInit.Timeout
                                                                                                              , evtInit.TransferConnID
                                                                                                              , evtInit.TransferredNetworkCallID
                                                                                                              , evtInit.TransferredNetworkNodeID
                                                                                                              , evtInit.TreatmentParameters
                                                                                                              , evtInit.TreatmentType
                                                                                                              , evtInit.UserData
                                                                                                              , evtInit.UserEvent
                                                                                                              , evtInit.XReferenceID
                                                                                                              , evtInit.CallUuid
                                                                                                              , evtInit.NewCallUuid
                                                                                                              , evtInit.OriginalCallUuid
                                                                                                              , evtInit.PartyUuid
                                                                                                              , evtInit.RefCallUuid
                                                                                                              , evtInit.Reliability
                                                                                                              , evtInit.ServerStartTime
                                                                                                              , 0
                                                                                                              , (MediaType)mediaType
                                                                                                              , evtInit.LocalCallType
                                                                                                              , evtInit.PropagatedCallType
                                                                                                              , evtInit.SubscriptionID
                                                                                                              , evtInit.CallHistory
                                                                                                              , evtInit.Time
                                                                                             );
                                                                        break;
                                                                    }
                                                                // Declared after default, which C# allows. A code
                                                                // equal to kPartyStateHeld lands here, not in
                                                                // default.
                                                                case kPartyStateHeld:
                                                                    {
                                                                        msgEvt = EventHeld.Create(evtInit.AccessNumber
                                                                                                              , evtInit.AddressInfoStatus
                                                                                                              , evtInit.AddressInfoType
                                                                                                              , evtInit.AddressType
                                                                                                              , evtInit.AgentID
                                                                                                              , workMode
                                                                                                              , evtInit.ANI
                                                                                                              , evtInit.ApplicationName
                                                                                                              , evtInit.CallID
                                                                                                              , CallInfoType.PartiesQuery
                                                                                                              , evtInit.CallState
                                                                                                              , (CallType)callTypeKvp
                                                                                                              , evtInit.Capabilities
                                                                                                              , evtInit.Cause
                                                                                                              , evtInit.ClientID
                                                                                                              , evtInit.CollectedDigits
                                                                                                              , new ConnectionId(connIdKvp)
                                                                                                              , evtInit.CustomerID
                                                                                                              , evtInit.DNIS
                                                                                                              , evtInit.ErrorCode
                                                                                                              , evtInit.ErrorMessage
                                                                                                              , evtInit.Extensions
                                                                                                              , evtInit.FileHandle
                                                                                                              , evtInit.FirstTransferConnID
                                                                                                              , evtInit.ForwardMode
                                                                                                              , evtInit.HomeLocation
                                                                                                              , evtInit.LastCollectedDigit
                                                                                                              , evtInit.LastTransferConnID
                                                                                                              , evtInit.Location
                                                                                                              , evtInit.LocationInfoType
                                                                                                              , evtInit.MakeCallType
                                                                                                              , evtInit.MonitorNextCallType
                                                                                                              , evtInit.NetworkCallID
                                                                                                              , evtInit.NetworkCallState
                                                                                                              , evtInit.NetworkDestDN
                                                                                                              , evtInit.NetworkDestState
                                                                                                              , evtInit.NetworkNodeID
                                                                                                              , evtInit.NetworkOrigDN
                                                                                                              , evtInit.NetworkPartyRole
                                                                                                              , evtInit.OtherDN
                                                                                                              , evtInit.OtherDNRole
                                                                                                              , evtInit.OtherQueue
                                                                                                              , evtInit.OtherTrunk
                                                                                                              , evtInit.Place
                                                                                                              , evtInit.PreviousConnID
                                                                                                              , evtInit.PrivateMsgID
                                                                                                              , evtInit.Reasons
                                                                                                              , evtInit.RemoteDN
                                                                                                              , evtInit.RegistrationCode
                                                                                                              , evtInit.RouteType
                                                                                                              , evtInit.ServerRole
                                                                                                              , evtInit.ServerVersion
                                                                                                              , evtInit.ServerXCapabilities
                                                                                                              , evtInit.SessionID
                                                                                                              , evtInit.ThirdPartyDN
                                                                                                              , evtInit.ThirdPartyDNRole
                                                                                                              , evtInit.ThirdPartyQueue
                                                                                                              , evtInit.ThirdPartyTrunk
                                                                                                              , evtInit.ThisDN
                                                                                                              , evtInit.ThisDNRole
                                                                                                              , queueKvp
                                                                                                              , evtInit.ThisTrunk
                                                                                                              , evtInit.Timeout
                                                                                                              , evtInit.TransferConnID
                                                                                                              , evtInit.TransferredNetworkCallID
                                                                                                              , evtInit.TransferredNetworkNodeID
                                                                                                              , evtInit.TreatmentParameters
                                                                                                              , evtInit.TreatmentType
                                                                                                              , evtInit.UserData
                                                                                                              , evtInit.UserEvent
                                                                                                              , evtInit.XReferenceID
                                                                                                              , evtInit.CallUuid
                                                                                                              , evtInit.NewCallUuid
                                                                                                              , evtInit.OriginalCallUuid
                                                                                                              , evtInit.PartyUuid
                                                                                                              , evtInit.RefCallUuid
                                                                                                              , evtInit.Reliability
                                                                                                              , evtInit.ServerStartTime
                                                                                                              , 0
                                                                                                              , (MediaType)mediaType
                                                                                                              , evtInit.LocalCallType
                                                                                                              , evtInit.PropagatedCallType
                                                                                                              , evtInit.SubscriptionID
                                                                                                              , evtInit.CallHistory
                                                                                                              , evtInit.Time
                                                                                             );
                                                                        break;
                                                                    }
                                                            }
                                                            // CreateInteraction exists only on the concrete
                                                            // VoiceService, so the voice service must be that
                                                            // class here.
                                                            Torravan.Enterprise.Model.Protocol.MediaType mt = MediaHelper.GetMediaType((MediaType)mediaType);
                                                            // The cast is unchecked, so a different
                                                            // IVoiceService implementation makes it throw
                                                            // InvalidCastException, which Evaluate does not
                                                            // catch.
                                                            currentInteraction =
                                                                                    ((VoiceService)voiceService).CreateInteraction(arrayDevices, mt);
                                                            // A null result skips handling, saving and the query
                                                            // for this call, and the loop moves on to the next
                                                            // index.
                                                            if (null != currentInteraction)
                                                            {
                                                                // Without the subscribeable role, the new
                                                                // interaction is saved without the synthetic state
                                                                // applied.
                                                                ISubscribeable<EnvelopeRequest> eventSub = currentInteraction as ISubscribeable<EnvelopeRequest>;
                                                                // The interaction handles the synthetic state event
                                                                // before it is saved, so it is saved already in that
                                                                // state.
                                                                if (null != eventSub)
                                                                    eventSub.Handle(new Torravan.Enterprise.Core.Envelope.Envelope<IRequest>(
                                                                                    new Request(msgEvt, envelope.Body.Endpoint, envelope.Body.SourceUid, envelope.Body.SourceName),
                                                                                    new Torravan.Enterprise.Core.Envelope.Header(
                                                                                        new PayLoadContext(msgEvt, ContextStateType.Synchronous, ReasonTypes.None)
                                                                                        )));
                                                                if (null != clientChannel)
                                                                {
                                                                    // Channels are keyed by endpoint text. The channel
                                                                    // becomes active and the save comes before the
                                                                    // query, so the reply finds a stored interaction.
                                                                    if (!currentInteraction.Channels.ContainsKey(clientChannel.Endpoint != null ? clientChannel.Endpoint.ToString() : string.Empty)) currentInteraction.Channels.Add(clientChannel.Endpoint.ToString(), clientChannel);
                                                                    // Set even when the collection already held the
                                                                    // channel.
                                                                    currentInteraction.ActiveChannel = clientChannel;
                                                                    // Saved only after the channel is added and made
                                                                    // active, so the stored interaction carries both.
                                                                    voiceService.SaveInteraction(currentInteraction);
                                                                    // The request names the interaction's FQName and Id
                                                                    // as its source, alongside the channel's endpoint.
                                                                    clientChannel.Send(new Request(evtQueryCall, clientChannel.Endpoint, currentInteraction.FQName, currentInteraction.Id));
                                                                }
                                                                else
                                                                {
                                                                    // With no channel, the interaction is saved but no
                                                                    // call query can be sent.
                                                                    voiceService.SaveInteraction(currentInteraction);
                                                                }
                                                            }

                                                        }
                                                    }
                                                    else
                                                    {
                                                        // The interaction already exists: it is only
                                                        // re-queried, and no state event is injected.
                                                        if (null != clientChannel)
                                                        {
                                                            // Sent with the existing interaction's FQName and
                                                            // Id. Without a channel, an existing call gets no
                                                            // query.
                                                            clientChannel.Send(new Request(evtQueryCall, clientChannel.Endpoint, currentInteraction.FQName, currentInteraction.Id));
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // Reached for every registration, whatever its AddressType, so
                                    // events for other address types also pass on with false.
                                    m_EventAllowed = false;
                                    shouldWeTerminate = false;
                                }
                                break;
                            // Unhandled message IDs stop processing.
                            default:
                                // Any message ID not named above, for example a released or
                                // dialing event, ends here and stops processing.
                                m_EventAllowed = false;
                                shouldWeTerminate = true;
                                break;
                        }

                        // Only the party-info path sets both nextInteraction and EventAllowed. The
                        // publish also needs the service to have an event subscription.
                        if (null != nextInteraction)
                        {
                            // False after every path except a party-info event that passed the
                            // CallInfoType test.
                            if (m_EventAllowed)
                            {
                                // The service must also be an IBrokerSubscriber. With any other
                                // type, this explicit cast throws InvalidCastException.
                                if (null != ((IBrokerSubscriber<IEnvelope<IInteraction>>)voiceService).EventSubscription)
                                {
                                    // Pairs the saved copy with the header built after the save,
                                    // keyed by ConnID plus DN.
                                    var e = new Torravan.Enterprise.Core.Envelope.Envelope<IInteraction>(nextInteraction, header);
                                    ((IBrokerPublisher)voiceService).Publish(e);
                                }
                            }
                        }
                    }
                }
            }
            // True stops the chain: held events, unlisted IDs, party info of another CallInfoType,
            // and every early exit. False lets the chain continue.
            return shouldWeTerminate;
        }
        #endregion

        #region IShallowCopy<...> Members

        /// <summary>
        /// Memberwise copy that shares the logger and PST service with this instance.
        /// </summary>
        public IStrategy ShallowCopy()
        {
            // Copies every field, m_EventAllowed included, so the clone reports the source's last
            // outcome until its own Evaluate runs. Later changes to one instance's flags do not
            // affect the other.
            return this.MemberwiseClone() as IStrategy;
        }

        #endregion

        #region IDeepCopy<...> Members

        /// <summary>
        /// New instance with the same settings and PST service. The logger is left unset in the
        /// copy.
        /// </summary>
        public IStrategy DeepCopy()
        {
            // Passes the current EventAllowed, TargetStrategy, Enabled and Spawn, so the copy
            // starts with the flags the source has at this moment.
            var eact = new SyncInteractionServiceEventStrategy(Name, Description, ExitOnError, EventAllowed, TargetStrategy, Enabled, Spawn, m_pstService);
            return eact as IStrategy;
        }

        #endregion

    }
}
