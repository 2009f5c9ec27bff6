/*
 * Returns an email to a queue by starting the InteractionEmailPlaceInQueue chain asynchronously
 * with the caller's parameters passed through unchanged.
 */
using System.Collections.Generic;
using Torravan.Enterprise.Model.Contact;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.WPFCommon;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    [ElementOfCommandAttribute(parameters = @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email.IInteractionInboundEmail")]
    internal class PutBackEmailCommand : InteractionEmailCommand
    {
        /// <summary>
        /// Supplied by the container through the constructor rather than resolved on each call.
        /// </summary>
        private ICommandManager commandManager;

        public PutBackEmailCommand(IUnityContainer container, ICommandManager commandManager)
            : base(container)
        {
            this.commandManager = commandManager;
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("PutBackEmailCommand");
            var putIntoQueueCommand = commandManager.GetChainOfCommandByName("InteractionEmailPlaceInQueue");

            if (putIntoQueueCommand != null)
            {
                // Execute does not wait for the queue placement. It returns false whether or not
                // the chain exists or later succeeds.
                Utils.ExecuteAsynchronousCommand(putIntoQueueCommand, parameters, null);
            }

            return false;
        }
    }
}
