/*
 * Filter for supervisor-info envelopes that passes items by default. Evaluate returns true unless
 * the item is an IEnvelope<ISupervisorInfo> with a null Body, and the data argument is ignored.
 * The rest of the class holds configurable flags, with State and Reasons always None. Copies are
 * made field by field or through the private constructor.
 */
using System;
using System.Linq;

using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Services;

namespace Torravan.Enterprise.Framework.Strategy
{
    [Serializable]
    public class MonitorFilterServiceStrategy : IStrategy, IShallowCopy<IStrategy>, IDeepCopy<IStrategy>
    {
        private string m_name;
        private string m_description;
        private bool m_ExitOnError;
        private StrategyType m_type = StrategyType.Read;
        private bool m_Enabled = true;
        private bool m_EventAllowed;
        private bool m_Spawn;

        /// <summary>
        /// Description stays null, the target type is Read, and ExitOnError, EventAllowed and Spawn
        /// stay false.
        /// </summary>
        public MonitorFilterServiceStrategy(string name)
        {
            m_name = name;
        }

        public MonitorFilterServiceStrategy(string name, string description)
        {
            m_name = name;
            m_description = description;
        }

        private MonitorFilterServiceStrategy(string name, string description, bool exitOnError, bool eventAllowed, 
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

        public bool Evaluate<D, T>(D data, T item)
        {
            // Starting at true means a null item and an item of any other type pass unchanged.
            bool result = true; // App follows msg from TServer no need to filter, all messaes could be send to app.

            if (item != null)
            {
                // Only this envelope type can be rejected. Example: an IEnvelope<ISupervisorInfo>
                // with a null Body gives false, and one with a Body gives true.
                IEnvelope<ISupervisorInfo> envelope = item as IEnvelope<ISupervisorInfo>;
                if (envelope != null)
                {
                    result = (envelope.Body != null);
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
            // The copy gets the current property values through the private constructor.
            return new MonitorFilterServiceStrategy(Name,
                Description,
                ExitOnError,
                EventAllowed,
                TargetStrategy,
                Enabled,
                Spawn);
        }
    }
}
