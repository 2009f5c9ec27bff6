/*
 * Decides whether a voice or IM request should go through routing-based handling, and works out
 * the switch and number at which a target agent can be reached. GetAgentCallNumber looks up the
 * person in configuration and asks the stat server for the agent's place and DN statuses. It then
 * loads the place's DNs, keeps those that support the requested media capacity, groups them by
 * switch DBID and by switch name, and passes candidates to CheckDN. CheckDN chooses a switch
 * policy label through GetSPL and, from that label, returns the DN number, an agent login code, or
 * no result. Each failure logs an error and returns false, and it also publishes an AlertError on
 * the event aggregator when an alert section and request are supplied. The logger and the stat
 * server service are resolved from the container the first time GetAgentCallNumber runs, and the
 * log field is assigned nowhere else.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Configuration;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.Reporting.Protocols.StatServer;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.SDK.StatServers;
using Torravan.Desktop.Infrastructure.Commands;

namespace Torravan.Desktop.Modules.Voice.Model.RoutingBase
{
    /// <summary>
    /// Implements IRoutingBasedVoice; RequestToDo declines every request here, while the protected
    /// and virtual members carry the routing checks and DN lookup that a derived class can build
    /// on.
    /// </summary>
    internal class RoutingBasedVoice : IRoutingBasedVoice
    {
        //保护成员变量 包括类的构造函数

        protected IStatServerService statServerService; //统计服务器
        /// <summary>
        /// Serves every RetrieveObject lookup for DNs, persons, tenants and places; the
        /// statServerService field above stays null until GetAgentCallNumber resolves it from the
        /// container.
        /// </summary>
        protected IConfigurationService configurationService; //配置服务
        protected readonly Microsoft.Practices.Composite.Events.IEventAggregator aggregator;
        /// <summary>
        /// Null after construction; GetAgentCallNumber creates a child logger named
        /// RoutingBasedVoice from the container the first time it runs.
        /// </summary>
        protected ILogger log;
        protected readonly IUnityContainer container;
        protected readonly ICommandManager commandManager;
        protected IRoutingBasedManager routingBaseManager; //特定服务逻辑处理
        protected string targetType;
        protected string employeeId;
        protected IConfigurationHelper configurationHelper;

        /// <summary>
        /// Only stores the injected services; log, statServerService and the agent are resolved
        /// later from the container, on first use.
        /// </summary>
        public RoutingBasedVoice(IUnityContainer container, IRoutingBasedManager routingBaseManager, Microsoft.Practices.Composite.Events.IEventAggregator aggregator,
                                                IConfigurationService configurationService, IConfigurationHelper configurationHelper, ICommandManager commandManager)
        {
            this.aggregator = aggregator;
            this.routingBaseManager = routingBaseManager;
            this.container = container;
            this.configurationService = configurationService;
            this.configurationHelper = configurationHelper;
            this.commandManager = commandManager;
        }

        public virtual string Name
        {
            get
            {
                // Returns the full runtime type name, so a derived class reports its own name
                // without overriding this property.
                return GetType().ToString();
            }
        }

        //私有成员变量
        private IAgent agent;

        protected IAgent Agent
        {
            get
            {
                // Resolved once from the container and cached; GetAgentCallNumber reads it to get
                // the tenant DBID that scopes the person query.
                if (agent == null)
                {
                    agent = container.Resolve<IAgent>();
                }
                return agent;
            }
        }

        #region 保护的成员函数

        /**
         * 自服务该类不再执行任何请求
         * 
         * */
        public virtual bool RequestToDo(string request, RoutingBasedTarget target, System.Collections.Generic.IDictionary<string, object> parameters)
        {
            // Returns false for any request, target and parameters; a derived class can override
            // it to take requests on.
            return false;
        }


        //语音智能路由
        protected bool UseVoiceRoutingBase(string request, RoutingBasedTarget target, IInteractionVoice interactionVoice,
                                            string targetId, string callNumber)
        {
            // User and Agent targets always use routing. For any other target, an existing consult
            // child interaction that already matches the target returns false, so the request is
            // not routed again. Otherwise both the request and the target must appear, ignoring
            // case, in the configured lists.
            switch (target)
            {
                case RoutingBasedTarget.User:
                case RoutingBasedTarget.Agent:
                    return true;
                default:
                    // Only a one-step transfer or conference can match here, because
                    // FindConsultInteractionVoice returns null for every other request.
                    if (interactionVoice != null && FindConsultInteractionVoice(request, target, interactionVoice, targetId, callNumber) != null)
                    {
                        return false;
                    }

                    {
                        // The list comes from CoreOptions, and the static array at the end of the
                        // class is passed as the default. For example, if the options return the
                        // defaults, MakeCall passes this check, but the empty default target list
                        // then makes the method return false.
                        string[] requests = CoreOptions.Default.IntercommunicationVoiceRoutingBaseRequest(defaultVoiceRoutingBaseRequest);
                        if (IsContains(requests, request.ToString()))
                        {
                            // The default passed for the targets is an empty array, so routing for
                            // targets other than User and Agent depends on what CoreOptions
                            // supplies.
                            string[] targets = CoreOptions.Default.IntercommunicationVoiceRoutingBaseTarget(defaultVoiceRoutingBaseTarget);
                            if (IsContains(targets, target.ToString()))
                            {
                                return true;
                            }
                        }
                        return false;
                    }
            }
        }

        //文本智能路由
        protected bool UseIMRoutingBase(string request, RoutingBasedTarget target)
        {
            // Works like UseVoiceRoutingBase but skips the consult-interaction check, and its
            // default request list holds only MakeIM.
            switch (target)
            {
                case RoutingBasedTarget.User:
                case RoutingBasedTarget.Agent:
                    return true;
                default:
                    {
                        // With the default lists, MakeIM passes the request check, but the empty
                        // default target list still yields false unless the options list the
                        // target.
                        string[] requests = CoreOptions.Default.IntercommunicationIMRoutingBaseRequest(defaultIMRoutingBaseRequest);
                        if (IsContains(requests, request.ToString()))
                        {
                            string[] targets = CoreOptions.Default.IntercommunicationIMRoutingBaseTarget(defaultIMRoutingBaseTarget);
                            if (IsContains(targets, target.ToString()))
                            {
                                return true;
                            }
                        }

                        return false;
                    }
            }
        }

        #region Private或Protected成员函数

        /**
          * 判断内容是否存在
          * 
          * param name="values"请求数组
          * param name="target"值
         */
        protected bool IsContains(string[] values, string target)
        {
            // A null array yields false. The comparison is ordinal and ignores case, so "makecall"
            // matches "MakeCall", and the first match ends the scan.
            if (values != null)
            {
                foreach (string value in values)
                {
                    if (value.Equals(target, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        //获取语音的路由前缀
        protected string GetVoiceBaseRoutingPoints(string switchName, string[] routingPoints)
        {
            // Each entry has the form prefix@switch. For example, "5000@SW1" with switchName "SW1"
            // returns "5000". Entries without '@' are skipped, the first match wins, the switch
            // name comparison is case-sensitive, and no match returns "".
            for (int i = 0; i < routingPoints.Length; i++)
            {
                string[] parts = routingPoints[i].Split(new char[] { '@' });
                if (parts.Length == 2)
                {
                    if (switchName.Equals(parts[1], StringComparison.Ordinal))
                    {
                        return parts[0];
                    }
                }
                else if (parts.Length > 2)
                {
                    try
                    {
                        if (switchName.Equals(parts[parts.Length - 1], StringComparison.Ordinal))
                        {
                            int pos = routingPoints[i].LastIndexOf('@');
                            if (pos != -1)
                            {
                                return routingPoints[i].Substring(0, pos);
                            }
                        }
                    }
                    catch
                    { }
                }
            }
            return "";
        }

        //是否是可访问交换机
        protected bool IsAccessibleSwitch(CfgSwitch cfgSwitch, CfgSwitch location)
        {
            // A switch is accessible from itself, or from the location when one of its access
            // codes points at the location's DBID; an access code without a switch DBID is
            // compared as 0.
            if (cfgSwitch.DBID.Equals(location.DBID))
            {
                return true;
            }

            foreach (CfgSwitchAccessCode accessCode in cfgSwitch.SwitchAccessCodes)
            {
                if (accessCode.GetSwitchDBID().GetValueOrDefault(0).Equals(location.DBID))
                {
                    return true;
                }
            }
            return false;
        }

     
        //获取交换机名称
        protected string GetSwitchName(RoutingBasedTarget target, object id)
        {
            // The id must box an int, because the cast throws InvalidCastException for any other
            // type. The DN is looked up by DBID together with the DN type that matches the target,
            // and every other target returns "".
            switch (target)
            {
                case RoutingBasedTarget.RoutingPoint:
                    {

                        CfgDN routingPointDn = configurationService.RetrieveObject<CfgDN>(new CfgDNQuery
                               {
                                   Dbid = (int)id,
                                   DnType = CfgDNType.CFGRoutingPoint
                               });
                        // A DN that is missing, or not of the queried type, is logged and turned
                        // into an empty switch name rather than an exception.
                        if (routingPointDn == null)
                        {
                            log.ErrorFormat("Error not found RoutingPoint, DBIB:'{0}'", id);
                            return "";
                        }
                        else
                        {
                            return routingPointDn.Switch.Name;
                        }
                    }
                case RoutingBasedTarget.ACDQueue:
                    {
                        CfgDN acdQueueDn = configurationService.RetrieveObject<CfgDN>(new CfgDNQuery
                                {
                                    Dbid = (int)id,
                                    DnType = CfgDNType.CFGACDQueue
                                }
                            );
                        if (acdQueueDn == null)
                        {
                            log.ErrorFormat("Error not found ACDQueue, DBIB:'{0}'", id);
                            return "";
                        }
                        else
                        {
                            return acdQueueDn.Switch.Name;
                        }
                    }
                default:
                    return "";
            }
        }

        //获取交换机的DBid
        protected void GetAccessibleSwitchDBid(CfgSwitch cfgSwitch, out List<int> dbids)
        {
            // Returns one entry per access code in order and keeps duplicates; an access code with
            // no switch DBID adds 0, which matches DNs grouped under 0 in GetAgentCallNumber.
            dbids = new List<int>();
            foreach (CfgSwitchAccessCode accessCode in cfgSwitch.SwitchAccessCodes)
            {
                dbids.Add(accessCode.GetSwitchDBID().GetValueOrDefault(0));
            }
        }

        //获取交换机的Name
        protected List<string> GetAccessibleSwitchName(CfgSwitch cfgSwitch)
        {
            // Skips access codes with no switch DBID or with DBID 0. An exception while reading
            // one code is logged and the loop moves on, so the list may hold only some of the
            // accessible switches.
            List<string> names = new List<string>();

            foreach (CfgSwitchAccessCode accessCode in cfgSwitch.SwitchAccessCodes)
            {
                try
                {
                    if (accessCode.GetSwitchDBID().HasValue && accessCode.GetSwitchDBID().Value != 0)
                    {
                        names.Add(accessCode.Switch.Name);
                    }
                }
                catch (ProtocolException pe)
                {
                    log.WarnFormat("GetAccessibleSwitchName: Connection Config Server Exception: {0}", pe.Message);
                }
                catch (Exception e)
                {
                    log.Error("GetAccessibleSwitchName(" + cfgSwitch.Name + ") Exception", e);
                }
            }
            return names;
        }

        //获得DN配置类型
        protected IList<string> GetMediaCapacities(CfgDN cfgDn)
        {
            // Reads the "TServer" section of the DN annex; the cast throws InvalidCastException if
            // that entry holds some other type.
            KeyValueCollection kvs = (KeyValueCollection)cfgDn.UserProperties["TServer"];
            string voice = null;
            string im = null;
            List<string> capacities = new List<string>();
            // Rules: with no TServer section, or with no "voice" key, the DN supports voice. A
            // "voice" value drops voice only when configurationHelper reports State.False. IM
            // needs a "multimedia" value reported as State.True. For example, voice reported False
            // and multimedia reported True gives only "im".
            if (kvs != null)
            {
                voice = (string)kvs["voice"];
                im = (string)kvs["multimedia"];
                if (voice != null)
                {
                    if (!State.False.Equals(configurationHelper.GetBoolean(voice)))
                    {
                        capacities.Add("voice");
                    }
                }
                else
                {
                    capacities.Add("voice");
                }

                if (im != null && State.True.Equals(configurationHelper.GetBoolean(im)))
                {
                    capacities.Add("im");
                }
            }
            else
            {
                capacities.Add("voice");
            }
            return capacities;
        }
        /*
         * 计算DN上的SPL
         */
        private string GetSPL(CfgDN cfgDN, IList<CfgDN> mutliDns)
        {
            // Precedence runs as follows: the DN annex label under
            // interaction-workspace/spl.switch-policy-label, then the same key on the switch
            // annex, then a label derived from the switch type, then the fixed fallback label. An
            // empty label in an annex counts as absent.
            string spl = null;

            if (cfgDN.UserProperties != null)
            {
                KeyValueCollection kvs = cfgDN.UserProperties.GetAsKeyValueCollection("interaction-workspace");
                if (kvs != null)
                {
                    spl = kvs.GetAsString("spl.switch-policy-label");
                    if (!string.IsNullOrEmpty(spl))
                    {
                        if (log.IsDebugEnabled)
                        {
                            log.DebugFormat("The SwitchPolicy of {0} is {1}, source: annex of dn", cfgDN.Number + "@" + cfgDN.Switch.Name, spl);
                        }
                        return spl;
                    }
                }
            }

            CfgSwitch cfgSwitch = null;
            // Reading cfgDN.Switch goes to configuration and can throw; any exception leaves
            // cfgSwitch null, which leads to the fallback label below.
            try
            {
                cfgSwitch = cfgDN.Switch;
            }
            catch (ProtocolException pe)
            {
                cfgSwitch = null;
                log.WarnFormat("GetSPL: Connection Config Server Exception: {0}", pe.Message);
            }
            catch (Exception e)
            {
                log.Error("GetSPL(" + cfgDN.GetSwitchDBID().GetValueOrDefault(0) + ") Exception", e);
            }
            if (cfgSwitch != null)
            {
                if (cfgSwitch.UserProperties != null)
                {
                    KeyValueCollection kvs = cfgSwitch.UserProperties.GetAsKeyValueCollection("interaction-workspace");
                    if (kvs != null)
                    {
                        spl = kvs.GetAsString("spl.switch-policy-label");
                        if (!string.IsNullOrEmpty(spl))
                        {
                            if (log.IsDebugEnabled)
                            {
                                log.DebugFormat("The SwitchPolicy of {0} is {1}, source: annex of switch", cfgDN.Number + "@" + cfgDN.Switch.Name, spl);
                            }
                            return spl;
                        }
                    }
                }

                // Maps each configured switch type to the label that CheckDN switches on; a type
                // not listed here logs a warning and gets the fallback label.
                if (cfgSwitch.Type.HasValue)
                {
                    CfgSwitchType type = cfgSwitch.Type.Value;

                    switch (type)
                    {
                        case CfgSwitchType.CFGATT999:
                            spl = "AlcatelA4400DHS3::Substitute";
                            break;
                        case CfgSwitchType.CFGCallCenter:
                            spl = "AspectCallCenter";
                            break;
                        case CfgSwitchType.CFGEricssonMD110:
                            spl = "EricssonMD110";
                            break;
                        case CfgSwitchType.CFGCiscoCallManager:
                            //可能是两种类型中的任何一种,旧得JTAPI(8.1.2)和CTIManager(Cluster)
                            bool flagPosition = false;
                            bool flagExtension = false;
                            // Only a group of exactly two DNs, one an ACD position and one an
                            // extension, selects the multi-DN position label. Any other count or
                            // mix of types falls through to the single-DN label below.
                            if (mutliDns != null && mutliDns.Count == 2)
                            {
                                foreach (CfgDN multiDn in mutliDns)
                                {
                                    if (multiDn.Type.HasValue)
                                    {
                                        if (multiDn.Type.Value == CfgDNType.CFGACDPosition)
                                        {
                                            flagPosition = true;
                                        }
                                        if (multiDn.Type.Value == CfgDNType.CFGExtension)
                                        {
                                            flagExtension = true;
                                        }
                                    }
                                }
                            }
                            if (flagPosition)
                            {
                                if (flagExtension)
                                {
                                    spl = "CiscoCM::MultiDN::Position";
                                    break;
                                }
                            }

                            spl = "CiscoCM::8.1.2";

                            break;
                        case CfgSwitchType.CFGNecNeax2400:
                            spl = "NEC";
                            break;
                        case CfgSwitchType.CFGMeridian:
                        case CfgSwitchType.CFGNortelMeridianCallCenter:
                            spl = "NortelMeridianCallCenter::MLS";
                            break;
                        case CfgSwitchType.CFGSIPSwitch:
                        case CfgSwitchType.CFGOpenSIP:
                            spl = "SIPSwitch";
                            break;
                        case CfgSwitchType.CFGSiemensHicom:
                            spl = "SiemensHicom300E";
                            break;
                        case CfgSwitchType.CFGSiemensHiPath:
                            spl = "SiemensHicom300H";
                            break;
                        case CfgSwitchType.CFGSiemensHipath4000:
                            spl = "SiemensHiPath4000";
                            break;
                        case CfgSwitchType.CFGSpectrum:
                            spl = "RockwellSpectrum";
                            break;
                        case CfgSwitchType.CFGDMS:
                            spl = "NortelDMS100";
                            break;
                        case CfgSwitchType.CFGSimulation:
                            spl = "EADSIM6880";
                            break;
                        case CfgSwitchType.CFGTadiran:
                            spl = "NECSV7000";
                            break;
                        default:
                            if (log.IsWarnEnabled)
                            {
                                log.WarnFormat("The SwitchPolicy, Use the default switch policy for CfgSwitchType:{0}", type.ToString());
                            }
                            spl = "LucentDefinityG3";
                            break;
                    }

                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("The SwitchPolicy of {0} is {1}, source: type of switch", cfgDN.Number + "@" + cfgDN.Switch.Name + "@" + type.ToString(), spl);
                    }
                }
                else
                {
                    // A switch with no type set gets the same fallback label as an unlisted type.
                    if (log.IsWarnEnabled)
                    {
                        log.Warn("The SwitchPolicy, Use the default switch policy because CfgSwitchType isn't defined");
                    }
                    spl = "LucentDefinityG3";
                }
            }
            else
            {
                // Reached when the switch could not be read or is null; the DN-annex check above
                // has already failed by this point.
                if (log.IsWarnEnabled)
                {
                    log.Warn("The SwitchPolicy, Use the default switch policy because CfgSwitch is null");
                }
                spl = "LucentDefinityG3";
            }

            return spl;
        }

        //判断是否相同
        private bool IsSameMediaCapacities(IList<string> source1, IList<string> source2)
        {
            // Compares by count and then by containment of each element of source1 in source2, so
            // order is ignored. With duplicates, ["voice","voice"] and ["voice","im"] have the
            // same count and every element of the first is found in the second, so the result is
            // true.
            if (source2.Count != source1.Count)
            {
                return false;
            }

            foreach (string mediaType in source1)
            {
                if (!source2.Contains(mediaType))
                    return false;
            }
            return true;
        }
        #endregion

        // 获得代理的呼叫号码

        public bool GetAgentCallNumber(out string callNumber, out string location, out CfgPerson cfgAgent, IMediaVoice mediaVoice, string alertSection, string targetId, string request, string mediaCapacity, IFormattedObject displayObject)
        {
            // Creating the logger here is the only place the log field is set, so the other
            // helpers that log need this method to have run first.
            if (log == null)
            {
                log = container.Resolve<ILogger>().CreateChildLogger("RoutingBasedVoice");
            }

            if (request != null)
            {
                // mediaVoice and mediaCapacity are dereferenced on both branches, so they must be
                // non-null.
                log.DebugFormat("GetAgentCallNumber Media:'{0}' Capacity:'{1}' Agent:'{2}' Request:'{3}'", mediaVoice.Name, mediaCapacity.ToString(), targetId, request.ToString());
            }
            else
            {
                log.DebugFormat("GetAgentCallNumber Media:'{0}' Capacity:'{1}' Agent:'{2}'", mediaVoice.Name, mediaCapacity.ToString(), targetId);
            }

            // 首先定义变量为 null 以免错误
            cfgAgent = null;
            // Outputs are cleared first so that every early return leaves them null; once CheckDN
            // has run, it resets them to "".
            callNumber = null;
            location = null;

            CfgPerson cfgPerson = null;
            try
            {
                // The person is looked up by employee ID within the tenant of the current agent; a
                // configuration error is logged and treated like a missing person.
                cfgPerson = configurationService.RetrieveObject<CfgPerson>(
                        new CfgPersonQuery
                        {
                            EmployeeId = targetId,
                            TenantDbid = Agent.Tenant.DBID
                        }
                    );
            }
            catch (ProtocolException pe)
            {
                log.WarnFormat("GetAgentCallNumber(Person): Connection Config Server Exception: {0}", pe.Message);
            }
            catch (Exception e)
            {
                log.Error("GetAgentCallNumber(Person) Exception", e);
            }

            if (cfgPerson == null)
            {
                if (alertSection != null && request != null)
                {
                    // Alerts are published only when both an alert section and a request are
                    // given; the failure is logged and returned whether or not an alert is sent.
                    aggregator.GetEvent<AlertEvent>().Publish(new AlertError(alertSection)
                    {
                        Id = "RoutingBased.ActionFailed.Agent",
                        Target = "Text",
                        Parameters = new object[] { request.ToString(), targetId }
                    });
                }
                log.ErrorFormat("Error not found the agent :'{0}'", targetId);
                return false;
            }
            cfgAgent = cfgPerson;

            // A missing tenant is logged but does not stop the lookup. The stat server query then
            // runs with an empty tenant name and password, and the place query is not scoped to a
            // tenant.
            CfgTenant cfgTenant = null;
            if (cfgAgent.GetTenantDBID().HasValue)
            {
                try
                {
                    cfgTenant = configurationService.RetrieveObject<CfgTenant>(
                                                                        new CfgTenantQuery
                                                                        {
                                                                            Dbid = cfgAgent.GetTenantDBID().Value
                                                                        }
                                                                        );
                }
                catch (ProtocolException pe)
                {
                    log.WarnFormat("GetAgentCallNumber(Tenant): Connection Config Server Exception: {0}", pe.Message);
                }
                catch (Exception e)
                {
                    log.Error("GetAgentCallNumber(Tenant) Exception", e);
                }
            }

            if (cfgTenant == null)
            {
                log.ErrorFormat("Error no defined place for the agent :'{0}' because the tenant is null", targetId);
            }


            if (statServerService == null)
            {
                // Resolved once and cached in the field for later calls.
                statServerService = container.Resolve<IStatServerService>();
            }

            // Without a started stat server the place of the agent cannot be found, so the method
            // fails here, before any place or DN lookup.
            if (!statServerService.IsStarted)
            {
                if (alertSection != null && request != null)
                {
                    aggregator.GetEvent<AlertEvent>().Publish(new AlertError(alertSection)
                    {
                        Id = "RoutingBased.ActionFailed.StatServer",
                        Target = "Text",
                        Parameters = new object[] { request.ToString() }
                    });
                }
                log.Error("Error the connection of Stat Server is not opened");
                return false;
            }

            //统计agent的place
            PlaceStatus ps =
                statServerService.GetStatusFromAgent(cfgAgent.EmployeeID, cfgTenant != null ? cfgTenant.Name : "", cfgTenant != null ? cfgTenant.Password : "");

            // In a SIP cluster the place is not used. The first DN status on the switch of
            // mediaVoice gives the number, and the remote data-center status is tried after that.
            if (mediaVoice.IsSIPCluster)
            {
                if (ps != null && ps.DnCount > 0)
                {
                    DnCollection col = ps.DnStatuses;
                    if (col != null)
                    {
                        foreach (DnStatus dnStatus in col)
                        {
                            string dn = dnStatus.DnId;
                            var state = dnStatus.Status;
                            string switchId = dnStatus.SwitchId;
                            // Matched on switch name against DnStatus.SwitchId; a DN status on any
                            // other switch is skipped without checking its state.
                            if (switchId == mediaVoice.Switch.Name)
                            {
                                callNumber = dn;
                                location = switchId;
                                log.DebugFormat("Found CallNumber on Switch {1} for the Agent:'{0}' is AgentLoginId", targetId, mediaVoice.Switch.Name, callNumber);
                                return true;
                            }
                        }
                    }
                }
                // Second chance for a cluster: the DN states of the agent are fetched through the
                // remote data-center extension and matched by switch name in the same way.
                HttpAgentStatus datas =
                RemoteDataCenterStatExtension.GetStatusFromRemoteAgent(statServerService, cfgAgent.EmployeeID, cfgTenant != null ? cfgTenant.Name : "",
                    cfgTenant != null ? cfgTenant.Password : "", StatisticSubject.DNStatus);
                log.DebugFormat("Cluster across Datacenters:AgentCurrentState(DNStatus):\n{0}", datas == null ? "null" : datas.ToString());
                if (datas != null && datas.Value != null && datas.Value.Current_state != null && datas.Value.Current_state.Dns != null)
                {
                    List<JSON_dn_state> jdss = datas.Value.Current_state.Dns;
                    foreach (JSON_dn_state jds in jdss)
                    {
                        string dn = jds.Dn;
                        string switchId = jds.Switch_id;
                        if (switchId == mediaVoice.Switch.Name)
                        {
                            callNumber = dn;
                            location = switchId;
                            log.DebugFormat("HTTP:Found CallNumber '{2}' on Switch '{1}' for the Agent:'{0}' DataCenter {3}", targetId, mediaVoice.Switch.Name, callNumber,
                                datas.Location);
                            return true;
                        }
                    }
                }
                // This alert also needs displayObject, because its text shows the formatted
                // target.
                if (alertSection != null && request != null && displayObject != null)
                {
                    aggregator.GetEvent<AlertEvent>().Publish(new AlertError(alertSection)
                    {
                        Id = "RoutingBased.ActionFailed.CallNumber",
                        Target = "Text",
                        Parameters = new object[] { request.ToString(), displayObject.FormattedString }
                    });
                }
                log.ErrorFormat("Not found CallNumber for the Agent:'{0}'", targetId);
                return false;
            }



            // A stat reply with no place ID means the agent has no known place, so the alert Id is
            // chosen from the request kind.
            if (ps == null || string.IsNullOrEmpty(ps.PlaceId))
            {
                if (alertSection != null && request != null && displayObject != null)
                {
                    string requestGroup = "";
                    // InitTransfer and InitConference share one message; any other request leaves
                    // requestGroup as the empty string it started with.
                    switch (request)
                    {
                        case "MakeIM":
                            requestGroup = "RoutingBased.ActionFailed.AgentStatPlace.MakeIM";
                            break;
                        case "MakeCall":
                            requestGroup = "RoutingBased.ActionFailed.AgentStatPlace.MakeCall";
                            break;
                        case "InitTransfer":
                        case "InitConference":
                            requestGroup = "RoutingBased.ActionFailed.AgentStatPlace.InitTransfer";
                            break;
                        case "OneStepTransfer":
                            requestGroup = "RoutingBased.ActionFailed.AgentStatPlace.OneStepTransfer";
                            break;
                        case "OneStepConference":
                            requestGroup = "RoutingBased.ActionFailed.AgentStatPlace.OneStepConference";
                            break;
                    }

                    aggregator.GetEvent<AlertEvent>().Publish(new AlertError(alertSection)
                    {
                        Id = requestGroup,
                        Target = "Text",
                        Parameters = new object[] { displayObject.FormattedString }
                    });
                }
                log.ErrorFormat("Error no defined place for the agent :'{0}'", targetId);
                return false;
            }

            // body 是place 为了获取配置服务dns而使用
            var body = new CfgPlaceQuery
            {
                Name = ps.PlaceId
            };

            // Scoped to the tenant only when the tenant was found; otherwise the place is matched
            // by name alone.
            if (cfgTenant != null)
                body.TenantDbid = cfgTenant.DBID;

            CfgPlace place = null;
            try
            {
                place = configurationService.RetrieveObject<CfgPlace>(body);
            }
            catch (ProtocolException pe)
            {
                log.WarnFormat("GetAgentCallNumber(Place): Connection Config Server Exception: {0}", pe.Message);
            }
            catch (Exception e)
            {
                log.Error("GetAgentCallNumber(Place) Exception", e);
            }

            if (place == null)
            {
                if (alertSection != null && request != null)
                {
                    aggregator.GetEvent<AlertEvent>().Publish(new AlertError(alertSection)
                    {
                        Id = "RoutingBased.ActionFailed.Place",
                        Target = "Text",
                        Parameters = new object[] { request.ToString(), ps.PlaceId }
                    });
                }
                log.ErrorFormat("Error not found the place {0}", ps.PlaceId);
                return false;
            }

            //获得Place对应的所有DNS


            bool sameSwitch = false;
            // mainDn is the first DN that supports the media capacity and serves only as the
            // reference switch for the flag above.
            CfgDN mainDn = null;
            ICollection<CfgDN> dns = null;

            //到Place对应的所有DNS
            Dictionary<int, IList<CfgDN>> dbidDns = new Dictionary<int, IList<CfgDN>>();
            // Both maps hold the same DNs, keyed by switch DBID (0 when absent) and by switch
            // name. The DBID map serves the single-switch search and the name map serves the
            // stat-driven search.
            Dictionary<string, IList<CfgDN>> switchDns = new Dictionary<string, IList<CfgDN>>();
            try
            {
                dns = place.DNs;
                foreach (CfgDN dn in dns)
                {
                    // DNs that lack the requested capacity are left out of both maps, so they are
                    // never handed to CheckDN.
                    if (GetMediaCapacities(dn).Contains(mediaCapacity))
                    {
                        int dbid = dn.GetSwitchDBID().GetValueOrDefault(0);
                        string switchName = dn.Switch.Name;
                        if (!dbidDns.ContainsKey(dbid))
                        {
                            dbidDns[dbid] = new List<CfgDN>();
                        }
                        if (!switchDns.ContainsKey(switchName))
                        {
                            switchDns[switchName] = new List<CfgDN>();
                        }

                        dbidDns[dbid].Add(dn);
                        switchDns[switchName].Add(dn);

                        if (mainDn == null)
                        {
                            mainDn = dn;
                        }
                        else
                        {
                            // Despite its name, sameSwitch becomes true as soon as a second DN
                            // sits on a different switch DBID from mainDn. For example, DNs on
                            // DBIDs 101 and 102 set it to true, while two DNs on 101 leave it
                            // false.
                            if (mainDn.GetSwitchDBID().GetValueOrDefault(0) != dn.GetSwitchDBID().GetValueOrDefault(0))
                            {
                                sameSwitch = true;
                            }
                        }
                    }
                }
            }
            catch (ProtocolException pe)
            {
                log.WarnFormat("GetAgentCallNumber(Dn): Connection Config Server Exception: {0}", pe.Message);
                // A failure while reading the place DNs skips every search below and goes straight
                // to the final CallNumber alert.
                dns = null; //需要的地方再获取
            }
            catch (Exception e)
            {
                dns = null; //需要的地方再获取
                log.Error("GetAgentCallNumber(Dn) Exception", e);
            }

            if (dns != null)
            {
                // All DNs are on one switch, so the configuration alone decides: DNs on the switch
                // of mediaVoice are tried first, then those on switches it can access.
                if (!sameSwitch) //同一个交换机
                {
                    // 1.是交换机的情况
                    if (dbidDns.ContainsKey(mediaVoice.SwitchDbid))
                    {
                        // CheckDN returns null to keep looking and true or false to end the
                        // search; the whole group is passed so that GetSPL can see both DNs of a
                        // multi-DN place.
                        IList<CfgDN> idns = dbidDns[mediaVoice.SwitchDbid];
                        foreach (CfgDN idn in idns)
                        {

                            bool? returnValue = CheckDN(idn, idns, mediaCapacity, mediaVoice, alertSection, request, displayObject, cfgAgent, targetId, out location,
                                                        out callNumber);

                            if (returnValue.HasValue)
                            {
                                return returnValue.Value;
                            }
                        }
                    }

                    // 2.查找可以访问到的

                    List<int> dbs;
                    // Entries with DBID 0 match DNs grouped under 0, that is, DNs without a switch
                    // DBID.
                    GetAccessibleSwitchDBid(mediaVoice.Switch, out dbs);
                    foreach (int db in dbs)
                    {
                        if (dbidDns.ContainsKey(db))
                        {
                            IList<CfgDN> idns = dbidDns[db];
                            foreach (CfgDN iDn in idns)
                            {

                                bool? returnValue = CheckDN(iDn, idns, mediaCapacity, mediaVoice, alertSection, request, displayObject, cfgAgent, targetId, out location, out callNumber);
                                if (returnValue.HasValue)
                                {
                                    return returnValue.Value;
                                }
                            }
                        }
                    }
                }
                else //不是同一个交换机
                {
                    //获得正在对应的所有的dns
                    if (ps.DnStatuses != null && ps.DnStatuses.Count > 0)
                    {
                        foreach (DnStatus dStatus in ps.DnStatuses)
                        {
                            string switchName = dStatus.SwitchId;
                            // First pass: DN statuses on the switch of mediaVoice itself, matched
                            // by switch name.
                            if ((dStatus.Status != (int)DnActions.LoggedOut) && switchName == mediaVoice.SwitchName && switchDns.ContainsKey(switchName))
                            {
                                foreach (CfgDN dn in switchDns[switchName])
                                {
                                    if (dn.Number == dStatus.DnId)
                                    {
                                        bool? returnValue = CheckDN(dn, switchDns[switchName], mediaCapacity, mediaVoice, alertSection, request, displayObject, cfgAgent, targetId, out location, out callNumber);
                                        if (returnValue.HasValue)
                                        {
                                            return returnValue.Value;
                                        }
                                    }
                                }
                            }
                        }

                        // 获取可访问的dns
                        List<string> switchNames = GetAccessibleSwitchName(mediaVoice.Switch);
                        // Builds the list of accessible switch names only for the debug log; the
                        // search below uses switchNames whatever the log level.
                        if (log.IsDebugEnabled)
                        {
                            StringBuilder buf = new StringBuilder(string.Format("Accessible Switchs for {0} :\n", mediaVoice.Switch));
                            foreach (string acc in switchNames)
                            {
                                buf.AppendFormat("\t{0}\n", acc);
                            }
                            log.Debug(buf.ToString());
                        }
                        foreach (DnStatus dStatus in ps.DnStatuses)
                        {
                            string switchName = dStatus.SwitchId;
                            // Second pass: logged-in DNs on other switches that the switch of
                            // mediaVoice can access, excluding its own switch, which the first
                            // pass covered.
                            if ((dStatus.Status != (int)DnActions.LoggedOut) && switchNames.Contains(switchName) && switchName != mediaVoice.SwitchName && switchDns.ContainsKey(switchName))
                            {
                                foreach (CfgDN dn in switchDns[switchName])
                                {
                                    if (dn.Number == dStatus.DnId)
                                    {
                                        bool? returnValue = CheckDN(dn, switchDns[switchName], mediaCapacity, mediaVoice, alertSection, request, displayObject, cfgAgent, targetId, out location, out callNumber);
                                        if (returnValue.HasValue)
                                        {
                                            return returnValue.Value;
                                        }
                                    }
                                }
                            }
                        }

                    }//end ps.DnStatuses
                }

            }//end dns not null


            // Reached when no search found a number, when the DNs could not be read, or when the
            // stat server reported no DN statuses for a multi-switch place.
            if (alertSection != null && request != null && displayObject != null)
            {
                aggregator.GetEvent<AlertEvent>().Publish(new AlertError(alertSection)
                {
                    Id = "RoutingBased.ActionFailed.CallNumber",
                    Target = "Text",
                    Parameters = new object[] { request.ToString(), displayObject.FormattedString }
                });
            }
            log.ErrorFormat("Not found CallNumber for the Agent:'{0}'", targetId);
            return false;
        }


        private bool? CheckDN(CfgDN dn, IList<CfgDN> mutliDns, string mediaCapacity, IMediaVoice mediaVoice, string alertSection,
                                string request, IFormattedObject displayObject, CfgPerson person, string targetId,
                                out string location, out string callNumber)
        {
            // Tri-state result: null means the DN is not usable and the caller tries the next one,
            // true means the outputs hold the location and number, and false ends the whole
            // search. The outputs are reset to "" on every call, including when the result is
            // null.
            location = "";
            callNumber = "";
            if (dn == null)
            {
                return null;
            }

            //mediaCapacity 在mediaVoice是否支持
            if (GetMediaCapacities(dn).Contains(mediaCapacity) && mediaVoice.MediaCapacities.Contains(mediaCapacity))
            {
                string spl = GetSPL(dn, mutliDns);

                // A label not listed in any case, including a custom label read from an annex,
                // leaves the switch without a match and returns null.
                switch (spl)
                {
                    //CallNumber是Number
                    case "AlcatelA4400DHS3::Classic":
                    case "AlcatelA4400DHS3::Emulated":
                    case "AlcatelA4400DHS3::Substitute":
                    case "AspectCallCenter":
                    case "CiscoCM":
                    case "CiscoCM::8":
                    case "CiscoCM::8.1.2":
                    case "EADSIM6880":
                    case "EricssonMD110":
                    case "LucentDefinityG3":
                    case "SiemensHicom300E":
                    case "SiemensHicom300H":
                    case "SIPSwitch":
                    case "SIPSwitch::8.0.4":
                    case "SiemensHiPath4000":
                        try
                        {
                            location = dn.Switch.Name;
                            callNumber = dn.Number;
                            return true;
                        }
                        catch (ProtocolException pe)
                        {
                            log.WarnFormat("CheckDN({1}): Connection Config Server Exception: {0}", pe.Message, spl);
                        }
                        catch (Exception e)
                        {
                            log.Error("CheckDN(" + spl + ") Exception", e);
                        }
                        // After an exception the break leaves the switch and the method returns
                        // null, so the caller moves on to the next DN.
                        break;
                    //NEC NortelDMS100可以是device，或者是extension
                    case "NEC":
                    case "NECSV7000":
                    case "NortelDMS100":
                    case "NortelMeridianCallCenter::SCCS":
                    case "NortelMeridianCallCenter::MLS":
                    case "CiscoCM::MultiDN::Position":
                    case "CiscoCM::MultiDN::Extension":
                        // For these labels only an extension DN gives a number; other DN types
                        // fall through to null so that the extension in the same group can be
                        // found.
                        if (CfgDNType.CFGExtension.Equals(dn.Type))
                        {
                            try
                            {
                                location = dn.Switch.Name;
                                callNumber = dn.Number;
                                return true;
                            }
                            catch (ProtocolException pe)
                            {
                                log.WarnFormat("CheckDN({1}): Connection Config Server Exception: {0}", pe.Message, spl);
                            }
                            catch (Exception e)
                            {
                                log.Error("CheckDN(" + spl + ") Exception", e);
                            }
                        }
                        break;
                    case "NortelDMS100::PDNMode":
                        // For this label only the ACD position DN is usable as the call number.
                        if (CfgDNType.CFGACDPosition.Equals(dn.Type))
                        {
                            try
                            {
                                location = dn.Switch.Name;
                                callNumber = dn.Number;
                                return true;
                            }
                            catch (ProtocolException pe)
                            {
                                log.WarnFormat("CheckDN({1}): Connection Config Server Exception: {0}", pe.Message, spl);
                            }
                            catch (Exception e)
                            {
                                log.Error("CheckDN(" + spl + ") Exception", e);
                            }
                        }
                        break;
                    case "RockwellSpectrum":
                        try
                        {
                            // Here the number is the agent login code, not the DN number. The
                            // first login of the person whose switch DBID equals the DBID of the
                            // DN's switch is used; for example, a login on switch 7 matches a DN
                            // whose switch has DBID 7.
                            ICollection<CfgAgentLoginInfo> agls = person.AgentInfo.AgentLogins;
                            foreach (CfgAgentLoginInfo agentLoginInfo in agls)
                            {
                                CfgAgentLogin agl = agentLoginInfo.AgentLogin;
                                // GetValueOrDefault alone would turn a missing DBID into 0, so
                                // HasValue also has to be true before a login can match.
                                if (agl.GetSwitchDBID().GetValueOrDefault() == dn.Switch.DBID && agl.GetSwitchDBID().HasValue)
                                {
                                    location = dn.Switch.Name;
                                    callNumber = agl.LoginCode;
                                    log.DebugFormat("Found CallNumber for the Agent:'{0}' is AgentLoginId", targetId, callNumber);
                                    return true;
                                }
                            }
                        }
                        catch (ProtocolException pe)
                        {
                            log.WarnFormat("CheckDN(AgentLoginInfo): Connection Config Server Exception: {0}", pe.Message);
                        }
                        catch (Exception e)
                        {
                            log.Error("CheckDN(AgentLoginInfo) Exception", e);
                        }

                        log.ErrorFormat("Not found CallNumber (AgentLoginId for the Switch {1}) for the Agent:'{0}'", targetId, mediaVoice.SwitchName);

                        // Unlike the other labels, a failure here returns false and stops the
                        // caller's search, rather than letting it try further DNs.
                        return false;
                }
            }
            return null;
        }

        /**
     * 获得咨询的会话[单步转接和单步会议] 
     */
        protected IInteractionVoice FindConsultInteractionVoice(string request, RoutingBasedTarget target, IInteractionVoice interactionVoice,
                                                                    string targetId, string callNumber)
        {
            // Only one-step transfer and conference look for an existing consult; every other
            // request returns null at once.
            if (request == "OneStepTransfer" || request == "OneStepConference")
            {
                if (interactionVoice != null && interactionVoice.ChildInteractions != null && interactionVoice.ChildInteractions.Count > 0)
                {
                    foreach (IInteraction childInteractionVoice in interactionVoice.ChildInteractions)
                    {
                        IInteractionVoice childInteraction = childInteractionVoice as IInteractionVoice;
                        // Only non-idle voice children are checked, and the first party that
                        // matches returns its child interaction.
                        if (childInteraction != null && !childInteraction.IsIdle)
                        {
                            IList<IInteractionParty> ips = childInteraction.InteractionParties.ToList();
                            foreach (IInteractionParty ip in ips)
                            {
                                // An agent party matches on the employee ID of its associated
                                // agent or on its name; any other party type matches on its name
                                // alone. Either way the value is compared with targetId or
                                // callNumber.
                                if (ip.InteractionPartyType == InteractionPartyType.Agent)
                                {
                                    if (ip.AssociatedAgent.EmployeeID == targetId
                                        || ip.AssociatedAgent.EmployeeID == callNumber
                                        || ip.Name == targetId
                                        || ip.Name == callNumber)
                                    {
                                        return childInteraction;
                                    }
                                }
                                else
                                {
                                    if (ip.Name == targetId || ip.Name == callNumber)
                                    {
                                        return childInteraction;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }
        #endregion


        #region 静态常量成员

        // 控制哪些请求是从其他的服务优先发起的，类似一个gate keeper
        private static readonly string[] defaultVoiceRoutingBaseRequest = new string[] {"MakeCall", "OneStepConference", "InitConference", "OneStepTransfer", "InitTransfer"};
        /// <summary>
        /// Passed to CoreOptions as the defaults when reading the request lists; the voice list
        /// covers call, transfer and conference requests, and the IM list covers only MakeIM.
        /// </summary>
        private static readonly string[] defaultIMRoutingBaseRequest = new string[] { "MakeIM" };

        // 控制哪些目标是从其他的服务优先发起的，类似一个gate keeper
        private static readonly string[] defaultVoiceRoutingBaseTarget = new string[] { };
        /// <summary>
        /// Both default target lists are empty, so with defaults only User and Agent targets pass
        /// the routing checks.
        /// </summary>
        private static readonly string[] defaultIMRoutingBaseTarget = new string[] { };
        #endregion

    }
}
