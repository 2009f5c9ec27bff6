/*
 * Shared base for the callback chain commands. The constructor keeps the Unity container and
 * resolves a logger and the callback service from it, so subclasses use these fields from Execute.
 */
namespace Torravan.Desktop.Modules.GMECallback
{
   using System.Collections.Generic;

   using Torravan.Desktop.Infrastructure.Commands;
   using Torravan.Platform.Commons.Logging;

   using Microsoft.Practices.Unity;

   /// <summary>
   /// Base class of the callback chain commands.
   /// </summary>
   internal class GMECallbackCommand : IElementOfCommand
   {
      protected readonly IUnityContainer container;
      protected ILogger log;
      protected readonly IWGMECallbackService gMECallbackService;

      public GMECallbackCommand(IUnityContainer container)
      {
         this.container = container;
         log = container.Resolve<ILogger>();
         // The child logger replaces the resolved one, so every subclass logs under
         // GMECallbackCommand.
         log = log.CreateChildLogger("GMECallbackCommand");
         gMECallbackService = container.Resolve<IWGMECallbackService>();
      }

      public virtual string Name { get; set; }

      /// <summary>
      /// The default step does nothing and returns false; every command here overrides it.
      /// </summary>
      public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
      {
         return false;
      }
   }
}
