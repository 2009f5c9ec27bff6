/*
 * Answers whether telephony actions can be requested. It also acts as a service provider that
 * passes registration and resolution on to a child container of the provider it is built with.
 * Capability checks query the switch once per channel name for an event mask, cache the converted
 * flags in a per-instance dictionary and test them with predicates from a voice protocol policy
 * description. Possibility checks find a protocol rule for a device or an interaction's owner
 * devices, build a context through the rule's switch profile and ask it whether a prepared request
 * message is available. The two action-to-message dictionaries are filled in the constructor, and
 * every check reuses and modifies their message instances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.IO;
using Microsoft.Practices.Unity;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.Unity.Configuration;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Party;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Agent;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Dn;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Dtmf;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Queries;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Userdata;
using Torravan.Platform.Voice.Protocols.TServer.Events;

using Torravan.Enterprise.Model;
using Torravan.Enterprise.Model.Identity;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Attributes;
using Torravan.Enterprise.Model.Channel;

using Torravan.Enterprise.Core;
using Torravan.Enterprise.Core.Commons;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Exceptions;
using Torravan.Enterprise.Framework;

using Torravan.Enterprise.SwitchAbstraction;

using Torravan.Platform.Commons.Logging;


namespace Torravan.Enterprise.Services
{
    #region PSTService
    public partial class PSTServiceImpl : IPSTService, IEnterpriseServiceProvider
    {
        #region members
        /// <summary>
        /// Child container created from the parent provider in GetContainer. Every register,
        /// resolve and evaluate call is passed on to it, and Dispose disposes it. It stays null
        /// when the constructor gets a null provider; registrations are then skipped without error
        /// and resolutions return default values.
        /// </summary>
        private IEnterpriseServiceProvider m_LocalContainer;
        /// <summary>
        /// The provider passed to the constructor, exposed unchanged by ParentContainer and
        /// Provider. Dispose does not touch it.
        /// </summary>
        private IEnterpriseServiceProvider m_ParentProvider;
        private string m_Description;
        /// <summary>
        /// Lifetime manager type, copied from the provider only when that provider also implements
        /// IService. Otherwise it is null. It is handed on to each child created by
        /// CreateChildContainer.
        /// </summary>
        private Type m_lfm;
        private string m_FQName;
        private string m_Name;
        /// <summary>
        /// Set by Dispose. Once true, Container and every register, resolve and evaluate member
        /// throw ObjectDisposedException. The capability and possibility checks resolve services
        /// through Resolve, so they throw too.
        /// </summary>
        private bool disposed = false;
        [NonSerialized]
        private ILogger m_Log;
        private DevicePolicyDescription devicePolicy;
        /// <summary>
        /// Cache keyed by channel name, holding the flag arrays produced by ConvertMask.
        /// getVoiceProtocolContextFromChannel fills it lazily and nothing here clears it, so each
        /// channel name is queried at most once per instance unless a caller edits the dictionary
        /// through SwitchCapabilities.
        /// </summary>
        private IDictionary<string, bool[]> switchCapabilitiesMask;

        /// <summary>
        /// One request message per interaction action. Its entry count sizes the array returned by
        /// getArePossibleFromInteraction, and each action's numeric value is used as the index into
        /// that array. The same instances are reused on each check, so an attribute set by one
        /// check is still present on the next.
        /// </summary>
        private IDictionary<ProtocolAction, IMessage> actionToMessageDict;
        /// <summary>
        /// Device-level counterpart with eight actions. The device bulk check and the device
        /// IsPossible overloads read and modify these instances. The interaction overloads for
        /// agent actions also read them.
        /// </summary>
        private IDictionary<DeviceAction, IMessage> actionDeviceToMessageDict;
        #endregion
        #region constructors
        /// <summary>
        /// Unity uses this constructor when it builds the service. FQName is set first so that
        /// ToString and GetHashCode have a non-null value right away. GetContainer must run before
        /// anything that logs or resolves. Both dictionaries must be filled before any check runs,
        /// because every check indexes them.
        /// </summary>
        [InjectionConstructor()]
        public PSTServiceImpl( IEnterpriseServiceProvider provider)
            : base()
        {
            // The string form of Guid.Empty serves as the initial identifier. Only the internal
            // setter can replace it.
            FQName = (Guid.Empty).ToString();
            GetContainer(provider);
            devicePolicy = new DevicePolicyDescription();
            switchCapabilitiesMask = new Dictionary<string, bool[]>();

            actionToMessageDict = new Dictionary<ProtocolAction, IMessage>();
            // Dictionary.Add throws ArgumentException on a repeated key, so each action can be
            // registered only once. The population has to follow creation of the dictionary just
            // above it.
            InitActionMessage();

            actionDeviceToMessageDict = new Dictionary<DeviceAction, IMessage>();
            InitActionDeviceMessage();
        }

        
        /// <summary>
        /// Registers 32 interaction actions. They are the same 32 that ConvertMask fills, so the
        /// PST Version 1 and PST Version 2 arrays cover one action set. Each message is created
        /// once here and then shared by all later checks, which set ForwardMode or AgentWorkMode on
        /// it before asking the switch profile.
        /// </summary>
        private void InitActionMessage()
        {
            actionToMessageDict.Add(ProtocolAction.Alternate, RequestAlternateCall.Create());
            actionToMessageDict.Add(ProtocolAction.AnswerCall, RequestAnswerCall.Create());
            actionToMessageDict.Add(ProtocolAction.AttachUserData, RequestAttachUserData.Create());
            actionToMessageDict.Add(ProtocolAction.CancelForward, RequestCallForwardCancel.Create());
            actionToMessageDict.Add(ProtocolAction.CompleteConference, RequestCompleteConference.Create());
            actionToMessageDict.Add(ProtocolAction.CompleteTransfer, RequestCompleteTransfer.Create());
            actionToMessageDict.Add(ProtocolAction.InitConference, RequestInitiateConference.Create());
            actionToMessageDict.Add(ProtocolAction.DeleteFromConference, RequestDeleteFromConference.Create());
            actionToMessageDict.Add(ProtocolAction.DeleteUserData, RequestDeleteUserData.Create());
            actionToMessageDict.Add(ProtocolAction.Hold, RequestHoldCall.Create());
            actionToMessageDict.Add(ProtocolAction.InitTransfer, RequestInitiateTransfer.Create());
            actionToMessageDict.Add(ProtocolAction.ListenDisconnect, RequestListenDisconnect.Create());
            actionToMessageDict.Add(ProtocolAction.ListenReconnect, RequestListenReconnect.Create());
            actionToMessageDict.Add(ProtocolAction.Login, RequestAgentLogin.Create());
            actionToMessageDict.Add(ProtocolAction.Logout, RequestAgentLogout.Create());
            actionToMessageDict.Add(ProtocolAction.MakeCall, RequestMakeCall.Create());
            actionToMessageDict.Add(ProtocolAction.MuteOff, RequestSetMuteOff.Create());
            actionToMessageDict.Add(ProtocolAction.MuteOn, RequestSetMuteOn.Create());
            actionToMessageDict.Add(ProtocolAction.MuteTransfer, RequestMuteTransfer.Create());
            actionToMessageDict.Add(ProtocolAction.NotReady, RequestAgentNotReady.Create());
            actionToMessageDict.Add(ProtocolAction.Ready, RequestAgentReady.Create());
            actionToMessageDict.Add(ProtocolAction.Reconnect, RequestReconnectCall.Create());
            actionToMessageDict.Add(ProtocolAction.RedirectCall, RequestRedirectCall.Create());
            actionToMessageDict.Add(ProtocolAction.ReleaseCall, RequestReleaseCall.Create());
            actionToMessageDict.Add(ProtocolAction.Retrieve, RequestRetrieveCall.Create());
            actionToMessageDict.Add(ProtocolAction.SendDTMF, RequestSendDtmf.Create());
            actionToMessageDict.Add(ProtocolAction.SetDNDOff, RequestSetDNDOff.Create());
            actionToMessageDict.Add(ProtocolAction.SetDNDOn, RequestSetDNDOn.Create());
            actionToMessageDict.Add(ProtocolAction.SetForward, RequestCallForwardSet.Create());
            actionToMessageDict.Add(ProtocolAction.SingleStepConference, RequestSingleStepConference.Create());
            actionToMessageDict.Add(ProtocolAction.SingleStepTransfer, RequestSingleStepTransfer.Create());
            actionToMessageDict.Add(ProtocolAction.UpdateUserData, RequestUpdateUserData.Create());
        }

        /// <summary>
        /// Registers the eight device actions. Login, Logout, Ready and NotReady are also the
        /// targets of the AgentAction overloads, for both interactions and devices. SetForward and
        /// CancelForward back the device ForwardAction overload.
        /// </summary>
        private void InitActionDeviceMessage()
        {
            actionDeviceToMessageDict.Add(DeviceAction.CancelForward, RequestCallForwardCancel.Create());
            actionDeviceToMessageDict.Add(DeviceAction.Login, RequestAgentLogin.Create());
            actionDeviceToMessageDict.Add(DeviceAction.Logout, RequestAgentLogout.Create());
            actionDeviceToMessageDict.Add(DeviceAction.NotReady, RequestAgentNotReady.Create());
            actionDeviceToMessageDict.Add(DeviceAction.Ready, RequestAgentReady.Create());
            actionDeviceToMessageDict.Add(DeviceAction.SetDNDOff, RequestSetDNDOff.Create());
            actionDeviceToMessageDict.Add(DeviceAction.SetDNDOn, RequestSetDNDOn.Create());
            actionDeviceToMessageDict.Add(DeviceAction.SetForward, RequestCallForwardSet.Create());
        }

        /// <summary>
        /// A null provider leaves the container, logger and lifetime manager all null. The object
        /// still constructs, but it resolves nothing. The inner null test on m_ParentProvider
        /// always passes here, because it was just assigned a non-null value.
        /// </summary>
        protected void GetContainer(IEnterpriseServiceProvider provider)
        {
            if (provider != null)
            {
                m_ParentProvider = provider;
                if (ELogger.esdkLog != null)
                {
                    m_Log = ELogger.esdkLog.CreateChildLogger("PSTService");
                }
                else
                {
                    // Reached only when the global logger is null, so m_Log ends up null and
                    // logging is skipped throughout.
                    m_Log = ELogger.esdkLog;
                }
                if (m_ParentProvider != null)
                {
                    m_LocalContainer = m_ParentProvider.CreateChildContainer();
                }

                // Only a provider that also implements IService supplies a lifetime manager. Any
                // other provider leaves m_lfm null for the children made by CreateChildContainer.
                IService service = provider as IService;
                if (service != null) { m_lfm = service.LifeTimeManager; }
            }
        }
        #endregion
        /// <summary>
        /// Returns the live cache dictionary, not a copy. An entry added or removed by a caller
        /// changes what getVoiceProtocolContextFromChannel finds and whether it queries the switch
        /// again.
        /// </summary>
        public IDictionary<string, bool[]> SwitchCapabilities { get { return switchCapabilitiesMask; } }

    #region IService Members
        /// <summary>
        /// Combined with FQName in GetHashCode, so changing the name after the object is placed in
        /// a hash-based collection changes its hash.
        /// </summary>
        public string ServiceName
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
        [EnterpriseUid()]
        public string FQName
        {
            get { return m_FQName; }
            internal set { m_FQName = value; }
        }

        /// <summary>
        /// IoC Container
        /// </summary>
        public object Container
        {
            // Throws once Dispose has run, unlike ParentContainer, which keeps returning the
            // parent provider.
            get
            {
                if (disposed)
                {
                    throw (new ObjectDisposedException("m_LocalContainer", "Container has been disposed"));
                }
                return m_LocalContainer;
            }
        }
        
        public object ParentContainer
        {
            get
            {
                return m_ParentProvider;
            }
        }

        public string Description
        {
            get
            {
                return m_Description;
            }
            set
            {
                m_Description = value;
            }
        }

        public Type LifeTimeManager
        {
            get { return m_lfm; }
        }
    #endregion
    #region IEnterpriseServiceProvider Members


        /// <summary>
        /// Builds a new provider over the local container, using the same lifetime manager and
        /// logger. It does not check the disposed flag, and it passes a null container through
        /// unchanged when none was created.
        /// </summary>
        public IEnterpriseServiceProvider CreateChildContainer()
        {
            return new EnterpriseServiceProvider(m_LocalContainer, m_lfm, m_Log);
        }

        /// <summary>
        /// All register, resolve and evaluate members follow this pattern. They throw after
        /// Dispose, pass the call on when a local container exists, and otherwise do nothing. The
        /// register and evaluate members return this so calls can be chained.
        /// </summary>
        public IEnterpriseServiceProvider RegisterType(Type from, Type to, string name)
        {
            if (disposed)
            {
                throw (new ObjectDisposedException("m_LocalContainer", "Container has been disposed"));
            }

            if (m_LocalContainer != null)
            {
                m_LocalContainer.RegisterType(from, to, name);
            }
            return this;
        }

        public IEnterpriseServiceProvider RegisterType(Type from, Type to)
        {
            if (disposed)
            {
                throw (new ObjectDisposedException("m_LocalContainer", "Container has been disposed"));
            }

            if (m_LocalContainer != null)
            {
                m_LocalContainer.RegisterType(from, to);
            }
            return this;
        }

        public IEnterpriseServiceProvider RegisterType(Type from, Type to, string name, params object[] list)
        {
            if (disposed)
            {
                throw (new ObjectDisposedException("m_LocalContainer", "Container has been disposed"));
            }

            if (m_LocalContainer != null)
            {
                m_LocalContainer.RegisterType(from, to, name, list);
            }
            return this;
        }

        public IEnterpriseServiceProvider RegisterType(Type from, Type to, params object[] list)
        {
            if (disposed)
            {
                throw (new ObjectDisposedException("m_LocalContainer", "Container has been disposed"));
            }

            if (m_LocalContainer != null)
            {
                m_LocalContainer.RegisterType(from, to, list);
            }
            return this;
        }

        public IEnterpriseServiceProvider RegisterType<T>()
        {
            if (disposed)
            {
                throw (new ObjectDisposedException("m_LocalContainer", "Container has been disposed"));
            }

            if (m_LocalContainer != null)
            {
                m_LocalContainer.RegisterType<T>();
            }
            return this;
        }
        public IEnterpriseServiceProvider RegisterInstance<TInterface>(string name, TInterface instance)
        {
            if (disposed)
            {
                throw (new ObjectDisposedException("m_LocalContainer", "Container has been disposed"));
            }

            if (m_LocalContainer != null)
            {
                m_LocalContainer.RegisterInstance<TInterface>(name, instance);
            }
            return this;
        }

        /// <summary>
        /// Returns default(T) when there is no local container, which is null for reference types.
        /// IsCapable and the rule lookups use such results without a null check.
        /// </summary>
        public T Resolve<T>()
        {
            if (disposed)
            {
                throw (new ObjectDisposedException("m_LocalContainer", "Container has been disposed"));
            }

            if (m_LocalContainer != null)
            {
                return m_LocalContainer.Resolve<T>();
            }
            return default(T);
        }

        /// <summary>
        /// Named resolution. The voiceService and channelService lookups in this class go through
        /// this overload.
        /// </summary>
        public T Resolve<T>(string name)
        {
            if (disposed)
            {
                throw (new ObjectDisposedException("m_LocalContainer", "Container has been disposed"));
            }

            if (m_LocalContainer != null)
            {
                return m_LocalContainer.Resolve<T>(name);
            }
            return default(T);
        }

        /// <summary>
        /// Non-generic form. Returns null rather than throwing when no container exists.
        /// </summary>
        public object Resolve(Type t)
        {
            if (disposed)
            {
                throw (new ObjectDisposedException("m_LocalContainer", "Container has been disposed"));
            }

            if (m_LocalContainer != null)
            {
                return m_LocalContainer.Resolve(t);
            }
            return null;
        }

        public object Resolve(Type t, string name)
        {
            if (disposed)
            {
                throw (new ObjectDisposedException("m_LocalContainer", "Container has been disposed"));
            }

            if (m_LocalContainer != null)
            {
                return m_LocalContainer.Resolve(t, name);
            }
            return null;
        }

        /// <summary>
        /// Returns null, not an empty sequence, when no local container exists, so callers must
        /// test before enumerating.
        /// </summary>
        public IEnumerable<T> ResolveAll<T>()
        {
            if (disposed)
            {
                throw (new ObjectDisposedException("m_LocalContainer", "Container has been disposed"));
            }

            if (m_LocalContainer != null)
            {
                return m_LocalContainer.ResolveAll<T>();
            }
            return null;
        }

        /// <summary>
        /// Passes the data to the local container's Evaluate and returns this. It does nothing when
        /// no container exists.
        /// </summary>
        public IEnterpriseServiceProvider Evaluate<T>(T data)
        {
            if (disposed)
            {
                throw (new ObjectDisposedException("m_LocalContainer", "Container has been disposed"));
            }

            if (m_LocalContainer != null)
            {
                m_LocalContainer.Evaluate(data);
            }
            return this;
        }

        public IEnterpriseServiceProvider Evaluate<T>(T data, string name)
        {
            if (disposed)
            {
                throw (new ObjectDisposedException("m_LocalContainer", "Container has been disposed"));
            }

            if (m_LocalContainer != null)
            {
                m_LocalContainer.Evaluate(data, name);
            }
            return this;
        }

        public IEnterpriseServiceProvider Provider
        {
            get { return m_ParentProvider; }
        }

    #endregion
    #region load 

        /// <summary>
        /// File pattern, defaulting to "*.dll". In this class it is only stored and returned.
        /// </summary>
        public string Filter
        {
            get { return m_filter; }
            set { m_filter = value; }
        }

        private string m_filter = "*.dll";
    #endregion
    #region object Members

        /// <summary>
        /// Hashes the concatenation of name and FQName, where a null operand concatenates as empty.
        /// For example, name "pst" with FQName "x" hashes the string "pstx".
        /// </summary>
        public override int GetHashCode()
        {
            return (m_Name + m_FQName).GetHashCode();
        }

        /// <summary>
        /// Returns the FQName string. This relies on m_FQName being non-null, which the constructor
        /// ensures until the internal setter assigns something else.
        /// </summary>
        public override string ToString()
        {
            return (m_FQName.ToString());
        }

        #endregion
    #region IDispose

        #region IDisposable Members

        /// <summary>
        /// Disposes managed resources and then suppresses finalization, since the cleanup has
        /// already run.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The container is disposed only on the first call made with disposing true. The flag is
        /// set on every call, so a second Dispose does nothing, and from then on members guarded by
        /// the flag throw.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Dispose managed ressources
                    if (m_LocalContainer != null)
                    {
                        ((IDisposable)m_LocalContainer).Dispose();
                    }
                }
            }
            this.disposed = true;
        }

        #endregion

        #endregion
    #region Methods of DevicePolicy

        /// <summary>
        /// Builds one possibility flag per interaction action from the switch profile of the rule
        /// found for the interaction's owner devices. It returns null for a null interaction or
        /// when no rule is found. Once a rule exists it returns an array; failures after that point
        /// leave slots false rather than producing null.
        /// </summary>
        private bool[] getArePossibleFromInteraction(IInteraction interaction)
        {
            if (interaction == null)
                return null;
            InteractionContext ctx = new InteractionContext
            {
                Status = interaction.State
            };
            ctx.IsRelated = ((interaction.RelatedId != null) && (interaction.RelatedId.Length > 0));

            // Walks the owner's devices in order and takes the first non-null rule. A null owner,
            // no devices, or no rule on any device leads to the null return below.
            IProtocolRule rule = getProtocolRuleFromInteraction(interaction);
            if (rule == null)
            {
                if (m_Log != null)
                {
                    m_Log.Error("getArePossibleFromInteraction : No switch policy found because Parties doesn't contains Owner");
                }
                return null;
            }

            string switchPolicyKey = rule.SwitchType;
            // Every slot starts false. An action that is not reached, or whose evaluation is cut
            // short by an exception, therefore reads as not possible.
            bool[] arePossibleFromPolicy = new bool[actionToMessageDict.Count];
            try
            {
                // The related interaction is looked up through the voice service resolved under
                // the name "voiceService". The primary interaction is tried first.
                IVoiceService voiceService = Resolve<IVoiceService>("voiceService");
                IInteraction relatedInteraction = Strategy.StrategyHelper.SearchPrimaryInteraction(voiceService, interaction);
                // Reference equality: when the primary search yields this same object, another
                // engaged interaction is looked up instead. Whichever object results is passed on
                // as the related interaction.
                if (relatedInteraction == interaction)
                    relatedInteraction = Strategy.StrategyHelper.FindOtherEngagedInteractions(voiceService, interaction);
                // The context comes from the rule's switch profile. It is null when the rule has
                // no profile or the profile returns none, and then every slot stays false and only
                // a warning is logged.
                var ctxt = CreateFunctionHandlingContext(interaction, relatedInteraction, rule);
                if (ctxt != null)
                {
                    // Each action writes only its own slot, so dictionary enumeration order does
                    // not affect the result.
                    foreach (ProtocolAction action in actionToMessageDict.Keys)
                    {
                        IMessage msg = actionToMessageDict[action];
                        if (msg == null)
                        {
                            if (m_Log != null)
                                m_Log.Debug("Result Policy: Interaction ID=" + interaction.Id +
                                                ", SwitchType=" + switchPolicyKey + "; this message is not managed by policy=" + msg.Name);
                            arePossibleFromPolicy[(int)action] = false;
                            continue;
                        }
                        switch (action)
                        {
                            // Tries each ForwardModeType in enum value order, skipping modes that
                            // EsdkToPsdk maps to null. The slot is overwritten after each try. The
                            // inner break leaves the foreach on the first true result and the
                            // outer break leaves the switch. For example, with modes A, B and C
                            // where A fails and B succeeds, C is never tried and the slot is true.
                            // If every mode fails, the slot is false. If no mode converts, the
                            // slot keeps its initial false.
                            case ProtocolAction.CancelForward:
                                foreach (object enumForwardMode in Enum.GetValues(typeof(ForwardModeType)))
                                {
                                    ForwardModeType forwardModeType = (ForwardModeType)enumForwardMode;
                                    object fordMode = forwardModeType.EsdkToPsdk();
                                    if (fordMode != null)
                                    {
                                        msg["ForwardMode"] = (ForwardMode)fordMode;
                                        bool isPossible = rule.GetSwitchProfile().IsFunctionAvailable(ctxt, msg);
                                        arePossibleFromPolicy[(int)action] = isPossible;
                                        if (isPossible)
                                        {
                                            break;
                                        }
                                    }
                                }
                                break;
                            // Same first-success search as CancelForward, over WorkMode values,
                            // setting AgentWorkMode on the shared login message. Whichever mode
                            // was tried last stays set on that message after the loop.
                            case ProtocolAction.Login:
                                foreach (object enumWorkMode in Enum.GetValues(typeof(WorkMode)))
                                {
                                    WorkMode workModeType = (WorkMode)enumWorkMode;
                                    object workMode = workModeType.EsdkToPsdk();
                                    if (workMode != null)
                                    {
                                        msg["AgentWorkMode"] = (AgentWorkMode)workMode;
                                        bool isPossible = rule.GetSwitchProfile().IsFunctionAvailable(ctxt, msg);
                                        arePossibleFromPolicy[(int)action] = isPossible;
                                        if (isPossible)
                                        {
                                            break;
                                        }
                                    }
                                }
                                break;
                            // Logout uses the same WorkMode search. The switch profile sees the
                            // work mode attribute as part of the request.
                            case ProtocolAction.Logout:
                                foreach (object enumWorkMode in Enum.GetValues(typeof(WorkMode)))
                                {
                                    WorkMode workModeType = (WorkMode)enumWorkMode;
                                    object workMode = workModeType.EsdkToPsdk();
                                    if (workMode != null)
                                    {
                                        msg["AgentWorkMode"] = (AgentWorkMode)workMode;
                                        bool isPossible = rule.GetSwitchProfile().IsFunctionAvailable(ctxt, msg);
                                        arePossibleFromPolicy[(int)action] = isPossible;
                                        if (isPossible)
                                        {
                                            break;
                                        }
                                    }
                                }
                                break;
                            // SetForward repeats the ForwardModeType search. It writes ForwardMode
                            // onto the shared message that the SetForward overloads of IsPossible
                            // also use.
                            case ProtocolAction.SetForward:
                                foreach (object enumForwardMode in Enum.GetValues(typeof(ForwardModeType)))
                                {
                                    ForwardModeType forwardModeType = (ForwardModeType)enumForwardMode;
                                    object fordMode = forwardModeType.EsdkToPsdk();
                                    if (fordMode != null)
                                    {
                                        msg["ForwardMode"] = (ForwardMode)fordMode;
                                        bool isPossible = rule.GetSwitchProfile().IsFunctionAvailable(ctxt, msg);
                                        arePossibleFromPolicy[(int)action] = isPossible;
                                        if (isPossible)
                                        {
                                            break;
                                        }
                                    }
                                }
                                break;
                            // Ready is considered possible when any convertible work mode is
                            // accepted by the profile.
                            case ProtocolAction.Ready:
                                foreach (object enumWorkMode in Enum.GetValues(typeof(WorkMode)))
                                {
                                    WorkMode workModeType = (WorkMode)enumWorkMode;
                                    object workMode = workModeType.EsdkToPsdk();
                                    if (workMode != null)
                                    {
                                        msg["AgentWorkMode"] = (AgentWorkMode)workMode;
                                        bool isPossible = rule.GetSwitchProfile().IsFunctionAvailable(ctxt, msg);
                                        arePossibleFromPolicy[(int)action] = isPossible;
                                        if (isPossible)
                                        {
                                            break;
                                        }
                                    }
                                }
                                break;
                            // NotReady follows the same rule as Ready, with its own shared
                            // message.
                            case ProtocolAction.NotReady:
                                foreach (object enumWorkMode in Enum.GetValues(typeof(WorkMode)))
                                {
                                    WorkMode workModeType = (WorkMode)enumWorkMode;
                                    object workMode = workModeType.EsdkToPsdk();
                                    if (workMode != null)
                                    {
                                        msg["AgentWorkMode"] = (AgentWorkMode)workMode;
                                        bool isPossible = rule.GetSwitchProfile().IsFunctionAvailable(ctxt, msg);
                                        arePossibleFromPolicy[(int)action] = isPossible;
                                        if (isPossible)
                                        {
                                            break;
                                        }
                                    }
                                }
                                break;
                            // The remaining actions are checked once with the message exactly as
                            // stored, with no mode attribute added.
                            default:
                                arePossibleFromPolicy[(int)action] = rule.GetSwitchProfile().IsFunctionAvailable(ctxt, msg);
                                break;
                        }
                    }
                }
                else
                {
                    if (m_Log != null)
                    {
                        m_Log.Warn("getArePossibleFromInteraction CreateFunctionHandlingContext is null");
                    }
                }
            }
            catch (Exception exp)
            {
                if (m_Log != null)
                {
                    m_Log.Error("getArePossibleFromInteraction exception " + exp.Message);
                }
            }
            return arePossibleFromPolicy;
        }

        /// <summary>
        /// Writes the device flags to the debug log only when a logger exists, debug is enabled and
        /// the array is non-null. DeviceAction values supply the labels.
        /// </summary>
        private void DumpPossibleDevice(bool[] list)
        {
            if (m_Log != null)
            {
                if (m_Log.IsDebugEnabled)
                {
                    if (list != null)
                    {
                        Array ar = Enum.GetValues(typeof(DeviceAction));
                        if (ar != null)
                        {
                            m_Log.Debug(string.Format(CultureInfo.InvariantCulture,
                                "PST Device:\n {0}", BuildList(ar, list)));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Interaction counterpart of the device dump, labelled with ProtocolAction values.
        /// </summary>
        private void DumpPossibleInteraction(bool[] list)
        {
            if (m_Log != null)
            {
                if (m_Log.IsDebugEnabled)
                {
                    if (list != null)
                    {
                        Array ar = Enum.GetValues(typeof(ProtocolAction));
                        if (ar != null)
                        {
                            m_Log.Debug(string.Format(CultureInfo.InvariantCulture,
                                "PST Interaction:\n {0}", BuildList(ar, list)));
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Pairs list[i] with ar.GetValue(i) and writes one line per flag in the form tab,
        /// [member]=True or False, newline. Enum.GetValues returns members sorted by value, so
        /// label i names the i-th smallest member. That matches slot (int)action only when the
        /// values run 0, 1, 2 and so on. If list is longer than ar, GetValue throws
        /// IndexOutOfRangeException.
        /// </summary>
        private string BuildList(Array ar, bool[] list)
        {
            StringBuilder builder = new StringBuilder();
            int index = 0;
            foreach (bool b in list)
            {
                builder.Append("\t");
                builder.Append("[");
                builder.Append(ar.GetValue(index));
                builder.Append("]=");
                builder.Append(b);
                builder.Append("\n");
                index++;
            }
            return builder.ToString();
        }

        /// <summary>
        /// Null input gives null. Otherwise it returns the group members reported by DeviceHelper
        /// with null entries removed, which may be an empty array.
        /// </summary>
        private IDevice[] GetAssociatedDevices(IDictionary<string, IDevice> list)
        {
            if (list != null)
            {
                List<IDevice> associatedDevice = new List<IDevice>();
                IDevice[] localDevices = DeviceHelper.GetGroupOfDevices(list);
                foreach (IDevice device in localDevices)
                {
                    if (device != null)
                    {
                        associatedDevice.Add(device);
                    }
                }
                return (associatedDevice.ToArray());
            }
            return null;
        }

        /// <summary>
        /// Builds a parallel array in which index i holds the controller of list[i], cast to
        /// IController. Null input gives null. The device and controller arrays stay aligned for
        /// FindVirtualDevice.
        /// </summary>
        private IController[] GetAssociatedControllers(IDevice[] list)
        {
            IController[] associatedControllers = null;
            if (list != null)
            {
                int index = 0;
                associatedControllers = new IController[list.GetLength(0)];
                foreach (IDevice device in list)
                {
                    associatedControllers[index++] = (IController)device.Controller;
                }
            }
            return associatedControllers;
        }
        /// <summary>
        /// Device counterpart of the interaction bulk check. It returns null for a null device or
        /// when no rule is found; otherwise it returns eight flags indexed by DeviceAction value,
        /// with unevaluated or failed slots left false.
        /// </summary>
        private bool[] getArePossibleDevice(IDevice device)
        {
            if (device == null)
                return null;
            IProtocolRule rule = getProtocolRuleFromDevice(device);
            if (rule == null)
            {
                if (m_Log != null)
                {
                    m_Log.Error("getArePossibleDevice : No switch policy found");
                }
                return null;
            }

            ISwitchProfile switchprofile = rule.GetSwitchProfile();
            IDevice tmpDevice = device;
            // For a device with a non-empty group, the switch profile picks a virtual device from
            // the group's devices and controllers, in round-robin mode, for a freshly created
            // MakeCall request. The context is then built for that chosen device rather than for
            // the one passed in.
            if ((device.Group != null) && (device.Group.Count > 0))
            {
                IDevice[] devices = GetAssociatedDevices(device.Group);
                tmpDevice = switchprofile.FindVirtualDevice(GetAssociatedControllers(devices),
                                                            devices, Torravan.Enterprise.SwitchAbstraction.DeviceModeType.RoundRobin,
                                                            RequestMakeCall.Create());
            }
            string switchPolicyKey = rule.SwitchType;
            DeviceContext ctx = new DeviceContext();
            ctx.Status = tmpDevice.State;
            // Sized by the device dictionary's eight entries. Each DeviceAction key's numeric
            // value must be below eight to index it.
            bool[] arePossibleFromPolicy = new bool[actionDeviceToMessageDict.Count];
            try
            {
                var ctxt = CreateFunctionHandlingContext(tmpDevice, rule);
                if (ctxt != null)
                {
                    // Each action writes only its own slot, so the order in which the keys are
                    // enumerated does not matter.
                    foreach (DeviceAction action in actionDeviceToMessageDict.Keys)
                    {
                        IMessage msg = actionDeviceToMessageDict[action];
                        if (msg == null)
                        {
                            if (m_Log != null)
                                m_Log.Debug("Result Policy: Device ID=" + tmpDevice.Name +
                                                ", SwitchType=" + switchPolicyKey + "; this message is not managed by policy=" + msg.Name);
                            arePossibleFromPolicy[(int)action] = false;
                            continue;
                        }
                        switch (action)
                        {
                            // Tries forward modes in enum value order and stops at the first one
                            // the profile accepts. Modes that EsdkToPsdk maps to null are skipped,
                            // and the slot keeps the last tried result.
                            case DeviceAction.CancelForward:
                                foreach (object enumForwardMode in Enum.GetValues(typeof(ForwardModeType)))
                                {
                                    ForwardModeType forwardModeType = (ForwardModeType)enumForwardMode;
                                    object fordMode = forwardModeType.EsdkToPsdk();
                                    if (fordMode != null)
                                    {
                                        msg["ForwardMode"] = (ForwardMode)fordMode;
                                        bool isPossible = rule.GetSwitchProfile().IsFunctionAvailable(ctxt, msg);
                                        arePossibleFromPolicy[(int)action] = isPossible;
                                        if (isPossible)
                                        {
                                            break;
                                        }
                                    }
                                }
                                break;
                            // SetForward uses the same forward mode search, on its own shared
                            // message.
                            case DeviceAction.SetForward:
                                foreach (object enumForwardMode in Enum.GetValues(typeof(ForwardModeType)))
                                {
                                    ForwardModeType forwardModeType = (ForwardModeType)enumForwardMode;
                                    object fordMode = forwardModeType.EsdkToPsdk();
                                    if (fordMode != null)
                                    {
                                        msg["ForwardMode"] = (ForwardMode)fordMode;
                                        bool isPossible = rule.GetSwitchProfile().IsFunctionAvailable(ctxt, msg);
                                        arePossibleFromPolicy[(int)action] = isPossible;
                                        if (isPossible)
                                        {
                                            break;
                                        }
                                    }
                                }
                                break;
                        
                            // Login tries work modes until one is accepted. The last mode tried
                            // stays on the shared message.
                            case DeviceAction.Login:
                                foreach (object enumWorkMode in Enum.GetValues(typeof(WorkMode)))
                                {
                                    WorkMode workModeType = (WorkMode)enumWorkMode;
                                    object workMode = workModeType.EsdkToPsdk();
                                    if (workMode != null)
                                    {
                                        msg["AgentWorkMode"] = (AgentWorkMode)workMode;
                                        bool isPossible = rule.GetSwitchProfile().IsFunctionAvailable(ctxt, msg);
                                        arePossibleFromPolicy[(int)action] = isPossible;
                                        if (isPossible)
                                        {
                                            break;
                                        }
                                    }
                                }
                                break;
                            // Logout uses the same work mode search as Login.
                            case DeviceAction.Logout:
                                foreach (object enumWorkMode in Enum.GetValues(typeof(WorkMode)))
                                {
                                    WorkMode workModeType = (WorkMode)enumWorkMode;
                                    object workMode = workModeType.EsdkToPsdk();
                                    if (workMode != null)
                                    {
                                        msg["AgentWorkMode"] = (AgentWorkMode)workMode;
                                        bool isPossible = rule.GetSwitchProfile().IsFunctionAvailable(ctxt, msg);
                                        arePossibleFromPolicy[(int)action] = isPossible;
                                        if (isPossible)
                                        {
                                            break;
                                        }
                                    }
                                }
                                break;
                            // Ready uses the same first-accepted work mode rule.
                            case DeviceAction.Ready:
                                foreach (object enumWorkMode in Enum.GetValues(typeof(WorkMode)))
                                {
                                    WorkMode workModeType = (WorkMode)enumWorkMode;
                                    object workMode = workModeType.EsdkToPsdk();
                                    if (workMode != null)
                                    {
                                        msg["AgentWorkMode"] = (AgentWorkMode)workMode;
                                        bool isPossible = rule.GetSwitchProfile().IsFunctionAvailable(ctxt, msg);
                                        arePossibleFromPolicy[(int)action] = isPossible;
                                        if (isPossible)
                                        {
                                            break;
                                        }
                                    }
                                }
                                break;
                            // NotReady uses the same first-accepted work mode rule.
                            case DeviceAction.NotReady:
                                foreach (object enumWorkMode in Enum.GetValues(typeof(WorkMode)))
                                {
                                    WorkMode workModeType = (WorkMode)enumWorkMode;
                                    object workMode = workModeType.EsdkToPsdk();
                                    if (workMode != null)
                                    {
                                        msg["AgentWorkMode"] = (AgentWorkMode)workMode;
                                        bool isPossible = rule.GetSwitchProfile().IsFunctionAvailable(ctxt, msg);
                                        arePossibleFromPolicy[(int)action] = isPossible;
                                        if (isPossible)
                                        {
                                            break;
                                        }
                                    }
                                }
                                break;
                            // SetDNDOn and SetDNDOff reach this branch and are checked once with
                            // the stored message.
                            default:
                                arePossibleFromPolicy[(int)action] = rule.GetSwitchProfile().IsFunctionAvailable(ctxt, msg);
                                break;
                        }
                    }
                }
                else
                {
                    if (m_Log != null)
                    {
                        m_Log.Warn("[Device] " + device.Name + " [getArePossibleDevice] CreateFunctionHandlingContext is null");
                    }
                }
            }
            catch (Exception exp)
            {
                if (m_Log != null)
                {
                    m_Log.Error("[Device] " + device.Name + " [getArePossibleDevice] exception" + exp.Message);
                }
            }
            return arePossibleFromPolicy;
        }

        #region PST Version 1
        /// <summary>
        /// Capability check by channel ID. It returns false when the channel service finds no
        /// channel, and also when no context can be built because the channel is closed and not yet
        /// cached. A new policy description is created on each call, and the action's predicate is
        /// applied to the context holding the cached flags.
        /// </summary>
        public bool IsCapable(string ID, ProtocolAction action)
        {
            IChannelService srv = Resolve<IChannelService>("channelService");
            IClientChannel channel = srv.GetChannel(ID);
            if (channel == null)
            {
                return false;
            }
            VoiceProtocolPolicyDescription ext_policyDescription = new VoiceProtocolPolicyDescription();
            VoiceProtocolContext ctx = getVoiceProtocolContextFromChannel(channel);
            if (ctx != null)
            {
                Func<VoiceProtocolContext, bool> func = ext_policyDescription.FunctionAvalabilityPredicates[action];
                return func(ctx);
            }
            return (false);

        }

        /// <summary>
        /// Returns null when no channel matches the ID; otherwise it returns the flags computed
        /// from that channel's cached capabilities.
        /// </summary>
        public bool[] AreCapable(string ID)
        {
            IChannelService srv = Resolve<IChannelService>("channelService");
            IClientChannel channel = srv.GetChannel(ID);
            if (channel == null)
            {
                return null;
            }
            return getAreCapableFromChannel(channel);
        }

        /// <summary>
        /// The array length equals the number of predicates in the policy description. It is all
        /// false when there is no context or the cached capabilities are null, as happens after a
        /// failed query. Otherwise slot (int)action holds that action's predicate result.
        /// </summary>
        private bool[] getAreCapableFromChannel(IClientChannel channel)
        {
            VoiceProtocolPolicyDescription policyDescription = new VoiceProtocolPolicyDescription();
            VoiceProtocolContext ctx = getVoiceProtocolContextFromChannel(channel);
            bool[] arecapable = new bool[policyDescription.FunctionAvalabilityPredicates.Keys.Count];

            if (ctx == null || ctx.Capabilities == null)
                return arecapable;

            foreach (ProtocolAction action in policyDescription.FunctionAvalabilityPredicates.Keys)
            {
                var func = policyDescription.FunctionAvalabilityPredicates[action];

                arecapable[(int)action] = func(ctx);
            }
            return (arecapable);

        }

        /// <summary>
        /// Sends a server query only on an opened channel, as a synchronous request through the
        /// channel's protocol cast to IRequestChannel. Only a reply whose Id is 93 is read, as
        /// EventServerInfo, and its capability mask is converted. Any other reply, or no reply,
        /// gives null.
        /// </summary>
        private bool[] QueryServer(IClientChannel channel, KeyValueCollection extensions)
        {
            RequestQueryServer requestQueryServer = RequestQueryServer.Create();

            if (channel.State != ChannelState.Opened)
                return null;

            IMessage eventServerInfo = ((IRequestChannel)channel.Protocol).Request(requestQueryServer);

            if (eventServerInfo != null)
            {
                switch (eventServerInfo.Id)
                {
                    case 93:
                        EventServerInfo evt = eventServerInfo as EventServerInfo;
                        Torravan.Platform.Voice.Protocols.TServer.EventMask capabilitiesMask = evt.Capabilities;
                        return ConvertMask(capabilitiesMask);
                }
            }

            return null;
        }

        /// <summary>
        /// Converts the switch event mask into a 512-slot flag array indexed by ProtocolAction
        /// value. Only the 32 actions listed take a value, each read with mask.IsSet at a fixed
        /// position; all other slots stay false. For example, when position 16 is set,
        /// binMask[(int)ProtocolAction.AnswerCall] becomes true. Action values must stay below 512
        /// to be indexed here.
        /// </summary>
        public bool[] ConvertMask(Torravan.Platform.Voice.Protocols.TServer.EventMask mask)
        {
            bool[] binMask = new bool[512];

            binMask[(int)ProtocolAction.Alternate] = mask.IsSet(28);
            binMask[(int)ProtocolAction.AnswerCall] = mask.IsSet(16);
            binMask[(int)ProtocolAction.CompleteConference] = mask.IsSet(21);
            binMask[(int)ProtocolAction.CompleteTransfer] = mask.IsSet(26);
            binMask[(int)ProtocolAction.InitConference] = mask.IsSet(20);
            binMask[(int)ProtocolAction.InitTransfer] = mask.IsSet(23);
            binMask[(int)ProtocolAction.MakeCall] = mask.IsSet(14);
            binMask[(int)ProtocolAction.MuteTransfer] = mask.IsSet(24);
            binMask[(int)ProtocolAction.Reconnect] = mask.IsSet(29);
            binMask[(int)ProtocolAction.ReleaseCall] = mask.IsSet(17);
            binMask[(int)ProtocolAction.Retrieve] = mask.IsSet(19);
            binMask[(int)ProtocolAction.SingleStepConference] = mask.IsSet(120);
            binMask[(int)ProtocolAction.SingleStepTransfer] = mask.IsSet(25);
            binMask[(int)ProtocolAction.DeleteFromConference] = mask.IsSet(22);
            binMask[(int)ProtocolAction.DeleteUserData] = mask.IsSet(32);
            binMask[(int)ProtocolAction.Hold] = mask.IsSet(18);
            binMask[(int)ProtocolAction.MuteOff] = mask.IsSet(144);
            binMask[(int)ProtocolAction.MuteOn] = mask.IsSet(143);
            binMask[(int)ProtocolAction.RedirectCall] = mask.IsSet(103);
            binMask[(int)ProtocolAction.ListenDisconnect] = mask.IsSet(104);
            binMask[(int)ProtocolAction.ListenReconnect] = mask.IsSet(105);
            binMask[(int)ProtocolAction.AttachUserData] = mask.IsSet(30);
            binMask[(int)ProtocolAction.SendDTMF] = mask.IsSet(97);
            binMask[(int)ProtocolAction.CancelForward] = mask.IsSet(35);
            binMask[(int)ProtocolAction.SetDNDOff] = mask.IsSet(13);
            binMask[(int)ProtocolAction.SetDNDOn] = mask.IsSet(12);
            binMask[(int)ProtocolAction.UpdateUserData] = mask.IsSet(31);
            binMask[(int)ProtocolAction.SetForward] = mask.IsSet(34);
            binMask[(int)ProtocolAction.Login] = mask.IsSet(8);
            binMask[(int)ProtocolAction.Logout] = mask.IsSet(9);
            binMask[(int)ProtocolAction.Ready] = mask.IsSet(10);
            binMask[(int)ProtocolAction.NotReady] = mask.IsSet(11);

            return binMask;
        }
        #endregion
        #region PST Version 2
        /// <summary>
        /// Single-action interaction check. It delegates to getIsPossibleFromInteraction, which
        /// searches modes for the mode-dependent actions.
        /// </summary>
        public bool IsPossible(IInteraction interaction, ProtocolAction action)
        {
            return getIsPossibleFromInteraction(interaction, action);
        }

        /// <summary>
        /// Only Login, Logout, Ready and NotReady map to a message; any other AgentAction returns
        /// false. If the mode converts to null, the shared message keeps whatever work mode an
        /// earlier check left on it. The related interaction is found the same way as in the bulk
        /// check, and a null context is still passed to the profile.
        /// </summary>
        public bool IsPossible(IInteraction interaction, AgentAction action, WorkMode mode)
        {
            var ctx = new InteractionContext();
            ctx.Status = interaction.State;

            IProtocolRule rule = getProtocolRuleFromInteraction(interaction);
            if (rule == null)
            {
                if (m_Log != null)
                {
                    m_Log.Error("getIsPossibleFromInteraction : No switch policy found");
                }
                return false;
            }

            IMessage msg = null;
            switch (action)
            {
                case AgentAction.Login:
                    msg = actionDeviceToMessageDict[DeviceAction.Login];
                    break;
                case AgentAction.Logout:
                    msg = actionDeviceToMessageDict[DeviceAction.Logout];
                    break;
                case AgentAction.Ready:
                    msg = actionDeviceToMessageDict[DeviceAction.Ready];
                    break;
                case AgentAction.NotReady:
                    msg = actionDeviceToMessageDict[DeviceAction.NotReady];
                    break;
            }
            if (msg == null)
                return false;

            var protocolMode = mode.EsdkToPsdk();
            if (protocolMode != null)
            {
                msg["AgentWorkMode"] = (AgentWorkMode)protocolMode;
            }
            if (msg == null)
                return false;

            IVoiceService voiceService = Resolve<IVoiceService>("voiceService");
            IInteraction relatedInteraction = Strategy.StrategyHelper.SearchPrimaryInteraction(voiceService, interaction);
            if (relatedInteraction == interaction)
                relatedInteraction = Strategy.StrategyHelper.FindOtherEngagedInteractions(voiceService, interaction);
            var ctxt = CreateFunctionHandlingContext(interaction, relatedInteraction, rule);

            return rule.GetSwitchProfile().IsFunctionAvailable(ctxt, msg);
        }

        /// <summary>
        /// Forward counterpart. SetForward and CancelForward map to the shared interaction
        /// messages, and the converted mode is written into ForwardMode before the profile is
        /// asked.
        /// </summary>
        public bool IsPossible(IInteraction interaction, ForwardAction action, ForwardModeType mode)
        {
            var ctx = new InteractionContext();
            ctx.Status = interaction.State;

            IProtocolRule rule = getProtocolRuleFromInteraction(interaction);
            if (rule == null)
            {
                if (m_Log != null)
                {
                    m_Log.Error("getIsPossibleFromInteraction : No switch policy found");
                }
                return false;
            }

            IMessage msg = null;
            switch (action)
            {
                case ForwardAction.SetForward:
                    msg = actionToMessageDict[ProtocolAction.SetForward];
                    break;
                case ForwardAction.CancelForward:
                    msg = actionToMessageDict[ProtocolAction.CancelForward];
                    break;
            }
            if (msg == null)
                return false;

            var protocolMode = mode.EsdkToPsdk();
            if (protocolMode != null)
            {
                msg["ForwardMode"] = (ForwardMode)protocolMode;
            }
            if (msg == null)
                return false;

            IVoiceService voiceService = Resolve<IVoiceService>("voiceService");
            IInteraction relatedInteraction = Strategy.StrategyHelper.SearchPrimaryInteraction(voiceService, interaction);
            if (relatedInteraction == interaction)
                relatedInteraction = Strategy.StrategyHelper.FindOtherEngagedInteractions(voiceService, interaction);

            var ctxt = CreateFunctionHandlingContext(interaction, relatedInteraction, rule);

            return rule.GetSwitchProfile().IsFunctionAvailable(ctxt, msg);
        }

        /// <summary>
        /// Looks up the rule first, so a missing rule returns false before any mode search. The six
        /// mode-dependent actions return true as soon as any mode passes through the matching
        /// overload, and each of those calls repeats the rule lookup and context building. Every
        /// other action is checked once with its stored message.
        /// </summary>
        private bool getIsPossibleFromInteraction(IInteraction interaction, ProtocolAction action)
        {
            var ctx = new InteractionContext();
            ctx.Status = interaction.State;

            IProtocolRule rule = getProtocolRuleFromInteraction(interaction);
            if (rule == null)
            {
                if (m_Log != null)
                {
                    m_Log.Error("getIsPossibleFromInteraction : No switch policy found");
                }
                return false;
            }

            switch (action)
            {
                case ProtocolAction.SetForward:
                    foreach (object enumForwardMode in Enum.GetValues(typeof(ForwardModeType)))
                    {
                        ForwardModeType forwardModeType = (ForwardModeType)enumForwardMode;
                        bool possible = IsPossible(interaction, ForwardAction.SetForward, forwardModeType);
                        if (possible)
                            return true;
                    }
                    return false;
                case ProtocolAction.CancelForward:
                    foreach (object enumForwardMode in Enum.GetValues(typeof(ForwardModeType)))
                    {
                        ForwardModeType forwardModeType = (ForwardModeType)enumForwardMode;
                        bool possible = IsPossible(interaction, ForwardAction.CancelForward, forwardModeType);
                        if (possible)
                            return true;
                    }
                    return false;
                case ProtocolAction.Login:
                    foreach (object enumWorkMode in Enum.GetValues(typeof(WorkMode)))
                    {
                        WorkMode workModeType = (WorkMode)enumWorkMode;
                        bool possible = IsPossible(interaction, AgentAction.Login, workModeType);
                        if (possible)
                            return true;
                    }
                    return false;
                case ProtocolAction.Logout:
                    foreach (object enumWorkMode in Enum.GetValues(typeof(WorkMode)))
                    {
                        WorkMode workModeType = (WorkMode)enumWorkMode;
                        bool possible = IsPossible(interaction, AgentAction.Logout, workModeType);
                        if (possible)
                            return true;
                    }
                    return false;
                case ProtocolAction.Ready:
                    foreach (object enumWorkMode in Enum.GetValues(typeof(WorkMode)))
                    {
                        WorkMode workModeType = (WorkMode)enumWorkMode;
                        bool possible = IsPossible(interaction, AgentAction.Ready, workModeType);
                        if (possible)
                            return true;
                    }
                    return false;
                case ProtocolAction.NotReady:
                    foreach (object enumWorkMode in Enum.GetValues(typeof(WorkMode)))
                    {
                        WorkMode workModeType = (WorkMode)enumWorkMode;
                        bool possible = IsPossible(interaction, AgentAction.NotReady, workModeType);
                        if (possible)
                            return true;
                    }
                    return false;
            }

            // The dictionary indexer throws KeyNotFoundException for a ProtocolAction that
            // InitActionMessage did not register.
            IMessage msg = actionToMessageDict[action];
            if (msg == null)
                return false;

            IVoiceService voiceService = Resolve<IVoiceService>("voiceService");
            IInteraction relatedInteraction = Strategy.StrategyHelper.SearchPrimaryInteraction(voiceService, interaction);
            if (relatedInteraction == interaction)
                relatedInteraction = Strategy.StrategyHelper.FindOtherEngagedInteractions(voiceService, interaction);
            var ctxt = CreateFunctionHandlingContext(interaction, relatedInteraction, rule);
            return rule.GetSwitchProfile().IsFunctionAvailable(ctxt, msg);
        }

        /// <summary>
        /// Takes the owner's devices in order and returns the first rule that
        /// getProtocolRuleFromDevice finds, or null if there is no owner, no devices or no rule.
        /// </summary>
        private IProtocolRule getProtocolRuleFromInteraction(IInteraction interaction)
        {
            IProtocolRule rule = null;
            IDevice[] devices = (interaction.Owner != null) ? interaction.Owner.Device : null;
            if (devices != null)
            {
                foreach (IDevice device in devices)
                {
                    rule = getProtocolRuleFromDevice(device);
                    if (rule != null)
                        return rule;
                }
            }
            return (null);
        }

        /// <summary>
        /// Asks the rule's switch profile for a context that covers both interactions, with debug
        /// lines before and after. It returns null when the rule has no switch profile.
        /// </summary>
        private object CreateFunctionHandlingContext(IInteraction interaction, IInteraction relatedInteraction, IProtocolRule rule)
        {
            if (m_Log != null)
            {
                m_Log.Debug("Request Policy Context creation begin: Interaction ID=" + interaction.Id +
                    ", SwitchType=" + rule.SwitchType);
            }
            var ctx = rule.GetSwitchProfile() != null ? rule.GetSwitchProfile().GetFunctionHandlingContext(interaction, relatedInteraction) : null;

            if (m_Log != null)
            {
                m_Log.Debug("Request Policy Context creation end: Interaction ID=" + interaction.Id +
                    ", SwitchType=" + rule.SwitchType);
            }

            return ctx;
        }

        /// <summary>
        /// Device form of the context factory. It also yields null when the rule has no switch
        /// profile.
        /// </summary>
        private object CreateFunctionHandlingContext(IDevice device, IProtocolRule rule)
        {
            if (m_Log != null)
            {
                m_Log.Debug("Request Policy Context creation: Device ID=" + device.Name +
                    ", SwitchType=" + rule.SwitchType);

            }
            var ctx = rule.GetSwitchProfile() != null ? rule.GetSwitchProfile().GetFunctionHandlingContext(device) : null;
            if (m_Log != null)
            {
                m_Log.Debug("Request Policy Context creation: Device ID=" + device.Name +
                    ", SwitchType=" + rule.SwitchType);
            }
            return ctx;
        }

        /// <summary>
        /// Returns null for a null interaction. Otherwise it returns the bulk flags, which can also
        /// be null when no rule exists, and logs them when debug is enabled.
        /// </summary>
        public bool[] ArePossible(IInteraction interaction)
        {
            if (interaction == null)
                return null;
            if (m_Log != null)
            {
                m_Log.Debug("Request Policy ArePossible begin: Interaction ID=" + interaction.Id +
                    ", State=" + interaction.State);
            }
            bool[] arePossibleFromPolicy = getArePossibleFromInteraction(interaction);

            DumpPossibleInteraction(arePossibleFromPolicy);
            if (m_Log != null)
            {
                m_Log.Debug("Request Policy ArePossible end: Interaction ID=" + interaction.Id +
                    ", State=" + interaction.State);
            }
            return (arePossibleFromPolicy);
        }
        #endregion
        // Device
        #region PST Device Version 2
        private IProtocolRule getProtocolRuleFromDevice(IDevice device)
        {
            // Lookup order: first the device's own rule when it is an IDN. Then, for each non-null
            // member of its group, the rule of that member's channel. Failing that, the rule of an
            // IDN virtual device on the same channel whose group contains a member with the same
            // name. The first non-null rule wins; otherwise the result is null.
            IProtocolRule rule = null;
            if (device is IDN)
            {
                rule = ((IDN)device).ProtocolRule;
                if (rule != null)
                {
                    return rule;
                }
            }
            // The channel service is resolved under the name "channelService" and maps each group
            // member to its channel.
            IChannelService srv = Resolve<IChannelService>("channelService");
            IDevice[] grp = DeviceHelper.GetGroupOfDevices(device);
            if (grp != null)
            {
                foreach (IDevice dn in grp)
                {
                    if (dn != null)
                    {
                        IClientChannel channel = srv.GetChannel(dn);
                        rule = (channel != null) ? (IProtocolRule)(channel.GetProtocolRule) : null;
                        if (rule != null)
                            return rule;
                        // Only devices with a non-empty group are considered as virtual devices.
                        // Membership is tested by case-sensitive name equality, and null names
                        // never match. For example, dn named "5001" matches a virtual device whose
                        // group holds devices "5001" and "5002".
                        IDevice[] lst = (channel != null) ? srv.ListDevices(channel.Name) : null;
                        if (lst != null)
                        {
                            IDevice[] list = lst.Where(z => (z.Group != null) && (z.Group.Count() > 0)).ToArray();
                            if (list != null)
                            {
                                foreach (IDevice virtualDevice in list)
                                {
                                    IDevice[] virtualDeviceGroup = DeviceHelper.GetGroupOfDevices(virtualDevice);
                                    if (virtualDeviceGroup != null)
                                    {
                                        bool isgroup = virtualDeviceGroup.Any(a => (a.Name != null) && (dn.Name != null) && a.Name.Equals(dn.Name)); 
                                        if (isgroup)
                                        {
                                            if (virtualDevice is IDN)
                                            {
                                                rule = ((IDN)virtualDevice).ProtocolRule;
                                                if (rule != null)
                                                {
                                                    return rule;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return (null);
        }

        /// <summary>
        /// Device bulk check. It logs begin and end with the device's name and state and dumps the
        /// flags when debug is enabled.
        /// </summary>
        public bool[] ArePossible(IDevice device)
        {
            if (m_Log != null)
            {
                m_Log.Debug("Request Policy ArePossible begin: Device ID=" + device.Name +
                    ", State=" + device.State);
            }
            bool[] arePossibleFromPolicy = getArePossibleDevice(device);

            DumpPossibleDevice(arePossibleFromPolicy);
            if (m_Log != null)
            {
                m_Log.Debug("Request Policy ArePossible end: Device ID=" + device.Name +
                    ", State=" + device.State);
            }
            return (arePossibleFromPolicy);
        }

        /// <summary>
        /// Same as the ID-based IsCapable but takes the channel directly, skipping the channel
        /// service lookup.
        /// </summary>
        public bool IsCapable(IClientChannel channel, ProtocolAction action)
        {
            VoiceProtocolPolicyDescription ext_policyDescription = new VoiceProtocolPolicyDescription();
            VoiceProtocolContext ctx = getVoiceProtocolContextFromChannel(channel);
            if (ctx != null)
            {
                Func<VoiceProtocolContext, bool> func = ext_policyDescription.FunctionAvalabilityPredicates[action];
                return func(ctx);
            }
            return (false);

        }

        /// <summary>
        /// Queries the switch only on a cache miss, and only when the channel is opened; a closed,
        /// uncached channel gives null and caches nothing. The query result is stored even when it
        /// is null, so a failed query is not retried for that channel name.
        /// </summary>
        private VoiceProtocolContext getVoiceProtocolContextFromChannel(IClientChannel channel)
        {
            IDictionary<string, bool[]> capabilityMask = SwitchCapabilities;
            if (!capabilityMask.ContainsKey(channel.Name))
            {
                if (channel.State != ChannelState.Opened)
                    return null;

                capabilityMask[channel.Name] = QueryServer(channel, null);
            }
            var ctx = new VoiceProtocolContext();
            ctx.Capabilities = capabilityMask[channel.Name];
            return ctx;
        }

        /// <summary>
        /// Flags for a channel passed directly. The array is all false when its cached capabilities
        /// are missing.
        /// </summary>
        public bool[] AreCapable(IClientChannel channel)
        {
            return getAreCapableFromChannel(channel);
        }

        /// <summary>
        /// Single-action device check. It delegates to getIsPossibleFromDevice.
        /// </summary>
        public bool IsPossible(IDevice device, DeviceAction action)
        {
            return getIsPossibleFromDevice(device, action);
        }

        /// <summary>
        /// Uses the device's own rule and context with the shared device messages. Only the four
        /// agent actions map to a message, and any other action returns false. A mode that converts
        /// to null leaves the previously set work mode in place.
        /// </summary>
        public bool IsPossible(IDevice device, AgentAction action, WorkMode mode)
        {
            var ctx = new DeviceContext();
            ctx.Status = device.State;

            IProtocolRule rule = getProtocolRuleFromDevice(device);
            if (rule == null)
            {
                if (m_Log != null)
                {
                    m_Log.Error("getIsPossibleFromDevice : No switch policy found");
                }
                return false;
            }

            IMessage msg = null;
            switch (action)
            {
                case AgentAction.Login:
                    msg = actionDeviceToMessageDict[DeviceAction.Login];
                    break;
                case AgentAction.Logout:
                    msg = actionDeviceToMessageDict[DeviceAction.Logout];
                    break;
                case AgentAction.Ready:
                    msg = actionDeviceToMessageDict[DeviceAction.Ready];
                    break;
                case AgentAction.NotReady:
                    msg = actionDeviceToMessageDict[DeviceAction.NotReady];
                    break;
            }
            if (msg == null)
                return false;

            var protocolMode = mode.EsdkToPsdk();
            if (protocolMode != null)
            {
                msg["AgentWorkMode"] = (AgentWorkMode)protocolMode;
            }

            var ctxt = CreateFunctionHandlingContext(device, rule);
            return rule.GetSwitchProfile().IsFunctionAvailable(ctxt, msg);
        }

        /// <summary>
        /// Writes the converted ForwardMode into the shared SetForward or CancelForward device
        /// message and asks the rule's switch profile whether it is available for this device.
        /// </summary>
        public bool IsPossible(IDevice device, ForwardAction action, ForwardModeType mode)
        {
            var ctx = new DeviceContext();
            ctx.Status = device.State;

            IProtocolRule rule = getProtocolRuleFromDevice(device);
            if (rule == null)
            {
                if (m_Log != null)
                {
                    m_Log.Error("getIsPossibleFromDevice : No switch policy found");
                }
                return false;
            }

            IMessage msg = null;
            switch (action)
            {
                case ForwardAction.SetForward:
                    msg = actionDeviceToMessageDict[DeviceAction.SetForward];
                    break;
                case ForwardAction.CancelForward:
                    msg = actionDeviceToMessageDict[DeviceAction.CancelForward];
                    break;
            }
            if (msg == null)
                return false;

            var protocolMode = mode.EsdkToPsdk();
            if (protocolMode != null)
            {
                msg["ForwardMode"] = (ForwardMode)protocolMode;
            }

            var ctxt = CreateFunctionHandlingContext(device, rule);
            return rule.GetSwitchProfile().IsFunctionAvailable(ctxt, msg);
        }

        /// <summary>
        /// A missing rule gives false before any mode search. The six mode-dependent actions
        /// succeed on the first accepted mode, through the overloads above.
        /// </summary>
        private bool getIsPossibleFromDevice(IDevice device, DeviceAction action)
        {
            var ctx = new DeviceContext();
            ctx.Status = device.State;

            IProtocolRule rule = getProtocolRuleFromDevice(device);
            if (rule == null)
            {
                if (m_Log != null)
                {
                    m_Log.Error("getIsPossibleFromDevice : No switch policy found");
                }
                return false;
            }

            switch (action)
            {
                case DeviceAction.CancelForward:
                    foreach (object enumForwardMode in Enum.GetValues(typeof(ForwardModeType)))
                    {
                        ForwardModeType forwardModeType = (ForwardModeType)enumForwardMode;
                        bool possible = IsPossible(device, ForwardAction.CancelForward, forwardModeType);
                        if (possible)
                            return true;
                    }
                    return false;
                case DeviceAction.SetForward:
                    foreach (object enumForwardMode in Enum.GetValues(typeof(ForwardModeType)))
                    {
                        ForwardModeType forwardModeType = (ForwardModeType)enumForwardMode;
                        bool possible = IsPossible(device, ForwardAction.SetForward, forwardModeType);
                        if (possible)
                            return true;
                    }
                    return false;
                case DeviceAction.Login:
                    foreach (object enumWorkMode in Enum.GetValues(typeof(WorkMode)))
                    {
                        WorkMode workModeType = (WorkMode)enumWorkMode;
                        bool possible = IsPossible(device, AgentAction.Login, workModeType);
                        if (possible)
                            return true;
                    }
                    return false;
                case DeviceAction.Logout:
                    foreach (object enumWorkMode in Enum.GetValues(typeof(WorkMode)))
                    {
                        WorkMode workModeType = (WorkMode)enumWorkMode;
                        bool possible = IsPossible(device, AgentAction.Logout, workModeType);
                        if (possible)
                            return true;
                    }
                    return false;
                case DeviceAction.Ready:
                    foreach (object enumWorkMode in Enum.GetValues(typeof(WorkMode)))
                    {
                        WorkMode workModeType = (WorkMode)enumWorkMode;
                        bool possible = IsPossible(device, AgentAction.Ready, workModeType);
                        if (possible)
                            return true;
                    }
                    return false;
                case DeviceAction.NotReady:
                    foreach (object enumWorkMode in Enum.GetValues(typeof(WorkMode)))
                    {
                        WorkMode workModeType = (WorkMode)enumWorkMode;
                        bool possible = IsPossible(device, AgentAction.NotReady, workModeType);
                        if (possible)
                            return true;
                    }
                    return false;
            }

            // Only SetDNDOn and SetDNDOff reach this lookup among the registered device actions.
            // Any other DeviceAction value throws KeyNotFoundException from the indexer.
            IMessage msg = actionDeviceToMessageDict[action];
            if (msg == null)
                return false;

            var ctxt = CreateFunctionHandlingContext(device, rule);
            return rule.GetSwitchProfile().IsFunctionAvailable(ctxt, msg);
        }

        #endregion
     #endregion
    }
    #endregion
}
