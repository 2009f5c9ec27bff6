/*
 * Decides, for email interactions, whether a transfer or forward goes through routing-based
 * handling, and which named chain of command carries it out. The class overrides hooks of
 * RoutingBasedOpenMedia and registers itself with the routing manager for IInteractionEmail when
 * it is constructed. Group and skill targets are always routing-based; other targets depend on the
 * configured email request and target lists. A queue target always maps to the place-in-queue
 * chain, whatever the request.
 */
using System;
using System.Diagnostics;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;
using Torravan.Desktop.Infrastructure.Commands;

using Microsoft.Practices.Composite.Events;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.WorkItem;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email;

namespace Torravan.Desktop.Modules.OpenMedia.Model.RoutingBase
{
    /// <summary>Addtional RoutingBase events for openmedia</summary>
    class RoutingBasedInteractionEmail : RoutingBasedOpenMedia, IRoutingBasedInteractionEmail
    {
        /// <summary>
        /// Request list passed to the email routing request option lookup.
        /// </summary>
        private static readonly string[] defaultEmailRoutingBaseRequest = new string[] { "OneStepTransfer" };
        /// <summary>
        /// Empty target list passed to the email routing target option lookup.
        /// </summary>
        private static readonly string[] defaultEmailRoutingBaseTarget = new string[] {};
        /// <summary>
        /// Initializes a new instance of the <see cref="RoutingBasedInteractionEmail"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="routingBaseManager">The routing base manager.</param>
        /// <param name="aggregator">The aggregator.</param>
        /// <param name="configurationService">The configuration service.</param>
        public RoutingBasedInteractionEmail(IUnityContainer container,
            IRoutingBasedManager routingBaseManager, 
            IEventAggregator aggregator,
            IConfigurationService configurationService, 
            ICommandManager commandManager, 
            ILogger log)
            : base(container, routingBaseManager, aggregator, configurationService, commandManager)
        {
            this.log = log.CreateChildLogger("RoutingBasedInteractionEmail");
            if (log.IsDebugEnabled) this.log.Debug("RoutingBasedInteractionEmail()");

            // Registers this instance with the routing manager, keyed by the IInteractionEmail
            // type.
            this.routingBaseManager.Subscribe(typeof(IInteractionEmail),this);

        }

        


        #region implementation
        /// <summary>Used for every interaction that use RoutingBase. Overridable.</summary>
        protected override bool UseOpenMediaRoutingBase(string request, RoutingBasedTarget target, IInteractionOpenMedia openMediaInteraction, string destination)
        {
            // Unlike chat, group and skill targets are routing-based here for every request,
            // including forward and conference.
            switch (target)
            {
                case RoutingBasedTarget.AgentGroup:
                case RoutingBasedTarget.Skill:
                    return true;
            }
            
            // For any other target, the configured request list must contain the request and the
            // configured target list must contain the target name. For example, "EmailForward" to
            // Contact needs both "EmailForward" and "Contact" listed.
            var requests = Torravan.Desktop.Modules.OpenMedia.OpenMediaOptions.Default.IntercommunicationEmailRoutingBaseRequest(defaultEmailRoutingBaseRequest);
            if (IsContains(requests, request))
            {
                var targets = Torravan.Desktop.Modules.OpenMedia.OpenMediaOptions.Default.IntercommunicationEmailRoutingBaseTarget(defaultEmailRoutingBaseTarget);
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
            // Returns the email routing point option for whatever media type is passed in.
            return Torravan.Desktop.Modules.OpenMedia.OpenMediaOptions.Default.IntercommunicationEmailRoutingBasePoint;
        }

        /// <summary>
        /// Retrieve the previous command in case of failure
        /// </summary>
        /// <returns></returns>
        protected override IChainOfCommand GetRoutingBaseStrategyCommand()
        {
            // Named chain that places the email in a queue, returned as the routing strategy
            // command.
            return commandManager.GetChainOfCommandByName("InteractionEmailPlaceInQueue");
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
            // Checked before the request, so even "EmailForward" to a queue maps to placing the
            // email in the queue.
            if (target == RoutingBasedTarget.InteractionQueue)
            {
                return commandManager.GetChainOfCommandByName("InteractionEmailPlaceInQueue");
            }
            
            // Transfer uses the transfer-to-agent chain for any non-queue target, and forward has
            // its own chain. Other requests, including "OneStepConference", yield null.
            switch (request)
            {
                case "OneStepTransfer":
                    return commandManager.GetChainOfCommandByName("InteractionEmailTransferAgent");
                case "EmailForward":
                    return commandManager.GetChainOfCommandByName("InteractionEmailForward");
            }
            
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
            // Chooses the allowed target list by request. The transfer and conference lists are
            // inherited; the forward list is declared below. Unknown requests are rejected.
            string[] possibleTarget = null ;

            switch (request)
            {
                case "OneStepTransfer":
                    possibleTarget = OneStepTransferPossibleTarget;
                    break;
                case "OneStepConference":
                    possibleTarget = OneStepConferencePossibleTarget;
                    break;
                case "EmailForward":
                    possibleTarget = EmailForwardPossibleTarget;
                    break;
                default:
                    return false;
            }
            return IsContains(possibleTarget, target.ToString());
        }
        /// <summary>
        /// Forward accepts only a typed destination or a contact.
        /// </summary>
        protected static readonly string[] EmailForwardPossibleTarget = new string[] { RoutingBasedTarget.TypeDestination.ToString(), RoutingBasedTarget.Contact.ToString() };


        #endregion

    } // class
        

}
