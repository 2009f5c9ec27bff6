/*
 * Asks the agent to confirm an SMS action in a modal Yes/No box and reports the answer as the
 * command's result. Execute reads the action name and an optional parent window from the
 * parameters. When no window is given it falls back to the application's main window through
 * GetMainWindow. It then maps the action to a localized message and shows the box on that window's
 * dispatcher thread. It returns true when the agent answers Yes or when the action has no message,
 * and false when there is no action, no window, or the answer is No.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Windows.IWMessageBox;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms
{
    [ElementOfCommand(parameters = @"ActionToConfirm: System.String|
                                    ConfirmParentWindow: System.Window.Window")]
    class ConfirmSmsCommand : InteractionSmsCommand
    {
        public ConfirmSmsCommand(IUnityContainer container) : base(container)
        {
        }

        public override string Name
        {
            get { return "ConfirmSmsCommand"; }
        }

        private delegate Window GetMainWindowDelagate();

        /// <summary>
        /// Returns null when no WPF Application exists. Off the UI thread it calls itself through
        /// Dispatcher.Invoke at Send priority. That second call passes CheckAccess and reads
        /// MainWindow on the dispatcher thread, as WPF requires for DispatcherObject access.
        /// </summary>
        private Window GetMainWindow()
        {
            if (Application.Current == null) return null;

            if ((Application.Current.Dispatcher != null) && (!Application.Current.Dispatcher.CheckAccess()))
            {
                return Application.Current.Dispatcher.Invoke(DispatcherPriority.Send,
                    new GetMainWindowDelagate(GetMainWindow)) as Window;
            }
            
            return Application.Current.MainWindow;
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            _log.Info("ConfirmSmsCommand");

            // An empty or missing action is treated as confirmation already settled, so the
            // command returns false without showing anything.
            string actionToConfirm = parameters.TryGetValue("ActionToConfirm") as String;
            if (string.IsNullOrEmpty(actionToConfirm))
            {
                _log.Debug("ConfirmSmsCommand: no ActionToConfirm parameter (confirmation not needed, already done)");
                return false;
            }

            var confirmParentWindow = parameters.TryGetValue("ConfirmParentWindow") as Window;
            if (null == confirmParentWindow)
            {
                confirmParentWindow = GetMainWindow();
            }

            // confirmed stays false when no parent window can be found, so the command then
            // returns false without asking.
            bool confirmed = false;
            if (confirmParentWindow != null)
            {
                string messageText = null;

                // Only "DeleteSms" has a message; any other value leaves messageText null and
                // takes the error branch below. The default text passed to Translate supplies the
                // message when the dictionary has no entry for the key.
                switch (actionToConfirm)
                {
                    case "DeleteSms":
                        messageText = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture)
                            .Translate("Windows.SmsView.MessageBoxConfirmDeleteSms", "String", "Are you sure you want to delete this SMS?", typeof(string)) as string;
                        break;
                }

                if (string.IsNullOrEmpty(messageText))
                {
                    _log.Error("ConfirmSmsCommand: no message found for ActionToConfirm = " + actionToConfirm);
                    // => exit with error
                    return true;
                }

                IWMessageBoxResult result = IWMessageBoxResult.Cancel;
                // Invoke blocks until the lambda finishes, so confirmed is already set by the time
                // it is returned. The box is shown on the parent window's own Dispatcher because
                // that window is its owner.
                confirmParentWindow.Dispatcher.Invoke(new Action(() =>
                    {
                        result = IWMessageBoxView.Show(
                            confirmParentWindow,
                            messageText, 
                            IWMessageBoxButtons.YesNo);
                        confirmed = result == IWMessageBoxResult.Yes;

                        IWMessageBoxView.DestroyBoxResult();
                    }));
            }

            return confirmed;
        }
    }
}
