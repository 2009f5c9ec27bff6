/*
 * Turns a routing-based request (MakeCall or MakeIM) for a target into a named chain of command
 * and its parameter dictionary. It does not run that command: it writes both back into the
 * caller's dictionary. The call goes one of two ways. Either it goes to a configured routing-base
 * number for the voice's own switch, with IW_RoutingBased* attached data describing the real
 * target. Or the target's own number and switch are resolved from the configuration service, for
 * an agent, routing point or ACD queue. The constructor registers the instance with the
 * routing-based manager under IMediaVoice. RequestToDo keeps per-call values in instance fields
 * (targetType, employeeId) and caches the stat server service after first use.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Torravan.Desktop.Infrastructure;

using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.ObjectFormat;

using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Configuration;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.SDK.StatServers;

using Torravan.Desktop.Modules.Voice.Model.Agents;

using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Configuration.Protocols.Types;

using Torravan.Enterprise.Model.Interaction;

using KeyValueCollection = Torravan.Platform.Commons.Collections.KeyValueCollection;
namespace Torravan.Desktop.Modules.Voice.Model.RoutingBase
{
    /// <summary>
    /// Routing-based handler for requests on an IMediaVoice; all request handling happens in
    /// RequestToDo.
    /// </summary>
    internal class RoutingBasedMediaVoice : RoutingBasedVoice, IRoutingBasedMediaVoice
    {
        #region MakeCall

        private IChainOfCommand MakeCallCommand { get; set; }

        private IChainOfCommand MakeIMCommand { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Builds a child logger and then subscribes this instance to the routing-based manager for
        /// IMediaVoice. The instance is reachable through the manager as soon as the constructor
        /// finishes.
        /// </summary>
        public RoutingBasedMediaVoice(Microsoft.Practices.Unity.IUnityContainer container,
            ILogger log,
            IRoutingBasedManager routingBaseManager,
            Microsoft.Practices.Composite.Events.IEventAggregator aggregator,
            IConfigurationService configurationService,
            IConfigurationHelper configurationHelper,
            ICommandManager commandManager)
            : base(container, routingBaseManager, aggregator, configurationService, configurationHelper,commandManager)
        {
            // Replaces the logger with a child; the IsDebugEnabled check below still reads the
            // logger passed in.
            this.log = log.CreateChildLogger("RoutingBasedMediaVoice");
            if (log.IsDebugEnabled)
                this.log.Debug("RoutingBasedMediaVoice()");

            MakeCallCommand = null;
            MakeIMCommand = null;

            routingBaseManager.Subscribe(typeof(IMediaVoice), this);
        }
        #endregion

        #region IRoutingBased
        /// <summary>
        /// Returns the runtime type's full name, so a subclass reports its own name, not this
        /// class's.
        /// </summary>
        public override string Name
        {
            get { return GetType().ToString(); }
        }

        /// <summary>
        /// Returns false when the media is missing, no routing-base number exists for the switch,
        /// or a target lookup or switch check fails. Returns true only for "MakeCall" and "MakeIM",
        /// after storing the command and its parameters. Any other request name still builds
        /// parameters and sets RoutingBaseStrategy, but returns false. request, target and
        /// parameters must be non-null, since each is dereferenced before any check.
        /// </summary>
        public override bool RequestToDo(string request, RoutingBasedTarget target, IDictionary<string, object> parameters)
        {
            log.InfoFormat("Request:'{0}' Target:{1}", request.ToString(), target.ToString());
            bool useRoutingBaseStrategy = false;

            // Resolved from the container only once; later calls reuse the cached service.
            if (statServerService == null)
            {
                statServerService = container.Resolve<IStatServerService>();
            }

            // These instance fields are overwritten on every call; they feed the IW_RoutingBased*
            // attached data below.
            targetType = target.ToString();
            employeeId = parameters.TryGetValue("OwnerId") as string;
            IMediaVoice voice = parameters.TryGetValue("CommandParameter") as IMediaVoice;

            CfgPerson cfgPerson = null;

            String Destination = parameters.TryGetValue("Destination") as String;
            String switchName = "";
            String AlertSection = parameters.TryGetValue("AlertSection") as String;

            // Media type passed on as RecentMediaType: "im" for MakeIM, "voice" for every other
            // request.
            String taskType = "voice";
            if ("MakeIM".Equals(request))
            {
                taskType = "im";
            }

            string targetSubType = parameters.TryGetValue("TargetSubType") as string;
            string targetId = parameters.TryGetValue("TargetValue") as string;
            // An empty or missing target value becomes "", so IW_RoutingBasedTargetId is never
            // added as null.
            if (string.IsNullOrEmpty(targetId))
            {
                log.Warn("The targetId is null or not a string");
                targetId = "";
            }
            else
            {
                if (log.IsDebugEnabled)
                    log.DebugFormat("The targetId is '{0}'", targetId);
            }

            // Checked only after the earlier parameter reads; a missing or non-IMediaVoice
            // CommandParameter fails with a log entry but no user alert.
            if (voice == null)
            {
                log.Error("No Media");
                return false;
            }

            IDictionary<string, object> RoutingBaseVoiceCommandParameters = new Dictionary<string, object>();
            KeyValueCollection userData = parameters.TryGetValue("UserData") as KeyValueCollection;

            // Forwarded only when the caller supplied one, so the key is absent otherwise.
            BundleParty bundleParty = parameters.TryGetValue("BundleParty") as BundleParty;
            if (bundleParty != null)
            {
                RoutingBaseVoiceCommandParameters.Add("BundleParty", bundleParty);
            }

            // For contact-center targets the contact id from TargetId is stamped into userData,
            // creating userData if needed. MakeCall also gets a context with state Conferenced and
            // command EvaluteContactParty under "RoutingBaseVoiceContext".
            if (RoutingBasedTarget.ContactCenter.Equals(target))
            {
                if (userData == null)
                {
                    userData = new KeyValueCollection();
                }

                string contactId = (parameters.TryGetValue("TargetId") as string);
                if (!string.IsNullOrEmpty(contactId))
                {
                    userData["ContactId"] = contactId;

                    if ("MakeCall".Equals(request))
                    {
                        RoutingBaseVoiceCommandParameters.Add("RoutingBaseVoiceContext", new RoutingBaseVoiceContext
                        {
                            State = InteractionStateType.Conferenced,
                            ContactId = contactId,
                            Command = RoutingBaseVoiceContextCommand.EvaluteContactParty
                        });
                    }
                }
            }

            String switchNameSource = voice.SwitchName;
            String destination = Destination;
            String destinationSwitchName;
            CfgDN routingPointDN;
            String switchNameDestination;
            CfgDN dn;
            String switchNameDestinationACDQueue;
            bool useVoiceBase;

            // This initial value is always replaced in one of the two branches below.
            string[] ivrCallRoutingBasePoint = CoreOptions.Default.IntercommunicationVoiceRoutingBasePoint(new string[0]);

            // IM requests use the IM routing-base points and UseIMRoutingBase. Every other request
            // uses the voice points and UseVoiceRoutingBase.
            if ("MakeIM".Equals(request))
            {
                ivrCallRoutingBasePoint = CoreOptions.Default.IntercommunicationIMRoutingBasePoint(new string[0]);
                useVoiceBase = UseIMRoutingBase(request, target);
            }
            else
            {
                ivrCallRoutingBasePoint = CoreOptions.Default.IntercommunicationVoiceRoutingBasePoint(new string[0]);
                useVoiceBase = UseVoiceRoutingBase(request, target, null, null, null);
            }

            if (useVoiceBase)
            {
                // The destination becomes the routing-base number found for the source switch.
                // With none, the user gets an alert naming the switch and the request fails.
                destination = GetVoiceBaseRoutingPoints(switchNameSource, ivrCallRoutingBasePoint);
                if (string.IsNullOrEmpty(destination))
                {
                    log.Error("Voice Routing Based Action:'" + request.ToString()
                        + "' Impossible , the Call Routing Based Number is not defined for the switch '" + switchNameSource + "'");
                    aggregator.GetEvent<AlertEvent>().Publish(new AlertError(AlertSection) { Id = "RoutingBase.Voice.RoutingPoint", Target = "Text", Parameters = new[] { switchNameSource } });
                    return false;
                }

                // Gestion Strategy RoutingBase
                if (userData == null)
                {
                    userData = new KeyValueCollection();
                }

                // Attached data carries the original employee, target type, target id and request
                // name, since the dialled number is the routing-base point rather than the target.
                userData.Add("IW_RoutingBasedOriginalEmployeeId", employeeId);
                userData.Add("IW_RoutingBasedTargetType", targetType);

                if (!string.IsNullOrEmpty(targetSubType))
                    userData.Add("IW_RoutingBasedTargetSubType", targetSubType);

                userData.Add("IW_RoutingBasedTargetId", targetId);
                userData.Add("IW_RoutingBasedRequestType", request.ToString());

                // For ACD queues and routing points, TargetId is read as a DBID. Only when it
                // parses is the switch name from GetSwitchName added as IW_RoutingBasedLocation.
                if (RoutingBasedTarget.ACDQueue.Equals(target)
                        || RoutingBasedTarget.RoutingPoint.Equals(target))
                {
                    // Location Specified
                    int intSwichDbid = 0;
                    if (Int32.TryParse(parameters.TryGetValue("TargetId") as string, out intSwichDbid))
                    {
                        userData.Add("IW_RoutingBasedLocation", GetSwitchName(target, intSwichDbid));
                    }
                }

                // Later written to parameters["RoutingBaseStrategy"] as "True" or "False".
                useRoutingBaseStrategy = true;

                log.Info("Request using RoutingBased,  Target:'" + targetId
                    + "' Target Type:'" + targetType
                    + "' Request:'" + request.ToString()
                    + "' Location:'" + switchNameSource + "' CallNumber:'" + destination + "'");
            }
            else
            {
                // Direct branch: each case fills destination and switchName from the target's
                // configuration. Any target without a case, such as ContactCenter, keeps the
                // caller's Destination and an empty switchName.
                int intDbid = 0;
                switch (target)
                {
                    case RoutingBasedTarget.Agent:

                        // Fills destination, switchName and cfgPerson for the agent. On failure a
                        // config-server alert is raised only when the configuration service is
                        // disconnected; otherwise the method just returns false.
                        if (!GetAgentCallNumber(out destination, out switchName, out cfgPerson, voice
                            , AlertSection
                            , targetId
                            , request
                            , taskType
                            , parameters.TryGetValue("DisplayObject") as IFormattedObject
                         ))
                        {
                            if (!this.configurationService.IsConnected)
                            {
                                aggregator.GetEvent<AlertEvent>().Publish(new AlertError(AlertSection) { Id = "RoutingBased.ActionFailed.ConfigServer", Target = "Text", Parameters = new[] { request.ToString() } });
                                log.Error("RequestToDo(Agent): Error the connection of Config Server is not opened");
                            }
                            return false;
                        }

                        // Special for IM
                        if ("MakeIM".Equals(request))
                        {
                            RoutingBaseVoiceCommandParameters.Add("DisplayAgentInfo", cfgPerson);
                        }

                        break;

                    case RoutingBasedTarget.RoutingPoint:

                        // If TargetId does not parse, intDbid stays 0 and the query runs with DBID
                        // 0. A missing result then takes the not-found path.
                        Int32.TryParse(parameters.TryGetValue("TargetId") as String, out intDbid);

                        routingPointDN = null;
                        // A ProtocolException is reported as an unreachable configuration server
                        // rather than a missing routing point.
                        try
                        {
                            routingPointDN = configurationService.RetrieveObject<CfgDN>(
                                   new CfgDNQuery
                                   {
                                       Dbid = intDbid,
                                       DnType = CfgDNType.CFGRoutingPoint,
                                   });

                        }
                        catch (ProtocolException e)
                        {
                            log.ErrorFormat("Error not found RoutingPoint, DBIB:'{0}', the congfiguration server is not connected", intDbid);
                            log.WarnFormat("RequestToDo(routingPoint): Connection Config Server Exception: {0}", e.Message);
                            aggregator.GetEvent<AlertEvent>().Publish(new AlertError(AlertSection) { Id = "RoutingBased.ActionFailed.ConfigServer", Target = "Text", Parameters = new[] { request.ToString() } });
                            return false;
                        }

                        if (routingPointDN == null)
                        {
                            log.ErrorFormat("Error not found RoutingPoint, DBIB:'{0}'", intDbid);
                            aggregator.GetEvent<AlertEvent>().Publish(new AlertError(AlertSection) { Id = "RoutingBased.ActionFailed.RoutingPoint.CallNumber", Target = "Text", Parameters = new[] { request.ToString(), intDbid.ToString() } });
                            return false;
                        }

                        switchNameDestination = routingPointDN.Switch.Name;

                        // The routing point must be on a switch reachable from the voice's switch.
                        // Otherwise the alert names it as number@switch, e.g. "5001@SwitchB".
                        if (!IsAccessibleSwitch(voice.Switch, routingPointDN.Switch))
                        {
                            destinationSwitchName = routingPointDN.Number + "@" + switchNameDestination;
                            aggregator.GetEvent<AlertEvent>().Publish(new AlertError(AlertSection) { Id = "RoutingBased.ActionFailed.RoutingPoint.CallNumber", Target = "Text", Parameters = new[] { request.ToString(), destinationSwitchName } });
                            log.ErrorFormat("Error not found in accessible switch :'{0}'", switchNameDestination);
                            return false;
                        }

                        destination = routingPointDN.Number;
                        switchName = switchNameDestination;
                        break;

                    // Same pattern as the routing point case, but querying an ACD queue DN and
                    // using the ACD queue alert ids.
                    case RoutingBasedTarget.ACDQueue:

                        Int32.TryParse(parameters.TryGetValue("TargetId") as String, out intDbid);

                        dn = null;
                        try
                        {
                            dn = configurationService.RetrieveObject<CfgDN>(
                                   new CfgDNQuery
                                   {
                                       Dbid = intDbid,
                                       DnType = CfgDNType.CFGACDQueue,
                                   });
                        }
                        catch (ProtocolException e)
                        {
                            log.ErrorFormat("Error not found ACDQueue, DBIB:'{0}', the congfiguration server is not connected", intDbid);
                            log.WarnFormat("RequestToDo(ACDQueue): Connection Config Server Exception: {0}", e.Message);
                            aggregator.GetEvent<AlertEvent>().Publish(new AlertError(AlertSection) { Id = "RoutingBased.ActionFailed.ConfigServer", Target = "Text", Parameters = new[] { request.ToString() } });
                            return false;
                        }

                        if (dn == null)
                        {
                            log.ErrorFormat("Error not found ACDQueue, DBIB:'{0}'", intDbid);
                            aggregator.GetEvent<AlertEvent>().Publish(new AlertError(AlertSection) { Id = "RoutingBased.ActionFailed.ACDQueue.CallNumber", Target = "Text", Parameters = new[] { request.ToString(), intDbid.ToString() } });
                            return false;
                        }

                        switchNameDestinationACDQueue = dn.Switch.Name;

                        // Unreachable queue switch: the alert shows number@switch and the request
                        // fails.
                        if (!IsAccessibleSwitch(voice.Switch, dn.Switch))
                        {
                            destinationSwitchName = dn.Number + "@" + switchNameDestinationACDQueue;
                            aggregator.GetEvent<AlertEvent>().Publish(new AlertError(AlertSection) { Id = "RoutingBased.ActionFailed.ACDQueue.CallNumber", Target = "Text", Parameters = new[] { request.ToString(), destinationSwitchName } });
                            log.ErrorFormat("Error not found in accessible switch :'{0}'", switchNameDestinationACDQueue);
                            return false;
                        }

                        destination = dn.Number;
                        switchName = switchNameDestinationACDQueue;
                        break;
                }

                // Location is sent only for a different switch. Example: voice on "SwA", queue on
                // "SwA" gives Location ""; queue on "SwB" gives "SwB".
                if (switchName.Equals(voice.SwitchName, StringComparison.Ordinal))
                {
                    switchName = "";
                }

                log.Info("Request:'" + request.ToString() + "' Location:'" + switchName + "' CallNumber:'" + destination + "'  Target:'" + targetId + "' Target Type:'" + targetType + "'");
            }

            // Add caseUid, bundleUid

            if (userData != null)
            {
                // Existing case and bundle ids are kept; only missing ones get a new GUID, so a
                // continuing interaction keeps its ids.
                if (!userData.ContainsKey("IW_CaseUid"))
                {
                    userData.Add("IW_CaseUid", Guid.NewGuid().ToString());
                }
                if (!userData.ContainsKey("IW_BundleUid"))
                {
                    userData.Add("IW_BundleUid", Guid.NewGuid().ToString());
                }
            }
            else
            {
                // With no userData at all, a new collection gets both GUIDs, so UserData is never
                // null in the command parameters.
                userData = new KeyValueCollection();
                userData.Add("IW_CaseUid", Guid.NewGuid().ToString());
                userData.Add("IW_BundleUid", Guid.NewGuid().ToString());
            }

            // Dictionary.Add throws on a duplicate key. These keys differ from BundleParty,
            // RoutingBaseVoiceContext and DisplayAgentInfo added earlier. Entries copied from
            // parameters may hold null when the caller gave none.
            RoutingBaseVoiceCommandParameters.Add("CommandParameter", voice);
            RoutingBaseVoiceCommandParameters.Add("Destination", destination);
            // Every command built here uses MakeCallType.Regular.
            RoutingBaseVoiceCommandParameters.Add("MakeCallType", MakeCallType.Regular);
            // In the routing-base branch switchName is never changed, so Location stays "" there.
            RoutingBaseVoiceCommandParameters.Add("Location", switchName);
            RoutingBaseVoiceCommandParameters.Add("UserData", userData);
            RoutingBaseVoiceCommandParameters.Add("Reasons", parameters.TryGetValue("Reasons"));
            RoutingBaseVoiceCommandParameters.Add("Extensions", parameters.TryGetValue("Extensions"));
            RoutingBaseVoiceCommandParameters.Add("RecentIndex", parameters.TryGetValue("RecentIndex"));
            RoutingBaseVoiceCommandParameters.Add("RecentMediaStatus", parameters.TryGetValue("RecentMediaStatus"));
            RoutingBaseVoiceCommandParameters.Add("RecentMediaType", taskType);
            RoutingBaseVoiceCommandParameters.Add("CorrelatorData", parameters.TryGetValue("CorrelatorData"));
            RoutingBaseVoiceCommandParameters.Add("AdditionalTargetInformation", parameters.TryGetValue("AdditionalTargetInformation"));
            RoutingBaseVoiceCommandParameters.Add("DisplayObject", parameters.TryGetValue("DisplayObject"));


            // Written for every request, including names that get no command below.
            parameters["RoutingBaseStrategy"] = useRoutingBaseStrategy.ToString();

            bool finded = false;
            IChainOfCommand command = null;
            // Only "MakeCall" (chain "MediaVoiceMakeCall") and "MakeIM" (chain
            // "MediaVoiceStartIMSession") are recognised; the match is exact and case-sensitive.
            switch (request)
            {
                case "MakeCall":
                    command = commandManager.GetChainOfCommandByName("MediaVoiceMakeCall");
                    finded = true;
                    break;
                case "MakeIM":
                    // The parent bundle id is forwarded only for IM sessions and only when the
                    // caller gave one.
                    if (parameters.ContainsKey("IW_ParentBundleUid"))
                    {
                        RoutingBaseVoiceCommandParameters.Add("IW_ParentBundleUid", parameters.TryGetValue("IW_ParentBundleUid"));
                    }
                    command = commandManager.GetChainOfCommandByName("MediaVoiceStartIMSession");
                    finded = true;
                    break;
            }
            if (finded)
            {
                // The caller reads these two entries to run the chain. The indexer overwrites
                // earlier values, so reusing the same dictionary does not throw.
                parameters["RoutingBaseCommandParameters"] = RoutingBaseVoiceCommandParameters;
                parameters["RoutingBaseCommand"] = command;
            }
            return finded;
        }
        #endregion

    }
}
