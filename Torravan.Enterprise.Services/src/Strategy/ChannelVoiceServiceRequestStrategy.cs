/*
 * Sends the message of a request over a TServer client channel. Evaluate acts only when the
 * channel's protocol description names TSERVER, ignoring case. On an opened channel it sends the
 * request through the protocol's output channel and returns false to stop further evaluation. A
 * closed channel only logs, and non-TServer channels pass through with true. State and Reasons are
 * constants, so no per-evaluation state is kept.
 */
using System;

using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Platform.Commons.Protocols;

using Torravan.Enterprise.Core.Commons;
using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Model.Interaction;
using System.Globalization;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Enterprise.Services.Strategy
{
    /// <summary>
    /// Channel send request strategy
    /// </summary>
    [Serializable]
    [EnterpriseCategory("TServer voice")]
    [EnterpriseStrategy("Channel send request strategy")]
    public class ChannelVoiceServiceRequestStrategy : IStrategy, IShallowCopy<IStrategy>, IDeepCopy<IStrategy>
    {
        /// <summary>
        /// Fixed at construction; DeepCopy passes it to the new instance.
        /// </summary>
        readonly String m_name;
        String m_description;

        /// <summary>
        /// Chains to the three-argument constructor with a null description and ExitOnError true.
        /// </summary>
        public ChannelVoiceServiceRequestStrategy(String name)
            : this(name, null)
        {
        }
        public ChannelVoiceServiceRequestStrategy(String name, String description)
            : this(name, description, true)
        {
        }

        #region Implementation of IStrategy
        /// <summary>
        /// This initializer is overwritten by every constructor.
        /// </summary>
        private bool m_ExitOnError = true;
        /// <summary>
        /// Attach by default; only the copy constructor can set another value.
        /// </summary>
        StrategyType m_type = StrategyType.Attach;

        private bool m_Enabled = true;
        private bool m_EventAllowed = true;
        private bool possibleAllowed = false;
        private bool m_Spawn;
        /// <summary>
        /// Set only by the public three-argument constructor, so DeepCopy copies and deserialized
        /// instances have no logger; each use checks for null.
        /// </summary>
        [NonSerialized]
        private Platform.Commons.Logging.ILogger m_log;


        public ChannelVoiceServiceRequestStrategy(String name, String description, bool ExitOnError)
        {
            m_name = name;
            m_description = description;
            m_ExitOnError = ExitOnError;
            m_log = ELogger.esdkLog;
        }

        /// <summary>
        /// Used by DeepCopy; it leaves the logger unassigned.
        /// </summary>
        private ChannelVoiceServiceRequestStrategy(String name, String description, bool exitOnError,
                                    bool eventAllowed, StrategyType type,
                                    bool enabled, bool spawn)
        {
            m_name = name;
            m_description = description;
            m_ExitOnError = exitOnError;
            m_EventAllowed = eventAllowed;
            m_type = type;
            m_Enabled = enabled;
            m_Spawn = spawn;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public String Name
        {
            get { return m_name; }
        }
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public String Description
        {
            get { return m_description; }
            set { m_description = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="IStrategy"/> should exit on failure.
        /// </summary>
        /// <value><c>true</c> if exit on failure; otherwise, <c>false</c>.</value>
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
        /// Always Good, and Reasons is always Undifined, whatever Evaluate did.
        /// </summary>
        public StrategyStateType State
        {
            get { return StrategyStateType.Good; }
        }

        public ReasonTypes Reasons
        {
            get { return ReasonTypes.Undifined; }
        }


        /// <summary>
        /// Evaluate
        /// </summary>
        /// <typeparam name="D">Type of data to evaluate this strategy</typeparam>
        /// <typeparam name="T">Type of item to evaluate this startegy</typeparam>
        /// <param name="data">Data to evaluate</param>
        /// <param name="item">Item to evaluate</param>
        /// <returns>true - continue evaluation, false - stop evaluation</returns>
        public bool Evaluate<D, T>(D data, T item)
        {
            // True lets other strategies continue; it stays true for null channels and non-TServer
            // channels.
            bool bResult = true;
            IClientChannel channel = item as IClientChannel;
            IRequest req = data as IRequest;
            // The protocol name is upper-cased with the invariant culture, so "tserver" and
            // "TServer" both match.
            if (channel != null &&
                (channel.Protocol as IProtocolDescriptionSupport).ProtocolDescription.ProtocolName.ToUpperInvariant()
                == "TSERVER")
            {
                if (req != null)
                {
                    // On a channel that is not opened, a warning naming the lost message is logged
                    // and true is returned, so nothing is sent and evaluation continues.
                    if ((channel.Protocol as IAsyncChannel).State != ChannelState.Opened)
                    {
                        if (m_log != null)
                        {
                            m_log.Warn(String.Format(CultureInfo.InvariantCulture,
                                    "[Strategy] {0} channel [Name] {1} [Uri] {2} is closed [Msg] '{3}' lost",
                                    Name, channel.Name, (channel.Endpoint != null ? channel.Endpoint.ToString() : "?"),
                                    (req.Msg != null ? req.Msg.Name : "?")));
                        }
                        return bResult;
                    }
                    (channel.Protocol as IOutputChannel).Send(req.Msg);
                    if (m_log != null)
                    {
                        m_log.Debug(String.Format("Sending request [Id] {0} Msg [Name] {1} Channel [Name] {2} [Uri] {3}",
                                req.RequestId, req.Msg.Name, channel.Name, channel.Endpoint.ToString()));
                    }
                }
                else
                {
                    // A TServer channel with no IRequest logs an error and still returns false.
                    if (m_log != null)
                    {
                        m_log.Error(String.Format("channel [Name] {0} [Uri] {1} No request object defined. Ignoring",
                            channel.Name, channel.Endpoint.ToString()));
                    }
                }
                // Reached after a send or a missing request; false stops further strategies from
                // handling this channel.
                bResult = false;
            }
            return bResult;
        }
        #endregion


        #region Copy

        /// <summary>
        /// MemberwiseClone also copies the logger reference, unlike DeepCopy.
        /// </summary>
        public IStrategy ShallowCopy()
        {
            return MemberwiseClone() as IStrategy;
        }

        /// <summary>
        /// Builds through the private constructor, so the copy keeps settings but has no logger.
        /// </summary>
        public IStrategy DeepCopy()
        {
            return new ChannelVoiceServiceRequestStrategy(Name, Description, ExitOnError, EventAllowed,
                                            TargetStrategy, Enabled, Spawn);
        }

        #endregion
    }
}
