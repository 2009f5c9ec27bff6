/*
 * Creates internal conference invite interactions and handles workflow events that answer silently
 * issued invite commands. Both CreateInteraction overloads accept only media value 128 with
 * Internal set to true and subtype InternalConferenceInvite, and they return an invite only when
 * an extension resolves under the sub-media name. SilentWorkflowEvent matches an event's
 * correlator to a stored context, removes it and acts on its command. A Pull reports an error on
 * the owning interaction and then starts a delete chain under a fresh Delete context.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.Model.Alerts;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Torravan.Desktop.Modules.OpenMedia.Model.Commands;
using Torravan.Desktop.WPFCommon;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Invite
{
	internal class InteractionManagerInteractionOpenMediaExtensionInternalConferenceInvite : IInteractionManagerInteractionOpenMediaExtension
	{
		private readonly IObjectContainer container;

		/// <summary>
		/// Resolved once in the constructor and consulted only during a Pull.
		/// </summary>
		private IInteractionInternalConferenceInviteManager InteractionInternalConferenceInviteManager;

		/// <summary>
		/// Each CreateInteraction call overwrites this field, but it keeps its earlier value if
		/// resolution throws.
		/// </summary>
		private IInteractionInternalConferenceInviteExtension Extension;

		public InteractionManagerInteractionOpenMediaExtensionInternalConferenceInvite(IObjectContainer container)
		{
			this.container = container;
			this.InteractionInternalConferenceInviteManager = container.Resolve<IInteractionInternalConferenceInviteManager>();
		}

		public IInteractionOpenMedia CreateInteraction(IInteractionType interactionType)
		{
			if ((int)interactionType.MediaType == 128 && interactionType.Internal.HasValue && interactionType.Internal.Value && interactionType.Subtype == "InternalConferenceInvite")
			{
				try
				{
					// Any exception from resolving is swallowed, so the method returns null
					// instead of failing.
					this.Extension = this.container.Resolve<IInteractionInternalConferenceInviteExtension>(interactionType.SubMediaType);
					if (this.Extension != null)
					{
						return this.container.Resolve<IInteractionInternalConferenceInvite>();
					}
				}
				catch
				{
				}
			}
			return null;
		}

		public IInteractionOpenMedia CreateInteraction(IInteractionType interactionType, object context)
		{
			if ((int)interactionType.MediaType == 128 && interactionType.Internal.HasValue && interactionType.Internal.Value && interactionType.Subtype == "InternalConferenceInvite")
			{
				try
				{
					this.Extension = this.container.Resolve<IInteractionInternalConferenceInviteExtension>(interactionType.SubMediaType);
					if (this.Extension != null)
					{
						return this.container.Resolve<IInteractionInternalConferenceInvite>();
					}
				}
				catch
				{
				}
			}
			return null;
		}

		/// <summary>
		/// Returns false for a missing correlator, no stored context, or a Pull with a null body.
		/// </summary>
		public bool SilentWorkflowEvent(IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction> tsp)
		{
			if (!string.IsNullOrEmpty(tsp.Header.CorrelatorData))
			{
				IContextManager contextManager = this.container.Resolve<IContextManager>();
				CommandInternalConferenceInviteContext commandInternalConferenceInviteContext = contextManager.GetContext(tsp.Header.CorrelatorData, "CommandSilentInternalConferenceInviteContext") as CommandInternalConferenceInviteContext;
				if (commandInternalConferenceInviteContext != null)
				{
					IDictionary<string, object> context = commandInternalConferenceInviteContext.Context;
					// The context is removed before acting, so it is consumed once and a repeat
					// event with the same correlator returns false.
					contextManager.RemoveContext(tsp.Header.CorrelatorData, "CommandSilentInternalConferenceInviteContext");
					switch (commandInternalConferenceInviteContext.Command)
					{
					case CommandInternalConferenceInviteContextCommand.Pull:
						if (tsp.Body != null)
						{
							IChainOfCommand chainOfCommandByName = this.container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionInternalConferenceInviteStopProcessing");
							IOpenMediaInteraction openMediaInteraction = tsp.Body as IOpenMediaInteraction;
							// An error is published only if the body is an open-media interaction,
							// StopInProgress returns true and the stored bag exists.
							if (openMediaInteraction != null && this.InteractionInternalConferenceInviteManager.StopInProgress(((Torravan.Enterprise.Model.Interaction.IInteraction)openMediaInteraction).Id) && context != null)
							{
								// This looks up the value stored under OwnerInteractionId, which
								// is mapped to the local interaction that owns the error.
								string errorName = context.TryGetValue("OwnerInteractionId") as string;
								if (!string.IsNullOrEmpty(errorName))
								{
									Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction interactionByEntrepriseId = this.container.Resolve<IInteractionManager>().GetInteractionByEntrepriseId(errorName);
									if (interactionByEntrepriseId != null)
									{
										string text = interactionByEntrepriseId.CaseId;
										if (string.IsNullOrEmpty(text))
										{
											text = AlertSection.Public;
										}
										this.container.Resolve<IErrorCodeManager>().PublishError("Channel.OpenMediaInteractionErrorEvent", "1019", "", text);
									}
								}
							}
							// The delete still runs when no error was published; it is skipped
							// only if no chain by that name is registered.
							if (chainOfCommandByName != null)
							{
								IContextManager contextManager2 = contextManager;
								string caseId = "CommandSilentInternalConferenceInviteContext";
								CommandInternalConferenceInviteContext commandInternalConferenceInviteContext2 = new CommandInternalConferenceInviteContext();
								commandInternalConferenceInviteContext2.Command = CommandInternalConferenceInviteContextCommand.Delete;
								Dictionary<string, object> dictionary = new Dictionary<string, object>();
								dictionary.Add("CommandParameter", tsp.Body);
								// AddContext's return value becomes the command's correlator, so a
								// later event carrying it reaches the Delete case.
								dictionary.Add("CorrelatorData", contextManager2.AddContext(null, caseId, commandInternalConferenceInviteContext2));
								Utils.ExecuteAsynchronousCommand(chainOfCommandByName, dictionary);
							}
							return true;
						}
						// A Pull with no body returns false even though its context is already
						// gone.
						break;
					case CommandInternalConferenceInviteContextCommand.Delete:
						// Delete needs no work beyond reporting the event as handled.
						return true;
					}
				}
			}
			return false;
		}
	}
}
