/*
 * Asks the agent to confirm an email action with a Yes/No warning box, and returns true only when
 * the agent picks Yes. The action name comes from ActionToConfirm. An empty action name means
 * nothing needs confirming and yields false, and so does having no parent window. The parent
 * window is looked up on the UI dispatcher thread. The box is shown synchronously through that
 * window's dispatcher, so the caller waits for the answer. Only DeleteEmail has a message; any
 * other action logs an error and returns true without showing a box.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Windows.IWMessageBox;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.Model.Configuration;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    /// <summary>
    /// ConfirmEmailCommand : Confirm the deletion of a not saved interaction
    /// </summary>
    [ElementOfCommand(parameters = @"ActionToConfirm: System.String|
                                    ConfirmParentWindow: System.Window.Window")]
    class ConfirmEmailCommand : InteractionEmailCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfirmEmailCommand"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public ConfirmEmailCommand(IUnityContainer container) : base(container) { }

        /// <summary>
        /// Delegate type that lets GetConfirmParentWindow re-invoke itself through
        /// Dispatcher.Invoke.
        /// </summary>
        private delegate Window GetConfirmParentWindowDelagate(IDictionary<string, object> parameters);
        private Window GetConfirmParentWindow(IDictionary<string, object> parameters)
        {
            if (Application.Current == null)
            {
                return null;
            }

            // When called off the UI thread, the method re-runs itself on the application
            // dispatcher at Send priority and returns that call's result. This keeps the parameter
            // lookup and the MainWindow access on the UI thread.
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                return Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new GetConfirmParentWindowDelagate(GetConfirmParentWindow), parameters) as Window;
            }

            // An explicit ConfirmParentWindow parameter wins. Otherwise the application's main
            // window is used, and that can itself be null, which makes Execute return false.
            Window confirmParentWindow = parameters.TryGetValue("ConfirmParentWindow") as Window;
            if (confirmParentWindow == null)
            {
                confirmParentWindow = Application.Current.MainWindow;
            }

            return confirmParentWindow;
        }

        /// <summary>
        /// Executes ConfirmEmailCommand.
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="progressUpdater"></param>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("ConfirmEmailCommand");

            string actionToConfirm = parameters.TryGetValue("ActionToConfirm") as string;
            if (string.IsNullOrEmpty(actionToConfirm))
            {
                log.Debug("ConfirmEmailCommand: no ActionToConfirm parameter (confirmation not needed, already done)");
                return false;
            }

            Window confirmParentWindow = GetConfirmParentWindow(parameters);
            if (confirmParentWindow == null)
            {
                return false;
            }
            int nbInteractions = 0;
            if (parameters.ContainsKey("nbInteractions"))
            {
                // The value is unboxed directly, so whenever the key is present it must hold a
                // boxed int or the cast throws.
                nbInteractions = (int)parameters.TryGetValue("nbInteractions");
            }

            string message = null;
            switch (actionToConfirm)
            {
                case "DeleteEmail":
                    // The resource key is passed together with a default English text. The result
                    // is cast with as string, so a non-string translation leaves message null.
                    message = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate("Windows.EmailView.MessageBoxConfirmDeleteEmail", "String", "Are you sure you want to delete this E-mail?") as string;
                    break;
                default:
                    break;
            }

            // A null message covers both an action other than DeleteEmail and a translation that
            // produced no string.
            if (string.IsNullOrEmpty(message))
            {
                log.Error("ConfirmEmailCommand: no message found for ActionToConfirm = " + actionToConfirm);
                return true;
            }

            bool result = false;
            IWMessageBoxResult boxResult = IWMessageBoxResult.No;
            // Invoke waits for the lambda to finish, so result is read only after the agent has
            // answered. DestroyBoxResult runs on the same thread after every answer, Yes or No.
            confirmParentWindow.Dispatcher.Invoke(new System.Action(() =>
                {
                    boxResult = IWMessageBoxView.Show(confirmParentWindow, message, IWMessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (boxResult == IWMessageBoxResult.Yes)
                    {
                        result = true;
                    }

                    IWMessageBoxView.DestroyBoxResult();
                }));

            return result;
        }
    }
}
