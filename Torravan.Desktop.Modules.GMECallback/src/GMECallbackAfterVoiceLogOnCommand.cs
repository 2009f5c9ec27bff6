/*
 * Starts the callback on a voice media after voice log-on. It acts only when the chain parameters
 * carry an IMediaVoice under "Media", the InteractionWorkspace.Callback.canUse task is granted,
 * and the callback service does not report StartedAtLogon. The log-off command stops the callback
 * only in the opposite case of that flag.
 */
namespace Torravan.Desktop.Modules.GMECallback
{
   using System;
   using System.Collections.Generic;

   using Torravan.Desktop.Infrastructure;
   using Torravan.Desktop.Infrastructure.Commands;
   using Torravan.Desktop.Infrastructure.Configuration;
   using Torravan.Desktop.Modules.Core;
   using Torravan.Desktop.Modules.Voice.Model.Agents;

   using Microsoft.Practices.Unity;

   internal class GMECallbackAfterVoiceLogOnCommand : GMECallbackCommand
   {
      public GMECallbackAfterVoiceLogOnCommand(IUnityContainer container)
         : base(container)
      {
      }

      public override string Name
      {
         get
         {
            return "GMECallbackAfterVoiceLogOnCommand";
         }
      }

      public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
      {
         log.Info("GMECallbackAfterVoiceLogOnCommand - Execute");
         try
         {
            // Anything that is not an IMediaVoice gives null through the as cast, and then no
            // callback is started.
            IMediaVoice media = parameters.TryGetValue("Media") as IMediaVoice;
            if (media != null
               && ((Options)CoreOptions.Default).Task["InteractionWorkspace.Callback.canUse"]
               && !gMECallbackService.StartedAtLogon)
            {
               gMECallbackService.StartCallback(media);
            }
         }
         catch (Exception exception)
         {
            log.Error("Exception in Execute method from GMECallbackAfterVoiceLogOnCommand", exception);
         }

         // False is returned whether the start ran, was skipped or threw.
         return false;
      }
   }
}
