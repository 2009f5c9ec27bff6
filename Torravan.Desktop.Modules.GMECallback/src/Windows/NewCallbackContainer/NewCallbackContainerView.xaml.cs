/*
 * Hosts the dialog for scheduling a new GMECallback and the "NewCallbackView" shown inside it.
 * Create registers the window with the theme manager, hands Context to the view model, subscribes
 * to GenericViewEvent, fills the "NewCallbackViewRegion" region and marks the embedded view's
 * model as Rescheduled. OK gathers scheduling data from the embedded view and runs the
 * "ScheduleNewGMECallback" chain of command; Cancel closes the window. ActionEventHandler reacts
 * to actions aimed at "NewCallbackView" by setting the title from a contact or interaction, or by
 * closing the window. Destroy reverses Create: it unregisters, unsubscribes, removes the region's
 * views and drops the cached view.
 */
namespace Torravan.Desktop.Modules.GMECallback.Windows.NewCallbackContainer 
{
   using System;
   using System.Collections.Generic;
   using System.Collections.ObjectModel;
   using System.Windows;
   using System.Windows.Controls;
   using System.Windows.Input;
   using Microsoft.Practices.Composite.Events;
   using Microsoft.Practices.Composite.Wpf.Events;
   using Microsoft.Practices.Unity;

   using Torravan.Desktop.Infrastructure;
   using Torravan.Desktop.Infrastructure.Commands;
   using Torravan.Desktop.Infrastructure.DependencyInjection;
   using Torravan.Desktop.Infrastructure.Theming;
   using Torravan.Desktop.Infrastructure.ViewManager;
   using Torravan.Desktop.Modules.Contacts;
   using Torravan.Desktop.Modules.Contacts.General;
   using Torravan.Desktop.Modules.Contacts.IWContact;
   using Torravan.Desktop.Modules.Core.Model.Interactions;
   using Torravan.Desktop.Modules.GMECallback.Windows;
   using Torravan.Desktop.Modules.GMECallback.Windows.NewCallback;
   using Torravan.Desktop.Modules.Windows.Event;
   using Torravan.Desktop.WPFCommon.Controls;
   using Torravan.Platform.Commons.Logging;
   using MyLanguage = Tomers.WPF.Localization.LanguageDictionary;
   using MyLanguageContext = Tomers.WPF.Localization.LanguageContext;

   /// <summary>
   /// The dialog Add New Callback.
   /// </summary>
   public partial class NewCallbackContainerView : CustomWindow, INewCallbackContainerView
   {
     

      /// <summary>
      /// Container Dependency Injection
      /// </summary>
      private IUnityContainer container;

      /// <summary>
      /// Logger 
      /// </summary>
      private readonly ILogger log;

      /// <summary>
      /// The view manager.
      /// </summary>
      private readonly IViewManager viewManager;

      /// <summary>
      /// The aggregator of PRISM framework.
      /// </summary>
      private readonly IEventAggregator aggregator;

      /// <summary>
      /// Action Event handler for dialog
      /// </summary>
      private SubscriptionToken subscriptionTokenActionEventHandler;

      /// <summary>
      /// Cached by Create from the region and cleared by Destroy; while it is null, the OK button
      /// does nothing.
      /// </summary>
      private INewCallbackView newCallbackView;

      /// <summary>
      /// Initializes a new instance of the <see cref="NewCallbackContainerView"/> class.
      /// </summary>
      /// <param name="container">
      /// Container
      /// </param>
      /// <param name="log">
      /// Logger
      /// </param>
      /// <param name="viewModel">
      /// The view Model.
      /// </param>
      /// <param name="aggregator">
      /// PRISM Framework aggregator.
      /// </param>
      /// <param name="viewManager">
      /// The view manager.
      /// </param>
      public NewCallbackContainerView(IUnityContainer container, ILogger log, INewCallbackContainerViewModel viewModel, IEventAggregator aggregator, IViewManager viewManager)
      {
         this.container = container;
         // Model is stored in DataContext before InitializeComponent, so the XAML bindings resolve
         // against the view model from the start.
         this.Model = viewModel;

         this.log = log.CreateChildLogger("NewCallbackContainerView");
         this.log.Debug("NewCallbackContainerView()");
         this.aggregator = aggregator;
         this.viewManager = viewManager;
         this._maskResizeCursor = true;
         
         this.InitializeComponent();
      }

