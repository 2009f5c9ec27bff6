/*
 * Accepts any item that is an IEnvelope<IInteraction> with a non-null Body and rejects everything
 * else. The data argument is ignored. Besides Evaluate, the class only stores configuration flags.
 * Unlike the publisher filters, it lets callers set EventAllowed and ExitOnError. State and
 * Reasons are always None.
 */
using System;

using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Model.Envelope;

namespace Torravan.Enterprise.Framework.Strategy
{
    [Serializable]
    public class InteractionFilterStrategy : IStrategy, IShallowCopy<IStrategy>, IDeepCopy<IStrategy>
    {
        private string m_name;
        private string m_description;
        private bool m_ExitOnError;
        private StrategyType m_type = StrategyType.Read;
        private bool m_Enabled = true;
        private bool m_EventAllowed;
        private bool m_Spawn;

        /// <summary>
        /// Description stays null, ExitOnError, EventAllowed and Spawn stay false, and the target
        /// type is Read.
        /// </summary>
        public InteractionFilterStrategy(string name)
        {
            m_name = name;
        }
        public InteractionFilterStrategy(string name, string description)
        {
            m_name = name;
            m_description = description;
        }

        /// <summary>
        /// Used by DeepCopy to carry every configured value into the new instance.
        /// </summary>
        private InteractionFilterStrategy(string name, string description, bool exitOnError, bool eventAllowed, 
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

        public bool Enabled 
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        /// <summary>
        /// Only stored and reported. Evaluate does not read it.
        /// </summary>
        public bool EventAllowed 
        {
            get { return m_EventAllowed; }
            set { m_EventAllowed = value; }
        }

        public bool ExitOnError
        {
            get { return m_ExitOnError; }
            set { m_ExitOnError = value; }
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

        public StrategyStateType State 
        {
            get { return StrategyStateType.None; }
        }

        public ReasonTypes Reasons 
        {
            get { return ReasonTypes.None; }
        }

        /// <summary>
        /// A null item, an item of another type and an envelope whose Body is null all give false.
        /// Only an interaction envelope with a Body passes.
        /// </summary>
        public bool Evaluate<D, T>(D data, T item)
        {
            bool result = false;

            if (item != null)
            {
                IEnvelope<IInteraction> envelope = item as IEnvelope<IInteraction>;
                if (envelope != null)
                {
                    result = (envelope.Body != null);
                }
            }
            return result;
        }

        public IStrategy ShallowCopy()
        {
            // Field values, including a changed EventAllowed or ExitOnError, carry over to the
            // copy.
            return this.MemberwiseClone() as IStrategy;
        }

        public IStrategy DeepCopy()
        {
            // The copy gets the current property values, including any set through the
            // EventAllowed and ExitOnError setters.
            return new InteractionFilterStrategy(Name,
                Description,
                ExitOnError,
                EventAllowed,
                TargetStrategy,
                Enabled,
                Spawn);
        }
    }
}
