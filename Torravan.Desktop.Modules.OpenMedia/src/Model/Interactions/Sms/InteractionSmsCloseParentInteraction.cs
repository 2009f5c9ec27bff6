using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms
{
    /// <summary>
    /// Auto close parent interaction when the interaction is reply.
    /// This command should be executed on the inbound interaction, NOT on the outbound interaction.
    /// Previos steps:
    /// 1. InteracionSmsWorkflow.InitReplyParameters
    /// 2. InteracionSmsWorkflow.PageSmsReply
    ///
    /// This command is executed on the monitor loop, see parameter Assign in the xml file. 
    /// If the monitor path for step 2 ends to (Completed and outbound interaction)
    /// InteracionSmsWorkflow.ReplyOutboundSmsContactEvent
    /// then The InteracionSmsWorkflow.CloseParent will be executed.
    /// Else if the monitor path for step 2 ends to (Completed and NOT outbound interaction)
    /// InteracionSmsWorkflow.ReplyOutboundSmsContactEvent
    /// then The InteracionSmsWorkflow.CloseInteractionWait will be executed.       
    /// </summary>
    [ElementOfCommand(parameters =
        "ParentInteraction:CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.IInteractionOpenMedia")]
    internal class InteractionSmsCloseParentInteraction : InteractionSmsCommand
    {
        /// <summary>
        /// The container is passed to the base class.
        /// </summary>
        public InteractionSmsCloseParentInteraction(IUnityContainer container)
            :base(container)
        {

        }

        /// <summary>
        /// Close interaction for the inbound interaction context is given.
        /// </summary>
        /// <param name="parameters">
        ///     ParentInteraction: IInteraction
        /// </param>
        /// <param name="progressUpdater"></param>
        /// <returns></returns>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            // Starts the SMS workflow chain on the parent interaction, asynchronously. This
            // command returns false whether or not the chain exists.
            _log.Info("InteractionSmsCloseParentInteraction");

            //parameter
            var parentInteraction = parameters.TryGetValue("ParentInteraction") as IInteraction;

            // The chain is looked up by name. If it is not registered, nothing runs and no error
            // is reported.
            IChainOfCommand closeParent = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionSmsWorkflow");
            if (closeParent != null)
                closeParent.BeginExecute(
                    new Dictionary<string, object>
                    {
                        { "CommandParameter", parentInteraction }
                    },
                    ar => closeParent.EndExecute(ar), null);
            return false;
        }
    }
}