      #region INewCallbackContainerView Members

      /// <summary>
      /// Gets or sets the model.
      /// </summary>
      public INewCallbackContainerViewModel Model
      {
         // Yields null if DataContext holds some other type.
         get { return this.DataContext as INewCallbackContainerViewModel; }
         set { this.DataContext = value; }
      }

      /// <summary>
      /// Gets or sets the context.
      /// </summary>
      /// <value>The context.</value>
      public object Context { get; set; }

      /// <summary>
      /// Called by the View Manager to create the new callback dialog.
      /// </summary>
      public void Create()
      {
         // Registers the window for theming; Destroy and the Closed handler both unregister it.
         container.Resolve<IThemeManager>().Register(this);
     

         // Initialize model
         INewCallbackContainerViewModel model = this.Model;
         // The context given by the view manager is handed to the view model.
         model.Context = this.Context;

         // Subscribe
         this.subscriptionTokenActionEventHandler = this.aggregator.GetEvent<GenericViewEvent>().Subscribe(this.ActionEventHandler, ThreadOption.PublisherThread, true);

         // Add the new callback views
         viewManager.InstantiateViewsInRegion(this, "NewCallbackViewRegion");

         // The embedded view is looked up by name only once; later Create calls reuse the cached
         // reference until Destroy clears it.
         if (this.newCallbackView == null)
         {
            this.newCallbackView = viewManager.GetViewInRegion(this, "NewCallbackViewRegion", "NewCallbackView") as INewCallbackView;
         }

         // Both the view and its model must exist before the Rescheduled flag can be set.
         if (this.newCallbackView != null && this.newCallbackView.Model != null)
         {
            this.newCallbackView.Model.Rescheduled = true;
         }
      }

      /// <summary>
      /// Called by the View Manager to destroy the new callback dialog.
      /// </summary>
      public void Destroy()
      {
         // Unregistration here is through the injected container; the Closed handler does the same
         // through ContainerAccessPoint.
         this.container.Resolve<IThemeManager>().Unregister(this);

         // Unsubscribe.
         aggregator.GetEvent<GenericViewEvent>().Unsubscribe(subscriptionTokenActionEventHandler);

         // Remove all the views of the region.
         viewManager.RemoveAllViewsInRegion(this, "NewCallbackViewRegion");
         // Cleared so that a later Create looks the view up again in the rebuilt region.
         this.newCallbackView = null;
      }

       private void MyNewCallbackContainerView_Loaded(object sender, RoutedEventArgs e)
      {
         
      }   

      /// <summary>
      /// Called when the dialog is closed.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
      private void MyNewCallbackContainerView_Closed(object sender, EventArgs e)
      { 
         // Resolves the theme manager from the global container rather than the injected one.
         ContainerAccessPoint.Container.Resolve<IThemeManager>().Unregister(this);
      }

        /// <summary>
        /// Handles the MouseLeftButtonDown event of the TitleBar control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        private void TitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A double click toggles maximize only when the window is resizable; any other press
            // drags the window.
            if (e.ClickCount == 2)
            {
                if (this.ResizeMode != System.Windows.ResizeMode.NoResize)
                {
                    CustomWindowCommands.MaximizeWindow.Execute(null);
                }
            }
            else
            {
                DragMove();
            }
        }

      /// <summary>
      /// When Cancel button is clicked, close the dialog.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
      private void CancelButton_Click(object sender, RoutedEventArgs e)
      {
         // Closing raises Closed, which unregisters the window from the theme manager.
         this.Close();
      }

