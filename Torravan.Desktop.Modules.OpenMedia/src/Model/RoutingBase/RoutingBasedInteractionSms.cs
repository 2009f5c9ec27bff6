/*
 * Specializes the open-media routing base for SMS interactions. It registers for IInteractionSms
 * and supplies the hooks that the base RequestToDo calls once it has checked the request/target
 * pair. UseOpenMediaRoutingBase decides whether to go through a queue; if it does,
 * GetRoutingBasedQueue and GetRoutingBaseStrategyCommand supply the SMS routing point and the
 * place-in-queue chain. Otherwise GetCommand picks the SMS chain by target and request.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms;

namespace Torravan.Desktop.Modules.OpenMedia.Model.RoutingBase
{
    class RoutingBasedInteractionSms : RoutingBasedOpenMedia, IRoutingBasedInteractionSms
    {

        /// <summary>
        /// Passed to the options read of the list of requests that may be routed through the queue.
        /// </summary>
        private static readonly String[] defaultSmsRoutingBaseRequest = { "OneStepTransfer" };
        /// <summary>
        /// Passed to the options read of the routable-target list; if that read yields this empty
        /// array, IsContains finds no match and targets other than groups and skills are not
        /// queued.
        /// </summary>
        private static readonly String[] defaultSmsRoutingBaseTarget = { };

        public RoutingBasedInteractionSms(
            IUnityContainer container
            , IRoutingBasedManager routingBaseManager
            , IEventAggregator aggregator
            , IConfigurationService configurationService
            , ICommandManager commandManager
            , ILogger log)
            : base(container
                         , routingBaseManager
                         , aggregator
                         , configurationService
                         , commandManager)
        {

            // The base constructor takes no logger, so log must be set here before the base
            // RequestToDo writes to it.
            this.log = log.CreateChildLogger("RoutingBasedInteractionSms");
            if (log.IsDebugEnabled)
            {
                this.log.Debug("RoutingBasedInteractionSms()");
            }

            this.routingBaseManager.Subscribe(typeof(IInteractionSms), this);
        }

        /// <summary>
        /// AgentGroup and Skill always go through the queue. Any other target does so only when the
        /// request is in the configured request list and the target name is in the configured
        /// target list, both compared case-insensitively. Example: OneStepTransfer to Agent with an
        /// empty target list fails the second check, returns false and goes on to GetCommand.
        /// </summary>
        override protected bool UseOpenMediaRoutingBase(String request, RoutingBasedTarget target, IInteractionOpenMedia openMediaInteraction, String destination)
        {

            String mediaType = openMediaInteraction.MediaType;

            switch (target)
            {
                case RoutingBasedTarget.AgentGroup:
                case RoutingBasedTarget.Skill:
                    {
                        return true;
                    }
                default:
                    {
                        String[] sRequestForRoutingBase = OpenMediaOptions.Default.IntercommunicationSmsRoutingBaseRequest(defaultSmsRoutingBaseRequest);
                        if (IsContains(sRequestForRoutingBase, request))
                        {
                            String[] sTargetForRoutingBase = OpenMediaOptions.Default.IntercommunicationSmsRoutingBaseTarget(defaultSmsRoutingBaseTarget);
                            if (IsContains(sTargetForRoutingBase, target.ToString()))
                            {
                                return true;
                            }
                        }

                        break;

                    }
            }

            return false;
        }
        /// <summary>
        /// The media type is ignored, so every SMS uses the one configured routing point; a null or
        /// empty value makes the base publish an alert and return false.
        /// </summary>
        override protected String GetRoutingBasedQueue(string mediaType)
        {
            return OpenMediaOptions.Default.IntercommunicationSmsRoutingBasePoint; 
        }
        override protected IChainOfCommand GetRoutingBaseStrategyCommand()
        {
            return commandManager.GetChainOfCommandByName("InteractionSmsPlaceInQueue");
        }

        /// <summary>
        /// Conference is not mapped here, so OneStepConference to Agent passes the base target
        /// check but gets null, which makes the base RequestToDo return false.
        /// </summary>
        override protected IChainOfCommand GetCommand(String request, RoutingBasedTarget target, IInteractionOpenMedia interaction, String destination)
        {

            if (target == RoutingBasedTarget.InteractionQueue)
            {
                return commandManager.GetChainOfCommandByName("InteractionSmsPlaceInQueue");
            }
            switch (request)
            {
                case "OneStepTransfer":
                    {
                        return commandManager.GetChainOfCommandByName("InteractionSmsTransferAgent");
                    }
            }

            return null;
        }

    }
}
