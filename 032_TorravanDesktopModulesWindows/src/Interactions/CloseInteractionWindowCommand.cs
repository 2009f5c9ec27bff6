using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ConfigurationObjectModel;
using Torravan.Desktop.Infrastructure.Controls.Gadgets;
using Torravan.Desktop.Modules.Windows.Views.Interactions.ContactViewEdit;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Windows.Email;
using Torravan.Desktop.Modules.Windows.Interactions.ViewModel;
using Torravan.Enterprise.Commons.Threading;
using Torravan.Desktop.Modules.Core.Model.Sessions;
using Torravan.Desktop.Modules.Windows.Interactions.Customer.Model;
using Torravan.Desktop.Modules.Core.Model.Customers;
using Torravan.Desktop.Modules.Core.Model.Enums;
using Torravan.Desktop.Modules.Windows.Email.ViewModel;
using Torravan.Desktop.Modules.Windows.Commons.ViewModel;
using Torravan.Desktop.Modules.Windows.Email.View;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.DispositionCode;
using Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView.DispositionCodeView;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.PropertyNames;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Desktop.Infrastructure.Composite.Events;
using Torravan.Desktop.Modules.Core.Model.Accounts;
using Torravan.Desktop.Modules.Windows.AttachedData;
using Torravan.Desktop.Modules.Core.Configuration;
using Torravan.Desktop.Modules.Windows.Interaction;
using Torravan.Desktop.Modules.Windows.Providers.DispositionCode;
using Torravan.Platform.Commons.Logging;
using System.Windows;
using Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView.CasesView;

using Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView;

using CaseView = Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView;

using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionsView;

using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionsMdiView;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Desktop.Infrastructure.Controls.Toolbar;
using System.Reflection.Emit;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
    /// <summary>
    /// Chain step that closes the interactions collected by the possibility check, then marks the
    /// window as closing.
    /// </summary>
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

        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("CloseInteractionWindowCommand");
            IInteractionsWindow interactionsWindow = parameters.TryGetValue("CommandParameter") as IInteractionsWindow;
            if (interactionsWindow != null && interactionsWindow.Model != null)
            {
                // The list comes from the earlier step under "InteractionsToClose". If that step
                // did not run, nothing is closed and IsClosingWindow is left unchanged.
                List<IInteraction> interactionsToClose = parameters.TryGetValue("InteractionsToClose") as List<IInteraction>;
                if (interactionsToClose != null)
                {
                    ICommandManager commandManager = container.Resolve<ICommandManager>();
                    // Both chains are looked up once, before the loop. Only voice and IM
                    // interactions are closed here, and every other type is passed over.
                    IChainOfCommand closeInteractionVoiceChain = commandManager.GetChainOfCommandByName("InteractionVoiceClose");
                    IChainOfCommand closeInteractionIMChain = commandManager.GetChainOfCommandByName("InteractionIMClose");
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
                    // The flag is set even when the list is empty, as long as the list exists.
                    interactionsWindow.Model.IsClosingWindow = true;
                }
            }
            // Always returns false, so the chain goes on whatever the close chains did.
            return false;
        }

        #endregion
    }
}