      /// <summary>
      /// When OK button is clicked, schedule the new callback.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
      private void OkButton_Click(object sender, RoutedEventArgs e)
      {
         log.Debug("[.GMECallback.Reschedule.] OkButton_Click...");
         if (this.newCallbackView != null)
         {
            // Payload for the chain of command: "CommandParameter" carries the embedded view's
            // data and "AlertSection" names the section.
            var newCallback = new System.Collections.Generic.Dictionary<string, object>();

            // Get the data to schedule the callback
            System.Collections.Generic.Dictionary<string, object> parentCommandParameters  = this.newCallbackView.GetDataToScheduleCallback();
            
            // When the view returns no data, the payload lacks "CommandParameter" but the command
            // still runs with "AlertSection".
            if (parentCommandParameters != null) 
            {
              // Add the data and execute the command
              newCallback.Add("CommandParameter", parentCommandParameters);
            }

            newCallback.Add("AlertSection", "NewCallbackView");

            // If no chain of command named "ScheduleNewGMECallback" exists, the click has no
            // effect. The window is not closed here; it closes on Cancel or on a
            // "CloseNewCallbackDialog" action.
            var scheduleNewGMECallbackCOC = this.container.Resolve<ICommandManager>().GetChainOfCommandByName("ScheduleNewGMECallback");
            if (scheduleNewGMECallbackCOC != null)
            {
              scheduleNewGMECallbackCOC.Execute(newCallback);
            }
            
         }
      }
      #endregion

      #region Message Mgmt
      /// <summary>
      /// Subscribed in Create on the publisher thread with a kept-alive reference, and unsubscribed
      /// in Destroy.
      /// </summary>
      public void ActionEventHandler(object EventObject)
      {
         GenericEvent objectEvent = EventObject as GenericEvent;

         string ContextId = GestDictionnary.GetContextId(Context);
         if (objectEvent != null)
         {
            // Events are filtered only by Target, so each open instance of this window handles
            // every action sent to "NewCallbackView".
            if (objectEvent.Target == "NewCallbackView")
            {
               // Items that are not GenericAction, or whose Action is not a string, are skipped.
               foreach (object objectAction in objectEvent.Action)
               {
                  // Filter the action for this View
                  GenericAction objectSimpleAction = objectAction as GenericAction;
                  if (objectSimpleAction != null)
                  {
                     string objectActionName = objectSimpleAction.Action as string;
                     object[] objectActionParam = objectSimpleAction.Parameters;
                     if (objectActionName != null)
                     {
                        switch (objectActionName)
                        {
                          // LoadContact needs at least four parameters: index 3 is the display
                          // name and index 0 the phone number used when the name is null or empty.
                          case "LoadContact":

                            log.Debug("[.GMECallback.Reschedule.] ActionEventHandler... LoadContact...");
                            // Update the dialog title
                           if (objectActionParam == null || ((objectActionParam as object[]).Length < 4))
                           {
                              // continue skips to the next action in the foreach, leaving the
                              // title unchanged.
                              continue;
                           }

                            string contactDisplayName = objectActionParam[3] as string;
                            log.Debug("[.GMECallback.Reschedule.] ActionEventHandler... LoadContact... update dialog title with contactDisplayName = " + contactDisplayName);

                            // For parameters {"100", a, b, ""} the name is empty, so the title is
                            // built from "100".
                            if (string.IsNullOrEmpty(contactDisplayName)) 
                            {
                               string phoneNumber = objectActionParam[0] as string;
                               contactDisplayName = phoneNumber;
                                log.Debug("[.GMECallback.Reschedule.] ActionEventHandler... LoadContact... update dialog title with contactDisplayName is null or empty so get PhoneNumber = " + contactDisplayName);
                            }

                            // The translated pattern's {0} is filled with the chosen name, giving
                            // for example "New Callback to 100".
                            MyLanguage curLanguage = MyLanguage.GetDictionary(MyLanguageContext.Instance.Culture);
                            this.Title = String.Format((string)curLanguage.Translate("GMECallback.AddNewCallbackContainerView.TitleNewCallback", "Title", "New Callback to {0}", typeof(String)), contactDisplayName);
                             break;

                          // LoadInteraction needs one parameter, an IInteraction; its name can
                          // come back empty, and the title is still set with an empty name.
                          case "LoadInteraction":
                              log.Debug("[.GMECallback.Reschedule.] ActionEventHandler... LoadInteraction...");
                                // Update the dialog title
                                if (objectActionParam == null || ((objectActionParam as object[]).Length < 1))
                                {
                                    continue;
                                }
                                IInteraction interaction = objectActionParam[0] as IInteraction;
                                string interactionContactDisplayName = GetInteractionContactDisplayName(interaction);

                                log.Debug("[.GMECallback.Reschedule.] ActionEventHandler... LoadInteraction... update dialog title with interaction contact display name = " + interactionContactDisplayName);
                                MyLanguage curLanguageInter = MyLanguage.GetDictionary(MyLanguageContext.Instance.Culture);
                                this.Title = String.Format((string)curLanguageInter.Translate("GMECallback.AddNewCallbackContainerView.TitleNewCallback", "Title", "New Callback to {0}", typeof(String)), interactionContactDisplayName);
                                break;

                          // Lets another component close this dialog by sending this action.
                          case "CloseNewCallbackDialog":
                              // Close current newCallback dialog
                              this.Close();
                              break;

                         // Unknown action names are only logged.
                         default:
                            log.Debug("[.GMECallback.Reschedule.] ActionEventHandler... default ... objectSimpleAction : " + objectActionName);
                            break;
                        }
                     }
                  }
               }
            }
         }

      }

