/*
 * Holds the shared logic for routing an open-media interaction for OneStepTransfer or
 * OneStepConference. RequestToDo checks the interaction and the request/target pair, then asks the
 * subclass whether to route through a queue. If so, the destination becomes the subclass's queue,
 * routing details are stamped into the user data and the strategy chain is chosen; if not, the
 * subclass's GetCommand picks the chain. Nothing is executed here: results go back to the caller
 * through the parameters dictionary under RoutingBaseStrategy, RoutingBaseCommandParameters,
 * RoutingBaseCommand and IsCompleteAction. Subclasses must assign log themselves and implement the
 * two abstract hooks.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Modules.Core;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;

using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Events;

using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.SDK.StatServers;

using Torravan.Desktop.Modules.Core.Model.Agents;

using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;

using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;


namespace Torravan.Desktop.Modules.OpenMedia.Model.RoutingBase
{
    abstract class RoutingBasedOpenMedia : IRoutingBasedOpenMedia, IRoutingBased
    {
        #region Services and Variables
        protected IStatServerService statServerService;
        protected IConfigurationService configurationService;
        protected readonly IEventAggregator aggregator;
        protected ILogger log;
        protected readonly IUnityContainer container;
        protected readonly ICommandManager commandManager;

        protected IRoutingBasedManager routingBaseManager;
        /// <summary>
        /// Resolved once in the constructor and read for the transferring agent name.
        /// </summary>
        protected IAgent agent;
        /// <summary>
        /// Set at the start of each RequestToDo and read later in that call for user data; the next
        /// call overwrites them.
        /// </summary>
        protected string targetType;
        protected string employeeId;
        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// No logger is taken here, so a subclass must assign log before RequestToDo runs, because
        /// its first statement logs.
        /// </summary>
        public RoutingBasedOpenMedia(IUnityContainer container
            , IRoutingBasedManager routingBaseManager
            , IEventAggregator aggregator
            , IConfigurationService configurationService
            , ICommandManager commandManager)
        {
            this.aggregator = aggregator;

            this.routingBaseManager = routingBaseManager;
            this.container = container;

            this.configurationService = configurationService;
            this.commandManager = commandManager;

            agent = container.Resolve<IAgent>();
        }
        #endregion

        #region IRoutingBased Membres
        virtual public String Name { get { return this.GetType().ToString(); } }

        /// <summary>
        /// Example: OneStepTransfer to an AgentGroup for an SMS interaction passes IsPossibleTarget
        /// and the SMS subclass chooses the queue. Destination becomes its routing point, user data
        /// gains the IW_RoutingBased entries, RoutingBaseStrategy is True, and the place-in-queue
        /// chain is returned with true.
        /// </summary>
        virtual public bool RequestToDo(String request
            , RoutingBasedTarget target
            , IDictionary<String, Object> parameters)
        {

            log.InfoFormat("Request:'{0}' Target:{1}", request.ToString(), target.ToString());

            bool isParameter = false;

            targetType = target.ToString();
            employeeId = parameters.TryGetValue("OwnerId") as string; 
       
            IInteractionOpenMedia openMediaInteraction = parameters.TryGetValue("CommandParameter") as IInteractionOpenMedia;

            String alertSection = parameters.TryGetValue("AlertSection") as string;
            String destination = parameters.TryGetValue("TargetValue") as string;
            // targetValue keeps the raw TargetValue, possibly null, for the subclass hooks and the
            // forwarded Destination. destination is normalized to an empty string for user data
            // and TransferringTarget.
            String targetValue = destination;
            if (string.IsNullOrEmpty(destination))
            {
                log.Warn("The targetId is null or not a string");
                destination = "";
            }
            else
            {
                if (log.IsDebugEnabled)
                    log.DebugFormat("The targetId is '{0}'", destination);
            }
            KeyValueCollection userData = parameters.TryGetValue("UserData") as KeyValueCollection;

            // Both early returns leave parameters unchanged.
            if (openMediaInteraction == null)
            {
                log.Error("No Interaction");
                return false;
            }

            if (!IsPossibleTarget(request, target))
            {
                log.ErrorFormat("Action impossible {0} with the target {1}", request, target.ToString());
                return false;
            }

            if (UseOpenMediaRoutingBase(request, target, openMediaInteraction, targetValue))
            {
                // The forwarded Destination becomes the queue; the original target survives only
                // in the user data entries added below.
                targetValue = GetRoutingBasedQueue(openMediaInteraction.MediaType);

                // Check queue exist....
                if (string.IsNullOrEmpty(targetValue))
                {
                    log.Error("OpenMedia Routing Base Action:'" + request.ToString()
                        + "' Impossible , the Routing Based Interaction Queue is not defined for the interaction '" + openMediaInteraction.ToString() + "'");


                    // The alert goes to the interaction's case section rather than the public one.
                    alertSection = AlertSection.Public;
                    if (openMediaInteraction != null)
                        alertSection = openMediaInteraction.CaseId;
                    aggregator.GetEvent<AlertEvent>().Publish(
                        new AlertError(alertSection)
                        {
                            Id = "RoutingBase.OpenMedia.Queue",
                            Target = "Text"
                        }
                    );

                    return false;
                }
                if(userData == null) userData = new KeyValueCollection();
                // GAD-compliant setups receive the same transferrer, target type and target id
                // under GD_ keys as well as under the IW_ keys.
                if(CoreOptions.Default.IsGADCompliant)
                {
                    userData.Add("GD_TransferrerEmployeeId", employeeId);
                    userData.Add("GD_TransferTargetType", targetType);
                    userData.Add("GD_TransferTargetId", destination);
                }
                userData.Add("IW_RoutingBasedOriginalEmployeeId", employeeId);
                userData.Add("IW_RoutingBasedTargetType", targetType);
                userData.Add("IW_RoutingBasedTargetId", destination);
                userData.Add("IW_RoutingBasedRequestType", request.ToString());
                
                isParameter = true;
                log.Info("Request using RoutingBased,  Target:'"+ destination
                    + "' Target Type:='" + targetType + "' Request:'" + request.ToString()
                    + "'  Queue:'" + targetValue + "'");
            }
            else
            {
                log.Info("Request:'" + request.ToString()
                    + "Target Type:='" + targetType + "' Destination:'" + targetValue + "'");
            }

            if (userData == null) userData = new KeyValueCollection();
            // Stored as the string True or False from bool.ToString.
            parameters["RoutingBaseStrategy"] = isParameter.ToString();
            {

                IDictionary<String, Object> fwdParameter = new Dictionary<String, Object>();

                fwdParameter.Add("CommandParameter", openMediaInteraction);
                fwdParameter.Add("Destination", targetValue);
                fwdParameter.Add("UserData", userData);
                fwdParameter.Add("Reason", parameters.TryGetValue("Reasons"));
                fwdParameter.Add("Extensions", parameters.TryGetValue("Extensions"));
                fwdParameter.Add("RecentIndex", parameters.TryGetValue("RecentIndex"));
                fwdParameter.Add("RecentMediaStatus", parameters.TryGetValue("RecentMediaStatus"));
                fwdParameter.Add("RecentMediaType", openMediaInteraction.MediaType);
                fwdParameter.Add("AdditionalTargetInformation", parameters.TryGetValue("AdditionalTargetInformation")); 
                fwdParameter.Add("DisplayObject", parameters.TryGetValue("DisplayObject")); 

                // Transfer details describe the agent and the requested target, not the queue; the
                // date is local time in the current culture's default format.
                fwdParameter["TransferringAgentName"] = agent.UserName;
                fwdParameter["TransferringDate"] = DateTime.Now.ToString();
                fwdParameter["TransferringReason"] = "";
                fwdParameter["TransferringTargetType"] = target.ToString();
                fwdParameter["TransferringTarget"] = destination;

                IChainOfCommand command = null;
                bool ok = false;

                // The strategy path sets ok unconditionally, while the direct path sets it only
                // when GetCommand returns a chain.
                if (isParameter)
                {
                    command = GetRoutingBaseStrategyCommand();
                    ok = true;
                }
                else
                {
                    command = GetCommand(request, target, openMediaInteraction, targetValue);
                    if (command != null)
                    {

                        // IsCompleteAction is set to True only on the direct path and only when
                        // the subclass says so; the base hook always returns false.
                        if (IsCompleteOperation(request, target, openMediaInteraction, targetValue))
                        {
                            parameters["IsCompleteAction"] = bool.TrueString;
                        }

                        ok = true;
                    }
                }
                // With ok false, neither result entry is written, though RoutingBaseStrategy
                // already was.
                if (ok)
                {
                    parameters["RoutingBaseCommandParameters"] = fwdParameter;
                    parameters["RoutingBaseCommand"] = command;
                }

                return ok;
            }
        }
        #endregion

        /// <summary>
        /// Allowed target names per request, matched against target.ToString() without regard to
        /// case.
        /// </summary>
        protected static readonly String[] OneStepConferencePossibleTarget = { RoutingBasedTarget.Agent.ToString() };
        protected static readonly String[] OneStepTransferPossibleTarget = { RoutingBasedTarget.Agent.ToString(), RoutingBasedTarget.AgentGroup.ToString(), RoutingBasedTarget.Skill.ToString(),RoutingBasedTarget.InteractionQueue.ToString() };


        /// <summary>
        /// Unknown requests are rejected outright, and known ones are allowed only for their listed
        /// targets, so OneStepConference to Skill returns false.
        /// </summary>
        virtual protected bool IsPossibleTarget(String request, RoutingBasedTarget target)
        {

            String[] possibleTargets = null;

            switch (request)
            {
                case "OneStepTransfer":
                    {
                        possibleTargets = OneStepTransferPossibleTarget;
                        break;
                    }
                case "OneStepConference":
                    {
                        possibleTargets = OneStepConferencePossibleTarget;
                        break;
                    }
                default:
                    {
                        return false;
                    }
            }

            return IsContains(possibleTargets, target.ToString());

        }
        /// <summary>
        /// destination receives the raw TargetValue, which may be null.
        /// </summary>
        abstract protected bool UseOpenMediaRoutingBase(String request, RoutingBasedTarget target, IInteractionOpenMedia openMediaInteraction, String destination);
        /// <summary>
        /// A null or empty result makes RequestToDo publish a queue alert and return false.
        /// </summary>
        abstract protected String GetRoutingBasedQueue(string mediaType);
        virtual protected IChainOfCommand GetRoutingBaseStrategyCommand()
        {
            return commandManager.GetChainOfCommandByName("InteractionOpenMediaPlaceInQueue");
        }
        /// <summary>
        /// InteractionQueue maps to place-in-queue whatever the request. Other targets map by
        /// request, and an unmapped request gives null, which RequestToDo treats as failure.
        /// </summary>
        virtual protected IChainOfCommand GetCommand(String request, RoutingBasedTarget target, IInteractionOpenMedia interaction, String destination)
        {
            if (target == RoutingBasedTarget.InteractionQueue)
            {
                return commandManager.GetChainOfCommandByName("InteractionOpenMediaPlaceInQueue");
            }
            switch (request)
            {
                case "OneStepTransfer":
                    {
                        return commandManager.GetChainOfCommandByName("InteractionOpenMediaTransferAgent");
                    }
                case "OneStepConference":
                    {
                        return commandManager.GetChainOfCommandByName("InteractionOpenMediaConferenceAgent");
                    }
            }

            return null;
        }
        virtual protected bool IsCompleteOperation(string request, RoutingBasedTarget target, IInteractionOpenMedia openMediaInteraction, string destination)
        {
            return false;
        }
        /// <summary>
        /// Performs a linear, ordinal case-insensitive search, so agentgroup matches AgentGroup; a
        /// null or empty list gives false.
        /// </summary>
        protected bool IsContains(String[] values, String target)
        {
            if (values != null)
            {
                foreach (String possibleTarget in values)
                {

                    if (possibleTarget.Equals(target, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
