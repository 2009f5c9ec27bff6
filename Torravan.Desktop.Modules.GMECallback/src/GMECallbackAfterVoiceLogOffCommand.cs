/*
 * Stops the callback on a voice media after voice log-off. It acts only when three conditions
 * hold: the chain parameters carry an IMediaVoice under "Media", the
 * InteractionWorkspace.Callback.canUse task is granted, and the callback service reports
 * StartedAtLogon. It is the counterpart of the log-on command, which starts the callback only when
 * that flag is false.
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

   internal class GMECallbackAfterVoiceLogOffCommand : GMECallbackCommand
   {
      public GMECallbackAfterVoiceLogOffCommand(IUnityContainer container)
         : base(container)
      {
      }

      public override string Name
      {
         get
         {
            return "GMECallbackAfterVoiceLogOffCommand";
         }
      }

      public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
      {
         log.Info("GMECallbackAfterVoiceLogOffCommand - Execute");
         try
         {
            // Anything that is not an IMediaVoice gives null through the as cast, and then nothing
            // is stopped.
            IMediaVoice media = parameters.TryGetValue("Media") as IMediaVoice;
            if (media != null
               && ((Options)CoreOptions.Default).Task["InteractionWorkspace.Callback.canUse"]
               && gMECallbackService.StartedAtLogon)
            {
               gMECallbackService.StopCallback(media);
            }
         }
         catch (Exception exception)
         {
            log.Error("Exception in Execute method from GMECallbackAfterVoiceLogOffCommand", exception);
         }

         // False is returned on every path, also after a caught exception, which is only logged.
         return false;
      }
   }
}
