/*
 * Decides whether a callback interaction may close, as one step in a command chain. It looks up
 * the interaction's bundle through the container's interaction manager and writes the verdict into
 * the shared parameters under "Result". Returning false lets the chain go on and returning true
 * stops it. When closing is blocked, it also publishes a warning alert for the interaction's case.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Callback.Model.Interactions
{
    [ElementOfCommand(parameters = ("CommandParameter: Torravan.Desktop.Modules.Callback.Model.Interactions.IInteractionCallback"))]
    class PossibleToCloseCallbackCommand : InteractionCallbackCommand
    {
        /// <summary>
        /// Creates a new instance of <see cref="PossibleToCloseCallbackCommand"/> class.
        /// </summary>
        public PossibleToCloseCallbackCommand(IUnityContainer container)
            : base(container)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {            
            log.Info("PossibleToCloseCallbackCommand");
            try
            {

                // A missing entry or a value of another type leaves interactionVoice null, which
                // falls to the final else branch.
                var interactionVoice = parameters.TryGetValue("CommandParameter") as IInteractionCallback;
                if (interactionVoice != null && !string.IsNullOrEmpty(interactionVoice.BundleId))
                {
                    var interactionManager = container.Resolve<IInteractionManager>();
                    var interactionBundle = interactionManager.GetBundleById(interactionVoice.BundleId);

                    // Closing passes only when the bundle holds two or more interactions; a
                    // missing bundle, a null list, or a count of 0 or 1 all fall to the
                    // blocking branch.
                    if (interactionBundle != null && interactionBundle.Interactions != null && interactionBundle.Interactions.Count > 1)
                    {
                        log.Debug("[.Callback.] PossibleToCloseCallbackCommand... Result = true... RETURN FALSE (GO ON IN CHAIN)");
                        // Allowing the close still returns false, so later commands in the chain
                        // also run.
                        parameters["Result"] = true;
                        return false;
                    }
                    else
                    {
                        log.Debug("[.Callback.] PossibleToCloseCallbackCommand... Result = false... RETURN TRUE (STOP CHAIN)");
                        parameters["Result"] = false;
                        var eventBroker = container.Resolve<IEventAggregator>();
                        // The alert targets the interaction's CaseId as its section and carries an
                        // empty parameter array for the message id.
                        eventBroker.GetEvent<AlertEvent>().Publish(new Alert { Section = interactionVoice.CaseId, Severity = SeverityType.Warning, Id = "Callback.Warning.TreatmentBeforeClose", Target = "Text", Parameters = new object[0] });
                        return true;
                    }
                }
                else
                {
                    // No usable parameter or BundleId: "Result" stays unwritten and the chain
                    // continues.
                    return false;
                }
                
            }
            catch (Exception e)
            {
                log.Error("PossibleToCloseCallbackCommand.Execute Exception.", e);
                // Any exception stops the chain. "Result" may be unset, or may already hold a
                // value if the failure came after it was written.
                return true;
            }
        }
    }
}
