using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using System.Windows;
using Torravan.Desktop.Modules.Windows.IWMessageBox;
using System.Windows.Threading;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions
{
    /// <summary>
    /// A command that confirm a multiple interactions action.
    /// By returning true, it will not go to next command -> action aborted!
    /// </summary>
    [ElementOfCommand(parameters = "ConfirmMessageText: System.String|\r\n                ConfirmParentWindow: System.Window.Window")]
    class ConfirmMultipleInteractionsCommand : InteractionOpenMediaCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfirmMultipleInteractionsCommand"/> 
        /// class.
        /// </summary>
        /// <param name="container">The container.</param>
        public ConfirmMultipleInteractionsCommand(IUnityContainer container) :
            base(container)
        {
        }

        delegate Window GetConfirmParentWindowDelagate(IDictionary<string, object> parameters);

        /// <summary>
        /// This method reads window properties on the UI thread only. From another thread it calls
        /// itself synchronously through the dispatcher at Send priority, so the caller waits for
        /// the result.
        /// </summary>
        private Window GetConfirmParentWindow(IDictionary<string, object> parameters)
        {
            if (Application.Current == null) return null;

            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                return Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new GetConfirmParentWindowDelagate(GetConfirmParentWindow), parameters) as Window;
            }

            // If the parameters give no parent window, the main window is used. If there is no
            // application at all, the result is null and the action is not confirmed.
            Window confirmParentWindow = parameters.TryGetValue("ConfirmParentWindow") as Window;
            if (confirmParentWindow == null)
            {
                confirmParentWindow = Application.Current.MainWindow;
            }
            return confirmParentWindow;
        }

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        /// <param name="parameters">The command specific parameters.</param>
        /// <param name="progressUpdater">The callback interface to update the progress.</param>
        /// <returns>true if command execution can continue for command chaining.</returns>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            // Returning true stops the chain, so only a No answer aborts the action.
            log.Info("ConfirmMultipleInteractionsCommand");
            // Get Confirm Message
            var confirmMsgObj = parameters.TryGetValue("ConfirmMessageText");
            var confirmMsg = confirmMsgObj as string;
            // An empty message means confirmation was already given or is not needed. Returning
            // false then means what a No answer means.
            if (string.IsNullOrEmpty(confirmMsg))
            {
                log.Debug("ConfirmMultipleInteractionsCommand: no ConfirmMessageText parameter (confirmation not needed, already done)");
                return false;
            }

            // Get parent Windows
            var confirmParentWindow = GetConfirmParentWindow(parameters);
            var confirmationOk = true;
            // With no parent window, confirmationOk stays true.
            if (confirmParentWindow != null)
            {
                IWMessageBoxResult resultWindow = IWMessageBoxResult.None;
                // The dialog is shown synchronously on the window's own dispatcher, so the flag is
                // set before it is returned.
                confirmParentWindow.Dispatcher.Invoke((() =>
                {
                    resultWindow = IWMessageBoxView.Show(confirmParentWindow, confirmMsg,
                        IWMessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    confirmationOk = (resultWindow == IWMessageBoxResult.Yes);
                    IWMessageBoxView.DestroyBoxResult();
                })
                );
            }
            return !confirmationOk;
        }
    }
}
