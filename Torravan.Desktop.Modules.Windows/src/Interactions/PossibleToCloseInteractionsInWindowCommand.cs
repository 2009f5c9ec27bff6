/*
 * Checks whether every distinct interaction in the window's cases may be closed, using the
 * possible-to-close chain named by each interaction type's control extension. Each chain receives
 * a copy of the caller's parameters with the interaction as "CommandParameter". The first explicit
 * false "Result" stops the check. Unlike PossibleToCloseInteractionWindowCommand, it neither
 * hard-codes type names nor stores the list for later use.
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
    internal class PossibleToCloseInteractionsInWindowCommand : IElementOfCommand
    {
#region Members

        protected readonly IUnityContainer container;
        protected ILogger log;

        #endregion

        #region Constructor

        public PossibleToCloseInteractionsInWindowCommand(IUnityContainer container)
        {
            this.container = container;
            log = container.Resolve<ILogger>();
            // The child logger name differs from the class name, so its entries appear under
            // "PossibleToCloseInteractionsInWindow".
            log = log.CreateChildLogger("PossibleToCloseInteractionsInWindow");
        }

        #endregion

        #region IChainElement implementation

        public virtual string Name { get; set; }

        #endregion

        #region IElementOfCommand implementation

        /// <summary>
        /// Returns true when some interaction cannot be closed and false otherwise. It also returns
        /// false when the window, its model or its case map is null or empty, and it never writes
        /// "Result" into the caller's parameters.
        /// </summary>
        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("PossibleToCloseInteractionsInWindowCommand");
            // Both services are resolved before the window is checked, so this happens even when
            // there is nothing to check.
            IInteractionManager interactionManager = container.Resolve<IInteractionManager>();
            ICommandManager commandManager = container.Resolve<ICommandManager>();
            IInteractionsWindow interactionsWindow = parameters.TryGetValue("CommandParameter") as IInteractionsWindow;
            if (interactionsWindow != null && interactionsWindow.Model != null && interactionsWindow.Model.CaseControllerByCaseId.Count > 0)
            {
                List<IInteraction> interactionsToClose = new List<IInteraction>();
                foreach (string caseId in interactionsWindow.Model.CaseControllerByCaseId.Keys)
                {
                    ICase caseController = interactionManager.GetCaseById(caseId);
                    if (caseController != null && caseController.Interactions != null && caseController.Interactions.Count > 0)
                    {
                        foreach (IInteraction interaction in caseController.Interactions)
                        {
                            // Contains uses the interaction's equality, so an interaction listed
                            // under more than one case is checked once.
                            if(!interactionsToClose.Contains(interaction))
                            {
                                interactionsToClose.Add(interaction);
                            }
                        }
                    }
                }

                if(interactionsToClose != null && interactionsToClose.Count > 0)
                {
                    foreach (IInteraction interaction in interactionsToClose)
                    {
                        try
                        {
                            IInteractionControlExtension interactionExtension = container.Resolve<IInteractionControlExtension>(interaction.Type);

                            // An interaction whose extension names no chain, or names one the
                            // command manager does not return, passes without a check.
                            if(!string.IsNullOrEmpty(interactionExtension.PossibleToCloseInteractionCommand))
                            {
                                IChainOfCommand chainPossibleToCloseInteraction = commandManager.GetChainOfCommandByName(interactionExtension.PossibleToCloseInteractionCommand);
                                if(chainPossibleToCloseInteraction != null)
                                {
                                    // Copying the whole dictionary lets the chain see every caller
                                    // parameter, while the "Result" it writes stays in the copy.
                                    Dictionary<string, object> commandParameters = new Dictionary<string, object>(parameters);
                                    commandParameters["CommandParameter"] = interaction;
                                    chainPossibleToCloseInteraction.Execute(commandParameters);

                                    bool? result = commandParameters.TryGetValue("Result") as bool?;
                                    // Only an explicit false stops the check; a missing or
                                    // non-bool "Result" counts as a pass.
                                    if (result != null && result.HasValue)
                                    {
                                        if (!result.Value)
                                        {
                                            return true;
                                        }
                                    }
                                }                             
                            }
                        }
                        catch (Exception exc)
                        {
                            // An exception while resolving the extension or running the chain is
                            // logged, and that interaction is treated as closable while the loop
                            // moves on.
                            log.Error("PossibleToCloseInteractionsInWindowCommand Type:'" + interaction.Type + "', Exception" ,exc);
                        }
                    }
                }
            }
            return false;
        }

        #endregion
    }
}
