/*
 * Synchronises an agent's controller with an agent-status snapshot carried in message ids 53 and
 * 92. Evaluate takes the message from the envelope header and picks the controller by the
 * message's ThisDN, or else by the header's SourceName. It passes both to UpdateController. The
 * status and AgentStatus values in the Extensions collection choose a controller event, and the
 * strategy records EventAllowed, State and Reasons for the caller to read after the call. Other
 * message ids return true with EventAllowed false.
 */
using System;

using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Core.Commons;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Identity;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols;
using Torravan.Enterprise.Core;


namespace Torravan.Enterprise.Services.Strategy
{
    /// <summary>
    /// Unlike the status-event strategy it has no logger and starts with EventAllowed false. It
    /// also never resets Reasons between evaluations.
    /// </summary>
    [Serializable]
    public class AgentSyncEventStrategy : IStrategy, IShallowCopy<IStrategy>, IDeepCopy<IStrategy>
    {
        StrategyType m_type = StrategyType.Intercept;

        private bool m_Enabled = true;
        private bool m_EventAllowed;
        private string m_name;
        private string m_description;
        /// <summary>
        /// Overwritten only when a 53 or 92 message with Extensions reaches a controller; other
        /// evaluations leave the previous flags in place.
        /// </summary>
        private ReasonTypes m_Reasons = ReasonTypes.Undifined;
        /// <summary>
        /// Holds the default value of StrategyStateType until UpdateController first runs with a
        /// message.
        /// </summary>
        private StrategyStateType m_State;
        private bool m_ExitOnError;
        private bool m_Spawn;

        /// <summary>
        /// Leaves EventAllowed false and State at its default until the first evaluation.
        /// </summary>
        public AgentSyncEventStrategy(string name, string description, bool exitOnFailure)
        {
            m_name = name;
            m_description = description;
            m_ExitOnError = exitOnFailure;
        }
        /// <summary>
        /// Used only by DeepCopy; State is not passed and starts at its default.
        /// </summary>
        private AgentSyncEventStrategy(string name, string description, bool exitOnFailure,
                                    bool eventAllowed, StrategyType target, ReasonTypes reasons,
                                    bool Enabled, bool spawn)
        {
            m_name = name;
            m_description = description;
            m_ExitOnError = exitOnFailure;
            m_EventAllowed = eventAllowed;
            m_type = target;
            m_Reasons = reasons;
            m_Enabled = Enabled;
            m_Spawn = spawn;
        }
        #region   <<COMMON-STRATEGY-METHODS>>

        #region Implementation of IStrategy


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
        /// Gets the current state of this <see cref="IStrategy"/>.
        /// </summary>
        /// <value> status of strategy execution </value>
        public StrategyStateType State
        {
            get { return m_State; }
        }

        /// <summary>
        /// Gets the reasons of triggering this <see cref="IStrategy"/>.
        /// </summary>
        /// <value> the reasons triggered this strategy execution </value>
        public ReasonTypes Reasons
        {
            get { return m_Reasons; }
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
            // Returns the UpdateController result, or false when the item is not an agent or when
            // the envelope or header is missing.
            bool bResult = false;
            if (item != null)
            {
                IAgent agent = item as IAgent;
                if (agent != null)
                {
                    IEnvelope<IDN> msgEnvelop = data as IEnvelope<IDN>;
                    if (msgEnvelop != null)
                    {
                        if (msgEnvelop.Header != null)
                        {
                            IController controller = null;
                            IMessage msg = msgEnvelop.Header.CurrentContext != null ? msgEnvelop.Header.CurrentContext.msg : null;
                            // ThisDN in the message picks the controller; when it is absent, the
                            // header's SourceName is used instead.
                            String dnName = Helper.GetPropertyAsString("ThisDN", msg);
                            if (dnName != null)
                            {
                                controller = agent.Controller(dnName) as IController;
                            }
                            else
                            {
                                controller = agent.Controller(msgEnvelop.Header.SourceName) as IController;
                            }
                            bResult = UpdateController(msg, agent.Name, controller);
                        }
                    }
                }
            }
            return bResult;
        }
        #endregion

