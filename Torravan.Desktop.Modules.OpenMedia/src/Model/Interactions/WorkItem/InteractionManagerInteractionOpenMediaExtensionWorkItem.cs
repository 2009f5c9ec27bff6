/*
 * Handles the silent workflow reply for a workitem that is being stopped, and acts as an
 * open-media interaction extension that creates no interactions itself. A
 * SilentWorkflowWorkitemContext stored in the context manager under the event's correlator data
 * names the workitem to stop. SilentWorkflowEvent looks that context up and decides, from a stored
 * disposition result or a fresh disposition check, whether the interaction can be closed silently.
 * If it can, it starts the InteractionWorkitemWorkflowFromInteractionESDK chain asynchronously.
 * When a disposition code is mandatory and missing, it records a failure in the
 * multiple-interactions context and returns false.
 */
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Torravan.Platform.Commons.Logging;
using System.Collections.Generic;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.WPFCommon;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.WorkItem
{
    /// <summary>
    /// Defines data needed executed by SilentWorkflowWorkitemCommand
    /// </summary>
    public class SilentWorkflowWorkitemContext
    {
        /// <summary>
        /// Id of the workitem to act on; it is passed to the workflow chain as InteractionId.
        /// </summary>
        public string workitemId { get; set; }

        /// <summary>
        /// Only StopProcessing makes SilentWorkflowEvent act.
        /// </summary>
        public SilentWorkflowWorkitemCommand Command { get; set; }      
    }

    internal class InteractionManagerInteractionOpenMediaExtensionWorkitem 
        : IInteractionManagerInteractionOpenMediaExtension
    {
        private readonly IObjectContainer container;
        private readonly ILogger log;


        public InteractionManagerInteractionOpenMediaExtensionWorkitem(IObjectContainer container, ILogger log)
        {
            this.container = container;
            this.log = log;
        }


        /// <summary>
        /// Both overloads return null, so this extension never builds an interaction object.
        /// </summary>
        public IInteractionOpenMedia CreateInteraction(IInteractionType interactionType, object context)
        {
            return null;
        }

        public IInteractionOpenMedia CreateInteraction(IInteractionType interactionType)
        {
            return null;
        }

        public bool SilentWorkflowEvent(IEnvelope<IInteraction> tsp)
        {
            // Events without correlator data cannot be matched to a stored context and are ignored
            // with false.
            if (!string.IsNullOrEmpty(tsp.Header.CorrelatorData))
            {
                IContextManager contextManager = container.Resolve<IContextManager>();
                var context = contextManager.GetContext(tsp.Header.CorrelatorData, "SilentWorkflowWorkitemContext") as SilentWorkflowWorkitemContext;
                // A missing context, or any command other than StopProcessing, also ends in false.
                if ((context != null) && (context.Command == SilentWorkflowWorkitemCommand.StopProcessing))
                {
                    log.Debug("[.WorkItem.SilentWorkflow.] SilentWorkflowEvent... StopProcessing : workitem has been pulled and then can be stopped");

                    var commandManager = container.Resolve<ICommandManager>();
                    IDictionary<string, object> parameters = new Dictionary<string, object>();
                     parameters.Add("InteractionId", context.workitemId);
                    parameters.Add("CommandParameter", tsp.Body);

                    // is there any DispositionMissingErrorMessage from script silent workbin command execution ?
                    string dispositionMissingErrorMessage = contextManager.GetContext(tsp.Header.CorrelatorData, "DispositionMissingErrorMessage") as string;                 

                    // The stored message is removed once read, so a later event with the same
                    // correlator data goes through the fresh disposition check instead.
                    if (dispositionMissingErrorMessage != null)
                    {
                        contextManager.RemoveContext(tsp.Header.CorrelatorData, "DispositionMissingErrorMessage");

                        if (dispositionMissingErrorMessage == "NO_ERROR")
                        {
                            // dispositionMissingErrorMessage = NO_ERROR -> Disposition already tested, Not Mandatory or not missing, do not display interaction but MarkDone it
                            log.Debug("[.WorkItem.SilentWorkflow.] SilentWorkflowEvent... MarkDoneFromWorkbin, Disposition already tested, Not Mandatory or not missing, do not display interaction but MarkDone it.");
                        }
                        else
                        {
                            // not NO_ERROR and not empty -> There is an error about Disposition (Mandatory and missing)
                            // displaying an error here will be done on Set Disposition Code step
                            log.Debug("[.WorkItem.SilentWorkflow.] SilentWorkflowEvent... MarkDoneFromWorkbin use case with mandatory disposition and single selection... open interaction to set DC.");

                            // On a recorded disposition error, the SilentWorkflowWorkitemContext
                            // is kept and false is returned, so the chain is not started.
                            MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(contextManager, tsp.Header.CorrelatorData, parameters, dispositionMissingErrorMessage);
                           
                            return false;
                        }
                    }
                    else
                    {
                        string dispositionCode = null;
                        // No stored result, so the disposition rule is checked now;
                        // dispositionCode receives the text used in the error message.
                        if (InteractionOpenMedia.IsDispositionCodeMissingToStopInteraction(container, tsp.Body as IOpenMediaInteraction, out dispositionCode))
                        {
                            // display an override of the corresponding interaction to set a disposition code
                            if (string.IsNullOrEmpty(dispositionCode))
                            {
                                // When no name comes back, the localized header of the disposition
                                // code view, defaulting to Disposition, fills the message.
                                dispositionCode = Tomers.WPF.Localization.LanguageDictionary.GetDictionary(Tomers.WPF.Localization.LanguageContext.Instance.Culture).Translate("Windows.DispositionCodeView.Header", "String", "Disposition", typeof(string)) as string;
                            }
                            string errorMessage = Tomers.WPF.Localization.LanguageDictionary.Current.TranslateFormat("Warning.DispositionCode.IsMandatory", "Text", dispositionCode);
                            MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(contextManager, tsp.Header.CorrelatorData, parameters, errorMessage);

                            log.Debug("[.WorkItem.SilentWorkflow.] SilentWorkflowEvent... >> interaction is opened all the same to set disposition code");
                          
                            return false;
                        }
                    }

                    // Adds the multiple-interactions context id for this correlator data to the
                    // parameters before the chain runs.
                    parameters = MultipleInteractionsCommandContext.AddMultipleInteractionsCommandContextIdToCommandParameters(contextManager, tsp.Header.CorrelatorData, parameters);
                    var cmd = commandManager.GetChainOfCommandByName("InteractionWorkitemWorkflowFromInteractionESDK");
                    // The chain runs without waiting, so the context below is removed right after
                    // it starts, not after it finishes.
                    Utils.ExecuteAsynchronousCommand(cmd, parameters, null);

                    contextManager.RemoveContext(tsp.Header.CorrelatorData, "SilentWorkflowWorkitemContext");
                    // true means the event was handled here.
                    return true;
                }
            }

            return false;
        }
    }
}
