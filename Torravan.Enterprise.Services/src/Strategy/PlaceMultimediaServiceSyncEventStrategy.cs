/*
 * Gates request envelopes for a device on the state of a shared client channel, and drives the
 * device's registration and media setup on that channel. Evaluate casts its arguments to an
 * IEnvelope<IRequest> and an IDevice and passes them to ProcessMsgDevice, which chooses a path
 * from the envelope's current context. If the context has neither a message nor a raw request, it
 * either starts registration on a new thread while the channel is opened, or marks the device out
 * of service and passes the envelope on when the channel is not opened. If a message answers a
 * matching request, it adds the group's active media devices. EventAllowed and Reasons are
 * instance fields that each call may rewrite, so they reflect the most recent evaluation only.
 */
using System;
using System.Globalization;
using System.Threading;

using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;

using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Core.Commons;
using Torravan.Enterprise.Core.Envelope;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Strategy;

namespace Torravan.Enterprise.Services.Strategy
{
    /// <summary>
    /// <c>PlaceMultimediaServiceSyncEventStrategy</c> class.
    /// </summary>
    [ Serializable ]
    [ EnterpriseStrategy("Channel mgmt") ]
    [ EnterpriseCategory("InteractionServer")]
    public class PlaceMultimediaServiceSyncEventStrategy : IStrategy, IShallowCopy<IStrategy>, IDeepCopy<IStrategy>
    {
        /// <summary>
        /// Compared with msg.Id and rawReq.Id in ProcessMsgDevice; only this pair of ids leads to
        /// AddMedia calls.
        /// </summary>
        private const int EventRegisteredId = 125;
        private const int RequestRegisterAddressId = 135;

        private readonly string m_name;
        private string m_description;
        private bool m_ExitOnError;
        private bool m_Spawn;
        private StrategyType m_type = StrategyType.Inbound;
        private bool m_Enabled = true;
        /// <summary>
        /// Starts false. ProcessMsgDevice sets it false when it starts registration and true when
        /// the channel is not opened, and leaves it unchanged on every other path, so a value can
        /// carry over from an earlier call.
        /// </summary>
        private bool m_EventAllowed = false;
        private bool possibleAllowed = false;
        /// <summary>
        /// Reset to None at the start of each ProcessMsgDevice call; only the channel-not-opened
        /// path adds RemoteState to it.
        /// </summary>
        private ReasonTypes m_reason = ReasonTypes.None;

        /// <summary>
        /// ShallowCopy and DeepCopy both give the copy this same channel reference, so all copies
        /// observe one channel state.
        /// </summary>
        private IClientChannel m_channel;
        /// <summary>
        /// Not serialized and not set by the private constructor, so it is null after
        /// deserialization or after DeepCopy; each logging call checks it before use.
        /// </summary>
        [ NonSerialized ] private ILogger m_log;

        #region Constructor
        /// <summary>
        /// Chains to the three-argument constructor with a null description, which chains on with
        /// ExitOnError set to true.
        /// </summary>
        public PlaceMultimediaServiceSyncEventStrategy(string name, IClientChannel channel)
            : this(name, null, channel)
        {}

        public PlaceMultimediaServiceSyncEventStrategy(string name, string description, IClientChannel channel)
            : this(name, description, true, channel)
        {}

        /// <summary>
        /// <c>constructor</c> method.
        /// </summary>
        /// <param name="name">Strategy name.</param>
        /// <param name="description">Strategy description.</param>
        /// <param name="ExitOnError">Sets whether the statrtegy should be stoppped as an error occurs.</param>
        public PlaceMultimediaServiceSyncEventStrategy(string name, string description, bool ExitOnError, IClientChannel channel)
        {
            m_name = name;
            m_description = description;
            m_ExitOnError = ExitOnError;
            m_channel = channel;
            // Only the public constructors attach the logger.
            m_log = ELogger.esdkLog;
        }

        /// <summary>
        /// <c>constructor</c> method.
        /// </summary>
        /// <param name="name">Strategy name.</param>
        /// <param name="description">Strategy description.</param>
        /// <param name="exitOnError">Sets whether the statrtegy should be stoppped as an error occurs.</param>
        /// <param name="eventAllowed">Sets whether the strategy allow telephony event propagation.</param>
        /// <param name="type">Sets the targeted strategy.</param>
        /// <param name="enabled">Sets whether the strategy is evaluated or not.</param>
        private PlaceMultimediaServiceSyncEventStrategy(string name, string description, bool exitOnError, bool eventAllowed, StrategyType type, bool enabled, bool spawn, IClientChannel channel)
        {
            m_name = name;
            m_description = description;
            m_ExitOnError = exitOnError;
            m_EventAllowed = eventAllowed;
            m_type = type;
            m_Enabled = enabled;
            m_Spawn = spawn;
            m_channel = channel;
        }

