/*
 * Checks whether a disposition code that is mandatory for a transfer or forward action is still
 * unset on an email interaction. When it is, the command asks the interaction's disposition-code
 * view to expand, raises a warning on the case naming the code's label, and returns true. Every
 * other case returns false, including a missing email parameter and a failed connection check,
 * which are logged at debug level only. The action under test comes from the ActionTarget
 * parameter.
 */
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView.DispositionCodeView;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Core.Model.Configuration;
using Microsoft.Practices.Composite.Events;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    /// <summary>
    /// PossibleToCloseEmailAfterFinalActionCommand : PossibleToClose the Email UI interaction
    /// </summary>
    [ElementOfCommand(parameters = "CommandParameter: CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email.IInteractionEmail")]
    class PossibleToCloseEmailAfterFinalActionCommand : InteractionEmailCommand
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="PossibleToCloseEmailAfterFinalActionCommand"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public PossibleToCloseEmailAfterFinalActionCommand(IUnityContainer container) : base(container) { }

        /// <summary>
        /// Executes PossibleToCloseEmailAfterFinalActionCommand.
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="progressUpdater"></param>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("PossibleToCloseEmailAfterFinalActionCommand");

            IInteractionEmail contextEmailMonitored = parameters.TryGetValue("CommandParameter") as IInteractionEmail;

            // Unlike PossibleToCloseEmailCommand, a missing email here yields false, the same
            // value as a passing check. A failed connection check below also yields false.
            if (contextEmailMonitored == null)
            {
                log.Debug("PossibleToCloseEmailAfterFinalActionCommand, no IInteractionEmail found in CommandParameter");
                return false;
            }

            if (!IsUcsConnectionOpened("PossibleToCloseEmailAfterFinalActionCommand", contextEmailMonitored))
            {
                log.Debug("PossibleToCloseEmailAfterFinalActionCommand, UcsConnection is NOT Opened ");
                return false;
            }

            if (contextEmailMonitored.DispositionCode != null)
            {
                // The direct cast unboxes the parameter, so ActionTarget must be present and hold
                // an ActionTarget whenever a disposition code exists. It is read only on this
                // path.
                ActionTarget actionTarget = (ActionTarget)parameters.TryGetValue("ActionTarget");
                // Only two pairings demand a value: a one-step transfer with
                // IsMandatoryOnTransferEmailAction, and Forward with
                // IsMandatoryOnForwardEmailAction. For example, a Forward on a code marked
                // mandatory only for transfer passes. Any other action target passes regardless of
                // the flags, and the general IsMandatory flag is not consulted.
                if ((actionTarget == ActionTarget.OneStepTransferDialer
                     && contextEmailMonitored.DispositionCode.IsMandatoryOnTransferEmailAction)
                    || (actionTarget == ActionTarget.Forward
                        && contextEmailMonitored.DispositionCode.IsMandatoryOnForwardEmailAction))
                {
                    if (contextEmailMonitored.DispositionCode.SelectedDispositionCodeValue == null)
                    {
                        container.Resolve<IEventAggregator>().GetEvent<DispositionCodeEvent>().Publish(
                            new DispositionCodeAlert
                                {
                                    ExpandView = true,
                                    InteractionId = contextEmailMonitored.InteractionId
                                });

                        // The code's label is passed as the single format argument of
                        // Warning.DispositionCode.IsMandatory.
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
            }

            return false;
        }
    }
}
