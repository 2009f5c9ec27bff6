/*
 * Shows a localized warning when a workbin or history action on an interaction cannot go ahead,
 * and then may refresh the workbin's content. Execute reads the bool "result" and
 * "canPullForOtherAction" entries written by CanPullInteractionCommand and picks a message token
 * from the chain name. It first offers the message to MultipleInteractionsCommandContext, and
 * shows a modal box on the parent window's dispatcher only when that call returns false.
 * GetConfirmParentWindow finds the parent window on the UI thread. Execute returns true only when
 * the warning path was taken.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Windows.IWMessageBox;
using Microsoft.Practices.Unity;

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;

using Tomers.WPF.Localization;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions
{
    [ElementOfCommand(parameters = "canPullInteractionresult: System.String")]
    class DisplayWarningMessageIfPullInteractionNotPossibleCommand : InteractionOpenMediaCommand
    {
        public DisplayWarningMessageIfPullInteractionNotPossibleCommand(IUnityContainer container) : base(container)
        {
        }

        // Authorized to call from GUI threads ONLY !
        private delegate Window GetConfirmParentWindowDelagate(IDictionary<string, object> parameters);

        /// <summary>
        /// Resolves the window that owns the warning box. The caller's "ConfirmParentWindow" entry
        /// is preferred, then the application's main window. Off the UI thread, the call re-runs
        /// itself synchronously through the dispatcher at Send priority, so windows are only read
        /// on their own thread. Returns null when there is no running Application.
        /// </summary>
        private Window GetConfirmParentWindow(IDictionary<string, object> parameters)
        {
            if (Application.Current == null)
            {
                return null;
            }
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                return Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new GetConfirmParentWindowDelagate(GetConfirmParentWindow), parameters) as Window;
            }
           
            Window confirmWindow = parameters.TryGetValue("ConfirmParentWindow") as Window;
            if (confirmWindow == null)
            {
                confirmWindow = Application.Current.MainWindow;
            }
            
            return confirmWindow;
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("DisplayWarningMessageIfPullInteractionNotPossibleCommand");

            bool result = false;
            // A missing or non-bool entry counts as false. A "result" still holding
            // GetInteractionState's dictionary, because no can-pull step ran, therefore reads as
            // not allowed.
            if (parameters.ContainsKey("result") && (parameters.TryGetValue("result") is bool))
            {
                result = (bool)parameters.TryGetValue("result");
            }

            bool canPullForOtherAction = false;
            if (parameters.ContainsKey("canPullForOtherAction") && (parameters.TryGetValue("canPullForOtherAction") is bool))
            {
                canPullForOtherAction = (bool)parameters.TryGetValue("canPullForOtherAction");
            }
            
            log.Info("DisplayWarningMessageIfPullInteractionNotPossibleCommand... result = " + result + ", canPullForOtherAction = " + canPullForOtherAction);

            string chainOfCommandName = parameters.TryGetValue("ChainOfCommandName") as string;

            if (chainOfCommandName != null)
            {
                // Workbin chains are blocked by the pull decision, and history chains are blocked
                // by canPullForOtherAction. For example,
                // "InteractionEmailActionFromHistoryDeleteById" with canPullForOtherAction false
                // warns even when result is true. Chains matching neither pattern return false
                // without any message.
                if ( (chainOfCommandName.Contains("ActionFromWorkbin") && !result) || (chainOfCommandName.Contains("ActionFromHistory") && !canPullForOtherAction) )
                {
                    Window confirmParentWindow = GetConfirmParentWindow(parameters);

                    // Generic token kept for chain names not listed in the switch.
                    string abortedToken = "Warning.ActionAborted.CannotPerform";
                    switch (chainOfCommandName)
                    {
                        case "InteractionEmailActionFromWorkbinPullById":
                        case "InteractionOpenMediaPullFromWorkbinById":
                            abortedToken = "Warning.PullAborted";
                            break;

                        case "InteractionEmailActionFromWorkbinMarkDoneById":
                        case "InteractionEmailActionFromHistoryMarkDoneById":
                            abortedToken = "Warning.MarkDoneAborted";
                            break;

                        case "InteractionEmailActionFromWorkbinDeleteById":
                        case "InteractionEmailActionFromHistoryDeleteById":
                            abortedToken = "Warning.DeleteAborted";
                            break;
                    }
                    
                    // The translated reason is passed as the format argument of the
                    // action-specific text, so each aborted message ends with the same reason.
                    string abortedReason = LanguageDictionary.Current.TranslateFormat("Warning.ActionAbortedReason.InteractionNotAvailable", "Text");
                    String abortedMessage = LanguageDictionary.Current.TranslateFormat(abortedToken, "Text", abortedReason);

                    // When this call returns true, no box is shown here.
                    if (!MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(container,parameters,abortedMessage))
                    {
                        
                        Action messageBoxDialog = null;
                            IWMessageBoxResult messageBoxResult = IWMessageBoxResult.OK;
                            if (confirmParentWindow != null)
                            {
                                // Dispatcher.Invoke runs the delegate on the window's thread and
                                // waits for it to finish, so Execute continues only after the box
                                // code returns. Without a parent window, no box is shown.
                                confirmParentWindow.Dispatcher.Invoke(messageBoxDialog = 
                                    () => {
                                        messageBoxResult = IWMessageBoxView.Show(confirmParentWindow, abortedMessage, IWMessageBoxButtons.Ok, MessageBoxIcon.Warning);
                                        IWMessageBoxView.DestroyBoxResult();
                                        return; }
                                    );
                            }

                    }

                    // Only workbin actions refresh content, because history actions have no
                    // workbin to update.
                    if (chainOfCommandName.Contains("ActionFromWorkbin") )
                    {
                        // only update workbin content when there is only 1 selected item in the workbin view !
                        string interactionId = parameters.TryGetValue("CommandParameter") as string;
                        if (!string.IsNullOrEmpty(interactionId))
                        {
                            IWorkbinsCollection wbsCol = container.Resolve<IWorkbinsCollection>("WorkbinsCollection");
                            if (wbsCol != null)
                            {
                                // this is scriptname
                                string workBinName = parameters.TryGetValue("WorkbinId") as string; // (used in OMInteractionsCommand.cs)
                                string optionnalParameters = parameters.TryGetValue("WorkbinParameter") as string;
                                if (!string.IsNullOrEmpty(workBinName))
                                {
                                    IWorkbinObject workbinObj = wbsCol.GetIWWorkbinByScriptName(workBinName);
                                    // Content is re-requested only when notification is enabled in
                                    // the workbin's configuration option; otherwise the refresh is
                                    // left to a later step, as the log below states.
                                    if (workbinObj != null && WorkbinsOptions.Default.IsNotifyEnabled(workbinObj.cfg.ConfigurationOption) == true)
                                    {
                                        log.Debug("DisplayWarningMessageIfPullInteractionNotPossibleCommand... auto-update for that workbin " + workBinName + " is true, so force update workbin content!");
                                        wbsCol.RequestWorkbinContent(workBinName, optionnalParameters);
                                    }
                                    else if (workbinObj == null)
                                    {
                                        log.Debug("DisplayWarningMessageIfPullInteractionNotPossibleCommand... can't update workbin content... WorkbinObject with workbinId " + workBinName + " noy found");
                                    }
                                    else if (WorkbinsOptions.Default.IsNotifyEnabled(workbinObj.cfg.ConfigurationOption) == false)
                                    {
                                        log.Debug("DisplayWarningMessageIfPullInteractionNotPossibleCommand... auto-update for that workbin " + workBinName + " is false, so update will be done when agent will close information message of result");
                                    }
                                }
                                else
                                {
                                    log.Debug("DisplayWarningMessageIfPullInteractionNotPossibleCommand... can't update workbin content... WorkbinId is null or empty");
                                }
                            }
                            else
                            {
                                // this happens really fast in some cases, where the workbin content can NEVER be updated... so set a message in the log to know when it occurs...
                                log.Debug("DisplayWarningMessageIfPullInteractionNotPossibleCommand... can't update workbin content... WorkbinsCollection is NULL");
                            }
                        }
                        else
                        {
                            log.Debug("DisplayWarningMessageIfPullInteractionNotPossibleCommand... can't update workbin content... WorkbinsCollection is NULL");
                        }
                    }
                    else
                    {
                        log.Debug("DisplayWarningMessageIfPullInteractionNotPossibleCommand... do not update workbin content... chainOfCommandName doesn't contain ActionFromWorkbin");
                    }

                    // Returned on every warning path, whether or not a box or refresh happened.
                    return true;
                }
            }
            return false;
        }
    }
}
