using System.Collections.Generic;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Enterprise.Core;
using Torravan.Desktop.Infrastructure.Events;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;
using System.Linq;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    /// <summary>
    /// Chain-of-command step that blocks a new reply while another outbound draft for the same
    /// parent message is already open.
    /// </summary>
    [ElementOfCommand(parameters = "ParentId: System.String")]
    class NoDraftWithSameParentOpenedIdEmailCommand : InteractionEmailCommand
    {
        public NoDraftWithSameParentOpenedIdEmailCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Returns true to halt the chain of command,
        /// false to continue with the next item in the chain of command.
        /// </summary>
        /// <param name="progressUpdater">
        /// The Item allows you to report of progress of your command.
        /// Remember that when a command is executed Asynchronously a animated 
        /// wheel shows up in the interaction item to give visual feedback to the user that 
        /// indicates the progress being made.
        /// </param>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("NoDraftWithSameParentOpenedIdEmailCommand");
            // The flag is compared case-sensitively here, so only the exact string "true" skips
            // the check; the move-to-workbin command lowercases it first.
            string isCreatedFromResendActionString = parameters.TryGetValue("IsCreatedFromResendAction") as string;
            if ((isCreatedFromResendActionString != null) && (isCreatedFromResendActionString.Equals("true")))
            {
                log.DebugFormat("NoChildrenOpenedIdEmailCommand: selected interaction is an email created from Resend Action : Do not check for other draft with same parent!");
                // continue with next actions in the chain
                return false;
            }
            // With no parent id there is nothing to compare drafts against, so the chain continues
            // instead of halting.
            string parentEmailId = parameters.TryGetValue("ParentId") as string;
            if (string.IsNullOrEmpty(parentEmailId))
            {
                log.Debug("NoDraftWithSameParentOpenedIdEmailCommand : parentEmailId in ParentId is null or empty... no parent to check ");
                // continue with next actions in the chain
                return false;
            }
            string warningMessageTarget = parameters.TryGetValue("WarningMessageTarget") as string;
            // Without a target for the warning the check is skipped entirely and the chain
            // continues, even if a matching draft is open.
            if (string.IsNullOrEmpty(warningMessageTarget))
            {
                log.Debug("NoDraftWithSameParentOpenedIdEmailCommand : WarningMessageTarget is null or empty... no need to check it ");
                // continue with next actions in the chain
                return false;
            }           
            IInteractionManager interactionManager = container.Resolve<IInteractionManager>();
            if (interactionManager != null)
            {
                // foreach interactions
                foreach (var interactionItem in interactionManager.Interactions.ToArray())
                {
                    IInteractionOutboundEmail outboundEmailItem = interactionItem as IInteractionOutboundEmail;
                    // A draft matches only when its current enterprise interaction carries a
                    // non-empty parent id equal to the requested one; drafts made by Resend never
                    // block.
                    if ((outboundEmailItem != null) && (outboundEmailItem.EntrepriseEmailInteractionCurrent != null)
                        && !string.IsNullOrEmpty(outboundEmailItem.EntrepriseEmailInteractionCurrent.ParentID)
                        && outboundEmailItem.EntrepriseEmailInteractionCurrent.ParentID == parentEmailId
                        && !outboundEmailItem.IsCreatedFromResendAction()
                        )
                    {
                        log.Debug("[.Email.] NoDraftWithSameParentOpenedIdEmailCommand : opened draft with same parent found... do not launch next actions in the chain");
                        // Show a warning message

                        string messageFormatted = LanguageDictionary.Current.TranslateFormat("Warning.EmailActionNotPossible.DraftWithSameParentIsOpened", "Text");
                        // In a multi-interaction context the failure message is recorded there;
                        // the alert is published only when no such context took it.
                        if (!MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(container, parameters, messageFormatted))
                        {
                            // The alert uses the same localization key as the formatted message,
                            // aimed at the target given in the parameters.
                            container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
                                           new AlertWarning(warningMessageTarget)
                                           {
                                               Id = "Warning.EmailActionNotPossible.DraftWithSameParentIsOpened",
                                               Target = "Text",
                                               Parameters = new object[0]
                                           });
                        }

                        // halt chain of commands
                        return true;
                    }
                }
            }
            // continue with next actions in the chain
            return false;
        }
    }
}
