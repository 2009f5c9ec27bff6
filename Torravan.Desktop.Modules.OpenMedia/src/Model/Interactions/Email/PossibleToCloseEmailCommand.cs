/*
 * Decides whether an email interaction may be closed. It returns true when the interaction's
 * disposition code is marked IsMandatory and no value is selected; before returning, it publishes
 * a request to expand the interaction's disposition-code view and a warning on the case carrying
 * the code's label. A missing email parameter, logged as an error, and a failed connection check
 * also return true. Otherwise the result is false.
 */
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView.DispositionCodeView;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Core.Model.Configuration;
using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.Modules.Core.Model.BusinessAttributes;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    /// <summary>
    /// PossibleToCloseEmailCommand : PossibleToClose the Email UI interaction
    /// </summary>
    [ElementOfCommand(parameters = "CommandParameter: CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email.IInteractionEmail")]
    class PossibleToCloseEmailCommand : InteractionEmailCommand
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="PossibleToCloseEmailCommand"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public PossibleToCloseEmailCommand(IUnityContainer container) : base(container) { }

        /// <summary>
        /// Executes PossibleToCloseEmailCommand.
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="progressUpdater"></param>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("PossibleToCloseEmailCommand");

            IInteractionEmail contextEmailMonitored = parameters.TryGetValue("CommandParameter") as IInteractionEmail;

            if (contextEmailMonitored == null)
            {
                log.Error("PossibleToCloseEmailCommand, no IInteractionEmail found in CommandParameter");
                return true;
            }

            if (!IsUcsConnectionOpened("PossibleToCloseEmailCommand", contextEmailMonitored))
            {
                return true;
            }

            // With no disposition code, or one not marked IsMandatory, the command returns false
            // whatever is selected. This check does not depend on the action being performed,
            // unlike the after-final-action variant.
            if (contextEmailMonitored.DispositionCode != null
                && contextEmailMonitored.DispositionCode.IsMandatory)
            {
                if (contextEmailMonitored.DispositionCode.SelectedDispositionCodeValue == null)
                {
                    // The expand request addresses the view by InteractionId, while the warning
                    // below addresses the case by CaseId.
                    container.Resolve<IEventAggregator>().GetEvent<DispositionCodeEvent>().Publish(
                        new DispositionCodeAlert
                            {
                                ExpandView = true,
                                InteractionId = contextEmailMonitored.InteractionId
                            });

                    container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
                        new AlertWarning(contextEmailMonitored.CaseId)
                        {
                            Id = "Warning.DispositionCode.IsMandatory",
                            Target = "Text",
                            Parameters = new object[] { contextEmailMonitored.DispositionCode.Label }
                        });

                    return true;

                }
            }

            return false;
        }
    }


}
