/*
 * Decides whether an SMS interaction may be closed and writes the answer to the Result parameter.
 * A non-idle interaction gets Result false, a warning alert in its case section, and a true
 * return. A missing interaction or an idle one gets Result true and a false return.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms
{
    /// <summary>
    /// Interaction can be closed if it is idle
    /// </summary>
    [ElementOfCommand(parameters =
        "CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms.IInteractionSms")]
    internal class InteractionSmsPossibleToCloseCommand : InteractionSmsCommand
    {
        public InteractionSmsPossibleToCloseCommand(IUnityContainer container)
            : base(container)
        {

        }

        // CommandParameter: IInteractionSms
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            _log.Info("InteractionSmsPossibleToCloseCommand");

            var interaction = parameters.TryGetValue("CommandParameter") as IInteractionSms;
            if (interaction != null)
                {
                var eventAggregator = container.Resolve<IEventAggregator>();

                // The interaction counts as idle when it has no current enterprise interaction or
                // when IsNonIdle returns false for it; for example, a null
                // EntrepriseInteractionCurrent yields idle.
                bool isTheInteractionIdle = !(interaction.EntrepriseInteractionCurrent != null && interaction.EntrepriseInteractionCurrent.IsNonIdle());
                // if it is not idle,then it is impossible to mark as done.
                if (!isTheInteractionIdle)
                {
                    parameters["Result"] = false;
                    // The alert's Section is the interaction's CaseId and its text comes from the
                    // CannotMarkDoneCauseInteractionNonIdle resource with no parameters.
                    eventAggregator.GetEvent<AlertEvent>().Publish(new Alert
                    {
                        Section = interaction.CaseId,
                        Severity = SeverityType.Warning,
                        Id = "Windows.Warning.CannotMarkDoneCauseInteractionNonIdle",
                        Target = "Text",
                        Parameters = new object[0]
                    });
                    return true;
                }
            }

            // Reached when the parameter is missing or not an IInteractionSms, as well as when the
            // interaction is idle.
            parameters["Result"] = true;
            return false;
        }
    }
}
