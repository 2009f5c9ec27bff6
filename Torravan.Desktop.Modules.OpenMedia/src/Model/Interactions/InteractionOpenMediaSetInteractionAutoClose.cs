/*
 * Marks the shared command parameters so that a later place-in-queue command in the same chain
 * registers a close-interaction context; Execute only writes AutoCloseInteraction and returns
 * false.
 */
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions
{
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.IInteractionOpenMedia")]
    class InteractionOpenMediaSetInteractionAutoClose : InteractionOpenMediaCommand
    {
        public InteractionOpenMediaSetInteractionAutoClose(IUnityContainer container)
            : base(container)
        {
        }

        public override bool Execute(System.Collections.Generic.IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("InteractionOpenMediaSetInteractionAutoClose");
            IInteractionOpenMedia interaction = parameters.TryGetValue("CommandParameter") as IInteractionOpenMedia;
            log.InfoFormat("InteractionOpenMediaSetInteractionAutoClose set interaction '{0}' auto close",interaction);
            // Later commands test only that this key exists. The interaction read above is used
            // just for logging.
            parameters["AutoCloseInteraction"] = true;
            return false;
        }
    }
}
