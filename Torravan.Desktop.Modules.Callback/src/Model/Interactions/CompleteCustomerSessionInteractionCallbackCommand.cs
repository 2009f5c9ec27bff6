/*
 * Command element that tells the enterprise callback service a callback's customer session is
 * completed. It follows the same steps as the active-session command: it reads the callback from
 * CommandParameter and reports it through the callbackService field inherited from
 * InteractionCallbackCommand.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model;
using Torravan.Desktop.Modules.Core.Model.BusinessAttributes;
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Callback.Model.Interactions
{
    /// <summary>
    /// Complete current customer session.
    /// </summary>
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Callback.Model.Interactions.IInteractionCallback")]
    internal class CompleteCustomerSessionInteractionCallbackCommand : InteractionCallbackCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CompleteCustomerSessionInteractionCallbackCommand"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public CompleteCustomerSessionInteractionCallbackCommand(IUnityContainer container) : base(container)
        {
        }

        /// <summary>
        /// Marks the customer session of the callback as completed.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="progressUpdater">The progress manager.</param>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("CompleteCustomerSessionInteractionCallbackCommand");

            IInteractionCallback callback = parameters.TryGetValue("CommandParameter") as IInteractionCallback; ;
            // A missing parameter, a parameter of another type, or a callback without a current
            // enterprise interaction is logged and returns true, and the service is never called.
            if (callback == null || callback.EntrepriseCallbackInteractionCurrent == null)
            {
                log.Error("CompleteCustomerSessionInteractionCallbackCommand esdkCallback is null");
                return true;
            }

            // Success returns false; any exception thrown by CustomerSessionCompleted is logged
            // and turned into true, so callers see a result instead of an exception.
            try
            {
                log.Debug("[.Callback.] CompleteCustomerSessionInteractionCallbackCommand... calls CustomerSessionCompleted ");
                callbackService.CustomerSessionCompleted(callback.EntrepriseCallbackInteractionCurrent);

                return false;
            }
            catch (Exception ex)
            {
                log.Error("CompleteCustomerSessionInteractionCallbackCommand RejectCallback " + callback.EntrepriseCallbackInteractionCurrent + " , Exception ", ex);

                return true;
            }
        }
    }
}
