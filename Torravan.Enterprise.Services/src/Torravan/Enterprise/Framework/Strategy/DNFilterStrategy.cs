/*
 * Filters envelopes by message name. Evaluate takes a string array of allowed names as data and an
 * IEnvelope<IDN> as item. It rejects the item only when the item's current context holds a message
 * whose name is not in the array. Any input it cannot check is allowed through: non-array data, a
 * null item or one of another type, or a missing header, context or message. The other members
 * hold settings; EventAllowed and ExitOnError have setters, and TargetStrategy defaults to
 * Outbound.
 */
using System;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Enterprise.Framework.Strategy
{
    [Serializable]
    public class DNFilterStrategy : IStrategy, IShallowCopy<IStrategy>, IDeepCopy<IStrategy>
    {
        private readonly string m_Name;
        private string m_Description;
        private bool m_ExitOnError;
        private bool m_EventAllowed;
        private StrategyType m_type = StrategyType.Outbound;
        private bool m_Enabled = true;
        private bool m_Spawn;

        /// <summary>
        /// Leaves the description null and both ExitOnError and EventAllowed false.
        /// </summary>
        public DNFilterStrategy(string name)
        {
            m_Name = name;
        }

        public DNFilterStrategy(string name, string description)
        {
            m_Name = name;
            m_Description = description;
        }

        /// <summary>
        /// Only DeepCopy calls this, so the copy can keep TargetStrategy, which has no setter.
        /// </summary>
        private DNFilterStrategy(string name, string description, bool exitOnError, bool eventAllowed, StrategyType type, bool enabled, bool spawn)
        {
            m_Name = name;
            m_Description = description;
            m_ExitOnError = exitOnError;
            m_EventAllowed = eventAllowed;
            m_type = type;
            m_Enabled = enabled;
            m_Spawn = spawn;
        }

        #region IStrategy Members

        public string Name
        {
            get { return (m_Name); }
        }

        public string Description
        {
            get { return (m_Description); }
            set { m_Description = value; }
        }

        public bool Enabled
        {
            get { return (m_Enabled); }
            set { m_Enabled = value; }
        }

        public bool EventAllowed
        {
            get { return (m_EventAllowed); }
            set { m_EventAllowed = value; }
        }

        public bool ExitOnError
        {
            get { return (m_ExitOnError); }
            set { m_ExitOnError = value; }
        }

        public StrategyType TargetStrategy
        {
            get { return (m_type); }
        }

        public bool Spawn
        {
            get { return (m_Spawn); }
            set { m_Spawn = value; }
        }


        public StrategyStateType State
        {
            get { return (StrategyStateType.None); }
        }

        public ReasonTypes Reasons
        {
            get { return (ReasonTypes.None); }
        }


        public bool Evaluate<D, T>(D data, T item)
        {
            // Starts false, but every path sets it to true except a message that matches no array
            // entry.
            bool isAllowed = false;
            if (data is string[])
            {
                if (item != null)
                {
                    IEnvelope<IDN> envelope = item as IEnvelope<IDN>;
                    if (envelope != null)
                    {
                        if (envelope.Header != null)
                        {
                            IMessage msg = envelope.Header.CurrentContext != null ? envelope.Header.CurrentContext.msg : null;
                            if (msg != null)
                            {
                                // string.Equals(string) is ordinal and case-sensitive. With data
                                // {"A", null, "B"}, a message named "B" is allowed, "b" is
                                // rejected, and the null entry is skipped. An empty array rejects
                                // every message.
                                foreach (string msgName in data as string[])
                                {
                                    if (msgName != null && msgName.Equals(msg.Name))
                                    {
                                        isAllowed = true;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // With no message to compare against, the envelope passes.
                                isAllowed = true;
                            }
                        }
                        else
                        {
                            isAllowed = true;
                        }
                    }
                    else
                    {
                        isAllowed = true;
                    }
                }
                else
                {
                    isAllowed = true;
                }
            }
            else
            {
                isAllowed = true;
            }

            return isAllowed;
        }
        #endregion

        #region IShallowCopy<IStrategy> Members

        public IStrategy ShallowCopy()
        {
            // The fields are strings, bools and an enum, so the clone and this instance cannot
            // change each other.
            return this.MemberwiseClone() as IStrategy;
        }

        #endregion

        #region IDeepCopy<IStrategy> Members

        public IStrategy DeepCopy()
        {
            // Rebuilds the instance from its current property values through the private
            // constructor.
            return new DNFilterStrategy(this.Name, this.Description, this.ExitOnError, this.EventAllowed, this.TargetStrategy, this.Enabled, this.Spawn);
        }

        #endregion
    }
}
