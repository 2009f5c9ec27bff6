/*
 * Turns telephony-server messages into campaign updates for a campaign service. Evaluate takes a
 * request envelope and the service item. It finds the monitored device that owns the message's
 * ThisDN by scanning every channel whose endpoint matches the message endpoint, then branches on
 * the message id. A user event either reports an error against a campaign already known to the
 * service, or names a campaign event; in the second case the user data is copied into a Campaign
 * that is stored through CheckAndStore. When a campaign results, a header is built, unloaded
 * campaigns are removed, and if the event is allowed the envelope goes to the handler registered
 * for the campaign's device. m_EventAllowed is instance state that each Evaluate call resets and
 * that EventAllowed reports afterwards.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Linq;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using Torravan.Enterprise.Exceptions;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Core.Envelope;
using Torravan.Enterprise.Framework;
using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Model;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Interaction;
using Torravan.Enterprise.Core.Commons;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols;

namespace Torravan.Enterprise.Services.Strategy
{
    // Registered through attributes under the "UserEventCampaign" strategy name and two
    // categories. Instances are serializable except for the logger field.
    [Serializable]
    [EnterpriseStrategy("UserEventCampaign")]
    [EnterpriseCategory("G3")]
    [EnterpriseCategory("Switch")]
    // UserEventCampaignServiceEventStrategy
    #region Class        
    public class UserEventCampaignServiceEventStrategy : IStrategy, IShallowCopy<IStrategy>, IDeepCopy<IStrategy>
    {
        /// <summary>
        /// Keys read from the UserData collection of a user event. FillCampaign and the error
        /// branch of Evaluate index the collection with these names.
        /// </summary>
        public static readonly string GSW_CAMPAIGN_DESCRIPTION = "GSW_CAMPAIGN_DESCRIPTION";

        public static readonly string GSW_CAMPAIGN_GROUP_DESCRIPTION = "GSW_CAMPAIGN_GROUP_DESCRIPTION";

        public static readonly string GSW_CAMPAIGN_GROUP_NAME = "GSW_CAMPAIGN_GROUP_NAME";

        public static readonly string GSW_CAMPAIGN_NAME = "GSW_CAMPAIGN_NAME";

        public static readonly string GSW_CAMPAIGN_MODE = "GSW_CAMPAIGN_MODE";

        public static readonly string GSW_APPLICATION_ID = "GSW_APPLICATION_ID";

        public static readonly string GSW_USER_EVENT = "GSW_USER_EVENT";

        public static readonly string GSW_LOGOUT_TIME = "GSW_LOGOUT_TIME";

        /// <summary>
        /// Values of the GSW_USER_EVENT key. Evaluate's inner switch matches the same text as
        /// literals, and writes these constants into Campaign.CampaignEvent, so subscribers see
        /// exactly the text the server sent.
        /// </summary>
        public static readonly string GSW_USER_EVENT_CAMPAIGN_LOADED = "CampaignLoaded"; //CampaignLoaded

        public static readonly string GSW_USER_EVENT_CAMPAIGN_UNLOADED = "CampaignUnloaded"; //CampaignUnloaded

        public static readonly string GSW_USER_EVENT_CAMPAIGN_GROUP_ASSIGNED = "CampaignGroupAssigned"; //CampaignGroupAssigned

        public static readonly string GSW_USER_EVENT_CAMPAIGN_STARTED = "CampaignStarted"; //CampaignStarted

        public static readonly string GSW_USER_EVENT_CAMPAIGN_STOPPED = "CampaignStopped"; //CampaignStopped

        public static readonly string GSW_USER_EVENT_CAMPAIGN_MODE_CHANGED = "CampaignModeChanged"; //CampaignModeChanged

        public static readonly string GSW_USER_EVENT_CAMPAIGN_STATUS_REQUEST = "CampaignStatusRequest"; //CampaignStatusRequest

        public static readonly string GSW_USER_EVENT_CAMPAIGN_LOGOUTTIME = "LogOutTime"; //LogOutTime

        public static readonly string GSW_USER_EVENT_PREVIEW_START = "PreviewDialingModeStartAcknowledge"; //PreviewDialingModeStartAcknowledge

        public static readonly string GSW_USER_EVENT_PREVIEW_STOP = "PreviewDialingModeOverAcknowledge"; //PreviewDialingModeOverAcknowledge

        public static readonly string GSW_USER_EVENT_CAMPAIGN_LOGOUTTIME_ACK = "LogOutAcknowledge"; //LogOutAcknowledge


        public static readonly string GSW_USER_REQUEST_CAMPAIGN_LOGOUT = "LogOut";//Service Request

        /// <summary>
        /// Holds the same text as GSW_USER_EVENT_CAMPAIGN_STATUS_REQUEST, so comparing
        /// CampaignEvent against either constant gives the same answer.
        /// </summary>
        public static readonly string GSW_USER_REQUEST_CAMPAIGN_STATUS_REQUEST = "CampaignStatusRequest"; //Service Request

        public static readonly string GSW_USER_REQUEST_PREVIEW_RECORD_REQUEST = "PreviewRecordRequest"; //Service Request

        /// <summary>
        /// Mode names as they arrive in GSW_CAMPAIGN_MODE. ConvertCampaignMode matches these
        /// literally and also accepts several Power and GVP names that have no constant here.
        /// </summary>
        public static readonly string STR_MODE_PREVIEW = "Preview";

        public static readonly string STR_MODE_PREDICTIVE = "Predictive";

        public static readonly string STR_MODE_PROGRESSIVE = "Progressive";

        public static readonly string STR_MODE_ENGAGED_PREDICTIVE = "Engaged Predictive";

        public static readonly string STR_MODE_ENGAGED_PROGRESSIVE = "Engaged Progressive";

        public static readonly string STR_MODE_PUSH_PREVIEW = "PushPreview";

        /// <summary>
        /// Message property keys. Evaluate reads only ThisDN, to locate the device that owns the
        /// event.
        /// </summary>
        private const string kConnId = "ConnID";
        private const string kTransferConnID = @"TransferConnID";
        private const string kPreviousConnID = @"PreviousConnID";
        private const string kThisDN = @"ThisDN";
        private const string kThirdPartyDN = @"ThirdPartyDN";        
		private const string kCallState = @"CallState"; 
		private const string kMediaType = @"MediaType";
        /// <summary>
        /// Message ids handled by Evaluate's outer switch. Any other id leaves the event disallowed
        /// and publishes nothing.
        /// </summary>
        private const int kEventCancelledId = 138;
        private const int kEventUserEventId = 96;
		
        /// <summary>
        /// Fixed at construction. Name appends "[CampaignService]" to it, while DeepCopy passes the
        /// raw value so the suffix is not added twice.
        /// </summary>
        private readonly string m_name;
        private string m_description;
        private bool m_ExitOnError = false;
        /// <summary>
        /// Defaults: a Request strategy, enabled, not spawned, and events allowed until the first
        /// Evaluate call overwrites the flag.
        /// </summary>
        private StrategyType m_type = StrategyType.Request;
        private bool m_Enabled = true;
        private bool m_Spawn = false;
        private bool m_EventAllowed = true;
        /// <summary>
        /// Skipped by serialization and not assigned by the private constructor, so every logging
        /// call first checks it for null.
        /// </summary>
        [NonSerializedAttribute]
        private ILogger m_log;

        // InitializeEventStrategy
        #region Constructors
        public UserEventCampaignServiceEventStrategy(string name, string description)
        {
            // Both public constructors take the shared logger from ELogger.esdkLog. The other
            // settings keep their field defaults.
            this.m_name = name;
            this.m_description = description;
            m_log = ELogger.esdkLog;
        }

        /// <summary>
        /// Same as the two-argument constructor, but also sets whether an error should stop
        /// processing.
        /// </summary>
        public UserEventCampaignServiceEventStrategy(string name, string description, Boolean ExitOnError )
        {
            this.m_name = name;
            this.m_description = description;
            this.m_ExitOnError = ExitOnError;
            m_log = ELogger.esdkLog;
        }

        /// <summary>
        /// Used only by DeepCopy, so that a copy carries every flag and the strategy type of the
        /// source.
        /// </summary>
        private UserEventCampaignServiceEventStrategy(string name, string description, bool exitOnError, bool eventAllowed, StrategyType type,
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
        #endregion
        #region Properties


        public String Name
        {
            get
            {
                // For example, m_name "Outbound" gives "Outbound[CampaignService]", the text that
                // appears in this class's log lines.
                return m_name + "[CampaignService]";
            }
        }

        public String Description
        {
            get
            {
                return m_description;
            }
            set
            {
                this.m_description = value;
            }
        }

        public bool ExitOnError
        {
            get
            {
                return m_ExitOnError;
            }
        }


        public bool Enabled
        {
            set
            {
                m_Enabled = value;
            }
            get
            {
                return m_Enabled;
            }
        }


        public bool EventAllowed
        {
            get
            {
                // Reflects the outcome of the most recent Evaluate call, not a configured value;
                // read it after Evaluate returns.
                return m_EventAllowed;
            }
        }

        //StrategyType
        public StrategyType TargetStrategy
        {
            get
            {
                return m_type;
            }
        }

        public bool Spawn
        {
            get
            {
                return m_Spawn;
            }
            set
            {
                m_Spawn = value;
            }
        }

        public StrategyStateType State
        {
            get
            {
                // Always Active, whatever Evaluate decided; Reasons likewise always reports
                // Success.
                return StrategyStateType.Active;
            }
        }


        public ReasonTypes Reasons
        {
            get
            {
                return ReasonTypes.Success;
            }
        }
        #endregion


        //NOTE target device by configuration or inspection
        private IDevice FindTargetDN(IDevice aDevice, String dn)
        {

            // Depth-first search for a device whose Name compares equal to dn. It checks the
            // device itself, then each member of Group in Values order, and returns the first
            // match or null. Example: root A with group {B, C}, where C groups D; searching "D"
            // tests A, B and C, then finds D inside C and returns D.
            if (aDevice != null)
            {
                if (aDevice.Name.CompareTo(dn) == 0)
                {
                    return aDevice;
                }
                else if ((null != aDevice.Group) && (aDevice.Group.Count > 0))
                {
                    // Recurses into each member, so a match may sit at any depth of nested groups.
                    foreach (IDevice groupMember in aDevice.Group.Values)
                    {
                        IDevice target = FindTargetDN(groupMember, dn);
                        if (null != target)
                        {
                            return target;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Evaluate the Strategy to decide if event that invokes this event strategy is allowed to perform or not
        /// </summary>
        /// <param name="data" type="Object">A data that will be evaluate by this strategy</param>
        public bool Evaluate<D, T>(D data, T item)
        {
            // Result is false only when a user event lacks a GSW_USER_EVENT value. Every other
            // path returns true, and the real outcome is carried by m_EventAllowed.
            bool Result = true;
            IHeader _Header = null;
            // Only request envelopes are handled. Any other data is logged and marked disallowed,
            // but the method still returns true.
            IEnvelope<IRequest> envRequest = data as IEnvelope<IRequest>;
            if (null == envRequest)
            {
                if (m_log != null)
                    m_log.Error(string.Format(CultureInfo.InvariantCulture, @"Strategy '{0}' Envelope is not defined !", Name));
                m_EventAllowed = false;
                return Result;
            }

            var msg = envRequest.Header.CurrentContext.msg;
            // Cleared before any branch, so every path that does not explicitly allow the event
            // ends disallowed.
            m_EventAllowed = false;

            // The item must be a campaign service, and below also an IEnterpriseServiceProvider.
            // Otherwise nothing is processed and the call returns true with the event disallowed.
            ICampaignService campaignService = item as ICampaignService;
            if (null != campaignService)
            {

                // The DN the message refers to; the device search below compares device names
                // against it.
                String DeviceThisDN = Torravan.Enterprise.Model.ComponentModel.Helper.GetPropertyAsString(kThisDN, msg);
                bool removeUserEventCampaign = false;

                IEnterpriseServiceProvider enterpriseServiceProvider = campaignService as IEnterpriseServiceProvider;
                if (null != enterpriseServiceProvider)
                {
                    IPayLoadContext payLoadContext = null;
                    Campaign userEventCampaign = null;
                    IDevice targetedDevice = null;
                    int errorCode = 0;
                    String errorMessage = null;

                    if (null != msg)
                    {
                        if (m_log != null)
                            m_log.Debug(string.Format(@"Strategy '{0}' Processing msg [Name] {1} [EndPoint] {2}", Name, msg.Name, null != msg.Endpoint ? msg.Endpoint.ToString() : @"?"));

                        IClientChannel[] cc = null;

                        // Services are resolved by name. The device search runs only when both
                        // resolve; otherwise targetedDevice stays null and any campaign gets a
                        // null device, which later finds no handler.
                        IDeviceService deviceService = enterpriseServiceProvider.Resolve<IDeviceService>(@"deviceService");
                        IChannelService channelService = enterpriseServiceProvider.Resolve<IChannelService>(@"channelService");

                        if (null != channelService && null != deviceService)
                        {
                            // Only channels whose endpoint equals the URI of the endpoint the
                            // message came from can own the device.
                            IClientChannel[] ccList = ((IChannelManager)channelService).ListChannels<TServerProtocol>();
                            cc = ccList.Where(c => c.Name != null && c.Endpoint != null
                                && null != msg.Endpoint
                                && null != msg.Endpoint.Uri
                                && c.Endpoint.Equals(msg.Endpoint.Uri)).ToArray<IClientChannel>();
                            // Tenant falls back to "Resources" when the message has no CustomerID.
                            // It is used only in the log text below.
                            string strTenant = null != msg && null != msg[@"CustomerID"] ? (string)msg[@"CustomerID"] : @"Resources";
                            try
                            {
                                // Channels are scanned in order, and the scan stops at the first
                                // channel that yields a matching device.
                                foreach (var target in cc)
                                {
                                    IDevice[] targets = ((IChannelManager)channelService).ListDevices(target.Name);
                                    if (null != targets)
                                    {
                                        //NOTE single target need recursive lookup on device
                                        foreach (var sub in targets)
                                        {

                                            // The search descends into the whole group tree of
                                            // sub, but on a match the top-level device is kept
                                            // instead. Example: a channel lists device "Switch1"
                                            // whose group holds "5001"; ThisDN "5001" leaves
                                            // targetedDevice set to Switch1.
                                            targetedDevice = FindTargetDN(sub, DeviceThisDN);

                                            if (targetedDevice != null)
                                            {
                                                targetedDevice = sub; // Return the Main device to do the eServices device lookup
                                                break;
                                            }
                                        }
                                    }
                                    if (null != targetedDevice)
                                    {
                                        break;
                                    }
                                }
                            }
                            catch (ArgumentNullException ane)
                            {
                                // Lookup failures are logged at Info level and processing
                                // continues, with targetedDevice still null.
                                if (m_log != null)
                                    m_log.Info(string.Format(@"Cannot retrieve channel from Event {0} [Exception] {1}", msg.Name, ane.Message));
                            }
                            catch (InvalidOperationException ioe)
                            {
                                if (m_log != null)
                                    m_log.Info(string.Format(@"Cannot identify channel from [Device] {0} [Tenant] {1} Event {2} [Exception] {3}",
                                       null != DeviceThisDN ? DeviceThisDN : @"?", strTenant, msg.Name, ioe.Message));
                            }
                        }

                        switch (msg.Id)
                        {
                            //NOTE Outbound event RequestCancelCall is retrieve from event CANCELLED
                            case kEventCancelledId:
                                // A positive reference id finishes the context normally and allows
                                // the event. This path never sets userEventCampaign, so the
                                // publishing block below is skipped.
                                int referenceId = Torravan.Enterprise.Model.ComponentModel.Helper.GetReferenceId(msg);
                                if (referenceId > 0)
                                {
                                    payLoadContext = new PayLoadContext(msg,
                                                     ContextStateType.Finished, ReasonTypes.NormalCompletion);
                                    m_EventAllowed = true;
                                }
                                break;
                            case kEventUserEventId:
                                // A user event without a UserData collection changes nothing and
                                // stays disallowed.
                                KeyValueCollection userData = msg[@"UserData"] as KeyValueCollection;
                                if (null != userData)
                                {
                                    // The presence of GSW_ERROR marks an error notice. Its
                                    // campaign comes only from the service lookup, so an unknown
                                    // campaign name leaves userEventCampaign null and nothing is
                                    // published.
                                    if (null != userData[@"GSW_ERROR"])
                                    {

                                        errorCode = (int)((KeyValueCollection)userData)[@"GSW_ERROR_NUMBER"];
                                        errorMessage = (String)((KeyValueCollection)userData)[@"GSW_ERROR"];
                                        String campaignName = (String)((KeyValueCollection)userData)[GSW_CAMPAIGN_NAME];
                                        int ApplicationID = (int)((KeyValueCollection)userData)[GSW_APPLICATION_ID];
                                        String AgentRequestType = (String)((KeyValueCollection)userData)[@"GSW_AGENT_REQ_TYPE"];
                                        userEventCampaign = (Campaign)campaignService.GetCampaign(campaignName);
                                        if (null != userEventCampaign)
                                            userEventCampaign.CampaignAgentRequestType = AgentRequestType; // WORK-AROUND to allow to know Multimedia request
                                        // Error notices finish the context as Error/Error, with
                                        // the server's code and text in the header, unlike normal
                                        // campaign events, which finish as Finished/NormalCompletion.
                                        payLoadContext = new PayLoadContext(msg, null,
                                                               ContextStateType.Error, ReasonTypes.Error);
                                        m_EventAllowed = true;
                                    }
                                    else
                                    {
                                        // The only path that returns false; m_EventAllowed is
                                        // still false from the reset above.
                                        String campaignEvent = (String)((KeyValueCollection)userData)[GSW_USER_EVENT];
                                        if (string.IsNullOrEmpty(campaignEvent))
                                        {
                                            Result = false;
                                            return Result;
                                        }
                                        // Each known event follows the same order. It finds or
                                        // creates the campaign, attaches the device, clears the
                                        // agent request type and copies the user data. It then
                                        // sets CampaignEvent, sets the state for some events, and
                                        // stores the campaign last, once every field is set.
                                        switch (campaignEvent)
                                        {
                                            // Loaded campaigns become ACTIVE.
                                            case @"CampaignLoaded":
                                                userEventCampaign = this.CreateSearchCampaign(campaignService, userData);
                                                userEventCampaign.device = targetedDevice;
                                                userEventCampaign.CampaignAgentRequestType = null;//For drilldown monitoring only
                                                FillCampaign(userData, userEventCampaign);
                                                userEventCampaign.CampaignEvent = GSW_USER_EVENT_CAMPAIGN_LOADED;
                                                userEventCampaign.State = CampaignState.ACTIVE;
                                                ((CampaignService)campaignService).CheckAndStore(userEventCampaign);
                                                m_EventAllowed = true;
                                                break;
                                            // Stored as STOPPED and then flagged for removal,
                                            // which happens after the header is built and before
                                            // publishing.
                                            case @"CampaignUnloaded":
                                                userEventCampaign = this.CreateSearchCampaign(campaignService, userData);
                                                userEventCampaign.device = targetedDevice;
                                                userEventCampaign.CampaignAgentRequestType = null;//For drilldown monitoring only
                                                FillCampaign(userData, userEventCampaign);
                                                userEventCampaign.CampaignEvent = GSW_USER_EVENT_CAMPAIGN_UNLOADED;
                                                userEventCampaign.State = CampaignState.STOPPED;
                                                ((CampaignService)campaignService).CheckAndStore(userEventCampaign);
                                                removeUserEventCampaign = true;
                                                m_EventAllowed = true;
                                                break;
                                            // Group assignment keeps the campaign's previous
                                            // state, or UNKNOWN for a campaign created just now.
                                            case @"CampaignGroupAssigned":
                                                userEventCampaign = this.CreateSearchCampaign(campaignService, userData);
                                                userEventCampaign.device = targetedDevice;
                                                userEventCampaign.CampaignAgentRequestType = null;//For drilldown monitoring only
                                                FillCampaign(userData, userEventCampaign);
                                                userEventCampaign.CampaignEvent = GSW_USER_EVENT_CAMPAIGN_GROUP_ASSIGNED;
                                                ((CampaignService)campaignService).CheckAndStore(userEventCampaign);
                                                m_EventAllowed = true;
                                                break;
                                            // Started campaigns become RUNNING.
                                            case @"CampaignStarted":
                                                userEventCampaign = this.CreateSearchCampaign(campaignService, userData);
                                                userEventCampaign.device = targetedDevice;
                                                userEventCampaign.CampaignAgentRequestType = null;//For drilldown monitoring only
                                                FillCampaign(userData, userEventCampaign);
                                                userEventCampaign.CampaignEvent = GSW_USER_EVENT_CAMPAIGN_STARTED;
                                                userEventCampaign.State = CampaignState.RUNNING;
                                                ((CampaignService)campaignService).CheckAndStore(userEventCampaign);
                                                m_EventAllowed = true;
                                                break;
                                            case @"CampaignStopped":
                                                userEventCampaign = this.CreateSearchCampaign(campaignService, userData);
                                                userEventCampaign.device = targetedDevice;
                                                userEventCampaign.CampaignAgentRequestType = null;//For drilldown monitoring only
                                                FillCampaign(userData, userEventCampaign);
                                                userEventCampaign.CampaignEvent = GSW_USER_EVENT_CAMPAIGN_STOPPED;
                                                // Stopping returns the campaign to ACTIVE. Mode is
                                                // cleared after FillCampaign, so any mode sent with
                                                // this event is discarded.
                                                userEventCampaign.State = CampaignState.ACTIVE;
                                                userEventCampaign.Mode = null;
                                                ((CampaignService)campaignService).CheckAndStore(userEventCampaign);
                                                m_EventAllowed = true;
                                                break;
                                            // Mode changes arrive through FillCampaign's
                                            // GSW_CAMPAIGN_MODE handling; the state is left as it
                                            // was.
                                            case @"CampaignModeChanged":
                                                userEventCampaign = this.CreateSearchCampaign(campaignService, userData);
                                                userEventCampaign.device = targetedDevice;
                                                userEventCampaign.CampaignAgentRequestType = null;//For drilldown monitoring only
                                                FillCampaign(userData, userEventCampaign);
                                                userEventCampaign.CampaignEvent = GSW_USER_EVENT_CAMPAIGN_MODE_CHANGED;
                                                ((CampaignService)campaignService).CheckAndStore(userEventCampaign);
                                                m_EventAllowed = true;
                                                break;
                                            // A status reply only refreshes the campaign fields
                                            // from the user data.
                                            case @"CampaignStatusRequest":
                                                userEventCampaign = this.CreateSearchCampaign(campaignService, userData);
                                                userEventCampaign.device = targetedDevice;
                                                userEventCampaign.CampaignAgentRequestType = null;//For drilldown monitoring only
                                                FillCampaign(userData, userEventCampaign);
                                                userEventCampaign.CampaignEvent = GSW_USER_EVENT_CAMPAIGN_STATUS_REQUEST;
                                                ((CampaignService)campaignService).CheckAndStore(userEventCampaign);
                                                m_EventAllowed = true;
                                                break;
                                            // The preview start and stop acknowledgements refresh
                                            // the fields and record the event, without changing
                                            // state.
                                            case @"PreviewDialingModeStartAcknowledge": // Preview Start ACK
                                                userEventCampaign = this.CreateSearchCampaign(campaignService, userData);
                                                userEventCampaign.device = targetedDevice;
                                                userEventCampaign.CampaignAgentRequestType = null;//For drilldown monitoring only
                                                FillCampaign(userData, userEventCampaign);
                                                userEventCampaign.CampaignEvent = GSW_USER_EVENT_PREVIEW_START;
                                                ((CampaignService)campaignService).CheckAndStore(userEventCampaign);
                                                m_EventAllowed = true;
                                                break;
                                            case @"PreviewDialingModeOverAcknowledge": // Preview Stop ACK
                                                userEventCampaign = this.CreateSearchCampaign(campaignService, userData);
                                                userEventCampaign.device = targetedDevice;
                                                userEventCampaign.CampaignAgentRequestType = null;//For drilldown monitoring only
                                                FillCampaign(userData, userEventCampaign);
                                                userEventCampaign.CampaignEvent = GSW_USER_EVENT_PREVIEW_STOP;
                                                ((CampaignService)campaignService).CheckAndStore(userEventCampaign);
                                                m_EventAllowed = true;
                                                break;
                                            // The logout time, if present, is copied by
                                            // FillCampaign; the state is unchanged.
                                            case @"LogOutTime":
                                                userEventCampaign = this.CreateSearchCampaign(campaignService, userData);
                                                userEventCampaign.device = targetedDevice;
                                                userEventCampaign.CampaignAgentRequestType = null;//For drilldown monitoring only
                                                FillCampaign(userData, userEventCampaign);
                                                userEventCampaign.CampaignEvent = GSW_USER_EVENT_CAMPAIGN_LOGOUTTIME;
                                                ((CampaignService)campaignService).CheckAndStore(userEventCampaign);
                                                m_EventAllowed = true;
                                                break;
                                            case @"LogOutAcknowledge":
                                                userEventCampaign = this.CreateSearchCampaign(campaignService, userData);
                                                userEventCampaign.device = targetedDevice;
                                                userEventCampaign.CampaignAgentRequestType = null;//For drilldown monitoring only
                                                FillCampaign(userData, userEventCampaign);
                                                userEventCampaign.CampaignEvent = GSW_USER_EVENT_CAMPAIGN_LOGOUTTIME_ACK;
                                                ((CampaignService)campaignService).CheckAndStore(userEventCampaign);
                                                m_EventAllowed = true;
                                                break;
                                            // An unrecognised event name is disallowed. No
                                            // campaign is created, so nothing is stored or
                                            // published, even though a finished context is still
                                            // built below.
                                            default:
                                                m_EventAllowed = false;
                                                break;
                                        }
                                        payLoadContext = new PayLoadContext(msg,
                                                         ContextStateType.Finished, ReasonTypes.NormalCompletion);
                                    }
                                }
                                break;
                            default:
                                m_EventAllowed = false;
                                break;
                        }
                    }

                    //if we match Device
                    if (null != userEventCampaign)
                    {
                        // The header reuses the request's correlator data. State carries the
                        // server error number and Message its text; these stay 0 and null unless
                        // this was an error notice.
                        _Header = new Torravan.Enterprise.Core.Envelope.Header(payLoadContext, ((IService)item).ServiceName, ((IService)item).FQName, envRequest.Header.CorrelatorData) { State = errorCode, Message = errorMessage };
                        // Removal is keyed on the unloaded flag alone. It happens before the
                        // subscriber runs, so the handler sees a campaign already gone from the
                        // service.
                        if (removeUserEventCampaign) ((CampaignService)campaignService).Remove(userEventCampaign);

                        if (m_EventAllowed)
                        {
                            // Handlers are registered per device, which is why the top-level
                            // device was kept. A null device or an unregistered device yields no
                            // handler, and nothing is published.
                            Action<IEnvelope<ICampaign>> subscriber = ((CampaignService)campaignService).GetDeviceHandler(userEventCampaign.device);

                            if (null != subscriber)
                            {
                                // The new envelope wraps the original request object together with
                                // the campaign and the new header.
                                IEnvelope<ICampaign> dataItem =
                                    new Envelope<ICampaign>(((Envelope<IRequest>)envRequest).request, (ICampaign)userEventCampaign, _Header);
                                if (m_log != null)
                                    m_log.Debug(string.Format(
                                                 CultureInfo.InvariantCulture, @"Outbound Strategy '{0}' Prepare publishing for Campaign [ID] {1} the envelope {2} ",
                                                 Name, userEventCampaign.Name, dataItem));

                                // The handler is called synchronously between the two debug log
                                // lines.
                                subscriber(dataItem);

                                if (m_log != null)
                                    m_log.Debug(string.Format(
                                                 CultureInfo.InvariantCulture, @"Outbound Strategy '{0}' End of publishing for Campaign [ID] {1} the envelope {2} ",
                                                 Name, userEventCampaign.Name, dataItem));
                            }
                        }
                    }
                }
            }
            return Result;

        }

        #region ShallowCopy
        /// <summary>
        /// Shallow copy of the Object
        /// </summary>
        /// <returns>return a object copy</returns>
        public IStrategy ShallowCopy()
        {
            // Copies every field by reference, including the logger and the current m_EventAllowed
            // value.
            return this.MemberwiseClone() as IStrategy;
        }

        /// <summary>
        /// Deep copy of the Object
        /// </summary>
        /// <returns>return a object copy</returns>
        public IStrategy DeepCopy()
        {
            // Builds a new instance through the private constructor from the current settings. The
            // logger is not carried over.
            return new UserEventCampaignServiceEventStrategy(m_name, Description, ExitOnError, EventAllowed, TargetStrategy, Enabled, Spawn);
        }
        #endregion

        private Campaign CreateSearchCampaign(ICampaignService campaignService,
            KeyValueCollection userData)
        {
            // Never returns null. A campaign known to the service under GSW_CAMPAIGN_NAME is
            // returned as is; a missing name or an unknown campaign yields a new Campaign in
            // UNKNOWN state.
            Campaign result = null;
            if (null != userData[GSW_CAMPAIGN_NAME])
            {
                String campaignName = (String)((KeyValueCollection)userData)[GSW_CAMPAIGN_NAME];
                result = (Campaign)campaignService.GetCampaign(campaignName);
                if (null == result)
                {
                    result = new Campaign();
                    result.State = CampaignState.UNKNOWN;
                }
            }
            else
            {
                result = new Campaign();
                result.State = CampaignState.UNKNOWN;
            }

            return result;
        }



        private void FillCampaign(KeyValueCollection userData,
                                 Campaign userEventCampaign)
        {
            // Application id, descriptions and group name are set from the user data on every
            // call.
            userEventCampaign.ApplicationID = (int)((KeyValueCollection)userData)[GSW_APPLICATION_ID];
            userEventCampaign.Description = (String)((KeyValueCollection)userData)[GSW_CAMPAIGN_DESCRIPTION];
            userEventCampaign.DescriptionGroupName = (String)((KeyValueCollection)userData)[GSW_CAMPAIGN_GROUP_DESCRIPTION];
            userEventCampaign.GroupName = (String)((KeyValueCollection)userData)[GSW_CAMPAIGN_GROUP_NAME];
            // Mode and logout time are set only when their keys are present, so earlier values
            // survive events that omit them.
            if (null != userData[GSW_CAMPAIGN_MODE])
            {
                userEventCampaign.Mode = this.ConvertCampaignMode((String)((KeyValueCollection)userData)[GSW_CAMPAIGN_MODE]);
            }
            if (null != userData[GSW_LOGOUT_TIME])
                userEventCampaign.LogoutTime = (int)((KeyValueCollection)userData)[GSW_LOGOUT_TIME];
            // The name is assigned last. This is what names a campaign that CreateSearchCampaign
            // had to create.
            userEventCampaign.Name = (String)((KeyValueCollection)userData)[GSW_CAMPAIGN_NAME];
        }

        private CampaignMode ConvertCampaignMode(string campaignMode)
        {
            // Any text that matches no case, including a difference in case such as "predictive",
            // falls back to PUSH_PREVIEW. Matching is exact and case-sensitive.
            CampaignMode result = CampaignMode.PUSH_PREVIEW;
            switch (campaignMode)
            {
                case @"PushPreview":
                    result = CampaignMode.PUSH_PREVIEW;
                    break;
                case @"Preview":
                    result = CampaignMode.PREVIEW;
                    break;
                case @"Predictive":
                    result = CampaignMode.PREDICTIVE;
                    break;
                case @"Progressive":
                    result = CampaignMode.PROGRESSIVE;
                    break;
                case @"Engaged Predictive":
                    result = CampaignMode.ENGAGED_PREDICTIVE;
                    break;
                case @"Engaged Progressive":
                    result = CampaignMode.ENGAGED_PROGRESSIVE;
                    break;
                case @"Power GVP":
                    result = CampaignMode.POWER_GVP;
                    break;
                case @"Engaged Power":
                    result = CampaignMode.ENGAGED_POWER;
                    break;
                case @"Power":
                    result = CampaignMode.POWER;
                    break;
                case @"Predictive GVP":
                    result = CampaignMode.PREDICTIVE_GVP;
                    break;
                case @"Progressive GVP":
                    result = CampaignMode.PROGRESSIVE_GVP;
                    break;
            }
            return result;
        }
    }
    #endregion
}
