/*
 * Opens the new-callback dialog for an interaction. It takes the IInteraction from
 * CommandParameter and builds the NewCallbackContainerView shell on the UI thread. It then sends
 * the view a LoadInteraction event carrying the interaction, shows the dialog modally owned by the
 * main window, and removes the shell once the dialog closes. Execute returns true only when no
 * interaction is supplied.
 */
namespace Torravan.Desktop.Modules.GMECallback
{
   using System;
   using System.Collections.Generic;
   using System.Windows;

   using Torravan.Desktop.Infrastructure;
   using Torravan.Desktop.Infrastructure.Commands;
   using Torravan.Desktop.Infrastructure.DependencyInjection;
   using Torravan.Desktop.Infrastructure.ViewManager;
   using Torravan.Desktop.Modules.Core.Model.Interactions;
   using Torravan.Desktop.Modules.Windows.Event;

   using Microsoft.Practices.Composite.Events;
   using Microsoft.Practices.Unity;

   [ElementOfCommand(parameters = "CommandParameter:  Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction")]
   internal class InteractionOpenRescheduleDialogToAddNewCallbackCommand : GMECallbackCommand
   {
      public InteractionOpenRescheduleDialogToAddNewCallbackCommand(IUnityContainer container)
         : base(container)
      {
      }

      public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
      {
         log.Info("InteractionOpenRescheduleDialogToAddNewCallbackCommand");
         IInteraction interaction = parameters.TryGetValue("CommandParameter") as IInteraction;
         if (interaction == null)
         {
            log.Error("InteractionOpenRescheduleDialogToAddNewCallbackCommand... interaction not found in CommandParameter");
            // A missing interaction is the only path that returns true, and the dialog is never
            // built.
            return true;
         }

         // Without a WPF application nothing is shown, and the command still returns false.
         if (Application.Current != null)
         {
            // Invoke is synchronous, so Execute does not return until the dialog has been closed
            // and the shell removed.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
               IViewManager viewManager = ContainerAccessPoint.Container.Resolve<IViewManager>();
               Window newCallbackWindow = viewManager.InstantiateShell("RootContainerNewCallbackViewRegion", "NewCallbackContainerView", "NewCallbackContainerView", null).View as Window;
               if (newCallbackWindow != null)
               {
                  newCallbackWindow.Owner = Application.Current.MainWindow;
                  IEventAggregator eventAggregator = container.Resolve<IEventAggregator>();
                  // The event is published before ShowDialog because ShowDialog blocks; published
                  // afterwards, it would reach the view only once the dialog is gone.
                  eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent
                  {
                     SourceId = "Command",
                     Target = "NewCallbackView",
                     Context = null,
                     TargetId = null,
                     Action = new[]
                     {
                        new GenericAction
                        {
                           Action = "LoadInteraction",
                           Parameters = new object[] { interaction }
                        }
                     }
                  });
                  newCallbackWindow.ShowDialog();
               }

               // This runs also when the shell's view is not a Window, so the shell created above
               // is removed in that case too.
               viewManager.RemoveShell("NewCallbackContainerView");
            }));
         }

         return false;
      }
   }
}
