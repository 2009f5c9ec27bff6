/*
 * Invite steps for chat. An abstract base resolves the agent, the context manager, the interaction
 * manager and the open-media service once in its constructor and exposes them to subclasses. One
 * step writes the routing queue into parameters["Queue"]. The other writes the agent's first
 * available chat media into parameters["Media"], so later steps in the chain can read those
 * entries. Each step returns true when its value cannot be found and false after writing it.
 */
using System.Collections.Generic;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Desktop.Modules.Windows;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat
{
	using Torravan.Desktop.Infrastructure.Events;
	using Enterprise.Model.ServiceModel;

	[ElementOfCommand(
		parameters =
			@"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat.IInteractionChat")]
	abstract class InteractionChatInviteCommand : IElementOfCommand
	{
		protected const int timeout = 10000;

		protected readonly IUnityContainer container;
		protected ILogger log;
		protected IOpenMediaService openMediaService;

		public InteractionChatInviteCommand(IUnityContainer container)
		{
			this.container = container;

			log = container.Resolve<ILogger>();
			log = log.CreateChildLogger("InteractionChatInviteCommand");
			//cache all our service coming frome unity as singleton
			Agent = container.Resolve<IAgent>();
			ContextManager = container.Resolve<IContextManager>();
			InteractionManager = container.Resolve<IInteractionManager>();

			var enterpriseServiceProvider = container.Resolve<IEnterpriseServiceProvider>();
			openMediaService = enterpriseServiceProvider.Resolve<IOpenMediaService>("openmediaService");
		}

		/// <summary>
		/// Unlike the other two properties, Agent has a public setter, so it can be replaced after
		/// construction.
		/// </summary>
		public IAgent Agent { get; set; }

		public IContextManager ContextManager { get; private set; }

		public IInteractionManager InteractionManager { get; private set; }
		
		public virtual string Name { get; set; }

		public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
			return false;
		}
	}


	#region Invite Set Queue Context Command

	[ElementOfCommand(
		parameters =
			@"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat.IInteractionChat|
				System.String: Queue, output parameter")]
	class InteractionChatInviteSetContextQueueCommand : InteractionChatInviteCommand
	{
		public InteractionChatInviteSetContextQueueCommand(IUnityContainer container)
			: base(container)
		{
		}

		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
			log.Info("InteractionChatInviteSetContextQueueCommand");

			var interaction = parameters.TryGetValue("CommandParameter") as IInteraction;

			// The queue comes from the global option IntercommunicationChatRoutingBasePoint, not
			// from the interaction, so every invite gets the same queue.
			var queueName = OpenMediaOptions.Default.IntercommunicationChatRoutingBasePoint;

			// A null or empty option stops the step. It logs an error, raises a user alert and
			// returns true without writing "Queue".
			if (string.IsNullOrEmpty(queueName))
			{
				log.Error("Impossible, the Routing Based Interaction Queue is not defined for the interaction '" + interaction + "'");

				var caseId = interaction.CaseId;
				// The alert is published through the event aggregator with the interaction's case
				// id, the "RoutingBase.OpenMedia.Queue" id and Target "Text".
				container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertError(caseId)
				{
					Id = @"RoutingBase.OpenMedia.Queue",
					Target = "Text"
				});

				return true;
			}
			// Any earlier "Queue" entry in the parameters is overwritten.
			parameters["Queue"] = queueName;
			return false;
		}
	}
	#endregion

	#region Invite Set Context Command

	[ElementOfCommand(
		parameters =
		   @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat.IInteractionChat|
				Media: Torravan.Desktop.Modules.OpenMedia.Model.Agents.IMediaOpenMedia output parameter ")]
	class InteractionChatInviteSetContextCommand : InteractionChatInviteCommand
	{
		public InteractionChatInviteSetContextCommand(IUnityContainer container)
			: base(container)
		{
		}

		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
			log.Info("InteractionChatInviteSetContextCommand");

			// Media are requested by the type name "chat".
			var result = Agent.GetAvailableMedia("chat");

			// A null result and an empty list are both treated as failure and return true.
			if (result == null || (result != null && result.Count == 0))
			{
				log.ErrorFormat("Imposible to find Media Chat");
				return true;
			}

			// Only the first media is used. With two chat media available, index 0 is stored and
			// the second is ignored.
			parameters["Media"] = result[0];
			return false;
		}
	}

	#endregion
}
