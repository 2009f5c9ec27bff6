/*
 * Implements callback commands that run as links of named command chains. Each one reads its
 * interaction from the shared parameters dictionary under "CommandParameter" and returns false to
 * let the chain go on or true to stop it. Reject, MarkProcessed and ParkParent do real work: they
 * call callbackService or start another chain, but only after a guard check by
 * IsActionQueueOptionDefined with an action name, an option key and a configured queue. The
 * Possible* commands return little more than that guard result. Reschedule and ParkParent read
 * view models from an interaction's UserData through a synchronous Dispatcher.Invoke, so the
 * captured locals are set before the method goes on. Shared state travels in two ways: Reschedule
 * writes RescheduledCallbackPhoneNumber or RescheduledCallbackError into the parameters
 * dictionary, and ParkParent stores the parked callback's id on the voice interaction under
 * IW_WebcallbackInteractionId, the same key PullParent reads from its parameters.
 */
using System;
using System.Collections.Generic;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Extensions;

namespace Torravan.Desktop.Modules.Callback.Model.Interactions
{
    /// <summary>
    /// Tells the command infrastructure that this link expects the callback interaction under the
    /// CommandParameter key; the same declaration is repeated on each callback-only command below.
    /// </summary>
    [Infrastructure.Commands.ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Callback.Model.Interactions.IInteractionCallback")]
    class RejectInteractionCallbackCommand : InteractionCallbackCommand
    {
        /// <summary>
        /// The container goes to the base class, which supplies the inherited container, log and
        /// callbackService members that Execute uses.
        /// </summary>
        public RejectInteractionCallbackCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Rejects the current enterprise callback through callbackService. A missing interaction,
        /// a missing enterprise callback or an exception from the service returns true and stops
        /// the chain; a call that returns normally gives false.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("RejectInteractionCallbackCommand");
            // The 'as' cast yields null for a value that is not an IInteractionCallback, and the
            // check below treats that like a missing parameter.
            var interaction = parameters.TryGetValue("CommandParameter") as IInteractionCallback;
            if (interaction == null || interaction.EntrepriseCallbackInteractionCurrent == null)
            {
                log.Error("RejectInteractionCallbackCommand esdkCallback is null");
                return true;
            }  

            try
            {
                log.Debug("[.Callback.] RejectInteractionCallbackCommand... calls RejectCallback ");
                callbackService.RejectCallback(interaction.EntrepriseCallbackInteractionCurrent, null, null, null);
                // Reached only when RejectCallback returned without throwing.
                return false;
            }
            catch (Exception exp)
            {
                // The exception is logged with the enterprise callback's text and swallowed, so
                // the caller sees only the true result.
                log.Error("RejectInteractionCallbackCommand RejectCallback " + interaction.EntrepriseCallbackInteractionCurrent + " , Exception ", exp);

                return true;
            }
        }
    }

    [Infrastructure.Commands.ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Callback.Model.Interactions.IInteractionCallback")]
    class PossibleToRescheduleInteractionCallbackCommand : InteractionCallbackCommand
    {
        public PossibleToRescheduleInteractionCallbackCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Acts as a gate with no side effects: after the null check it returns the guard result
        /// for the Reschedule action, computed from the webcallback.reschedule-queue option and the
        /// configured reschedule queue.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            var interaction = parameters.TryGetValue("CommandParameter") as IInteractionCallback;
            if (interaction == null || interaction.EntrepriseCallbackInteractionCurrent == null)
            {
                log.Error("PossibleToRescheduleInteractionCallbackCommand esdkCallback is null");
                return true;
            }

            return IsActionQueueOptionDefined(interaction, "Reschedule", "webcallback.reschedule-queue", CallbackOptions.Default.CallbackRescheduleQueue);
        }
    }

