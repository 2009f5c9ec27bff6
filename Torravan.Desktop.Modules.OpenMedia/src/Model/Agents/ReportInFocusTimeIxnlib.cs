/*
 * Reports how long an interaction was in focus by sending a custom distribute-event request over
 * the media channel's protocol. Execute reads Media, InteractionId and InFocusTime from the
 * parameter dictionary and requires the channel to be opened. It then puts the time, the
 * interaction id and the agent's person and place DBIDs into the event content, and the tenant and
 * place name into the interaction properties. The outcome goes back through the ReturnCommandValue
 * entry of the same dictionary, while Execute itself returns false on every path.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events;
using Torravan.Desktop.Infrastructure;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;
namespace Torravan.Desktop.Modules.OpenMedia.Model.Agents
{
	/// <summary>
	/// The attribute declares the parameter names and types that Execute reads from its dictionary,
	/// so the keys looked up there must match these names.
	/// </summary>
	[ElementOfCommand(parameters = @"|
            Media: Torravan.Desktop.Modules.Core.Model.Agents.IMedia|
            InFocusTime: int|
            InteractionId: string")]
	class ReportInFocusTimeIxnlib : IElementOfCommand
	{
		private ILogger log;
		private IAgentMultimedia omAgent;
		private IAgent coreAgent;
		/// <summary>
		/// All three dependencies are resolved once here from the container, so IAgentMultimedia,
		/// IAgent and ILogger must be registered before the command is built.
		/// </summary>
		public ReportInFocusTimeIxnlib(IUnityContainer container)
		{
			omAgent = container.Resolve<IAgentMultimedia>();
			coreAgent = container.Resolve<IAgent>();
			log = container.Resolve<ILogger>().CreateChildLogger("ReportInFocusTimeIxnlib");
		}
		#region IElementOfCommand Members
			public virtual string Name
			{
				get;
				set;
			}
			public virtual bool Execute(System.Collections.Generic.IDictionary<string, object> parameters, Torravan.Desktop.Infrastructure.Commands.IProgressUpdater progressUpdater)
			{
				log.Info("ReportInFocusTimeIxnlibCommand");
				#region Parameters

				// ReturnCommandValue starts as the True string. Only a channel that is not opened
				// or a reply whose Id is not 125 turns it to False. An exception leaves it as it
				// was before the throw and is only logged.
				try
				{
				// initialize default return value
					parameters["ReturnCommandValue"] = bool.TrueString;

				// callback
					parameters.TryGetValue("Callback");

				// media
					IMedia media = parameters.TryGetValue("Media") as IMedia;

				// InteractionId
						string interactionId = parameters.TryGetValue("InteractionId") as string;
				// InFocusTime
					int? time = parameters.TryGetValue("InFocusTime") as int?;
				#endregion
					if (media.Channel.State != ChannelState.Opened)
					{
						parameters["ReturnCommandValue"] = bool.FalseString;
						return false;
					}
					log.Debug("Creating Reporting EventCustomReporting for IxnServer");
					RequestDistributeEvent evt = RequestDistributeEvent.Create();
					KeyValueCollection eventContent = new KeyValueCollection();
					eventContent.Add("R_TimeInFocus",time);
					eventContent.Add("R_InteractionId", interactionId);
					eventContent.Add("R_AgentDBID",coreAgent.ConfPerson.DBID);
					eventContent.Add("R_PlaceDBID",coreAgent.Place.ConfPlace.DBID);
					InteractionProperties interactionProps = InteractionProperties.Create();
					interactionProps.InteractionTenantId = coreAgent.Tenant.DBID;
					interactionProps.InteractionPlaceId = coreAgent.Place.ConfPlace.Name;
					evt.Interaction = interactionProps;
					evt.EventContent = eventContent;
					evt.ProxyClientId = omAgent.ProxyClientId;
					evt.CustomEventId = 205;
					IMessage response = (media.Channel.Protocol as IRequestChannel).Request(evt);
					if (response.Id == 125)
					{
						log.Debug("EventACK reeceived");
						return false;
					}
					else
					{
						parameters["ReturnCommandValue"] = false.ToString();
						log.Debug("EventError reeceived");
					}
				}
				catch (Exception ex)
				{
					log.Error("In Focus Time ixn reporting Command , Exception:",ex);
				}

				return false;
			}
		#endregion
	}
}
