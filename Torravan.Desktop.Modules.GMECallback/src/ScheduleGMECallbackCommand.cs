/*
 * Schedules a callback from a dictionary of schedule data passed as CommandParameter. The data
 * goes to the callback service together with an optional AlertSection string. On success the
 * command publishes CloseNewCallbackDialog to the NewCallbackView so the dialog closes.
 */
namespace Torravan.Desktop.Modules.GMECallback
{
   using System.Collections.Generic;

   using Torravan.Desktop.Infrastructure;
   using Torravan.Desktop.Infrastructure.Commands;
   using Torravan.Desktop.Modules.Windows.Event;

   using Microsoft.Practices.Composite.Events;
   using Microsoft.Practices.Unity;

   [ElementOfCommand(parameters = "CommandParameter: System.Collections.Generic.Dictionary<string, object>")]
   internal class ScheduleGMECallbackCommand : GMECallbackCommand
   {
      public ScheduleGMECallbackCommand(IUnityContainer container)
         : base(container)
      {
      }

      public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
      {
         log.Info("ScheduleGMECallbackCommand");
         // The as cast needs a Dictionary<string, object> itself; any other dictionary type ends
         // here with true.
         Dictionary<string, object> scheduleData = parameters.TryGetValue("CommandParameter") as Dictionary<string, object>;
         if (scheduleData == null)
         {
            log.Error("ScheduleGMECallbackCommand schedule parameters Dictionary not found in CommandParameter");
            return true;
         }

         // A non-string value passes null to the service.
         string alertSection = parameters.TryGetValue("AlertSection") as string;
         bool scheduled = gMECallbackService.ScheduleGMSCallback(scheduleData, alertSection);
         if (scheduled)
         {
            log.Debug("ScheduleGMECallbackCommand... schedule success... send event to close the dialog !");
            IEventAggregator eventAggregator = container.Resolve<IEventAggregator>();
            eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent
            {
               SourceId = "NewCallbackView",
               Target = "NewCallbackView",
               TargetId = null,
               Action = new[]
               {
                  new GenericAction
                  {
                     Action = "CloseNewCallbackDialog",
                     Parameters = null
                  }
               }
            });
         }

         // Returns true when scheduling fails, or, as above, when no data is given; returns false
         // after a successful schedule and close event.
         return !scheduled;
      }
   }
}
