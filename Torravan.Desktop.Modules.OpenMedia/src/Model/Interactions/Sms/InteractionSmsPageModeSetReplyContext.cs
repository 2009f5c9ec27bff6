using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms
{
    /// <summary>
    /// Set correlatorData context for the Reply Interaction. This correlatorData is used for monitoring SMS send event.
    /// </summary>
    [ElementOfCommand(parameters = "CorrelatorData: System.String")]
    internal class InteractionSmsPageModeSetReplyContext : InteractionSmsCommand
    {
        /// <summary>
        /// Injected so that reply contexts are added to the same context store that the send-event
        /// monitoring reads.
        /// </summary>
        private IContextManager contextManager;

        public InteractionSmsPageModeSetReplyContext(IUnityContainer container, IContextManager contextManager) 
            : base(container)
        {
            this.contextManager = contextManager;
        }

        /// <summary>
        /// Set correlatorData context for the Reply Interaction. 
        /// CorrelatorData is used for monitoring SMS send event.
        /// </summary>
        /// <param name="parameters">
        ///     ParentInteraction: IInteraction
        ///     CorrelatorData: String
        /// </param>
        /// <param name="progressUpdater"></param>
        /// <returns></returns>
        public override bool Execute(
            IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            // Registers a SendReply context that carries the parent interaction and the message
            // text, so the send event can later be tied back to the inbound interaction.
            _log.Info("InteractionSmsPageModeSetReplyContext");

            String correlatorData = parameters.TryGetValue("CorrelatorData") as String;

            // Change context for the new InteractionSms
            correlatorData = contextManager.AddContext(
                correlatorData,
                "SilentWorkflowSmsContext",
                new SilentWorkflowSmsContext
                {
                    Command = CommandSmsContextCommand.SendReply,
                    ParentInteraction = parameters.TryGetValue("ParentInteraction") as IInteraction,
                    Message = parameters.TryGetValue("Message") as String
                });

            // The updated correlator data is written back so that later steps in the chain send it
            // with their requests. Without this, the new context would be lost.
            parameters["CorrelatorData"] = correlatorData;

            // Always returns false. No failure path exists here.
            return false;
        }
    }
}
