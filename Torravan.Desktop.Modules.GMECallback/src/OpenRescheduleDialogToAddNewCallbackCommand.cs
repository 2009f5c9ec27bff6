/*
 * Opens the new-callback dialog for a team communicator target. It reads the target id and display
 * name, then works out a default phone number and a list of phone numbers from the target type. On
 * the UI thread it builds the NewCallbackContainerView shell, sends it a LoadContact event with
 * those values, shows it modally over the main window and removes the shell after it closes. For a
 * Contact target the numbers come from the PhoneNumber data contacts in
 * AdditionalTargetInformation; for a custom contact the display name is used as the number. For
 * any other type the number is empty and the list has no entries. Execute returns false on every
 * path.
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
   using Torravan.Desktop.Modules.Core.Model.RoutingBase;
   using Torravan.Desktop.Modules.Windows.CrossData.TeamCommunicator;
   using Torravan.Desktop.Modules.Windows.Event;

   using Microsoft.Practices.Composite.Events;
   using Microsoft.Practices.Unity;

   [ElementOfCommand(parameters = "TargetId: System.String|\r\n                DestinationDisplayName: System.String|\r\n                TargetType: System.String|\r\n                AdditionalTargetInformation: Torravan.Desktop.Modules.Core.Model.RoutingBase.IRoutingBaseInformation")]
   internal class OpenRescheduleDialogToAddNewCallbackCommand : GMECallbackCommand
   {
      public OpenRescheduleDialogToAddNewCallbackCommand(IUnityContainer container)
         : base(container)
      {
      }

      public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
      {
         log.Info("OpenRescheduleDialogToAddNewCallbackCommand");
         string contactId = parameters.TryGetValue("TargetId") as string;
         log.Debug("OpenRescheduleDialogToAddNewCallbackCommand... contactId cf TargetId = " + contactId);
         string contactDisplayName = parameters.TryGetValue("DestinationDisplayName") as string;
         log.Debug("OpenRescheduleDialogToAddNewCallbackCommand... contactFullName cf DestinationDisplayName = " + contactDisplayName);
         // This stays empty unless one of the two target types below sets it; LoadContact then
         // receives an empty string, not null.
         string contactPhoneNumber = "";
         List<string> contactPhoneNumbers = new List<string>();

         // This stays at the enum default when the key is missing or its value cannot be unboxed.
         RoutingBasedTarget targetType = default(RoutingBasedTarget);
         if (parameters.ContainsKey("TargetType"))
         {
            try
            {
               // Unboxing needs a boxed RoutingBasedTarget. A string or null value throws, the
               // empty catch swallows it, and the target type keeps its default.
               targetType = (RoutingBasedTarget)parameters["TargetType"];
            }
            catch
            {
            }
         }

         if (targetType == RoutingBasedTarget.Contact)
         {
            if (parameters.ContainsKey("AdditionalTargetInformation"))
            {
               IRoutingBaseInformation targetInformation = parameters["AdditionalTargetInformation"] as IRoutingBaseInformation;
               // Phone numbers are looked up only in the DataContact entry of the target context;
               // without that entry the list stays empty.
               if (targetInformation != null && targetInformation.Context != null && targetInformation.Context.ContainsKey("DataContact"))
               {
                  IList<ITeamCommunicatorDataContact> dataContacts = targetInformation.Context["DataContact"] as IList<ITeamCommunicatorDataContact>;
                  if (dataContacts != null)
                  {
                     foreach (ITeamCommunicatorDataContact teamCommunicatorDataContact in dataContacts)
                     {
                        foreach (ITeamCommunicatorContactAttributeInfo attributeInfo in teamCommunicatorDataContact.AttributeInfo)
                        {
                           // The test is on the data contact's Name, not on the attribute. So
                           // every attribute value of a contact named PhoneNumber is taken, and
                           // contacts with other names give nothing. PhoneNumber is also one of
                           // the attributes the module's team communicator extension requests.
                           if (teamCommunicatorDataContact.Name == "PhoneNumber")
                           {
                              // Only the first value collected becomes the default number. For
                              // example, PhoneNumber values A, then B and C give default A and
                              // list [A, B, C].
                              if (contactPhoneNumbers.Count == 0)
                              {
                                 contactPhoneNumber = attributeInfo.Value;
                                 log.Debug("OpenRescheduleDialogToAddNewCallbackCommand... TargetInfo is Contact... teamCommunicatorDataContact.Name = PhoneNumber >>  PhoneNumber (default) = " + attributeInfo.Value);
                              }

                              contactPhoneNumbers.Add(attributeInfo.Value);
                              log.Debug("OpenRescheduleDialogToAddNewCallbackCommand... TargetInfo is Contact... teamCommunicatorDataContact.Name = PhoneNumber >>  PhoneNumber = " + attributeInfo.Value);
                           }
                        }
                     }
                  }
               }
            }
         }
         else if (targetType == RoutingBasedTarget.TypeCustomContact)
         {
            // For a custom contact the display name doubles as the phone number, and the list
            // stays empty.
            contactPhoneNumber = contactDisplayName;
            log.Debug("OpenRescheduleDialogToAddNewCallbackCommand... TargetInfo is Custom Contact... phone number is same as DisplayName! : " + contactDisplayName);
         }

         if (Application.Current != null)
         {
            // Invoke is synchronous, so Execute waits until the dialog is closed and the shell
            // removed.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
               IViewManager viewManager = ContainerAccessPoint.Container.Resolve<IViewManager>();
               Window newCallbackWindow = viewManager.InstantiateShell("RootContainerNewCallbackViewRegion", "NewCallbackContainerView", "NewCallbackContainerView", null).View as Window;
               if (newCallbackWindow != null)
               {
                  newCallbackWindow.Owner = Application.Current.MainWindow;
                  IEventAggregator eventAggregator = container.Resolve<IEventAggregator>();
                  // The event is published before ShowDialog, which blocks, so the view has the
                  // contact data when the dialog opens.
                  eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent
                  {
                     SourceId = "TeamCommunicatorView",
                     Target = "NewCallbackView",
                     Context = null,
                     TargetId = null,
                     Action = new[]
                     {
                        new GenericAction
                        {
                           // The parameters are positional: default number, contact id, number
                           // list, display name. This order must match what the LoadContact
                           // handler reads.
                           Action = "LoadContact",
                           Parameters = new object[] { contactPhoneNumber, contactId, contactPhoneNumbers, contactDisplayName }
                        }
                     }
                  });
                  newCallbackWindow.ShowDialog();
               }

               // The shell is removed also when its view was not a Window.
               viewManager.RemoveShell("NewCallbackContainerView");
            }));
         }

         return false;
      }
   }
}
