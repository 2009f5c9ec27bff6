/*
 * Default exception analyzer that turns an error, warning or message request into the matching
 * Alert subclass and publishes it on AlertEvent, resolving the event aggregator from the container
 * on each call.
 */
using System;
using Microsoft.Practices.Composite;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Events;

namespace Torravan.Desktop.Infrastructure.ExceptionAnalyze
{
   public class ExceptionAnalyzer : IExceptionAnalyzer
   {
      protected readonly IUnityContainer container;

      public ExceptionAnalyzer( IUnityContainer container )
      {
         this.container = container;
      }

      /// <summary>
      /// The manager calls this for exceptions whose exact type was subscribed to this analyzer;
      /// this base body takes no action.
      /// </summary>
      public virtual void Analyze(Exception expcetion, string section, object[] parameters)
      {
      }

      public virtual void PublishError(string section, string id, string target, object[] parameters)
      {
         // Id, target and parameters pass unchanged to the alert, which translates them only when
         // its Message is read.
         container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish( new AlertError(section) { Id = id, Target = target, Parameters = parameters } );
      }

      public virtual void PublishWarning(string section, string id, string target, object[] parameters)
      {
          container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertWarning(section) { Id = id, Target = target, Parameters = parameters });
      }

      public virtual void PublishMessage(string section, string id, string target, object[] parameters)
      {
          container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertMessage(section) { Id = id, Target = target, Parameters = parameters });
      }
   }
}
