/*
 * Turns chat actions into calls on the shared chat service. These actions are sending a message or
 * notice, typing signals, pushing a URL, releasing parties, consultation, transfer, conference and
 * closing. Each command class takes the Unity container in its constructor and reads its inputs
 * from the string-keyed parameters dictionary by key, casting each with as. A value that is
 * missing or of the wrong type therefore arrives as null. Failures are reported in up to three
 * ways: a true return, a string flag written back into the same dictionary, or an alert published
 * through the event aggregator. The release and transfer commands can attach a CommandChatContext
 * to the correlator data before calling the service.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Services;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Chat;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat
{
    [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat.IInteractionChatCommon|
				CaseId: System.String|
                Visibility: System.String|
                Message: System.String")]
	class InteractionChatSendMessageCommand : InteractionChatCommand
    {
		public InteractionChatSendMessageCommand(IUnityContainer container)
			:base(container)
		{
		}

		/// <summary>
		/// Returns true on every failure path (null result, error message in the result header, or
		/// exception) and false only when the service returned a result that carries no error
		/// message. A null CommandParameter makes the dereference below throw inside the try, so
		/// that case ends in the catch and also returns true.
		/// </summary>
		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
            log.Info("InteractionChatSendMessageCommand");

            var interactionChat = parameters.TryGetValue("CommandParameter") as IInteractionChatCommon;
            var caseId = parameters.TryGetValue("CaseId") as string;

            try
			{
                // Passes the whole current chat interaction object rather than its Id, unlike the
                // notify and release calls further down.
                var result= chatService.SendMessage(interactionChat.EntrepriseChatInteractionCurrent
                                        , GetVisibility(parameters.TryGetValue("Visibility") as string)
                                        , parameters.TryGetValue("Message") as string
                                        );
                // A null result is treated as a failed send. Callers can read the outcome from the
                // parameters dictionary, where the flag is stored as the string "true" and not as
                // a bool.
                if (result == null)
                {
                    log.WarnFormat("SendMessage failed,{0}", interactionChat);
                    parameters["IsSendMessageFailed"] = "true";
                    // The alert is addressed to a case, so it is only published when a CaseId was
                    // supplied; without one, only the log and the flag record the failure.
                    if (!string.IsNullOrEmpty(caseId))
                    {
                        container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertError(caseId) { Id = "Windows.ChatView.ErrorMessageSend", Target = "Text" });
                    }
                    return true;
                }
                else if (result.Header != null && result.Header.CurrentContext.msg != null)
                {
                    var msg = result.Header.CurrentContext.msg;
                    // Two message names count as errors here. Both set the failure flag, but only
                    // "ErrorEvent" raises the user-visible alert; "EventError" is only logged as a
                    // warning.
                    if (msg.Name == "EventError" || msg.Name == "ErrorEvent")
                    {
                        parameters["IsSendMessageFailed"] = "true";
                        if (msg.Name == "ErrorEvent")
                        {
                            log.WarnFormat("SendMessage returns an errorEvent,{0}", interactionChat);
                            if (!string.IsNullOrEmpty(caseId))
                            {
                                container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertError(caseId) { Id = "Windows.ChatView.ErrorMessageSend", Target = "Text" });
                            }
                        }
                        else
                        {
                            log.WarnFormat("SendMessage returns an error,{0}", interactionChat);
                        }
                        return true;
                    }
                }
                return false;
			}
			catch(Exception ex)
			{
				// The exception path logs and returns true but writes no IsSendMessageFailed flag,
				// so code that only checks the flag does not see this kind of failure.
				log.Error("InteractionChatSendMessageCommand SendMessage, Exception "+interactionChat, ex);
                return true;
			}

		}
	}

	[ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat.IInteractionChatCommon|
                Visibility: System.String")]
	class InteractionChatTypingStartedCommand : InteractionChatCommand
    {
		public InteractionChatTypingStartedCommand(IUnityContainer container)
			:base(container)
		{
		}

		/// <summary>
		/// Fire-and-forget signal: whatever the service returns is ignored, and the result is true
		/// only when the call throws (including when CommandParameter is missing) and false
		/// otherwise.
		/// </summary>
		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
            log.Info("InteractionChatTypingStartedCommand");

            var interactionChat = parameters.TryGetValue("CommandParameter") as IInteractionChatCommon;

            try
			{
                chatService.TypingStarted(interactionChat.EntrepriseChatInteractionCurrent,
                                          GetVisibility(parameters.TryGetValue("Visibility") as string)
										  );
			}
			catch(Exception ex)
			{
				log.Error("InteractionChatTypingStartedCommand TypingStarted, Exception "+interactionChat, ex);
				return true;
			}
			return false;
		}
	}

	[ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat.IInteractionChatCommon|
                Visibility: System.String")]
	class InteractionChatTypingStoppedCommand : InteractionChatCommand
    {
		public InteractionChatTypingStoppedCommand(IUnityContainer container)
			:base(container)
		{
		}

		/// <summary>
		/// Mirrors the typing-started command: same parameters and the same true-on-exception,
		/// false-otherwise result, with only the service call differing.
		/// </summary>
		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
            log.Info("InteractionChatTypingStoppedCommand");

            var interactionChat = parameters.TryGetValue("CommandParameter") as IInteractionChatCommon;
            try
			{
                chatService.TypingStopped(interactionChat.EntrepriseChatInteractionCurrent,
                                     GetVisibility(parameters.TryGetValue("Visibility") as string)
									 );
			}
			catch(Exception ex)
			{
				log.Error("InteractionChatTypingStoppedCommand TypingStopped, Exception "+interactionChat, ex);
				return true;
			}
			return false;
		}
	}

	[ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat.IInteractionChat|
                Url: System.String|
                Visibility: System.String")]
	class InteractionChatPushUrlCommand : InteractionChatCommand
    {
		public InteractionChatPushUrlCommand(IUnityContainer container)
			:base(container)
		{
		}

		/// <summary>
		/// Requires the full IInteractionChat, not IInteractionChatCommon, as CommandParameter. A
		/// value that only implements the common interface casts to null and ends in the catch.
		/// </summary>
		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
            log.Info("InteractionChatPushUrlCommand");

            var interactionChat = parameters.TryGetValue("CommandParameter") as IInteractionChat;
            try
			{
                chatService.PushUrl(interactionChat.EntrepriseChatInteractionCurrent,
                               parameters.TryGetValue("Url") as string,
                               GetVisibility(parameters.TryGetValue("Visibility") as string)
							   );
			}
			catch(Exception ex)
			{
				log.Error("InteractionChatPushUrlCommand PushUrl, Exception "+interactionChat, ex);
				return true;
			}
			return false;
		}
	}

    [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat.IInteractionChat|
                NoticeType: NoticeType|
                NoticeText: System.String|
                NoticeData: KeyValueCollection|
                MessageType: System.String|
                MessageText: System.String")]
    class InteractionChatSendNotifyCommand : InteractionChatCommand
    {
        public InteractionChatSendNotifyCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Maps the notice name onto NoticeType by exact, case-sensitive match. Any other text,
        /// including null, falls to SystemCommand; for example "pushurl" or "Foo" both yield
        /// NoticeType.SystemCommand.
        /// </summary>
        private NoticeType ConvertNoticeType(string noticeType)
        {
            switch (noticeType)
            { 
                case "PushUrl":
                    return NoticeType.PushUrl;
                case "TypingStarted":
                    return NoticeType.TypingStarted;
                case "TypingStopped":
                    return NoticeType.TypingStopped;
                case "UpdateUserData":
                    return NoticeType.UpdateUserData;
                case "SystemCommand":
                    return NoticeType.SystemCommand;
                default:
                    return NoticeType.SystemCommand;
            }
        }
        
        /// <summary>
        /// Follows the same result and flag pattern as the send-message command, but writes
        /// IsSendNotifyFailed. Its null-result alert uses the notify-specific id.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("InteractionChatSendNotifyCommand");

            var interactionChat = parameters.TryGetValue("CommandParameter") as IInteractionChat;
            var caseId = parameters.TryGetValue("CaseId") as string;

            try
            {
                // Unlike SendMessage, the notify call is addressed by the interaction Id plus the
                // chat channel. The notice type, texts and the NoticeData collection are passed
                // straight through after conversion.
                var result = chatService.Notify(interactionChat.EntrepriseChatInteractionCurrent.Id,
                               interactionChat.ChatChannel,
                               GetVisibility(parameters.TryGetValue("Visibility") as string),
                               ConvertNoticeType(parameters.TryGetValue("NoticeType") as string),
                               parameters.TryGetValue("NoticeText") as string,
                               parameters.TryGetValue("MessageType") as string,
                               parameters.TryGetValue("MessageText") as string,
                               parameters.TryGetValue("NoticeData") as KeyValueCollection
                              );
                if (result == null)
                {
                    log.WarnFormat("SendNotify failed,{0}", interactionChat);
                    parameters["IsSendNotifyFailed"] = "true";  
                    if (!string.IsNullOrEmpty(caseId))
                    {
                        container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertError(caseId) { Id = "Windows.ChatView.ErrorNotifySend", Target = "Text" });
                    }
                    return true;
                }
                else if (result.Header != null && result.Header.CurrentContext.msg != null)
                {
                    var msg = result.Header.CurrentContext.msg;
                    if (msg.Name == "EventError" || msg.Name == "ErrorEvent")
                    {
                        parameters["IsSendNotifyFailed"] = "true";
                        if (msg.Name == "ErrorEvent")
                        {
                            log.WarnFormat("SendMessage returns an errorEvent,{0}", interactionChat);
                            if (!string.IsNullOrEmpty(caseId))
                            {
                                container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertError(caseId) { Id = "Windows.ChatView.ErrorMessageSend", Target = "Text" });
                            }
                        }
                        else
                        {
                            log.WarnFormat("SendNotify returns an error,{0}", interactionChat);
                        }
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                log.Error("InteractionChatSendMessageCommand SendMessage, Exception " + interactionChat, ex);
                return true;
            }

        }
    }

    #region Chat Close

    [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat.IInteractionChat")]
	class InteractionChatPossibleToCloseCommand : InteractionChatCommand
    {
		public InteractionChatPossibleToCloseCommand(IUnityContainer container)
			:base(container)
		{
		}

		/// <summary>
		/// Acts as a guard before closing. The answer goes into parameters["Result"] as a bool, and
		/// the return value is true only when closing is refused.
		/// </summary>
		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
		{
            log.Info("InteractionChatPossibleToCloseCommand");

            var interactionChat = parameters.TryGetValue("CommandParameter") as IInteractionChat;

            // With no chat interaction, or no current enterprise interaction, nothing blocks the
            // close and the code falls through to Result = true.
            if (interactionChat != null)
			{
				IEventAggregator eventAggregator = container.Resolve<IEventAggregator>();
                // A current interaction that is non-idle cannot be marked done. The warning alert
                // is scoped to the interaction's CaseId through Section, rather than going through
                // AlertError as the send commands do.
                if (interactionChat.EntrepriseInteractionCurrent != null && interactionChat.EntrepriseInteractionCurrent.IsNonIdle())
                {
                    parameters["Result"] = false;
					eventAggregator.GetEvent<AlertEvent>().Publish(new Alert() 
                    {
						Section = interactionChat.CaseId,
                        Severity = SeverityType.Warn,
                        Id="Windows.Warning.CannotMarkDoneCauseInteractionNonIdle",
                        Target="Text"
                    });
                    return true;
                }
			}
            parameters["Result"] = true;
			return false;
		}
	}

	[ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat.IInteractionChat")]
    class InteractionChatCloseCommand : InteractionChatCommand
    {
        public InteractionChatCloseCommand(IUnityContainer container)
			:base(container)
		{}

		/// <summary>
		/// Runs outside any try block. The close request goes to the interaction manager by
		/// InteractionId, and the command always returns false.
		/// </summary>
		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
		{
			IInteractionChat interactionChat= parameters.TryGetValue("CommandParameter") as IInteractionChat;
			log.InfoFormat("InteractionChatCloseCommand {0}", interactionChat);

			IInteractionManager interactionManager = container.Resolve<IInteractionManager>();

			interactionManager.CloseInteraction(interactionChat.InteractionId);

			return false;
		}
	}

	[ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat.IInteractionChat")]
    class InteractionChatCloseConsultCommand : InteractionChatCommand
    {
		public InteractionChatCloseConsultCommand(IUnityContainer container)
			:base(container)
		{}

		/// <summary>
		/// Detaches and closes any consultation that hangs off this chat. When this agent is itself
		/// only a consult participant, it then starts the generic open-media close chain without
		/// workflow.
		/// </summary>
		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
		{
            log.Info("InteractionChatCloseConsultCommand");

            var interaction = parameters.TryGetValue("CommandParameter") as IInteractionOpenMedia;
            var interactionChat = interaction as IInteractionChat;

			// Open-media interactions that are not chats are skipped quietly with false. The error
			// below is logged only when CommandParameter is entirely absent or not open media at
			// all.
			if (interaction != null && interactionChat == null)
            {
                return false;
            }

            if (interactionChat == null)
			{
                log.Error("InteractionChatCloseConsultCommand, interaction is null");
				return false;
			}
			
			IInteractionManager interactionManager = container.Resolve<IInteractionManager>();

            if (interactionChat.InteractionChatConsult != null)
            {
				// The consult id is read before the links are cleared, because after the next two
				// lines the consult object can no longer be reached from here. Both directions of
				// the main/consult link are cleared before the consult is closed.
				string consultId = interactionChat.InteractionChatConsult.InteractionId;
				interactionChat.InteractionChatConsult.MainInteraction = null;
				interactionChat.InteractionChatConsult = null;
				interactionManager.CloseInteraction(consultId);
            }

			if (interactionChat.MyVisibility == Enterprise.Model.ComponentModel.Visibility.Consult)
			{
                // The Workflow flag goes into the caller's dictionary, while the close chain below
                // receives a new dictionary holding only CommandParameter.
                parameters["Workflow"] = "No";
                IChainOfCommand closeCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionOpenMediaClose");
				if (closeCommand != null)
				{
					log.DebugFormat("No Workflow Launch OpenMediaInteractionCloseInteraction Command {0}", interactionChat);
					// Starts asynchronously and does not wait. The callback only completes the
					// call with EndExecute, and this command returns false before the close chain
					// has finished.
					closeCommand.BeginExecute(new Dictionary<string, object>() { { "CommandParameter", interactionChat } },  
						(ar) =>
					{
						closeCommand.EndExecute(ar);
					}, null);
				}
			}
			return false;
		}
	}

	#endregion

    #region Chat ReleaseParty
    [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat.IInteractionChat|
		 AfterActionMode: System.String")]
	class InteractionChatReleaseMyPartyCommand : InteractionChatCommand
	{
		public InteractionChatReleaseMyPartyCommand(IUnityContainer container)
			:base(container)
		{
		}

		/// <summary>
		/// Releases the agent's own party from the chat. It can also tag the request so that the
		/// interaction is closed automatically once the release completes.
		/// </summary>
		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
            log.Info("InteractionChatReleaseMyPartyCommand");

            var interaction = parameters.TryGetValue("CommandParameter") as IInteractionOpenMedia;
            var interactionChat = interaction as IInteractionChat;
           
			// A non-chat open-media interaction returns false quietly. A missing CommandParameter
			// is logged and returns true, unlike in the close-consult command, which returns false
			// in that case.
			if (interaction != null && interactionChat == null)
            {
                return false;
            }

			if (interactionChat == null)
			{
                log.Error("InteractionChatReleaseMyPartyCommand, the interaction is null");
                return true;
			}
			string correlatorData = null;
            // Only the presence of the key counts, so AutoCloseInteraction set to false still
            // triggers auto-close. AddContext gets any caller-supplied CorrelatorData and returns
            // the string that is then sent with the release.
            if (parameters.ContainsKey("AutoCloseInteraction"))
            {
                correlatorData = parameters.TryGetValue("CorrelatorData") as string;
                IContextManager contextManager = container.Resolve<IContextManager>();
                CommandChatContext commandContext = new CommandChatContext() { State = InteractionStateType.Completed, Command = CommandChatContextCommand.CloseInteraction };
                correlatorData = contextManager.AddContext(correlatorData, "CommandChatContext", commandContext);
                log.DebugFormat("Request AutoCloseInteraction Command {0} , correlatorData:{1}", interactionChat, correlatorData);
            }
			try
			{
                // A disconnected chat sends nothing, yet still returns false, the same as a
                // successful release.
                if (!interactionChat.IsDisconnected)
                {
                    var result = chatService.ReleaseParty(interactionChat.EntrepriseInteractionCurrent.Id,
                                             interactionChat.ChatChannel,
                                             interactionChat.MyUserId,
                                             GetAfertActionMode(parameters.TryGetValue("AfterActionMode") as string),
                                             null,
                                             null,
                                             timeout,
                                             correlatorData);
                    // The result is only used for this debug log of the ReferenceId; its content
                    // does not change the return value.
                    if ((result != null) && (result.Header != null) && (result.Header.CurrentContext.msg != null))
                    {
                        log.DebugFormat("Sended Request AutoCloseInteraction Command {0} , correlatorData:{1} with ReferenceId:{2}",
                            interactionChat, correlatorData, result.Header.CurrentContext.msg != null ? result.Header.CurrentContext.msg["ReferenceId"] : "None");
                    }
                }
				return false;
			}
			catch(Exception ex)
			{
				log.Error("InteractionChatReleaseMyPartyCommand ReleaseParty, Exception "+interactionChat, ex);
				return true;
			}
		}
	}

	[ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat.IChatParty")]
	class InteractionChatReleasePartyCommand : InteractionChatCommand
	{
		public InteractionChatReleasePartyCommand(IUnityContainer container)
			:base(container)
		{
		}

		/// <summary>
		/// Releases another participant, given as an IChatParty, from its related chat. The party's
		/// Name is used as the user to release.
		/// </summary>
		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
            log.Info("InteractionChatReleasePartyCommand");

            var chatParty = parameters.TryGetValue("CommandParameter") as IChatParty;
			// This is read before the try block. The chat interaction comes from the party's
			// RelatedInteraction and is null when that is not an IInteractionChat; in that case no
			// release is sent.
			var interactionChat = chatParty.RelatedInteraction as IInteractionChat;
            try
			{
				if(interactionChat != null && !interactionChat.IsDisconnected)
				{
                    // Always uses ImplicitRelease, passed through GetAfertActionMode as its string
                    // name, and uses the overload without timeout or correlator data.
                    chatService.ReleaseParty(interactionChat.EntrepriseInteractionCurrent.Id,
                                             interactionChat.ChatChannel,
                                             chatParty.Name,
                            GetAfertActionMode(AfterActionMode.ImplicitRelease.ToString())
                            );
				}
				return false;
			}
			catch(Exception ex)
			{
				log.Error("InteractionChatReleasePartyCommand ReleaseParty, Exception "+(interactionChat != null ? interactionChat.ToString() : ""), ex);
				return true;
			}
		}
	}
#endregion

#region Chat Conference - Consult - Transfer

	[ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat.IInteractionChatCommon|
                Destination: System.String|
                Reasons: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
	class InteractionChatInitConsultationCommand : InteractionChatCommand
    {
		public InteractionChatInitConsultationCommand(IUnityContainer container)
			:base(container)
		{
		}

		/// <summary>
		/// Starts a consultation with Destination. While the request is sent, the destination is
		/// shown on a full chat as an inviting party.
		/// </summary>
		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
            log.Info("InteractionChatInitConsultationCommand");

            var interactionChatCommon = parameters.TryGetValue("CommandParameter") as IInteractionChatCommon;
            var interactionChat = interactionChatCommon as IInteractionChat;

			string destination = "";
			bool addedInviting = false;

			try
			{
				destination = parameters.TryGetValue("Destination") as string;
				IFormattedObject displayObject = parameters.TryGetValue("DisplayObject") as IFormattedObject;

				// Only a full IInteractionChat gets the inviting entry, and only when a
				// destination is given. The display text is the DisplayObject's FormattedString
				// and falls back to the raw destination when that is missing or empty. For
				// example, destination "agent42" with no DisplayObject is shown as "agent42".
				if (interactionChat != null && !string.IsNullOrEmpty(destination))
				{
					string tempDestination = "";
					if (displayObject != null)
					{
						tempDestination = displayObject.FormattedString;
					}
					if (string.IsNullOrEmpty(tempDestination))
					{
						tempDestination = destination;
					}
					interactionChat.AddInvitingParty(destination, tempDestination);
					addedInviting = true;
				}

                // This reads the "Reason" key, passes -1 as the last argument, and is called even
                // when destination is null or empty.
                chatService.InitConsultation(interactionChatCommon.EntrepriseChatInteractionCurrent,
                                        destination,
                                        parameters.TryGetValue("Reason") as KeyValueCollection,
                                        parameters.TryGetValue("Extensions") as KeyValueCollection,
                                        -1
										);
				// The inviting entry is removed as soon as InitConsultation returns, so it lives
				// only for the duration of the call. If the call throws, the catch returns before
				// this removal runs.
				if (addedInviting && interactionChat != null && !string.IsNullOrEmpty(destination))
				{
					interactionChat.RemoveInvitingParty(destination);
				}
				return false;
			}
			catch(Exception ex)
			{
				log.Error("InteractionChatInitConsultationCommand InitConsultation, Exception "+interactionChatCommon, ex);
				return true;
			}
		}
	}

	[ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat.IInteractionChatCommon|
                Destination: System.String|
                Reason: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
	class InteractionChatCompleteTransferCommand : InteractionChatCommand
	{
		public InteractionChatCompleteTransferCommand(IUnityContainer container)
			:base(container)
		{
		}

		/// <summary>
		/// Completes a transfer and always tags the request so that the interaction will be closed
		/// as Completed. The context is built and added outside the try block.
		/// </summary>
		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
            log.Info("InteractionChatCompleteTransferCommand");

            var interactionChatCommon = parameters.TryGetValue("CommandParameter") as IInteractionChatCommon;

			string correlatorData = parameters.TryGetValue("CorrelatorData") as string; 

			IContextManager contextManager = container.Resolve<IContextManager>();
			CommandChatContext commandContext = new CommandChatContext() 
			{ 
				State = InteractionStateType.Completed, 
				Command = CommandChatContextCommand.CloseInteraction 
			};
			// AddContext combines any caller-supplied CorrelatorData with the CommandChatContext,
			// and the string it returns is what CompleteTransfer receives together with the base
			// timeout.
			correlatorData = contextManager.AddContext(correlatorData, "CommandChatContext", commandContext);
			log.DebugFormat("ChatCompleteTransfer, Request AutoCloseInteraction Command {0} , correlatorData:{1}", interactionChatCommon, correlatorData);

			try
			{
                chatService.CompleteTransfer(interactionChatCommon.EntrepriseChatInteractionCurrent,
                                                parameters.TryGetValue("Destination") as string,
                                                parameters.TryGetValue("Reason") as KeyValueCollection,
                                                parameters.TryGetValue("Extensions") as KeyValueCollection,
                                                timeout,
                                                 correlatorData);
				return false;
			}
			catch(Exception ex)
			{
				log.Error("InteractionChatCompleteTransferCommand CompleteTransfer, Exception "+interactionChatCommon, ex);
				return true;
			}
		}
	}

	[ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat.IInteractionChatCommon|
                Destination: System.String|
                Reason: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
	class InteractionChatCompleteConferenceCommand : InteractionChatCommand
	{
		public InteractionChatCompleteConferenceCommand(IUnityContainer container)
			:base(container)
		{
		}

		/// <summary>
		/// Completes a conference with the same destination, reason and extensions inputs as the
		/// transfer. It attaches no correlator context and passes no timeout, so no automatic close
		/// is requested.
		/// </summary>
		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
            log.Info("InteractionChatCompleteConferenceCommand");

            var interactionChatCommon = parameters.TryGetValue("CommandParameter") as IInteractionChatCommon;
			
			try
			{
                chatService.CompleteConference(interactionChatCommon.EntrepriseChatInteractionCurrent,
                                                parameters.TryGetValue("Destination") as string,
                                                parameters.TryGetValue("Reason") as KeyValueCollection,
                                                parameters.TryGetValue("Extensions") as KeyValueCollection);
				return false;
			}
			catch(Exception ex)
			{
				log.Error("InteractionChatCompleteConferenceCommand CompleteConference, Exception "+interactionChatCommon, ex);
				return true;
			}
		}
    }
	#endregion

}
