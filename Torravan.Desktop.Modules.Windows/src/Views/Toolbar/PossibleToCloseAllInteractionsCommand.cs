/*
 * Asks every open interaction whether it may be closed and reports the combined answer in
 * parameters["Result"]. The interactions of all cases are gathered into one list without
 * duplicates. For each one with a bundle id, the PossibleToCloseInteractionCommand chain of its
 * type is run. The first chain that reports Result false sets the caller's Result to false and
 * returns true, and later interactions are not asked. Otherwise Result is set to true and the
 * command returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;

using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure;

using Torravan.Desktop.Modules.Windows.Interactions;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar
{
    [ElementOfCommand(parameters = "")]
    internal class PossibleToCloseAllInteractionsCommand : IElementOfCommand
    {
        protected readonly IUnityContainer container;
        protected ILogger log;
        protected readonly IInteractionManager interactionManager;
        protected readonly ICommandManager commandManager;

        public PossibleToCloseAllInteractionsCommand(IUnityContainer container, 
                                     IInteractionManager interactionManager, ICommandManager commandManager)
        {
            this.container = container;
            this.log = container.Resolve<ILogger>();
            this.log = this.log.CreateChildLogger("PossibleToCloseAllInteractionsCommand");
            this.interactionManager = interactionManager;
            this.commandManager = commandManager;
        }

        public virtual string Name { get; set; }

        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("PossibleToCloseAllInteractionsCommand");

            // When there are no cases, the loop is skipped and Result becomes true.
            if (interactionManager != null && interactionManager.Cases != null && interactionManager.Cases.Count > 0)
            {
                List<IInteraction> listInteraction = new List<IInteraction>();
                foreach (ICase icase in interactionManager.Cases)
                {
                    if (icase.Interactions != null && icase.Interactions.Count > 0)
                    {
                        foreach (IInteraction interaction in icase.Interactions)
                        {
                            if (!listInteraction.Contains(interaction))
                            {
                                listInteraction.Add(interaction);
                            }
                        }
                    }
                }
               if ( listInteraction != null && listInteraction.Count > 0) {
                    foreach (IInteraction interaction in listInteraction)
                    {
                        // Interactions that are null or have no BundleId are not asked. They never
                        // block the answer.
                        if (interaction != null && !String.IsNullOrEmpty(interaction.BundleId))
                        {
                            try
                            {
                                IInteractionControlExtension element = container.Resolve<IInteractionControlExtension>(interaction.Type);
                                // A type without a configured check command, or whose chain is not
                                // found, is treated as closable.
                                if (!String.IsNullOrEmpty(element.PossibleToCloseInteractionCommand)) {
                                    IChainOfCommand chain = commandManager.GetChainOfCommandByName(element.PossibleToCloseInteractionCommand);
                                    if (chain != null)
                                    {
                                        // Each check runs on a copy of the parameters, so the
                                        // CommandParameter and the chain's own Result do not
                                        // overwrite the caller's entries.
                                        Dictionary<string, object> chainParams = new Dictionary<string, object>(parameters);
                                        chainParams["CommandParameter"] = interaction;
                                        chain.Execute(chainParams);
                                        bool? tryValue = chainParams.TryGetValue("Result") as bool?;
                                        if (tryValue != null && (bool)tryValue == false)
                                        {
                                            // The refusal is written into the caller's dictionary,
                                            // where the caller reads it back after running this
                                            // chain.
                                            parameters["Result"] = false;
                                            return true;
                                        }
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                log.Error("PossibleToCloseAllInteractionsCommand Type:'" + interaction.Type + "', Exception", e);
                                // A failure while resolving or running the check is logged, that
                                // interaction is closed directly, and checking moves on to the
                                // next one.
                                interactionManager.CloseInteraction(interaction.InteractionId);
                            }
                        }
                    }
               }
            }

            // Result is written as true even when nothing was checked, so callers always find an
            // explicit value.
            parameters["Result"] = true;
            return false;
        }
    }
}
