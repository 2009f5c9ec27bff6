using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.Voice.Model.Agents
{
  /// <summary>
  /// Check agent reservation on voice media. If  the agent is reserved on voice, we cannot allow closing the application. 
  /// </summary>
  internal class CheckAgentReservationVoiceIsItPossibleToExitCommand : MediaVoiceCommand
  {
    public CheckAgentReservationVoiceIsItPossibleToExitCommand(IUnityContainer container)
            : base(container)
    {
    }

    public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
    {
      log.Info("CheckAgentReservationVoiceIsItPossibleToExitCommand");

      // Scans every media on the place, and the first reserved voice media vetoes exit. With no
      // place or no media list, exit is allowed.
      var agent = this.container.Resolve<IAgent>();
      if (agent.Place != null && agent.Place.ListOfMedia != null)
      {
        foreach (IMedia activeMedia in agent.Place.ListOfMedia)
        {
          var media = activeMedia as IMediaVoice;

          if (VoiceOptions.Default.VoiceEnableAgentReservation == true)
          {
            if (media != null && media.MediaState.State == Core.Model.Agents.Status.Reserved)
            {
              // for VEI can cause current media is not reserved , but in fact due to the lazy init
              // media reservation can be not initialized yet
              if (media.AgentReservationManager != null && media.AgentReservationManager.IsMediaVoiceReserved == true)
              {
                DateTime expiration = media.AgentReservationManager.ReservationExpirationTime;
                log.InfoFormat("CheckAgentReservationVoiceIsItPossibleToExitCommand: Media voice {0} is reserved until {1}, it is not possible to exit application",
                                                                                            media, expiration);
                // Unlike the other reservation checks, no alert is published here, so only the log
                // records why exit was refused.
                return true;
              }
            }
          }

          // Non-voice entries also reach this line, with media null.
          if (log.IsDebugEnabled)
          {
            log.DebugFormat("CheckAgentReservationVoiceIsItPossibleToExitCommand: Ignoring {0}", media);
          }
        }
      }
      else
      {
        if (log.IsDebugEnabled)
        {
          log.DebugFormat("CheckAgentReservationVoiceIsItPossibleToExitCommand: Ignoring, no media on place");
        }
      }

      return false;
    }
  }
}
