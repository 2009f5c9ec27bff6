/*
 * Three chain-of-command elements that handle quitting the application. The first decides whether
 * quitting may go ahead: it asks the other interactions' chain and the agent, and returns true to
 * refuse. The second logs off the agent's channels, and an option decides what to do if that
 * logoff fails. The third marks the application core as closing and shuts WPF down. The elements
 * share no fields. They communicate only through the parameters dictionary and objects resolved
 * from the Unity container.
 */
using System;
using System.Collections.Generic;


using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.Agents;

using System.Windows.Interop;
using Torravan.Platform.Commons.Logging;
using System.Windows;
using Tomers.WPF.Localization;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows.IWMessageBox;
using Torravan.Desktop.Modules.Windows.Interactions;
using System.Windows.Threading;
using System.Collections;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar
{
    [ElementOfCommand(parameters = "")]
    internal class PossibleToCloseApplicationCommand : IElementOfCommand
    {
        protected readonly IUnityContainer container;
        protected ILogger log;
        protected readonly IInteractionManager interactionManager;
        protected readonly ICommandManager commandManager;

        public PossibleToCloseApplicationCommand(IUnityContainer container, ICommandManager commandManager,
                                                 IInteractionManager interactionManager)
        {
            this.container = container;
            this.log = container.Resolve<ILogger>();
            this.log = this.log.CreateChildLogger("PossibleToCloseApplicationCommand");
            this.commandManager = commandManager;
            this.interactionManager = interactionManager;
        }

        public virtual string Name { get; set; }

        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("PossibleToCloseApplicationCommand");

            // IsThreadModal is true while a modal dialog runs on the UI thread. Returning true
            // then refuses the close without asking anything.
            if(ComponentDispatcher.IsThreadModal)
            {
                log.Info("PossibleToCloseApplicationCommand is interrupted - there is a modal window currently displayed");
                return true;
            }

            string question = "";
            bool result = false;
            bool hasInteractions = false;

            // This check only notes whether some case holds at least one interaction. It stops at
            // the first such case.
            if (interactionManager != null && interactionManager.Cases != null && interactionManager.Cases.Count > 0)
            {
                List<IInteraction> listInteraction = new List<IInteraction>();
                foreach (ICase icase in interactionManager.Cases)
                {
                    if (icase.Interactions != null && icase.Interactions.Count > 0)
                    {
                        hasInteractions = true;
                        break;
                    }

                }
            }

            if (hasInteractions)
            {
                // The caller's own dictionary is passed, not a copy. A Result written by the
                // chain's elements is therefore read back from parameters itself.
                IChainOfCommand chain = commandManager.GetChainOfCommandByName("PossibleToCloseAllInteractions");
                if (chain != null)
                {
                    chain.Execute(parameters);

                    bool? tryValue = parameters.TryGetValue("Result") as bool?;
                    // Result false means some interaction refused to close. The close is refused
                    // regardless. The explanatory OK box appears only when quick access to the
                    // interaction bar is disabled.
                    if (tryValue != null && (bool) tryValue == false)
                    {
                        if (false == Modules.Core.CoreOptions.Default.InteractionBarEnableQuickAccess)
                        {
                            question = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate("Windows.ToolbarView.MessageBox.CloseApplicationWithActiveInteractions", "String", "Quit and logout the agent?", typeof(String)) as String;
                            IWMessageBoxView.Show(container, container.Resolve<IViewManager>(), 
                                Application.Current.MainWindow,
                                question, IWMessageBoxButtons.Ok, MessageBoxIcon.Question);
                            IWMessageBoxView.DestroyBoxResult();
                        }
                        return true;
                    }

                    // AskClearSEPCalls picks one of two translation keys. All keys fall back to
                    // the same English text when no translation exists.
                    bool? askClearSEPCalls = parameters.TryGetValue("AskClearSEPCalls") as bool?;
                    if (!(bool)(askClearSEPCalls ?? false))
                    {
                        question = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate("Windows.ToolbarView.MessageBox.CloseApplicationWithoutActiveInteractions", "String", "Quit and logout the agent?", typeof(String)) as String;
                    }
                    else
                    {
                        question = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate("Windows.ToolbarView.MessageBox.CloseApplicationWithoutActiveInteractionsWithActiveCall", "String", "Quit and logout the agent?", typeof(String)) as String;
                    }
                    // The result is true only when the agent answers No, and true in turn refuses
                    // the close. For example, a Yes answer gives false, and quitting continues.
                    result = IWMessageBoxView.Show(container, container.Resolve<IViewManager>(), 
                        Application.Current.MainWindow,
                        question, IWMessageBoxButtons.YesNo, MessageBoxIcon.Question) == IWMessageBoxResult.No;
                    // DestroyBoxResult follows every Show in this file, so each prompt clears its
                    // stored result before the next one.
                    IWMessageBoxView.DestroyBoxResult();
                    return result;
                }
            }

            {
                // This block is reached when there are no interactions, and also when the
                // PossibleToCloseAllInteractions chain is not found. In the second case the agent
                // is asked with the no-interaction wording even though interactions exist.
                bool? askClearSEPCalls = parameters.TryGetValue("AskClearSEPCalls") as bool?;
                if (!(bool)(askClearSEPCalls ?? false))
                {
                    question = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate("Windows.ToolbarView.MessageBox.CloseApplicationWithoutInteractions", "String", "Quit and logout the agent?", typeof(String)) as String;
                }
                else
                {
                    question = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate("Windows.ToolbarView.MessageBox.CloseApplicationWithoutInteractions2", "String", "Quit and logout the agent?", typeof(String)) as String;
                }
                result = IWMessageBoxView.Show(container, container.Resolve<IViewManager>(), 
                    Application.Current.MainWindow,
                    question, IWMessageBoxButtons.YesNo, MessageBoxIcon.Question) == IWMessageBoxResult.No;
                IWMessageBoxView.DestroyBoxResult();
                return result;
            }
        }
    }

    /// <summary>
    /// Logs off all of the agent's channels before exit. When the logoff fails,
    /// WindowsOptions.LogoutEnableExitOnLogOffError selects the behaviour.
    /// </summary>
    [ElementOfCommand(parameters = "")]
    internal class CloseApplicationChannelsLogOffCommand : IElementOfCommand
    {
        protected readonly IUnityContainer container;
        protected ILogger log;
        public CloseApplicationChannelsLogOffCommand(IUnityContainer container)
        {
            this.container = container;
            this.log = container.Resolve<ILogger>();
            this.log = this.log.CreateChildLogger("CloseApplicationChannelsLogOffCommand");
        }

        #region IElementOfCommand Members

        public virtual string Name { get; set; }

        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("CloseApplicationChannelsLogOffCommand");

            IAgent agent = container.Resolve<IAgent>();

            if (agent.LogOffEx() == false)
            {
                // The option is compared as a string. With "false", the agent is warned and exit
                // is refused (true). With "prompt", the agent is asked. Any other value, or a
                // successful logoff, lets exit continue (false).
                switch (WindowsOptions.Default.LogoutEnableExitOnLogOffError)
                {
                    case "false":
                        log.ErrorFormat("It is not possible to exit application");
                        String message0 = LanguageDictionary.Current.TranslateFormat("MessageBox.LogOutExitOnError", "String");
                        IWMessageBoxView.Show(container, container.Resolve<IViewManager>(),
                            Application.Current.MainWindow,
                            message0, IWMessageBoxButtons.Ok, MessageBoxIcon.Warning);
                        IWMessageBoxView.DestroyBoxResult();
                        return true;
                    case "prompt":
                        String message1 = LanguageDictionary.Current.TranslateFormat("MessageBox.LogOutExitOnErrorQuestion", "String");
                        // dlgRes is true when the agent answers No to exiting anyway. That path
                        // returns true and keeps the application open. A Yes breaks out of the
                        // switch and falls through to false.
                        Boolean dlgRes = IWMessageBoxView.Show(container, container.Resolve<IViewManager>(),
                            Application.Current.MainWindow,
                            message1, IWMessageBoxButtons.YesNo, MessageBoxIcon.Warning) == IWMessageBoxResult.No;
                        IWMessageBoxView.DestroyBoxResult();
                        log.WarnFormat("Ask the question to agent exit the application, because it was not possible to logoff all channels. Response: {0}", dlgRes);
                        if (dlgRes)
                        {
                            return true;
                        }
                        break;
                }
            }

            return false;
        }

        #endregion
    }

    /// <summary>
    /// Final exit step: it marks the application core as closing and then asks WPF to shut down.
    /// </summary>
    [ElementOfCommand(parameters = "")]
    internal class CloseApplicationCommand : IElementOfCommand
    {
        protected readonly IUnityContainer container;
        protected ILogger log;
        public CloseApplicationCommand(IUnityContainer container)
        {
            this.container = container;
            this.log = container.Resolve<ILogger>();
            this.log = this.log.CreateChildLogger("CloseApplicationCommand");
        }

        #region IElementOfCommand Members

        public virtual string Name { get; set; }

        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("CloseApplicationCommand");
            IApplicationCore applicationCore = container.Resolve<IApplicationCore>();
            // The flag is set before Shutdown, so it already reads true while the shutdown runs.
            applicationCore.IsClosingApplication = true;
            Application.Current.Shutdown();
            return false;
        }

        #endregion
    }
}
