/*
 * Filter that accepts an interaction envelope when any endpoint string passed as data matches it.
 * If the envelope has a Body, a match is a key in Body.Channels or the string form of the active
 * channel's endpoint. Only when there is no Body is the header's current message endpoint Uri
 * compared instead. Matching uses exact, case-sensitive string equality and stops at the first
 * hit. State and Reasons are always None.
 */
using System;

using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Enterprise.Framework.Strategy
{
    [Serializable]
    public class FilterPublisherEventStrategy : IStrategy, IShallowCopy<IStrategy>, IDeepCopy<IStrategy>
    {
        private string m_name;
        private string m_description;
        private bool m_ExitOnError;
        private StrategyType m_type = StrategyType.Read;
        private bool m_Enabled = true;
        private bool m_EventAllowed;
        private bool m_Spawn;

        /// <summary>
        /// Description stays null and all flags but Enabled stay false. The target type defaults to
        /// Read.
        /// </summary>
        public FilterPublisherEventStrategy(string name)
        {
            m_name = name;
        }

        private FilterPublisherEventStrategy(string name, string description, bool exitOnError, bool eventAllowed,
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

        public bool Evaluate<D, T>(D data, T item)
        {
            bool result = false;

            // Only IEnvelope<IInteraction> items are examined; anything else gives false. The data
            // argument is cast with 'as' to a string array.
            IEnvelope<IInteraction> envelope = item as IEnvelope<IInteraction>;

            if (envelope != null)
            {
                // data is a list of endpoint
                string[] endpoints = data as string[];

                // A present Body decides the result alone: the header endpoint is never checked,
                // even when no channel matches. Example: with data {"a", "b"} and Body.Channels
                // holding key "b", the first pass finds nothing and the second returns true.
                if (envelope.Body != null)
                {
                    // check active channel
                    foreach (string endpoint in endpoints)
                    {
                        // Null entries in the endpoint list are skipped, not treated as a
                        // mismatch.
                        if (endpoint != null)
                        {
                            // && binds tighter than ||, so this reads as (Channels present and
                            // containing the key) or (active channel endpoint present and its
                            // string equal to the entry).
                            if (envelope.Body.Channels != null && envelope.Body.Channels.ContainsKey(endpoint) ||
                                (envelope.Body.ActiveChannel != null &&
                                 envelope.Body.ActiveChannel.Endpoint != null &&
                                 envelope.Body.ActiveChannel.Endpoint.ToString().Equals(endpoint)))
                            {
                                result = true;
                                break;
                            }
                        }
                    }
                }

                else if (envelope.Header != null)
                {
                    // Reached only when Body is null. Each level guards the next dereference, so
                    // any missing link leaves the result false.
                    if (envelope.Header.CurrentContext != null)
                    {
                        if (envelope.Header.CurrentContext.msg != null)
                        {
                            if (envelope.Header.CurrentContext.msg.Endpoint != null)
                            {
                                foreach (string endpoint in endpoints)
                                {
                                    if (endpoint != null)
                                    {
                                        // The Uri's ToString text is compared, so the data entry
                                        // must match that text exactly.
                                        if (envelope.Header.CurrentContext.msg.Endpoint.Uri != null &&
                                            envelope.Header.CurrentContext.msg.Endpoint.Uri.ToString().Equals(endpoint))
                                        {
                                            result = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        public IStrategy ShallowCopy()
        {
            // The copy starts with this instance's field values.
            return this.MemberwiseClone() as IStrategy;
        }

        public IStrategy DeepCopy()
        {
            // Rebuilds the strategy from the public property values through the private
            // constructor.
            return new FilterPublisherEventStrategy(Name, Description, ExitOnError, EventAllowed, TargetStrategy,
                Enabled, Spawn);
        }
    }
}