        #endregion

        #region IStrategy implementation
        /// <summary>
        /// <see cref="IStrategy.Name"/>
        /// </summary>
        public string Name
        {
            get { return (m_name); }
        }

        /// <summary>
        /// <see cref="IStrategy.Description"/>
        /// </summary>
        public string Description
        {
            get { return (m_description); }
            set { m_description = value; }
        }

        /// <summary>
        /// <see cref="IStrategy.ExitOnError"/>
        /// </summary>
        public bool ExitOnError
        {
            get { return (m_ExitOnError); }
        }

        /// <summary>
        /// <see cref="IStrategy.Enabled"/>
        /// </summary>
        public bool Enabled
        {
            get { return (m_Enabled); }
            set { m_Enabled = value; }
        }

        /// <summary>
        /// <see cref="IStrategy.EventAllowed"/>
        /// </summary>
        public bool EventAllowed
        {
            get { return (m_EventAllowed); }
        }

        /// <summary>
        /// <see cref="IStrategy.TargetStrategy"/>
        /// </summary>
        public StrategyType TargetStrategy
        {
            get { return (m_type); }
        }

        /// <summary>
        /// <see cref="IStrategy.Spawn"/>
        /// </summary>
        public bool Spawn
        {
            get { return (m_Spawn); }
            set { m_Spawn = value; }
        }

        /// <summary>
        /// <see cref="IStrategy.State"/>
        /// </summary>
        public StrategyStateType State
        {
            get { return (StrategyStateType.None); }
        }

        /// <summary>
        /// <see cref="IStrategy.Reasons"/>
        /// </summary>
        public ReasonTypes Reasons
        {
            get { return (m_reason); }
        }

        /// <summary>
        /// <see cref="IStrategy.Evaluate"/>
        /// </summary>
        /// <typeparam name="D">Data object type. </typeparam>
        /// <typeparam name="T">Object subject type. </typeparam>
        public bool Evaluate<D, T>(D data, T item)
        {
            // Arguments of another type become null through as instead of throwing; a null
            // envelope makes ProcessMsgDevice return true with only the reason cleared.
            bool ret = true;
            IEnvelope<IRequest> reqEnv = data as IEnvelope<IRequest>;
            IDevice device = item as IDevice;
            ret = ProcessMsgDevice(device, reqEnv);
            return ret;
        }

