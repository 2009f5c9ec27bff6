/*
 * Stops a chain of commands when the outbound call result is mandatory but has not been chosen. It
 * finds the interaction's bundle, then reads the selected call result from a disposition view
 * model kept in the bundle's UserData, on the UI dispatcher. If the interaction's options require
 * a result and it is null or UNKNOWN, it flags the error in the shared parameters. It then
 * publishes events that expand the disposition view and show a warning, and returns true to break
 * the chain. In every other case it returns false so the chain continues.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Services;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView.DispositionCodeView;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Outbound.Windows.OutboundDisposition;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Outbound.Model.Interactions
{
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Outbound.Model.Interactions.IInteraction")]
	internal class CheckMandatoryOutboundCallResultCommand : OutboundCommand
	{
		public CheckMandatoryOutboundCallResultCommand(IUnityContainer container)
			: base(container)
		{
		}

		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
			log.Info("CheckMandatoryOutboundCallResultCommand");
            // A missing or non-interaction parameter, or an interaction without an outbound chain
            // record, returns false, so the check never blocks such interactions.
            var interaction = parameters.TryGetValue("CommandParameter") as IInteraction;
            if (interaction == null || !interaction.HasOutboundChainRecord)
                return false;

            CallResult? callResult = null;
            IOutboundDispositionViewModel outboundDispositionViewModel = null;

			if (!string.IsNullOrEmpty(interaction.BundleId))
			{
				IInteractionManager intManager = container.Resolve<IInteractionManager>();
                IInteractionsBundle interactionBundle = intManager.GetBundleById(interaction.BundleId);

				if (interactionBundle.UserData is IDictionary<string, object> && Application.Current != null)
				{
					// Invoke is synchronous, so the view model and callResult captured here are
					// set before the checks below read them.
					Application.Current.Dispatcher.Invoke((Action)(() =>
						{
                            outboundDispositionViewModel = interactionBundle.UserData.TryGetValue("OutboundDispositionViewModel") as 
                                                                Torravan.Desktop.Modules.Outbound.Windows.OutboundDisposition.IOutboundDispositionViewModel;
                            if (outboundDispositionViewModel != null)
                                callResult = outboundDispositionViewModel.SelectedCallResult;
                            else
                                log.Debug("CheckMandatoryOutboundCallResultCommand : outboundDispositionViewModel is null");
                    }));
                }
                else
                    log.Debug("CheckMandatoryOutboundCallResultCommand : interactionBundle.UserData is null");
			}
            else
				log.Debug("CheckMandatoryOutboundCallResultCommand : interaction.BundleId is null or empty");

            // A push preview interaction with no disposition view model skips the check entirely,
            // even when the options make the result mandatory.
            if (interaction is InteractionPushPreview && outboundDispositionViewModel == null)
            {
                log.Debug("CheckMandatoryOutboundCallResultCommand : outboundDispositionViewModel is null but this is a PushPreview interaction... so Call Result not mandatory before call !!");
                return false;
            }

            // Options are built from the interaction's own contextual configuration, so whether
            // the result is mandatory can differ between interactions.
            var outboundOptions = OutboundOptions.CreateNewInstance(interaction.ContextualConfigManager);
            if (outboundOptions.OutboundCallResultIsMandatory)
            {
                // UNKNOWN is treated like no selection, so a mandatory result blocks closing
                // in either case.
                if (callResult == null || callResult == CallResult.UNKNOWN)
                {
                    log.Debug("CheckMandatoryOutboundCallResultCommand ... Outbound Call Result is Mandatory but Missing (null or unknown)! Stop the chain of command and display warning message to select a Call Result!");
                    // The flag goes into the shared parameters dictionary, so the code that runs
                    // the chain can tell why it stopped.
                    parameters["MandatoryCallResultMissingError"] = true;

                    // ==> Expand the DC view
                    IEventAggregator eventAggregator = container.Resolve<IEventAggregator>();
                    eventAggregator.GetEvent<DispositionCodeEvent>().Publish(new DispositionCodeAlert()
                    {
                        ExpandView = true,
                        InteractionId = interaction.InteractionId
                    });

                    // The warning is raised for the interaction's case and takes the translated
                    // call result label as its message parameter.
                    eventAggregator.GetEvent<AlertEvent>().Publish(new AlertWarning(interaction.CaseId)
                    {
                        Id = "Warning.DispositionCode.IsMandatory",
                        Target = "Text",
                        Parameters = new object[] { 
                            LanguageDictionary.Current.Translate<string>("Outbound.DispositionView.CallResult", "Content"), 
                        }
                    });

                    // <== Expand the DC view

                    return true;
                }
            }
            return false;
		}
	}
}
