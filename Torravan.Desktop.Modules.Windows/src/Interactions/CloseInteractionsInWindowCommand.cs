/*
 * Closes every interaction held by the cases of a window, taken from the "CommandParameter" entry
 * of a shared parameter dictionary. It gathers the interactions of each case that the window's
 * model lists, then resolves the type's IInteractionControlExtension from the container for each
 * one. It closes the interaction through the type's configured close chain, or directly through
 * the interaction manager. Each close chain runs on a copy of the caller's parameters with the
 * interaction as its CommandParameter, and selected outputs are copied back. The return value
 * tells the chain runner whether to stop, which is true only when a close chain writes an explicit
 * false "Result".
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
    /// <summary>
    /// Chain step that closes every interaction in the window's cases, through each type's own
    /// close chain or straight through the interaction manager.
    /// </summary>
    [ElementOfCommandAttribute(parameters = "CommandParameter: Torravan.Desktop.Modules.Windows.Interactions.IInteractionsWindow")]
    internal class CloseInteractionsInWindowCommand : IElementOfCommand
    {
#region Members

        /// <summary>
        /// The container supplies the managers, and on each call it supplies the per-type extension
        /// by registration name.
        /// </summary>
        protected readonly IUnityContainer container;
        protected ILogger log;

        #endregion

        #region Constructor

        public CloseInteractionsInWindowCommand(IUnityContainer container)
        {
            this.container = container;
            log = container.Resolve<ILogger>();
            // The child logger is named "CloseInteractionsInWindow", without the "Command" suffix
            // that the log messages carry.
            log = log.CreateChildLogger("CloseInteractionsInWindow");
        }

        #endregion

        #region IChainElement implementation

        public virtual string Name { get; set; }

        #endregion

        #region IElementOfCommand implementation

        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("CloseInteractionsInWindowCommand");
            // Both managers are resolved before the parameter is checked and outside any try, so
            // this happens on every call.
            IInteractionManager interactionManager = container.Resolve<IInteractionManager>();
            ICommandManager commandManager = container.Resolve<ICommandManager>();
            IInteractionsWindow interactionsWindow = parameters.TryGetValue("CommandParameter") as IInteractionsWindow;
            // Nothing is closed when the parameter is missing, is not a window, has no model, or
            // its model holds no cases. The step then returns false and the chain goes on.
            if (interactionsWindow != null && interactionsWindow.Model != null && interactionsWindow.Model.CaseControllerByCaseId.Count > 0)
            {
                List<IInteraction> interactionsToClose = new List<IInteraction>();
                // Keys are walked in dictionary order. For example, case A with i1, i2 and case B
                // with i2, i3 give the list i1, i2, i3.
                foreach (string caseId in interactionsWindow.Model.CaseControllerByCaseId.Keys)
                {
                    // A case id that GetCaseById cannot find gives null and is skipped, as is a
                    // case whose interaction list is null or empty.
                    ICase caseController = interactionManager.GetCaseById(caseId);
                    if (caseController != null && caseController.Interactions != null && caseController.Interactions.Count > 0)
                    {
                        foreach (IInteraction interaction in caseController.Interactions)
                        {
                            // Removes duplicates across cases, so an interaction is closed only
                            // once.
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
                            // The interaction type is the registration name. If this or any later
                            // call throws, the catch below logs the error and closes the
                            // interaction directly.
                            IInteractionControlExtension interactionExtension = container.Resolve<IInteractionControlExtension>(interaction.Type);

                            // With a close chain configured, the chain does the closing itself.
                            // The continue below then skips the direct CloseInteraction call, even
                            // when the chain name cannot be resolved.
                            if(!string.IsNullOrEmpty(interactionExtension.CloseInteractionCommand))
                            {
                                IChainOfCommand chainCloseInteraction = commandManager.GetChainOfCommandByName(interactionExtension.CloseInteractionCommand);
                                if (chainCloseInteraction != null)
                                {
                                    // The copy lets the chain see every entry the caller passed,
                                    // while the chain's own "Result" stays in the copy and does
                                    // not reach the caller.
                                    Dictionary<string, object> commandParameters = new Dictionary<string, object>(parameters);
                                    commandParameters["CommandParameter"] = interaction;
                                    chainCloseInteraction.Execute(commandParameters);

                                    // Rescheduling outcomes are copied up to the caller. If
                                    // several interactions produce one, the first value wins and
                                    // later ones are dropped.
                                    if (commandParameters.ContainsKey("RescheduledRecord") && !parameters.ContainsKey("RescheduledRecord"))
                                    {
                                        parameters.Add("RescheduledRecord", commandParameters["RescheduledRecord"]);
                                    }

                                    // Only these three keys are copied back. Any other entry the
                                    // chain writes, such as "RescheduledRecordTimeout", is dropped
                                    // with the copy.
                                    if (commandParameters.ContainsKey("RescheduledRecordError") && !parameters.ContainsKey("RescheduledRecordError"))
                                    {
                                        parameters.Add("RescheduledRecordError", commandParameters["RescheduledRecordError"]);
                                    }

                                    if (commandParameters.ContainsKey("MandatoryCallResultMissingError") && !parameters.ContainsKey("MandatoryCallResultMissingError"))
                                    {
                                        parameters.Add("MandatoryCallResultMissingError", commandParameters["MandatoryCallResultMissingError"]);
                                    }

                                    // A non-boolean value gives null through the as cast and, like
                                    // true, lets the loop go on to the next interaction.
                                    bool? result = commandParameters.TryGetValue("Result") as bool?;

                                    if (result != null && result.HasValue)
                                    {
                                        // An explicit false from a close chain stops the loop.
                                        // Later interactions stay open and the step returns true
                                        // to end the outer chain.
                                        if (!result.Value)
                                        {
                                            return true;
                                        }
                                    }
                                }
                                continue;
                            }

                            // Reached only when the type has no close chain configured.
                            interactionManager.CloseInteraction(interaction.InteractionId);
                        }
                        catch (Exception exc)
                        {
                            log.Error("CloseInteractionsInWindowCommand Type:'" + interaction.Type + "', Exception", exc);
                            // A failing interaction is still closed directly, the exception is not
                            // rethrown, and the loop goes on with the next interaction.
                            interactionManager.CloseInteraction(interaction.InteractionId);
                        }
                    }
                }
            }
            // Reached when every collected interaction was handled or nothing needed closing.
            // False lets the outer chain go on.
            return false;
        }

        #endregion
    }
}
