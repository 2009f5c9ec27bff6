/*
 * Runs a chain of commands asynchronously for a UI control and restores the control and
 * interaction state when the chain ends. ExecuteAsynchronousCommand disables the control and can
 * mark the interaction's email action as in progress. It then starts the chain with a state object
 * that carries the chain, the control and the interaction. The static callback ends the chain and,
 * even if EndExecute throws, re-enables the control on the dispatcher thread and clears the
 * in-progress flag.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
    public static class InteractionUtils
    {
        /// <summary>
        /// State object passed to BeginExecute and read back from IAsyncResult.AsyncState in the
        /// callback; Control and Interaction may each be null.
        /// </summary>
        public class BeginExecuteInteractionParameters
        {
            public IChainOfCommand ChainOfCommand { get; set; }
            public UIElement Control { get; set; }
            public IInteraction Interaction { get; set; }
        }

        public static void ExecuteAsynchronousCommand(IChainOfCommand chainOfCommand,
            IDictionary<string, object> parameters,
            UIElement control,
            bool updateIsEmailActionInProgress)
        {
            ILogger Logger;
            if (null != control)
            {
                // If the control is already disabled, the call returns without starting the chain,
                // which prevents a second run while an earlier chain still holds the control
                // disabled.
                if (false == control.IsEnabled)
                {
                    Logger = ContainerAccessPoint.Container.Resolve<ILogger>().CreateChildLogger("ExecuteAsynchronousCommand");
                    if (Logger.IsWarnEnabled)
                    {
                        Logger.WarnFormat("Aborting Chain of Command {0}, control is already disabled", chainOfCommand.Name);
                    }
                    return;
                }
                control.IsEnabled = false;
            }

            IInteraction interaction = null;
            // The interaction is looked up only when the flag is set; otherwise the callback
            // receives null and leaves IsEmailActionInProgress unchanged.
            if (updateIsEmailActionInProgress)
            {
                interaction = parameters.TryGetValue("CommandParameter") as IInteraction;
                if (null != interaction)
                {
                    interaction.IsEmailActionInProgress = true;
                }
            }

            chainOfCommand.BeginExecute(parameters, ChainOfCommandBeginExecuteAsyncCallback,
                new BeginExecuteInteractionParameters()
                {
                    ChainOfCommand = chainOfCommand,
                    Control = control,
                    Interaction = interaction
                });
        }

        /// <summary>
        /// Returns without doing anything when AsyncState is not the expected parameters type,
        /// which leaves the control disabled.
        /// </summary>
        private static void ChainOfCommandBeginExecuteAsyncCallback(IAsyncResult ar)
        {
            BeginExecuteInteractionParameters param = ar.AsyncState as BeginExecuteInteractionParameters;
            if (null == param)
            {
                return;
            }

            try
            {
                // An exception from EndExecute still propagates, but only after the finally block
                // has re-enabled the control and cleared the flag.
                param.ChainOfCommand.EndExecute(ar);
            }
            finally
            {
                if (null != param.Control)
                {
                    EnableControlEndExecuteAsynchronousCommand(param.Control);
                }

                if (null != param.Interaction)
                {
                    param.Interaction.IsEmailActionInProgress = false;
                }
            }
        }

        /// <summary>
        /// When called off the UI thread, it posts itself to the application dispatcher at Send
        /// priority and returns, and that second call sets IsEnabled. With no current Application
        /// it does nothing.
        /// </summary>
        private static void EnableControlEndExecuteAsynchronousCommand(UIElement control)
        {
            if (null == Application.Current)
            {
                return;
            }
            if (null != Application.Current.Dispatcher &&
                false == Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action<UIElement>(EnableControlEndExecuteAsynchronousCommand), control);
                return;
            }

            control.IsEnabled = true;
        }
    }
}