    [Infrastructure.Commands.ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Callback.Model.Interactions.IInteractionCallback")]
    class RescheduleInteractionCallbackCommand : InteractionCallbackCommand
    {
        public RescheduleInteractionCallbackCommand(IUnityContainer container)
            : base(container)
        {
        }
        // Public Method (used for each callback media in ChainOfCommand )
       
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            // The checks run in a fixed order: a callback that is not rescheduled, or a reschedule
            // already recorded in the parameters, ends the command before the queue guard and the
            // UI call run, so repeated runs with the same dictionary do not reschedule twice.
            log.Info("RescheduleInteractionCallbackCommand");
            var interaction = parameters.TryGetValue("CommandParameter") as IInteractionCallback;
            if (interaction == null || interaction.EntrepriseCallbackInteractionCurrent == null)
            {
                log.Error("RescheduleInteractionCallbackCommand esdkCallback is null");
                return true;
            }
            // A callback that is not marked rescheduled is left alone, and the chain goes on.
            if (!interaction.IsRescheduled)
            {
                log.Debug("[.Callback.] RescheduleInteractionCallbackCommand... returns because callback is not Rescheduled ");
                return false;
            }

            string rescheduledPhoneNumber = null;
            // This command stores the number at the end of a successful run, so finding it here
            // means the reschedule has already happened for this dictionary; the chain continues
            // without calling the view model again.
            if (parameters.ContainsKey("RescheduledCallbackPhoneNumber"))
            {
                rescheduledPhoneNumber = parameters.TryGetValue("RescheduledCallbackPhoneNumber") as string;
                if (rescheduledPhoneNumber != null)
                {
                    log.Debug("[.Callback.Reschedule.] RescheduleInteractionCallbackCommand : cmd param contains RescheduledCallbackPhoneNumber " + rescheduledPhoneNumber + "... callback already rescheduled !");
                    return false;
                }
            }

            bool? rescheduledCallbackError = null;
            // A stored true flag comes from an earlier run whose reschedule call returned true;
            // that state stops the chain again here.
            if (parameters.ContainsKey("RescheduledCallbackError"))
            {
                rescheduledCallbackError = parameters.TryGetValue("RescheduledCallbackError") as bool?;
                if (rescheduledCallbackError.HasValue && rescheduledCallbackError.GetValueOrDefault()==true)
                {
                    log.Debug("[.Callback.Reschedule.] RescheduleInteractionCallbackCommand : cmd param contains RescheduledCallbackError " + rescheduledCallbackError + "... callback already rescheduled (Error!)");
                    return true;
                }
            }

            // A true guard result stops the chain before any UI work.
            if (IsActionQueueOptionDefined(interaction, "Reschedule", "webcallback.reschedule-queue", CallbackOptions.Default.CallbackRescheduleQueue))
            {
                return true;
            }

            // The dispatcher lambda below dereferences UserData, so a null UserData has to stop
            // the chain here.
            if (interaction.UserData == null)
            {
                log.Debug("RescheduleInteractionCallbackCommand : interaction.UserData is null");
                return true;
            }

            // Reschedule
            bool rescheduleResult=false;
            // Invoke runs the lambda synchronously on the UI thread, so rescheduleResult and
            // rescheduledPhoneNumber are assigned before the check that follows. Without a WPF
            // Application the block is skipped, rescheduleResult stays false and the number stays
            // null, so the method ends by returning false.
            if (System.Windows.Application.Current != null)
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    var rescheduleToolbarViewModel = interaction.UserData.TryGetValue("InteractionCallbackRescheduleToolbarViewModel") as
                        Callback.Windows.Interactions.MediaView.CallbackReschedule.InteractionCallbackRescheduleToolbarViewModel;
                    if (rescheduleToolbarViewModel != null)
                    {
                        // The out argument writes straight into the captured local, and that value
                        // is what gets copied into the parameters afterwards.
                        rescheduleResult = rescheduleToolbarViewModel.RescheduleCallback(out rescheduledPhoneNumber);

                    }
                    else
                    {
                        log.Debug("RescheduleInteractionCallbackCommand : RescheduleToolbarViewModel is null");
                        // This return exits only the lambda; Execute continues with
                        // rescheduleResult still false.
                        return;
                    }

                });

            // A true result from RescheduleCallback is recorded as RescheduledCallbackError in the
            // shared dictionary. The chain stops now, and a later run with the same parameters
            // stops at the error check above.
            if (rescheduleResult)
            {
                parameters["RescheduledCallbackError"] = true;

                return true;
            }

            // Update CreateEntrepriseCallbackInteractionCommand ChainCommand
            if (rescheduledPhoneNumber != null)
            {
                log.Debug("[.Callback.Reschedule.] RescheduleInteractionCallbackCommand["+interaction.ToString()+"] : Add RescheduledCallbackPhoneNumber to chainCommand parameters");
                // Later links of the chain can read the number from the dictionary, and a repeat
                // run of this command returns early at the RescheduledCallbackPhoneNumber check.
                parameters["RescheduledCallbackPhoneNumber"] = rescheduledPhoneNumber; // => Save PhoneNumber (in callback attachedData) before close.
            }
           
