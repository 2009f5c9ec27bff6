/*
 * Sends an agent's in-focus time for an interaction to the telephony server as a distributed user
 * event, and reports the outcome through the parameters dictionary. Execute reads the media,
 * interaction id and time, and falls back to the disaster-recovery pair when the channel is
 * closed. It then sends one synchronous request and writes "True" or "False" to the
 * ReturnCommandValue entry. The method's own return value is false on every path.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Voice.Protocols;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Special;
using Microsoft.Practices.Unity;
using System.Collections.Generic;
using ChannelState = Torravan.Platform.Commons.Protocols.ChannelState;

namespace Torravan.Desktop.Modules.Voice.Model.Agents
{
  using System;

  /// <summary>
  /// The declared parameters match the three dictionary entries Execute reads: Media, InFocusTime
  /// and InteractionId.
  /// </summary>
  [ElementOfCommand(parameters = @"|
            Media: Torravan.Desktop.Modules.Core.Model.Agents.IMedia|
            InFocusTime: int|
            InteractionId: string|")]
  internal class ReportInFocusTimeTlib : IElementOfCommand
  {
    private readonly ILogger log;
    private readonly IAgent coreAgent;

    public ReportInFocusTimeTlib(IUnityContainer container)
    {
      log = container.Resolve<ILogger>().CreateChildLogger("ReportInFocusTimeTlib");
      coreAgent = container.Resolve<IAgent>();
    }

    public virtual string Name { get; set; }

    public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
    {
      log.Info("ReportInFocusTimeTlibCommand");
      try
      {
        // Set to "True" first, so an exception thrown before a later assignment leaves the entry
        // at "True". A missing media throws at the first Channel access and is caught below.
        parameters[CommandProperties.ReturnCommandValue] = true.ToString();
        IMedia media = parameters.TryGetValue(CommandProperties.Media) as IMedia;
        string interactionId = parameters.TryGetValue(CommandProperties.InteractionId) as string;
        int? inFocusTime = parameters.TryGetValue(CommandProperties.InFocusTime) as int?;

        log.DebugFormat("ReportInFocusTimeTlibCommand Channel state ='{0}'", media.Channel.State);

        // Only a MediaVoice with disaster recovery enabled and not current is swapped for its
        // pair. The state is then checked again, so a closed pair still ends the command.
        if (media.Channel.State != ChannelState.Opened)
        {
          var dmedia = media as MediaVoice;
          if (dmedia != null && dmedia.disasterRecovery.IsEnabled)
          {
            if (!dmedia.disasterRecovery.IsCurrent)
            {
              media = dmedia.getDRPair();
            }
          }
        }

        if (media.Channel.State != ChannelState.Opened)
        {
          parameters[CommandProperties.ReturnCommandValue] = bool.FalseString;
          log.Debug("Channel  TServer is not opened, Command Returns False");
          return false;
        }

        if (log.IsDebugEnabled)
        {
          log.Debug("Creating Reporting EventCustomReporting for TServer");
        }

        if (!(media is IMediaVoice))
        {
          log.ErrorFormat("In Focus Time reporting Command: media:{0} is not available", media);
          parameters[CommandProperties.ReturnCommandValue] = false.ToString();
          return false;
        }

        //Report time
        var commondataProp = CommonProperties.Create();
        // The interaction id becomes the connection id, and the voice media's configured DN is
        // both ThisDN and the target of the request.
        commondataProp.ConnID = new ConnectionId(interactionId);
        commondataProp.ThisDN = ((IMediaVoice) media).ConfDN.Number;
        commondataProp.UserEvent = 96; //0x60;

        //Setup user data				
        commondataProp.UserData = new KeyValueCollection();
        // A missing or non-int InFocusTime is reported as 0; the agent's configuration DBID
        // identifies who held focus.
        commondataProp.UserData.Add("R_TimeInFocus", inFocusTime.HasValue ? inFocusTime.Value : 0);
        commondataProp.UserData.Add("R_AgentDBID", coreAgent.ConfPerson.DBID);

        var requestdu = RequestDistributeUserEvent.Create(commondataProp.ThisDN, commondataProp);
        if (log.IsDebugEnabled)
        {
          log.DebugFormat("RequestDistributeUserEvent created:\n{0}", requestdu);
        }

        // Blocks until the server replies; any reply other than the one with Id 138 is taken as an
        // error.
        var res = media.Channel.Protocol.Request(requestdu);
        if (res.Id == 138) // EventACK
        {
          if (log.IsDebugEnabled)
          {
            log.Debug("EventACK reeceived");
          }
          parameters[CommandProperties.ReturnCommandValue] = true.ToString();
          return false;
        }

        parameters[CommandProperties.ReturnCommandValue] = false.ToString();
        if (log.IsDebugEnabled)
        {
          log.Debug("EventError received");
        }
        return false;
      }
      catch (Exception exc)
      {
        log.Error("In Focus Time reporting Command , Exception:", exc);
      }

      return false;
    }
  }
}