        /// <summary>
        /// True lets evaluation continue and is returned only for unknown ids and null messages;
        /// every 53 or 92 message returns false.
        /// </summary>
        private bool UpdateController(IMessage msg, String agentLoginId, IController controller)
        {
            bool bResult = false;
            if (msg != null)
            {
                switch (msg.Id)
                {

                    case 53:
                    case 92:
                        {
                            #region evt-info
                            // Without an Extensions collection or a controller, the message only
                            // sets State to Good and returns false, leaving EventAllowed and
                            // Reasons unchanged.
                            KeyValueCollection kvPairs = msg["Extensions"] != null ?
                                (KeyValueCollection)msg["Extensions"] : null;
                            m_State = StrategyStateType.Good;
                            if (kvPairs != null)
                            {
                                if (controller != null)
                                {
                                    // -2 stands in for a missing key so it fails the > -1 test
                                    // below; status is read into wrapupTime_ and used only in that
                                    // test. Example: status 30 with no AgentStatus gives 30 and
                                    // -2, so the branch is entered, the switch hits default, and
                                    // only EventAllowed becomes false.
                                    int wrapupTime_ = kvPairs["status"] != null ? (int)kvPairs["status"] : -2;
                                    int agentStatus_ = kvPairs["AgentStatus"] != null ? (int)kvPairs["AgentStatus"] : -2;
                                    if (wrapupTime_ > -1 ||
                                        agentStatus_ > -1)
                                    {
                                        String messageAgentId = Helper.GetPropertyAsString("AgentID", msg);
                                        // AgentStatus -1 and 0 map to EvtLoggedOut, 1 to
                                        // EvtLoggedIn, 2 to EvtReady, 3 and 5 to EvtNotready and 4
                                        // to EvtAfterCallWork. For 1 to 5, a message naming
                                        // another agent raises EvtOutOfService and sets State Bad
                                        // instead.
                                        switch (agentStatus_)
                                        {
                                            case -1:
                                            case 0:
                                                {
                                                    controller.HandleEvent("EvtLoggedOut");
                                                    m_EventAllowed = true;
                                                }
                                                break;
                                            case 1:
                                                {
                                                    // Matches when AgentID equals agentLoginId or is
                                                    // absent, since && groups before ||.
                                                    if (messageAgentId != null && agentLoginId.Equals(messageAgentId) ||
                                                        messageAgentId == null)
                                                    {
                                                        controller.HandleEvent("EvtLoggedIn");
                                                    }
                                                    else
                                                    {
                                                        controller.HandleEvent("EvtOutOfService");
                                                        m_State = StrategyStateType.Bad;
                                                    }
                                                    m_EventAllowed = true;
                                                }
                                                break;
                                            case 2:
                                                {
                                                    if (messageAgentId != null && agentLoginId.Equals(messageAgentId) ||
                                                    messageAgentId == null)
                                                    {
                                                        controller.HandleEvent("EvtReady");
                                                    }
                                                    else
                                                    {
                                                        controller.HandleEvent("EvtOutOfService");
                                                        m_State = StrategyStateType.Bad;
                                                    }
                                                    m_EventAllowed = true;
                                                }
                                                break;
                                            case 3:
                                                {
                                                    if (messageAgentId != null && agentLoginId.Equals(messageAgentId) ||
                                                    messageAgentId == null)
                                                    {
                                                        controller.HandleEvent("EvtNotready");
                                                    }
                                                    else
                                                    {
                                                        controller.HandleEvent("EvtOutOfService");
                                                        m_State = StrategyStateType.Bad;
                                                    }
                                                    m_EventAllowed = true;
                                                }
                                                break;
                                            case 4:
                                                {
                                                    if (messageAgentId != null && agentLoginId.Equals(messageAgentId) ||
                                                        messageAgentId == null)
                                                    {
                                                        controller.HandleEvent("EvtAfterCallWork");
                                                    }
                                                    else
                                                    {
                                                        controller.HandleEvent("EvtOutOfService");
                                                        m_State = StrategyStateType.Bad;
                                                    }
                                                    m_EventAllowed = true;
                                                }
                                                break;
                                            case 5:
                                                {
                                                    if (messageAgentId != null && agentLoginId.Equals(messageAgentId) ||
                                                    messageAgentId == null)
                                                    {
                                                        // treated as not ready
                                                        controller.HandleEvent("EvtNotready");
                                                    }
                                                    else
                                                    {
                                                        controller.HandleEvent("EvtOutOfService");
                                                        m_State = StrategyStateType.Bad;
                                                    }
                                                    m_EventAllowed = true;
                                                }
                                                break;
                                            default:
                                                {
                                                    m_EventAllowed = false;
                                                }
                                                break;
                                        }
                                        // Any snapshot that reaches this switch flags state, data,
                                        // creation and channels together, even when the default
                                        // branch raised no event.
                                        m_Reasons = ReasonTypes.State | ReasonTypes.Data | ReasonTypes.Creation | ReasonTypes.Channels;
                                        bResult = false;
                                    }
                                    else
                                    {
                                        // With both values negative or missing, the controller is
                                        // set to logged out and only Creation is flagged.
                                        m_Reasons = ReasonTypes.Creation;
                                        controller.HandleEvent("EvtLoggedOut");
                                        m_EventAllowed = true;
                                        m_State = StrategyStateType.Good;
                                        bResult = false;
                                    }
                                }
                            }
                            #endregion
                        }
                        break;
                    default:
                        {
                            // Other ids return true so evaluation continues, with EventAllowed
                            // false and State Good.
                            m_EventAllowed = false;
                            bResult = true;
                            m_State = StrategyStateType.Good;
                            #region evt-other
                            //Don't Know how to handle this here Don't care
                            #endregion
                        }
                        break;
                }
            }
            else
            {
                // Our current Agent is not attached to this DN
                m_EventAllowed = false;
                // A null message returns true with EventAllowed false; State and Reasons keep
                // their previous values.
                bResult = true;
            }
            return bResult;
        }

        #region Copy

        /// <summary>
        /// MemberwiseClone copies all fields, including the current State and Reasons.
        /// </summary>
        public IStrategy ShallowCopy()
        {
            return MemberwiseClone() as IStrategy;
        }

        /// <summary>
        /// Carries settings and the current Reasons over; State starts at its default in the copy.
        /// </summary>
        public IStrategy DeepCopy()
        {
            return new AgentSyncEventStrategy(Name, Description, ExitOnError, EventAllowed,
                                            TargetStrategy, Reasons, Enabled, Spawn);
        }

        #endregion
        #endregion   <</COMMON-STRATEGY-METHODS>>
    }
}
