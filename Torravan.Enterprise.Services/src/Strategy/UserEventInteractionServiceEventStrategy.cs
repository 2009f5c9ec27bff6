/*
 * Copies the user data carried by a user event into the voice interaction it refers to, then
 * reattaches that interaction to the server connection the event came from and republishes it.
 * Evaluate is the only working entry point. It takes the message from the envelope context and
 * accepts only user events with a positive reference id. It finds the interaction by connection id
 * and this DN, taking the connection id from the original distribute-user-event request when the
 * event lacks one. It then works on a shallow copy of the interaction: the copy handles the
 * envelope, gets the matching TServer channel as its active channel, is saved back to the voice
 * service's interaction domain and receives the PST service's possible actions. When the event was
 * accepted and the service has a subscription, the result is published in a new envelope whose
 * header is keyed by connection id plus DN.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Core.Commons;
using Torravan.Enterprise.Core.Envelope;
using Torravan.Enterprise.Exceptions;
using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Framework.StateMachine;
using Torravan.Enterprise.Interaction;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Services.Commons;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Processor;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Special;

namespace Torravan.Enterprise.Services.Strategy
{
    #region Devhint UserEventInteractionServiceEventStrategy
    /// <summary>
    /// Synchronize the call attached data with the user event data
    /// </summary>
    [Serializable]
    [EnterpriseStrategy("UserEventInteraction")]
    [EnterpriseCategory("Switch")]
    [EnterpriseCategory("G3")]
    public class UserEventInteractionServiceEventStrategy : IStrategy
    {
        #region Keys for KeyValueCollection
        /// <summary>
        /// Message property names; the connection id and this DN together locate the target
        /// interaction and form the header key.
        /// </summary>
        private const string kConnId = "ConnID";
        private const string kTransferConnID = "TransferConnID";
        private const string kPreviousConnID = "PreviousConnID";
        private const string kThisDN = "ThisDN";
        private const string kThirdPartyDN = "ThirdPartyDN";
        private const string kCallState = "CallState";
        private const string kMediaType = "MediaType";
        #endregion

        private string m_name;
        private string m_description;
        /// <summary>
        /// Only set by constructors; Evaluate never changes it.
        /// </summary>
        private bool m_ExitOnError;
        private StrategyType m_type = StrategyType.None;
        private bool m_Enabled = true;
        /// <summary>
        /// Starts true, but Evaluate clears it on every call and sets it again only for an accepted
        /// user event, so after a call it tells whether that event was accepted for publishing;
        /// ShallowCopy and DeepCopy carry the last value.
        /// </summary>
        private bool m_EventAllowed = true;
        private bool m_Spawn = false;
        /// <summary>
        /// Excluded from serialization and assigned only by the public constructors, so instances
        /// from DeepCopy or deserialization have a null logger, and every logging call checks for
        /// null.
        /// </summary>
        [NonSerialized]
        private ILogger m_log = null;

        public UserEventInteractionServiceEventStrategy(string name, string description)
        {
            m_name = name;
            m_description = description;
            m_log = ELogger.esdkLog;
        }

        public UserEventInteractionServiceEventStrategy(string name, string description, Boolean ExitOnError)
        {
            m_name = name;
            m_description = description;
            m_ExitOnError = ExitOnError;
            m_log = ELogger.esdkLog;
        }

        /// <summary>
        /// Used by DeepCopy to carry over every setting; it does not assign the logger.
        /// </summary>
        private UserEventInteractionServiceEventStrategy(string name, string description, 
            Boolean exitOnError, 
            Boolean eventAllowed, 
            StrategyType type, 
            Boolean enabled,
            Boolean spawn)
        {
            m_name = name;
            m_description = description;
            m_ExitOnError = exitOnError;
            m_EventAllowed = eventAllowed;
            m_type = type;
            m_Enabled = enabled;
            m_Spawn = spawn;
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

        /// <summary>
        /// Always reports Initial; apart from EventAllowed this strategy keeps no state between
        /// events.
        /// </summary>
        public StrategyStateType State
        {
            get { return StrategyStateType.Initial; }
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
            // Stays true on every path, so the state machine is always told to keep managing the
            // event.
            Boolean strategyManaged = true;
            IHeader header = null;
            IInteraction interaction = null;

            IEnvelope<IRequest> envelope = data as IEnvelope<IRequest>;
            // A missing envelope yields a null message; the error is logged but processing
            // continues, and without a message no case runs, so no user data is copied and
            // EventAllowed stays false.
            IMessage msg = (null != envelope) ? envelope.Header.CurrentContext.msg : null;

            m_EventAllowed = false;
            if (null == envelope)
            {
                if (null != m_log)
                {
                    m_log.Error(String.Format(CultureInfo.InvariantCulture,
                        "Voice strategy '{0}' Envelope is not defined !",
                        Name));
                }
            }

            // The item must be the voice service; below it is also used as a service provider, an
            // interaction domain and an IService.
            IVoiceService voiceIxnService = item as IVoiceService;
            if (null != voiceIxnService)
            {
                // Both values come from message properties and may be null; a missing connection
                // id is recovered from the request body further down.
                String sid = Helper.GetPropertyAsString(kConnId, msg);
                String dn = Helper.GetPropertyAsString(kThisDN, msg);
                string key = null;

                IEnterpriseServiceProvider serviceProvider = item as IEnterpriseServiceProvider;
                if (null != serviceProvider)
                {
                    IPayLoadContext context = null;
                    IInteraction[] interactions = null;
                    IInteraction backupData = null;

                    if (null != msg)
                    {
                        if (null != m_log)
                        {
                            m_log.Debug(String.Format("Voice strategy '{0}' Processing msg [Name] {1} [EndPoint] {2}",
                                Name,
                                msg.Name, (null!=msg.Endpoint ? msg.Endpoint.ToString() : "?")));
                        }

                        switch (msg.Id)
                        {

                            case  EventUserEvent.MessageId:

                                // A reference id of zero or less leaves EventAllowed false and the
                                // interaction null, so nothing is copied, saved or published.
                                int referenceId = Helper.GetReferenceId(msg);

                                if (referenceId > 0)
                                {
                                    // Without a connection id on the event, the ConnID of the
                                    // RequestDistributeUserEvent in the envelope body is used, but
                                    // only when that request's reference id matches; an event with
                                    // reference id 7 only borrows the ConnID of a request whose
                                    // ReferenceID is 7.
                                    if (null == sid)
                                    {
                                        if (null != envelope.Body)
                                        {
                                            RequestDistributeUserEvent request = envelope.Body.Msg as RequestDistributeUserEvent;

                                            if (null != request)
                                            {
                                                if (referenceId == request.ReferenceID)
                                                {
                                                    if (null != request.UserEvent)
                                                    {
                                                        if (null != request.UserEvent.ConnID)
                                                        {
                                                            sid = request.UserEvent.ConnID.ToString();
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // The header key is the connection id followed by the DN;
                                    // connection id 00A1 and DN 5001 give 00A15001, and a null
                                    // part adds nothing to the string.
                                    key = sid + dn;                                    

                                    // Without a connection id no lookup is made; the candidate
                                    // list and the DN are passed to Utils.GetTargetInteraction to
                                    // choose the target interaction.
                                    interactions = (null != sid) ? ((IInteractionDomain)voiceIxnService).GetInteractions(sid) : null;
                                    interaction = Utils.GetTargetInteraction(interactions, dn);

                                    if (null != interaction)
                                    {
                                        #region Add User Data of the Event
                                        // Each user data entry is handled by the runtime type of
                                        // its value: strings, ints and byte arrays are written
                                        // into the interaction's UserData under the same key,
                                        // while nested collections and any other type are only
                                        // logged and not copied.
                                        KeyValueCollection kv = msg["UserData"] as KeyValueCollection;

                                        if (null != kv)
                                        {
                                            IEnumerator enumerator = kv.GetEnumerator();

                                            while (enumerator.MoveNext())
                                            {

                                                // The enumerator yields the entry keys, which are
                                                // then used to read each value through the typed
                                                // getters.
                                                string keyValue = enumerator.Current as string;

                                                Type objType = kv.Get(keyValue).GetType();

                                                if (typeof(string) == objType)
                                                {
                                                    if (null != m_log)
                                                    {
                                                        string dbg = KeyValuePrinter.DefaultPrinter.ToString(keyValue, kv.GetAsString(keyValue));
                                                        m_log.Debug(String.Format(CultureInfo.InvariantCulture, "key / Value = {0}", dbg));
                                                    }

                                                    interaction.Data["UserData"].SetElement(keyValue, kv.GetAsString(keyValue));
                                                }
                                                else if (typeof(int) == objType)
                                                {
                                                    if (null != m_log)
                                                    {
                                                        string dbg = KeyValuePrinter.DefaultPrinter.ToString(keyValue, kv.GetAsInt(keyValue));
                                                        m_log.Debug(String.Format(CultureInfo.InvariantCulture, "key / Value = {0}", dbg));
                                                    }
                                                    interaction.Data["UserData"].SetElement(keyValue, kv.GetAsInt(keyValue));
                                                }
                                                else if (typeof(KeyValueCollection) == objType)
                                                {
                                                    if (null != m_log)
                                                    {
                                                        m_log.Debug(String.Format(CultureInfo.InvariantCulture, "key={0}", keyValue));
                                                    }
                                                }
                                                else if (typeof(byte[]) == objType)
                                                {
                                                    if (null != m_log)
                                                    {
                                                        string dbg = KeyValuePrinter.DefaultPrinter.ToString(keyValue, kv.GetAsBinary(keyValue));
                                                        m_log.Debug(String.Format(CultureInfo.InvariantCulture, "key / Value = {0}", dbg));
                                                    }

                                                    interaction.Data["UserData"].SetElement(keyValue, kv.GetAsBinary(keyValue));
                                                }
                                                else
                                                {
                                                    if (null != m_log)
                                                    {
                                                        m_log.Debug("Type of data ('" + objType.ToString() + "') not handled");
                                                    }
                                                }
                                            }
                                        }
                                        #endregion
                                        // The reason records whether data was copied into an
                                        // interaction (DataProcessed) or no target interaction was
                                        // found (None); the context goes into the published header
                                        // either way.
                                        context = new PayLoadContext(msg, ContextStateType.Init, ReasonTypes.DataProcessed);
                                    }
                                    else
                                    {
                                        context = new PayLoadContext(msg, ContextStateType.Init, ReasonTypes.None);
                                    }

                                    // Any user event with a positive reference id is accepted for
                                    // publishing, whether or not an interaction was found.
                                    m_EventAllowed = true;
                                }
                                break;
                            default:
                                // Every other message id is rejected, so nothing is published for
                                // it.
                                m_EventAllowed = false;
                                break;
                        }
                    }

                    // Channel attachment, saving and PST actions happen only when an interaction
                    // was found, and they act on a shallow copy rather than on the interaction
                    // first retrieved.
                    if (null != interaction)
                    {
                        #region Attach Interaction to Retrieve Active Channel
                        backupData = interaction.ShallowCopy();

                        if (null != backupData)
                        {
                            // If the copy can subscribe to envelopes, it handles the incoming
                            // envelope before its channels are set.
                            ISubscribeable<IEnvelope<IRequest>> subscriber = backupData as ISubscribeable<IEnvelope<IRequest>>;
                            if (null != subscriber)
                            {
                                subscriber.Handle(envelope);
                            }

                            #region Retrieve the channels
                            IClientChannel activeChannelRetrieved = null;
                            IClientChannel[] channelsRetrieved = null;

                            // Both services are resolved by name; if either is null no channel is
                            // looked up and the copy's active channel is set to null.
                            IDeviceService deviceService = serviceProvider.Resolve<IDeviceService>("deviceService");
                            IChannelService channelService = serviceProvider.Resolve<IChannelService>("channelService");

                            if ((null != channelService) && (null != deviceService))
                            {
                                // Candidates are TServer channels with a name and an endpoint
                                // equal to the URI of the message endpoint.
                                channelsRetrieved = channelService.ListChannels<TServerProtocol>().
                                    Where(c => !(c.Name == null || c.Endpoint == null || msg.Endpoint == null || !c.Endpoint.Equals(msg.Endpoint.Uri))).
                                    ToArray();
                                // The device lookup uses the message's CustomerID as the tenant
                                // and falls back to Resources when it is absent.
                                String tenant = "Resources";
                                if ((msg != null) && (msg["CustomerID"] != null))
                                {
                                    tenant = (string)msg["CustomerID"];
                                }
                                try
                                {
                                    // Prefers the first candidate channel on which the DN is a
                                    // known device for that tenant; with no candidates the active
                                    // channel is null.
                                    activeChannelRetrieved = channelsRetrieved.Count() > 0 ?
                                        channelsRetrieved.First(c => { return !(deviceService.GetDevice(dn, tenant, c.Name) == null); })
                                        : null;
                                }
                                catch (ArgumentNullException ex)
                                {
                                    if (null != m_log)
                                    {
                                        m_log.Info(String.Format("Cannot retrieve channel from Event {0} [Exception] {1}",
                                            msg.Name, ex.Message));
                                    }
                                    // When the lookup throws ArgumentNullException, the first
                                    // candidate channel, if any, becomes the active one.
                                    activeChannelRetrieved = (null != channelsRetrieved && channelsRetrieved.Count() > 0) ? channelsRetrieved[0] : null;
                                }
                                catch (InvalidOperationException ex)
                                {
                                    if (null != m_log)
                                    {
                                        m_log.Info(String.Format("Cannot identify channel from [Device] {0} [Tenant] {1} Event {2} [Exception] {3}",
                                            (dn != null ? dn : "?"), tenant, 
                                            msg.Name, ex.Message));
                                    }
                                    // First throws InvalidOperationException, for example when no
                                    // candidate knows the device, and the first candidate channel
                                    // is then used instead.
                                    activeChannelRetrieved = (null != channelsRetrieved && channelsRetrieved.Count() > 0) ? channelsRetrieved[0] : null;
                                }
                            }

                            if (null != activeChannelRetrieved)
                            {
                                // Channels are keyed by endpoint text; an existing entry for the
                                // same endpoint is kept rather than replaced.
                                if(!backupData.Channels.ContainsKey(activeChannelRetrieved.Endpoint.ToString()))
                                {
                                    backupData.Channels.Add(activeChannelRetrieved.Endpoint.ToString(), activeChannelRetrieved);
                                }
                            }

                            // Assigned even when null, so a failed lookup clears any active
                            // channel the copy had.
                            backupData.ActiveChannel = activeChannelRetrieved;
                            #endregion

                            ((IInteractionDomain)voiceIxnService).SaveInteraction(backupData);

                            // The copy has already been saved at this point; the PST service is
                            // optional, and a Unity resolution failure leaves it null so no action
                            // transitions are set.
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
                                // The possible actions are computed for the copy and stored on it
                                // after it has been saved.
                                bool[] actionPossible = pstService.ArePossible(backupData);
                                ((Torravan.Enterprise.Interaction.Interaction)backupData).SetActionsTransitions(actionPossible);
                            }
                        }
                        #endregion
                    }

                    // Publishing needs both an accepted event and a non-null subscription on the
                    // voice service.
                    if (true == EventAllowed)
                    {
                        if (null != voiceIxnService.EventSubscription)
                        {
                            // The header combines the connection id plus DN key, the context built
                            // from the event, the item's service name and FQName, and the incoming
                            // envelope's correlator data.
                            header = StrategyHelper.getHeader(serviceProvider,
                                                              key,
                                                              context,
                                                              ((IService)(object)item).ServiceName,
                                                              ((IService)(object)item).FQName,
                                                              envelope.Header.CorrelatorData
                                );

                            // The new envelope carries the updated copy, or null when no
                            // interaction was found for the accepted event.
                            IEnvelope<IInteraction> newEnvelope =
                                new Envelope<IInteraction>(backupData, header);

                            voiceIxnService.Publish(newEnvelope);
                        }
                    }
                }
            }
            return strategyManaged;
        }

        /// <summary>
        /// MemberwiseClone copies the value fields, including the last EventAllowed result, and
        /// shares the logger reference.
        /// </summary>
        public IStrategy ShallowCopy()
        {
            return MemberwiseClone() as IStrategy;
        }

        /// <summary>
        /// Passes the current EventAllowed value along, so the copy starts with the result of the
        /// last evaluation.
        /// </summary>
        public IStrategy DeepCopy()
        {
            return new UserEventInteractionServiceEventStrategy(
                Name, 
                Description,
                ExitOnError,
                EventAllowed,
                TargetStrategy,
                Enabled,
                Spawn);
        }
        #endregion
    }
    #endregion
}
