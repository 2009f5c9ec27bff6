/*
 * Interprets voice-server events that arrive in an envelope and drives the state machines of an
 * agent's controllers. Evaluate takes the message from the envelope header and picks the
 * controller for the DN named in the message. It passes both to UpdateController, which maps the
 * message id to a controller event and records EventAllowed and State on shared fields. For login,
 * logout, ready, not-ready and ids 128 and 152, Evaluate also merges extensions, reasons and user
 * data into the agent and collects change flags in Reasons. Each evaluation that reaches an agent
 * ends by updating the agent's default controller, so the shared fields reflect that last update.
 */
using System;

using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Core.Commons;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Identity;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using Torravan.Enterprise.Core;

namespace Torravan.Enterprise.Services.Strategy
{
    using MediaType = Torravan.Enterprise.Model.Protocol.MediaType;
    /// <summary>
    /// Intercept strategy whose EventAllowed, State and Reasons are rewritten during Evaluate, so
    /// after a call they describe only the most recent evaluation. The logger is excluded from
    /// serialization.
    /// </summary>
    [Serializable]
    public class AgentStatusEventStrategy : IStrategy, IShallowCopy<IStrategy>, IDeepCopy<IStrategy>
    {
        /// <summary>
        /// Defaults to Intercept; only the private copy constructor can set another value.
        /// </summary>
        StrategyType m_type = StrategyType.Intercept;

        private bool m_Enabled = true;
        /// <summary>
        /// Set by every UpdateController branch; it becomes false only for message ids
        /// UpdateController does not recognise.
        /// </summary>
        private bool m_EventAllowed = true;
        private string m_name;
        private string m_description;
        /// <summary>
        /// Reset to Undifined at the start of Evaluate, then OR-ed with Data and Channels flags as
        /// changes are found.
        /// </summary>
        private ReasonTypes m_Reasons = ReasonTypes.Undifined;
        /// <summary>
        /// Set to Good or Bad by each UpdateController call, except id 128, which leaves the
        /// previous value.
        /// </summary>
        private StrategyStateType m_StrategyState = StrategyStateType.Good;
        /// <summary>
        /// Comes from the constructor, but message id 52 switches it to true for the rest of the
        /// instance's life, and both copy methods carry that value over.
        /// </summary>
        private bool m_ExitOnError;
        /// <summary>
        /// Not serialized, so a deserialized instance has a null logger, as does one made by
        /// DeepCopy; every use is guarded by a null check.
        /// </summary>
        [NonSerialized]
        private Platform.Commons.Logging.ILogger m_Log;
        private bool m_Spawn;

