/*
 * Marks an interaction's outbound record as do-not-call when the agent has set the do-not-call
 * option in the disposition view model stored on the interaction's bundle. It runs as one step of
 * a command chain that shares the parameters dictionary. On success it writes "DoNotCall" = true
 * into that dictionary, and the mark-processed and set-call-result steps read that key and skip
 * their work. It returns false to let the chain go on. It returns true when no chain or record can
 * be found, or when the service call throws.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;

using Torravan.Enterprise.Model.Interaction;

using Torravan.Enterprise.Model.Channel;

using Torravan.Enterprise.Services;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Desktop.Modules.Core.Model;

using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Outbound.Windows.OutboundDisposition;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;


namespace Torravan.Desktop.Modules.Outbound.Model.Interactions
{
    [ElementOfCommandAttribute(parameters = "CommandParameter: Torravan.Desktop.Modules.Outbound.Model.Interactions.IInteraction")]
    class DoNotCallOutboundChainCommand : OutboundCommand
    {
        public DoNotCallOutboundChainCommand(IUnityContainer container)
            : base(container)
        {

        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {

            log.Info("DoNotCallOutboundChainCommand");

            // The permission is checked before anything else. Without it, nothing is read and the
            // chain continues.
            if (!OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canMarkDoNotCall"])
            {
                log.Debug("DoNotCallOutboundChainCommand : OutboundCanMarkDoNotCall is not granted, so do nothing");
                return false;
            }

            // A missing key or a non-bool value gives null, which counts as "not cleaning up".
            bool? interactionCleanUp = parameters.TryGetValue("InteractionCleanUp") as bool?;
            if (interactionCleanUp != null && ((bool)interactionCleanUp) == true)
            {
                log.Debug("DoNotCallOutboundChainCommand : InteractionCleanUp set, so do nothing");
                return false;
            }

            // Only interactions that carry an outbound chain record are handled. Anything else
            // returns false at once.
            IInteraction interaction = parameters.TryGetValue("CommandParameter") as IInteraction;
            if (interaction == null || !interaction.HasOutboundChainRecord)
            {
                return false;
            }

            // The dispatcher lambda below assigns this. It stays false on every branch that cannot
            // reach the disposition view model.
            bool doNotCall = false;

            if (!string.IsNullOrEmpty(interaction.BundleId))
            {
                IInteractionManager interactionManager = container.Resolve<IInteractionManager>();
                IInteractionsBundle interactionBundle = interactionManager.GetBundleById(interaction.BundleId);

                // Dispatcher.Invoke blocks until the lambda has run on the UI thread, so doNotCall
                // is final before it is tested below. With no running WPF application, nothing is
                // read.
                if (interactionBundle.UserData != null && System.Windows.Application.Current != null)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        IOutboundDispositionViewModel outboundDispositionViewModel = interactionBundle.UserData.TryGetValue("OutboundDispositionViewModel") as IOutboundDispositionViewModel;
                        if (outboundDispositionViewModel != null)
                        {
                            doNotCall = outboundDispositionViewModel.DoNotCall;
                        }
                        else
                        {
                            log.Debug("DoNotCallOutboundChainCommand : outboundDispositionViewModel is null");
                        }
                    }
                    ));
                }
                else
                {
                    log.Debug("DoNotCallOutboundChainCommand : interactionBundle.UserData is null");
                }
            }
            else
            {
                log.Debug("DoNotCallOutboundChainCommand : interaction.BundleId is null or empty");
            }

            // If the agent did not ask for do-not-call, the chain goes on untouched and
            // "DoNotCall" is never written.
            if (!doNotCall)
            {
                log.Debug("DoNotCallOutboundChainCommand : Do not apply Do Not Call !");
                return false;
            }

            // An earlier step may supply the record and chain. If either is missing, both come
            // from the interaction: its chain record and the first item in that chain's Records.
            IRecord record = parameters.TryGetValue("OutboundRecord") as IRecord;
            IChainRecord chainRecord = parameters.TryGetValue("OutboundChain") as IChainRecord;  
           
            if (chainRecord == null || record == null)
            {
                if (interaction != null)
                {
                    chainRecord = interaction.OutboundChainRecord;
                    if (chainRecord.Records != null && chainRecord.Records.Count > 0)
                    {
                        // Only the first record of the chain is used. If Records is null or empty,
                        // record stays null.
                        IEnumerator<IRecord> _enum = chainRecord.Records.GetEnumerator();
                        _enum.MoveNext();
                        record = _enum.Current;
                    }
                }
            }

            // Returning true here ends this step with an error logged, and "DoNotCall" is not
            // written.
            if (chainRecord == null || record == null)
            {
                log.Error("DoNotCallOutboundChainCommand : chain or record is null");
                return true;
            }

            try
            {
                log.Debug("DoNotCallOutboundChainCommand : Apply Do Not Call !!");
                // The flag is written before the service call. Later steps therefore skip marking
                // processed and setting a call result even if DoNotCallRecord then throws.
                parameters["DoNotCall"] = true;
                outboundService.DoNotCallRecord(chainRecord.Device, record, "No Reason", true, null, null);

            }
            catch (Exception exception)
            {
                log.Error("DoNotCallOutboundChainCommand : outboundService.DoNotCallRecord " + interaction + " , Exception ", exception);
                return true;
            }

            // Normal completion returns false so the rest of the chain runs.
            return false;
        }
    }

}
