/*
 * Resolves a voice transfer or conference request into a number to dial and a command chain to
 * run. RequestToDo reads the caller's parameter dictionary and checks that a voice interaction
 * with voice media is present. It then either sends the call to a routing point configured for the
 * current switch, tagging the user data with the real target, or dials the target directly after
 * looking up an agent, routing point or ACD queue number and its switch. Next it picks a command
 * chain by request name, choosing a complete-consultation chain when a matching consultation call
 * is already held. Results are written back into the same parameters dictionary, and failures
 * publish alerts on the event aggregator and return false.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Configuration;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.SDK.StatServers;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Enterprise.Services;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.Reporting.Protocols.StatServer;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Composite = Microsoft.Practices.Composite;

namespace Torravan.Desktop.Modules.Voice.Model.RoutingBase
{
    /// <summary>
    /// RoutingBased for voice interaction
    /// </summary>
    internal class RoutingBasedInteractionVoice : RoutingBasedVoice, IRoutingBasedInteractionVoice
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="container">The container</param>
        /// <param name="log">The log</param>
        /// <param name="routingBaseManager">The routingBaseManager</param>
        /// <param name="aggregator">The aggregator</param>
        /// <param name="configurationService">The configuration service</param>
        public RoutingBasedInteractionVoice(IUnityContainer container,
                                            ILogger log, 
                                            IRoutingBasedManager routingBaseManager, 
                                            IEventAggregator aggregator,
                                            IConfigurationService configurationService,
                                            IConfigurationHelper configurationHelper,
                                            ICommandManager commandManager)
            : base(container, routingBaseManager, aggregator, configurationService, configurationHelper, commandManager)
        {
            // The child logger is kept in the field and used by every later call in this class,
            // while the debug check just below reads the injected parent logger instead.
            this.log = log.CreateChildLogger("RoutingBasedInteractionVoice");

            if (log.IsDebugEnabled)
            {
                this.log.Debug("RoutingBasedInteractionVoice()");
            }

            // Registers this instance with the routing manager under the IInteractionVoice type,
            // so routing requests for voice interactions can be sent to RequestToDo.
            this.routingBaseManager.Subscribe(typeof(IInteractionVoice), this);
        }

        #endregion
        #region Public Properties
        /// <summary>
        /// Get the name
        /// </summary>
        public override string Name
        {
            get
            {
                // Returns the runtime type's full name, namespace included, so a subclass reports
                // its own name rather than this class's.
                return this.GetType().ToString();
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Determines whether the [is request to do] [the specified request].
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="target">The target.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        public override bool RequestToDo(string request, RoutingBasedTarget target, IDictionary<string, object> parameters)
        {
            // Both request and target are converted with ToString here, so a null request throws
            // before any validation runs.
            this.log.InfoFormat("Request:'{0}' Target:{1}", request.ToString(), target.ToString());

            CfgPerson person = null;
            bool isRoutingBasedStrategy = false;

            // Get the stat server service 
            if (this.statServerService == null)
            {
                // The stat server service is resolved from the container on first use only, then
                // reused by later calls on this instance.
                this.statServerService = this.container.Resolve<IStatServerService>();
            }

            // targetType and employeeId are stored in fields rather than locals and are later
            // written into the user data keys; each call overwrites them.
            this.targetType = target.ToString();
            this.employeeId = parameters.TryGetValue("OwnerId") as string;

            IMediaVoice mediaVoice = null;

            // Values are taken with as casts, so an entry of the wrong type becomes null; the
            // interaction itself is checked only after all lookups are done.
            IInteractionVoice interaction = parameters.TryGetValue("CommandParameter") as IInteractionVoice;

            string destination = parameters.TryGetValue("Destination") as string;

            // callNumber starts as the caller's destination; the routing-based path and the Agent,
            // RoutingPoint and ACDQueue branches replace it, while any other target keeps it
            // unchanged.
            string callNumber = destination;
            // location stays empty on the routing-based path, so the command then dials the
            // routing point without a location.
            string location = "";

            // Get and check the AlertSection
            var alertSection = parameters.TryGetValue("AlertSection") as string;

            // Get the TargetSubType
            string targetSubType = parameters.TryGetValue("TargetSubType") as string;

            // Get the Target Id (bis)
            var targetId = parameters.TryGetValue("TargetValue") as string;

            // Null and empty both become an empty string, so the target id user data keys below
            // always get a string rather than null.
            if (string.IsNullOrEmpty(targetId))
            {
                this.log.Warn("The targetId is null or not a string");
                targetId = "";
            }
            else
            {
                if (this.log.IsDebugEnabled)
                {
                    this.log.DebugFormat("The targetId is '{0}'", targetId);
                }
            }

            // Get the UserData
            var userData = parameters.TryGetValue("UserData") as KeyValueCollection;

            // Check the interaction
            if (interaction == null)
            {
                // Without an interaction there is nothing to transfer or conference, so the method
                // stops before publishing any alert or writing any output parameter.
                this.log.Error("No Interaction");
                return false;
            }

            // Get the mediaVoice
            mediaVoice = interaction.Media as IMediaVoice;

            // Media that is not voice also ends here, because the voice media's switch name and
            // switch object drive both routing paths.
            if (mediaVoice == null)
            {
                this.log.Error("No voice media");
                return false;
            }

            string switchName = mediaVoice.SwitchName;
            callNumber = destination;

            // Check if the request goes through the routing based
            if (UseVoiceRoutingBase(request, target, interaction, targetId, callNumber))
            {
                // ACTION USING ROUTING BASED
                callNumber = GetVoiceBaseRoutingPoints(
                    switchName,
                    CoreOptions.Default.IntercommunicationVoiceRoutingBasePoint(new string[0]));

                // A null or empty routing point number for this switch makes routing-based dialing
                // impossible, so the request fails with an alert.
                if (string.IsNullOrEmpty(callNumber))
                {
                    this.log.Error("Voice Routing Base Action:'" + request.ToString()
                             + "' Impossible , the Call Routing Based Number is not defined for the switch '" + switchName
                             + "'");
                    alertSection = AlertSection.Public;

                    if (interaction != null)
                    {
                        // The interaction is non-null at this point, so the alert is always scoped
                        // to its case id rather than the public section.
                        alertSection = interaction.CaseId;
                    }
                    
                    // The alert parameter is the switch name, so the message can say which switch
                    // has no routing point set.
                    aggregator.GetEvent<AlertEvent>().Publish(
                        new AlertError(alertSection)
                            {
                                Id = "RoutingBase.Voice.RoutingPoint",
                                Target = AlertTargets.Text,
                                Parameters = new object[] { switchName }
                            });
                  
                    return false;
                }

                // Create the UserData if it's null because routing base action is necessary
                if (userData == null)
                {
                    // A fresh collection is created when the caller sent none, because the
                    // routing-based keys below must travel with the call.
                    userData = new KeyValueCollection();
                }

                // GAD TRACE
                // Add extensions needed to set reporting attribute TransferTarget by IW at the destination
                // it means to the DNAC which will compute the statistics
                if (CoreOptions.Default.IsGADCompliant)
                {
                    // These GD_ keys are only added when the GAD compliance option is on; they
                    // carry the same three values as the IW_ keys below.
                    userData.Add("GD_TransferrerEmployeeId", employeeId);
                    userData.Add("GD_TransferTargetType", targetType);
                    userData.Add("GD_TransferTargetId", targetId);
                }

                // Add extensions needed to set TransferTarget
                // it means to the router which will compute the statistics
                userData.Add("IW_RoutingBasedOriginalEmployeeId", employeeId);
                // These keys travel in the call's user data because on this path the dialed number
                // is only the routing point, not the real target. The user data object is the
                // caller's own collection when one was passed, so the additions are visible in it
                // too.
                userData.Add("IW_RoutingBasedTargetType", targetType);
                userData.Add("IW_RoutingBasedTargetId", targetId);
                // The subtype key is skipped when the caller gave no subtype, rather than being
                // added with an empty value.
                if (!string.IsNullOrEmpty(targetSubType))
                {
                    userData.Add("IW_RoutingBasedTargetSubType", targetSubType);
                }

                // The request name, for example OneStepTransfer, is recorded so the receiving side
                // knows which operation was asked for.
                userData.Add("IW_RoutingBasedRequestType", request.ToString());

                // Only ACD queue and routing point targets get a location key, and only when
                // TargetId parses as an integer; for example TargetId "101" adds the value
                // GetSwitchName returns for DBID 101, while a missing or non-numeric TargetId adds
                // nothing.
                if ((target.Equals(RoutingBasedTarget.ACDQueue) || (target.Equals(RoutingBasedTarget.RoutingPoint))))
                {
                    int objectDbid = 0;

                    if (int.TryParse(parameters.TryGetValue("TargetId") as string, out objectDbid))
                    {
                        userData.Add("IW_RoutingBasedLocation", this.GetSwitchName(target, objectDbid));
                        // The GAD location key repeats the same lookup and is only added when the
                        // compliance option is on.
                        if (CoreOptions.Default.IsGADCompliant)
                        {
                            userData.Add("GD_TransferTargetLocation", this.GetSwitchName(target, objectDbid));
                        }

                    }
                }

                // Set the variable to true for update the RoutingBaseCommandParameters for usage strategy
                isRoutingBasedStrategy = true;
                // The strategy flag set just above is the only mark of this path in the output; it
                // later becomes the string True under RoutingBaseStrategy.
                this.log.Info("Request using RoutingBased,  Target:'" + targetId + "' Target Type:='" + targetType
                    + "' Request:'" + request.ToString()
                    + "' Location:'" + switchName + "' CallNumber:'" + callNumber + "'");
            }
            else
            {
                // ACTION DIRECTLY
                int objectDbid = 0;

                // Direct dialing resolves the number and, where needed, the switch location of the
                // target; targets with no case here keep the caller's destination and an empty
                // location.
                switch (target)
                {
                    case RoutingBasedTarget.Agent:
                        {
                            // Get the telephony query using the person id
                            if (!this.GetAgentCallNumber(out callNumber, out location, out person, mediaVoice, alertSection, targetId, request, "voice", parameters.TryGetValue("DisplayObject") as IFormattedObject))
                            {
                                // GetAgentCallNumber fills callNumber, location and person; when
                                // it fails, this branch publishes an alert only if the
                                // configuration server is disconnected, and otherwise returns
                                // false without one.
                                if (!this.configurationService.IsConnected)
                                {
                                    this.aggregator.GetEvent<AlertEvent>().Publish(
                                        new AlertError(alertSection)
                                        {
                                            Id = "RoutingBased.ActionFailed.ConfigServer",
                                            Target = AlertTargets.Text,
                                            Parameters = new object[] { request.ToString() }
                                        });

                                    this.log.Error("RequestToDo(Agent): Error the connection of Config Server is not opened");
                                }

                                return false;
                            }
                        }
                        break;

                    case RoutingBasedTarget.RoutingPoint:
                        {
                            // A missing or non-numeric TargetId leaves objectDbid at 0, because
                            // TryParse sets its out value to zero on failure, and the query then
                            // runs with DBID 0.
                            int.TryParse(parameters.TryGetValue("TargetId") as string, out objectDbid);

                            // The Query using the CfgDN (ObjDBID)
                            CfgDN cfgDNRoutingPoint = null;

                            try
                            {
                                // The query asks for a DN that has both this DBID and the routing
                                // point type, so a DBID belonging to another DN type finds
                                // nothing.
                                cfgDNRoutingPoint = this.configurationService.RetrieveObject<CfgDN>(
                                    new CfgDNQuery { Dbid = objectDbid, DnType = CfgDNType.CFGRoutingPoint });
                            }
                            catch (ProtocolException exGetObject)
                            {
                                // A ProtocolException from the configuration service is treated as
                                // a lost connection: it is logged and reported with the same
                                // ConfigServer alert id as the Agent branch.
                                this.log.ErrorFormat(
                                    "Error not found RoutingPoint, DBIB:'{0}', the congfiguration server is not connected",
                                    objectDbid);
                                this.log.WarnFormat("RequestToDo(routingPoint): Connection Config Server Exception: {0}", exGetObject.Message);
                                this.aggregator.GetEvent<AlertEvent>().Publish(
                                    new AlertError(alertSection)
                                    {
                                        Id = "RoutingBased.ActionFailed.ConfigServer",
                                        Target = AlertTargets.Text,
                                        Parameters = new object[] { request.ToString() }
                                    });

                                return false;
                            }

                            // No match returns false with only a log line, unlike the exception
                            // and switch checks, which also publish alerts.
                            if (cfgDNRoutingPoint == null)
                            {
                                this.log.ErrorFormat("Error not found RoutingPoint, DBIB:'{0}'", objectDbid);
                                return false;
                            }

                            // The routing point's switch name becomes the dial location, and is
                            // reset to empty further down when it equals the current call's
                            // switch.
                            string location2 = cfgDNRoutingPoint.Switch.Name;

                            // Check if the query switch is in the accessible switch list
                            if (!this.IsAccessibleSwitch(mediaVoice.Switch, cfgDNRoutingPoint.Switch))
                            {
                                // When the routing point's switch is not accessible from the
                                // call's switch, the alert shows the target as number@switch, for
                                // example 5000@SW2.
                                string name = cfgDNRoutingPoint.Number + "@" + location2;
                                
                                this.aggregator.GetEvent<AlertEvent>().Publish(
                                    new AlertError(alertSection)
                                    {
                                        Id = "RoutingBased.ActionFailed.RoutingPoint.CallNumber",
                                        Target = AlertTargets.Text,
                                        Parameters = new object[] { request.ToString(), name }
                                    });
                                this.log.ErrorFormat("Error not found in accessible switch :'{0}'", location2);
                                return false;
                            }

                            // The Query callNumber
                            callNumber = cfgDNRoutingPoint.Number;

                            // The Query Location
                            location = location2;
                        }

                        break;
                    case RoutingBasedTarget.ACDQueue:

                        // Get the acd query using the Object DBID or the Object number 
                        CfgDN cfgDNAcdQueue = null;
                        // Same lookup as the routing point case but filtered on the ACD queue DN
                        // type; an unparsable TargetId again queries DBID 0.
                        int.TryParse(parameters.TryGetValue("TargetId") as string, out objectDbid);

                        // Get the telephony query using the Object Dbid 
                        try
                        {
                            cfgDNAcdQueue = this.configurationService.
                                RetrieveObject<CfgDN>(
                                new CfgDNQuery { Dbid = objectDbid, DnType = CfgDNType.CFGACDQueue });
                        }
                        catch (ProtocolException exGetObject)
                        {
                            // Connection failures are handled exactly as in the routing point
                            // case, with ACDQueue in the log text.
                            this.log.ErrorFormat("Error not found ACDQueue, DBIB:'{0}', the congfiguration server is not connected", objectDbid);
                            this.log.WarnFormat("RequestToDo(ACDQueue): Connection Config Server Exception: {0}", exGetObject.Message);
                            this.aggregator.GetEvent<AlertEvent>().Publish(
                                new AlertError(alertSection)
                                {
                                    Id = "RoutingBased.ActionFailed.ConfigServer",
                                    Target = AlertTargets.Text,
                                    Parameters = new object[] { request.ToString() }
                                });

                            return false;
                        }

                        if (cfgDNAcdQueue == null)
                        {
                            this.log.ErrorFormat("Error not found ACDQueue, DBIB:'{0}'", objectDbid);
                            return false;
                        }

                        string location1 = cfgDNAcdQueue.Switch.Name;

                        // Check if the query switch is in the accessible switch list
                        if (!this.IsAccessibleSwitch(mediaVoice.Switch, cfgDNAcdQueue.Switch))
                        {
                            // The alert id differs from the routing point one so the message can
                            // name the queue; its parameters are the request and number@switch.
                            string name = cfgDNAcdQueue.Number + "@" + location1;

                            this.aggregator.GetEvent<AlertEvent>().Publish(
                                new AlertError(alertSection)
                                {
                                    Id = "RoutingBased.ActionFailed.ACDQueue.CallNumber",
                                    Target = AlertTargets.Text,
                                    Parameters = new object[] { request.ToString(), name }
                                });

                            this.log.ErrorFormat("Error not found in accessible switch :'{0}'", location1);
                            return false;
                        }

                        // The Query callNumber
                        callNumber = cfgDNAcdQueue.Number;

                        // The Query Location
                        location = location1;
                        break;

                }

                // Remove location if the switch is the current switch
                if (location.Equals(mediaVoice.SwitchName, StringComparison.Ordinal))
                {
                    // A target on the call's own switch is dialed without a location; for example
                    // location SW1 with media switch SW1 becomes empty, while SW2 is kept. The
                    // comparison is ordinal, so names differing only in case count as different
                    // switches.
                    location = "";
                }

                this.log.Info("Request:'" + request.ToString()
                         + "' Location:'" + location + "' CallNumber:'" + callNumber + "'");
            }

            if (userData == null)
            {
                // The direct path never creates user data itself, so this ensures the command
                // always receives a non-null UserData collection.
                userData = new KeyValueCollection();
            }

            // Set the command parameters
            var commandParameters = new Dictionary<string, object>();
            // The current interaction is the default command target; the complete-conference and
            // complete-transfer branches below replace it with the held consultation interaction.
            commandParameters.Add("CommandParameter", interaction);
            commandParameters.Add("Destination", callNumber);
            commandParameters.Add("Location", location);

            commandParameters.Add("UserData", userData);

            // Add the Reasons to update the disposition code
            commandParameters.Add("Reasons", parameters.TryGetValue("Reasons"));

            // Add the Extensions to update the reporting user extensions
            commandParameters.Add("Extensions", parameters.TryGetValue("Extensions"));

            // Add the RecentIndex to update the recently 
            commandParameters.Add("RecentIndex", parameters.TryGetValue("RecentIndex"));

            // Add the RecentMediaStatus to update the recently 
            commandParameters.Add("RecentMediaStatus", parameters.TryGetValue("RecentMediaStatus"));

            // Add the RecentMediatype to update the recently 
            commandParameters.Add("RecentMediaType", "voice");

            // These pass-through values are whatever the lookup returns, null included; only
            // UserData is given a default.
            commandParameters.Add("CorrelatorData", parameters.TryGetValue("CorrelatorData"));

            commandParameters.Add("AdditionalTargetInformation", parameters.TryGetValue("AdditionalTargetInformation"));

            // Set the strategy type    
            parameters["RoutingBaseStrategy"] = isRoutingBasedStrategy.ToString();

            // Look for command depending of the request
            IChainOfCommand chainOfCommand = null;
            // RoutingBaseStrategy, set just above, is written even if the method later returns
            // false, so callers see it on every call that gets past the interaction, media and
            // lookup checks.
            bool returnCode = false;

            // A request name that matches no case leaves returnCode false, so no command is
            // stored.
            switch (request)
            {
                case "OneStepConference":

                    // A non-null result is treated as an active consultation to this target and
                    // turns the request into a completion of it instead of a new single-step
                    // conference.
                    IInteractionVoice heldInteraction = this.FindConsultInteractionVoice(request, target, interaction, targetId, callNumber);

                    if (heldInteraction != null)
                    {
                        // OneStepConference : A consultation by DN is active, Call conference complete
                        if (interaction.IsItPossibleToCompleteConferenceActiveConsultation)
                        {
                            // Add the CompleteAction to update the display of the conference call
                            parameters["IsCompleteAction"] = bool.TrueString;

                            // The complete chain receives the held consultation interaction as its
                            // command parameter, not the interaction that made the request.
                            commandParameters["CommandParameter"] = heldInteraction;

                            chainOfCommand = this.commandManager.GetChainOfCommandByName("InteractionVoiceCompleteConference");
                            returnCode = true;
                        }
                        else
                        {
                            if (this.log.IsDebugEnabled)
                            {
                                this.log.DebugFormat("Interaction {0} has IsItPossibleToCompleteConferenceActiveConsultation=false: cancel the complete conference operation", interaction.InteractionId);
                            }

                            // When completion is refused, the alert depends on the two-step
                            // conference task: without it the user lacks the privilege, with it
                            // completion is only not possible at this moment.
                            if (!CoreOptions.Default.Task["InteractionWorkspace.Voice.canTwoStepConference"])
                            {
                                this.aggregator.GetEvent<AlertEvent>().Publish(
                                new AlertError(alertSection)
                                    {
                                        Id = "RoutingBased.ActionFailed.CompleteVoice.NoPrivilege",
                                        Target = AlertTargets.Text,                                        
                                    });
                            }
                            else
                            {
                                this.aggregator.GetEvent<AlertEvent>().Publish(
                                new AlertError(alertSection)
                                {
                                    Id = "RoutingBased.ActionFailed.CompleteVoice.NotPossibleNow",
                                    Target = AlertTargets.Text,
                                });
                            }
                                
                            // returnCode stays false here, so no command is stored and the caller
                            // gets false even though an alert was shown.
                            returnCode = false;
                        }
                    }
                    else
                    {
                        // OneStepConference : There is not consultation by DN, launch the single step conference

                        chainOfCommand = this.commandManager.GetChainOfCommandByName("InteractionVoiceSingleStepConference");
                        // With no consultation found, a single-step conference runs against the
                        // current interaction and the resolved number.
                        returnCode = true;
                    }

                    break;
                case "InitConference":
                    // Init requests skip the consultation check and always return true with the
                    // initiating chain.
                    chainOfCommand = this.commandManager.GetChainOfCommandByName("InteractionVoiceInitConference");
                    returnCode = true;
                    break;
                case "OneStepTransfer":
                    // Mirrors the conference case, using the transfer chains, the transfer
                    // completion flag and the two-step transfer task.
                    IInteractionVoice heldInteractionTransfer = this.FindConsultInteractionVoice(request, target, interaction, targetId, callNumber);

                    if (heldInteractionTransfer != null)
                    {
                        // OneStepTransfer : A consultation by DN is active, Call transfer complete
                        if (interaction.IsItPossibleToCompleteTransferActiveConsultation)
                        {
                            // Add the IsCompleteAction to update the display of the transfer call
                            parameters["IsCompleteAction"] = bool.TrueString;

                            commandParameters["CommandParameter"] = heldInteractionTransfer;
                            chainOfCommand = this.commandManager.GetChainOfCommandByName("InteractionVoiceCompleteTransfer");
                            returnCode = true;
                        }
                        else
                        {
                            if (this.log.IsDebugEnabled)
                            {
                                this.log.DebugFormat("Interaction {0} has IsItPossibleToCompleteTransferActiveConsultation=false: cancel the complete transfer operation", interaction.InteractionId);
                            }

                            if (!CoreOptions.Default.Task["InteractionWorkspace.Voice.canTwoStepTransfer"])
                            {
                                this.aggregator.GetEvent<AlertEvent>().Publish(
                                new AlertError(alertSection)
                                {
                                    Id = "RoutingBased.ActionFailed.CompleteVoice.NoPrivilege",
                                    Target = AlertTargets.Text,
                                    Parameters = new object[] { request.ToString() }
                                });
                            }
                            else
                            {
                                this.aggregator.GetEvent<AlertEvent>().Publish(
                                new AlertError(alertSection)
                                {
                                    Id = "RoutingBased.ActionFailed.CompleteVoice.NotPossibleNow",
                                    Target = AlertTargets.Text,
                                });
                            }

                            returnCode = false;
                        }
                    }
                    else
                    {
                        // OneStepTransfer : There is not consultation by DN, launch the single step transfer

                        chainOfCommand = this.commandManager.GetChainOfCommandByName("InteractionVoiceSingleStepTransfer");
                        returnCode = true;
                    }

                    break;

                case "InitTransfer":
                    chainOfCommand = this.commandManager.GetChainOfCommandByName("InteractionVoiceInitTransfer");
                    returnCode = true;
                    break;
            }

            if (returnCode)
            {
                // On success the chosen chain and its parameters go back to the caller through the
                // same dictionary under these two keys; on false neither key is written.
                parameters["RoutingBaseCommandParameters"] = commandParameters;
                parameters["RoutingBaseCommand"] = chainOfCommand;
            }

            // Return the result
            return returnCode;
        }
        #endregion
    }
}