        /// <summary>
        /// Takes the logger from ELogger.esdkLog; EventAllowed, Enabled, State and the target type
        /// start at their declared defaults.
        /// </summary>
        public AgentStatusEventStrategy(string name, string description, bool exitOnFailure)
        {
            m_name = name;
            m_description = description;
            m_ExitOnError = exitOnFailure;
            m_Log = ELogger.esdkLog;
        }
        /// <summary>
        /// Used only by DeepCopy; it copies settings and Reasons but not the logger or State, so
        /// State starts at Good.
        /// </summary>
        private AgentStatusEventStrategy(string name, string description, bool exitOnFailure,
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

        /// <summary>
        /// Read by the caller after Evaluate; it reflects the last UpdateController call, which is
        /// the default-controller update.
        /// </summary>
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

        public StrategyStateType State
        {
            get { return m_StrategyState; }
        }

        /// <summary>
        /// Flags collected during the last Evaluate; only Data and Channels are ever added here.
        /// </summary>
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
            // Starts false and changes only through an UpdateController call for the ThisDN
            // controller or for the grouped devices.
            bool bResult = false;
            // Clearing here makes Reasons describe this evaluation only, dropping flags from
            // earlier calls.
            m_Reasons = ReasonTypes.Undifined;
            if (item != null)
            {
                // A missing envelope, header or agent returns false with no controller touched; a
                // missing context message still reaches the agent branch below.
                IAgent agent = item as IAgent;
                IEnvelope<IDN> msgEnvelop = data as IEnvelope<IDN>;
                if (msgEnvelop != null)
                {
                    if (msgEnvelop.Header != null)
                    {
                        IMessage msg = msgEnvelop.Header.CurrentContext != null ? msgEnvelop.Header.CurrentContext.msg : null;
                        if (agent != null)
                        {
                            if (msg != null)
                            {
                                IController controller = null;
                                // ThisDN chooses which of the agent's controllers receives the
                                // event; without it, controller stays null and UpdateController
                                // only records state.
                                String dnName = Helper.GetPropertyAsString("ThisDN", msg);
                                if (dnName != null)
                                {
                                    controller = agent.Controller(dnName) as IController;
                                }
                                // This runs before the id switch, so for id 94 the ThisDN
                                // controller is updated first and the device loop below repeats
                                // the update.
                                bResult = UpdateController(msg, agent.Name, controller);

                                // Only the ids listed here carry agent data to merge; each
                                // ProcessData call that reports a change adds the Data flag.
                                switch (msg.Id)
                                {
                                    case EventAgentLogin.MessageId:
                                    case EventAgentLogout.MessageId:
                                    case EventAgentReady.MessageId:
                                    case EventAgentNotReady.MessageId:
                                    case 128:
                                    case 152:
                                        if (StrategyHelper.ProcessData(msg, agent, "Extensions"))
                                        {
                                            m_Reasons |= ReasonTypes.Data;
                                            if (m_Log != null)
                                            {
                                                m_Log.Debug("Agent Extensions have changed");
                                            }
                                        }
                                        // Only Reasons are cleared before processing; Extensions
                                        // and UserData are processed onto whatever the agent
                                        // already holds.
                                        StrategyHelper.ClearData(agent, "Reasons");
                                        if (StrategyHelper.ProcessData(msg, agent, "Reasons"))
                                        {
                                            m_Reasons |= ReasonTypes.Data;
                                            if (m_Log != null)
                                            {
                                                m_Log.Debug("Agent Reasons have changed");
                                            }
                                        }
                                        if (StrategyHelper.ProcessData(msg, agent, "UserData"))
                                        {
                                            m_Reasons |= ReasonTypes.Data;
                                            if (m_Log != null)
                                            {
                                                m_Log.Debug("Agent UserData have changed");
                                            }
                                        }
                                        // An event without a reference id also reports the channels as changed.
                                        int refId = Helper.GetReferenceId(msg);
                                        if (refId <= 0)
                                        {
                                            m_Reasons |= ReasonTypes.Data | ReasonTypes.Channels;
                                        }
                                        break;
                                    // Id 94 is sent again to the controller of every device in the
                                    // agent's device group, and each gets EvtOutOfService. bResult
                                    // ends as the last device's result, or keeps the ThisDN result
                                    // when the group is empty.
                                    case 94:
                                        {
                                            IDevice[] devices_ = DeviceHelper.GetGroupOfDevices(agent.Devices);
                                            foreach (IDevice device_ in devices_)
                                            {
                                                controller = agent.Controller(device_.Name) as IController;
                                                bResult = UpdateController(msg, agent.Name, controller);
                                            }
                                            break;
                                        }
                                    default:
                                        break;
                                }
                            }
                            else
                            {
                                // Update agent state for every controller of the agent's devices
                                IDevice[] devices = DeviceHelper.GetGroupOfDevices(agent.Devices);
                                // With no message, each device controller goes through
                                // UpdateController's null branch and receives EvtOutOfService, and
                                // bResult stays false.
                                foreach (IDevice device in devices)
                                {
                                    IController controller = agent.Controller(device.Name) as IController;
                                    bResult = UpdateController(null, agent.Name, controller);
                                }
                            }
                            // Update agent state for default control 
                            UpdateController(msg, agent.Name, agent.Controller() as IController);
                        }
                    }
                }
            }
            // The default-controller update just before this overwrote EventAllowed and State, but
            // its return value is discarded, so bResult comes only from the DN or device updates.
            return bResult;
        }
        #endregion


