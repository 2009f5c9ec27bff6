/*
 * Closes the voice and IM interactions listed under "InteractionsToClose" by running the
 * "InteractionVoiceClose" or "InteractionIMClose" chain for each, then marks the window model as
 * closing. That list is added by PossibleToCloseInteractionWindowCommand, so that check must run
 * first on the same parameters dictionary. Without the key nothing is closed and the flag is not
 * set.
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
    internal class CloseInteractionWindowCommand : IElementOfCommand
    {
#region Members

        protected readonly IUnityContainer container;
        protected ILogger log;

        #endregion

        #region Constructor

        public CloseInteractionWindowCommand(IUnityContainer container)
        {
            this.container = container;
            log = container.Resolve<ILogger>();
            log = log.CreateChildLogger("CloseInteractionWindowCommand");
        }

        #endregion

        #region IChainElement implementation

        public virtual string Name { get; set; }

        #endregion

        #region IElementOfCommand implementation

        /// <summary>
        /// Always returns false and never writes "Result"; nothing happens when the window or its
        /// model is null.
        /// </summary>
        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("CloseInteractionWindowCommand");
            IInteractionsWindow interactionsWindow = parameters.TryGetValue("CommandParameter") as IInteractionsWindow;
            if (interactionsWindow != null && interactionsWindow.Model != null)
            {
                List<IInteraction> interactionsToClose = parameters.TryGetValue("InteractionsToClose") as List<IInteraction>;
                if (interactionsToClose != null)
                {
                    ICommandManager commandManager = container.Resolve<ICommandManager>();
                    // Both chains are looked up once before the loop, whether or not the list
                    // holds an interaction of that type.
                    IChainOfCommand closeInteractionVoiceChain = commandManager.GetChainOfCommandByName("InteractionVoiceClose");
                    IChainOfCommand closeInteractionIMChain = commandManager.GetChainOfCommandByName("InteractionIMClose");
                    // Interactions of any other type, such as chat or email, are not dispatched
                    // here.
                    foreach (IInteraction interaction in interactionsToClose)
                    {
                        if (interaction.Type == "InteractionVoice")
                        {
                            closeInteractionVoiceChain.Execute(interaction);
                        }
                        else if (interaction.Type == "InteractionIM")
                        {
                            closeInteractionIMChain.Execute(interaction);
                        }
                    }
                    // Set only after the loop has dispatched every listed interaction, and also
                    // when the list is empty.
                    interactionsWindow.Model.IsClosingWindow = true;
                }
            }
            return false;
        }

        #endregion
    }
}
