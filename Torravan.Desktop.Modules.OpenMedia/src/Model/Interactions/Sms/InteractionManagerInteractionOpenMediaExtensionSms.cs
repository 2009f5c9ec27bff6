/*
 * Plugs SMS handling into the interaction manager's open media extension point. CreateInteraction
 * resolves an SMS interaction for the open media sub-types defined by SmsMode. SilentWorkflowEvent
 * consumes events whose correlator data matches a stored SilentWorkflowSmsContext: it removes the
 * context and, for a SendReply command, runs the InteractionSmsSendReplyMessage command chain with
 * the event body, the parent interaction and the context's message. The open media service is
 * resolved by name from the enterprise service provider.
 */
#region + Using Directives +

using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.Utils.Context;

using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms
{
    internal class InteractionManagerInteractionOpenMediaExtensionSms
        : IInteractionManagerInteractionOpenMediaExtension
    {
        #region + Private members +

        /// <summary>
        /// Container.
        /// </summary>
        readonly IObjectContainer container;

        /// <summary>
        /// Context Manager.
        /// </summary>
        IContextManager contextManager;

        ICommandManager commandManager;

        /// <summary>
        /// Open Media Service Store
        /// </summary>
        IOpenMediaService openMediaService;

        #endregion

        #region + Constructor +

        public InteractionManagerInteractionOpenMediaExtensionSms(
            IObjectContainer container,
            IContextManager contextManager,
            ICommandManager commandManager,
            IEnterpriseServiceProvider entrepriseService)
        {
            this.container = container;
            this.contextManager = contextManager;
            this.commandManager = commandManager;

            this.openMediaService = entrepriseService.Resolve<IOpenMediaService>( "openmediaService" );
        }
        #endregion

        #region IInteractionManagerInteractionOpenMediaExtension Members

        public IInteractionOpenMedia CreateInteraction( IInteractionType interactionType )
        {
            // Only the open media type is considered, and within it only the three SmsMode
            // sub-types; anything else, including other open media sub-types, yields null.
            if ( interactionType.MediaType == Enterprise.Services.Multimedia.MediaType.OpenMedia )
            {
                switch ( interactionType.SubMediaType )
                {
                    case SmsMode.PageMode:
                    case SmsMode.SessionMode:
                    case SmsMode.MmsPageMode:
                        // All three sub-types resolve the same SMS interaction contract from the
                        // container.
                        return container.Resolve<IInteractionSms>();
                }
            }
            return null;
        }

        /// <summary>
        /// Create Interaction
        /// </summary>
        /// <param name="interactionType"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public IInteractionOpenMedia CreateInteraction(IInteractionType interactionType, object context)
        {
            return null;
        }

        public bool SilentWorkflowEvent( IEnvelope<IInteraction> tsp )
        {
            // Events without correlator data can't be matched to a stored context, so they are
            // reported as not handled.
            if(string.IsNullOrEmpty(tsp.Header.CorrelatorData))
            {
                return false;
            }
            // The correlator data is the key under which the context was stored; a missing entry,
            // or one of another type, gives null through the as cast.
            SilentWorkflowSmsContext context = contextManager.GetContext(tsp.Header.CorrelatorData, "SilentWorkflowSmsContext") as SilentWorkflowSmsContext;
            if (context != null)
            {
                // The context is removed before the command runs, so it is consumed at most once,
                // and a repeated event with the same correlator finds nothing unless a new context
                // has been stored.
                contextManager.RemoveContext(tsp.Header.CorrelatorData, "SilentWorkflowSmsContext");
                switch(context.Command)
                {
                    case CommandSmsContextCommand.SendReply:
                        if(tsp.Body!=null)
                        {
                            IChainOfCommand chainOfCommand = commandManager.GetChainOfCommandByName("InteractionSmsSendReplyMessage");
                            IOpenMediaInteraction esdkInteraction = tsp.Body as IOpenMediaInteraction;
                            // If the chain isn't registered, or the body is null, nothing is sent,
                            // yet the event still counts as handled.
                            if (chainOfCommand != null)
                            {
                                string oq = null;
                                // The outbound queue is the first input queue of the body. It
                                // stays null when the body is not an open media interaction or has
                                // no input queues, and the chain runs anyway.
                                if (esdkInteraction != null && esdkInteraction.InputQueues != null && esdkInteraction.InputQueues.Count > 0)
                                {
                                    oq = esdkInteraction.InputQueues.First();
                                }
                                // The parent interaction's case id is passed as the alert section.
                                chainOfCommand.Execute(new Dictionary<string, object> {
                                    { "CommandParameter", tsp.Body},
                                    { "ParentInteraction", context.ParentInteraction},
                                    { "AlertSection", context.ParentInteraction.CaseId},
                                    {"OutboundQueue", oq},
                                    {"Message", context.Message}
                                });
                            }
                        }
                        break;
                    // ReplySended needs no action beyond the context removal above.
                    case CommandSmsContextCommand.ReplySended:
                        break;
                }
                // Any matched context makes the event count as handled, whatever its command.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the attached data.
        /// </summary>
        /// <param name="esdkInteraction">The esdk interaction.</param>
        /// <returns>KeyValueCollection.</returns>
        private KeyValueCollection GetAttachedData( IOpenMediaInteraction esdkInteraction )
        {
            return openMediaService.GetAttachedData( esdkInteraction );
        }

        #endregion
    }
}
