/*
 * Closes every open interaction as part of an application logout. It first gathers the
 * interactions of all cases into one list, dropping any interaction that appears in more than one
 * case. Each interaction with a bundle id is then closed through the close chain registered for
 * its type. If no close command is configured for that type, the interaction manager closes it
 * directly. The first chain that reports Result false stops the loop, and the command returns
 * true. The remaining interactions are left open.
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
using Torravan.Desktop.Modules.Windows.Event;
using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.Modules.Core;
using System.Windows.Markup;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar
{
    [ElementOfCommand(parameters = "")]
    internal class CloseAllInteractionsCommand : IElementOfCommand
    {
        protected readonly IUnityContainer container;
        protected ILogger log;
        protected readonly IInteractionManager interactionManager;
        protected readonly ICommandManager commandManager;

        public CloseAllInteractionsCommand(IUnityContainer container, 
                                     IInteractionManager interactionManager, ICommandManager commandManager)
        {
            this.container = container;
            this.log = container.Resolve<ILogger>();
            this.log = this.log.CreateChildLogger("CloseAllInteractionsCommand");
            this.interactionManager = interactionManager;
            this.commandManager = commandManager;
        }

        public virtual string Name { get; set; }

        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("CloseAllInteractionsCommand");

            // With no manager, no case list or zero cases, the command skips straight to returning
            // false.
            if (interactionManager != null && interactionManager.Cases != null && interactionManager.Cases.Count > 0)
            {
                List<IInteraction> listInteraction = new List<IInteraction>();
                foreach (ICase icase in interactionManager.Cases)
                {
                    if (icase.Interactions != null && icase.Interactions.Count > 0)
                    {
                        foreach (IInteraction interaction in icase.Interactions)
                        {
                            // Contains uses the interaction's equality, so an interaction shared
                            // by two cases is closed only once.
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
                        // Null interactions and interactions with a null or empty BundleId are
                        // skipped silently and are never closed.
                        if (interaction != null && !String.IsNullOrEmpty(interaction.BundleId))
                        {
                            try
                            {
                                // The extension is a named registration keyed by the interaction's
                                // Type. A type with no registration throws here and ends up in the
                                // catch below.
                                IInteractionControlExtension element = container.Resolve<IInteractionControlExtension>(interaction.Type);
                                if (!String.IsNullOrEmpty(element.CloseInteractionCommand))
                                {
                                   
                                    IChainOfCommand chain = commandManager.GetChainOfCommandByName(element.CloseInteractionCommand);

                                    if (chain != null)
                                    {
                                        // Each interaction gets a copy of the caller's parameters.
                                        // The per-interaction CommandParameter, the
                                        // ApplicationLogout flag and any Result written by the
                                        // chain stay out of the caller's dictionary.
                                        Dictionary<string, object> chainParams = new Dictionary<string, object>(parameters);
                                        chainParams["CommandParameter"] = interaction;
                                        chainParams["ApplicationLogout"] = true;
                                        chain.Execute(chainParams);
                                        // A value that is not a bool yields null through the as
                                        // cast. Only an explicit false counts as a refusal.
                                        bool? tryValue = chainParams.TryGetValue("Result") as bool?;
                                        if (tryValue != null && (bool) tryValue == false)
                                        {
                                            return true;    
                                        }
                                    }
                                }
                                else
                                {
                                    // A type without a configured close command is closed directly
                                    // by id, without running any chain.
                                    interactionManager.CloseInteraction(interaction.InteractionId);
                                }

                            }
                            catch (Exception e)
                            {
                                log.Error("CloseAllInteractionsCommand Type:'" + interaction.Type + "', Exception", e);
                                // Any failure while resolving or running the chain still closes
                                // the interaction by id, so one bad type does not block the
                                // logout.
                                interactionManager.CloseInteraction(interaction.InteractionId);
                            }
                        }
                    }
               }
            }
            // False is returned both after every interaction was processed and when there was
            // nothing to close.
            return false;
        }
    }
}
