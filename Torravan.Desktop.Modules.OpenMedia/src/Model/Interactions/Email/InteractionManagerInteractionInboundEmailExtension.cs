/*
 * Plugs inbound email into interaction creation, and handles the silent workflow stop path for
 * email interactions that are marked done or ejected. For the inbound email type with sub-media
 * "email", the container resolves the inbound email interaction, and other types return null. For
 * an ejected interaction, the envelope's correlator data is the key into the context manager,
 * where a SilentWorkflowEmailContext and an optional disposition error message are stored. If that
 * context asks to stop processing, the disposition requirements are checked. A failure is recorded
 * on the single-interaction command context and the method returns false. Otherwise the method
 * gathers parameters, starts the "InteractionEmailWorkflowFromInteractionESDK" chain
 * asynchronously, removes the context and returns true.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Enterprise.Services.Multimedia;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Tomers.WPF.Localization;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.Infrastructure;
using MediaType = Torravan.Enterprise.Services.Multimedia.MediaType;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    /// <summary>
    /// Class implement IInteractionManagerInteractionOpenMediaExtension.
    /// A Inbound Email extention of the IInteractionManagerInteractionOpenMediaExtension interface.
    /// In charge of the Email Inbound interaction creation.
    /// <seealso cref="IInteractionManagerInteractionOpenMediaExtension"/>
    /// </summary>
    class InteractionManagerInteractionInboundEmailExtension : IInteractionManagerInteractionOpenMediaExtension
    {
        /// <summary>
        /// Resolves the interaction models, the context manager and the command manager when they
        /// are needed.
        /// </summary>
        private readonly IObjectContainer container;
        private readonly ILogger log;

        public InteractionManagerInteractionInboundEmailExtension(IObjectContainer container, ILogger log)
        {
            this.container = container;
            this.log = log;
        }

        /// <summary>
        /// Create a ESDK data node instance for Email Inbound to the interaction.
        /// </summary>
        /// <param name="interactionType">The type of the interaction.</param>
        /// <returns>InteractionEmailInbound an instance of IInteractionOpenMedia</returns>
        public IInteractionOpenMedia CreateInteraction(IInteractionType interactionType)
        {
            // Only the Email media type with a sub-media type of exactly "email" and the Inbound
            // direction produce an interaction. Other combinations return null.
            if (interactionType.MediaType == MediaType.Email && interactionType.SubMediaType == "email")
            {
                switch (interactionType.Direction)
                {
                    case MediaDirectionType.Inbound:
                        return this.container.Resolve<IInteractionInboundEmail>();

                }
            }
            return null;
        }

        /// <summary>
        /// Create a ESDK data node instance for Email Inbound to the interaction.
        /// </summary>
        /// <param name="interactionType">The type of the interaction.</param>
        /// <param name="context">The context to create the interaction.</param>
        /// <returns>InteractionEmailInbound an instance of IInteractionOpenMedia</returns>
        public IInteractionOpenMedia CreateInteraction(IInteractionType interactionType, object context)
        {
            // The context argument is not used, so this overload returns the same result as the
            // one without context.
            if (interactionType.MediaType == MediaType.Email && interactionType.SubMediaType == "email")
            {
                switch (interactionType.Direction)
                {
                    case MediaDirectionType.Inbound:
                        return this.container.Resolve<IInteractionInboundEmail>();

                }
            }
            return null;
        }




        /// <summary>
        /// Return true if the interaction has been process with silent workflow... false otherwise.
        /// CorrelatorData of the envelope is used to retieve Email sIlentWorkflow context.
        /// and MarkDone (Ejected with DispositionCode or MarkDone)
        /// </summary>
        /// <param name="tsp">Envelope containing the data to decode.</param>
        /// <returns>True if the interaction has been process with silent workflow... false otherwise.</returns>
        public bool SilentWorkflowEvent(IEnvelope<IInteraction> tsp)
        {
            //CorrelatorData is inside the envelope when ejected ...
            if (!string.IsNullOrEmpty(tsp.Header.CorrelatorData))
            {
                {
                    // Contexts are stored per correlator data and per name. The email silent
                    // workflow context and the disposition message share the same correlator key.
                    IContextManager cMgr = container.Resolve<IContextManager>();

                    object oEmailContext = cMgr.GetContext(tsp.Header.CorrelatorData, "SilentWorkflowEmailContext");
                    SilentWorkflowEmailContext emailContext = oEmailContext as SilentWorkflowEmailContext;

                    // A missing context, or any command other than StopProcessing, falls through
                    // and returns false.
                    if (emailContext != null && emailContext.Command == SilentWorkflowEmailCommand.StopProcessing)
                    {
                        log.Debug("[.Email.SilentWorkflow.] SilentWorkflowEvent... StopProcessing : email has been pulled and then can be stopped");
                        //Need to be in order to render the todoList...
                        ICommandManager cmdMgr = container.Resolve<ICommandManager>();
                        // These entries become the parameters of the stop-processing chain. More
                        // are added below when present.
                        IDictionary<string, object> outObjects = new Dictionary<string, object>();
                        outObjects.Add("InteractionId", emailContext.EmailId);
                        outObjects.Add("CommandParameter", tsp.Body);

                        // A stored message means the disposition has already been checked. It is
                        // removed here so it is used only once.
                        string dispoMissingErrorMessage = cMgr.GetContext(tsp.Header.CorrelatorData, "DispositionMissingErrorMessage") as string;
                        if (dispoMissingErrorMessage != null)
                        {
                            cMgr.RemoveContext(tsp.Header.CorrelatorData, "DispositionMissingErrorMessage");
                            // The "NO_ERROR" marker means the disposition is not mandatory or is
                            // already set, so stop processing goes ahead.
                            if (dispoMissingErrorMessage == "NO_ERROR")
                            {
                                log.Debug("[.Email.SilentWorkflow.] SilentWorkflowEvent... MarkDoneFromWorkbin, Disposition already tested, Not Mandatory or not missing, do not display interaction but MarkDone it.");
                                //Do as if nothing happened
                            }
                            else {
                                log.Debug("[.Email.SilentWorkflow.] SilentWorkflowEvent... MarkDoneFromWorkbin use case with mandatory disposition and single selection... open interaction to set DC.");
                                // Any other message is recorded as the failure of the
                                // single-interaction command. Returning false here leaves the
                                // SilentWorkflowEmailContext in place.
                                MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(cMgr, tsp.Header.CorrelatorData, outObjects, dispoMissingErrorMessage);
                                return false;
                            }

                        }
                        else {
                            // With no earlier check, the method first tries to write the
                            // disposition code into the attached data. It looks for a missing
                            // mandatory disposition only if that write fails.
                            bool attachedDataSucceeded = Torravan.Desktop.Modules.OpenMedia.Model.Interactions.InteractionOpenMedia.UpdateAttachedDataForDispositionCode(container,
                                tsp.Body as Torravan.Enterprise.Model.Interaction.IOpenMediaInteraction,
                                emailContext.DispositionCode,
                                emailContext.DispositionCodeToSet);

                            string dispositionCodeMissing = null;
                            if (!attachedDataSucceeded && Torravan.Desktop.Modules.OpenMedia.Model.Interactions.InteractionOpenMedia.IsDispositionCodeMissingToStopInteraction(container,
                                tsp.Body as Torravan.Enterprise.Model.Interaction.IOpenMediaInteraction,
                                out dispositionCodeMissing))
                            {
                                // If no disposition name comes back, the translated header of the
                                // disposition view is used in the warning instead.
                                if (string.IsNullOrEmpty(dispositionCodeMissing))
                                {
                                    dispositionCodeMissing = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate("Windows.DispositionCodeView.Header", "String", "Disposition", typeof(string)) as string;
                                }

                                string message = LanguageDictionary.Current.TranslateFormat("Warning.DispositionCode.IsMandatory", 
                                    "Text", dispositionCodeMissing);

                                // The interaction is not stopped. The failure is recorded and
                                // false is returned, so the interaction is opened for the
                                // disposition to be set.
                                MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(cMgr, tsp.Header.CorrelatorData, outObjects, message);
                                log.Debug("[.Email.SilentWorkflow.] SilentWorkflowEvent... it is a single selection >> interaction is opened all the same to set disposition code");
                                return false;
                            }



                        }
                        // The disposition code is optional. When it is present, both it and the
                        // DispositionCodeToSet value are passed on.
                        if (emailContext.DispositionCode != null)
                        {
                            outObjects.Add("DispositionCode", emailContext.DispositionCode);
                            outObjects.Add("DispositionCodeToSet", emailContext.DispositionCodeToSet);
                            //optionnal data, can be null
                            log.Debug("[.Email.SilentWorkflow.Dispo.] SilentWorkflowEvent... StopProcessing...  correlatorData = emailContext.DispositionCodeToSet = " + emailContext.DispositionCodeToSet);
                            if (emailContext.DispositionCode.SelectedDispositionCodeValue != null && emailContext.DispositionCode.SelectedDispositionCodeValue.Name != null)
                            {
                                log.Debug("[.Email.SilentWorkflow.Dispo.] SilentWorkflowEvent... StopProcessing...  correlatorData = DispositionCode... = " + emailContext.DispositionCode.SelectedDispositionCodeValue.Name);
                            }
                        }
                        else
                        {
                            log.Debug("[.Email.SilentWorkflow.] SilentWorkflowEvent... StopProcessing... emailContext.DispositionCode is null... do not add it to stopProcessingCommand parameters");
                        }
                        // Attached data information is passed only when the context has it.
                        if (emailContext.AttachedDataInformation != null)
                        {
                            outObjects.Add("AttachedDataInformation", emailContext.AttachedDataInformation);
                            //optionnal data, can be null
                        }
                        else
                        {
                            log.Debug("[.Email.SilentWorkflow.] SilentWorkflowEvent... StopProcessing... emailContext.AttachedDataInformation is null... do not add it to stopProcessingCommand parameters");
                        }

                        // Adds the id of the multiple-interaction command context, if one exists
                        // for this correlator. The method returns the dictionary, which replaces
                        // the local one.
                        outObjects = MultipleInteractionsCommandContext.AddMultipleInteractionsCommandContextIdToCommandParameters(cMgr, tsp.Header.CorrelatorData, outObjects);


                        IChainOfCommand silentWorkflowStopProcessingChainOfCommand = 
                            cmdMgr.GetChainOfCommandByName("InteractionEmailWorkflowFromInteractionESDK");
                        // The chain runs asynchronously, so returning true does not mean stop
                        // processing has finished.
                        Torravan.Desktop.WPFCommon.Utils.ExecuteAsynchronousCommand(silentWorkflowStopProcessingChainOfCommand, outObjects, null);

                        // Removing the context keeps later envelopes with the same correlator data
                        // from starting the chain again.
                        cMgr.RemoveContext(tsp.Header.CorrelatorData, "SilentWorkflowEmailContext");

                        return true;

                    }

                }
            }
            // Without correlator data the envelope did not come from silent workflow, so it is
            // handled normally.
            return false;
        }
    }
}