            // Reached both when a number was stored and when the view model gave none; in either
            // case the chain continues.
            return false;
        }
    }

    [Infrastructure.Commands.ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Callback.Model.Interactions.IInteractionCallback")]
    class PossibleToMarkProcessedInteractionCallbackCommand : InteractionCallbackCommand
    {
        public PossibleToMarkProcessedInteractionCallbackCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Same gate shape as the reschedule gate, but for the MarkProcessed action with the
        /// webcallback.complete-queue option and the configured complete queue.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            var interaction = parameters.TryGetValue("CommandParameter") as IInteractionCallback;
            if (interaction == null || interaction.EntrepriseCallbackInteractionCurrent == null)
            {
                log.Error("PossibleToMarkProcessedInteractionCallbackCommand esdkCallback is null");
                return true;
            }
            return IsActionQueueOptionDefined(interaction, "MarkProcessed", "webcallback.complete-queue", CallbackOptions.Default.CallbackCompleteQueue);
        }
    }

    [Infrastructure.Commands.ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Callback.Model.Interactions.IInteractionCallback")]
    class MarkProcessedInteractionCallbackCommand : InteractionCallbackCommand
    {
        public MarkProcessedInteractionCallbackCommand(IUnityContainer container)
            : base(container)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            // Marks the callback processed: it copies the selected disposition into the callback's
            // call result, attaches a close-interaction context to the correlator string and calls
            // CallbackProcessed on the complete queue.
            log.Info("MarkProcessedInteractionCallbackCommand");
            var interaction = parameters.TryGetValue("CommandParameter") as IInteractionCallback;
            if (interaction == null || interaction.EntrepriseCallbackInteractionCurrent == null)
            {
                log.Error("MarkProcessedInteractionCallbackCommand esdkCallback is null");
                return true;
            }

            // Rescheduled callbacks are skipped but the chain is not stopped, so marking processed
            // and rescheduling never both apply to one callback.
            if (interaction.IsRescheduled)
            {
                log.Debug("[.Callback.] MarkProcessedInteractionCallbackCommand... do not apply CallbackProcessed if callback is rescheduled");
                return false;
            }

            if (IsActionQueueOptionDefined(interaction, "MarkProcessed", "webcallback.complete-queue", CallbackOptions.Default.CallbackCompleteQueue))
            {
                return true;
            }

            try
            {
                // Push callback result on the callback history
                string callbackResult = "";
                // Example: with a disposition code named "Sale" selected, callbackResult becomes
                // "Sale". With no code selected it stays "", so an earlier non-empty CbCallResult
                // is cleared to "" before the callback is processed.
                if ((interaction.DispositionCode != null) &&
                     (interaction.DispositionCode.SelectedDispositionCodeValue != null))
                {
                    callbackResult = interaction.DispositionCode.SelectedDispositionCodeValue.Name;
                }
                // The write and its log happen only when the value actually changes.
                if (interaction.EntrepriseCallbackInteractionCurrent.CbCallResult != callbackResult)
                {
                    interaction.EntrepriseCallbackInteractionCurrent.CbCallResult = callbackResult;
                    log.Debug("[.Callback.] MarkProcessedInteractionCallbackCommand... set CallbackCallResult(= " + callbackResult + ") before markProcessed!");
                }
                else
                {
                    log.Debug("[.Callback.] MarkProcessedInteractionCallbackCommand... DC = CallbackCallResult(= " + interaction.EntrepriseCallbackInteractionCurrent.CbCallResult +") no update before markProcessed!");
                }

                log.Debug("[.Callback.] MarkProcessedInteractionCallbackCommand... calls CallbackProcessed (queue: " + CallbackOptions.Default.CallbackCompleteQueue + ")");

                // The value is null when the chain supplied no CorrelatorData; AddContext is also
                // given null by PullParent, and its returned string replaces this one.
                var correlatorData = parameters.TryGetValue("CorrelatorData") as string;
                // The context describes a CloseInteraction command in Completed state. It is
                // attached to the correlator string under the name
                // CommandInteractionOpenMediaContext, so it travels with the CallbackProcessed
                // request.
                var commandInteractionOpenMediaContext = new Torravan.Desktop.Modules.OpenMedia.Model.Interactions.InteractionOpenMedia.CommandInteractionOpenMediaContext()
                {
                    State = Torravan.Enterprise.Model.Interaction.InteractionStateType.Completed,
                    Command = Torravan.Desktop.Modules.OpenMedia.Model.Interactions.InteractionOpenMedia.CommandInteractionOpenMediaContextCommand.CloseInteraction,
                    Redundancy = 2
                };
                correlatorData = container.Resolve<Core.Utils.Context.IContextManager>().AddContext(correlatorData, "CommandInteractionOpenMediaContext", commandInteractionOpenMediaContext);
                log.DebugFormat("[.Callback.] MarkProcessedInteractionCallbackCommand...Request CloseInteraction Command {0} , correlatorData:{1}"
                            , interaction, correlatorData);

                // The configured complete queue is the destination; false is returned only when
                // the call did not throw.
                callbackService.CallbackProcessed(interaction.EntrepriseCallbackInteractionCurrent, CallbackOptions.Default.CallbackCompleteQueue
                                                  , null, null, correlatorData);
                return false;
            }
            catch (Exception exp)
            {
                // Any exception from the result update, context creation or service call ends here
                // and stops the chain.
                log.Error("MarkProcessedInteractionCallbackCommand MarkProcessedCallback " + interaction.EntrepriseCallbackInteractionCurrent + " , Exception ", exp);

                return true;
            }
        }
    }

    /// <summary>
    /// The park commands accept any IInteraction, for example a voice consultation, not only a
    /// callback, because the callback to park is found through parent links.
    /// </summary>
    [Infrastructure.Commands.ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Callback.Model.Interactions.IInteraction")]
    class PossibleToParkParentInteractionCallbackCommand : InteractionCallbackCommand
    {
        public PossibleToParkParentInteractionCallbackCommand(IUnityContainer container)
            : base(container)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            // After execution,
            // if command must be executed => The chainOfCommand continue to execute next commands
            // else => The chainOfCommand is CANCELED

            var interaction = parameters.TryGetValue("CommandParameter") as IInteraction;

            // Unlike the Park command, this gate tests the interaction passed in, not the parent
            // callback it leads to.
            return IsActionQueueOptionDefined(interaction, "Park", "webcallback.park-queue", CallbackOptions.Default.CallbackParkQueue);
        }
    }

    [Infrastructure.Commands.ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Callback.Model.Interactions.IInteraction")]
    class ParkParentInteractionCallbackCommand : InteractionCallbackCommand
    {
        public ParkParentInteractionCallbackCommand(IUnityContainer container)
            : base(container)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            // After execution,
            // if command must be executed => The chainOfCommand continue to execute next commands
            // else => The chainOfCommand is CANCELED
            log.Info("ParkParentInteractionCallbackCommand");
            IInteraction interaction = parameters.TryGetValue("CommandParameter") as IInteraction;

            // The callback id is looked for in two places: on the closing interaction itself when
            // it has a parent callback, or otherwise on its ParentInteraction. Example: callback C
            // starts voice V, and W is a child of V; closing V uses V's id, and closing W uses V's
            // id through W's parent.
            string callbackId = null;

            // Holds whichever interaction carried the callback id; its notepad is copied to the
            // callback and it later receives the callback id. It stays null when no id was found.
            IInteraction voiceCalledFromCallback=null;
            // Check if current interaction (that is closing) is the consultion ((ex:voice) that is calling, from a callback with the current interaction we want to place in queue)
            if (interaction.HasParentCallback)
            {
                // A consultation HAS a parent callback that is here
                callbackId = interaction.ParentIWCallbackId;
                if (!string.IsNullOrEmpty(callbackId))
                {
                    voiceCalledFromCallback = interaction;
                    log.Debug("[.Callback.] ParkParentInteractionCallbackCommand... interaction has a callback as parent... parentId = " + callbackId);
                }
            }
            else
            {
                // Second case: the closing interaction's parent is the consultation that was
                // started from the callback.
                var consultationInteraction= interaction.ParentInteraction;
                if ((consultationInteraction != null) && (consultationInteraction.HasParentCallback))
                {
                    callbackId = consultationInteraction.ParentIWCallbackId;
                    if (!string.IsNullOrEmpty(callbackId))
                    {
                        voiceCalledFromCallback = consultationInteraction;
                        log.Debug("[.Callback.] ParkParentInteractionCallbackCommand... interaction has a voice as parent that has a callback as parent (consultation)... parentId = " + callbackId);
                    }
                }
            }

            // With no parent callback id there is nothing to park, so the chain goes on normally.
            if (string.IsNullOrEmpty(callbackId))
            {
                log.Debug("[.Callback.] ParkParentInteractionCallbackCommand interaction has no callback as parent... "+ interaction);
                return false; // Continue next commands
            }

            var interactionManager = container.Resolve<Core.Model.Interactions.IInteractionManager>();
            // The id is resolved through the interaction manager; a missing interaction or one
            // that is not a callback lets the chain continue.
            var parentCallbackInteraction = interactionManager.GetInteractionById(callbackId) as IInteractionCallback;
            if (parentCallbackInteraction == null)
            {
                log.Debug("[.Callback.] ParkParentInteractionCallbackCommand parentCallbackInteraction (id: " + callbackId + ") not found");
                return false; // Continue next commands
            }

            if (parentCallbackInteraction.EntrepriseCallbackInteractionCurrent == null)
            {
                log.Debug("[.Callback.] ParkParentInteractionCallbackCommand parentCallbackInteraction.EntrepriseCallbackInteractionCurrent is null");
                return false; // Continue next commands
            }
            // The enterprise id is read before any work is done; after the park chain has been
            // started it is written onto the voice interaction.
            var parentCallbackInteractionId = parentCallbackInteraction.EntrepriseCallbackInteractionCurrent.Id;
            
            // The guard is applied to the parent callback, not to the closing interaction.
            if (IsActionQueueOptionDefined(parentCallbackInteraction, "Park", "webcallback.park-queue", CallbackOptions.Default.CallbackParkQueue))
            {
                return true;
            }

            // Collects the notepad text and the reschedule values so that one SetAttachedData call
            // writes them together, and only when something was collected.
            KeyValueCollection transferInfoToAddInAttachedData = new KeyValueCollection();

            string voiceCallbackNotepad = null;
            if (voiceCalledFromCallback != null)
            { 
                // Save voice-callback's Notepad in callback AttachedData As IW_WebCallbackNotepadText
                if (System.Windows.Application.Current != null)
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        // The notepad view model is read on the UI thread through a synchronous
                        // Invoke, so voiceCallbackNotepad is set before the emptiness check below.
                        var voiceToCallbackNotepadViewModel = voiceCalledFromCallback.UserData.TryGetValue("NotepadViewModel") as Modules.Windows.Interactions.INotepadViewModel;
                        if (voiceToCallbackNotepadViewModel != null)
                        {
                            voiceCallbackNotepad = voiceToCallbackNotepadViewModel.Text;
                        }
                    });
            }

            if (!string.IsNullOrEmpty(voiceCallbackNotepad))
            {
                transferInfoToAddInAttachedData.Add("IW_WebCallbackNotepadText", voiceCallbackNotepad);

                log.Debug("[.Callback.] ParkParentInteractionCallbackCommand... add current notepad text in transferInfoToAddInAttachedData, Notepad = " + voiceCallbackNotepad);
            }

            // Save callback's rescheduleInfo in callback AttachedData
            KeyValueCollection rescheduleInfo = null;
            // Reschedule parameters are gathered only for a rescheduled callback, and only inside
            // a running WPF application.
            if ((parentCallbackInteraction.IsRescheduled) && (System.Windows.Application.Current != null))
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    var rescheduleToolbarViewModel = parentCallbackInteraction.UserData.TryGetValue("InteractionCallbackRescheduleToolbarViewModel") as Callback.Windows.Interactions.MediaView.CallbackReschedule.InteractionCallbackRescheduleToolbarViewModel;
                    if (rescheduleToolbarViewModel != null)
                    {
                        log.Debug("[.Callback.] ParkParentInteractionCallbackCommand... calls rescheduleToolbarViewModel.SaveRescheduleParametersInAttachedData");
                        rescheduleInfo = rescheduleToolbarViewModel.GetRescheduleParametersToAddInAttachedDataBeforeTransfer();
                    }
                    else
                    {
                        log.Debug("ParkParentInteractionCallbackCommand : RescheduleToolbarViewModel is null");
                        // This return exits only the lambda, leaving rescheduleInfo null, so the
                        // stale-value cleanup below runs.
                        return;
                    }
                });
            }

            // An empty collection counts the same as null and falls into the cleanup branch.
            if ((rescheduleInfo != null) && (rescheduleInfo.Count > 0))
            {
                transferInfoToAddInAttachedData.Add(rescheduleInfo);
                log.Debug("[.Callback.] ParkParentInteractionCallbackCommand... add current rescheduleInfo in transferInfoToAddInAttachedData");
            }
            else
            {
                log.Debug("[.Callback.] ParkParentInteractionCallbackCommand... no rescheduleInfo to save");

                // If already rescheduled and not currently (while transfer initiated) then remove previous rescheduled values

                var rescheduleFromDateTime = parentCallbackInteraction.GetAttachedData("IW_WebCallbackRescheduleFromDateTime") as string;
                // IW_WebCallbackRescheduleFromDateTime is the marker for earlier reschedule
                // values. Example: the callback was rescheduled before the transfer but is no
                // longer marked rescheduled, so rescheduleInfo is null, the marker is non-empty
                // and all five reschedule keys are removed together.
                if (!string.IsNullOrEmpty(rescheduleFromDateTime))
                {
                    log.Debug("[.Callback.] ParkParentInteractionCallbackCommand... no rescheduleInfo to save... but remove previous one!");
                    // No info to save because callback is not rescheduled... but if callback was rescheduled, we must remove rescheduleInfo because callback is not rescheduled anymore!
                    parentCallbackInteraction.RemoveAttachedData("IW_WebCallbackRescheduleFromDateTime");
                    parentCallbackInteraction.RemoveAttachedData("IW_WebCallbackRescheduleTillDateTime");
                    parentCallbackInteraction.RemoveAttachedData("IW_WebCallbackRescheduleSelectedPhoneNumber");
                    parentCallbackInteraction.RemoveAttachedData("IW_WebCallbackRescheduleAddPhoneAsNewNumber");
                    parentCallbackInteraction.RemoveAttachedData("IW_WebCallbackRescheduleNewNumberToAdd");
                 }
            }
            // An empty collection is never written, so existing attached data stays as it was.
            if (transferInfoToAddInAttachedData.Count > 0)
            {
                parentCallbackInteraction.SetAttachedData(transferInfoToAddInAttachedData);
                log.Debug("[.Callback.] ParkParentInteractionCallbackCommand... SetAttachedData with all transferInfoToAddInAttachedData");
            }
            
            try
            {
                // Case 2 with Pull : Place in queue callback, return false to continue with 
                log.Debug("[.Callback.] ParkParentInteractionCallbackCommand... calls InteractionOpenMediaPlaceInQueue (queue: " + CallbackOptions.Default.CallbackParkQueue + ")");

                // The park is done by another named chain. If that chain is not found, no park is
                // requested, but the callback id is still stored on the voice and the command
                // returns false.
                IChainOfCommand placeInQueueCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionOpenMediaPlaceInQueue");
                if (placeInQueueCommand != null)
                {
                    // BeginExecute starts the chain without waiting, and EndExecute is called from
                    // its completion callback. It passes the parent callback, the configured park
                    // queue as Destination, and AutoCloseInteraction set to true.
                    placeInQueueCommand.BeginExecute(new Dictionary<string, object>
                                               {
                                                 {"CommandParameter", parentCallbackInteraction},
                                                 {"Destination", CallbackOptions.Default.CallbackParkQueue}, 
                                                 {"AutoCloseInteraction", true}
                                               }
                                        , ar =>
                                        {
                                            placeInQueueCommand.EndExecute(ar);
                                        }, null);

                }
                // Save parent callback id
                log.Debug("[.Callback.] ParkParentInteractionCallbackCommand... save parent callback id in voice attached data... to be pulled after transfer");
                // This key matches the IW_WebcallbackInteractionId parameter that
                // PullParentInteractionCallbackCommand reads to pull the parked callback back.
                if (voiceCalledFromCallback != null)
                {
                    // When the core options ask for GAD compliance, the same id is also stored
                    // under the GD_ key.
                    if (Modules.Core.CoreOptions.Default.IsGADCompliant)
                    {
                        voiceCalledFromCallback.SetAttachedData("GD_WebcallbackInteractionId", parentCallbackInteractionId);
                    }
                    voiceCalledFromCallback.SetAttachedData("IW_WebcallbackInteractionId", parentCallbackInteractionId);
                }

                // Return false to continue to execute next chainOfCommand => InteractionOpenMediaPlaceInQueue, ... 
                return false;

            }
            catch (Exception exp)
            {
                // Any exception while writing attached data, starting the park chain or storing
                // the id stops the chain.
                log.Error("ParkParentInteractionCallbackCommand ParkCallback " + parentCallbackInteraction.EntrepriseCallbackInteractionCurrent + " , Exception ", exp);

                return true;
            }

        }


    }
   /// <summary>
   /// Declares two inputs: the interaction under CommandParameter and the parked callback's
   /// enterprise id as a string.
   /// </summary>
   [Infrastructure.Commands.ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Callback.Model.Interactions.IInteraction|\r\n                IW_WebcallbackInteractionId: System.String")]
    class PullParentInteractionCallbackCommand : InteractionCallbackCommand
    {
        public PullParentInteractionCallbackCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Pulls the parked callback back to the agent through the open media service, using a
        /// correlator that names the child interaction.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("PullParentInteractionCallbackCommand");
            IInteraction interaction = parameters.TryGetValue("CommandParameter") as IInteraction;
            string callbackId = parameters.TryGetValue("IW_WebcallbackInteractionId") as string;
            // With no callback id there is nothing to pull, so the chain continues.
            if (string.IsNullOrEmpty(callbackId))
            {
                log.Debug("[.Callback.] PullParentInteractionCallbackCommand no callbackId in command parameter !");
                return false;
            }
            var contextManager = container.Resolve<Core.Utils.Context.IContextManager>();
            // A new correlator string is built from null, carrying the child interaction's id
            // under VoiceChildCallbackId.
            var correlatorData = contextManager.AddContext(null, "VoiceChildCallbackId", interaction.InteractionId);


            // Pull parent
            log.Debug("[.Callback.] PullParentInteractionCallbackCommand... try to pull parent callback id = " + callbackId);
            // Both services are resolved by their registered names from the enterprise service
            // provider.
            var enterpriseServiceProvider = container.Resolve<Enterprise.Model.ServiceModel.IEnterpriseServiceProvider>();
            var openMediaService = enterpriseServiceProvider.Resolve<Enterprise.Services.IOpenMediaService>("openmediaService");
            var channelService = enterpriseServiceProvider.Resolve<Enterprise.Services.IChannelService>("channelService");

            var agent = container.Resolve<Core.Model.Agents.IAgent>();
            Enterprise.Model.Device.IDevice voiceDevice = null;
            Enterprise.Model.Channel.IClientChannel channel = null;
            // The first open-media entry in the agent's place supplies the device; any later ones
            // are ignored.
            foreach (Core.Model.Agents.IMedia media in agent.Place.ListOfMedia)
            {
                var om = media as OpenMedia.Model.Agents.IMediaOpenMedia;
                if (om != null)
                {
                    voiceDevice = om.AgentMultimedia.DevicePlace;
                    break;
                }
            }

            if (voiceDevice != null)
            {
                channel = channelService.GetChannel(voiceDevice);
                // The same device is used to pick the channel and as the pull target; the
                // correlator built above goes with the request.
                var  envelope = openMediaService.Pull(channel, voiceDevice, callbackId
                                                      , null, null, 5000, correlatorData);
                // Only a context state of Failed counts as failure; a null envelope, header or
                // context is treated as success and the chain continues.
                if ((envelope != null) && (envelope.Header != null) && (envelope.Header.CurrentContext != null) &&
                    (envelope.Header.CurrentContext.ContextState == Enterprise.Model.Interaction.ContextStateType.Failed))
                {
                    log.Error("[.Callback.] PullParentInteractionCallbackCommand... Pull failed : " + envelope.Header.Message);
                    return true;
                }
                return false; // Continue next commands

            }
            // Without an open-media device in the agent's place nothing is pulled, and the chain
            // stops.
            log.Error("PlaceInQueueIdOpenMediaCommand : Can't pull interaction. There is no place for the agent.");
            return true;
        }
    }

}
