/*
 * Guards a make-call request against an active voice agent reservation. The reservation option
 * must be on, and the voice media taken from the CommandParameter entry must report itself
 * reserved through its AgentReservationManager. In that case the command logs the expiration,
 * publishes a public warning alert carrying the manager's textual remaining time, and returns
 * true. In every other case, including a missing or non-voice parameter, it returns false.
 */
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
  internal class CheckAgentReservationVoiceMakeCallCommand : MediaVoiceCommand
  {
    public CheckAgentReservationVoiceMakeCallCommand(IUnityContainer container)
            : base(container)
    {
    }

    public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
    {
      log.Info("CheckAgentReservationVoiceMakeCallCommand");

      var media = parameters.TryGetValue(CommandProperties.CommandParameter) as IMediaVoice;

      if (VoiceOptions.Default.VoiceEnableAgentReservation == true)
      {
        // Unlike the state-change check, the media's own Reserved state is not tested here; only
        // the reservation manager's flag decides, and a null manager counts as not reserved.
        if (media != null && media.AgentReservationManager != null && media.AgentReservationManager.IsMediaVoiceReserved == true)
        {
          DateTime expiration = media.AgentReservationManager.ReservationExpirationTime;
          log.InfoFormat("CheckAgentReservationVoiceMakeCallCommand: Media voice {0} is reserved until {1}, cancelling make call action",
                                                                      media, expiration);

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

      if (log.IsDebugEnabled)
      {
        log.DebugFormat("CheckAgentReservationVoiceMakeCallCommand: Ignoring for media {0}", media);
      }

      return false;
    }
  }
}
