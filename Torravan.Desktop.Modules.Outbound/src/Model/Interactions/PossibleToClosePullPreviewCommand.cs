/*
 * Decides whether a pull preview interaction may be closed and writes the answer to
 * parameters["Result"]. It looks up the preview's bundle. If the bundle is missing or holds fewer
 * than two interactions, closing is refused: Result becomes false, a warning alert is published
 * for the preview's case, and the step returns true. If the parameter is not a pull preview or has
 * no bundle id, Result is left unwritten and false is returned.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Outbound.Windows.OutboundRecord;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Services;
using Torravan.Desktop.Modules.Outbound.Model;

namespace Torravan.Desktop.Modules.Outbound.Model.Interactions
{
    class PossibleToClosePullPreviewCommand : OutboundCommand
    {
        public PossibleToClosePullPreviewCommand(IUnityContainer container) 
            : base(container) { }

        #region ICommand Members
        public override string Name
        {
            get { return "PossibleToClosePullPreviewCommand"; }
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("PossibleToClosePullPreviewCommand.Execute");
            try
            {
                IInteractionPullPreview interaction = parameters.TryGetValue("CommandParameter") as IInteractionPullPreview;
                // Without a bundle id, "Result" keeps whatever an earlier step stored, or stays
                // absent.
                if (interaction != null && !string.IsNullOrEmpty(interaction.BundleId))
                {
                    // get interaction manager 
                    IInteractionManager interactionManager = container.Resolve<IInteractionManager>();
                    // The bundle decides the answer: it must hold at least one interaction besides
                    // the preview itself.
                    IInteractionsBundle bundle = interactionManager.GetBundleById(interaction.BundleId);

                    // get other pull previews and interactions
                    if (bundle == null || bundle.Interactions == null || bundle.Interactions.Count < 2)
                    {
                        // Result is written before the alert is published. If publishing throws,
                        // the step returns true from the catch block and Result is still false.
                        parameters["Result"] = false;

                        // Forbid close += display alert
                        IEventAggregator ea = container.Resolve<IEventAggregator>();
                        // Section ties the warning to the preview's case. Parameters is empty, so
                        // the alert text takes no arguments.
                        ea.GetEvent<AlertEvent>().Publish(
                            new Alert { 
                                Section = interaction.CaseId, 
                                Severity = SeverityType.Warning, 
                                Id = "Outbound.PreviewOutbound.TreatmentBeforeClose", 
                                Target = "Text",
                                Parameters = new object[0] });
                        
                        return true;
                    }
                    // Closing is allowed, and false lets the chain continue.
                    parameters["Result"] = true;
                    return false;
                }
                return false;
            }
            catch (Exception exception)
            {
                log.Error("PossibleToClosePullPreviewCommand.Execute Exception.", exception);
                // On an exception, Result may be unwritten or false, depending on where it
                // occurred.
                return true;
            }
        }
        #endregion
    }
}
