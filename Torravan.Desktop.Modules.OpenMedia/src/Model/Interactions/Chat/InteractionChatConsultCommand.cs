/*
 * Command-chain steps for chat consultations. A shared base resolves the logger and the chat and
 * open-media services from the Unity container once per instance. Three subclasses each read their
 * input from the "CommandParameter" entry. The reset step detaches consultation interactions from
 * their main chat, the party-release step removes one named party from the consultation chat, and
 * the consult-release step leaves the open-media interaction and then releases the agent's own
 * party. Each Execute returns true on the failure paths it handles and false when its work is
 * done.
 */
using System.Collections.Generic;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Windows;
using Microsoft.Practices.Unity;

using Torravan.Platform.Commons.Logging;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Model.ServiceModel;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat
{
	[ElementOfCommand(
		parameters = @"")]
	class InteractionChatConsultCommand : IElementOfCommand
	{
		protected const int timeout = 10000;

		protected readonly IUnityContainer container;
		protected ILogger log;
		
		protected IChatService chatService;
		protected IOpenMediaService openMediaService;

		public InteractionChatConsultCommand(IUnityContainer container)
		{
			this.container = container;

			log = container.Resolve<ILogger>();
			// The child logger takes the base class name, so entries from all three subclasses
			// appear under this single name.
			log = log.CreateChildLogger("InteractionChatConsultCommand");

			var enterpriseServiceProvider = container.Resolve<IEnterpriseServiceProvider>();

			// Both services are looked up by string name, so these names have to match what the
			// enterprise service provider has registered.
			chatService = enterpriseServiceProvider.Resolve<IChatService>("chatService");
			openMediaService = enterpriseServiceProvider.Resolve<IOpenMediaService>("openmediaService");
		}
		public virtual string Name { get; set; }

		/// <summary>
		/// The base step does nothing and returns false; each subclass overrides it with its own
		/// work.
		/// </summary>
		public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
			return false;
		}
	}

	#region Reset Command

	[ElementOfCommand(
		parameters =
			 @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionsBundle")]
	class ResetInteractionChatConsultationCommand : InteractionChatConsultCommand
	{
		public ResetInteractionChatConsultationCommand(IUnityContainer container)
			: base(container)
		{
		}

		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
		{
			log.Info("ResetInteractionChatConsultationCommand");

			// A missing entry, or one that is not a bundle, gives null; the step then changes
			// nothing and still returns false.
			var bundle = parameters.TryGetValue("CommandParameter") as Core.Model.Interactions.IInteractionsBundle;

			if (bundle != null)
			{
			    // The loop walks a copy of the interactions list, so it does not enumerate the
			    // bundle's live collection while it changes links.
			    foreach (var interaction in new List<Core.Model.Interactions.IInteraction>(bundle.Interactions))
			    {
			        var consult = interaction as IInteractionChatConsult;
			        if (consult != null)
			        {
			            consult.EntrepriseInteractionCurrent = null;
			            // The main interaction's back-reference is cleared before
			            // consult.MainInteraction is set to null, because after that the main
			            // interaction can no longer be reached from here.
			            if (consult.MainInteraction != null)
			            {
			                consult.MainInteraction.InteractionChatConsult = null;
			                consult.MainInteraction = null;
			            }
			        }
			    }
			}
			return false;
		}
	}

	#endregion

	#region Release Party Command

	[ElementOfCommand(
		parameters =
			@"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat.IChatParty")]
	class InteractionChatConsultReleasePartyCommand : InteractionChatConsultCommand
	{
		public InteractionChatConsultReleasePartyCommand(IUnityContainer container)
			: base(container)
		{
		}

		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
			log.Info("InteractionChatConsultReleasePartyCommand");
			var party = parameters.TryGetValue("CommandParameter") as IChatParty;
			log.InfoFormat("InteractionChatConsultReleasePartyCommand Party:{0}", party);
			var consult = party.RelatedInteraction as IInteractionChatConsult;
			try
			{
				if (consult != null)
				{
					// The release needs the consultation's current enterprise interaction id and
					// the main interaction's chat channel, so both links that the reset step
					// clears must still be set here. CloseIfNoAgents is passed as the action, with
					// empty strings for the last two arguments.
					chatService.ReleaseParty(consult.EntrepriseInteractionCurrent.Id, consult.MainInteraction.ChatChannel, party.Name,
						Enterprise.Model.Protocol.Action.CloseIfNoAgents, "", "");
					return false;
				}

				// This path is reached when the party's related interaction is not a consultation;
				// it returns true without calling the chat service.
				log.Warn("InteractionChatReleasePartyCommand ReleaseParty, not an interactionChatConsult");

				return true;
			}
			catch (System.Exception e)
			{
				log.Error("InteractionChatReleasePartyCommand ReleaseParty, Exception " + consult, e);

				return true;
			}
		}
	}
	#endregion

	#region ReleaseChatConsultCommand
	[ElementOfCommand(
		parameters =
			@"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat.IInteractionChatConsult|
            Reason: Torravan.Platform.Commons.Collections.KeyValueCollection|
            Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
	class ReleaseChatConsultCommand : InteractionChatConsultCommand
	{
		public ReleaseChatConsultCommand(IUnityContainer container)
			: base (container)
		{
		}

		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
		{
			log.Info("ReleaseChatConsultCommand");
			var interaction = parameters.TryGetValue("CommandParameter") as IInteractionChatConsult;
			try
			{
				// Leaving comes first. If LeaveInteraction throws, the party release below is
				// skipped and the catch returns true.
				openMediaService.LeaveInteraction(interaction.EntrepriseOpenMediaInteractionCurrent,
					parameters.TryGetValue("Reason") as Platform.Commons.Collections.KeyValueCollection,
					parameters.TryGetValue("Extensions") as Platform.Commons.Collections.KeyValueCollection);

				// This releases the agent's own party, identified by MyUserId, on the main
				// interaction's chat channel.
				chatService.ReleaseParty(interaction.EntrepriseInteractionCurrent.Id, interaction.MainInteraction.ChatChannel, interaction.MyUserId);

				return false;
			}
			catch (System.Exception e)
			{
				log.Error("ReleaseChatConsultCommand ReleaseParty, Exception " + interaction, e);

				return true;
			}
		}
	}
	#endregion
}
