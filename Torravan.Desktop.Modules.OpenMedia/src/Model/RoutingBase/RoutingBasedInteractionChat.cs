/*
 * Decides, for chat interactions, whether a transfer, conference or consultation request goes
 * through routing-based handling, and which named chain of command carries it out. The class
 * overrides hooks of RoutingBasedOpenMedia and registers itself with the routing manager for
 * IInteractionChat when it is constructed. UseOpenMediaRoutingBase and GetCommand both call
 * IsCompleteOperation. That method treats a request to an agent who already takes part in an
 * active consultation as the completion of a two-step transfer or conference. RequestToDo runs the
 * base request first. For a conference or consultation toward a group, skill or queue, it then
 * writes routing details into the command's UserData, and any failure raises an alert.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;
using Torravan.Desktop.Infrastructure.Commands;

using Microsoft.Practices.Composite.Events;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.WorkItem;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Desktop.Modules.OpenMedia.Model.RoutingBase
{
    /// <summary>Addtional RoutingBase events for openmedia</summary>
    class RoutingBasedInteractionChat : RoutingBasedOpenMedia, IRoutingBasedInteractionChat
    {
        /// <summary>
        /// Targets that IsPossibleTarget accepts for "InitConsultation": agent, agent group, skill
        /// or interaction queue, compared by enum name as a string.
        /// </summary>
        protected static readonly string[] InitConsultationPossibleTarget = new string[] { 
            RoutingBasedTarget.Agent.ToString(),
            RoutingBasedTarget.AgentGroup.ToString(),
            RoutingBasedTarget.Skill.ToString(),
            RoutingBasedTarget.InteractionQueue.ToString()
        };

        /// <summary>
        /// Targets that IsPossibleTarget accepts for "OneStepConference" on chat: the same four
        /// target kinds as for consultation.
        /// </summary>
        protected static readonly string[] OneStepConferenceChatPossibleTarget = new string[] {
            RoutingBasedTarget.Agent.ToString(),
            RoutingBasedTarget.AgentGroup.ToString(),
            RoutingBasedTarget.Skill.ToString(),
            RoutingBasedTarget.InteractionQueue.ToString()
        };


        /// <summary>
        /// Request list passed to the chat routing request option lookup in
        /// UseOpenMediaRoutingBase.
        /// </summary>
        private static readonly string[] defaultChatRoutingBaseRequest = new string[] { "OneStepTransfer" };
        /// <summary>
        /// Empty target list passed to the chat routing target option lookup in
        /// UseOpenMediaRoutingBase.
        /// </summary>
        private static readonly string[] defaultChatRoutingBaseTarget = new string[] { };

        /// <summary>
        /// Initializes a new instance of the <see cref="RoutingBasedInteractionChat"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="routingBaseManager">The routing base manager.</param>
        /// <param name="aggregator">The aggregator.</param>
        /// <param name="configurationService">The configuration service.</param>
        public RoutingBasedInteractionChat(IUnityContainer container,
            IRoutingBasedManager routingBaseManager, 
            IEventAggregator aggregator,
            IConfigurationService configurationService, 
            ICommandManager commandManager, 
            ILogger log)
            : base(container, routingBaseManager, aggregator, configurationService, commandManager)
        {
            // The log field is replaced by a child logger named for this class; the debug check on
            // the next line reads the logger that was passed in.
            this.log = log.CreateChildLogger("RoutingBasedInteractionChat");
            if (log.IsDebugEnabled) this.log.Debug("RoutingBasedInteractionChat()");

            // Registers this instance with the routing manager, keyed by the IInteractionChat
            // type.
            this.routingBaseManager.Subscribe(typeof(IInteractionChat),this);

        }

        /// <summary>Used for every interaction that use RoutingBase. Overridable.</summary>
        protected override bool UseOpenMediaRoutingBase(string request, RoutingBasedTarget target, IInteractionOpenMedia openMediaInteraction, string destination)
        {
            // Group and skill targets are decided here without reading options: they are
            // routing-based for any request except "OneStepConference" and "InitConsultation". For
            // example, "OneStepTransfer" to Skill returns true, while "InitConsultation" to Skill
            // returns false.
            switch (target)
            {
                case RoutingBasedTarget.AgentGroup:
                case RoutingBasedTarget.Skill:
                    if ("OneStepConference" == request  || "InitConsultation" == request )
                    {
                        return false;
                    }
                    return true;
            }

            // A conference or consultation toward a queue is not routing-based; for an agent
            // target these requests fall through to the checks below.
            if ("OneStepConference" == request || "InitConsultation" == request )
            {
                if (target == RoutingBasedTarget.InteractionQueue)
                {
                    return false;
                }
            }

            // if the request is complete[Transfer | Conference], check if there is an active consultation with the destination
            if (IsCompleteOperation(request, target, openMediaInteraction, destination))
            {
                // Completing an existing consultation with the same agent is never routed;
                // GetCommand picks the complete-transfer or complete-conference chain for it
                // instead.
                return false;
            }

            // Otherwise the request is routing-based only when the configured request list
            // contains it and the configured target list contains the target name. For example,
            // "OneStepTransfer" to Agent needs "OneStepTransfer" in the first list and "Agent" in
            // the second.
            var requests = Torravan.Desktop.Modules.OpenMedia.OpenMediaOptions.Default.IntercommunicationChatRoutingBaseRequest(defaultChatRoutingBaseRequest);

            if (IsContains(requests, request))
            {
                var targets = Torravan.Desktop.Modules.OpenMedia.OpenMediaOptions.Default.IntercommunicationChatRoutingBaseTarget(defaultChatRoutingBaseTarget);
                if (IsContains(targets, target.ToString()))
                {
                    return true;
                }
            }

            return false;

        }

        /// <summary>
        /// Return a possible configured queue
        /// </summary>
        /// <returns></returns>
        protected override string GetRoutingBasedQueue(string mediaType)
        {
            // Returns the chat routing point option for whatever media type is passed in.
            return Torravan.Desktop.Modules.OpenMedia.OpenMediaOptions.Default.IntercommunicationChatRoutingBasePoint;
        }

        /// <summary>
        /// Retrieve the previous command in case of failure
        /// </summary>
        /// <returns></returns>
        protected override IChainOfCommand GetRoutingBaseStrategyCommand()
        {
            // Named chain that places the chat in a queue, returned as the routing strategy
            // command.
            return commandManager.GetChainOfCommandByName("InteractionChatPlaceInQueue");
        }

        /// <summary>
        /// Gets the command.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="target">The target.</param>
        /// <param name="interaction">The interaction.</param>
        /// <param name="destination">The destination.</param>
        /// <returns></returns>
        protected override IChainOfCommand GetCommand(string request, RoutingBasedTarget target, IInteractionOpenMedia interaction, string destination)
        {
            // Maps a request and target to a named chain; null means there is no command for that
            // combination.
            switch (request)
            {
                case "OneStepTransfer":
                    // A one-step transfer to a queue places the chat in the queue rather than
                    // transferring it to an agent.
                    if (target == RoutingBasedTarget.InteractionQueue)
                    {
                        return commandManager.GetChainOfCommandByName("InteractionChatPlaceInQueue");
                    }
                    // When the destination agent is already in the active consultation, the
                    // transfer is completed only if the task
                    // "InteractionWorkspace.Chat.canTwoStepTransfer" is granted. Otherwise null is
                    // returned and a debug line records the cancellation.
                    if (IsCompleteOperation(request, target, interaction, destination))
                    {
                        if (Torravan.Desktop.Modules.OpenMedia.OpenMediaOptions.Default.Task["InteractionWorkspace.Chat.canTwoStepTransfer"])
                        {
                            return commandManager.GetChainOfCommandByName("InteractionChatCompleteTransferAgent");
                        }
                        if (log.IsDebugEnabled) log.DebugFormat("Interaction {0} has {1}=false: cancel the complete Transfer operation", interaction.InteractionId, "InteractionWorkspace.Chat.canTwoStepTransfer");
                        return null;
                    }
                    // Plain transfer for an agent, group or skill target when no consultation with
                    // the destination is active.
                    return commandManager.GetChainOfCommandByName("InteractionChatTransferAgent");
                
                case "OneStepConference":
                    switch (target)
                    {
                        case RoutingBasedTarget.Agent:
                            // Same two-step rule as for transfer, guarded here by
                            // "InteractionWorkspace.Chat.canTwoStepConference".
                            if (IsCompleteOperation(request, target, interaction, destination))
                            {
                                if (Torravan.Desktop.Modules.OpenMedia.OpenMediaOptions.Default.Task["InteractionWorkspace.Chat.canTwoStepConference"])
                                {
                                    return commandManager.GetChainOfCommandByName("InteractionChatCompleteConferenceAgent");
                                }
                                if (log.IsDebugEnabled) log.DebugFormat("Interaction {0} has {1}=false: cancel the complete conference operation", interaction.InteractionId, "InteractionWorkspace.Chat.canTwoStepConference");
                                return null;
                            }
                            
                            return commandManager.GetChainOfCommandByName("InteractionChatConferenceAgent");
                        case RoutingBasedTarget.AgentGroup:
                        case RoutingBasedTarget.Skill:
                        case RoutingBasedTarget.InteractionQueue:
                            // A conference to a group, skill or queue uses the same chain as a
                            // consultation toward those targets.
                            return commandManager.GetChainOfCommandByName("InteractionChatInitiateConferenceOtherType");
                    }
            
                    // Any other target kind yields no conference command.
                    return null;
                
                case "InitConsultation":
                    switch (target)
                    {
                        case RoutingBasedTarget.Agent:
                            // Consultation with a named agent has its own chain; group, skill and
                            // queue targets share the initiate-conference chain.
                            return commandManager.GetChainOfCommandByName("InteractionChatInitConsultation");
                        case RoutingBasedTarget.AgentGroup:
                        case RoutingBasedTarget.Skill:
                        case RoutingBasedTarget.InteractionQueue:
                            return commandManager.GetChainOfCommandByName("InteractionChatInitiateConferenceOtherType");
                    }
                    return null;
            }
            
            // Unknown requests yield no command.
            return null;
        }

        /// <summary>
        /// Determines whether [is possible target] [the specified request].
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="target">The target.</param>
        /// <returns>
        /// 	<c>true</c> if [is possible target] [the specified request]; otherwise, <c>false</c>.
        /// </returns>
        protected override bool IsPossibleTarget(string request, RoutingBasedTarget target)
        {
            // Chooses the allowed target list by request. OneStepTransferPossibleTarget is
            // inherited; the other two lists are declared on this class. Unknown requests are
            // rejected.
            string[] possibleTarget = null ;

            switch (request)
            {
                case "OneStepTransfer":
                    possibleTarget = OneStepTransferPossibleTarget;
                    break;
                case "OneStepConference":
                    possibleTarget = OneStepConferenceChatPossibleTarget;
                    break;
                case "InitConsultation":
                    possibleTarget = InitConsultationPossibleTarget;
                    break;
                default:
                    return false;
            }
            return IsContains(possibleTarget, target.ToString());
        }

        /// <summary>
        /// Determines whether it is a complete operation.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="target">The target.</param>
        /// <param name="openMediaInteraction">The interaction.</param>
        /// <param name="destination">The destination.</param>
        /// <returns>
        /// 	<c>true</c> if [is complete operation] [the specified interaction]; otherwise, <c>false</c>.
        /// </returns>
        protected override bool IsCompleteOperation(string request, RoutingBasedTarget target, IInteractionOpenMedia openMediaInteraction, string destination)
        {
            // only ask for complete op for agent target
            if (target != RoutingBasedTarget.Agent)
            {
                // Group, skill and queue targets never count as completing an operation.
                return false;
            }

            switch (request)
            {
                case "OneStepTransfer":
                case "OneStepConference":
                    // Only chat interactions carry a consultation to inspect; a null or non-chat
                    // interaction is treated as not complete.
                    var interaction = openMediaInteraction as IInteractionChat;
                    if (interaction == null)
                    {
                        break;
                    }
                    // retrieve all participants
                    var consult =  interaction.InteractionChatConsult;
                    // The consultation must exist and must not be idle. The destination is then
                    // matched by exact string equality against the employee id of each internal
                    // party. For example, destination "1234" matches an internal party whose agent
                    // has EmployeeID "1234", and the method returns true.
                    if (consult != null && consult.IsIdle == false)
                    {
                        var services = consult.InteractionParties.ToList();
                        foreach (var participant in services)
                        {
                            // identify the destination
                            if (participant.InteractionPartyType == InteractionPartyType.Internal
                                && participant.AssociatedAgent.EmployeeID == destination)
                            {
                                return true;
                            }
                        }
                    }
                // "InitConsultation" and any other request skip the search and report false.
                break;
            }
            
            return false;
        }

        /// <summary>
        /// Requests to do.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="target">The target.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        public override bool RequestToDo(string request, RoutingBasedTarget target, IDictionary<string, object> parameters)
        {
            // The base handles the request first. Its result decides both whether UserData is
            // enriched and whether the failure alert is raised.
            bool res = base.RequestToDo(request, target, parameters);

            // Read up front so the alert below can target the caller's section.
            string alertSection = parameters.TryGetValue("AlertSection") as string;

            // Routing data is added only for a conference or consultation toward a group, skill or
            // queue, and only when the base call succeeded and supplied command parameters with a
            // "UserData" entry.
            if ((request == "OneStepConference" || request == "InitConsultation")
                && (target == RoutingBasedTarget.AgentGroup || target == RoutingBasedTarget.Skill || target == RoutingBasedTarget.InteractionQueue))
            {
                if (res && parameters.ContainsKey("RoutingBaseCommandParameters"))
                {
                    var commandParams = parameters["RoutingBaseCommandParameters"] as IDictionary<string, object>;
                    if (commandParams != null && commandParams.ContainsKey("UserData"))
                    {
                        var kvl = commandParams["UserData"] as KeyValueCollection;
                        // A "UserData" entry that is null or of another type is replaced with a
                        // new collection, which is stored back in the command parameters so the
                        // keys added below reach the command.
                        if (kvl == null)
                        {
                            kvl = new KeyValueCollection();
                            commandParams["UserData"] = kvl;
                        }

                        // Option-gated "GD_" keys that record who transferred and to what; they
                        // repeat the values written under the "IW_" keys below.
                        if (CoreOptions.Default.IsGADCompliant)
                        {
                            // employeeId is an inherited field; the target id comes from the
                            // "TargetValue" parameter and may be null.
                            kvl.Add("GD_TransferrerEmployeeId", employeeId);
                            kvl.Add("GD_TransferTargetType", target.ToString());
                            kvl.Add("GD_TransferTargetId", parameters.TryGetValue("TargetValue") as string);
                        }

                        // Written on every qualifying request: the requesting employee, the target
                        // type name, the target id and the request name.
                        kvl.Add("IW_RoutingBasedOriginalEmployeeId", employeeId);
                        kvl.Add("IW_RoutingBasedTargetType", target.ToString());
                        kvl.Add("IW_RoutingBasedTargetId", parameters.TryGetValue("TargetValue") as string);
                        kvl.Add("IW_RoutingBasedRequestType", request);

                    }
                }
            }
            
            // Any failed request, of any kind, publishes an error alert with a fixed message id to
            // the caller's alert section.
            if (!res)
            {
                aggregator.GetEvent<AlertEvent>().Publish(new AlertError(alertSection) {Id = "RoutingBased.ActionFailed.CompleteChatAction", Target = "Text"});
            }

            return res;
        }
    } // class
        

}
