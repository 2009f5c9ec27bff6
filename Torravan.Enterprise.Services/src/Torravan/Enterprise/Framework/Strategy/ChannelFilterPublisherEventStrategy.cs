/*
 * Filter that accepts an interaction envelope only when the endpoint Uri of its current message
 * equals the endpoint of the client channel given at construction. Evaluate ignores its data
 * argument and returns false as soon as any link in the chain is missing. State and Reasons are
 * always None, so evaluations leave no history on the instance.
 */
using System;

using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Platform.Commons.Protocols;
using Torravan.Enterprise.Model.Channel;

namespace Torravan.Enterprise.Framework.Strategy
{
    [Serializable]
    public class ChannelFilterPublisherEventStrategy : IStrategy, IShallowCopy<IStrategy>, IDeepCopy<IStrategy>
    {
        private string m_name;
        private string m_description;
        private bool m_ExitOnError;
        private StrategyType m_type = StrategyType.Read;
        private bool m_Enabled = true;
        private bool m_EventAllowed;
        private bool m_Spawn;
        /// <summary>
        /// DeepCopy passes this same reference on, so a deep copy filters against the same channel
        /// object.
        /// </summary>
        private IClientChannel m_channel;

        /// <summary>
        /// Description stays null, and ExitOnError, EventAllowed and Spawn stay false. The target
        /// type defaults to Read.
        /// </summary>
        public ChannelFilterPublisherEventStrategy(string name, IClientChannel channel)
        {
            m_name = name;
            m_channel = channel;
        }

        private ChannelFilterPublisherEventStrategy(string name, string description, bool exitOnError, bool eventAllowed,
            StrategyType type, bool enabled, bool spawn, IClientChannel channel)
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

        public string Name
        {
            get { return m_name; }
        }

        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }

        public bool EventAllowed
        {
            get { return m_EventAllowed; }
        }

        public bool ExitOnError
        {
            get { return m_ExitOnError; }
        }

        public StrategyType TargetStrategy
        {
            get { return m_type; }
        }

        public StrategyStateType State
        {
            get { return StrategyStateType.None; }
        }

        public ReasonTypes Reasons
        {
            get { return ReasonTypes.None; }
        }

        public bool Enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool Spawn
        {
            get { return m_Spawn; }
            set { m_Spawn = value; }
        }

        /// <summary>
        /// Only item is inspected. An item that is not an IEnvelope&lt;IInteraction&gt;, a null
        /// channel or a channel without an endpoint all give false.
        /// </summary>
        public bool Evaluate<D, T>(D data, T item)
        {
            bool result = false;

            IEnvelope<IInteraction> envelope = item as IEnvelope<IInteraction>;
            if (envelope == null)
                return result;
            if (m_channel == null)
                return result;
            if (m_channel.Endpoint == null)
                return result;

            // Each nested check guards the next dereference. The final comparison calls Equals on
            // the message Uri with the channel's Endpoint, so a match depends on that object's
            // equality and not on string form.
            if (envelope.Header != null)
                if (envelope.Header.CurrentContext != null)
                    if (envelope.Header.CurrentContext.msg != null)
                        if (envelope.Header.CurrentContext.msg.Endpoint != null)
                            if (envelope.Header.CurrentContext.msg.Endpoint.Uri != null &&
                                envelope.Header.CurrentContext.msg.Endpoint.Uri.Equals(m_channel.Endpoint))
                            {
                                result = true;
                            }

            return result;
        }

        public IStrategy ShallowCopy()
        {
            // Shares the channel reference and all other field values with the original.
            return this.MemberwiseClone() as IStrategy;
        }

        public IStrategy DeepCopy()
        {
            return new ChannelFilterPublisherEventStrategy(Name, Description, ExitOnError, EventAllowed, TargetStrategy,
                Enabled, Spawn, m_channel);
        }
    }
}
