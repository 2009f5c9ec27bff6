using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.Voice.Model.Agents
{
  /// <summary>
  /// Check agent reservation on voice media. If  the agent is reserved on voice, the agent cannot change his state to not ready.
  /// </summary>
  internal class CheckAgentReservationVoiceChangeStateCommand : MediaVoiceCommand
  {
    public CheckAgentReservationVoiceChangeStateCommand(IUnityContainer container)
            : base(container)
    {
    }

    /// <summary>
    /// Returns true only when the state change must be blocked. It returns false when reservation
    /// is disabled, the media is absent or not voice, or the media is not reserved.
    /// </summary>
    public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
    {
      log.Info("CheckAgentReservationVoiceChangeStateCommand");

      var media = parameters.TryGetValue(CommandProperties.Media) as IMediaVoice;
       
      if (VoiceOptions.Default.VoiceEnableAgentReservation == true)
      {
        // Both the media status and the reservation manager must report a reservation. A null
        // manager or a false flag lets the change go ahead.
        if (media != null && media.MediaState.State == Core.Model.Agents.Status.Reserved)
        {
          // for VEI can cause current media is not reserved , but in fact due to the lazy init
          // media reservation can be not initialized yet

          if (media.AgentReservationManager != null && media.AgentReservationManager.IsMediaVoiceReserved == true)
          {
            DateTime expiration = media.AgentReservationManager.ReservationExpirationTime;
            log.InfoFormat("CheckAgentReservationVoiceChangeStateCommand: Media voice {0} is reserved until {1}, cancelling media change action",
                                                                        media, expiration);

            // The agent sees the remaining reservation time before the change is refused.
            container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
                new AlertWarning(AlertSection.Public)
                {
                  Id = "Voice.AgentReservation.AgentReservedError",
                  Target = PropertyId.Text,
                  Parameters = new object[] { string.Format("{0}", media.AgentReservationManager.TextualRemainingTime) }

                });
            return true;
          }
        }
      }

      if (log.IsDebugEnabled)
      {
        log.DebugFormat("CheckAgentReservationVoiceChangeStateCommand: Ignoring for media {0}", media);
      }

      return false;
    }
  }
}
