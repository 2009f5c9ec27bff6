/*
 * Reschedules a GME callback interaction from its reschedule toolbar as one step of a command
 * chain, using the shared parameters dictionary as memory between runs. It first checks that the
 * interaction is a rescheduled GME callback. It skips scheduling if a rescheduled phone number is
 * already recorded, and fails at once if an earlier error is recorded. Otherwise it reads the
 * schedule data from the toolbar view model in the interaction's UserData on the UI thread and
 * schedules it through the callback service with the interaction's case id. It then writes either
 * RescheduledCallbackError or RescheduledCallbackPhoneNumber back into the parameters.
 */
namespace Torravan.Desktop.Modules.GMECallback
{
   using System;
   using System.Collections.Generic;
   using System.Windows;

   using Torravan.Desktop.Infrastructure;
   using Torravan.Desktop.Infrastructure.Commands;
   using Torravan.Desktop.Modules.Core.Model.Interactions;
   using Torravan.Desktop.Modules.GMECallback.Windows.Interactions.CallbackReschedule;

   using Microsoft.Practices.Unity;

   [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction")]
   internal class RescheduleGMECallbackInteractionCommand : GMECallbackCommand
   {
      public RescheduleGMECallbackInteractionCommand(IUnityContainer container)
         : base(container)
      {
      }

      public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
      {
         log.Info("RescheduleGMECallbackInteractionCommand");
         IInteraction interaction = parameters.TryGetValue("CommandParameter") as IInteraction;
         if (interaction == null)
         {
            log.Error("RescheduleGMECallbackInteractionCommand interaction not found in CommandParameter");
            // A missing interaction returns true. Interactions that are not rescheduled GME
            // callbacks return false below and pass through untouched.
            return true;
         }

         if (!interaction.IsCallFromGMECallback())
         {
            log.Debug("[.GMECallback.] RescheduleGMECallbackInteractionCommand... returns because interaction is not seen as GME Callback ");
            return false;
         }

         if (!interaction.IsRescheduled)
         {
            log.Debug("[.GMECallback.Reschedule.] RescheduleGMECallbackInteractionCommand... returns because callback is not Rescheduled ");
            return false;
         }

         string rescheduledPhoneNumber = null;
         // A phone number left by an earlier successful run means the callback is already
         // scheduled, so it is not scheduled twice.
         if (parameters.ContainsKey("RescheduledCallbackPhoneNumber"))
         {
            rescheduledPhoneNumber = parameters.TryGetValue("RescheduledCallbackPhoneNumber") as string;
            if (rescheduledPhoneNumber != null)
            {
               log.Debug("[.GMECallback.Reschedule.] RescheduleGMECallbackInteractionCommand : cmd param contains RescheduledCallbackPhoneNumber " + rescheduledPhoneNumber + "... callback already rescheduled !");
               return false;
            }
         }

         if (parameters.ContainsKey("RescheduledCallbackError"))
         {
            // The as cast gives null for any non-bool value, so only a stored true stops the chain
            // here.
            bool? rescheduledError = parameters.TryGetValue("RescheduledCallbackError") as bool?;
            if (rescheduledError == true)
            {
               log.Debug("[.GMECallback.Reschedule.] RescheduleGMECallbackInteractionCommand : cmd param contains RescheduledRecordError " + rescheduledError + "... callback already rescheduled (Error!)");
               return true;
            }
         }

         // Without UserData the toolbar view model cannot be found. This is treated as an error,
         // though no error flag is written.
         if (interaction.UserData == null)
         {
            log.Debug("[.GMECallback.Reschedule.] RescheduleGMECallbackInteractionCommand : interaction.UserData is null... can't get RescheduleToolbarViewModel");
            return true;
         }

         // This stays false unless the service call runs and succeeds, so a missing application or
         // view model ends on the error path below.
         bool rescheduleResult = false;
         if (Application.Current != null)
         {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
               // Invoke is synchronous, so the phone number and result set inside this lambda are
               // visible after it returns.
               InteractionGMECallbackRescheduleToolbarViewModel rescheduleToolbarViewModel = interaction.UserData.TryGetValue("InteractionGMECallbackRescheduleToolbarViewModel") as InteractionGMECallbackRescheduleToolbarViewModel;
               if (rescheduleToolbarViewModel != null)
               {
                  Dictionary<string, object> scheduleData = rescheduleToolbarViewModel.GetDataToScheduleCallback();
                  if (scheduleData != null)
                  {
                     // The number is read from the schedule data before scheduling; it stays null
                     // when the schedule data is null.
                     rescheduledPhoneNumber = scheduleData.TryGetValue("PhoneNumber") as string;
                  }

                  rescheduleResult = gMECallbackService.ScheduleGMSCallback(scheduleData, interaction.CaseId);
                  // This returns from the lambda only, skipping the log line meant for a missing
                  // view model.
                  return;
               }

               log.Debug("[.GMECallback.Reschedule.] RescheduleGMECallbackInteractionCommand : RescheduleToolbarViewModel is null");
            }));
         }

         if (!rescheduleResult)
         {
            // The flag is recorded so that a later run with the same parameters returns true at
            // once instead of rescheduling.
            parameters["RescheduledCallbackError"] = true;
            return true;
         }

         if (rescheduledPhoneNumber != null)
         {
            log.Debug("[.GMECallback.Reschedule.] RescheduleGMECallbackInteractionCommand[" + interaction.ToString() + "] : Add RescheduledCallbackPhoneNumber to chainCommand parameters");
            // The number is recorded so that a later run with the same parameters returns false
            // without scheduling again; with no phone number nothing is recorded.
            parameters["RescheduledCallbackPhoneNumber"] = rescheduledPhoneNumber;
         }

         return false;
      }
   }
}