        /// <summary>
        /// Translates one message into a named controller event and sets the result, m_EventAllowed
        /// and m_StrategyState. A null controller skips the event but the fields are still set, so
        /// state is recorded even when no controller matched.
        /// </summary>
        private bool UpdateController(IMessage msg, String agentLoginId, IController controller)
        {
            bool bResult = false;
            if (msg != null)
            {
                // AgentID is compared with the evaluating agent's name in the four agent cases
                // below; an absent AgentID counts as a match.
                String messageAgentId = Helper.GetPropertyAsString("AgentID", msg); //message refers to another agent
                switch (msg.Id)
                {
                    // DND and forward changes raise no controller event but are accepted as Good
                    // with a true result.
                    case EventDNDOn.MessageId:
                    case EventDNDOff.MessageId:
                    case EventForwardSet.MessageId:
                    case EventForwardCancel.MessageId:
                        {
                            #region evt-dnd-forward
                            bResult = true;
                            m_EventAllowed = true;
                            m_StrategyState = StrategyStateType.Good;
                            #endregion
                        }
                        break;
                    case EventAgentLogin.MessageId:
                        {
                            #region evt-agent-login
                            // Because && binds tighter than ||, this reads as "the message names
                            // this agent, or it names no agent". Example: AgentID "2001" with
                            // agentLoginId "2001" raises EvtLoggedIn and sets Good; AgentID "2002"
                            // raises EvtOutOfService, returns false and sets Bad.
                            if (messageAgentId != null && agentLoginId.Equals(messageAgentId) ||
                                messageAgentId == null
                               )
                            {
                                if (controller != null)
                                {
                                    controller.HandleEvent("EvtLoggedIn");
                                }
                                bResult = true;
                                m_EventAllowed = true;
                                m_StrategyState = StrategyStateType.Good;
                            }
                            else
                            {
                                if (controller != null)
                                {
                                    controller.HandleEvent("EvtOutOfService");
                                }
                                bResult = false;
                                m_StrategyState = StrategyStateType.Bad;
                            }
                            // EventAllowed is true on both branches; only the result and State
                            // differ.
                            m_EventAllowed = true;
                            #endregion
                        }
                        break;
                    case EventAgentLogout.MessageId:
                        {
                            #region evt-agent-logout
                            if (messageAgentId != null && agentLoginId.Equals(messageAgentId) ||
                                messageAgentId == null)
                            {
                                if (controller != null)
                                {
                                    controller.HandleEvent("EvtLoggedOut");
                                }
                                bResult = true;
                                m_StrategyState = StrategyStateType.Good;
                            }
                            else
                            {
                                if (controller != null)
                                {
                                    controller.HandleEvent("EvtOutOfService");
                                }
                                bResult = false;
                                m_StrategyState = StrategyStateType.Bad;
                            }
                            m_EventAllowed = true;
                            #endregion
                        }
                        break;
                    case EventAgentReady.MessageId:
                        {
                            #region evt-agent-ready
                            if (messageAgentId != null && agentLoginId.Equals(messageAgentId) ||
                                messageAgentId == null)
                            {
                                if (controller != null)
                                {
                                    controller.HandleEvent("EvtReady");
                                }
                                bResult = true;
                                m_StrategyState = StrategyStateType.Good;
                            }
                            else
                            {
                                if (controller != null)
                                {
                                    controller.HandleEvent("EvtOutOfService");
                                }
                                bResult = false;
                                m_StrategyState = StrategyStateType.Bad;
                            }
                            m_EventAllowed = true;
                            #endregion
                        }
                        break;
                    case EventAgentNotReady.MessageId:
                        {
                            #region evt-agent-notready
                            if (messageAgentId != null && agentLoginId.Equals(messageAgentId) ||
                                messageAgentId == null)
                            {
                                if (controller != null)
                                {
                                    // A missing AgentWorkMode falls back to Unknown and takes the
                                    // default branch, raising EvtNotready; only AfterCallWork
                                    // raises a different event.
                                    AgentWorkMode mode_ = msg["AgentWorkMode"] != null ?
                                        (AgentWorkMode)msg["AgentWorkMode"] : AgentWorkMode.Unknown;
                                    switch (mode_)
                                    {
                                        case AgentWorkMode.AfterCallWork:
                                            {
                                                controller.HandleEvent("EvtAfterCallWork");
                                            }
                                            break;
                                        default:
                                            {
                                                controller.HandleEvent("EvtNotready");
                                            }
                                            break;
                                    }
                                }
                                bResult = true;
                                m_StrategyState = StrategyStateType.Good;
                            }
                            else
                            {
                                if (controller != null)
                                {
                                    controller.HandleEvent("EvtOutOfService");
                                }
                                bResult = false;
                                m_StrategyState = StrategyStateType.Bad;
                            }
                            m_EventAllowed = true;
                            #endregion
                        }
                        break;
                    // Id 152 raises EvtLoggedOut without checking AgentID.
                    case 152:
                        {
                            #region evt-logged-out
                            if (controller != null)
                            {
                                controller.HandleEvent("EvtLoggedOut");
                            }
                            bResult = true;
                            m_EventAllowed = true;
                            m_StrategyState = StrategyStateType.Good;
                            #endregion
                        }
                        break;
                    // Id 128 raises no controller event and leaves State as the previous call set
                    // it.
                    case 128:
                        {
                            bResult = true;
                            m_EventAllowed = true;
                        }
                        break;
                    // These ids put the controller out of service regardless of AgentID, yet still
                    // count as success with State Good.
                    case 54:
                    case 94:
                    case 147:
                        {
                            #region evt-out-of-service
                            if (controller != null)
                            {
                                controller.HandleEvent("EvtOutOfService");
                            }
                            bResult = true;
                            m_EventAllowed = true;
                            m_StrategyState = StrategyStateType.Good;
                            #endregion
                        }
                        break;
                    // Id 52 returns false, sets State Bad and sets ExitOnError to true; that
                    // setting stays for later evaluations.
                    case 52:
                        {
                            #region ignore
                            //Don't Know how to handle this here, Leave to others
                            bResult = false;
                            m_EventAllowed = true;
                            m_StrategyState = StrategyStateType.Bad;
                            m_ExitOnError = true;
                            #endregion
                        }
                        break;
                    // Unrecognised ids still return true, but they disallow the event and mark
                    // State Bad.
                    default:
                        {
                            bResult = true;
                            m_EventAllowed = false;
                            m_StrategyState = StrategyStateType.Bad;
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
                if (controller != null)
                {
                    // A null message means the agent has no context on this DN, so the controller
                    // goes out of service and false is returned.
                    controller.HandleEvent("EvtOutOfService");
                }
                bResult = false;
                m_EventAllowed = true;
                m_StrategyState = StrategyStateType.Bad;
            }
            return bResult;
        }

        #region Context
        /// <summary>
        /// Writes DND and forward settings into the element for the agent's VoiceCall attribute;
        /// other message ids and a null message or agent leave it unchanged.
        /// </summary>
        private void UpdateContext(IMessage msg, IAgent agent)
        {
            if (msg != null)
            {
                switch (msg.Id)
                {
                    case EventForwardCancel.MessageId:
                        {
                            #region evt-ForwardCancel
                            if (agent != null)
                            {
                                // Cancelling forward sets the state to Off and clears mode and
                                // number to empty strings rather than removing them.
                                agent.Attributes[MediaType.VoiceCall.ToString()].SetElement("ForwardState", "Off");
                                agent.Attributes[MediaType.VoiceCall.ToString()].SetElement("ForwardMode", String.Empty);
                                agent.Attributes[MediaType.VoiceCall.ToString()].SetElement("ForwardNumber", String.Empty);
                            }
                            #endregion
                        }
                        break;
                    case EventForwardSet.MessageId:
                        {
                            #region EvtForwardSet
                            EventForwardSet evtForward = msg as EventForwardSet;
                            if (agent != null)
                            {
                                agent.Attributes[MediaType.VoiceCall.ToString()].SetElement("ForwardState", "On");
                                // ForwardMode is stored as its enum name and OtherDN as the
                                // forward number.
                                agent.Attributes[MediaType.VoiceCall.ToString()].SetElement("ForwardMode", evtForward.ForwardMode.ToString());
                                agent.Attributes[MediaType.VoiceCall.ToString()].SetElement("ForwardNumber", evtForward.OtherDN);
                            }
                            #endregion
                        }
                        break;
                    case EventDNDOff.MessageId:
                        {
                            #region evt-DNDOff
                            if (agent != null)
                            {
                                agent.Attributes[MediaType.VoiceCall.ToString()].SetElement("DndState", "Off");
                            }
                            #endregion
                        }
                        break;
                    case EventDNDOn.MessageId:
                        {
                            #region evt-DndOn
                            if (agent != null)
                            {
                                agent.Attributes[MediaType.VoiceCall.ToString()].SetElement("DndState", "On");
                            }
                            #endregion
                        }
                        break;
                }
            }
        }


        #endregion

        #region Copy

        /// <summary>
        /// MemberwiseClone copies every field, including current State, Reasons, ExitOnError and
        /// the logger reference.
        /// </summary>
        public IStrategy ShallowCopy()
        {
            return MemberwiseClone() as IStrategy;
        }

        /// <summary>
        /// Builds through the private constructor, so settings and current Reasons carry over, but
        /// State resets to Good and the logger is null.
        /// </summary>
        public IStrategy DeepCopy()
        {
            return new AgentStatusEventStrategy(Name, Description, ExitOnError, EventAllowed,
                                            TargetStrategy, Reasons, Enabled, Spawn);
        }

        #endregion
        #endregion   <</COMMON-STRATEGY-METHODS>>
    }
}
