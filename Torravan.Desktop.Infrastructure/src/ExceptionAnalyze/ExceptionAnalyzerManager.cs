/*
 * Routes exceptions to analyzers registered per exception type. The Publish overloads fill in the
 * Public section and null parameters, and all of them end in the four-argument form. That form
 * either hands the exception to its analyzer or reports a generic error through the container's
 * default analyzer.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite;
using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.Infrastructure.Events;

namespace Torravan.Desktop.Infrastructure.ExceptionAnalyze
{
   class ExceptionAnalyzerManager : IExceptionAnalyzerManager
   {
      protected Dictionary<Type, IExceptionAnalyzer> table;
      private IUnityContainer container;

      public ExceptionAnalyzerManager( IUnityContainer container )
      {
         this.container = container;
         table = new Dictionary<Type, IExceptionAnalyzer>();
      }

      public void Subscribe(Type type, IExceptionAnalyzer exceptionAnalyzer)
      {
         // Dictionary.Add throws ArgumentException if the type is already registered, so each type
         // has exactly one analyzer.
         table.Add(type, exceptionAnalyzer);      
      }

      public void Publish( Exception exp )
      {
         Publish( exp, AlertSection.Public, null );
      }

      public void Publish( Exception exp, object[] parameters )
      {
          Publish(exp, AlertSection.Public, parameters);
      }

      public void Publish( Exception exp, string section )
      {
          Publish(exp, section, null);
      }

      public void Publish(Exception exp, string section, object[] parameters)
      {
         // The lookup uses the exact runtime type, so a registration for a base exception type
         // does not match a derived exception.
         if ( table.ContainsKey( exp.GetType() ) )
         {
            IExceptionAnalyzer exceptionAnalyzer = table[ exp.GetType() ];
            if ( exceptionAnalyzer != null )
            {
               exceptionAnalyzer.Analyze(exp, section, parameters);   
            }
         }
         else
         {
            container.Resolve<IExceptionAnalyzer>().PublishError(section, "Windows.ErrorLoginView.ErrorWithOutToDo", "Text", new object[] { exp.Message });
         }
      }
   }
}
