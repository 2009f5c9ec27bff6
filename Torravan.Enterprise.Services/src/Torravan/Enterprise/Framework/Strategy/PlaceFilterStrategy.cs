/*
 * Filters device envelopes by message name, with a separate rule for EventAck and EventError
 * messages. Evaluate takes a string array of allowed names as data and an IEnvelope<IDevice> as
 * item. For an EventAck or EventError message, it matches the array against the name of that
 * message's raw request, ignoring case; for any other message, it matches against the message's
 * own name, case-sensitively. Any input it cannot check is allowed: non-array data, a null item or
 * one of another type, or a missing header, context or message. The other members hold settings;
 * TargetStrategy defaults to Outbound, and EventAllowed and ExitOnError have setters.
 */
using System;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Platform.Commons.Protocols;


namespace Torravan.Enterprise.Framework.Strategy
{
    [Serializable]
    public class PlaceFilterStrategy : IStrategy, IShallowCopy<IStrategy>, IDeepCopy<IStrategy>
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
        public PlaceFilterStrategy(string name)
        {
            m_Name = name;
        }

        public PlaceFilterStrategy(string name, string description)
        {
            m_Name = name;
            m_Description = description;
        }

        /// <summary>
        /// Only DeepCopy calls this, so the copy can keep TargetStrategy, which has no setter.
        /// </summary>
        private PlaceFilterStrategy(string name, string description, bool exitOnError, bool eventAllowed, StrategyType type, bool enabled, bool spawn)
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
            // Ends false only when a message is present and no array entry matches the name chosen
            // below.
            bool isAllowed = false;
            if (data is string[])
            {
                if (item != null)
                {
                    IEnvelope<IDevice> envelope = item as IEnvelope<IDevice>;
                    if (envelope != null)
                    {
                        if (envelope.Header != null)
                        {
                            IMessage msg = envelope.Header.CurrentContext != null ? envelope.Header.CurrentContext.msg : null;
                            if (msg != null)
                            {
                                // Both names are recognised in any letter case.
                                if (msg.Name.Equals("EventAck", StringComparison.OrdinalIgnoreCase) || msg.Name.Equals("EventError", StringComparison.OrdinalIgnoreCase))
                                {
                                    // Example: data {"RequestA"} with message "EVENTACK" and raw
                                    // request "requesta" is allowed, because this comparison
                                    // ignores case; the same message with raw request "RequestB"
                                    // is rejected.
                                    IMessage rawReq = envelope.Header.CurrentContext != null ? envelope.Header.CurrentContext.RawRequest : null;
                                    if (rawReq != null)
                                    {
                                        foreach (string msgName in data as string[])
                                        {
                                            if (msgName != null && msgName.Equals(rawReq.Name, StringComparison.OrdinalIgnoreCase))
                                            {
                                                isAllowed = true;
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // With no raw request, the acknowledgement or error is
                                        // matched on its own name with an ordinal, case-sensitive
                                        // comparison, so the array must list that name spelled
                                        // exactly as the message has it.
                                        foreach (string msgName in data as string[])
                                        {
                                            if (msgName != null && msgName.Equals(msg.Name))
                                            {
                                                isAllowed = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // For any other message, data {"EventA"} allows a message
                                    // named "EventA" but not "eventa"; null entries are skipped
                                    // and an empty array rejects every message.
                                    foreach (string msgName in data as string[])
                                    {
                                        if (msgName != null && msgName.Equals(msg.Name))
                                        {
                                            isAllowed = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // With no message to match against, the envelope passes.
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
            return new PlaceFilterStrategy(this.Name, this.Description, this.ExitOnError, this.EventAllowed, this.TargetStrategy, this.Enabled, this.Spawn);
        }

        #endregion
    }
}
