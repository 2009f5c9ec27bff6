/*
 * Passes the call result chosen by the agent to the outbound record view model in the
 * interaction's UserData. The step is skipped during clean-up or when "DoNotCall" was set by the
 * do-not-call step. When the canSetCallResult task is granted, SelectedCallResult is read on the
 * UI thread from the disposition view model stored on the bundle. If the per-interaction options
 * make a call result mandatory and the record view is editable, a missing or UNKNOWN result sets
 * "MandatoryCallResultMissingError", raises two events and returns true. Otherwise SetCallResult
 * always receives the value, which may be null.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;

using Torravan.Desktop.Infrastructure.Events;

using Torravan.Enterprise.Model.Interaction;

using Torravan.Enterprise.Model.Channel;

using Torravan.Enterprise.Services;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Desktop.Modules.Core.Model;

using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Outbound.Windows.OutboundDisposition;
using Torravan.Desktop.Modules.Outbound.Windows.OutboundRecord;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;


namespace Torravan.Desktop.Modules.Outbound.Model.Interactions
{
    [ElementOfCommandAttribute(parameters = "CommandParameter: Torravan.Desktop.Modules.Outbound.Model.Interactions.IInteraction")]
    class SetCallResultOutboundRecordCommand : OutboundCommand
    {
        public SetCallResultOutboundRecordCommand(IUnityContainer container)
            : base(container)
        {

        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {

            log.Info("SetCallResultOutboundRecordCommand");

            bool? interactionCleanUp = parameters.TryGetValue("InteractionCleanUp") as bool?;
            if (interactionCleanUp != null && ((bool)interactionCleanUp) == true)
            {
                log.Debug("SetCallResultOutboundRecordCommand : InteractionCleanUp set, so do nothing");
                return false;
            }

            // After a do-not-call, no call result is set. DoNotCallOutboundChainCommand writes
            // this key into the same dictionary.
            bool? doNotCall = parameters.TryGetValue("DoNotCall") as bool?;
            if (doNotCall != null && ((bool)doNotCall) == true)
            {
                log.Debug("SetCallResultOutboundRecordCommand : DoNotCall = true... Do not set call result!");
                return false;
            }

            IInteraction interaction = parameters.TryGetValue("CommandParameter") as IInteraction;
            if (interaction == null || !interaction.HasOutboundChainRecord)
            {
                return false;
            }

            // This stays null unless the disposition view model supplies a value. Null is then
            // passed on to SetCallResult.
            CallResult? callResult = null;

            // It is read before the permission check because both the mandatory check and the
            // final SetCallResult call need it.
            IOutboundRecordViewModel outboundRecordViewModel = interaction.UserData.TryGetValue("OutboundRecordViewModel") as IOutboundRecordViewModel;

            // Without this task, the disposition view is not read and no mandatory check runs.
            // SetCallResult is still called, with null.
            if (OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canSetCallResult"])
            {
                if (!string.IsNullOrEmpty(interaction.BundleId))
                {
                    IInteractionManager interactionManager = container.Resolve<IInteractionManager>();
                    IInteractionsBundle interactionBundle = interactionManager.GetBundleById(interaction.BundleId);

                    if (interactionBundle.UserData != null && System.Windows.Application.Current != null)
                    {
                        // Dispatcher.Invoke blocks until the lambda has run on the UI thread, so
                        // callResult is set before the mandatory check reads it.
                        System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                            {
                                IOutboundDispositionViewModel outboundDispositionViewModel = interactionBundle.UserData.TryGetValue("OutboundDispositionViewModel") as IOutboundDispositionViewModel;
                                if (outboundDispositionViewModel != null)
                                {
                                    callResult = outboundDispositionViewModel.SelectedCallResult;
                                }
                                else
                                {
                                    log.Debug("SetCallResultOutboundRecordCommand : outboundDispositionViewModel is null");
                                }
                            }
                        ));
                    }
                    else
                    {
                        log.Debug("SetCallResultOutboundRecordCommand : interactionBundle.UserData is null");
                    }
                }
                else
                {
                    log.Debug("SetCallResultOutboundRecordCommand : interaction.BundleId is null or empty");
                }

                // These options are built from the interaction's own contextual configuration, so
                // whether a result is mandatory can differ per interaction. The task check above
                // uses the default options instead.
                OutboundOptions opt = OutboundOptions.CreateNewInstance(interaction.ContextualConfigManager);

                if (outboundRecordViewModel != null )
                {
                    // A read-only record view skips the mandatory check and goes straight to
                    // SetCallResult.
                    if (!outboundRecordViewModel.ReadOnly)
                    {
                        // "Missing" means null or UNKNOWN. Example: with nothing selected,
                        // callResult is null, so the step blocks. Any other selected value passes.
                        if (opt.OutboundCallResultIsMandatory && (callResult == null || (callResult != null && callResult == CallResult.UNKNOWN)))
                        {
                            log.Debug("SetCallResultOutboundRecordCommand ... Outbound Call Result is Mandatory but Missing (null or unknown)! Stop the chain of command and display warning message to select a Call Result!");

                            // The flag is left in the shared parameters so the caller can tell why
                            // the chain stopped.
                            parameters["MandatoryCallResultMissingError"] = true;

                            IEventAggregator ea = container.Resolve<IEventAggregator>();
                            // The disposition code event carries ExpandView true and this
                            // interaction's id.
                            ea.GetEvent<Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView.DispositionCodeView.DispositionCodeEvent>().Publish(new Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView.DispositionCodeView.DispositionCodeAlert
                            {
                                ExpandView = true,
                                InteractionId = interaction.InteractionId
                            });
                            // The warning's single text parameter is the "Content" of
                            // "Outbound.DispositionView.CallResult", translated through the
                            // current language dictionary.
                            ea.GetEvent<AlertEvent>().Publish(
                                new AlertWarning(interaction.CaseId)
                                {
                                    Id = "Warning.DispositionCode.IsMandatory",
                                    Target = "Text", Parameters = new object[] { Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>("Outbound.DispositionView.CallResult", "Content") }
                                });

                            // As the log message above states, returning true stops the chain, so
                            // SetCallResult is not called.
                            return true;
                        }
                    }
                }
            }

            // This is reached when the task is not granted, no result is mandatory, the view is
            // read-only, or a valid result was chosen.
            if (outboundRecordViewModel != null)
            {
                outboundRecordViewModel.SetCallResult(callResult);
            }
            else
            {
                log.Debug("SetCallResultOutboundRecordCommand ... no outboundRecordViewModel in UserData");
            }

            // False in every case here, even when no view model was found, so the chain continues.
            return false;
        }
    }
}
