using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.WPFCommon;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions
{
    /// <summary>
    /// A command that "MarkDone" an interaction by its mediaType.
    /// </summary>
    [ElementOfCommand(parameters = "mediaType: System.String")]
    class InteractionManagementMediaTypeMarkDoneCommand : InteractionOpenMediaCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InteractionManagementMediaTypeMarkDoneCommand"/> 
        /// class.
        /// </summary>
        /// <param name="container">The container.</param>
        public InteractionManagementMediaTypeMarkDoneCommand(IUnityContainer container) :
            base(container)
        {
        }

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        /// <param name="parameters">The command specific parameters.</param>
        /// <param name="progressUpdater">The callback interface to update the progress.</param>
        /// <returns>true if command execution can continue for command chaining.</returns>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            // This command maps the media type to a mark-done chain and runs that chain
            // asynchronously. It then returns false, so this chain goes on before the mark-done
            // has finished.
            log.Info("InteractionManagementMediaTypeMarkDoneCommand");
            const string mediaTypeId = "mediaType";

            string mediaType = parameters.TryGetValue(mediaTypeId) as string;

            string commandName = null;
            // A missing media type is recorded as a failure so a multiple-selection summary still
            // counts this item; then the chain stops.
            if (string.IsNullOrEmpty(mediaType))
            {
                var message = "MediaType is null or empty";
                MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(container, parameters, message);
                log.Error("InteractionManagementMediaTypeMarkDoneCommand: " + message);
                return true; // break here!
            }
            // Only the exact, case-sensitive value "email" uses the workbin e-mail chain. Every
            // other media type, including "Email", is treated as a work item.
            if (mediaType == "email")
            {
                commandName = "InteractionEmailActionFromWorkbinMarkDoneById";
            }
            else
            {
                commandName = "InteractionWorkitemMarkDoneById";
            }
            var commandManager = container.Resolve<ICommandManager>();
            var chainCommand = commandManager.GetChainOfCommandByName(commandName);
            // A chain name that is not registered is reported as a failure for this item, not
            // thrown.
            if (chainCommand == null)
            {
                var message = "ChainOfCommand with name " + commandName + " not found ";
                MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(container, parameters, message);
                log.Error("InteractionManagementMediaTypeMarkDoneCommand: " + message);
                return true; // break here!
            }
            log.Debug("InteractionManagementMediaTypeMarkDoneCommand: calls chainOfCommand " + commandName + " (mediaType:" + mediaType + ")");
            Utils.ExecuteAsynchronousCommand(chainCommand, parameters);

            return false;
        }

    }
}
