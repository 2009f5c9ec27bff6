/*
 * Checks whether every interaction in an interactions window may be closed. For each interaction
 * of every case the window holds, it runs a per-type "IsPossibleToClose" chain. The collected
 * interactions are also stored under "InteractionsToClose", the key CloseInteractionWindowCommand
 * reads to close them. The first interaction whose chain reports a "Result" of false ends the
 * check.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView.DispositionCodeView;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Desktop.Modules.Core.Configuration;
using Torravan.Platform.Commons.Logging;
using System.Windows;

using Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView;

using CaseView = Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView;


using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using System.Reflection.Emit;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
    [ElementOfCommandAttribute(parameters = "CommandParameter: Torravan.Desktop.Modules.Windows.Interactions.IInteractionsWindow")]
    internal class PossibleToCloseInteractionWindowCommand : IElementOfCommand
    {
#region Members

        protected readonly IUnityContainer container;
        protected ILogger log;

        #endregion

        #region Constructor

        public PossibleToCloseInteractionWindowCommand(IUnityContainer container)
        {
            this.container = container;
            log = container.Resolve<ILogger>();
            log = log.CreateChildLogger("PossibleToCloseInteractionWindowCommand");
        }

        #endregion

        #region IChainElement implementation

        public virtual string Name { get; set; }

        #endregion

        #region IElementOfCommand implementation

        /// <summary>
        /// Returns true as soon as one interaction cannot be closed and false otherwise; it never
        /// writes "Result" into the caller's parameters.
        /// </summary>
        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("PossibleToCloseInteractionWindowCommand");
            IInteractionsWindow interactionsWindow = parameters.TryGetValue("CommandParameter") as IInteractionsWindow;
            if (interactionsWindow != null && interactionsWindow.Model != null)
            {
                IInteractionManager interactionManager = container.Resolve<IInteractionManager>();
                ICommandManager commandManager = container.Resolve<ICommandManager>();
                // Verify interactions in window
                List<IInteraction> interactionsToClose = new List<IInteraction>();
                // Only the case ids come from the window model; each case is fetched from the
                // interaction manager, and ids it returns null for are skipped. Interactions are
                // not deduplicated.
                if (interactionsWindow.Model.CaseControllerByCaseId.Count > 0)
                {
                    foreach (string caseId in interactionsWindow.Model.CaseControllerByCaseId.Keys)
                    {
                        ICase caseController = interactionManager.GetCaseById(caseId);
                        if (caseController != null)
                        {
                            interactionsToClose.AddRange(caseController.Interactions);
                        }
                    }
                }
                // The list is stored before any check runs, so it is present even when a check
                // fails. Add throws ArgumentException if the key already exists, so the dictionary
                // must not already hold it.
                parameters.Add("InteractionsToClose", interactionsToClose);
                foreach (IInteraction interaction in interactionsToClose)
                {
                    // Each chain gets a fresh dictionary holding only the interaction, so none of
                    // the caller's other parameters reach it.
                    Dictionary<string, object> commandParameters = new Dictionary<string, object> { { "CommandParameter", interaction } };
                    if (interaction.Type == "InteractionVoice")
                    {
                        IChainOfCommand chainPossibleToCloseInteractionVoice = commandManager.GetChainOfCommandByName("InteractionVoiceIsPossibleToClose");
                        chainPossibleToCloseInteractionVoice.Execute(commandParameters);
                    }
                    else if (interaction.Type == "InteractionIM")
                    {
                        IChainOfCommand chainPossibleToCloseInteractionIM = commandManager.GetChainOfCommandByName("InteractionIMIsPossibleToClose");
                        chainPossibleToCloseInteractionIM.Execute(commandParameters);
                    }
                    else if (interaction.Type == "InteractionChat")
                    {
                        IChainOfCommand chainPossibleToCloseInteractionChat = commandManager.GetChainOfCommandByName("InteractionChatIsPossibleToClose");
                        chainPossibleToCloseInteractionChat.Execute(commandParameters);
                    }
                    else if (interaction.Type == "InteractionInboundEmail" || interaction.Type == "InteractionOutboundEmail")
                    {
                        IChainOfCommand chainPossibleToCloseInteractionEmail = commandManager.GetChainOfCommandByName("InteractionEmailIsPossibleToClose");
                        chainPossibleToCloseInteractionEmail.Execute(commandParameters);
                    }
                    
                    // A missing or non-bool "Result" counts as true, so types with no branch above
                    // always pass.
                    bool? result = commandParameters.TryGetValue("Result") as bool?;
                    if (!(result ?? true))
                    {
                        // Interactions after the rejected one are left unchecked.
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion
    }
}
