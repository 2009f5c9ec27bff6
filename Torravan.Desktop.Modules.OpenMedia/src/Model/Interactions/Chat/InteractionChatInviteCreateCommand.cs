/*
 * Starts an internal conference invitation by creating a new outbound open media interaction
 * linked to a parent chat. First it builds an extended action: its begin command adds the invited
 * party to the parent chat, and its end, error and expiration commands remove it. That action is
 * attached to the correlator data through the context manager. The merged user data and the
 * updated correlator are then sent with MakeInteraction, and the reply decides the return value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Invite;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Model.Protocol;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat
{
    [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat.IInteractionChat|
						System.String: Queue|
						UserData: Torravan.Platform.Commons.Collections.KeyValueCollection|
						Media: Torravan.Desktop.Modules.OpenMedia.Model.Agents.IMediaOpenMedia|
						CorrelatorData: System.String")]
    class InteractionChatInviteCreateCommand : InteractionChatInviteCommand
    {
        public InteractionChatInviteCreateCommand(IUnityContainer container) : base(container)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, Infrastructure.Commands.IProgressUpdater progressUpdater)
        {
            log.Info("InteractionChatInviteCreateCommand");

            try
            {
                // Here CommandParameter is the chat interaction object itself. The follow-up
                // commands get only its InteractionId string and look the chat up again.
                var interactionChat = parameters.TryGetValue("CommandParameter") as IInteractionChat;
                var mediaChat = parameters.TryGetValue("Media") as IMediaOpenMedia;
                //InternalConferenceInvite
                var correlatedParameters = new Dictionary<string, object>();
                correlatedParameters["CommandParameter"] = interactionChat.InteractionId;
                correlatedParameters["Destination"] = parameters.TryGetValue("Destination") as string;
                correlatedParameters["DisplayObject"] = parameters.TryGetValue("DisplayObject") as IFormattedObject;
                // The caller's TransferringTargetType is stored under Type, the key the add
                // command reads to pick a localized label.
                correlatedParameters["Type"] = parameters.TryGetValue("TransferringTargetType") as string;
                IExtendedAction ea = container.Resolve<IExtendedAction>();
                ea.Parameters = correlatedParameters;
                // Command names are given without the Command suffix. All four commands share this
                // one parameter dictionary, so removal uses the same interaction id and
                // Destination that the add used.
                ea.BeginCommand = "InteractionChatInviteAddInvitingParty";
                ea.EndCommand = "InteractionChatInviteRemoveInvitingParty";
                ea.ErrorCommand = "InteractionChatInviteRemoveInvitingParty";
                ea.ExpirationCommand = "InteractionChatInviteRemoveInvitingParty";
                string correlatorData = parameters.TryGetValue("CorrelatorData") as string;
                // AddContext returns the correlator string carrying the new context. It replaces
                // the caller's value and is written back into parameters, because the
                // MakeInteraction call below reads the correlator from there.
                correlatorData = ContextManager.AddContext(correlatorData, "CommandInternalConferenceInviteContext",
                                                   new CommandInternalConferenceInviteContext()
                                                   {
                                                       Command = CommandInternalConferenceInviteContextCommand.Create,
                                                       Context = new Dictionary<string, object> { {"ExtendedAction", ea} }
                                                   });
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("Set CommandChatCollaborationContext {0} for the Interaction {1}", correlatorData, interactionChat);
                }

                parameters["CorrelatorData"] = correlatorData;

                // Caller-supplied user data is kept; if none is given, a new collection is
                // started.
                var userData = parameters.TryGetValue("UserData") as KeyValueCollection;
                if (userData == null)
                {
                    userData = new KeyValueCollection();
                }
                //Copy UData from parent interaction
                var uData = interactionChat.GetAllAttachedData();
                if (uData != null)
                {
                    // Parent attached data fills only the keys the caller left out, so caller
                    // values win. For example, caller {A:1} and parent {A:2, B:3} give {A:1, B:3}.
                    foreach (string key in uData.Keys)
                    {
                        if (!userData.ContainsKey(key))
                        {
                            userData[key] = uData[key];
                        }
                    }
                }
                //Set UData
                userData["InternalConferenceInviteOwnerInteractionId"] = interactionChat.EntrepriseInteractionCurrent.Id;

                // Creates an outbound interaction of type InternalConferenceInvite on the media's
                // channel, device place and identity. It passes the parent chat's current
                // enterprise interaction id, the requested queue, the merged user data, optional
                // extensions and the timeout.
                var result = openMediaService.MakeInteraction(mediaChat.Channel,
                                                   mediaChat.AgentMultimedia.DevicePlace, null, 
                                                   mediaChat.Identity,
                                                   MediaDirectionType.Outbound,
                                                   "InternalConferenceInvite", interactionChat.EntrepriseInteractionCurrent.Id,
                                                   parameters.TryGetValue("Queue") as string,
                                                   null, null,
                                                   userData, parameters.TryGetValue("Extensions") as KeyValueCollection, 
                                                   timeout, 
                                                   parameters.TryGetValue("CorrelatorData") as string);

                // With no reply, the context just added is removed from the correlator before
                // returning true.
                if (result == null)
                {
                    ContextManager.RemoveContext(correlatorData, "CommandInternalConferenceInviteContext");
                    log.WarnFormat("InteractionChatInviteCreateCommand failed");
                    return true;
                }
                else
                {
                    if (result.Header != null && result.Header.CurrentContext.msg != null)
                    {
                        // A reply whose current message is named EventError or ErrorEvent counts
                        // as a failure and returns true.
                        if (result.Header.CurrentContext.msg.Name == "EventError" ||
                            result.Header.CurrentContext.msg.Name == "ErrorEvent")
                        {
                            log.WarnFormat("InteractionChatInviteCreateCommand returns an error");
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("InteractionChatInviteCreateCommand, Exception", ex);                
                return true;
            }
                
            // Reached only with a non-null reply that was not flagged as an error, including one
            // with no header or message. This is the only path that returns false.
            return false;
        }
    }
}
