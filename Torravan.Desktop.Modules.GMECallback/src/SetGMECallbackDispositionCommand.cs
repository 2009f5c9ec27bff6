/*
 * Saves the call result disposition of a GME callback interaction as a chain step. It takes the
 * IInteraction from CommandParameter and looks up the interaction's bundle through the interaction
 * manager. On the UI thread it asks the GMECallbackDispositionViewModel stored in the bundle's
 * UserData to set the disposition. When that call returns true, the command writes
 * MandatoryCallResultMissingError into the parameters and returns true. Every other path returns
 * false, including a missing interaction, bundle id, UserData or view model.
 */
namespace Torravan.Desktop.Modules.GMECallback
{
   using System;
   using System.Collections.Generic;
   using System.Windows;

   using Torravan.Desktop.Infrastructure;
   using Torravan.Desktop.Infrastructure.Commands;
   using Torravan.Desktop.Modules.Core.Model.Interactions;
   using Torravan.Desktop.Modules.GMECallback.Windows.Interactions.CallbackDisposition;

   using Microsoft.Practices.Unity;

   [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction")]
   internal class SetGMECallbackDispositionCommand : GMECallbackCommand
   {
      public SetGMECallbackDispositionCommand(IUnityContainer container)
         : base(container)
      {
      }

      public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
      {
         log.Info("SetGMECallbackDispositionCommand");
         IInteraction interaction = parameters.TryGetValue("CommandParameter") as IInteraction;
         // An interaction that does not allow a call result is skipped without error, the same as
         // a missing one.
         if (interaction == null || !interaction.IsItPossibleToSetCallResult)
         {
            if (interaction == null)
            {
               log.Debug("[.GMECallback.CallReult.] SetGMECallbackDispositionCommand... nothing done because interaction is null");
            }
            else if (!interaction.IsItPossibleToSetCallResult)
            {
               log.Debug("[.GMECallback.CallReult.] SetGMECallbackDispositionCommand... nothing done because interaction.IsItPossibleToSetCallResult = false!");
            }

            return false;
         }

         // The view model is stored on the bundle, not on the interaction, so an interaction with
         // no bundle id is skipped.
         if (!string.IsNullOrEmpty(interaction.BundleId))
         {
            IInteractionManager interactionManager = container.Resolve<IInteractionManager>();
            IInteractionsBundle interactionBundle = interactionManager.GetBundleById(interaction.BundleId);
            // Without a WPF application the disposition is not set, and the command returns false.
            if (interactionBundle.UserData != null && Application.Current != null)
            {
               // This is captured by the lambda; Invoke is synchronous, so the value is final when
               // tested below.
               bool setCallResultError = false;
               Application.Current.Dispatcher.Invoke(new Action(() =>
               {
                  IGMECallbackDispositionViewModel dispositionViewModel = interactionBundle.UserData.TryGetValue("GMECallbackDispositionViewModel") as IGMECallbackDispositionViewModel;
                  if (dispositionViewModel != null)
                  {
                     log.Debug("[.GMECallback.CallReult.] SetGMECallbackDispositionCommand : calls SetGMECallResultDisposition");
                     // Its return value is read as an error flag: true leads to
                     // MandatoryCallResultMissingError below.
                     setCallResultError = dispositionViewModel.SetGMECallbackDisposition();
                     return;
                  }

                  log.Debug("[.GMECallback.CallReult.] SetGMECallbackDispositionCommand : GMECallbackDispositionViewModel is null");
               }));

               if (setCallResultError)
               {
                  // The flag is written into the shared parameters so that code reading them after
                  // this step can see the error.
                  parameters["MandatoryCallResultMissingError"] = true;
                  return true;
               }
            }
            else
            {
               log.Debug("[.GMECallback.CallReult.] SetGMECallbackDispositionCommand : interactionBundle.UserData is null");
            }
         }
         else
         {
            log.Debug("[.GMECallback.CallReult.] SetGMECallbackDispositionCommand : interaction.BundleId is null or empty");
         }

         return false;
      }
   }
}