        /// <summary>
        /// Returns false only when the context carries neither a message nor a raw request,
        /// whichever branch runs after that; every other path, including a missing envelope or
        /// header, returns true.
        /// </summary>
        private bool ProcessMsgDevice(IDevice d, IEnvelope<IRequest> envelope)
        {
            var ret = true;
            m_reason = ReasonTypes.None;

            if (envelope != null)
            {
                if (envelope.Header != null)
                {
                    // A missing CurrentContext makes both values null, which selects the
                    // registration or out-of-service path below.
                    IMessage msg = envelope.Header.CurrentContext != null ? envelope.Header.CurrentContext.msg : null;
                    IMessage rawReq = envelope.Header.CurrentContext != null ? envelope.Header.CurrentContext.RawRequest : null;

                    if (msg == null)
                    {
                        if (rawReq == null)
                        {
                            if (m_channel.State == ChannelState.Opened)
                            {
                                // The explicit cast throws InvalidCastException if the channel
                                // does not implement IContextable.
                                int proxyid = ((IContextable)m_channel).ClientId;
                                // A negative channel client id starts no registration and leaves
                                // EventAllowed unchanged, but the method still returns false.
                                if (proxyid >= 0)
                                {
                                    if (m_channel != null)
                                    {
                                        if (m_log != null) m_log.Debug(string.Format(CultureInfo.InvariantCulture, "Multimedia strategy '{0}' Requesting device '{1}' to register on channel [Name] {2} [uri] {3}", this.Name, d.Name, m_channel != null ? m_channel.Name : "?", m_channel != null ? m_channel.Endpoint.ToString() : "?"));
                                        // move the registration asynchonous
                                        new Thread(() => StrategyHelper.RegisterAgentApplication(d, m_channel)).Start();
                                        // Set as soon as the thread starts, without waiting for
                                        // registration to finish; the lambda reads the m_channel
                                        // field when the thread runs, not when it is created.
                                        m_EventAllowed = false;
                                    }
                                }
                            }
                            else
                            {
                                // The channel is not opened: let the event through and have the
                                // device's controller handle an out-of-service event.
                                m_EventAllowed = true;
                                IController ctrl = d.Controller as IController;
                                if (ctrl != null)
                                    ctrl.HandleEvent("EvtOutOfService");

                                // Recorded both in Reasons and in the exit context published
                                // below.
                                m_reason |= ReasonTypes.RemoteState;

                                // Sets the device's client id to -1, which is the value the
                                // message-path log line prints for it afterwards.
                                if (d is IContextable)
                                    ((IContextable)d).ClientId = -1;

                                // Each group member that subscribes to request envelopes receives
                                // this same envelope; a null array skips the loop.
                                IDevice[] temp = DeviceHelper.GetGroupOfDevices(d.Group);
                                if (temp != null)
                                {
                                    foreach (IDevice m in temp)
                                    {
                                        ISubscribeable<IEnvelope<IRequest>> sub = m as ISubscribeable<IEnvelope<IRequest>>;
                                        if (sub != null)
                                        {
                                            sub.Handle(envelope);
                                        }
                                    }
                                }

                                // msg and rawReq are both null on this path, so the published
                                // context carries only the Exit state and the RemoteState reason.
                                IPublishable<IEnvelope<IDevice>> publishable = d as IPublishable<IEnvelope<IDevice>>;
                                if (publishable != null)
                                {
                                    IPayLoadContext ctx = new PayLoadContext(msg, rawReq, ContextStateType.Exit, m_reason);
                                    // The cast to the concrete Envelope<IRequest> throws if the
                                    // envelope is another IEnvelope implementation; the new header
                                    // keeps the incoming correlator data.
                                    IEnvelope<IDevice> envlp = new Envelope<IDevice>(((Envelope<IRequest>)envelope).request, d, new Header(ctx, d.Name, d.FQName, envelope.Header.CorrelatorData));

                                    publishable.Publish(envlp);
                                }
                            }

                            ret = false;
                        }
                    }
                    else
                    {
                        // A device that does not implement IContextable is logged with "?" as its
                        // proxy id.
                        if (m_log != null) m_log.Debug(string.Format(CultureInfo.InvariantCulture, "Multimedia strategy '{0}' [ProxyId] {1} Processing msg [Name] {2} [EndPoint] {3}", this.Name, (d is IContextable) ? ((IContextable)d).ClientId.ToString(CultureInfo.InvariantCulture) : "?", msg.Name, msg.Endpoint != null ? msg.Endpoint.ToString() : "?" ) );

                        // If there is no raw request, the message is only logged and the method
                        // returns true.
                        if (rawReq != null)
                        {
                            // Example: msg.Id 125 with rawReq.Id 135 reaches AddMedia. msg.Id 125
                            // with any other raw request id, or any other msg.Id, does nothing
                            // beyond the log line.
                            switch (msg.Id)
                            {
                                case EventRegisteredId:
                                {
                                    switch (rawReq.Id)
                                    {
                                        case RequestRegisterAddressId:

                                            // Only group members whose State is On are added, each
                                            // one passed together with d and m_channel; a null or
                                            // empty group adds nothing.
                                            if ((d.Group != null) && (d.Group.Count > 0))
                                            {
                                                foreach(IDevice mediaDevice in d.Group.Values)
                                                {
                                                    if(mediaDevice.State == DeviceStateType.On)
                                                        StrategyHelper.AddMedia(d, mediaDevice, m_channel);
                                                }
                                            }
                                              
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                    }
                }                    
            }
            return ret;
        }

        #endregion

        #region IShallowCopy<IStrategy> Members

        /// <summary>
        /// <see cref="IStrategy.ShallowCopy"/>
        /// </summary>
        public IStrategy ShallowCopy()
        {
            // MemberwiseClone also copies m_reason, m_log and the channel reference, so the clone
            // starts with this instance's last reason.
            return this.MemberwiseClone() as IStrategy;
        }

        #endregion

        #region IDeepCopy<IStrategy> Members

        /// <summary>
        /// <see cref="IStrategy.DeepCopy"/>
        /// </summary>
        public IStrategy DeepCopy()
        {
            // Settings are read through the properties and the same channel is passed on; m_reason
            // starts again at None and m_log is left null.
            return new PlaceMultimediaServiceSyncEventStrategy(this.Name, this.Description, this.ExitOnError, this.EventAllowed, this.TargetStrategy, this.Enabled, this.Spawn, this.m_channel);
        }
        #endregion
    }
}
