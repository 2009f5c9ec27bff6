/*
 * Before an outbound email is deleted or sent as interim, pulls its parent inbound email out of
 * its workbin, and decides whether the chain of commands may continue. The email comes either as
 * an enterprise email interaction, as from a workbin, or as a desktop outbound email wrapper. Only
 * the wrapper is checked for resend and inline-forward origins. A missing parent, a successful
 * pull, or any command other than Delete or SendInterim lets the chain go on. When the pull fails,
 * the agent is asked through a Yes/No box, and a "No" stops the chain. A declined Delete started
 * from a workbin also places the email back into a workbin.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Tomers.WPF.Localization;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.IWMessageBox;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;
using Torravan.Enterprise.Commons.Collections;
using Action = System.Action;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Infrastructure.Events;
using IEmailInteraction = Torravan.Enterprise.Model.Interaction.IEmailInteraction;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Channel;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    /// <summary>
    /// CommandParameter may be either interface shape, and the optional DispositionCode contributes
    /// its selected value name to the correlator data.
    /// </summary>
    [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email.IInteractionEmail|
                DispositionCode: Torravan.Desktop.Modules.Core.Model.Interactions.IDispositionCode")]
    internal class PullParentInboundEmailCommand : InteractionEmailCommand
    {
        #region ctor

        public PullParentInboundEmailCommand(IUnityContainer container)
            : base(container)
        {
        }
        #endregion

        /// <summary>
        /// Returns false to continue the chain and true to stop it; true is returned for invalid
        /// input, a closed UCS connection, or an agent answering No.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("PullParentInboundEmailCommand");

            // in case of multi-selection... do not open all parent inbound...
            var doNotPullParentInboundStr =
              parameters.TryGetValue("DoNotPullParentInbound") as String;
            // The comparison is exact and case-sensitive, so only the string "true" skips the
            // pull; "True" does not.
            if (!String.IsNullOrEmpty(doNotPullParentInboundStr) && doNotPullParentInboundStr.Equals("true"))
            {
                log.DebugFormat("PullParentInboundEmailCommand: Bypassing pull Parent Inbound (in case of multi-selection... do not open all parent inbound).");

                return false;
            }

            IEmailInteraction interactionEmail;
            // The first cast covers the enterprise interaction; when it fails, the same parameter
            // is retried as the desktop wrapper, and the wrapper staying null later marks the
            // workbin-originated case.
            interactionEmail = parameters.TryGetValue("CommandParameter") as Torravan.Enterprise.Model.Interaction.IEmailInteraction;

            IInteractionEmail interactionOutboundEmail = null;
            if (interactionEmail == null)
            {
                interactionOutboundEmail = parameters.TryGetValue("CommandParameter") as IInteractionEmail;
                if ((interactionOutboundEmail == null) || (interactionOutboundEmail.EntrepriseEmailInteractionCurrent == null))
                {
                    log.Error("PullParentInboundEmailCommand esdkOutboundEmail is null");

                    return true;
                }

                // The connection check is given the wrapper here and the parameter dictionary in
                // the other branch.
                if (!IsUcsConnectionOpened("PullParentInboundEmailCommand", interactionOutboundEmail))
                    return true;

                // Disable for a Delete of an email created as a 'resend' action
                if (interactionOutboundEmail.IsCreatedFromResendAction())
                {
                    log.DebugFormat("PullParentInboundEmailCommand: email to delete has been created from Resend Action... do not pull parent inbound!");

                    return false;
                }

                interactionEmail = interactionOutboundEmail.EntrepriseEmailInteractionCurrent;
            }
            else
            {
                if (!IsUcsConnectionOpened("PullParentInboundEmailCommand", parameters))
                    return true;
            }

            // An email without a parent id has nothing to pull, so the chain continues with no
            // confirmation.
            if (String.IsNullOrEmpty(interactionEmail.ParentID))
            {
                log.Debug("PullParentInboundEmailCommand esdkOutboundEmail.ParentID is null... no parent inbound email to pull!");

                return false;
            }

            // The workbin id resolves in this order: the outbound wrapper's ParentInboundWorkbinId
            // property, then the IW_ParentInboundEmailWorkbinId attached data, then the configured
            // in-progress email workbin. Below it only appears in log text.
            string workbinIdParent = null;
            // For outbound interaction we can't read UCS interaction attribute ParentInboundWorkbinId, because use 'null' workbin and requestInteraction (see OutboundOperationManager)
            // so use attached data IW_ParentInboundEmailWorkbinId  instead ... if not defined Use default opening workbin "In progress"
            if (interactionOutboundEmail != null)
            {
                var interactionOutboundEmailWithWorkbinProperty = interactionOutboundEmail as IInteractionOutboundEmail;
                if (interactionOutboundEmailWithWorkbinProperty != null)
                {
                    if (!String.IsNullOrEmpty(interactionOutboundEmailWithWorkbinProperty.ParentInboundWorkbinId))
                    {
                        workbinIdParent = interactionOutboundEmailWithWorkbinProperty.ParentInboundWorkbinId;
                        log.Debug("[.Email.] PullParentInboundEmailCommand :   ParentInboundWorkbinId(from IwOutboundEmail property) = " + workbinIdParent);
                    }
                    else
                    {
                        workbinIdParent = interactionOutboundEmailWithWorkbinProperty.GetAttachedData("IW_ParentInboundEmailWorkbinId") as String;
                        log.Debug("[.Email.] PullParentInboundEmailCommand :   ParentInboundWorkbinId(from IwOutboundEmail attached data) = " + workbinIdParent);
                    }
                }
            }
            else
            {
                // For the enterprise interaction, the same attached data key is read through the
                // object container.
                workbinIdParent = InteractionOpenMedia.GetAttachedData(container.Resolve<IObjectContainer>(), interactionEmail, "IW_ParentInboundEmailWorkbinId") as String;
                log.Debug("[.Email.] PullParentInboundEmailCommand :   ParentInboundWorkbinId(from EsdkOutboundEmail attached data) = " + workbinIdParent);
            }

            if (String.IsNullOrEmpty(workbinIdParent))
            {
                workbinIdParent = WorkbinsOptions.Default.GetInProgressWorkbinId("email");
                log.Debug("[.Email.] PullParentInboundEmailCommand :   ParentInboundWorkbinId(from WorkbinsOptions-InProgressWorkbinId) = " + workbinIdParent);
            }

            //To fix issue, when agent cancel "send interim" in outbound case then this email should be pulled from workbin and deleted.
            var contextManager = container.Resolve<IContextManager>();
            String correlatorData = null;
            // The IsInteractionPulled marker is always set, and the disposition name is then added
            // to the same correlator string, so both reach the server together.
            correlatorData = contextManager.AddContext(correlatorData, "IsInteractionPulled", "true");

            var disposition = parameters.TryGetValue("DispositionCode") as IDispositionCode;

            if (disposition != null && disposition.SelectedDispositionCodeValue != null && disposition.SelectedDispositionCodeValue.Name != null)
            {
                correlatorData = contextManager.AddContext(correlatorData, "SelectedDispositionCodeValueName", disposition.SelectedDispositionCodeValue.Name);
                log.Debug("[.Email.] PullParentInboundEmailCommand :   correlatorData = DispositionCode " + disposition.SelectedDispositionCodeValue.Name);
            }
            else
            {
                log.Debug("[.Email.] PullParentInboundEmailCommand :   NO correlatorData for DispositionCode !! ");
            }

            var agentMulti = container.Resolve<IAgentMultimedia>();
            IDevice devicePlace = null;

            // The place lookup matches the sibling pull command: multimedia place first, otherwise
            // the first open media entry in the agent's place.
            if (agentMulti != null && agentMulti.DevicePlace != null)
            {
                devicePlace = agentMulti.DevicePlace;
            }
            else
            {
                var agent = container.Resolve<IAgent>();
                if (agent != null && agent.Place != null)
                {
                    foreach (IMedia media in agent.Place.ListOfMedia)
                    {
                        var mediaOpenMedia = media as IMediaOpenMedia;
                        if (mediaOpenMedia != null)
                        {
                            devicePlace = mediaOpenMedia.AgentMultimedia.DevicePlace;
                            break;
                        }
                    }
                }
            }
            if (devicePlace != null)
            {
                channel = channelService.GetChannel(devicePlace);
                IEnvelope<IOpenMediaInteraction> envelope = null;
                // The pull targets the parent id, not the outbound email's own id.
                envelope = openMediaService.Pull(channel, devicePlace, interactionEmail.ParentID, null, null, 5000, correlatorData);

                if (envelope != null
                    && envelope.Header != null
                    && envelope.Header.CurrentContext != null
                    && envelope.Header.CurrentContext.ContextState == ContextStateType.Error)
                {
                    // A failed pull drops through to the confirmation logic below instead of
                    // stopping here.
                    log.Warn("PullParentInboundEmailCommand id = " + interactionEmail.ParentID + ", Pull Interaction from Workbin " + workbinIdParent + " failed... ");

                    // In case of failed: do not interrupt the chain of command: go on and certainly delete the email ! 
                    // Because... if parent inbound email ever been deleted (e.g. after email.respond done,) we should not prevent to go on and delete outbound email 
                }
                else
                {
                    // Only a successful pull, including a null envelope or missing header, returns
                    // early.
                    log.Debug("PullParentInboundEmailCommand Pull successful... Return FALSE to go on in the chain of command");

                    return false;
                }
            }
            else
            {
                // Having no place is handled like a failed pull, so the agent may still be asked
                // to confirm.
                log.Warn("PullParentInboundEmailCommand id = " + interactionEmail.ParentID + ". Can't pull: There is no place for the agent.");
            }

            // Check whether the command chain should go on or not:
            //   * go on in case of Delete
            //   * and go on in case of OK user or go stop the chain in case of Cancel user is case of SendInterim...
            string commandString =
                parameters.TryGetValue("ChainOfCommandName") as String;

            // Without a chain name there is no way to tell Delete from SendInterim, so the chain
            // just continues.
            if (commandString == null)  // weird... should not come here if the command string if so ..
                return false;

            var doNotConfirmDeleteWhenParentInboundNotAvailableStr =
                 parameters.TryGetValue("DoNotConfirmDeleteEmailWhenParentInboundNotAvailable") as String;

            string messageString = null;

            // by default display message for confirm delete
            if (commandString.Contains("Delete") && (string.IsNullOrEmpty(doNotConfirmDeleteWhenParentInboundNotAvailableStr) == true || doNotConfirmDeleteWhenParentInboundNotAvailableStr.Equals("true") == false))
            {
                messageString = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate("Windows.EmailView.MessageBoxConfirmDeleteEmailWhenParentInboundNotAvailable", "String", "Parent Inbound E-mail is not available anymore. Do you still want to delete this E-mail?", typeof(string)) as string;
            }
            else if (commandString.Contains("SendInterim")) // display message in case of 'Send Interim' ... 
            {
                // Outbound emails created by an inline forward skip the SendInterim confirmation
                // and continue.
                if (interactionOutboundEmail != null && (interactionOutboundEmail is InteractionOutboundEmail))
                {
                    var oE = interactionOutboundEmail as InteractionOutboundEmail;
                    if (oE != null && oE.IsCreatedFromInLineForwardAction())
                    {
                        log.DebugFormat("PullParentInboundEmailCommand: email to sent has been created from inlineFwd Action... do not display confirm message if parent not available anymore !");

                        return false;
                    }
                }

                messageString = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate("Windows.EmailView.MessageBoxConfirmInterimSendEmailWhenParentInboundNotAvailable", "String", "Parent Inbound E-mail is not available anymore. Do you still want to send this E-mail?", typeof(string)) as string;
            }
            else
            {
                log.Debug("PullParentInboundEmailCommand... failed but chainOfCommandName doesn't contain Delete nor SendInterim : " + commandString + "... go on with the chain");

                return false;
            }

            log.Debug("PullParentInboundEmailCommand... display a confirm message box to know if the chain should go on or not...");

            // These defaults mean that with no WPF application, no box is shown, the answer counts
            // as Yes, and the chain continues.
            var resultMBIWMessage = IWMessageBoxResult.Yes;
            var result = false;

            if (Application.Current != null)
            {
                // The message box must be shown on the UI thread, so off-thread calls are
                // marshalled synchronously through Invoke, and the captured locals are set before
                // Invoke returns.
                if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
                {
                    var disp = Application.Current.Dispatcher;
                    disp.Invoke(new Action(() =>
                    {
                        resultMBIWMessage = IWMessageBoxView.Show(Application.Current.MainWindow, messageString, IWMessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        // Only an explicit No stops the chain; Yes keeps result false.
                        result = (resultMBIWMessage == IWMessageBoxResult.No) ? true : false;
                        // The box result is released after every display, on both thread paths.
                        IWMessageBoxView.DestroyBoxResult();
                    }));
                }
                else
                {
                    resultMBIWMessage = IWMessageBoxView.Show(Application.Current.MainWindow, messageString, IWMessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    result = (resultMBIWMessage == IWMessageBoxResult.No) ? true : false;
                    IWMessageBoxView.DestroyBoxResult();
                }
            }

            // If parent not available and Cancel called in Delete command & cancel from Workbin... put created email back in workbin
            if (commandString.Contains("Delete") && (resultMBIWMessage == IWMessageBoxResult.No) && (interactionOutboundEmail == null))
            {
                log.Debug("PullParentInboundEmailCommand... cancel delete called from Workbin... put interaction back in workbin");

                var workbinId = parameters.TryGetValue("WorkbinId") as string;
                if (string.IsNullOrEmpty(workbinId))
                {
                    workbinId = WorkbinsOptions.Default.GetDraftWorkbinId("email");
                }

                var workbinParameter = parameters.TryGetValue("WorkbinParameter") as string;
                var wbOp = container.Resolve<IWorkbinOperation>();

                var opRes = false;
                // A WorkbinParameter value routes the email to a group workbin with that
                // parameter; otherwise the plain workbin placement is used.
                if (string.IsNullOrEmpty(workbinParameter))
                {
                    opRes = wbOp.PlaceInteractionToWorkbin(workbinId, interactionEmail, null);
                }
                else
                {
                    log.DebugFormat("[.Email.] PullParentInboundEmailCommand :   wbId={0}, wbParam:{1}... use PlaceInteractionToGroupWorkbin", workbinId, workbinParameter);
                    opRes = wbOp.PlaceInteractionToGroupWorkbin(workbinId, workbinParameter, interactionEmail, null, null);
                }

                // A failed placement is only logged and does not change the returned result.
                if (!opRes)
                {
                    log.Error("PullParentInboundEmailCommand id = " + interactionEmail.Id + "...  Put Interaction back in Workbin " + workbinId + " failed");
                }
                //Do not pay attention to the result of this operation: let the interaction to be cancelled really happen
            }

            // Returns true only when the agent answered No in the confirmation box.
            return result;
        }
    }
}
