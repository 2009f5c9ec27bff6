/*
 * Holds two commands for forwarding an inbound email to an external address.
 * PossibleToForwardEmailCommand checks that the email.forward-queue option is set and, when the
 * configuration server is connected, that a script with that name exists in the working tenant; if
 * either check fails it publishes a warning alert for the case and returns true.
 * AddForwardDataInboundEmailCommand checks the To and Cc address strings, reads the notepad text
 * on the UI thread, and attaches the forward data to the interaction as UserData. It then
 * overwrites the "Destination" parameter with the forward queue name. Both commands return true
 * when they abort and false when forwarding may go on.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Contacts.GraphicContact;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView.DispositionCodeView;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    #region Interaction Commands : PossibleToForwardEmailCommand

    [ElementOfCommand(parameters =
        "CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email.IInteractionInboundEmail")]
    internal class PossibleToForwardEmailCommand : InteractionEmailCommand
    {
        public PossibleToForwardEmailCommand(IUnityContainer container)
            : base(container)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("PossibleToForwardEmailCommand");
            // Both checks need an inbound email with an open UCS connection; without either the
            // command aborts.
            IInteractionInboundEmail interaction = parameters.TryGetValue("CommandParameter") as IInteractionInboundEmail;
            if (interaction == null)
            {
                log.Error("PossibleToForwardEmailCommand : no IInteractionInboundEmail found in CommandParameter");
                return true;
            }
            if (!IsUcsConnectionOpened("PossibleToForwardEmailCommand", interaction))
                return true;

            //Check that the email.forward-queue option exist in config server and it references a valid queue...
            string targetQueue = OpenMediaOptions.Default.EmailForwardQueue;
            // alertId and parameterArray stay null unless a check fails; a non-empty alertId at
            // the end is what turns the result into an abort.
            string alertId = null;
            object[] parameterArray = null;
            // A missing option yields the "OptionNotDefined" alert, with the option name as its
            // only parameter.
            if (string.IsNullOrEmpty(targetQueue))
            {
                // Target email.forward-queue option not defined !
                log.Error("PossibleToForwardEmailCommand : email.forward-queue IW option not defined to forward inbound email !");
                alertId = "Warning.EmailActionAborted.OptionNotDefined";
                parameterArray = new object[] { "email.forward-queue" };
            }
            else
            {
                //Try to find the queue on C.S. side
                IConfigurationService cfgSvr = container.Resolve<IConfigurationService>();
                // When the configuration service is unavailable or disconnected, the queue cannot
                // be checked, so only a debug line is written and the command lets forwarding go
                // on.
                if ((cfgSvr != null) && cfgSvr.IsConnected)
                {
                    // The queue is looked up as a script object by its exact name within the
                    // working tenant; a null result means no such script exists.
                    CfgScriptQuery qry = new CfgScriptQuery();
                    qry.TenantDbid = cfgSvr.WorkingTenant;
                    qry.Name = targetQueue;
                    CfgScript script = cfgSvr.RetrieveObject<CfgScript>(qry);
                    if (script == null)
                    {
                        //not OK !
                        log.Error("PossibleToForwardEmailCommand : email.forward-queue IW option ( = " + targetQueue +
                                  ")... queue not found on config side!");
                        alertId = "Warning.EmailActionAborted.OptionScriptValueNotFound";
                        // The alert parameters are the configured value followed by the option
                        // name.
                        parameterArray = new object[] { targetQueue, "email.forward-queue" };
                    }
                }
                else
                {
                    log.Debug("PossibleToForwardEmailCommand : can't check forward-queue IW option value ( = " + targetQueue + ") on config side");
                }
            }
            if (!string.IsNullOrEmpty(alertId))
            {
                var eventAggregator = container.Resolve<IEventAggregator>();
                if (interaction == null)
                {
                    eventAggregator.GetEvent<AlertEvent>().Publish(new AlertWarning(AlertSection.Public)
                    { Id = alertId, Target = "Text", Parameters = parameterArray });
                }
                else
                {
                    // The warning is tied to the interaction's case rather than the public
                    // section.
                    eventAggregator.GetEvent<AlertEvent>().Publish(new AlertWarning(interaction.CaseId)
                    { Id = alertId, Target = "Text", Parameters = parameterArray });
                }
                return true;
            }
            return false;
        }
    }

    #endregion

    #region Interaction Commands : AddForwardDataInboundEmailCommand

    [ElementOfCommand(parameters =
        "CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email.IInteractionInboundEmail|\r\n" +
        "                Destination: System.String|\r\n" +
        "                FwdCc: System.String|\r\n" +
        "                FwdInstructions: System.String")]
    internal class AddForwardDataInboundEmailCommand : InteractionEmailCommand
    {
        public AddForwardDataInboundEmailCommand(IUnityContainer container)
            : base(container)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("AddForwardDataInboundEmailCommand");
            // This command accepts any IInteractionEmail, and it needs the current enterprise
            // interaction as well as the email.
            IInteractionEmail email = parameters.TryGetValue("CommandParameter") as IInteractionEmail;
            if ((email == null) || (email.EntrepriseEmailInteractionCurrent == null))
            {
                log.Error("AddForwardDataInboundEmailCommand EntrepriseEmailInteractionCurrent is null");
                return true;
            }
            string externalAgentAddress = parameters.TryGetValue("Destination") as string;
            // A missing or empty Destination opens the disposition-code view for this interaction
            // and shows a "NoToRecipient" warning, the same as when parsing finds no address.
            if (string.IsNullOrEmpty(externalAgentAddress))
            {
                log.Debug("[.Email.FwdExt.] AddForwardDataInboundEmailCommand : Can't forward email. It should contains at least one To recipiant !");
                // Inform/open UWP reply/forward section
                var eventAggregator = container.Resolve<IEventAggregator>();
                eventAggregator.GetEvent<DispositionCodeEvent>().Publish(new DispositionCodeAlert { ExpandView = true, InteractionId = email.InteractionId });
                eventAggregator.GetEvent<AlertEvent>().Publish(new AlertWarning(email.CaseId)
                { Id = "Warning.ForwardEmailActionAborted.NoToRecipient", Target = "Text", Parameters = new object[] { } });
                return true;
            }

            //* [Forward] Action = Add the forward destination in UserData and set the Queue to email.forward-queue. Add the forwardto (probable customer) address in the UserData

            externalAgentAddress = externalAgentAddress.Replace(';', ',');
            string[] toParts = externalAgentAddress.Trim().Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            if (toParts.Length == 0)
            {
                log.Debug("[.Email.FwdExt.] AddForwardDataInboundEmailCommand : Can't forward email. It should contains at least one To recipiant !");
                // Inform/open UWP reply/forward section
                var eventAggregator = container.Resolve<IEventAggregator>();
                eventAggregator.GetEvent<DispositionCodeEvent>().Publish(new DispositionCodeAlert { ExpandView = true, InteractionId = email.InteractionId });
                eventAggregator.GetEvent<AlertEvent>().Publish(new AlertWarning(email.CaseId)
                { Id = "Warning.ForwardEmailActionAborted.NoToRecipient", Target = "Text", Parameters = new object[] { } });
                return true;
            }
            // More than one To address is allowed only when the multiple-To forward option is on;
            // otherwise the view is opened and a "MultipleRecipientNotEnabled" warning is shown.
            if ((toParts.Length > 1) && (!OpenMediaOptions.Default.EmailForwardEnableMultipleToAddresses))
            {
                log.Debug("[.Email.FwdExt.] AddForwardDataInboundEmailCommand : to contains more than on adr where as forward to multiple to addresses in not enabled");
                // Inform/open UWP reply/forward section
                var eventAggregator = container.Resolve<IEventAggregator>();
                eventAggregator.GetEvent<DispositionCodeEvent>().Publish(new DispositionCodeAlert { ExpandView = true, InteractionId = email.InteractionId});
                eventAggregator.GetEvent<AlertEvent>().Publish(new AlertWarning(email.CaseId)
                { Id = "Warning.ForwardEmailActionAborted.MultipleRecipientNotEnabled", Target = "Text", Parameters = new object[] { } });
                return true;
            }
            // Validation stops at the first badly formed address, which is passed as the alert
            // parameter; no disposition-code view is opened for this case.
            foreach (string addrPart in toParts)
            {
                if (!MediaInfo.IsStringValidEmailAddress(addrPart))
                {
                    log.Debug("[.Email.FwdExt.] AddForwardDataInboundEmailCommand : don't forward a new email with a wrong formatted address (" + addrPart + ")");
                    var eventAggregator = container.Resolve<IEventAggregator>();
                    if (email == null)
                    {
                        eventAggregator.GetEvent<AlertEvent>().Publish(new AlertWarning(AlertSection.Public)
                        { Id = "Warning.ForwardEmailActionAborted.WrongEmailAddressFormat", Target = "Text", Parameters = new object[] { addrPart } });
                    }
                    else
                    {
                        eventAggregator.GetEvent<AlertEvent>().Publish(new AlertWarning(email.CaseId)
                        { Id = "Warning.ForwardEmailActionAborted.WrongEmailAddressFormat", Target = "Text", Parameters = new object[] { addrPart } });
                    }
                    return true;
                }
            }
            // From here on the whole normalized string, with commas as separators, is used rather
            // than the split parts.
            log.Debug("[.Email.FwdExt.] AddForwardDataInboundEmailCommand ExternalAgentAddress = " + externalAgentAddress);

            string externalAgentCcAddress = parameters.TryGetValue("FwdCc") as string;
            // Cc is optional, but when present it is normalized and validated the same way as To,
            // with no limit on the number of addresses.
            if (string.IsNullOrEmpty(externalAgentCcAddress))
            {
                log.Debug("AddForwardDataInboundEmailCommand FwdCc is null");
            }
            else
            {
                externalAgentCcAddress = externalAgentCcAddress.Replace(';', ',');
                string[] ccParts = externalAgentCcAddress.Trim().Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string addrPart in ccParts)
                {
                    if (!MediaInfo.IsStringValidEmailAddress(addrPart))
                    {
                        log.Debug("[.Email.FwdExt.] AddForwardDataInboundEmailCommand : don't forward a new email with a wrong formatted address (" + addrPart + ")");
                        var eventAggregator = container.Resolve<IEventAggregator>();
                        if (email == null)
                        {
                            eventAggregator.GetEvent<AlertEvent>().Publish(new AlertWarning(AlertSection.Public)
                            { Id = "Warning.ForwardEmailActionAborted.WrongEmailAddressFormat", Target = "Text", Parameters = new object[] { addrPart } });
                        }
                        else
                        {
                            eventAggregator.GetEvent<AlertEvent>().Publish(new AlertWarning(email.CaseId)
                            { Id = "Warning.ForwardEmailActionAborted.WrongEmailAddressFormat", Target = "Text", Parameters = new object[] { addrPart } });
                        }
                        return true;
                    }
                }
                log.Debug("[.Email.FwdExt.] AddForwardDataInboundEmailCommand ExternalAgentCcAddress = " + externalAgentCcAddress);
            }

            // Instructions are optional; when empty they are left out of UserData.
            string externalAgentInstructions = parameters.TryGetValue("FwdInstructions") as string;
            if (string.IsNullOrEmpty(externalAgentInstructions))
            {
                log.Debug("AddForwardDataInboundEmailCommand FwdInstructions is null");
            }

            //EmailNotePad...
            try
            {
                string emailNotePad = null;
                // The notepad view model is kept in the email's UserData and read through the
                // application dispatcher. Invoke waits for the read to finish, so emailNotePad is
                // set before it is used below.
                Action d = () =>
                {
                    var notepadViewModel = (((IDictionary<string, object>)email.UserData).TryGetValue("NotepadViewModel"))
                                           as Modules.Windows.Interactions.INotepadViewModel;
                    if (notepadViewModel != null)
                    {
                        emailNotePad = notepadViewModel.Text;
                    }
                };
                // Without a running WPF application the notepad is not read, and no
                // IW_EmailNotepad entry is added.
                if (Application.Current != null)
                    Application.Current.Dispatcher.Invoke(d);

                // The GD_ keys, added only when the GAD option is set, repeat the address,
                // original employee id and user name that the IW_ keys always carry.
                Torravan.Platform.Commons.Collections.KeyValueCollection userData = new Torravan.Platform.Commons.Collections.KeyValueCollection();
                // Integrity GAD -------------------
                if (CoreOptions.Default.IsGADCompliant)
                {
                    userData.Add("GD_ExternalAgentAddress", externalAgentAddress);
                    userData.Add("GD_OriginalAgentEmployeeId", Agent.ConfPerson.EmployeeID);
                    userData.Add("GD_TransferrerUserName", Agent.UserName);
                }
                // Integrity GAD -------------------
                userData.Add("IW_ExternalAgentAddress", externalAgentAddress);
                userData.Add("IW_OriginalAgentEmployeeId", Agent.ConfPerson.EmployeeID);
                userData.Add("IW_TransferrerUserName", Agent.UserName);
                if (emailNotePad != null)
                {
                    userData.Add("IW_EmailNotepad", emailNotePad);
                }

                // Cc and instructions are added only when they have a value, so missing entries
                // mean none were given.
                if (!string.IsNullOrEmpty(externalAgentCcAddress))
                {
                    userData.Add("IW_ExternalAgentCcAddress", externalAgentCcAddress);
                }
                if (!string.IsNullOrEmpty(externalAgentInstructions))
                {
                    userData.Add("IW_ExternalAgentInstructions", externalAgentInstructions);
                }

                //
                // Set UserData in interaction (and not in correlatorData, see HandleActionSendReplyEmail)
                //
                email.SetAttachedData(userData);
                // The caller's "Destination" entry now holds the forward queue name instead of the
                // external address, which from here on is kept only in the attached
                // IW_ExternalAgentAddress.
                parameters["Destination"] = OpenMediaOptions.Default.EmailForwardQueue;
            }
            catch (Exception ex)
            {
                // Any failure while reading the notepad or attaching the data aborts the forward
                // with true.
                log.Error("AddForwardDataInboundEmailCommand , Exception " + email, ex);
                return true;
            }
            return false;
        }
    }
    #endregion
}