      /// <summary>
      /// Builds a display name from the "Contact.Object" entry in the interaction's user data;
      /// returns an empty string when the interaction, its user data, that key or an IIWContact
      /// value is missing.
      /// </summary>
      private string GetInteractionContactDisplayName(IInteraction interaction)
      {
        string contactDisplayName = "";

        if ((interaction != null) && (interaction.UserData != null) && (((IDictionary<string, object>)interaction.UserData).ContainsKey("Contact.Object")))
        {
          log.Debug("[.GMECallback.Reschedule.] " + interaction + " GetInteractionContactDisplayName... Interaction.UserData != null) && (Interaction.UserData.ContainsKey(InteractionUserData.ContactObject)");
          IIWContact contactObject = ((IDictionary<string, object>)interaction.UserData)["Contact.Object"] as IIWContact;
          if (contactObject != null)
          {
            var firstName = "";
            var lastName = "";
            var email = "";
            var number = "";

            ObservableCollection<IDataContact> listDataContact = null ;

            if (contactObject!= null) 
            {
              log.Debug("[.defaultContactDisplayName.] GetInteractionContactDisplayName... listDataContact from iwContact... ");
              listDataContact = contactObject.ListDataContact;
            }     
            else
            {
              log.Debug("[.defaultContactDisplayName.] GetInteractionContactDisplayName... iwContact is NULL!! ");
            }

            // Every entry is scanned and names are compared case-insensitively; if several entries
            // share a name, the last one wins.
            if (listDataContact != null) 
            {
              foreach (IDataContact info in listDataContact)
              {
                if (String.Compare(info.Name, "LastName", true) == 0)
                {
                  lastName = info.PrimaryValue;
                }
                if (String.Compare(info.Name, "FirstName", true) == 0)
                {
                  firstName = info.PrimaryValue;
                }
                if (String.Compare(info.Name, "PhoneNumber", true) == 0)
                {
                  number = info.PrimaryValue;
                }
                if (String.Compare(info.Name, "EmailAddress", true) == 0)
                {
                  email = info.PrimaryValue;
                }
              }
            }
            else 
            {
              log.Debug("[.defaultContactDisplayName.] GetInteractionContactDisplayName... listDataContact is NULL !! ");
            }
            
            // Priority is "First Last", then the first name alone, then the last name alone; for
            // FirstName "Ana" and an empty LastName the result is "Ana".
            if (!String.IsNullOrEmpty(firstName))
            {
              contactDisplayName = firstName;
              if (!String.IsNullOrEmpty(lastName))
              {
                contactDisplayName = contactDisplayName + " " + lastName;
              }
            }
            else if (!String.IsNullOrEmpty(lastName))
            {
              contactDisplayName = lastName;
            }

            // Let's try
            if (String.IsNullOrEmpty(contactDisplayName))
            {
              // With no name parts, the phone number is used, then the email; with FirstName and
              // LastName empty, PhoneNumber "100" gives "100" even if an email is present.
              if (!String.IsNullOrEmpty(number))
              {
                contactDisplayName = number;
              }
              else if (!String.IsNullOrEmpty(email))
              {
                contactDisplayName = email;
              }
            }
          }
        }

        // Empty string when no contact data yielded a value.
        return contactDisplayName;
      }
      #endregion
   }
}
