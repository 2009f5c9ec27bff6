/*
 * Command element that tells the enterprise callback service a callback's customer session is
 * active. It takes the callback from the CommandParameter entry and uses the service and logger
 * that InteractionCallbackCommand sets up.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Callback.Model.Interactions
{
    /// <summary>
    /// Activate current customer session.
    /// </summary>
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Callback.Model.Interactions.IInteractionCallback")]
    internal class ActiveCustomerSessionInteractionCallbackCommand : InteractionCallbackCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActiveCustomerSessionInteractionCallbackCommand"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public ActiveCustomerSessionInteractionCallbackCommand(IUnityContainer container) : base(container)
        {
        }

        /// <summary>
        /// Marks the customer session of the callback as active.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="progressUpdater">The progress manager.</param>

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("ActiveCustomerSessionInteractionCallbackCommand");

            IInteractionCallback callback = parameters.TryGetValue("CommandParameter") as IInteractionCallback;
            // A missing parameter, a parameter that is not an IInteractionCallback, or a callback
            // with no current enterprise interaction is logged and returns true without calling
            // the service.
            if (callback == null || callback.EntrepriseCallbackInteractionCurrent == null)
            {
                log.Error("ActiveCustomerSessionInteractionCallbackCommand esdkCallback is null");
                return true;
            }

            // Returns false once the service call succeeds; an exception from the service is
            // logged and becomes a true result instead of propagating.
            try
            {
                log.Debug("[.Callback.] ActiveCustomerSessionInteractionCallbackCommand... calls CustomerSessionActive ");
                callbackService.CustomerSessionActive(callback.EntrepriseCallbackInteractionCurrent);

                return false;
            }
            catch (Exception ex)
            {
                log.Error("ActiveCustomerSessionInteractionCallbackCommand RejectCallback " + callback.EntrepriseCallbackInteractionCurrent + " , Exception ", ex);

                return true;
            }
        }
    }
}
